/*
 * A base form that switches itself to right-to-left when Utility.isLayoutRightToLeftEnv reports
 * the given locale ID as right-to-left. The shorter SetR2LOrL2R overloads also convert child
 * containers, without resetting their anchors. For left-to-right locales nothing is touched, so a
 * form that is already right-to-left stays that way.
 */
using System.Windows.Forms;
using TORVIDEX.UI.Util;

namespace TORVIDEX.UI
{
    public class TorvidexBaseForm : System.Windows.Forms.Form
    {
        #region R2L
        protected bool isLayoutRightToLeftEnv(int lcid)
        {
            return Utility.isLayoutRightToLeftEnv(lcid);
        }

        protected void SetR2LOrL2R(int lcid)
        {
            SetR2LOrL2R(lcid, true);
        }
        protected void SetR2LOrL2R(int lcid, bool setChildren)
        {
            SetR2LOrL2R(lcid, setChildren, false);
        }
        protected void SetR2LOrL2R(int lcid, bool setChildren, bool resetAnchor)
        {
            if (Utility.isLayoutRightToLeftEnv(lcid))
            {
                SetR2L();
                if (setChildren)
                    SetR2LChildContainers(this, resetAnchor);
            }
        }

        protected void SetR2LChildContainers(System.Windows.Forms.Control ctrl, bool resetAnchor)
        {
            Utility.SetR2LChildContainers(ctrl, resetAnchor);
        }
 
        private void SetR2L()
        {
            // Each property is written only when it differs from the wanted value.
            if (this.RightToLeft != System.Windows.Forms.RightToLeft.Yes)
                this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            if (!RightToLeftLayout)
                RightToLeftLayout = true;
        }
        #endregion

    }
}

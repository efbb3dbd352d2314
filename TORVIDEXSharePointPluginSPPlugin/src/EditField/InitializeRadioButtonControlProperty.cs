/*
 * Sets up a RadioButton for a document library field. After the base settings it gets the field's
 * name, the stored text and ellipsis truncation. The constructors that take no width use the
 * default height of a new RadioButton as the maximum width, and one of them also stores an anchor
 * style.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
	/// <summary>
	/// Initialize RadioButton controll class
	/// </summary>
	/// <remarks>
	/// </remarks>
	internal class InitializeRadioButtonControlProperty : AbstractInitializeDefaultControlProperty
	{

        private string Text { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeRadioButtonControlProperty(string text, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            Text = text;
            // The maximum width is taken from the default height of a freshly created RadioButton
            // instead of being passed in.
            MaxWidth = new RadioButton().Size.Height;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeRadioButtonControlProperty(string text, int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            Text = text;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeRadioButtonControlProperty(AnchorStyles anchorStyle, string text, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            Text = text;
            MaxWidth = new RadioButton().Size.Height;
            // Unlike the other constructors, this one also sets the anchor style.
            AnchorStyle = anchorStyle;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            base.ControlPropertyInitialize(ctrl);
            ctrl.Name = DocLibFieldInfo.FieldName;
            // The cast requires a RadioButton. AutoEllipsis cuts text that does not fit the
            // control and shows "..." instead.
            ctrl.Text = this.Text;
            ((System.Windows.Forms.RadioButton)ctrl).AutoEllipsis = true;
            
            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }
    }
}

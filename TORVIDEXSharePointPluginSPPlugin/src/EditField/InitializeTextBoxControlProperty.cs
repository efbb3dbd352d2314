/*
 * Sets up a TextBox for a document library field. After the base settings the control is named
 * after the field and shows the field's current value as its text, so editing starts from the
 * stored value.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// Initialize TextBox controll class
    /// </summary>
    /// <remarks>
    /// </remarks>
    internal class InitializeTextBoxControlProperty : AbstractInitializeDefaultControlProperty
	{

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeTextBoxControlProperty(int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Call");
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
            // The text comes from the field value itself, whereas the label and radio button
            // classes show text passed to their constructors.
            ctrl.Text = DocLibFieldInfo.FieldValue;

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }
    
}

/*
 * Sets up a CheckBox for a Boolean field, but only when the field information is exactly a
 * TypeBooleanInfo. In that case a stored value of "1" checks the box, the caption is cleared and
 * the Tag records the Boolean field type. For any other field information only the base settings
 * are applied.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// Initialize TextBox control class as Boolean type
    /// </summary>
    /// <remarks>
    /// </remarks>
	internal class InitializeTypeBooleanInput : AbstractInitializeDefaultControlProperty
	{

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeTypeBooleanInput(int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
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
            // The exact-type comparison also excludes subclasses of TypeBooleanInfo; those get
            // only the base settings and no name.
            if (typeof(SPAccessLib.SPObject.SPField.TypeBooleanInfo) == DocLibFieldInfo.GetType())
            {
                SPAccessLib.SPObject.SPField.TypeBooleanInfo booleanInfo = (SPAccessLib.SPObject.SPField.TypeBooleanInfo)DocLibFieldInfo;
                // Any value other than "1", including "0" or an empty string, leaves Checked
                // unchanged.
                if (booleanInfo.FieldValue == "1")
                {
                    ((System.Windows.Forms.CheckBox)ctrl).Checked = true;
                }
                ctrl.Name = booleanInfo.FieldName;
                ctrl.Text = string.Empty;
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Boolean.ToString();
            }

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }
}

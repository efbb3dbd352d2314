/*
 * Sets up a ComboBox for a document library field. The base class applies the common settings,
 * then the control is named after the field and gets a blank entry followed by each choice in the
 * order given. The two constructors differ only in whether a maximum width is passed to the base
 * class.
 */
using System.Collections.Generic;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    internal class InitializeComboBoxControlProperty : AbstractInitializeDefaultControlProperty
    {

        /// <summary>
        /// These are the choices added after the blank entry. Duplicates are added as they are, and
        /// an empty list leaves only the blank entry.
        /// </summary>
        private List<string> DropDownMenuList { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeComboBoxControlProperty(List<string> choiceMenuList, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            DropDownMenuList = choiceMenuList;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeComboBoxControlProperty(List<string> choiceMenuList, int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            DropDownMenuList = choiceMenuList;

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

            //Add 「①blank＋②ChoiceMenuList」 to ComboBox
            ((System.Windows.Forms.ComboBox)ctrl).Items.Add(string.Empty);
            // The control must be a ComboBox or the casts throw. Because the blank item is added
            // first, it is always at index 0, ahead of the choices.
            foreach (string choice in DropDownMenuList)
            {
                ((System.Windows.Forms.ComboBox)ctrl).Items.Add(choice);
            }

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }

}

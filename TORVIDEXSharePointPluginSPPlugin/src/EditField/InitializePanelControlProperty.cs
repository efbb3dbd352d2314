/*
 * Sets up a Panel for a document library field by passing the maximum width, location and field
 * information to the base class. No override is declared, so the base initialization is applied
 * unchanged.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// Initialize Panel controll class
    /// </summary>
    /// <remarks>
    /// </remarks>
    internal class InitializePanelControlProperty : AbstractInitializeDefaultControlProperty
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializePanelControlProperty(int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Call");
        }

    }
}

/*
 * Static wrappers around MessageBox.Show that add RtlReading when the locale ID, always the last
 * argument, is right-to-left. Overloads without a caption use an empty title. Those that take no
 * buttons, icon or default button fall back to OK, no icon and the first button.
 */
using System.Windows.Forms;
using TORVIDEX.UI.Util;

namespace TORVIDEX.UI
{
    public class TorvidexMessageBox
    {
        public static DialogResult Show(string text, int lcid)
        {
            // 0 is the empty MessageBoxOptions value, so left-to-right locales get a plain dialog.
            MessageBoxOptions options = Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1, options);
        }
        public static DialogResult Show(string text, string caption, int lcid)
        {
            MessageBoxOptions options = Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None,
                MessageBoxDefaultButton.Button1, options);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, int lcid)
        {
            MessageBoxOptions options = Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, options);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, int lcid)
        {
            MessageBoxOptions options = Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int lcid)
        {
            MessageBoxOptions options = Utility.isLayoutRightToLeftEnv(lcid) ? MessageBoxOptions.RtlReading : 0;
            return MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options, int lcid)
        {
            // This overload keeps the caller's options and only ORs in RtlReading, so a flag such
            // as DefaultDesktopOnly survives for a right-to-left locale. For left-to-right locales
            // the options pass through unchanged.
            if (Utility.isLayoutRightToLeftEnv(lcid))
                options |= MessageBoxOptions.RtlReading;

            return MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }
    }
}

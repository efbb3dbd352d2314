/*
 * Wraps a raw window handle as IWin32Window so it can be passed as an owner wherever Windows Forms
 * expects one.
 */
using System;

namespace Scan2GoogleDocs
{
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}

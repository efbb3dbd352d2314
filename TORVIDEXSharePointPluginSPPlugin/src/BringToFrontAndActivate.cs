/*
 * Brings a window to the foreground, preferring a window registered through SetWindowHandle.
 * SetWindowHandle stores the handle and the id of the thread that created it, and sets a flag that
 * is never cleared. Execute attaches the calling thread's input to that thread, or to the thread
 * of the current foreground window when nothing is registered, activates the given form, then
 * detaches again. SetPluginClientWindowForeground does nothing until a handle has been registered.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    /// <summary>
    /// 表示しているアプリケーションをフォーカスする
    /// </summary>
    class BringToFrontAndActivate
    {
        /// <summary> ウィンドウのスレッドID </summary>
        private static int WindowThreadProcessId = -1;

        /// <summary> ウィンドウハンドル </summary>
        private static System.IntPtr WindowHandle = System.IntPtr.Zero;

        /// <summary> スレッドIDが設定済みかフラグ </summary>
        private static bool IsProcessIdExist = false;

        /// <summary> ウィンドウのスレッドID取得 </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <param name="ProcessId">プロセスID 取得値</param>
        /// <returns>ウィンドウを作成したスレッドのID</returns>
        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(System.IntPtr hWnd, System.IntPtr ProcessId);


        /// <summary> フォアグラウンドウィンドウハンドル取得</summary>
        /// <returns>フォアグラウンドウィンドウハンドル</returns>
        [DllImport("User32.dll")]
        private static extern System.IntPtr GetForegroundWindow();

        /// <summary>
        /// 入力処理スイッチ
        /// </summary>
        /// <param name="idAttach">入力を許可するスレッドのスレッド識別子</param>
        /// <param name="idAttachTo">入力がアタッチされるスレッドのスレッド識別子</param>
        /// <param name="fAttach">TRUE の場合はアタッチ、FALSE の場合はデタッチを指定します。</param>
        /// <returns>結果</returns>
        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool fAttach);

        /// <summary>
        /// ウィンドウ フォアグラウンド化
        /// </summary>
        /// <param name="hWnd">ウィンドウハンドル</param>
        /// <returns>結果</returns>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(System.IntPtr hWnd);

        /// <summary>
        /// 現在のスレッドのスレッド識別子取得
        /// </summary>
        /// <returns>スレッド識別子</returns>
        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        /// <summary>
        /// スレッドID設定
        /// </summary>
        /// <param name="wnd_pid">スレッドID</param>
        private static void SetProcessID(int wnd_pid)
        {
            SPWriteLog.Instance.Debug("Start");

            WindowThreadProcessId = wnd_pid;

            // Set once and never reset, so after the first SetWindowHandle every later Execute and
            // SetPluginClientWindowForeground uses the stored window.
            IsProcessIdExist = true;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ウィンドウハンドル設定
        /// </summary>
        /// <param name="hwnd">ウィンドウハンドル</param>
        public static void SetWindowHandle(System.IntPtr hwnd)
        {
            SPWriteLog.Instance.Debug("Start");

            // The return value is the id of the thread that created the window. Passing
            // IntPtr.Zero skips retrieving the process id, so WindowThreadProcessId holds a thread
            // id.
            SetProcessID(GetWindowThreadProcessId(hwnd, System.IntPtr.Zero));

            WindowHandle = hwnd;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// SharePointプラグインウィンドウフォアグラウンド化
        /// </summary>
        public static void SetPluginClientWindowForeground()
        {

            SPWriteLog.Instance.Debug("Start");


            // Without a registered handle WindowHandle is still IntPtr.Zero, so the call is
            // skipped.
            if (IsProcessIdExist)
            {
                //SharePointプラグインウィンドウフォアグラウンド化
                SetForegroundWindow(WindowHandle);
            }

            SPWriteLog.Instance.Debug("End");

        }

        /// <summary>
        /// 引数によって渡されたフォームウィンドウをフォアグラウンド化する
        /// </summary>
        /// <param name="form">対象となるフォーム [System.Windows.Forms.Form]</param>
        public static void Execute(System.Windows.Forms.Form form)
        {
            SPWriteLog.Instance.Debug("Start");

            // Windows limits which thread may change the foreground window. Sharing input state
            // with the target thread while form.Activate runs lets the activation take effect, and
            // the detach undoes the link. The return values of both AttachThreadInput calls are
            // ignored.
            int foregroundWindow_pid = 0;

            // A registered window's thread is used even if another window currently has focus.
            if (IsProcessIdExist)
            {
                //SetWindowHandleで取得したウィンドウのスレッドIDを使用する
                foregroundWindow_pid = WindowThreadProcessId;
            }
            else
            {
                //フォアグラウンドウィンドウのスレッドIDを取得する
                foregroundWindow_pid = GetWindowThreadProcessId(GetForegroundWindow(), System.IntPtr.Zero);
            }

            //現在のスレッドIDを取得する
            int thisThreadId = GetCurrentThreadId();

            //フォアグラウンドウィンドウのスレッドと、入力スレッドを接続する
            AttachThreadInput(thisThreadId, foregroundWindow_pid, true);

            //アクティブ化する
            form.Activate();

            //スレッドのデタッチ
            AttachThreadInput(thisThreadId, foregroundWindow_pid, false);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

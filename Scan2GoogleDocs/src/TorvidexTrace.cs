using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// The plug-in's trace log: TORVIDEX's WriteLog under the names this plug-in calls. It keeps its own
    /// instance and leaves WriteLog's shared instance to whoever owns it (e.g. SPWriteLog), so both
    /// plug-ins can log in one process. Silent until EnableTrace; writes every line at once.
    /// </summary>
    public class TorvidexTrace : WriteLog
    {
        private static readonly TorvidexTrace _Trace = new TorvidexTrace();

        public static new TorvidexTrace Instance
        {
            get { return _Trace; }
        }

        private TorvidexTrace()
        {
            logWriteSetting.Level = LogWriteLevel.Trace;
            logWriteSetting.Mode = LogWriteMode.AlwaysWrite;
        }

        public void EnableTrace(string path)
        {
            EnableWriteLog(path);
        }

        // Output directly, so that WriteLog names the caller of TraceLog/ErrorLog.
        public void TraceLog(string message)
        {
            Output(message);
        }

        public void ErrorLog(string message)
        {
            Output(message);
        }
    }
}

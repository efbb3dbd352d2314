/*
 * Turns SPWriteLog on for a file inside a LogTestScope and writes one line through SPWriteLog and
 * one through the same instance cast to WriteLog. It then turns logging off and reads the file
 * back. Each line is expected to end with the calling class and method, then " >>> " and the
 * message.
 */
using System.IO;
using System.Linq;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using Xunit;

public class SPWriteLogTests
{
    [Fact]
    public void LinesNameTheCallerAndShareTheLogWithWriteLog()
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("plugin.log");
            // Trace level with AlwaysWrite lets both the Debug and the Info line through.
            SPWriteLog.Instance.SetLogSetting(new LogWriteSetting { Level = LogWriteLevel.Trace, Mode = LogWriteMode.AlwaysWrite }, new LogRotateSetting());
            SPWriteLog.Instance.EnableWriteLog(path);
            SPWriteLog.Instance.Debug("Start");
            ((WriteLog)SPWriteLog.Instance).Info("cast");
            SPWriteLog.Instance.DisableWriteLog();

            string[] lines = File.ReadAllLines(path);
            Assert.Contains(lines, l => l.EndsWith(" Class:SPWriteLogTests, Method:LinesNameTheCallerAndShareTheLogWithWriteLog >>> Start"));
            // The call through the WriteLog cast still names this test method as the caller.
            Assert.Contains(lines, l => l.EndsWith(" Class:SPWriteLogTests, Method:LinesNameTheCallerAndShareTheLogWithWriteLog >>> cast"));
            // The rotation check logs through WriteLog.Instance into the same file.
            Assert.Contains(lines, l => l.Contains(" Class:LogRotateSetting, Method:CheckLogFileLimitOver >>> "));
        }
    }
}

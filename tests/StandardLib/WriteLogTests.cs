/*
 * Tests WriteLog.Instance and LogRotateSetting. Each test runs inside a LogTestScope for a temp
 * dir and restored settings, sets write and rotate settings, enables logging on a file, and checks
 * which messages reach the file and when. With the default setting, lines are buffered until an
 * exception is logged, logging is disabled, or the buffer passes its limit; with AlwaysWrite, a
 * line is in the file at once. The rotation tests call CheckLogFileLimitOver and ExecuteRotate
 * directly on files they create.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using Xunit;

public class WriteLogTests
{
    /// <summary>The messages of the lines this class wrote, in file order.</summary>
    static string[] Written(string path)
    {
        // A missing file counts as no lines, which is what the level-0 case expects.
        if (!File.Exists(path))
            return new string[0];
        // Keeps only the lines that name this class, and returns the text after ">>> ", so lines
        // from other callers cannot disturb the checks.
        return File.ReadAllLines(path).Where(l => l.Contains("Class:WriteLogTests"))
            .Select(l => l.Substring(l.IndexOf(">>> ") + 4)).ToArray();
    }

    [Fact]
    public void EnabledLogWritesTimedLinesNamingTheCaller()
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            WriteLog.Instance.SetLogSetting(new LogWriteSetting { Mode = LogWriteMode.AlwaysWrite }, new LogRotateSetting());
            WriteLog.Instance.EnableWriteLog(path);
            WriteLog.Instance.Info("hello");
            WriteLog.Instance.DisableWriteLog();
            // Logged after disabling, so Single() proves "after" never reached the file.
            WriteLog.Instance.Info("after");

            string line = File.ReadAllLines(path).Single();
            Assert.EndsWith("[" + Thread.CurrentThread.ManagedThreadId + "] Class:WriteLogTests, Method:EnabledLogWritesTimedLinesNamingTheCaller >>> hello", line);
            // Cuts at the last '.' (the one before the milliseconds, since nothing after it holds
            // a dot) and checks that the prefix parses as a time.
            Assert.True(DateTime.TryParse(line.Substring(0, line.LastIndexOf('.')), out _), line);
        }
    }

    [Theory]
    [InlineData(0, "")]                                    // Disable: EnableWriteLog sets no file
    [InlineData(3, "Fatal Error Warn")]
    [InlineData(9, "Fatal Error Warn Info Debug Trace")]   // above 6 is Trace
    public void LevelSelectsTheMessagesWritten(int level, string expected)
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            // The int overload takes the level first: 3 writes Fatal through Warn.
            WriteLog.Instance.SetLogSetting(level, 1, LogWriteSetting.DEFAULT_LIMIT_LOGWRITEBUFFERSIZE, new LogRotateSetting());
            WriteLog.Instance.EnableWriteLog(path);
            WriteLog.Instance.Fatal("Fatal");
            WriteLog.Instance.Error("Error");
            WriteLog.Instance.Warn("Warn");
            WriteLog.Instance.Info("Info");
            WriteLog.Instance.Debug("Debug");
            WriteLog.Instance.Trace("Trace");

            Assert.Equal(expected, string.Join(" ", Written(path)));
        }
    }

    [Fact]
    public void BufferedLinesAreWrittenWithAnException()
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            WriteLog.Instance.SetLogSetting(new LogWriteSetting(), new LogRotateSetting());
            WriteLog.Instance.EnableWriteLog(path);
            WriteLog.Instance.Info("first");
            // The default write setting buffers the line, so no file exists yet.
            Assert.False(File.Exists(path));

            Exception boom = null;
            try { throw new InvalidOperationException("boom"); }
            catch (Exception e) { boom = e; WriteLog.Instance.Error(e); }

            string[] lines = File.ReadAllLines(path);
            Assert.Contains(lines, l => l.EndsWith("[" + Thread.CurrentThread.ManagedThreadId + "] Class:WriteLogTests, Method:BufferedLinesAreWrittenWithAnException >>> first"));
            Assert.Contains(lines, l => l.EndsWith(">>> Exception occured! : System.InvalidOperationException"));
            Assert.Contains(lines, l => l.EndsWith(">>> Massage : boom"));

            // Disabling the log writes what is still buffered; an exception logged after that writes nothing.
            WriteLog.Instance.Info("second");
            WriteLog.Instance.DisableWriteLog();
            WriteLog.Instance.Error(boom);
            // "second" is the last line written; the Error(boom) that follows the disable adds
            // nothing.
            Assert.Equal("second", Written(path).Last());
        }
    }

    [Fact]
    public void BufferIsWrittenOnceItExceedsItsLimit()
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            // A buffered line as written: time (up to three digits of milliseconds), thread, caller, message.
            int line = (DateTime.Now.ToString() + ".000[" + Thread.CurrentThread.ManagedThreadId + "] Class:WriteLogTests, Method:BufferIsWrittenOnceItExceedsItsLimit >>> 12345" + Environment.NewLine).Length;
            // With a limit of 2L, where L is one line's length, two lines fill the buffer exactly
            // without passing it, and nothing is written. The third line makes 3L, which is over
            // 2L, so all three are written.
            WriteLog.Instance.SetLogSetting(new LogWriteSetting { BufferSizeLimit = 2 * line }, new LogRotateSetting());
            WriteLog.Instance.EnableWriteLog(path);
            WriteLog.Instance.Info("12345");
            WriteLog.Instance.Info("abcde");
            Assert.False(File.Exists(path));

            WriteLog.Instance.Info("ABCDE");
            Assert.Equal(new[] { "12345", "abcde", "ABCDE" }, Written(path));

            // The buffer starts afresh: three more lines make the next write.
            WriteLog.Instance.Info("1");
            WriteLog.Instance.Info("2");
            WriteLog.Instance.Info("3");
            // Lines "1" to "3" are each 4 characters shorter than L. After two of them the buffer
            // holds 2L - 8, which is within the limit; the third takes it past 2L.
            Assert.Equal(new[] { "12345", "abcde", "ABCDE", "1", "2", "3" }, Written(path));
        }
    }

    [Fact]
    public void EnableWriteLogRotatesALogOverTheSizeLimit()
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            File.WriteAllText(path, "old\n");
            File.WriteAllText(scope.PathOf("app_1.log"), "older\n");
            // The 3-byte limit is below the 4 bytes of "old\n", so EnableWriteLog rotates app.log
            // to app_1 and app_1 to app_2 before "new" is written to a fresh app.log.
            WriteLog.Instance.SetLogSetting(new LogWriteSetting { Mode = LogWriteMode.AlwaysWrite }, new LogRotateSetting { FileSizeLimit = 3 });
            WriteLog.Instance.EnableWriteLog(path);
            WriteLog.Instance.Info("new");

            Assert.Equal(new[] { "new" }, Written(path));
            Assert.Equal("old", File.ReadAllLines(scope.PathOf("app_1.log"))[0]);
            Assert.Equal("older\n", File.ReadAllText(scope.PathOf("app_2.log")));
        }
    }

    [Theory]
    [InlineData(LogCycle.Daily, 1, 1, false)]
    [InlineData(LogCycle.Daily, 1, 2, true)]    // a day after creation, counted from the next midnight
    [InlineData(LogCycle.Weekly, 2, 14, false)]
    [InlineData(LogCycle.Weekly, 2, 15, true)]
    [InlineData(LogCycle.Monthly, 1, 27, false)]
    [InlineData(LogCycle.Monthly, 1, 32, true)]
    public void RotationIsDueAfterTheCycle(LogCycle cycle, int cycleNum, int ageDays, bool expected)
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            File.WriteAllText(path, "x");
            // Mono on Linux reports the older of the change and write times as creation time.
            File.SetCreationTime(path, DateTime.Now.AddDays(-ageDays));
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-ageDays));

            // CycleNum counts cycles: Weekly 2 is due at 15 days but not at 14, and Monthly 1 is
            // due at 32 days but not at 27.
            Assert.Equal(expected, new LogRotateSetting { CycleTime = cycle, CycleNum = cycleNum }.CheckLogFileLimitOver(path));
        }
    }

    [Theory]
    [InlineData(-1, false)]   // no file
    [InlineData(10, false)]
    [InlineData(11, true)]    // strictly above the limit
    public void RotationIsDueAboveTheSizeLimit(int size, bool expected)
    {
        using (var scope = new LogTestScope())
        {
            string path = scope.PathOf("app.log");
            // A size of -1 leaves the file uncreated, and CheckLogFileLimitOver returns false for
            // it.
            if (size >= 0)
                File.WriteAllText(path, new string('x', size));

            Assert.Equal(expected, new LogRotateSetting { FileSizeLimit = 10 }.CheckLogFileLimitOver(path));
        }
    }

    [Theory]
    [InlineData(3, "-,a,b")]   // the oldest is dropped
    [InlineData(2, "-,a,c")]
    [InlineData(1, "a,b,c")]   // nothing moves
    public void ExecuteRotateShiftsNumberedFiles(int rotateNum, string expected)
    {
        using (var scope = new LogTestScope())
        {
            string[] names = { "app.log", "app_1.log", "app_2.log" };
            File.WriteAllText(scope.PathOf(names[0]), "a");
            File.WriteAllText(scope.PathOf(names[1]), "b");
            File.WriteAllText(scope.PathOf(names[2]), "c");

            // RotateNum 3 moves app.log to app_1 and app_1 to app_2 and drops the old app_2,
            // giving "-,a,b". RotateNum 2 moves app.log to app_1, drops the old app_1 and leaves
            // app_2 alone, giving "-,a,c".
            new LogRotateSetting { RotateNum = rotateNum }.ExecuteRotate(scope.PathOf("app.log"));

            Assert.Equal(expected, string.Join(",", names.Select(n => File.Exists(scope.PathOf(n)) ? File.ReadAllText(scope.PathOf(n)) : "-")));
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using TORVIDEX.SharePointPlugin.SPStandardLib;

/// <summary>
/// Gives a test a temp dir and WriteLog.Instance's own settings; Dispose disables logging, puts
/// back the settings and output path found and deletes the dir. The test empties any buffer it
/// fills, so nothing is left to flush later.
/// </summary>
sealed class LogTestScope : IDisposable
{
    static readonly PropertyInfo WriteSetting = Prop("logWriteSetting"), RotateSetting = Prop("logRotateSetting"), FilePath = Prop("filePath");
    readonly object savedWrite = WriteSetting.GetValue(WriteLog.Instance);
    readonly object savedRotate = RotateSetting.GetValue(WriteLog.Instance);
    readonly object savedPath = FilePath.GetValue(WriteLog.Instance);
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N"));

    static PropertyInfo Prop(string name)
    {
        return typeof(WriteLog).GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    public LogTestScope()
    {
        Directory.CreateDirectory(Dir);
        // Lines that earlier code left buffered would be written with this test's: write them out
        // to a scratch file first.
        FilePath.SetValue(WriteLog.Instance, PathOf("drain.log"));
        WriteLog.Instance.SetLogSetting(new LogWriteSetting { Level = LogWriteLevel.Fatal, BufferSizeLimit = 0 }, new LogRotateSetting());
        WriteLog.Instance.EnableWriteLog(PathOf("drain.log"));
        WriteLog.Instance.Fatal("drain");
        WriteLog.Instance.DisableWriteLog();
        File.Delete(PathOf("drain.log"));
    }

    public string PathOf(string name) { return Path.Combine(Dir, name); }

    public void Dispose()
    {
        WriteLog.Instance.DisableWriteLog();
        WriteLog.Instance.SetLogSetting((LogWriteSetting)savedWrite, (LogRotateSetting)savedRotate);
        FilePath.SetValue(WriteLog.Instance, savedPath);
        Directory.Delete(Dir, true);
    }
}

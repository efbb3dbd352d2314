using System;
using System.IO;
using TORVIDEX.SharePointPlugin.SPStandardLib;

/// <summary>
/// Writes a .loc text to a temp dir and loads it into BelreLio.Instance; Dispose clears the
/// source, restores the LCID found and deletes the dir.
/// </summary>
sealed class LocTestFile : IDisposable
{
    readonly int savedLocaleID = BelreLio.localeID;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "loc-" + Guid.NewGuid().ToString("N"));

    public LocTestFile(int lcid, params string[] lines)
    {
        Directory.CreateDirectory(Dir);
        BelreLio.Instance.SetLocaleID(lcid);
        BelreLio.Instance.AddLocalizeSrc(Write("test.loc", lines));
    }

    public string Write(string name, params string[] lines)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines));
        return path;
    }

    public void Dispose()
    {
        BelreLio.Instance.ClearLocalizeSrc();
        BelreLio.Instance.SetLocaleID(savedLocaleID);
        Directory.Delete(Dir, true);
    }
}

using System;
using System.IO;
using TORVIDEX.SharePointPlugin.SPStandardLib;

/// <summary>
/// Writes a .loc text to a temp dir and loads it into Localizer.Instance; Dispose clears the
/// source, restores the LCID found and deletes the dir.
/// </summary>
sealed class LocTestFile : IDisposable
{
    readonly int savedLocaleID = Localizer.localeID;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "loc-" + Guid.NewGuid().ToString("N"));

    public LocTestFile(int lcid, params string[] lines)
    {
        Directory.CreateDirectory(Dir);
        Localizer.Instance.SetLocaleID(lcid);
        Localizer.Instance.AddLocalizeSrc(Write("test.loc", lines));
    }

    public string Write(string name, params string[] lines)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines));
        return path;
    }

    public void Dispose()
    {
        Localizer.Instance.ClearLocalizeSrc();
        Localizer.Instance.SetLocaleID(savedLocaleID);
        Directory.Delete(Dir, true);
    }
}

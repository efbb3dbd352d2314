using System;
using System.IO;
using Scan2GoogleDocs;
using Plugin = Scan2GoogleDocs.Scan2GoogleDocs;

/// <summary>
/// Points the plug-in's user file at a temp dir for one test; Dispose puts the path back and
/// deletes the dir.
/// </summary>
sealed class GoogleDocsScope : IDisposable
{
    readonly string savedPath = Plugin.Scan2GoogleDocsDataPath;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "gdocs-" + Guid.NewGuid().ToString("N"));

    public GoogleDocsScope() { Directory.CreateDirectory(Dir); UseData("data"); }

    public string PathOf(string name) { return Path.Combine(Dir, name); }

    // Another data path, as another installation would have.
    public void UseData(string name) { Plugin.Scan2GoogleDocsDataPath = Path.Combine(Dir, name, "Scan2GDocs.xml"); }

    // Writes a configured user into the current user file, as the settings form leaves it.
    public void SaveUser(Guid id, string account, string password, string folder)
    {
        var db = new GoogleDocUserDataBase();
        if (File.Exists(Plugin.Scan2GoogleDocsDataPath)) db.Load(Plugin.Scan2GoogleDocsDataPath);
        var user = new GoogleDocUser { Id = id.ToString(), Account = account, Password = password };
        user.SetTarget("folder-" + folder, folder);
        db.Users.Add(user);
        Directory.CreateDirectory(Path.GetDirectoryName(Plugin.Scan2GoogleDocsDataPath));
        db.Save(Plugin.Scan2GoogleDocsDataPath);
    }

    // A host's run: a new plug-in object, connected.
    public static Scan2GoogleDocsV2 Connect()
    {
        var plugin = new Scan2GoogleDocsV2();
        plugin.Connect();
        return plugin;
    }

    public static string Summary(Scan2GoogleDocsV2 plugin, Guid id)
    {
        string text = null;
        plugin.SettingsSummary(id, ref text);
        return text;
    }

    public void Dispose()
    {
        Plugin.Scan2GoogleDocsDataPath = savedPath;
        Directory.Delete(Dir, true);
    }
}

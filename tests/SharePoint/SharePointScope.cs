using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using TORVIDEX.SharePointPlugin.SPPlugin;
using TORVIDEX.SharePointPlugin.SPStandardLib;

/// <summary>
/// One test's run of the SharePoint plug-in against the machine's settings folder
/// (%ProgramData%\Example Vendor\SharePointPlugin; Mono: /usr/share/...). Dispose disconnects the
/// plug-ins it connected, puts every settings file back as it was (new ones deleted), restores
/// the InstallRoot registry value, the localisation source and the locale.
/// </summary>
sealed class SharePointScope : IDisposable
{
    public static readonly string Folder = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Example Vendor", "SharePointPlugin");
    const string InstallKey = @"SOFTWARE\Northwind Scan Corp.\CaptureOnTouch\SharePointPlugin";

    readonly Dictionary<string, byte[]> savedFiles = new Dictionary<string, byte[]>();
    readonly List<Func<int>> disconnects = new List<Func<int>>();
    readonly int savedLocaleID = Localizer.localeID;
    readonly object savedInstallRoot;
    readonly bool installKeyExisted;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "sp-" + Guid.NewGuid().ToString("N"));

    // Under Mono the window manager sometimes gives a new window no focus, so the progress window's
    // first Activated, which ProgressDialog.Show waits for, never comes: it is raised here for a
    // progress window that has stood visible for a second, as Windows would have activated it.
    static SharePointScope()
    {
        var onActivated = typeof(Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var activator = new Thread(() =>
        {
            var seen = new HashSet<Form>();
            for (; ; Thread.Sleep(1000))
                try
                {
                    foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                        if (f.GetType().Name == "ProgressBarForm" && f.Visible && !seen.Add(f))
                            f.BeginInvoke(new Action(() => onActivated.Invoke(f, new object[] { EventArgs.Empty })));
                }
                catch (Exception) { } // the list changed while read, or the window closed
        });
        activator.IsBackground = true;
        activator.Start();
    }

    public SharePointScope()
    {
        Directory.CreateDirectory(Dir);
        if (Directory.Exists(Folder))
            foreach (string f in Directory.GetFiles(Folder, "*.config")) savedFiles[f] = File.ReadAllBytes(f);
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstallKey))
        {
            installKeyExisted = key != null;
            savedInstallRoot = key == null ? null : key.GetValue("InstallRoot");
        }
    }

    // The host's run: a plug-in object, connected.
    public COT_SPPlugin Connect() { var p = new COT_SPPlugin(); p.Connect(); disconnects.Add(p.Disconnect); return p; }

    public COT_SPPluginV2 ConnectV2() { var p = new COT_SPPluginV2(); p.Connect(); disconnects.Add(p.Disconnect); return p; }

    // The settings file that holds the preset (Disconnect saves it).
    public static string SettingsFileOf(Guid id)
    {
        foreach (string f in Directory.GetFiles(Folder, "*.config"))
            if (File.ReadAllText(f).Contains(id.ToString())) return f;
        return null;
    }

    // What the setting wizard leaves in the file: the account's user and the folder's name and URL.
    public static void SetInFile(Guid id, string user, string folder, string url = "")
    {
        string file = SettingsFileOf(id);
        var doc = new XmlDocument();
        doc.Load(file);
        XmlNode setting = doc.SelectSingleNode("//FileUploadSetting[GUID='" + id + "']");
        setting.SelectSingleNode("AccountInfo/UserName").InnerText = user;
        setting.SelectSingleNode("SelectedFileUploadTreeNodeInfo/Name").InnerText = folder;
        setting.SelectSingleNode("SelectedFileUploadTreeNodeInfo/URL").InnerText = url;
        doc.Save(file);
    }

    // InstallRoot, read by the plug-in from HKLM, pointed at this scope's dir.
    public void InstallHere()
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey)) key.SetValue("InstallRoot", Dir);
    }

    public string Write(string name, params string[] lines)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllText(path, string.Join("\r\n", lines));
        return path;
    }

    /// <summary>
    /// Runs a host call on this thread while another thread waits for a form of the given type to
    /// open, hands it to <paramref name="act"/> (which must close it) and returns what act returns
    /// (OnScreen.While closes what a failed act leaves open).
    /// </summary>
    public static T WhileOpen<T>(string formType, Func<Form, T> act, Action call)
    {
        T result = default(T);
        OnScreen.While(call, () => result = act(WaitFor(formType)));
        return result;
    }

    public static Form WaitFor(string formType)
    {
        return OnScreen.WaitFor(formType);
    }

    public static string TextOf(Form form, string control)
    {
        return (string)form.Invoke(new Func<string>(() => form.Controls.Find(control, true)[0].Text));
    }

    public void Dispose()
    {
        foreach (Func<int> disconnect in disconnects) disconnect();
        if (Directory.Exists(Folder))
            foreach (string f in Directory.GetFiles(Folder, "*.config"))
                if (!savedFiles.ContainsKey(f)) File.Delete(f);
        foreach (var saved in savedFiles) File.WriteAllBytes(saved.Key, saved.Value);
        if (!installKeyExisted) Registry.LocalMachine.DeleteSubKey(InstallKey, false);
        else using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
        {
            if (savedInstallRoot == null) key.DeleteValue("InstallRoot", false);
            else key.SetValue("InstallRoot", savedInstallRoot);
        }
        Localizer.Instance.ClearLocalizeSrc();
        Localizer.Instance.SetLocaleID(savedLocaleID);
        Directory.Delete(Dir, true);
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Scan2GoogleDocs;
using Plugin = Scan2GoogleDocs.Scan2GoogleDocs;

/// <summary>
/// One test's Google Docs: the stand-in stubs/gdocs (python3) on a free port with a temp store and
/// the account user@example.com / secret, the registry value GoogleServerUrl pointing at it and the
/// user file in the temp dir. Dispose stops the stand-in and puts registry, addresses and path back.
/// </summary>
sealed class GoogleDocsServerScope : IDisposable
{
    public const string Account = "user@example.com", Password = "secret";
    const string Key = @"Software\Selnevel Electronics Inc.\Scan2GDocs";

    public readonly string Dir = Path.Combine(Path.GetTempPath(), "gdocs-server-" + Guid.NewGuid().ToString("N"));
    public readonly string Url;
    readonly Process server;
    readonly object savedUrl;
    readonly string savedDataPath = Plugin.Scan2GoogleDocsDataPath;
    readonly string[] savedAddresses = Addresses();

    // Test runs in other processes set the same registry value: they take turns.
    static readonly string LockFile = Path.Combine(Path.GetTempPath(), "gdocs-server-tests.lock");
    readonly FileStream turn;

    public GoogleDocsServerScope()
    {
        while (turn == null)
        {
            try { turn = new FileStream(LockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose); }
            catch (IOException)
            {
                // Left behind by a run that was stopped.
                if (File.GetLastWriteTime(LockFile) < DateTime.Now.AddMinutes(-3)) File.Delete(LockFile);
                Thread.Sleep(100);
            }
        }
        Directory.CreateDirectory(Dir);
        Plugin.Scan2GoogleDocsDataPath = Path.Combine(Dir, "data", "Scan2GDocs.xml");
        string stub = typeof(GoogleDocsServerScope).Assembly.Location;
        while (!File.Exists(Path.Combine(stub, "stubs", "gdocs", "gdocs_server.py"))) stub = Path.GetDirectoryName(stub);
        // Every feed comes in pages of one entry, so the client follows the "next" links.
        server = Process.Start(new ProcessStartInfo("python3", string.Format(
            "\"{0}\" --port 0 --data \"{1}\" --account {2}:{3} --page-size 1",
            Path.Combine(stub, "stubs", "gdocs", "gdocs_server.py"), Store, Account, Password))
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        // Its log also goes to the store's gdocs.log; stderr is only drained.
        server.ErrorDataReceived += (s, e) => { };
        server.BeginErrorReadLine();
        Url = server.StandardOutput.ReadLine();
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key)) savedUrl = key.GetValue("GoogleServerUrl");
        PointAt(Url);
        // Read as the host's Connect reads it, for the connections a test opens itself.
        Scan2GoogleStartUp.StartUp();
    }

    public string Store { get { return Path.Combine(Dir, "store"); } }
    public string AccountDir { get { return Path.Combine(Store, Account); } }

    // The stand-in's index of the account's items (ids, titles, parents, stars).
    public string Index { get { return File.ReadAllText(Path.Combine(Store, Account + ".index.json")); } }

    // The answer of the last captcha, which the stand-in writes to its log.
    public string LastCaptchaAnswer
    {
        get
        {
            return Regex.Matches(File.ReadAllText(Path.Combine(Store, "gdocs.log")), @"captcha for \S+: token \S+ answer (\d+)")
                .Cast<Match>().Last().Groups[1].Value;
        }
    }

    // The registry value the plug-in reads when the host connects it.
    public void PointAt(string url)
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key)) key.SetValue("GoogleServerUrl", url);
    }

    public string Write(string name, string text)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    // A connected plug-in with one configured user, as the settings form leaves it.
    public Scan2GoogleDocsV2 Connect(Guid id, string password, string folderId, string folderName, bool star)
    {
        var db = new GoogleDocUserDataBase();
        var user = new GoogleDocUser { Id = id.ToString(), Account = Account, Password = password, AddStar = star };
        user.SetTarget(folderId, folderName);
        db.Users.Add(user);
        Directory.CreateDirectory(Path.GetDirectoryName(Plugin.Scan2GoogleDocsDataPath));
        db.Save(Plugin.Scan2GoogleDocsDataPath);
        var p = new Scan2GoogleDocsV2();
        p.Connect();
        return p;
    }

    static string[] Addresses()
    {
        return new[] { GoogleClientLoginService.GOOGLE_CLIENTLOGIN_URL, GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_URL,
            GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL, GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL,
            GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL, GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL };
    }

    public void Dispose()
    {
        try { Restore(); }
        finally { turn.Dispose(); }
    }

    void Restore()
    {
        if (!server.HasExited) server.Kill();
        server.WaitForExit();
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
        {
            if (savedUrl == null) key.DeleteValue("GoogleServerUrl", false);
            else key.SetValue("GoogleServerUrl", savedUrl);
        }
        GoogleClientLoginService.GOOGLE_CLIENTLOGIN_URL = savedAddresses[0];
        GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_URL = savedAddresses[1];
        GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL = savedAddresses[2];
        GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL = savedAddresses[3];
        GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL = savedAddresses[4];
        GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL = savedAddresses[5];
        Plugin.Scan2GoogleDocsDataPath = savedDataPath;
        Directory.Delete(Dir, true);
    }
}

/// <summary>
/// Operates the plug-in's windows from a second thread while the host's call runs on the test's
/// thread, as a person would (Xvfb with a window manager, see test.sh).
/// </summary>
static class OnScreen
{
    // Runs call here while act, on another thread, works the windows it opens. Windows still open
    // once act has failed, or 20 seconds after it is done (a test gone wrong), are closed, a question
    // answered Yes, so that call returns and the run goes on.
    public static void While(Action call, Action act)
    {
        Exception error = null;
        bool done = false;
        var watcher = new Thread(() =>
        {
            try { act(); } catch (Exception e) { error = e; }
            for (DateTime until = DateTime.Now.AddSeconds(20); !done; Thread.Sleep(100))
                if (error != null || DateTime.Now > until)
                    foreach (Form f in OpenForms())
                        try { f.BeginInvoke(new Action(() => { if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.Yes; else f.Close(); })); }
                        catch (InvalidOperationException) { } // closed meanwhile
        });
        watcher.IsBackground = true;
        watcher.Start();
        try { call(); }
        finally { done = true; }
        watcher.Join(30000);
        if (error != null) throw new Exception("operating the windows", error);
    }

    static readonly System.Collections.Generic.HashSet<Form> Seen = new System.Collections.Generic.HashSet<Form>();
    static readonly FieldInfo ShownRaised = typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance);

    public static Form[] OpenForms()
    {
        try { return Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated).ToArray(); }
        catch (InvalidOperationException) { return new Form[0]; } // the list changed while read
    }

    public static Form WaitFor(string formType)
    {
        DateTime until = DateTime.Now.AddSeconds(20);
        while (DateTime.Now < until)
        {
            // Once Shown is raised, the form's Load (which fills its fields) is done: Mono's Form
            // notes it in shown_raised.
            // A window already handed out may still be listed while it closes: only new ones count.
            foreach (Form f in OpenForms())
                if (f.GetType().Name == formType && f.Visible && (bool)ShownRaised.GetValue(f) && Seen.Add(f)) return f;
            Thread.Sleep(2);
        }
        throw new TimeoutException(formType + " did not open");
    }

    public static T On<T>(Form form, Func<T> read)
    {
        return (T)form.Invoke(read);
    }

    public static Control Find(Form form, string name)
    {
        return form.Controls.Find(name, true)[0];
    }

    // One character at a time, as typed (Mono's TextBox fails to lay out a whole masked password
    // set at once).
    public static void Type(Form form, string name, string text)
    {
        form.Invoke(new Action(() =>
        {
            var box = (TextBox)Find(form, name);
            box.Clear();
            foreach (char c in text) box.AppendText(c.ToString());
        }));
    }

    // Clicks without waiting, since the click may open a modal window.
    public static void Click(Form form, Func<Button> button)
    {
        // A window whose modal box has just closed takes no click until it is enabled again.
        for (DateTime until = DateTime.Now.AddSeconds(20); !On(form, () => button().CanSelect) && DateTime.Now < until; )
            Thread.Sleep(5);
        form.BeginInvoke(new Action(() => button().PerformClick()));
    }

    public static void Click(Form form, string name)
    {
        Click(form, () => (Button)Find(form, name));
    }

    // Types into the only text box of a small dialog (new folder, captcha) and presses OK.
    public static void Answer(Form f, string text)
    {
        f.Invoke(new Action(() => f.Controls.OfType<TextBox>().Single().Text = text));
        Click(f, () => (Button)f.AcceptButton);
    }

    // A message box's text (Mono's MessageBoxForm keeps it in msgbox_text), then closes it. Mono
    // can go on listing a closed message box as open and visible, so a test waits for one at most.
    public static string CloseMessageBox()
    {
        Form box = WaitFor("MessageBoxForm");
        string text = On(box, () => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        box.Invoke(new Action(box.Close));
        // The window under it takes clicks again only once the box's modal loop has ended.
        for (DateTime until = DateTime.Now.AddSeconds(2); box.IsHandleCreated && DateTime.Now < until; )
            Thread.Sleep(5);
        Thread.Sleep(300);
        return text;
    }
}

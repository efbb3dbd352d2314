/*
 * Each test drives the plug-in the way a host would, inside a SharePointScope that connects the
 * plug-in objects and afterwards restores the machine's settings files, the InstallRoot registry
 * value and the locale. Presets are made with CreateID and read back through SettingsSummary. A
 * summary joins "label:value" lines with CRLF. Presets pass between runs only through the settings
 * file: Disconnect writes it and a later Connect reads it, so a test that edits the file must
 * disconnect first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPPlugin;
using Xunit;

// The host's calls on COT_SPPlugin / COT_SPPluginV2 / CPP_SPPlugin, as examples/Host makes them.
public class SharePointPluginTests
{
    /// <summary>
    /// The summary is returned through the ref argument and compared as an exact string.
    /// </summary>
    static string Summary(COT_SPPluginV2 p, Guid id)
    {
        string text = null;
        p.SettingsSummary(id, ref text);
        return text;
    }

    /// <summary>
    /// Fails the test unless CreateID returns 0, so callers get a preset that is known to exist.
    /// </summary>
    static Guid Create(COT_SPPlugin p)
    {
        Guid id = Guid.Empty;
        Assert.Equal(0, p.CreateID(ref id));
        return id;
    }

    [Fact]
    public void IdentityAndFlags()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            Assert.EndsWith("for Microsoft SharePoint", p.Name);
            Assert.Equal("Save in Microsoft SharePoint", p.Title);
            Assert.StartsWith("Function to link Microsoft SharePoint", p.Description);
            Assert.Equal(typeof(COT_SPPlugin).Assembly.GetName().Version.ToString(), p.Version);
            Assert.EndsWith("sctsp.ico", p.Icon);
            bool supported = false;
            Assert.Equal(0, p.IsSupportedFileType("pdf", ref supported));
            // All seven flags are compared as one array, so one failure shows them all. The last
            // entry is the answer IsSupportedFileType gave for "pdf".
            Assert.Equal(new[] { true, false, true, true, true, true, true },
                new[] { p.ShowSettingButton, p.ShowCommonSettingButton, p.IsExecutable,
                        p.ShowSettingsSummary, p.ShowFileNameSetting, p.ShowFileTypeSetting, supported });
            Assert.Equal(0, p.Disconnect());
        }
    }

    [Fact]
    public void DisconnectSavesAndConnectLoadsTheSettingsFile()
    {
        using (var scope = new SharePointScope())
        {
            var run1 = scope.Connect();
            Guid id = Create(run1);
            // Until Disconnect, no settings file contains the new id.
            Assert.Null(SharePointScope.SettingsFileOf(id));
            Assert.Equal(0, run1.Disconnect());
            Assert.NotNull(SharePointScope.SettingsFileOf(id));

            // The saved file is edited and then a new plug-in object is connected, so the summary
            // must come from what Connect loaded.
            SharePointScope.SetInFile(id, "alice", "Scans");
            var run2 = scope.ConnectV2();
            Assert.Equal("User name:alice\r\nUpload destination:Scans", Summary(run2, id));
        }
    }

    [Fact]
    public void SetLanguageIDUsesTheLocAtInstallDir()
    {
        using (var scope = new SharePointScope())
        {
            // With InstallRoot pointed at scope.Dir, the .loc file and the icon are looked up
            // there.
            scope.InstallHere();
            scope.Write("SharePointPlugin.loc", "1033=English", "1041=Japanese", "",
                "English=Save in Microsoft SharePoint", "Japanese=Microsoft SharePoint に保存", "",
                "English=User name", "Japanese=ユーザー名", "", "English=No setting", "Japanese=設定なし", "");
            var p = scope.ConnectV2();
            Assert.Equal(0, p.SetLanguageID(1041));
            Assert.Equal("Microsoft SharePoint に保存", p.Title);
            // A new preset has no user, so the Japanese "No setting" text fills the value.
            Assert.Equal("ユーザー名:設定なし", Summary(p, Create(scope.Connect())));
            // Backslashes are turned into '/' so the path matches Path.Combine where the separator
            // is '/'.
            Assert.Equal(Path.Combine(scope.Dir, "sctsp.ico"), p.Icon.Replace('\\', '/'));
            // An English host gets the English texts back (1033 for every English variant).
            Assert.Equal(0, p.SetLanguageID(0x0809));
            Assert.Equal("Save in Microsoft SharePoint", p.Title);
        }
    }

    [Fact]
    public void CreateDeleteAndCopyKeepTheCopysPassword()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            var cpp = new CPP_SPPlugin();
            Guid src = Guid.Empty, copy = Guid.Empty;
            Assert.Equal(0, p.CreateID(ref src));
            // A password containing ';' shows that the copy keeps it whole.
            Assert.Equal(0, cpp.SetAccountInfo(src, "http://127.0.0.1:8080/sites/scan", "alice", "pa;ss", "CORP"));
            Assert.Equal(0, p.CopyID(src, ref copy));
            Assert.NotEqual(src, copy);

            string url = "", user = "", password = "", domain = "";
            Assert.Equal(0, cpp.GetAccountInfo(copy, ref url, ref user, ref password, ref domain));
            Assert.Equal("pa;ss", password);

            Assert.Equal(0, p.DeleteID(src));
            // src is already gone, so a second delete throws. The exception is matched by its type
            // name.
            Assert.Equal("COT_GuidNotFoundException", Record.Exception(() => p.DeleteID(src)).GetType().Name);
            // The copy outlives its source. No folder was ever set, so the destination reads "No
            // setting".
            Assert.Equal("User name:alice\r\nUpload destination:No setting", Summary(p, copy));
        }
    }

    [Fact]
    public void SettingsSummaryOfANewPresetAndAnUnknownId()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            Assert.Equal("User name:No setting", Summary(p, id));
            Assert.Equal("COT_SettingSummaryException", Record.Exception(() => Summary(p, Guid.NewGuid())).GetType().Name);
        }
    }

    [Fact]
    public void ExportThenImportBringsThePresetsBack()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            Guid kept = Guid.Empty, later = Guid.Empty;
            p.CreateID(ref kept);
            // The export holds only kept, so the later Import brings kept back and drops later,
            // which was created after the export.
            Assert.Equal(0, p.Export(scope.Dir));
            p.CreateID(ref later);
            Assert.Equal(0, p.DeleteID(kept));

            Assert.Equal(0, p.Import(scope.Dir));
            Assert.Equal("User name:No setting", Summary(p, kept));
            Assert.Equal("COT_SettingSummaryException", Record.Exception(() => Summary(p, later)).GetType().Name);
        }
    }

    [Fact]
    public void CppSetAccountInfoOfAnUnknownIdReturnsGuidNotFound()
    {
        using (var scope = new SharePointScope())
        {
            scope.Connect();
            // unchecked is needed because the expected code is above int.MaxValue.
            Assert.Equal(unchecked((int)0x8FFC0200), new CPP_SPPlugin().SetAccountInfo(Guid.NewGuid(), "http://127.0.0.1:8080/sites/scan", "bob", "pw", "CORP"));
        }
    }

    [Fact]
    public void CppAccountInfoIsNormalisedAndSavedForNtlm()
    {
        using (var scope = new SharePointScope())
        {
            var cot = scope.Connect();
            Guid id = Create(cot);
            var cpp = new CPP_SPPlugin();
            // The page name is dropped from the URL, as GetAccountInfo shows.
            Assert.Equal(0, cpp.SetAccountInfo(id, "http://127.0.0.1:8080/sites/scan/default.aspx", "bob", "pw", "CORP"));
            string url = null, user = null, password = null, domain = null;
            Assert.Equal(0, cpp.GetAccountInfo(id, ref url, ref user, ref password, ref domain));
            Assert.Equal(new[] { "http://127.0.0.1:8080/sites/scan", "bob", "pw", "CORP" }, new[] { url, user, password, domain });

            // Disconnect writes the file that is checked for the auth method and for the absence
            // of the plain password.
            cot.Disconnect();
            string saved = File.ReadAllText(SharePointScope.SettingsFileOf(id));
            Assert.Contains("<AuthMethod>NTLM</AuthMethod>", saved);
            Assert.DoesNotContain(">pw<", saved);
        }
    }
}

/*
 * Runs Scan2GoogleDocsV2 through the calls a host makes, each test inside a GoogleDocsScope so the
 * user file sits in a fresh temp dir and the static data path is put back afterwards. A host "run"
 * is a new plug-in object that is connected and later disconnected. Runs share state only through
 * the user file, so whatever a later run sees shows what an earlier run saved. Tests that need a
 * user first write one with SaveUser before any plug-in connects.
 */
using System;
using System.IO;
using Scan2GoogleDocs;
using Xunit;
using Plugin = Scan2GoogleDocs.Scan2GoogleDocs;

// The host's calls on Scan2GoogleDocsV2, each against a user file in a temp dir.
public class PluginTests
{
    [Fact]
    public void IdentityAndFlags()
    {
        // The scope is needed even with no users, so that Connect reads its user file from the
        // temp dir.
        using (new GoogleDocsScope())
        {
            var p = GoogleDocsScope.Connect();
            Assert.Equal("Scan2GoogleDocs", p.Name);
            Assert.Equal("Save in Google Docs", p.Title);
            // The expected version is read from the plug-in assembly itself, so a version change
            // does not break this test.
            Assert.Equal(typeof(Plugin).Assembly.GetName().Version.ToString(), p.Version);
            // Only the icon's file name is compared, so the folder the assembly runs from does not
            // matter.
            Assert.Equal("Scan2GoogleDocs.ico", Path.GetFileName(p.Icon));
            // A single array compare reports all six flags at once; ShowCommonSettingButton is the
            // only one expected false.
            Assert.Equal(new[] { true, false, true, true, true, true },
                new[] { p.ShowSettingButton, p.ShowCommonSettingButton, p.IsExecutable,
                        p.ShowSettingsSummary, p.ShowFileNameSetting, p.ShowFileTypeSetting });
            Assert.Equal(0, p.Disconnect());
        }
    }

    [Fact]
    public void CreateDeleteCopyKeptAcrossRuns()
    {
        using (var scope = new GoogleDocsScope())
        {
            Guid configured = Guid.NewGuid();
            scope.SaveUser(configured, "scan@example.com", "pa=ss", "Scans");

            var run1 = GoogleDocsScope.Connect();
            // Both ids start empty and are filled through ref; CopyID takes the source id by
            // value.
            Guid created = Guid.Empty, copy = Guid.Empty;
            Assert.Equal(0, run1.CreateID(ref created));
            Assert.Equal(0, run1.CopyID(configured, ref copy));
            Assert.NotEqual(Guid.Empty, created);
            Assert.NotEqual(configured, copy);
            // Ending run1 and connecting a new object shows that the created id and the copy were
            // written to the user file.
            run1.Disconnect();

            var run2 = GoogleDocsScope.Connect();
            // An id that exists but was never set up gives two lines, joined by \r\n, with "No
            // setting" as the destination.
            Assert.Equal("Account:\r\nUpload destination:No setting", GoogleDocsScope.Summary(run2, created));
            Assert.Equal("Account:scan@example.com\r\nUpload destination:Scans", GoogleDocsScope.Summary(run2, copy));
            Assert.Equal(0, run2.DeleteID(configured));
            // A second delete of the same id returns -1 because the id is already gone.
            Assert.Equal(-1, run2.DeleteID(configured));
            run2.Disconnect();

            var run3 = GoogleDocsScope.Connect();
            // An unknown id gives only the account line, so this shows that the delete was saved.
            Assert.Equal("Account:No setting", GoogleDocsScope.Summary(run3, configured));
            // The copy's password reads back from the user file in a later run.
            var db = new GoogleDocUserDataBase();
            db.Load(Plugin.Scan2GoogleDocsDataPath);
            // The password holds an '=', so this also checks that the character survives a save
            // and load.
            Assert.Equal("pa=ss", db.FindUser(copy.ToString()).Password);
        }
    }

    [Fact]
    public void SettingsSummaryConfiguredAndUnknown()
    {
        using (var scope = new GoogleDocsScope())
        {
            Guid id = Guid.NewGuid();
            scope.SaveUser(id, "scan@example.com", "pw", "Scans");
            var p = GoogleDocsScope.Connect();
            Assert.Equal("Account:scan@example.com\r\nUpload destination:Scans", GoogleDocsScope.Summary(p, id));
            // A random id is not in the file and gets the one-line summary.
            Assert.Equal("Account:No setting", GoogleDocsScope.Summary(p, Guid.NewGuid()));
        }
    }

    [Fact]
    public void ExportThenImportIntoAnotherDataPath()
    {
        using (var scope = new GoogleDocsScope())
        {
            // moved is saved under both data paths with different values, and kept only under the
            // second.
            Guid moved = Guid.NewGuid(), kept = Guid.NewGuid();
            scope.SaveUser(moved, "new@example.com", "pw", "New");
            string folder = scope.PathOf("export");
            Directory.CreateDirectory(folder);
            Assert.Equal(0, GoogleDocsScope.Connect().Export(folder));
            // A file already there is not overwritten.
            Assert.Equal(-1, GoogleDocsScope.Connect().Export(folder));

            // From here SaveUser and Connect use a second user file in the same temp dir.
            scope.UseData("other");
            scope.SaveUser(moved, "old@example.com", "pw", "Old");
            scope.SaveUser(kept, "kept@example.com", "pw", "Kept");
            var p = GoogleDocsScope.Connect();
            // Import reads the exported file from folder and merges it into the current data path.
            Assert.Equal(0, p.Import(folder));
            // The imported user replaces the one with its id; the others stay.
            Assert.Equal("Account:new@example.com\r\nUpload destination:New", GoogleDocsScope.Summary(p, moved));
            // A fresh Connect reads kept back from disk, so the merged file still holds it.
            Assert.Equal("Account:kept@example.com\r\nUpload destination:Kept", GoogleDocsScope.Summary(GoogleDocsScope.Connect(), kept));
        }
    }

    [Theory]
    [InlineData("pdf", true)]
    [InlineData(".PDF", true)]
    [InlineData("jpg", false)]
    public void IsSupportedFileType(string extension, bool supported)
    {
        // enable starts as the opposite of the expected answer, so the assert fails unless the
        // method writes it.
        bool enable = !supported;
        // No scope and no Connect: the check runs on a bare object. Both "pdf" and ".PDF" pass, so
        // a leading dot and upper case are accepted.
        Assert.Equal(0, new Scan2GoogleDocsV2().IsSupportedFileType(extension, ref enable));
        Assert.Equal(supported, enable);
    }

    [Fact]
    public void SetLanguageIDWithLocBesideDll()
    {
        // The .loc file is written beside the plug-in assembly, under the same base name.
        string loc = Path.ChangeExtension(typeof(Plugin).Assembly.Location, ".loc");
        // Localizer is a process-wide singleton, so its locale is saved here and put back in
        // finally.
        int savedLocale = Localizer.Instance.Locale;
        // Header lines map LCIDs to language tags. After a blank line, each group gives the
        // English text and then its JPN text.
        File.WriteAllLines(loc, new[] { "1033=ENG", "1041=JPN", "", "English=Account", "JPN=アカウント", "",
            "English=No setting", "JPN=設定なし", "" });
        try
        {
            using (new GoogleDocsScope())
            {
                var p = GoogleDocsScope.Connect();
                // 0x0411 is 1041, the LCID on the JPN header line.
                Assert.Equal(0, p.SetLanguageID(0x0411));
                // Both words of the unknown-id summary come out in their JPN text.
                Assert.Equal("アカウント:設定なし", GoogleDocsScope.Summary(p, Guid.NewGuid()));
                // 0x0809 (2057) has no header line of its own, yet the summary comes back in
                // English.
                Assert.Equal(0, p.SetLanguageID(0x0809));
                Assert.Equal("Account:No setting", GoogleDocsScope.Summary(p, Guid.NewGuid()));
            }
        }
        finally
        {
            // Removing the file, the sources and the locale leaves no translations for the tests
            // that run after this one.
            File.Delete(loc);
            Localizer.Instance.ClearLocalizeSrc();
            Localizer.Instance.Locale = savedLocale;
        }
    }
}

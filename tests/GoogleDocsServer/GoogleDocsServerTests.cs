/*
 * Runs the host's ShowSetting and Execute against the python server from stubs/gdocs, which
 * GoogleDocsServerScope starts for each test. OnScreen works the plug-in's forms on a second
 * thread while the call runs. A test sets up with SignIn, a direct GoogleDocWebConnection that
 * creates folders and files or counts failed sign-ins, and with gd.Connect, which saves one user
 * and connects a plug-in. It then acts inside OnScreen.While. Afterwards it checks the server's
 * store folders, index and log, the local files, and what a newly connected Plugin reads back from
 * the user file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Scan2GoogleDocs;
using Xunit;
using Plugin = Scan2GoogleDocs.Scan2GoogleDocs;

// The host's ShowSetting and Execute against the Google Docs stand-in (stubs/gdocs), with the
// plug-in's windows operated as a person would.
public class GoogleDocsServerTests
{
    /// <summary>
    /// The text the plug-in shows for rejected account details, both in a message box and in the
    /// settings form's description label; it is compared as is.
    /// </summary>
    const string Invalid = "Account information invalid.Check that the account is correct.";

    /// <summary>
    /// Signs in outside the plug-in against the address that the scope's StartUp read. A wrong
    /// password makes Initialize throw GoogleClientLoginException.
    /// </summary>
    static GoogleDocWebConnection SignIn(string password = GoogleDocsServerScope.Password)
    {
        var c = new GoogleDocWebConnection(new GoogleDocUser { Account = GoogleDocsServerScope.Account, Password = password });
        c.Initialize();
        return c;
    }

    /// <summary>
    /// Renders a tree as comma-joined node texts with children in parentheses, e.g. "My
    /// Drive(Archive)". It must run on the form's thread, so callers wrap it in OnScreen.On.
    /// </summary>
    static string Tree(TreeNodeCollection nodes)
    {
        return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "")));
    }

    [Fact]
    public void ShowSettingBrowsesCreatesAFolderAndSavesItWithStar()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            // Already there: a folder holding a file.
            var c = SignIn();
            // An empty parent puts Archive directly under My Drive, where the before-tree expects
            // it.
            string archive = c.CreateCollection("Archive", "")[0].ItemId;
            // Archive holds a file so that selecting it later fills the form's file list.
            c.UploadFile(gd.Write("old.txt", "old"), archive, null);

            // The saved user has no password and no folder; the form is then shown for a newly
            // created id.
            var p = gd.Connect(Guid.NewGuid(), "", "", "", false);
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            // These are set on the watcher thread and read only after While has returned.
            string before = null, after = null, selected = null, archiveFiles = null;
            // ShowSetting is modal and returns 0 only once OK has been pressed on the other
            // thread.
            OnScreen.While(() => Assert.Equal(0, p.ShowSetting(id, IntPtr.Zero)), () =>
            {
                Form settings = OnScreen.WaitFor("UserSettingsForm");
                OnScreen.Type(settings, "textBox_Account", GoogleDocsServerScope.Account);
                OnScreen.Type(settings, "textBox_Password", GoogleDocsServerScope.Password);
                // Search signs in with the typed account and opens the folder selection.
                OnScreen.Click(settings, "button_Search");

                Form select = OnScreen.WaitFor("SelectSendCollectionForm");
                var tree = (TreeView)OnScreen.Find(select, "treeView_Collections");
                before = OnScreen.On(select, () => Tree(tree.Nodes));
                OnScreen.Click(select, "button_CreateCollection");
                OnScreen.Answer(OnScreen.WaitFor("CreateCollectionForm"), "Scans");
                // Made, then Update reloads the tree.
                DateTime until = DateTime.Now.AddSeconds(20);
                while ((after = OnScreen.On(select, () => Tree(tree.Nodes))) == before && DateTime.Now < until) System.Threading.Thread.Sleep(20);
                // Read after the reload, which shows that the new folder is selected.
                selected = OnScreen.On(select, () => tree.SelectedNode.Text);
                archiveFiles = OnScreen.On(select, () =>
                {
                    // Selecting Archive fills listBox_Files; this is done inside On so that it
                    // runs on the form's thread.
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Archive");
                    return string.Join(",", ((ListBox)OnScreen.Find(select, "listBox_Files")).Items.Cast<string>());
                });
                // Scans is selected again before OK, since the Archive check moved the selection.
                select.Invoke(new Action(() => tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Scans")));
                OnScreen.Click(select, "button_OK");

                // OK is pressed only once the chosen folder name has reached textBox_SendTo.
                until = DateTime.Now.AddSeconds(20);
                while (OnScreen.On(settings, () => OnScreen.Find(settings, "textBox_SendTo").Text) != "Scans" && DateTime.Now < until) System.Threading.Thread.Sleep(20);
                settings.Invoke(new Action(() => ((CheckBox)OnScreen.Find(settings, "checkBox_AddStar")).Checked = true));
                OnScreen.Click(settings, "button_OK");
            });

            Assert.Equal("My Drive(Archive)", before);
            // Newest first, as the stand-in lists them.
            Assert.Equal("My Drive(Scans,Archive)", after);
            // The new folder is selected.
            Assert.Equal("Scans", selected);
            Assert.Equal("old.txt", archiveFiles);
            // The server keeps each folder as a directory under the account's store folder.
            Assert.True(Directory.Exists(Path.Combine(gd.AccountDir, "Scans")));
            string summary = null;
            p.SettingsSummary(id, ref summary);
            Assert.Equal("Account:user@example.com\r\nUpload destination:Scans", summary);
            // Saved for the next run: the folder's id as the stand-in gave it, and the star.
            var next = new Plugin();
            // A fresh Plugin reads the user file, so these checks cover what was saved, not what
            // is held in memory.
            next.Connect();
            GoogleDocUser user = next.FindUser(id);
            // The saved id is URL-escaped: "%3A" is ':', and the unescaped form is the folder's
            // key in the server's index.
            Assert.Matches("^folder%3A[0-9a-f]+$", user.TargetCollectionId);
            Assert.Contains("\"" + Uri.UnescapeDataString(user.TargetCollectionId) + "\": {\n  \"kind\": \"folder\",\n  \"title\": \"Scans\"", gd.Index);
            Assert.True(user.AddStar);
            Assert.Equal(GoogleDocsServerScope.Password, user.Password);
        }
    }

    [Fact]
    public void WrongPasswordShowsTheErrorAndAfterThreeACaptchaAnswerLetsTheSignInThrough()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            // The saved user starts empty, and the form's third wrong sign-in follows two direct
            // ones.
            var p = gd.Connect(Guid.NewGuid(), "", "", "", false);
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            // Two failed sign-ins before, the third from the settings form.
            for (int i = 0; i < 2; i++)
                Assert.True(Assert.Throws<GoogleClientLoginException>(() => SignIn("wrong")).IsInvalidAccount);
            string error = null;
            int captchaWidth = 0;
            OnScreen.While(() => p.ShowSetting(id, IntPtr.Zero), () =>
            {
                Form settings = OnScreen.WaitFor("UserSettingsForm");
                OnScreen.Type(settings, "textBox_Account", GoogleDocsServerScope.Account);
                OnScreen.Type(settings, "textBox_Password", "wrong");
                OnScreen.Click(settings, "button_Search");
                // CloseMessageBox also waits until the box's modal loop has ended, so that Cancel
                // is then taken.
                error = OnScreen.CloseMessageBox();
                OnScreen.Click(settings, "button_Cancel");
            });
            // After three failures, a correct password now brings up a captcha before the folder
            // selection.
            OnScreen.While(() => p.ShowSetting(id, IntPtr.Zero), () =>
            {
                Form settings = OnScreen.WaitFor("UserSettingsForm");
                OnScreen.Type(settings, "textBox_Account", GoogleDocsServerScope.Account);
                OnScreen.Type(settings, "textBox_Password", GoogleDocsServerScope.Password);
                OnScreen.Click(settings, "button_Search");
                Form captcha = OnScreen.WaitFor("CaptchaForm");
                captchaWidth = OnScreen.On(captcha, () => captcha.Controls.OfType<PictureBox>().Single().Image.Width);
                // The answer is read from the server's log, which the scope parses.
                OnScreen.Answer(captcha, gd.LastCaptchaAnswer);
                Form select = OnScreen.WaitFor("SelectSendCollectionForm");
                // Cancelling both forms is enough here; nothing needs saving.
                OnScreen.Click(select, "button_Cancel");
                OnScreen.Click(settings, "button_Cancel");
            });
            Assert.Equal(Invalid, error);
            // A width above zero shows that the captcha image was fetched and shown.
            Assert.True(captchaWidth > 0);
            string log = File.ReadAllText(Path.Combine(gd.Store, "gdocs.log"));
            Assert.Contains("sign-in of user@example.com\n", log);
            // Every sign-in sent its password in the request's body, never in the logged address.
            Assert.DoesNotContain("Passwd", log);
        }
    }

    [Fact]
    public void ExecuteSendsTheListedFilesStarredIntoTheFolderAndDeletesThem()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            // The folder is made directly and its id is saved with the user, with the star on.
            string scans = SignIn().CreateCollection("Scans", "")[0].ItemId;
            Guid id = Guid.NewGuid();
            var p = gd.Connect(id, GoogleDocsServerScope.Password, scans, "Scans", true);
            string a = gd.Write("page1.pdf", "%PDF-1.4 one"), b = gd.Write("page2.txt", "page two");
            // The list file holds one path per line.
            string list = gd.Write("list.txt", a + "\n" + b + "\n");
            int shown = 0;
            // A true third argument deletes the sent files, as the checks below show; a false one
            // keeps them.
            OnScreen.While(() => Assert.Equal(0, p.Execute(id, list, true, IntPtr.Zero)), () =>
            {
                Form progress = OnScreen.WaitFor("SendToGoogleDocsForm");
                var bar = (ProgressBar)OnScreen.Find(progress, "progressBar_Progress");
                // One step per file (each is one chunk); the form stays a second after the last.
                for (DateTime until = DateTime.Now.AddSeconds(20); shown < 2 && DateTime.Now < until; )
                    shown = OnScreen.On(progress, () => bar.Visible && bar.Maximum == 2 ? bar.Value : 0);
            });
            // The bar reaching 2 of 2 shows one step per file.
            Assert.Equal(2, shown);
            Assert.Equal("%PDF-1.4 one", File.ReadAllText(Path.Combine(gd.AccountDir, "Scans", "page1.pdf")));
            Assert.Equal("page two", File.ReadAllText(Path.Combine(gd.AccountDir, "Scans", "page2.txt")));
            // Two starred entries: each upload is starred, while the folder was created without
            // one.
            Assert.Equal(2, Regex.Matches(gd.Index, "\"starred\": true").Count);
            Assert.False(File.Exists(a));
            Assert.False(File.Exists(b));
        }
    }

    [Fact]
    public void ExecuteDeletesOnlyTheFilesItSent()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            Guid id = Guid.NewGuid();
            // With no folder id, the files go to the top of the account's store folder.
            var p = gd.Connect(id, GoogleDocsServerScope.Password, "", "", false);
            // The second is not sent: Google Docs takes no .xyz.
            string a = gd.Write("a.txt", "one"), b = gd.Write("b.xyz", "two");
            // There is no trailing newline, yet the last path is still read.
            string list = gd.Write("list.txt", a + "\n" + b);
            OnScreen.While(() => Assert.Equal(0, p.Execute(id, list, true, IntPtr.Zero)), () =>
            {
                // The rejected .xyz brings up a message box and then RetryCheckForm; Finish ends
                // without a retry.
                OnScreen.CloseMessageBox();
                OnScreen.Click(OnScreen.WaitFor("RetryCheckForm"), "button_Finish");
            });
            Assert.Equal("one", File.ReadAllText(Path.Combine(gd.AccountDir, "a.txt")));
            Assert.False(File.Exists(a));
            // The unsent file is left where it was, even though deleting was asked for.
            Assert.Equal("two", File.ReadAllText(b));
        }
    }

    [Fact]
    public void ExecuteWithAWrongSavedPasswordOpensTheSettingsWithTheErrorAndSendsOnceCorrected()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            Guid id = Guid.NewGuid();
            // The saved password is wrong, so Execute's sign-in fails.
            var p = gd.Connect(id, "wrong", "", "", false);
            string a = gd.Write("a.txt", "one"), b = gd.Write("b.txt", "two");
            string list = gd.Write("list.txt", a + "\n" + b);
            string shown = null;
            OnScreen.While(() => Assert.Equal(0, p.Execute(id, list, false, IntPtr.Zero)), () =>
            {
                // Instead of a message box, Execute opens the settings form with the error in its
                // label.
                Form settings = OnScreen.WaitFor("UserSettingsForm");
                shown = OnScreen.On(settings, () => OnScreen.Find(settings, "label_Description").Text);
                // Only the password is typed, since the account is already filled in from the
                // saved user.
                OnScreen.Type(settings, "textBox_Password", GoogleDocsServerScope.Password);
                OnScreen.Click(settings, "button_OK");
            });
            Assert.Equal(Invalid, shown);
            Assert.Equal("one", File.ReadAllText(Path.Combine(gd.AccountDir, "a.txt")));
            Assert.Equal("two", File.ReadAllText(Path.Combine(gd.AccountDir, "b.txt")));
            // Execute was called with false, so the sent files stay.
            Assert.True(File.Exists(a));
            // The corrected password is kept.
            var next = new Plugin();
            next.Connect();
            Assert.Equal(GoogleDocsServerScope.Password, next.FindUser(id).Password);
        }
    }

    [Fact]
    public void ExecuteWithTheServerUnreachableShowsTheErrorAndOffersRetry()
    {
        using (var gd = new GoogleDocsServerScope())
        {
            // Nothing listens on this port of this machine.
            gd.PointAt("http://127.0.0.1:9");
            Guid id = Guid.NewGuid();
            // Connecting after PointAt makes the plug-in read the unreachable address.
            var p = gd.Connect(id, GoogleDocsServerScope.Password, "", "", false);
            // Write returns each path, so the list file names both new files.
            string list = gd.Write("list.txt", gd.Write("a.txt", "one") + "\n" + gd.Write("b.txt", "two"));
            string error = null, retry = null;
            OnScreen.While(() => Assert.Equal(0, p.Execute(id, list, false, IntPtr.Zero)), () =>
            {
                error = OnScreen.CloseMessageBox();
                Form form = OnScreen.WaitFor("RetryCheckForm");
                retry = OnScreen.On(form, () => OnScreen.Find(form, "label_Description").Text);
                OnScreen.Click(form, "button_Finish");
            });
            Assert.Equal("Server error.Try again after a few moments.", error);
            // The retry form counts every file that was not sent.
            Assert.Equal("2 files could not be sent.", retry);
            // No file reached the account's store folder.
            Assert.False(Directory.EnumerateFiles(gd.AccountDir).Any());
        }
    }
}

/*
 * Runs the SharePoint plug-in's jobs from start to finish under xUnit. Each test builds a
 * SharePointStandIn site `sp` and a SharePointScope, either creates a preset Guid or saves one
 * with Preset, and then calls a plug-in entry point: ShowSetting, ShowFolderSelectDialog,
 * ShowFilePropetyDialog or Execute. While that call runs, the lambda handed to WhileOpen works the
 * named form through its control names, and the string that lambda returns gathers what the
 * windows showed. After the call returns, each test asserts on that string and then on the saved
 * preset, the site's rows and files, or the local files. Every test that reads Saved calls
 * Disconnect first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPPlugin;
using Xunit;
using static SharePointJob;
using static SharePointScope;

// The SharePoint plug-in's jobs against the stand-in site (stubs/sharepoint), as the host calls
// them, a person's part played on the open windows.
public class SharePointJobsTests
{
    /// <summary>
    /// Searches the control tree depth first and returns the first Button in Controls order whose
    /// Text matches exactly, or null when none matches.
    /// </summary>
    static Button ButtonWithText(Control parent, string text)
    {
        foreach (Control c in parent.Controls)
        {
            // Checks the child itself before descending into it, so an outer button wins over an
            // inner one that has the same text.
            if (c is Button && c.Text == text) return (Button)c;
            Button inner = ButtonWithText(c, text);
            if (inner != null) return inner;
        }
        return null;
    }

    /// <summary>
    /// Single throws when the text is missing or appears twice, so a missing or duplicated folder
    /// name fails the test right here.
    /// </summary>
    static TreeNode Node(TreeNodeCollection nodes, string text)
    {
        return nodes.Cast<TreeNode>().Single(n => n.Text == text);
    }

    [Fact]
    public void SettingWizardFromLoginToFinishSavesThePreset()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // ConnectV2 hands back the plug-in object `p`. CreateID then fills `id`, which starts
            // as Guid.Empty, with the Guid that keys the new preset.
            var p = scope.ConnectV2();
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            // The first lambda works the SettingWizardForm that ShowSetting opens (the second
            // lambda asserts that ShowSetting returns 0), and its return value becomes `seen`.
            string seen = WhileOpen("SettingWizardForm", wizard =>
            {
                SetText(wizard, "textBox_url", sp.SiteUrl);
                SetText(wizard, "textBox_user", "scan");
                // The wrong password makes Next show ErrorMessageForm. `denied` keeps its label,
                // and `stays` records whether panel_Login is still showing afterwards; the
                // expected value is True.
                SetText(wizard, "textBox_password", "wrong");
                SetText(wizard, "textBox_domain", "EXAMPLE");
                Click(wizard, "button_Next");
                Form error = SharePointScope.WaitFor("ErrorMessageForm");
                string denied = SharePointScope.TextOf(error, "label_ErrorMessage");
                Dismiss(error);
                bool stays = On(wizard, () => Find(wizard, "panel_Login").Visible);

                SetText(wizard, "textBox_password", "scan-pass");
                Click(wizard, "button_Next");
                var tree = (TreeView)Find(wizard, "treeView_Folder");
                // The tree is read only after the upload panel shows and the tree holds its single
                // root node, whose children are the libraries.
                Until(wizard, () => Find(wizard, "panel_Upload").Visible && tree.Nodes.Count == 1);
                string libraries = On(wizard, () =>
                {
                    TreeNodeCollection libs = tree.Nodes[0].Nodes;
                    TreeNode documents = Node(libs, "Documents");
                    // Expanding Documents lists its subfolders, so the string becomes
                    // "Documents,Archive,Private(grey) / Contracts,Invoices".
                    documents.Expand();
                    // A checked library node gets "(grey)" appended; in the expected text only
                    // Private carries it.
                    return string.Join(",", libs.Cast<TreeNode>().Select(n => n.Text + (n.Checked ? "(grey)" : "")))
                        + " / " + string.Join(",", documents.Nodes.Cast<TreeNode>().Select(n => n.Text));
                });
                // Selecting Archive makes it the upload destination, which SettingsSummary reports
                // later as "Upload destination:Archive".
                Do(wizard, () => tree.SelectedNode = Node(tree.Nodes[0].Nodes, "Archive"));
                // Only the first file row, up to the first comma, goes into the result; it is
                // expected to be "old-scan.txt".
                string files = Rows((ListView)Find(wizard, "listView_filelist"));

                Click(wizard, "button_Next");
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible);
                SetText(wizard, "textBox_CheckinComment", "scanned");
                // Rows joins the rows with " | " and the subitems with ","; the check-in page's
                // fields are expected to read "Content Type,Yes,Document | Title,No,".
                string fields = Rows((ListView)Find(wizard, "listView_FileProperty"));
                Click(wizard, "button_Finish");
                // Five parts joined with "\n", in the same order as the expected string below.
                return denied + "\n" + stays + "\n" + libraries + "\n" + files.Split(',')[0] + "\n" + fields;
            }, () => Assert.Equal(0, p.ShowSetting(id, IntPtr.Zero)));
            Assert.Equal("Access to Microsoft SharePoint site was denied. Check user name, password and domain.\nTrue\n"
                + "Documents,Archive,Private(grey) / Contracts,Invoices\nold-scan.txt\n"
                // The file name is each file's own, so it is no row to fill in here.
                + "Content Type,Yes,Document | Title,No,", seen);

            string summary = null, path = null;
            // The summary puts the user name and the destination on two lines separated by CRLF.
            p.SettingsSummary(id, ref summary);
            Assert.Equal("User name:scan\r\nUpload destination:Archive", summary);
            // A fresh CPP_SPPlugin still finds the preset by `id`. The full path is the site URL
            // plus a backslash and the folder: SiteUrl + "\Archive".
            new CPP_SPPlugin().GetSendFolderFullPath(id, ref path);
            Assert.Equal(sp.SiteUrl + "\\Archive", path);

            // Saved: the wizard opens on the folder page, and Cancel asks first.
            string again = WhileOpen("SettingWizardForm", wizard =>
            {
                // Once the preset is saved, the wizard reopens directly on the folder page.
                Until(wizard, () => Find(wizard, "panel_Upload").Visible);
                Click(wizard, "button_Cancel");
                // Answer(DialogResult.Yes) returns the question's text, which becomes `again`, and
                // answers Yes.
                return Answer(DialogResult.Yes);
            }, () => p.ShowSetting(id, IntPtr.Zero));
            Assert.Equal("Input value was not saved. Do you want to cancel?", again);
            // Disconnect runs before Saved reads the preset back. The comment typed on the
            // check-in page ("scanned") has to be in it.
            p.Disconnect();
            Assert.Equal("scanned", Saved(id).CheckinComment);
        }
    }

    [Fact]
    public void FolderSelectDialogReturnsTheChosenFoldersFullPath()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // Preset is given the upload folder and then the check-in comment, which is empty
            // here.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "");
            // The ConnectV2 result goes unused; the dialog runs on a new CPP_SPPlugin.
            scope.ConnectV2();
            var cpp = new CPP_SPPlugin();
            string path = null;
            WhileOpen("SettingWizardForm", wizard =>
            {
                var tree = (TreeView)Find(wizard, "treeView_Folder");
                // Waits until the tree has a selected node before the selection is changed.
                Until(wizard, () => Find(wizard, "panel_Upload").Visible && tree.SelectedNode != null);
                Do(wizard, () =>
                {
                    // Walks from the root to Documents and then Invoices, and expands Invoices so
                    // that its 2026 subfolder can be selected.
                    TreeNode invoices = Node(Node(tree.Nodes[0].Nodes, "Documents").Nodes, "Invoices");
                    invoices.Expand();
                    tree.SelectedNode = Node(invoices.Nodes, "2026");
                });
                Click(wizard, "button_Finish");
                return 0;
            }, () => Assert.Equal(0, cpp.ShowFolderSelectDialog(id, IntPtr.Zero, ref path)));
            // The chosen path comes back through the ref argument as SiteUrl +
            // "\Documents\Invoices\2026". GetSendFolderFullPath must then return the same string,
            // which shows the choice was saved.
            Assert.Equal(sp.SiteUrl + "\\Documents\\Invoices\\2026", path);
            string saved = null;
            cpp.GetSendFolderFullPath(id, ref saved);
            Assert.Equal(path, saved);
        }
    }

    [Fact]
    public void FilePropertyDialogShowsTheSavedFoldersFields()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // The preset's arguments after the folder are the check-in comment "first", true, the
            // password "scan-pass" and a field value given as internal name=value.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "first", true, "scan-pass", "DocNumber=N-1");
            var p = scope.ConnectV2();
            string fields = WhileOpen("SettingWizardForm", wizard =>
            {
                var list = (ListView)Find(wizard, "listView_FileProperty");
                // Waits for the check-in panel and for more than one property row before the rows
                // are read.
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible && list.Items.Count > 1);
                SetText(wizard, "textBox_CheckinComment", "second");
                string rows = Rows(list);
                Click(wizard, "button_Finish");
                return rows;
            }, () => Assert.Equal(0, new CPP_SPPlugin().ShowFilePropetyDialog(id, IntPtr.Zero)));
            // StartsWith leaves any later rows unchecked. The preset's DocNumber=N-1 shows up as
            // the row "Document number,Yes,N-1", under the field's display name.
            Assert.StartsWith("Content Type,Yes,Scanned Document | Title,No, | Document number,Yes,N-1 | Category,No,Invoice", fields);
            p.Disconnect();
            // The comment changed in the dialog, from "first" to "second", is the one that gets
            // saved.
            Assert.Equal("second", Saved(id).CheckinComment);
        }
    }

    [Fact]
    public void EditFieldFormChecksValuesLooksUpAndSearchesNames()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            Guid id = Preset(scope, sp, "Documents\\Contracts", "");
            var p = scope.ConnectV2();
            var answers = new List<string>();
            string lookedUp = null, names = null;
            WhileOpen("SettingWizardForm", wizard =>
            {
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible);
                // button_EditIndex opens EditFieldForm. The editor names its field controls by
                // internal name, so the wait for a control named Amount means the fields have been
                // built.
                Click(wizard, "button_EditIndex");
                Form editor = SharePointScope.WaitFor("EditFieldForm");
                Until(editor, () => editor.Controls.Find("Amount", true).Length > 0);
                Click(editor, "button_OK"); // Document number is required and empty
                // Answer() collects each message text in the order shown; the three expected
                // messages are asserted after the job returns.
                answers.Add(Answer());
                SetText(editor, "DocNumber", "N-9");
                // DocNumber is now filled, so "abc" in Amount brings up the invalid-value message
                // instead of the required-field one.
                SetText(editor, "Amount", "abc");
                Click(editor, "button_OK");
                answers.Add(Answer());
                // button_Init clears both Amount and the DocNumber that was typed, so DocNumber
                // has to be entered again.
                Click(editor, "button_Init");
                Until(editor, () => Find(editor, "Amount").Text == "" && Find(editor, "DocNumber").Text == "");
                SetText(editor, "DocNumber", "N-9");
                // "nobody" matches no site name exactly, which gives the third message.
                SetText(editor, "Owner", "nobody");
                Click(editor, "button_OK");
                answers.Add(Answer());

                // These buttons are found by their text rather than by a control name; On returns
                // the Button so that Click can press it.
                Click(editor, On(editor, () => ButtonWithText(editor, "Look up...")));
                Form lookup = SharePointScope.WaitFor("ReferenceLookupForm");
                var values = (ListView)Find(lookup, "listView_LookupValue");
                Until(lookup, () => values.Items.Count > 0);
                // The lookup lists "Sales | Engineering | Support". Selecting row 1 (Engineering)
                // is saved as "2;#Engineering", which puts the id before ";#".
                lookedUp = Rows(values);
                Do(lookup, () => values.Items[1].Selected = true);
                Click(lookup, "button_OK");

                Click(editor, On(editor, () => ButtonWithText(editor, "Name search...")));
                Form search = SharePointScope.WaitFor("SearchUserAndGroupForm");
                var found = (ListView)Find(search, "listView_Result");
                // Search lists three accounts. Row 2 is EXAMPLE\taro, which fills Owner and is
                // later saved starting with "3;#EXAMPLE\taro".
                Click(search, "button_Search");
                Until(search, () => found.Items.Count > 0);
                names = Rows(found);
                Do(search, () => found.Items[2].Selected = true);
                Click(search, "button_OK");
                Until(editor, () => Find(editor, "Owner").Text == "EXAMPLE\\taro");

                // With every field now valid, OK closes the editor. Closed waits for that before
                // Finish is pressed on the wizard.
                Click(editor, "button_OK");
                Closed(editor);
                Click(wizard, "button_Finish");
                return 0;
            }, () => Assert.Equal(0, new CPP_SPPlugin().ShowFilePropetyDialog(id, IntPtr.Zero)));
            Assert.Equal(new[] { "Data has not been input in field that requires input.", "Value in the [Amount] field is not a valid value.",
                "There is no name registered on the Microsoft SharePoint site that perfectly matches the value [nobody] set in the [Owner] field." }, answers);
            Assert.Equal("Sales | Engineering | Support", lookedUp);
            Assert.Equal("EXAMPLE\\scan,User | EXAMPLE\\boss,User | EXAMPLE\\taro,User", names);
            p.Disconnect();
            var saved = Saved(id);
            // Value reads a field's saved value out of the preset by its internal name.
            Assert.Equal("N-9", Value(saved, "DocNumber"));
            Assert.Equal("2;#Engineering", Value(saved, "Department"));
            Assert.StartsWith("3;#EXAMPLE\\taro", Value(saved, "Owner"));
        }
    }

    // A preset saved before the site renamed its content type: the editor's content type box starts
    // empty; Default puts back the defaults and OK closes the editor.
    [Fact]
    public void EditFieldFormWithARenamedContentTypeResetsAndCloses()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // The preset carries ContentType=Scans as well as DocNumber=N-3.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", true, "scan-pass", "ContentType=Scans", "DocNumber=N-3");
            scope.ConnectV2();
            WhileOpen("SettingWizardForm", wizard =>
            {
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible);
                Click(wizard, "button_EditIndex");
                Form editor = SharePointScope.WaitFor("EditFieldForm");
                Until(editor, () => editor.Controls.Find("DocNumber", true).Length > 0);
                Click(editor, "button_Init");
                // Init empties the preset's N-3.
                Until(editor, () => Find(editor, "DocNumber").Text == "");
                // Closed(editor) succeeds only if this OK closes the editor; that and the 0 from
                // ShowFilePropetyDialog are all this test checks.
                Click(editor, "button_OK");
                Closed(editor);
                Click(wizard, "button_Finish");
                return 0;
            }, () => Assert.Equal(0, new CPP_SPPlugin().ShowFilePropetyDialog(id, IntPtr.Zero)));
        }
    }

    // A looked-up value whose name holds "Choice" is kept on OK like any other.
    [Fact]
    public void EditFieldFormKeepsALookedUpValueNamedChoice()
    {
        // The seed function renames the site's third lookup value from "Support" to "First Choice"
        // before the site is built.
        using (var sp = new SharePointStandIn(seed => seed.Replace("\"Support\"", "\"First Choice\"")))
        using (var scope = new SharePointScope())
        {
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", true, "scan-pass", "DocNumber=N-4");
            var p = scope.ConnectV2();
            WhileOpen("SettingWizardForm", wizard =>
            {
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible);
                Click(wizard, "button_EditIndex");
                Form editor = SharePointScope.WaitFor("EditFieldForm");
                Until(editor, () => editor.Controls.Find("Department", true).Length > 0);
                Click(editor, On(editor, () => ButtonWithText(editor, "Look up...")));
                Form lookup = SharePointScope.WaitFor("ReferenceLookupForm");
                var values = (ListView)Find(lookup, "listView_LookupValue");
                Until(lookup, () => values.Items.Count > 2);
                // Row 2 is the renamed value.
                Do(lookup, () => values.Items[2].Selected = true);
                Click(lookup, "button_OK");
                // Waits until the Department text box shows the picked value before OK is pressed.
                Until(editor, () => editor.Controls.Find("Department", true).OfType<TextBox>().Single().Text.StartsWith("First Choice"));
                Click(editor, "button_OK");
                Closed(editor);
                Click(wizard, "button_Finish");
                return 0;
            }, () => Assert.Equal(0, new CPP_SPPlugin().ShowFilePropetyDialog(id, IntPtr.Zero)));
            p.Disconnect();
            // The third lookup value is saved with id 3, in the same id;#value form as
            // "2;#Engineering".
            Assert.Equal("3;#First Choice", Value(Saved(id), "Department"));
        }
    }

    /// <summary>
    /// Waits for UploadResultForm until it has `files` rows and the last row has its status
    /// subitem, returns the rows joined as "name,status | ...", and then closes the form with OK.
    /// </summary>
    static string ResultRows(int files)
    {
        Form result = SharePointScope.WaitFor("UploadResultForm");
        var list = (ListView)Find(result, "listView_FileList");
        Until(result, () => list.Items.Count == files && list.Items[files - 1].SubItems.Count > 1);
        string rows = Rows(list);
        Click(result, "button_OK");
        return rows;
    }

    [Fact]
    public void ExecuteUploadsTheListWithThePresetsValuesAndRenamesAClash()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // The preset's check-in comment "by scanner" and its two field values have to appear
            // on every uploaded row.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "by scanner", true, "scan-pass", "DocNumber=N-1", "Department=2;#Engineering");
            var p = scope.ConnectV2();
            // The inner Write calls return the paths of the two scanned files, and list.txt is
            // written to list them; Execute receives the path of list.txt.
            string list = scope.Write("list.txt", scope.Write("new.pdf", "%PDF new"), scope.Write("contract-a.txt", "scanned contract"));
            var refused = new List<string>();
            string seen = WhileOpen("ConfirmOverWriteForm", confirm =>
            {
                // Appends " (running)" when p.IsExecutable is false while the clash dialog is
                // open; the expected text shows that it is.
                string asked = SharePointScope.TextOf(confirm, "label_FileName") + (p.IsExecutable ? "" : " (running)");
                Click(confirm, "button_Rename");
                Form rename = SharePointScope.WaitFor("ConfirmRenameForm");
                // "contract-a" is refused because, with .txt added, it still clashes: "File name:
                // [contract-a.txt] already exists in storage location." The empty name gets the
                // must-enter message.
                foreach (string name in new[] { "contract-a", "" })
                {
                    SetText(rename, "textBox_FileName", name);
                    Click(rename, "button_OK");
                    refused.Add(Answer());
                }
                // "contract-b" is accepted, and the file goes up as contract-b.txt.
                SetText(rename, "textBox_FileName", "contract-b");
                Click(rename, "button_OK");
                return asked + "\n" + ResultRows(2);
            }, () => Assert.Equal(0, p.Execute(id, list, true, IntPtr.Zero)));
            // Each result row keeps the file's original name, contract-a.txt, even though the file
            // was uploaded as contract-b.txt.
            Assert.Equal("File name: contract-a.txt (running)\ncontract-a.txt,Uploaded file successfully. | new.pdf,Uploaded file successfully.", seen);
            Assert.Equal(new[] { "File name: [contract-a.txt] already exists in storage location.", "File name has not been entered. Please enter." }, refused);

            // The library shown as Documents is stored under the URL path /Shared Documents.
            string folder = sp.SiteUrl + "/Shared Documents/Contracts";
            foreach (string name in new[] { "new.pdf", "contract-b.txt" })
            {
                var row = sp.Row(folder, name);
                // Only the part of the check-in comment attribute after '#' is compared.
                Assert.Equal(new[] { "N-1", "2;#Engineering", "by scanner" },
                    new[] { row.GetAttribute("ows_DocNumber"), row.GetAttribute("ows_Department"), row.GetAttribute("ows__CheckinComment").Split('#')[1] });
            }
            Assert.Equal("scanned contract", File.ReadAllText(sp.StoredFile("Contracts/contract-b.txt")));
            // The site's existing contract-a.txt keeps its own content.
            Assert.NotEqual("scanned contract", File.ReadAllText(sp.StoredFile("Contracts/contract-a.txt")));
            // Sent with the delete flag: the listed files are gone.
            Assert.False(File.Exists(Path.Combine(scope.Dir, "new.pdf")) || File.Exists(Path.Combine(scope.Dir, "contract-a.txt")));
        }
    }

    [Theory]
    [InlineData("button_Yes", "0 readme.txt,Uploaded file successfully. | second.txt,Uploaded file successfully. / local,local")]
    [InlineData("button_No", "0 readme.txt,File upload cancelled. | second.txt,File upload cancelled. / Scans go into the folders below.\n,on the site")]
    // Cancel stops the rest: the second file is not asked about and not sent.
    [InlineData("button_Cancel", "0 readme.txt,File upload cancelled. | second.txt,File upload cancelled. / Scans go into the folders below.\n,on the site")]
    public void ANameClashAnsweredOnceForTheRest(string answer, string expected)
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // The preset uploads to the Documents root, where readme.txt already exists. Writing
            // second.txt there as well makes both uploads clash.
            Guid id = Preset(scope, sp, "Documents", "", true, "scan-pass", "DocNumber=N-1");
            File.WriteAllText(sp.StoredFile("second.txt"), "on the site");
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("readme.txt", "local"), scope.Write("second.txt", "local"));
            string ended = null;
            string rows = WhileOpen("ConfirmOverWriteForm", confirm =>
            {
                // "Same from next" (which leaves Change name and Cancel out): the second clash is not asked.
                if (answer != "button_Cancel")
                    Do(confirm, () => ((CheckBox)Find(confirm, "checkBox_AllSameProcess")).Checked = true);
                // With "same from next" ticked, one answer covers both files. Yes overwrites both
                // ("local,local"). No and Cancel leave the site's contents and mark both rows as
                // cancelled.
                Click(confirm, answer);
                return ResultRows(2);
            }, () => { try { ended = p.Execute(id, list, false, IntPtr.Zero).ToString(); } catch (Exception e) { ended = e.GetType().Name; } });
            // Reads back what the site now stores for both names, in order.
            string stored = string.Join(",", new[] { "readme.txt", "second.txt" }.Select(n => File.ReadAllText(sp.StoredFile(n))));
            Assert.Equal(expected, ended + " " + rows + " / " + stored);
        }
    }

    [Fact]
    public void ExecuteWithAWrongSavedPasswordAsksForTheAccountAndSavesIt()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // The saved password "old-pass" is rejected by the site, so Execute opens LoginForm.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", true, "old-pass", "DocNumber=N-1");
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("new.pdf", "%PDF"));
            string rows = WhileOpen("LoginForm", login =>
            {
                SetText(login, "textBox_password", "scan-pass");
                Click(login, "button_OK");
                return ResultRows(1);
            }, () => Assert.Equal(0, p.Execute(id, list, false, IntPtr.Zero)));
            Assert.Equal("new.pdf,Uploaded file successfully.", rows);
            string url = null, user = null, password = null, domain = null;
            // GetAccountInfo shows that the password typed in LoginForm replaced the saved one.
            new CPP_SPPlugin().GetAccountInfo(id, ref url, ref user, ref password, ref domain);
            Assert.Equal("scan-pass", password);
        }
    }

    [Fact]
    public void AFailedFileIsKeptAndItsSavedCopyOverwritesNothingOnCancel()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", true, "scan-pass", "DocNumber=N-1");
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("new.pdf", "%PDF new"), scope.Write("contract-a.txt", "scanned contract"));
            // A folder that already holds a contract-a.txt containing "kept", used as the place to
            // save the failed file.
            string saved = Path.Combine(scope.Dir, "saved");
            Directory.CreateDirectory(saved);
            File.WriteAllText(Path.Combine(saved, "contract-a.txt"), "kept");
            string seen = WhileOpen("ConfirmOverWriteForm", confirm =>
            {
                // Yes: contract-a.txt is checked out by boss, so it fails.
                Click(confirm, "button_Yes");
                Dismiss(SharePointScope.WaitFor("ErrorMessageForm"));
                Form result = SharePointScope.WaitFor("UploadResultForm");
                // Ticking checkBox_FileSave makes OK ask for a folder in which to keep the files
                // that failed.
                Do(result, () => ((CheckBox)Find(result, "checkBox_FileSave")).Checked = true);
                Click(result, "button_OK");
                Form folders = SharePointScope.WaitFor("DialogForm");
                // The DialogForm hosting the folder browser keeps the FolderBrowserDialog in a
                // non-public instance field named "owner", which is read by reflection so
                // SelectedPath can be set.
                var dialog = (FolderBrowserDialog)folders.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(folders);
                Do(folders, () => { dialog.SelectedPath = saved; folders.DialogResult = DialogResult.OK; });
                // The chosen folder already holds contract-a.txt, so the message "File with the
                // same name already exists." is shown.
                string exists = Answer();
                // The save dialog for another name is cancelled.
                Form saveAs = SharePointScope.WaitFor("DialogForm");
                Do(saveAs, () => saveAs.DialogResult = DialogResult.Cancel);
                Closed(result);
                return exists;
            }, () => Assert.Equal(0, p.Execute(id, list, true, IntPtr.Zero)));
            Assert.Equal("File with the same name already exists.", seen);
            // Cancelling the save-as dialog leaves the existing copy untouched.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(saved, "contract-a.txt")));
            // Sent with the delete flag: only the file that went up is deleted.
            Assert.Equal("False True", File.Exists(Path.Combine(scope.Dir, "new.pdf")) + " " + File.Exists(Path.Combine(scope.Dir, "contract-a.txt")));
        }
    }

    [Fact]
    public void ExecuteStopsWhenTheAccountFormIsCancelled()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", true, "old-pass", "DocNumber=N-1");
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("new.pdf", "%PDF"));
            string shown = WhileOpen("LoginForm", login =>
            {
                // Cancelling the account form shows "File upload cancelled.", and Execute throws
                // COT_ExecuteException.
                Click(login, "button_Cancel");
                Form error = SharePointScope.WaitFor("ErrorMessageForm");
                string text = SharePointScope.TextOf(error, "label_ErrorMessage");
                Dismiss(error);
                return text;
            }, () => Assert.Equal("COT_ExecuteException", Record.Exception(() => p.Execute(id, list, true, IntPtr.Zero)).GetType().Name));
            Assert.Equal("File upload cancelled.", shown);
            // The upload stops, so new.pdf stays in place even though the delete flag is set.
            Assert.True(File.Exists(Path.Combine(scope.Dir, "new.pdf")));
        }
    }

    [Fact]
    public void InputAtUploadOpensTheEditorForEachFile()
    {
        using (var sp = new SharePointStandIn())
        using (var scope = new SharePointScope())
        {
            // With false in place of true, the preset holds no fixed values, and Execute opens
            // EditFieldForm once for each listed file.
            Guid id = Preset(scope, sp, "Documents\\Contracts", "", false);
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("a.pdf", "%PDF a"), scope.Write("b.pdf", "%PDF b"));
            string seen = WhileOpen("EditFieldForm", editor =>
            {
                Until(editor, () => editor.Controls.Find("DocNumber", true).Length > 0);
                // OK with DocNumber still empty is refused with the required-field message before
                // N-5 is accepted.
                Click(editor, "button_OK");
                string refused = Answer();
                SetText(editor, "DocNumber", "N-5");
                Click(editor, "button_OK");
                Closed(editor);
                // Once the first editor closes, a second one opens for b.pdf.
                Form second = SharePointScope.WaitFor("EditFieldForm");
                Until(second, () => second.Controls.Find("DocNumber", true).Length > 0);
                SetText(second, "DocNumber", "N-6");
                Click(second, "button_OK");
                return refused + "\n" + ResultRows(2);
            }, () => Assert.Equal(0, p.Execute(id, list, false, IntPtr.Zero)));
            Assert.Equal("Data has not been input in field that requires input.\na.pdf,Uploaded file successfully. | b.pdf,Uploaded file successfully.", seen);
            string folder = sp.SiteUrl + "/Shared Documents/Contracts";
            // Each file's row on the site carries the number typed for it: N-5 for a.pdf and N-6
            // for b.pdf.
            Assert.Equal("N-5 N-6", sp.Row(folder, "a.pdf").GetAttribute("ows_DocNumber") + " " + sp.Row(folder, "b.pdf").GetAttribute("ows_DocNumber"));
        }
    }
}

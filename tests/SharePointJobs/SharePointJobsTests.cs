using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPPlugin;
using Xunit;
using static SharePointJob;

// The SharePoint plug-in's jobs against the stand-in site (stubs/sharepoint), as the host calls
// them, a person's part played on the open windows.
public class SharePointJobsTests
{
    static Button ButtonWithText(Control parent, string text)
    {
        foreach (Control c in parent.Controls)
        {
            if (c is Button && c.Text == text) return (Button)c;
            Button inner = ButtonWithText(c, text);
            if (inner != null) return inner;
        }
        return null;
    }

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
            var p = scope.ConnectV2();
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            string seen = WhileOpen("SettingWizardForm", wizard =>
            {
                SetText(wizard, "textBox_url", sp.SiteUrl);
                SetText(wizard, "textBox_user", "scan");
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
                Until(wizard, () => Find(wizard, "panel_Upload").Visible && tree.Nodes.Count == 1);
                string libraries = On(wizard, () =>
                {
                    TreeNodeCollection libs = tree.Nodes[0].Nodes;
                    TreeNode documents = Node(libs, "Documents");
                    documents.Expand();
                    return string.Join(",", libs.Cast<TreeNode>().Select(n => n.Text + (n.Checked ? "(grey)" : "")))
                        + " / " + string.Join(",", documents.Nodes.Cast<TreeNode>().Select(n => n.Text));
                });
                Do(wizard, () => tree.SelectedNode = Node(tree.Nodes[0].Nodes, "Archive"));
                string files = Rows((ListView)Find(wizard, "listView_filelist"));

                Click(wizard, "button_Next");
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible);
                SetText(wizard, "textBox_CheckinComment", "scanned");
                string fields = Rows((ListView)Find(wizard, "listView_FileProperty"));
                Click(wizard, "button_Finish");
                return denied + "\n" + stays + "\n" + libraries + "\n" + files.Split(',')[0] + "\n" + fields;
            }, () => Assert.Equal(0, p.ShowSetting(id, IntPtr.Zero)));
            Assert.Equal("Access to Microsoft SharePoint site was denied. Check user name, password and domain.\nTrue\n"
                + "Documents,Archive,Private(grey) / Contracts,Invoices\nold-scan.txt\n"
                // The file name is each file's own, so it is no row to fill in here.
                + "Content Type,Yes,Document | Title,No,", seen);

            string summary = null, path = null;
            p.SettingsSummary(id, ref summary);
            Assert.Equal("User name:scan\r\nUpload destination:Archive", summary);
            new CPP_SPPlugin().GetSendFolderFullPath(id, ref path);
            Assert.Equal(sp.SiteUrl + "\\Archive", path);

            // Saved: the wizard opens on the folder page, and Cancel asks first.
            string again = WhileOpen("SettingWizardForm", wizard =>
            {
                Until(wizard, () => Find(wizard, "panel_Upload").Visible);
                Click(wizard, "button_Cancel");
                return Answer(DialogResult.Yes);
            }, () => p.ShowSetting(id, IntPtr.Zero));
            Assert.Equal("Input value was not saved. Do you want to cancel?", again);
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
            Guid id = Preset(scope, sp, "Documents\\Contracts", "");
            scope.ConnectV2();
            var cpp = new CPP_SPPlugin();
            string path = null;
            WhileOpen("SettingWizardForm", wizard =>
            {
                var tree = (TreeView)Find(wizard, "treeView_Folder");
                Until(wizard, () => Find(wizard, "panel_Upload").Visible && tree.SelectedNode != null);
                Do(wizard, () =>
                {
                    TreeNode invoices = Node(Node(tree.Nodes[0].Nodes, "Documents").Nodes, "Invoices");
                    invoices.Expand();
                    tree.SelectedNode = Node(invoices.Nodes, "2026");
                });
                Click(wizard, "button_Finish");
                return 0;
            }, () => Assert.Equal(0, cpp.ShowFolderSelectDialog(id, IntPtr.Zero, ref path)));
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
            Guid id = Preset(scope, sp, "Documents\\Contracts", "first", true, "scan-pass", "DocNumber=N-1");
            var p = scope.ConnectV2();
            string fields = WhileOpen("SettingWizardForm", wizard =>
            {
                var list = (ListView)Find(wizard, "listView_FileProperty");
                Until(wizard, () => Find(wizard, "panel_Checkin").Visible && list.Items.Count > 1);
                SetText(wizard, "textBox_CheckinComment", "second");
                string rows = Rows(list);
                Click(wizard, "button_Finish");
                return rows;
            }, () => Assert.Equal(0, new CPP_SPPlugin().ShowFilePropetyDialog(id, IntPtr.Zero)));
            Assert.StartsWith("Content Type,Yes,Scanned Document | Title,No, | Document number,Yes,N-1 | Category,No,Invoice", fields);
            p.Disconnect();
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
                Click(wizard, "button_EditIndex");
                Form editor = SharePointScope.WaitFor("EditFieldForm");
                Until(editor, () => editor.Controls.Find("Amount", true).Length > 0);
                Click(editor, "button_OK"); // Document number is required and empty
                answers.Add(Answer());
                SetText(editor, "DocNumber", "N-9");
                SetText(editor, "Amount", "abc");
                Click(editor, "button_OK");
                answers.Add(Answer());
                Click(editor, "button_Init");
                Until(editor, () => Find(editor, "Amount").Text == "" && Find(editor, "DocNumber").Text == "");
                SetText(editor, "DocNumber", "N-9");
                SetText(editor, "Owner", "nobody");
                Click(editor, "button_OK");
                answers.Add(Answer());

                Click(editor, On(editor, () => ButtonWithText(editor, "Look up...")));
                Form lookup = SharePointScope.WaitFor("ReferenceLookupForm");
                var values = (ListView)Find(lookup, "listView_LookupValue");
                Until(lookup, () => values.Items.Count > 0);
                lookedUp = Rows(values);
                Do(lookup, () => values.Items[1].Selected = true);
                Click(lookup, "button_OK");

                Click(editor, On(editor, () => ButtonWithText(editor, "Name search...")));
                Form search = SharePointScope.WaitFor("SearchUserAndGroupForm");
                var found = (ListView)Find(search, "listView_Result");
                Click(search, "button_Search");
                Until(search, () => found.Items.Count > 0);
                names = Rows(found);
                Do(search, () => found.Items[2].Selected = true);
                Click(search, "button_OK");
                Until(editor, () => Find(editor, "Owner").Text == "EXAMPLE\\taro");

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
            Assert.Equal("N-9", Value(saved, "DocNumber"));
            Assert.Equal("2;#Engineering", Value(saved, "Department"));
            Assert.StartsWith("3;#EXAMPLE\\taro", Value(saved, "Owner"));
        }
    }
}

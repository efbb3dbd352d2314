using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    public partial class SelectSendCollectionForm : Form
    {
        protected GoogleDocUser _Client;
        protected List<GoogleDocItem> _Folders = new List<GoogleDocItem>();
        protected List<GoogleDocItem> _Files = new List<GoogleDocItem>();

        public SelectSendCollectionForm()
        {
            InitializeComponent();

            // The form takes the font of the current translation. AutoScaleMode is Font, so the
            // layout scales to match it.
            Font = new Font( Localizer.Instance.FontStyle, Localizer.Instance.FontSize );

            Text = Localizer.Instance.Loc("Select upload destination");

            label_Description.Text = Localizer.Instance.Loc("Select a folder to upload to.");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_Update.Text = Localizer.Instance.Loc("&Update");
            // The ellipsis is added outside Loc, so the translation key carries no "...". The "&"
            // marks the Alt access key.
            button_CreateCollection.Text = Localizer.Instance.Loc("&Create new folder") + "...";
        }

        /// <summary>
        /// Getter of the Folders.
        /// </summary>
        public List<GoogleDocItem> Folders
        {
            get
            {
                return _Folders;
            }
        }
        
        /// <summary>
        /// Getter of the Files.
        /// </summary>
        public List<GoogleDocItem> Files
        {
            get
            {
                return _Files;
            }
        }

        /// <summary>
        /// Getter/Setter of the Client.
        /// </summary>
        public GoogleDocUser Client
        {
            get
            {
                return _Client;
            }
            set
            {
                _Client = value;
            }
        }


        /// <summary>
        /// Get Collection name as selected.
        /// </summary>
        public string SelectedCollectionName
        {
            get
            {
                // This reads straight from Client, so Client must be set before this is read or
                // the form loads.
                return Client.TargetCollectionName;
            }
        }

        /// <summary>
        /// Get Collection Id as selected.
        /// </summary>
        public string SelectedCollectionId
        {
            get
            {
                return Client.TargetCollectionId;
            }
        }

        /// <summary>
        /// Adjusts tooltip text for TreeView node.
        /// </summary>
        /// <param name="node">TreeNode.</param>
        protected void AdjustTooltipText(TreeNode node)
        {
            // Names longer than 259 characters get a tooltip cut to 256 characters plus "...". A
            // 300-character name shows its first 256 characters and "...", 259 in all. Shorter
            // names get no tooltip text here.
            const int MAX_LENGTH = 259;
            if (node.Text.Length > MAX_LENGTH)
            {
                // 長さオーバーの場合は, 末尾を省略文字列に置き換える.
                string truncated = node.Text;
                truncated = truncated.Remove(MAX_LENGTH - 3) + "...";

                // 結果をセットする.
                node.ToolTipText = truncated;
            }
        }

        /// <summary>
        /// Build tree from List
        /// </summary>
        /// <param name="node"></param>
        /// <param name="parentfolder"></param>
        protected void _BuildTree(TreeNode node, string parentfolder)
        {
            // Each call scans every folder. A folder is added once for each of its parent ids that
            // matches, so a folder with several parents appears under each of them.
            foreach (GoogleDocItem folder in _Folders)
            {
                foreach (string parentid in folder.ParentFolderIds)
                {
                    if (parentid == parentfolder)
                    {
                        TreeNode childNode = new TreeNode(folder.Name);
                        childNode.Tag = folder.ItemId;

                        // Build tree recursively.
                        _BuildTree(childNode, folder.ItemId);

                        AdjustTooltipText(childNode);

                        node.Nodes.Add(childNode);
                    }
                }
            }
        }

        protected void BuildTree()
        {
            TreeNode myDriveNode = new TreeNode(Localizer.Instance.Loc("My Drive"));
            // An empty Tag marks the root. Folders whose parent id is empty hang under it,
            // ShowFileList lists every file for it, and SetTargetToSelectedNode turns it into an
            // empty target.
            myDriveNode.Tag = string.Empty;

            // Add rootnode;
            treeView_Collections.Nodes.Add(myDriveNode);

            // Bulid
            _BuildTree(myDriveNode, string.Empty);
        }

        /// <summary>
        /// Search and select a node in TreeView recursively.
        /// </summary>
        /// <param name="treeNode">TreeNode to search.</param>
        /// <param name="strFindId">Id string to search.</param>
        /// <returns>true if found. false if not.</returns>
        private bool SelectNodeRecursive(TreeNode treeNode, string strFindId)
        {
            // The search is depth-first, parent before children. The first node whose Tag matches
            // is selected, so a folder shown under several parents is selected at its first place.
            if ((string)treeNode.Tag == strFindId)
            {
                treeView_Collections.SelectedNode = treeNode;
                return true;
            }
            else
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    bool ret = SelectNodeRecursive(node, strFindId);
                    if (ret == true)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void InitializeCollectionTree()
        {
            // Clear all nodes.
            treeView_Collections.Nodes.Clear();

            // Build tree.
            BuildTree();

            // Adjust tooltip's visibility.
            treeView_Collections.ShowNodeToolTips = true;

            // Expand all nodes.
            treeView_Collections.ExpandAll();

            // Selects my collection folder.
            string searchFolderId = SelectedCollectionId;

            // I try to look for the ID in the collection retrieved by Google Docs this time. 
            // If you do not find, the search folder ID is blank.
            // (When you select this, the root will be selected).
            bool isFound = false;
            foreach (var item in _Folders)
            { 
                if ( item.ItemId == SelectedCollectionId)
                {
                    isFound = true;
                }
            }
            if (isFound == false)
            {
                TorvidexTrace.Instance.TraceLog(string.Format("Cannot find selected collection {0}({1})", SelectedCollectionName, SelectedCollectionId));
                searchFolderId = string.Empty;
            }

            // Selects node with specified ID.
            foreach (TreeNode node in treeView_Collections.Nodes)
            {
                bool ret = SelectNodeRecursive(node, searchFolderId);
                if (ret == true)
                {
                    break;
                }
            }
            treeView_Collections.Focus();
        }

        private void ShowFileList()
        {
            listBox_Files.Items.Clear();

            // This expects a selected node. The root lists every file, whatever its parents. A
            // folder lists only files that have it among their parent ids. The list box is sorted,
            // so the order of _Files does not matter.
            if (string.IsNullOrEmpty((string)treeView_Collections.SelectedNode.Tag)) // マイドライブなら
            {
                foreach (GoogleDocItem file in _Files)
                {
                    listBox_Files.Items.Add(file.Name);
                }
            }
            else // それ以外なら
            {
                foreach (GoogleDocItem file in _Files)
                {
                    foreach (string parentId in file.ParentFolderIds)
                    {
                        if ((string)treeView_Collections.SelectedNode.Tag == parentId)
                        {
                            listBox_Files.Items.Add(file.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tree must be built and a node selected before ShowFileList reads SelectedNode.
        /// </summary>
        private void SelectSendCollectionForm_Load(object sender, EventArgs e)
        {
            // Refresh tree.
            InitializeCollectionTree();

            // 初期フォルダ（マイドライブ）のファイルを取得して表示する。
            ShowFileList();
        }

        /// <summary>
        /// Sets Target to selected node on tree.
        /// </summary>
        private void SetTargetToSelectedNode()
        {
            TreeNode node = treeView_Collections.SelectedNode;
            // Without a selection, the target in Client stays as it was.
            if (node == null)
            {
                return;
            }
            if ((string)node.Tag == string.Empty)
            {
                // Natural node
                Client.SetTarget(string.Empty, string.Empty);
            }
            else
            {
                Client.SetTarget((string)node.Tag, node.Text);
            }
        }

        private void SelectSendCollectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs on every close, whether by OK, Cancel or the close box, so Client's target
            // follows the tree selection at close.
            SetTargetToSelectedNode();
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which writes the selection into Client.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void button_Update_Click(object sender, EventArgs e)
        {
            // The selection is saved first so that InitializeCollectionTree can reselect it by
            // SelectedCollectionId once the tree is rebuilt.
            SetTargetToSelectedNode();

            // Retrieve folders
            SendToGoogleDocsForm f = new SendToGoogleDocsForm();
            f.StartPosition = FormStartPosition.CenterParent;
            f.Client = Client;
            f.Operation = SendToGoogleDocsForm.GDocOperation.RetrieveFoldersAndFiles;
            DialogResult ret = f.ShowDialog();

            // Check if the dialog has been done successfully.
            if (ret == DialogResult.OK)
            {
                // Retrieve successfully

                Folders.Clear();
                // The lists are cleared and refilled rather than replaced, so references taken
                // through Folders and Files stay current. On failure, both lists and the tree are
                // left as they were.
                _Folders.AddRange(f.Items);

                Files.Clear();
                _Files.AddRange(f.Files);

                // 新しく屈折が取れたフォルダ情報からツリー作り、
                InitializeCollectionTree();

                // 初期フォルダ（マイドライブ）構下のファイル情報を取得して表示する。
                ShowFileList();
            }
            else
            {
                // Show error.
                ShowError.Proc(f.ExceptionList);
            }
        }

        private void button_CreateCollection_Click(object sender, EventArgs e)
        {
            string createdCollectionName = string.Empty;
            CreateCollectionForm f = new CreateCollectionForm();
            f.StartPosition = FormStartPosition.CenterParent;
            DialogResult ret = f.ShowDialog();
            if (ret != DialogResult.OK)
            {
                return;
            }
            createdCollectionName = f.CreateCollectionName;
            // An empty name ends here without starting the create operation.
            if (string.IsNullOrEmpty(createdCollectionName))
            {
                return;
            }

            // Resets parent target if target has been changed.
            SetTargetToSelectedNode();
            // The selected node becomes the new folder's parent. An empty id means the root.
            string targetId = Client.TargetCollectionId;

            // Create a new folder, if successfully done, calls update.
            SendToGoogleDocsForm gf = new SendToGoogleDocsForm();
            gf.Client = Client;
            gf.CreateFolderName = createdCollectionName;
            gf.ParentFolderId = targetId;
            gf.Operation = SendToGoogleDocsForm.GDocOperation.CreateFolder;
            gf.StartPosition = FormStartPosition.CenterParent;
            DialogResult gret = gf.ShowDialog();
            if (gret == DialogResult.OK)
            {
                // Items[0] is read as the created folder. With no node selected, Update keeps it as
                // the target, reloads the folders so it shows in the tree and selects it.
                Client.SetTarget(gf.Items[0].ItemId, gf.Items[0].Name);
                treeView_Collections.SelectedNode = null;
                button_Update.PerformClick();
            }
            else
            {
                ShowError.Proc(gf.ExceptionList);
            }
        }

        private void treeView_Collections_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // ラベルではない場合には動作させない.
            TreeViewHitTestInfo info = treeView_Collections.HitTest(e.X, e.Y);
            // Only a double-click on the label confirms, so double-clicking elsewhere on the row
            // does not close the dialog.
            if (info.Location != TreeViewHitTestLocations.Label)
            {
                return;
            }
            button_OK.PerformClick();
        }

        private void treeView_Collections_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // TreeView の Select が変更されたら、ファイルリストを更新する。
            ShowFileList();
        }
    }
}

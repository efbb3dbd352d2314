/*
 * Drives the upload-destination panel of the settings wizard: it fills a tree view with document
 * library folders, loads a folder's subfolders from SharePoint when its node is expanded, and
 * lists the selected folder's files in a list view. InitializeWizardComponent must run first,
 * because it sets Form and attaches the tree event handlers. The tree is rebuilt from
 * Form.RootNodesTreeView while IsUseInitWizardDisplay is set, and the saved path in
 * Form.SelectedTreeNodeInfo is then reopened. A node's Checked state marks it unusable, and
 * IsNodeAfterExpandOrCollapse keeps the click after an expand or collapse from changing the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
    /// <summary>
    /// ファイルアップロードのウィザード切り替え操作クラス
    /// </summary>
    internal class DisplayUploadWizard : AbstractChangeWizardDisplay
    {
        #region プロパティ

        /// <summary>
        /// ノードの展開／折りたたみ動作後かどうか
        /// </summary>
        private bool IsNodeAfterExpandOrCollapse { get; set; }

        /// <summary>
        /// ウィザード画面の種別
        /// </summary>
        private WizardType WizType
        {
            get
            {
                // Every override below compares its wizType argument with this value. For other
                // wizard types it does nothing, except UpdatePanelVisible, which hides the upload
                // panel.
                return WizardType.Upload;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// SharePointから取得したコンテンツ情報リストのデータをリストビューに更新する
        /// </summary>
        /// <param name="fileinfoList">取得したコンテンツ情報リスト</param>
        /// <param name="listview">更新するリストビュー</param>
        private void UpdateFileListViewFromFileInfoList(List<ContentInformation> fileinfoList, ListView listview)
        {
            // Rebuilds the list from scratch, so a fresh list never mixes with rows from the
            // previously selected folder. Each row has five columns in order: name, checked-out
            // title, size, modified date and modifier. Entries with an empty FileLeafRef get no
            // row.
            SPWriteLog.Instance.Debug("Start");

            // リストビューをクリアする
            listview.Items.Clear();

            // 引数のコンテンツ情報リストからリストビュー上で表示するリストビューアイテムを作成し、リストビューに追加する
            foreach (ContentInformation contInfo in fileinfoList)
            {
                // Entries without a leaf name get no row.
                if (contInfo.FileLeafRef != string.Empty)
                {
                    ListViewItem listItem = listview.Items.Add(contInfo.FileLeafRef);
                    // The second column is CheckedOutTitle, and the size column is added after it.
                    // Subitem order must match the list view's column headers.
                    listItem.SubItems.Add(contInfo.CheckedOutTitle);

                    // チェックアウトされている場合はチェックアウトアイコンを設定する
                    if (contInfo.CheckoutUser == string.Empty)
                    {
                        // Image 0 means no checkout user is recorded, and image 1 means the file
                        // is checked out. These indexes depend on the list view's image list.
                        listItem.ImageIndex = 0;
                    }
                    else
                    {
                        listItem.ImageIndex = 1;
                    }

                    // ファイルサイズ情報を編集する
                    string filesize = string.Empty;
                    if (contInfo.FileSizeDisplay != string.Empty)
                    {
                        // FileSizeDisplay is parsed as a byte count in the current culture.
                        double filesize_double = double.Parse(contInfo.FileSizeDisplay);
                        // Sizes are rounded up to whole kilobytes and right-aligned to five
                        // characters. For example, "1500" gives 1500 / 1024 = 1.46, ceiling 2, so
                        // "    2KB". A size of 0 becomes "    0KB".
                        filesize = Math.Ceiling(filesize_double / 1024).ToString().PadLeft(5) + "KB";
                    }
                    // The size subitem is added even when empty, so the later columns stay in
                    // place.
                    listItem.SubItems.Add(filesize);

                    // 更新日・更新者を編集する
                    if (contInfo.FileLeafRef != string.Empty)
                    {
                        // Adds the modified date and modifier as the fourth and fifth columns.
                        listItem.SubItems.Add(contInfo.Modified);
                        listItem.SubItems.Add(contInfo.Modified_x0020_By);
                    }
                }
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリービューで選択されているノードの情報でフォームの情報を更新する
        /// </summary>
        /// <param name="selectedTreeNode">ツリービューで選択されているノード</param>
        private void UpdateListViewFromSelectNode(TreeNode selectedTreeNode)
        {
            // Resolves the node to a TreeNodeInformation and stores the library info and file list
            // on the form. It fills the list view, then copies the selected node's state into
            // Form.SelectedTreeNodeInfo, which SetFileUploadSettingFromWizardComponent later
            // saves.
            SPWriteLog.Instance.Debug("Start");

            ListView listview = Form.ListView_FileList;

            try
            {
                // The service is built from the account data currently entered on the form, so it
                // always queries with the wizard's latest credentials.
                SPAccessFieldInformationService fieldInfoService = new SPAccessFieldInformationService(Form.GetAccountInformationFromSettingWizardForm());

                // ファイルアップロードツリーノード情報を取得する
                TreeNodeInformation treenodeInfo = new TreeNodeInformation();

                // Level 1 nodes are the direct children of the root. They were built from
                // Form.RootNodesTreeView, so that cached entry is reused rather than rebuilt from
                // the tree node.
                if (selectedTreeNode.Level == 1)
                {
                    // ルートの場合は、保持しているルートノード情報から該当のパスのツリーノード情報を取得する
                    List<TreeNodeInformation> treenodelist = Form.RootNodesTreeView;
                    foreach (TreeNodeInformation treenodeinfo in treenodelist)
                    {
                        // Matching is by FullPath, which includes the root text, so two folders
                        // with the same name under different parents never collide.
                        if (treenodeinfo.FullPath == selectedTreeNode.FullPath)
                        {
                            // The first match wins, and the loop stops.
                            treenodeInfo = treenodeinfo;
                            break;
                        }
                    }
                }

                // Deeper nodes, and level 1 nodes with no cached match, are described from the
                // tree node itself. IsExistSubFolder is true when the node has any child,
                // including the "SubFolder" placeholder. IsDisabled comes from Checked.
                if (treenodeInfo.FullPath == string.Empty)
                {
                    // ツリーノード情報が未設定なら、選択ノードから作成する
                    treenodeInfo = new TreeNodeInformation(selectedTreeNode.Text, selectedTreeNode.Level, selectedTreeNode.FullPath, selectedTreeNode.Nodes.Count > 0, selectedTreeNode.Checked);
                }

                // 選択したツリーノード情報を設定し、ツリーで選択したフォルダのドキュメントライブラリ情報を取得する
                fieldInfoService.SetSelectedFileUploadTreeNodeInfo(treenodeInfo);
                // DocLibInfo must be set before the next line, which derives the file list from
                // it.
                Form.DocLibInfo = fieldInfoService.GetDocLibInfo();

                //* リストビューにアップロード先フォルダ内のファイル情報を表示する
                // ドキュメントライブラリ情報からリストビュー表示用のファイルタイプコンテンツ情報リストを作成する
                Form.FileInfoList = fieldInfoService.GetFileTypeContentInfoListFromDocLibInfo(Form.DocLibInfo);

                // ファイルタイプコンテンツ情報リストに従い、リストビューのリストアイテムを作成し、リストビューに表示する
                UpdateFileListViewFromFileInfoList(Form.FileInfoList, listview);

                // リストビューのカラム幅をヘッダーに合わせて自動調整する
                listview.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

                // The selected node's state is recorded only after the file list loaded without an
                // SPAccessLibException. On failure, Form.SelectedTreeNodeInfo keeps its previous
                // values.
                Form.SelectedTreeNodeInfo.Name = Form.TreeView_Document.SelectedNode.Text;
                Form.SelectedTreeNodeInfo.Level = Form.TreeView_Document.SelectedNode.Level;
                Form.SelectedTreeNodeInfo.FullPath = Form.TreeView_Document.SelectedNode.FullPath;
                // IsExistSubFolder counts the placeholder child, so an unexpanded folder with
                // subfolders reports true.
                Form.SelectedTreeNodeInfo.IsExistSubFolder = Form.TreeView_Document.SelectedNode.Nodes.Count > 0 ? true : false;
                Form.SelectedTreeNodeInfo.IsDisabled = Form.TreeView_Document.SelectedNode.Checked;
                // The URL comes from the service configured with this node.
                Form.SelectedTreeNodeInfo.URL = fieldInfoService.GetDocLibURL();
            }
            catch (SPAccessLibException exc)
            {
                // Reports the access failure in a dialog and empties the file list. The node is
                // then marked unusable, so later selections skip it and the Next and Finish checks
                // reject it.
                ErrorMessageForm errorMessageForm = new ErrorMessageForm(exc);

                // The form is activated first so the dialog appears in front of the wizard.
                Form.Activate();
                errorMessageForm.ShowDialog();
                listview.Items.Clear();
                // Greys out only the node whose load failed; its children are left as they are.
                SetTreeNodeStateDisabled(selectedTreeNode);

                SPWriteLog.Instance.Error( exc);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリーノードを取得したパスを参照できなくなった際にツリーを設定する
        /// </summary>
        /// <param name="treenode">このノードの配下を取得したパスを参照できないようにする</param>
        private void SetTreeNodeStateDisabled(TreeNode treenode)
        {
            // Marks a node as unreachable. Checked = true is the flag the rest of the class reads:
            // AfterSelect and IsInvalidSelectedNode refuse such nodes, and it becomes IsDisabled
            // when node info is built.
            SPWriteLog.Instance.Debug("Start");

            treenode.ImageIndex = 4;
            // Image 4 is used for the selected state too, so the icon does not change when the
            // disabled node is selected.
            treenode.SelectedImageIndex = treenode.ImageIndex;
            treenode.ForeColor = Color.Gray;
            // Checked acts purely as a state marker here; nothing in this class shows check boxes.
            treenode.Checked = true;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリー情報の一覧からツリーを作成する
        /// </summary>
        /// <param name="treenode">ツリー情報を設定するノード</param>
        /// <param name="treenodeInfoList">設定するツリー情報リスト</param>
        private void SetTreeNodesFromTreeNodeInfos(TreeNode treenode, List<TreeNodeInformation> treenodeInfoList)
        {
            // Appends one child per entry and does not remove existing children. Callers clear the
            // node first: BeforeExpand clears the expanded node, and the initial display clears
            // the whole tree.
            SPWriteLog.Instance.Debug("Start");

            foreach (TreeNodeInformation nodeinfo in treenodeInfoList)
            {
                // treenodeにツリー情報を設定する
                TreeNode tn = treenode.Nodes.Add(nodeinfo.Name);

                // アクセス不可のフォルダ情報なら状態を変更する
                if (nodeinfo.IsDisabled == true)
                {
                    // Disabled folders are still added, so they stay visible but greyed out.
                    SetTreeNodeStateDisabled(tn);
                }

                // サブフォルダが存在する場合は、サブフォルダ用ノードを追加する
                if (nodeinfo.IsExistSubFolder == true)
                {
                    // The "SubFolder" child is a placeholder that makes the node expandable.
                    // BeforeExpand replaces it with the real subfolders fetched from SharePoint.
                    tn.Nodes.Add("SubFolder");
                }
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 設定のパスに従いツリーのノードを選択させるように、ツリーの親ノードから順に子ノードを展開する
        /// </summary>
        /// <param name="treenode">選択させるノード</param>
        /// <param name="treenodePath">設定のため保持するパス</param>
        private void ExpandSelectedTreeNode(TreeNode treenode, string treenodePath)
        {
            // Reopens the saved destination after the tree is rebuilt, expanding each folder along
            // the path and loading its subfolders, then selects the node and lists its files.
            SPWriteLog.Instance.Debug("Start");

            // 保持しているパスをノードを区切り文字で分割する
            string[] split_path = Form.SelectedTreeNodeInfo.FullPath.Split('\\');

            // 分割したパスの数が2個未満の場合は処理を行わない（ファイルルート配下のディレクトリを選択する場合だけ処理を行う）
            if (split_path.Length < 2)
            {
                SPWriteLog.Instance.Debug("(split_path.Length < 2) is true.");
                SPWriteLog.Instance.Debug("End");
                return;
            }

            int index = 0;

            // ファイルルートノードのパスが分割したパスの0個目と一致しない場合は処理を行わない
            if (treenode.Text != split_path[index++])
            {
                SPWriteLog.Instance.Debug("(treeNode.Text != split_path[index++]) is true.");
                SPWriteLog.Instance.Debug("End");
                return;
            }

            // ルートノードを展開し、再帰的にパスに該当するノードを選択させるように展開する
            TreeNode selectNode = RecursiveSelectedTreeNodeExpand(treenode, split_path, index);

            // A null result means some folder on the path no longer exists in the tree. In that
            // case nothing is selected and the file list stays empty.
            if (selectNode != null && selectNode.FullPath == treenodePath)
            {
                // The selection is set before the file list is loaded, because
                // UpdateListViewFromSelectNode reads Form.TreeView_Document.SelectedNode when it
                // records the selection.
                Form.TreeView_Document.SelectedNode = selectNode;
                UpdateListViewFromSelectNode(selectNode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 設定のパスに従いツリーのノードを選択させるように、再帰的に子ノードを展開する
        /// </summary>
        /// <param name="treenode">展開対象のツリーノード</param>
        /// <param name="splitPath">ノードを区切り文字で分割したノードパス</param>
        /// <param name="index">splitPathのインデックス</param>
        /// <returns>対象のツリーノード</returns>
        private TreeNode RecursiveSelectedTreeNodeExpand(TreeNode treenode, string[] splitPath, int index)
        {
            // Takes the first child whose text equals splitPath[index] and returns it once index
            // is the last segment. Otherwise it expands that child and recurses one level deeper.
            // For ["R", "A", "B"] with index 1: "A" matches, 2 < 3, A is expanded; then with index
            // 2, "B" matches and 3 >= 3, so B is returned.
            SPWriteLog.Instance.Trace("Start");

            // ツリーの子要素を参照する
            foreach (TreeNode cur_tn in treenode.Nodes)
            {
                // 子要素のテキストが引数で指定したパスを補填するノードのパスと一致しているか
                if (cur_tn.Text == splitPath[index])
                {
                    // 引数で指定したパスを補填するノードのすべてが一致している場合は、対象のノードを返却する
                    if ((index + 1) >= splitPath.Length)
                    {
                        return cur_tn;
                    }

                    // 親要素がノードを持つ（展開ができる）場合は、再帰的に対象のノードを展開する
                    if (cur_tn.Nodes.Count != 0)
                    {
                        // Expand raises BeforeExpand, whose handler replaces the placeholder with
                        // the fetched subfolders. The recursive call therefore searches real
                        // folder nodes.
                        cur_tn.Expand();
                        // splitPathの次要素のパスに該当するノードを展開するように再帰呼び出しする（2つ目のフォルダ以下で再帰呼び出し）
                        index += 1;
                        // Only the first matching child is followed. If the path fails further
                        // down, null is returned without trying a sibling of the same name.
                        return RecursiveSelectedTreeNodeExpand(cur_tn, splitPath, index);
                    }
                }
            }

            SPWriteLog.Instance.Trace("End");

            // Reached when no child matches the segment, or when the match has no children but
            // more segments remain.
            return null;
        }

        /// <summary>
        /// フォームが保持する現在選択しているツリーノードのパスが無効であるか
        /// </summary>
        /// <returns>無効なパスだった場合ならtrue</returns>
        private bool IsInvalidSelectedNode()
        {
            // Returns true when the tree selection cannot be an upload destination: nothing is
            // selected, the root is selected, or the node is marked unusable. Each case shows a
            // localized error box and writes an error log before returning.
            bool ret = false;

            SPWriteLog.Instance.Debug("Start");

            // 対象のツリーノードを選択していない場合
            if (Form.TreeView_Document.SelectedNode == null)
            {
                string message = Localizer.Instance.Loc("No upload destination has been selected.");
                TORVIDEX.UI.TorvidexMessageBox.Show(message, 
                                          Localizer.Instance.Loc("Error"), 
                                          MessageBoxButtons.OK, 
                                          MessageBoxIcon.Error,
                                            Localizer.localeID);

                SPWriteLog.Instance.Error(message);
                ret = true;
            }
            // ツリーのルートまたはアクセス不可のノードを選択している場合
            else if (Form.TreeView_Document.SelectedNode.Parent == null
                     || Form.TreeView_Document.SelectedNode.Checked == true)
            {
                string message = Localizer.Instance.Loc("Selected upload destination is not valid.");
                TORVIDEX.UI.TorvidexMessageBox.Show(message, 
                                          Localizer.Instance.Loc("Error"), 
                                          MessageBoxButtons.OK, 
                                          MessageBoxIcon.Error,
                                            Localizer.localeID);

                SPWriteLog.Instance.Error(message);
                ret = true;
            }

            SPWriteLog.Instance.Debug("End");

            return ret;
        }

        #region ツリービュードキュメントのイベント

        /// <summary>
        /// ツリービュードキュメントのフォルダを折りたたむときに呼び出される
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生オブジェクトの引数</param>
        void Event_TreeViewDocument_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Setting the flag makes the next NodeMouseClick, raised by clicking the expand glyph,
            // return without changing the selection.
            SPWriteLog.Instance.Debug("Call");

            // ノードの展開／折りたたみ動作後かどうかをtrueに設定する
            IsNodeAfterExpandOrCollapse = true;
        }

        /// <summary>
        /// ツリービュードキュメントを展開時
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生オブジェクトの引数</param>
        void Event_TreeViewDocument_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // The root's children come from Form.RootNodesTreeView, so expanding it loads nothing.
            // This return also skips setting IsNodeAfterExpandOrCollapse.
            if (e.Node.Parent == null)
            {
                // ルートノードの場合は処理しない
                return;
            }

            try
            {
                // ノードの展開／折りたたみ動作後かどうかをtrueに設定する
                IsNodeAfterExpandOrCollapse = true;

                // ツリー展開選択したノードの下にサブノードがあれば, そちらのツリーを拡張する
                if (e.Node.Nodes.Count > 0)
                {
                    // The cursor is restored in the finally block on every path.
                    Form.Cursor = Cursors.WaitCursor;

                    //* 展開したフォルダ配下のフォルダ一覧を取得し、ツリーに設定する
                    SPAccessTreeNodeService treenodeService = new SPAccessTreeNodeService(Form.GetAccountInformationFromSettingWizardForm());
                    // Describes the expanding node so the service can locate its folder.
                    // IsExistSubFolder is true here because the node has children.
                    TreeNodeInformation treenodeInfo = new TreeNodeInformation(e.Node.Text, e.Node.Level, e.Node.FullPath, e.Node.Nodes.Count > 0, e.Node.Checked);

                    // 選択したツリーノード情報をセットし、直下のサブフォルダのツリー情報のリストを取得する
                    treenodeService.SetSelectedFileUploadTreeNodeInfo(treenodeInfo);
                    // The list of subfolders is requested before any node is cleared, so a failed
                    // request leaves the current children in place.
                    List<TreeNodeInformation> treenodelist = treenodeService.GetSubFolderTreeNodeInfoList();

                    // ツリーノードを取得したサブフォルダで更新する
                    e.Node.Nodes.Clear();
                    // Grandchildren appear only as new placeholders, so each level is loaded just
                    // when it is opened.
                    SetTreeNodesFromTreeNodeInfos(e.Node, treenodelist);
                }
            }
            catch (SPAccessLibException exc)
            {
                // 展開を取り消し、仮のサブノードを表示しない
                e.Cancel = true;
                // Shows the access error after the expansion has been cancelled; the node keeps
                // its previous children.
                ErrorMessageForm errorMessageForm = new ErrorMessageForm(exc);

                Form.Activate();
                errorMessageForm.ShowDialog();

                SPWriteLog.Instance.Error( exc);
            }
            finally
            {
                Form.Cursor = Cursors.Default;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリー内のフォルダをマウスでクリックした際に呼び出される
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生オブジェクトの引数</param>
        void Event_TreeViewDocument_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the node under the mouse for clicks that are not on an expand glyph. The
            // click right after an expand or collapse only clears the flag.
            SPWriteLog.Instance.Debug("Start");

            // ノードの展開／折りたたみ動作後の場合
            if (IsNodeAfterExpandOrCollapse == true)
            {
                // The flag is consumed, so only one click is ignored per expand or collapse.
                IsNodeAfterExpandOrCollapse = false;
                SPWriteLog.Instance.Debug("End");
                return;
            }

            TreeView tv = Form.TreeView_Document;
            // Converts the current screen cursor position to tree client coordinates to find the
            // node actually under the pointer.
            Point clientPoint = tv.PointToClient(Cursor.Position);
            TreeNode target_node = tv.GetNodeAt(clientPoint);

            // ツリーノードが取得できない場合
            if (target_node == null && tv.SelectedNode == null)
            {
                // Shown only when the click hit no node and nothing is selected. This return skips
                // the end log.
                string message = Localizer.Instance.Loc("Could not acquire information for selected folder. Select folder again.");
                TORVIDEX.UI.TorvidexMessageBox.Show(message, 
                                          Localizer.Instance.Loc("Warning"), 
                                          MessageBoxButtons.OK, 
                                          MessageBoxIcon.Warning,
                                            Localizer.localeID);

                SPWriteLog.Instance.Error(message);
                return;
            }

            // 取得したツリーノードを現在選択しているツリーノードに設定する（フォルダ以外ならnullを設定する）
            tv.SelectedNode = target_node;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリービュードキュメントのノードが選択された後に呼び出される
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生オブジェクトの引数</param>
        void Event_TreeViewDocument_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Loads the file list for a newly selected folder. The root and nodes marked unusable
            // only clear the list.
            SPWriteLog.Instance.Debug("Start");

            try
            {
                // The finally block restores the default cursor, including on the early returns
                // below.
                Cursor.Current = Cursors.WaitCursor;

                // ノードの展開／折りたたみ動作後かどうかをfalseに設定する
                IsNodeAfterExpandOrCollapse = false;

                ListView listview = Form.ListView_FileList;
                TreeView treeview = Form.TreeView_Document;

                // 親がない場合は処理しない
                if (e.Node.Parent == null)
                {
                    listview.Items.Clear();
                    return;
                }

                if (e.Node.Checked == true)
                {
                    // グレーアウト（チェック状態）の場合は処理しない
                    listview.Items.Clear();
                    return;
                }

                // ツリービューで選択したノードの情報でフォームを更新する
                UpdateListViewFromSelectNode(treeview.SelectedNode);
                // Recorded after the file list is loaded for a non-root, enabled folder.
                Form.IsTreeViewFolderSelected = true;

                SPWriteLog.Instance.Debug("End");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ツリービュードキュメントでキーが離された際に呼び出される
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生オブジェクトの引数</param>
        void Event_TreeViewDocument_KeyUp(object sender, KeyEventArgs e)
        {
            // F5 reloads the folder list under the document library and rebuilds the tree from it.
            // Only the bare F5 key is handled, because KeyData must equal Keys.F5 with no
            // modifiers.
            SPWriteLog.Instance.Debug("Start");

            // F5キーが押された場合、ツリー情報を再取得する
            if(e.KeyData == Keys.F5)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // The buttons are disabled while the reload runs and are enabled again on both
                    // the success and error paths.
                    Form.CommonButtonsAllDisabled();
                    Form.ListView_FileList.Items.Clear();
                    // Clears the children of TopNode, the topmost visible node, and keeps TopNode
                    // itself.
                    Form.TreeView_Document.TopNode.Nodes.Clear();                    
                    // Update repaints the emptied controls at once, before the blocking server
                    // call.
                    Form.ListView_FileList.Update();
                    Form.TreeView_Document.Update ();

                    SPAccessTreeNodeService treenodeService = new SPAccessTreeNodeService(Form.GetAccountInformationFromSettingWizardForm());

                    // ドキュメントライブラリ直下のサブフォルダ情報リストを取得する
                    List<TreeNodeInformation> treenodelist = treenodeService.GetDocLibTreeNodeInfoList();

                    // ドキュメントライブラリ直下にサブフォルダが1つも存在しない場合
		            if (treenodelist.Count == 0)
		            {
		                // An empty folder list is reported as a missing library, and no empty tree
		                // is built.
		                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_DOCLIB_NOTFOUND), SPControlException.SPCTRL_ERROR_DOCLIB_NOTFOUND);
		            }

                    // Replaces the cached level 1 folder information, which
                    // UpdateListViewFromSelectNode also reads.
                    Form.RootNodesTreeView = treenodelist;
                    // Setting this makes the next call rebuild the whole tree and reopen the saved
                    // path.
                    Form.IsUseInitWizardDisplay = true;

                    // 画面表示時にウィザード状態等を更新する
                    UpdateWizardComponentBeforeChangeDisplay(WizardType.Upload);

                    // 各ボタン活性化設定を戻す
                    Form.Button_Next.Enabled = true;
                    // Next is enabled again only after a successful reload.
                    Form.Button_Back.Enabled = true;
                    Form.Button_Cancel.Enabled = true;
                }
                catch (SPAccessLibException exc)
                {
                    ErrorMessageForm errorMessageForm = new ErrorMessageForm(exc);

                    Form.Activate();
                    errorMessageForm.ShowDialog();

                    // 各ボタン活性化設定を戻す
                    Form.Button_Back.Enabled = true;
                    // After a failure, only Back and Cancel are enabled again, so the user cannot
                    // move on with an incomplete tree.
                    Form.Button_Cancel.Enabled = true;

                    SPWriteLog.Instance.Error( exc);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            SPWriteLog.Instance.Debug("End");
        }

        #endregion
        
        /// <summary>
        /// ウィザードコンポーネントの設定を行う
        /// </summary>
        /// <param name="form">現在のフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロード設定</param>
        public override void InitializeWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            // Sets Form and restores the saved destination, then attaches the tree handlers. Until
            // this runs, the other members have no form to work on and the tree has no lazy
            // loading or selection handling.
            SPWriteLog.Instance.Debug("Start");

            // ウィザード設定情報の保持クラスから取得したフォームを設定する
            Form = form;
            
            // A saved destination replaces the form's current one, so the rebuilt tree can reopen
            // it. With none saved, the form's value is kept.
            if (fileUploadSetting.SelectedFileUploadTreeNodeInfo != null)
            {
                form.SelectedTreeNodeInfo = fileUploadSetting.SelectedFileUploadTreeNodeInfo;
            }

            // コンポーネントのイベント定義
            Form.TreeView_Document.BeforeExpand += new TreeViewCancelEventHandler(Event_TreeViewDocument_BeforeExpand);
            // BeforeCollapse and BeforeExpand both set the flag that NodeMouseClick reads, except
            // that expanding the root does not set it.
            Form.TreeView_Document.BeforeCollapse += new TreeViewCancelEventHandler(Event_TreeViewDocument_BeforeCollapse);
            Form.TreeView_Document.NodeMouseClick += new TreeNodeMouseClickEventHandler(Event_TreeViewDocument_NodeMouseClick);
            Form.TreeView_Document.AfterSelect += new TreeViewEventHandler(Event_TreeViewDocument_AfterSelect);
            Form.TreeView_Document.KeyUp += new KeyEventHandler(Event_TreeViewDocument_KeyUp);
            
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 対象のウィザード用のコンポーネントからファイルアップロード設定を設定する
        /// </summary>
        /// <param name="form">現在のフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロード設定</param>
        public override void SetFileUploadSettingFromWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            // Saves the form's SelectedTreeNodeInfo object into the setting by reference.
            // InitializeWizardComponent reads it back the same way.
            SPWriteLog.Instance.Debug("Start");

            // フォームが保持する選択しているツリーノード情報をファイルアップロード設定オブジェクトに設定する
            fileUploadSetting.SelectedFileUploadTreeNodeInfo = form.SelectedTreeNodeInfo;

            SPWriteLog.Instance.Debug("End");
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// ウィザードパネルの表示設定を行う
        /// </summary>
        /// <param name="wizType">ウィザード種別</param>
        protected override void UpdatePanelVisible(WizardType wizType)
        {
            // Only the upload panel's visibility is managed here: it is shown for the upload
            // wizard type and hidden for every other type.
            SPWriteLog.Instance.Debug("Start");
            
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("PanelDisplay WizardType : " + wizType);
                
                Form.Panel_Upload.Visible = true;
            }
            else
            {
                SPWriteLog.Instance.Debug("PanelHide WizardType : " + wizType);
                
                Form.Panel_Upload.Visible = false;
            }
            
            SPWriteLog.Instance.Debug("End");

        }

        /// <summary>
        /// コントロールの活性状態を設定する
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        protected override void UpdateButtonEnable(WizardType wizType)
        {
            // Starts by disabling the common buttons, then enables a set that depends on where the
            // wizard began.
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                Form.CommonButtonsAllDisabled();

                // 初期ウィザードであれば、ボタンを制御する
                if (Form.InitializeWizardPanelType == WizardType.Login)
                {
                    Form.Button_Back.Enabled = true;
                    Form.Button_Next.Enabled = true;
                    Form.Button_Cancel.Enabled = true;
                }
                else
                {
                    Form.Button_Help.Visible = false;
                    Form.Button_Back.Visible = false;
                    Form.Button_Next.Visible = false;

                    Form.Button_Finish.Visible = true;
                    Form.Button_Cancel.Visible = true;

                    Form.Button_Finish.Enabled = true;
                    Form.Button_Cancel.Enabled = true;
                }

                SPWriteLog.Instance.Debug("End");
            }
        }

        /// <summary>
        /// フォーカスの設定を行う
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        protected override void SetFocus(WizardType wizType)
        {
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                // The tree gets focus so keyboard input, including F5, goes to it.
                Form.TreeView_Document.Focus();
                
                SPWriteLog.Instance.Debug("End");
            }
        }

        /// <summary>
        /// ウィザードパネル表示前のウィザードコンポーネント更新を行う
        /// </summary>
        /// <param name="wizType">ウィザード種別</param>
         protected override void UpdateWizardComponentBeforeChangeDisplay(WizardType wizType)
        {
            // Rebuilds the tree only while IsUseInitWizardDisplay is true. In this class, Next and
            // F5 set it true and Back sets it false.
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                //初回表示時はルートノードからツリービューを表示する
                if (Form.IsUseInitWizardDisplay)
                {
                    SPWriteLog.Instance.Debug("IsUseInitWizardDisplay : true");
                    
                    // The tree is built while the progress window may still run on its own
                    // thread: it is drawn once at EndUpdate, not scrolled node by node (under Mono
                    // such a scroll can wait forever for an event that the other thread took).
                    Form.TreeView_Document.BeginUpdate();

                    // ツリービューをクリアする
                    Form.TreeView_Document.Nodes.Clear();
                    // The file list is cleared along with the tree, so no rows remain from a
                    // folder that is no longer selected.
                    Form.ListView_FileList.Items.Clear();

                    // ルートノードを追加する
                    TreeNode root_node = Form.TreeView_Document.Nodes.Add(Uri.UnescapeDataString(Form.TextBox_URL.Text));
                    // Image 2 marks the root, and the same index is used when it is selected.
                    root_node.ImageIndex = 2;
                    root_node.SelectedImageIndex = root_node.ImageIndex;

                    // ドキュメントライブラリ直下のサブフォルダリストをもとにツリービューを作成する
                    List<TreeNodeInformation> treenodelist = Form.RootNodesTreeView;
                    // Adds the cached level 1 folders under the root, with placeholders for those
                    // that have subfolders.
                    SetTreeNodesFromTreeNodeInfos(root_node, treenodelist);

                    // ルートノードを展開する
                    root_node.Expand();

                    // 設定されたパスのフォルダを展開する
                    if (Form.SelectedTreeNodeInfo != null)
                    {
                        // The path is reopened only when a non-empty FullPath is saved. Otherwise
                        // the tree opens with nothing selected.
                        if (Form.SelectedTreeNodeInfo.FullPath != null && Form.SelectedTreeNodeInfo.FullPath != string.Empty)
                        {
                            ExpandSelectedTreeNode(root_node, Form.SelectedTreeNodeInfo.FullPath);
                        }
                    }
                    Form.TreeView_Document.EndUpdate();
                }

                SPWriteLog.Instance.Debug("End");

            }
        }

        /// <summary>
        /// ウィザード戻るボタンの制御前条件判定を行う
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        /// <returns>判定結果(true:処理続行／false:処理中止)</returns>
        public override bool CheckPreConditionButtonBackClick(WizardType wizType)
        {
            // Never blocks going back. It only clears the rebuild flag when leaving the upload
            // panel.
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                Form.IsUseInitWizardDisplay = false;
                
                SPWriteLog.Instance.Debug("End");
            }
            
            return true;
        }
       
        /// <summary>
        /// ウィザード次へボタンの制御前条件判定を行う
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        /// <returns>判定結果(true:処理続行／false:処理中止)</returns>
        public override bool CheckPreConditionButtonNextClick(WizardType wizType)
        {
            // Next is refused when the selection is invalid or the connection check throws. Either
            // way an error is shown to the user.
            bool ret = true;

            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                // アップロード先のチェック
                if (IsInvalidSelectedNode())
                {
                    ret = false;
                }
                else
                {
                    // アップロード先URLの接続確認
                    try
                    {
                        // Any exception from the connection check stops the move and is shown in a
                        // dialog.
                        CheckConnection.ValidateAuthMethod(Form.GetAccountInformationFromSettingWizardForm());
                    }
                    catch (Exception exc)
                    {
                        ret = false;

                        ErrorMessageForm errorMessageForm = new ErrorMessageForm(exc);
                        Form.Activate();
                        errorMessageForm.ShowDialog();
                    }
                }
                
                // Set on both success and failure, so the tree is rebuilt the next time the panel
                // is prepared.
                Form.IsUseInitWizardDisplay = true;

                SPWriteLog.Instance.Debug("End");
            }
            
            return ret;
        }
        
        /// <summary>
        /// ウィザード完了ボタンの制御前条件判定を行う
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        /// <returns>判定結果(true:処理続行／false:処理中止)</returns>
        public override bool CheckPreConditionButtonFinishClick(WizardType wizType)
        {
            // Finish is allowed without checking the selection unless the wizard was started on
            // the upload panel, the case where UpdateButtonEnable shows Finish.
            bool ret = true;

            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");
                
                if (Form.InitializeWizardPanelType == WizardType.Upload)
                {
                    // アップロード先のチェック
                    if (IsInvalidSelectedNode())
                    {
                        ret = false;
                    }
                }
                
                SPWriteLog.Instance.Debug("End");
            }
            
            return ret;
        }

        /// <summary>
        /// ウィザードキャンセルボタンの制御前条件判定を行う
        /// </summary>
        /// <param name="wizType">対象のウィザード種別</param>
        /// <returns>判定結果(true:処理続行／false:処理中止)</returns>
        public override bool CheckPreConditionButtonCancelClick(WizardType wizType)
        {
            // Cancel is never blocked.
            SPWriteLog.Instance.Debug("Call");
           
            return true;
        }

        #endregion
    }
}

/*
 * Builds tree-node entries for a folder picker over a SharePoint site: the top level lists visible
 * document libraries, and each expansion lists the folders directly under the selected node. Every
 * public fetch creates a new SPSoapClient from the stored account and spends one extra folder
 * query per entry to set its expand flag. GetSubFolderTreeNodeInfoList reads the node stored by
 * SetSelectedFileUploadTreeNodeInfo, so that setter must be called first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ドキュメントライブラリとフォルダのツリーノード情報を取得するクラス。
    /// </summary>
    public class SPAccessTreeNodeService
    {
        private LoginAccountInformation accountInfo;
        /// <summary>
        /// Written only by SetSelectedFileUploadTreeNodeInfo and null until then.
        /// GetSubFolderTreeNodeInfoList uses it to resolve the list and to derive each child's
        /// Level and FullPath.
        /// </summary>
        private TreeNodeInformation selectedTreeNodeInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessTreeNodeService(LoginAccountInformation accountInfo)
        {
            this.accountInfo = accountInfo;
        }

        /// <summary>
        /// 選択されたツリーノード情報を設定します。
        /// </summary>
        /// <param name="treeNodeInfo">ツリーノード情報</param>
        public void SetSelectedFileUploadTreeNodeInfo(TreeNodeInformation treeNodeInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // FullPath is read before the assignment, so a null argument throws here and the
            // previous selection stays in place.
            SPWriteLog.Instance.Trace("FullPath:" + treeNodeInfo.FullPath);
            this.selectedTreeNodeInfo = treeNodeInfo;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// サイトのドキュメントライブラリのツリーノード情報リストを取得します。
        /// </summary>
        /// <returns>ツリーノード情報リスト</returns>
        public List<TreeNodeInformation> GetDocLibTreeNodeInfoList()
        {
            SPWriteLog.Instance.Debug("Start");
            SPSoapClient client = new SPSoapClient(this.accountInfo);
            List<TreeNodeInformation> treeNodeInfoList = new List<TreeNodeInformation>();
            foreach (XmlElement list in client.GetListCollection())
            {
                // 非表示でないドキュメントライブラリのみ
                if (list.GetAttribute("ServerTemplate") != SPSoapClient.TEMPLATE_DOCLIB || list.GetAttribute("Hidden") == "True")
                {
                    continue;
                }
                string name = list.GetAttribute("Title");
                string url = client.GetRootFolderUrl(list);
                bool isDisabled = false;
                bool isExistSubFolder = false;
                try
                {
                    // This is one folder query per library, used only to set the expand flag. A
                    // library that holds files but no folders gets false.
                    isExistSubFolder = GetSubFolderRows(client, list.GetAttribute("ID"), url).Count > 0;
                }
                catch (SPAccessLibException ex)
                {
                    // 読み取れないライブラリは選択不可にする
                    if (ex.ErrorCode != SPAccessLibException.SPACCESS_ERROR_ACCESS_DENIED)
                    {
                        throw;
                    }
                    isDisabled = true;
                }
                // Libraries are always level 1, and FullPath joins SiteUrl and the title with a
                // backslash; for example, SiteUrl "S" and title "Docs" give "S\Docs".
                TreeNodeInformation treeNodeInfo = new TreeNodeInformation(name, 1, this.accountInfo.SiteUrl + "\\" + name, isExistSubFolder, isDisabled);
                treeNodeInfo.URL = url;
                SPWriteLog.Instance.Trace("DocLib:" + treeNodeInfo.FullPath + " URL:" + url + " Disabled:" + isDisabled);
                treeNodeInfoList.Add(treeNodeInfo);
            }
            SPWriteLog.Instance.Debug("End");
            return treeNodeInfoList;
        }

        /// <summary>
        /// 選択されたノード直下のサブフォルダのツリーノード情報リストを取得します。
        /// </summary>
        /// <returns>ツリーノード情報リスト</returns>
        public List<TreeNodeInformation> GetSubFolderTreeNodeInfoList()
        {
            SPWriteLog.Instance.Debug("Start");
            SPSoapClient client = new SPSoapClient(this.accountInfo);
            string folderUrl;
            // ResolveTreeNode returns the list element and, through folderUrl, the folder to
            // search. Its list ID is reused for every child query below.
            string listId = client.ResolveTreeNode(this.selectedTreeNodeInfo, out folderUrl).GetAttribute("ID");
            List<TreeNodeInformation> treeNodeInfoList = new List<TreeNodeInformation>();
            foreach (XmlElement row in GetSubFolderRows(client, listId, folderUrl))
            {
                string name = SPSoapClient.LookupText(row, "FileLeafRef");
                // Child URLs are joined with a forward slash while FullPath uses a backslash, so
                // the two paths of one node differ in separator.
                string url = folderUrl + "/" + name;
                // Unlike at the library level, no error is caught here, so an access-denied child
                // folder aborts the whole expansion.
                bool isExistSubFolder = GetSubFolderRows(client, listId, url).Count > 0;
                // Children sit one level below the selection, so a level-1 library yields level-2
                // folders, and they are never marked disabled.
                TreeNodeInformation treeNodeInfo = new TreeNodeInformation(name, this.selectedTreeNodeInfo.Level + 1,
                    this.selectedTreeNodeInfo.FullPath + "\\" + name, isExistSubFolder, false);
                treeNodeInfo.URL = url;
                SPWriteLog.Instance.Trace("SubFolder:" + treeNodeInfo.FullPath);
                treeNodeInfoList.Add(treeNodeInfo);
            }
            SPWriteLog.Instance.Debug("End");
            return treeNodeInfoList;
        }

        /// <summary>
        /// フォルダ直下のサブフォルダのアイテムを取得します。
        /// </summary>
        private static List<XmlElement> GetSubFolderRows(SPSoapClient client, string listId, string folderUrl)
        {
            // Keeps only rows whose FSObjType text is "1", the SharePoint folder marker, and drops
            // files. Count > 0 therefore means at least one direct sub-folder.
            return client.GetListItems(listId, folderUrl, string.Empty).FindAll(row => SPSoapClient.LookupText(row, "FSObjType") == "1");
        }
    }
}

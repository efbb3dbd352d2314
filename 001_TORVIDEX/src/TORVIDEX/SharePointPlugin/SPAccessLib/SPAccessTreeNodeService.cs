using System;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ドキュメントライブラリとフォルダのツリーノード情報を取得するクラス。
    /// </summary>
    public class SPAccessTreeNodeService
    {
        private LoginAccountInformation accountInfo;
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
            throw new NotImplementedException();
        }

        /// <summary>
        /// サイトのドキュメントライブラリのツリーノード情報リストを取得します。
        /// </summary>
        /// <returns>ツリーノード情報リスト</returns>
        public List<TreeNodeInformation> GetDocLibTreeNodeInfoList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 選択されたノード直下のサブフォルダのツリーノード情報リストを取得します。
        /// </summary>
        /// <returns>ツリーノード情報リスト</returns>
        public List<TreeNodeInformation> GetSubFolderTreeNodeInfoList()
        {
            throw new NotImplementedException();
        }
    }
}

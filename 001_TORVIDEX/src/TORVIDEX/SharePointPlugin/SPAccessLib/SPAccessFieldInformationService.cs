using System;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ドキュメントライブラリのフィールド情報とファイル情報を取得するクラス。
    /// </summary>
    public class SPAccessFieldInformationService
    {
        private LoginAccountInformation accountInfo;
        private TreeNodeInformation selectedTreeNodeInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessFieldInformationService(LoginAccountInformation accountInfo)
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
        /// 選択されたフォルダのドキュメントライブラリ情報を取得します。
        /// </summary>
        /// <returns>ドキュメントライブラリ情報</returns>
        public DocLibInformation GetDocLibInfo()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 選択されたフォルダのファイル情報リストを取得します。
        /// </summary>
        /// <returns>コンテンツ情報リスト</returns>
        public List<ContentInformation> GetFileTypeContentInfoList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ドキュメントライブラリ情報から選択されたフォルダのファイル情報リストを取得します。
        /// </summary>
        /// <param name="docLibInfo">ドキュメントライブラリ情報</param>
        /// <returns>コンテンツ情報リスト</returns>
        public List<ContentInformation> GetFileTypeContentInfoListFromDocLibInfo(DocLibInformation docLibInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 選択されたフォルダの URL を取得します。
        /// </summary>
        /// <returns>フォルダの絶対 URL</returns>
        public string GetDocLibURL()
        {
            throw new NotImplementedException();
        }
    }
}

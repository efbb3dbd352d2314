using System;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ファイルのアップロード、プロパティ更新、チェックアウト／チェックインを行うクラス。
    /// </summary>
    public class SPAccessFileUplaoadAndUpdateService
    {
        private LoginAccountInformation accountInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessFileUplaoadAndUpdateService(LoginAccountInformation accountInfo)
        {
            this.accountInfo = accountInfo;
        }

        /// <summary>
        /// ファイルをチェックアウトします。
        /// </summary>
        /// <param name="fileUrl">ファイルの URL</param>
        public void CheckOutFile(string fileUrl)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ファイルをアップロードします（上書き）。
        /// </summary>
        /// <param name="localPath">アップロードするファイルのパス</param>
        /// <param name="fileUrl">アップロード先の URL</param>
        public void FileUpload(string localPath, string fileUrl)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ファイルのプロパティとコンテンツタイプを更新します。
        /// </summary>
        /// <param name="docLibName">ドキュメントライブラリ名</param>
        /// <param name="fileUrl">ファイルの URL</param>
        /// <param name="contentInfo">ファイルのコンテンツ情報</param>
        /// <param name="fieldInfoList">書き込むフィールド情報リスト</param>
        public void FileUpdate(string docLibName, string fileUrl, ContentInformation contentInfo, List<FieldInformation> fieldInfoList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ファイルをチェックインします。
        /// </summary>
        /// <param name="fileUrl">ファイルの URL</param>
        /// <param name="comment">チェックインコメント</param>
        /// <param name="checkinType">チェックインの種類</param>
        public void CheckInFile(string fileUrl, string comment, SPCheckinType checkinType)
        {
            throw new NotImplementedException();
        }
    }
}

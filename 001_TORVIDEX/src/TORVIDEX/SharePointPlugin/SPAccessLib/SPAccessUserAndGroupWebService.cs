using System;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// サイトのユーザーとグループの情報を取得するクラス。
    /// </summary>
    public class SPAccessUserAndGroupWebService
    {
        private LoginAccountInformation accountInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessUserAndGroupWebService(LoginAccountInformation accountInfo)
        {
            this.accountInfo = accountInfo;
        }

        /// <summary>
        /// サイトのグループ情報リストを取得します。
        /// </summary>
        /// <returns>グループ情報リスト</returns>
        public List<GroupInformation> GetGroupInfoListFromSite()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// グループに属するユーザー情報リストを取得します。
        /// </summary>
        /// <param name="groupName">グループ名</param>
        /// <returns>ユーザー情報リスト</returns>
        public List<UserInformation> GetUserInfoListFromGroupName(string groupName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// サイトのユーザー情報リストを取得します。
        /// </summary>
        /// <param name="isUserOnly">true の場合はドメイングループを除いたユーザーのみ</param>
        /// <returns>ユーザー情報リスト</returns>
        public List<UserInformation> GetUserInfoListFromWeb(bool isUserOnly)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Reads SharePoint users and groups through the user-group web service and turns the SOAP results
 * into flat lists of ID and name pairs. Each public method makes one call on a new SPSoapClient
 * built from the stored account, then scans the returned element for Group or User elements in the
 * directory namespace. The two user queries share CreateUserInfoList, which can drop domain-group
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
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
            SPWriteLog.Instance.Debug("Start");
            // No operation parameters are passed here. The result element is searched by tag below
            // rather than walked by position.
            XmlElement result = new SPSoapClient(this.accountInfo).Call(SPSoapClient.SERVICE_USERGROUP, SPSoapClient.NS_DIRECTORY, "GetGroupCollectionFromSite");
            List<GroupInformation> groupInfoList = new List<GroupInformation>();
            // GetElementsByTagName matches descendants at any depth, but only in NS_DIRECTORY, so
            // same-named elements in another namespace are skipped. An absent attribute gives an
            // empty string, not null.
            foreach (XmlElement group in result.GetElementsByTagName("Group", SPSoapClient.NS_DIRECTORY))
            {
                GroupInformation groupInfo = new GroupInformation();
                groupInfo.ID = group.GetAttribute("ID");
                groupInfo.Name = group.GetAttribute("Name");
                SPWriteLog.Instance.Trace("Group:" + groupInfo.ID + " " + groupInfo.Name);
                groupInfoList.Add(groupInfo);
            }
            SPWriteLog.Instance.Debug("End");
            return groupInfoList;
        }

        /// <summary>
        /// グループに属するユーザー情報リストを取得します。
        /// </summary>
        /// <param name="groupName">グループ名</param>
        /// <returns>ユーザー情報リスト</returns>
        public List<UserInformation> GetUserInfoListFromGroupName(string groupName)
        {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("groupName:" + groupName);
            // The group name is passed through Escape before it becomes the value of the groupName
            // parameter.
            XmlElement result = new SPSoapClient(this.accountInfo).Call(SPSoapClient.SERVICE_USERGROUP, SPSoapClient.NS_DIRECTORY, "GetUserCollectionFromGroup",
                "groupName", SPSoapClient.Escape(groupName));
            // False keeps every User element, domain groups included; only the whole-site query
            // offers filtering.
            List<UserInformation> userInfoList = CreateUserInfoList(result, false);
            SPWriteLog.Instance.Debug("End");
            return userInfoList;
        }

        /// <summary>
        /// サイトのユーザー情報リストを取得します。
        /// </summary>
        /// <param name="isUserOnly">true の場合はドメイングループを除いたユーザーのみ</param>
        /// <returns>ユーザー情報リスト</returns>
        public List<UserInformation> GetUserInfoListFromWeb(bool isUserOnly)
        {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("isUserOnly:" + isUserOnly);
            XmlElement result = new SPSoapClient(this.accountInfo).Call(SPSoapClient.SERVICE_USERGROUP, SPSoapClient.NS_DIRECTORY, "GetUserCollectionFromWeb");
            List<UserInformation> userInfoList = CreateUserInfoList(result, isUserOnly);
            SPWriteLog.Instance.Debug("End");
            return userInfoList;
        }

        /// <summary>
        /// User 要素からユーザー情報リストを作成します。
        /// </summary>
        /// <param name="result">Web サービスの結果</param>
        /// <param name="isUserOnly">true の場合はドメイングループを除く</param>
        /// <returns>ユーザー情報リスト</returns>
        private static List<UserInformation> CreateUserInfoList(XmlElement result, bool isUserOnly)
        {
            List<UserInformation> userInfoList = new List<UserInformation>();
            // Entries follow the document order of the User elements, and an empty result yields
            // an empty list, not null.
            foreach (XmlElement user in result.GetElementsByTagName("User", SPSoapClient.NS_DIRECTORY))
            {
                // The test is an exact, case-sensitive match on "True"; any other value, or a
                // missing attribute, keeps the entry.
                if (isUserOnly && user.GetAttribute("IsDomainGroup") == "True")
                {
                    continue;
                }
                UserInformation userInfo = new UserInformation();
                userInfo.ID = user.GetAttribute("ID");
                // Only ID and LoginName are copied; all other User attributes are discarded.
                userInfo.LoginName = user.GetAttribute("LoginName");
                SPWriteLog.Instance.Trace("User:" + userInfo.ID + " " + userInfo.LoginName);
                userInfoList.Add(userInfo);
            }
            return userInfoList;
        }
    }
}

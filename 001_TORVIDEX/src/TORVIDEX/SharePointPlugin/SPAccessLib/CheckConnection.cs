using System;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// SharePoint サイトへの接続を確認するクラス。
    /// </summary>
    public static class CheckConnection
    {
        /// <summary>
        /// アカウント情報でサイトに接続し、サーバが要求する認証方式を AuthMethod に設定します。
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public static void ValidateAuthMethod(LoginAccountInformation accountInfo)
        {
            throw new NotImplementedException();
        }
    }
}

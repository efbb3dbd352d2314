/*
 * Finds out which authentication scheme a SharePoint site asks for, then checks that the account
 * can get in. ValidateAuthMethod sends a GET to the site URL built with false, reads the
 * WWW-Authenticate header of a 401 reply to set accountInfo.AuthMethod, and then repeats the GET
 * built with true. Every other failure is turned into an exception by SPSoapClient.ToException.
 * The passed account object is changed in place, so the caller sees the chosen method.
 */
using System;
using System.Net;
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
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace(accountInfo.ToString());
            SPSoapClient client = new SPSoapClient(accountInfo);

            // 資格情報なしで接続し、サーバが要求する認証方式を調べる
            try
            {
                // If this request succeeds without a 401, no catch runs and AuthMethod keeps its
                // incoming value.
                using (client.CreateRequest(client.SiteUrl, "GET", false).GetResponse())
                {
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                // A missing response, as on a timeout or an unresolved name, or any status other
                // than 401 ends the check here.
                if (response == null || response.StatusCode != HttpStatusCode.Unauthorized)
                {
                    throw SPSoapClient.ToException(ex);
                }
                // All header values are joined with commas. A missing header gives an empty
                // string, which leads to NotDefined.
                string scheme = string.Join(",", response.Headers.GetValues("WWW-Authenticate") ?? new string[0]);
                response.Close();
                SPWriteLog.Instance.Trace("WWW-Authenticate:" + scheme);
                // Negotiate is tested before NTLM, so a server that offers both ("Negotiate,NTLM")
                // gets Negotiate.
                if (scheme.IndexOf("Negotiate", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    accountInfo.AuthMethod = LoginAccountInformation.AuthenticationMethod.Negotiate;
                }
                else if (scheme.IndexOf("NTLM", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    accountInfo.AuthMethod = LoginAccountInformation.AuthenticationMethod.NTLM;
                }
                else
                {
                    accountInfo.AuthMethod = LoginAccountInformation.AuthenticationMethod.NotDefined;
                }
            }

            // アカウントで接続する（認証できない場合は 257）
            try
            {
                // AuthMethod has already been updated when this request is created. Any
                // WebException here, including a 401, is converted.
                using (client.CreateRequest(client.SiteUrl, "GET", true).GetResponse())
                {
                }
            }
            catch (WebException ex)
            {
                throw SPSoapClient.ToException(ex);
            }
            SPWriteLog.Instance.Trace("AuthMethod:" + accountInfo.AuthMethod);
            SPWriteLog.Instance.Debug("End");
        }
    }
}

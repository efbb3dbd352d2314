/*
 * Carries the outcome of a plug-in command: a GUID, a chosen folder path, login account
 * information and an error code. Each constructor calls Init to reset all four, then sets at most
 * one of the GUID, path or account. ToString leaves out every field still at its Init value and
 * joins the rest with " / " inside braces.
 */
using System;
using PluginEnv = TORVIDEX.SharePointPlugin.SPPlugin.SPPluginDefine;
using AccessEnv = TORVIDEX.SharePointPlugin.SPAccessLib;
using LocEnv = TORVIDEX.SharePointPlugin.SPStandardLib;
using AccessObj = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    /// <summary>
    /// プラグインのResultParam
    /// </summary>
    internal class ResultParam
    {
        /// <summary>
        /// GUID
        /// </summary>
        public Guid GUID { get; set; }

        public string SelectFolderPath { get; set; }

        /// <summary>
        /// 認証情報
        /// </summary>
        public AccessObj.LoginAccountInformation AccountInfo { get; set; }

        /// <summary>
        /// エラーコード
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ResultParam()
        {
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            this.Init();
            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="guid">GUID</param>
        public ResultParam(Guid guid)
        {
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            // ErrorCode stays 0 in every constructor and can only be set afterwards through its
            // property.
            this.Init();

            this.GUID = guid;
            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">認証情報</param>
        public ResultParam(AccessObj.LoginAccountInformation accountInfo)
        {
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            this.Init();

            this.AccountInfo = accountInfo;
            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="select_folderpath"></param>
        public ResultParam(string select_folderpath)
        {
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            this.Init();
            this.SelectFolderPath = select_folderpath;
            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // These are the values ToString treats as unset, so a field left at one of them is not
            // printed.
            this.GUID = Guid.Empty;
            this.SelectFolderPath = string.Empty;
            this.AccountInfo = null;
            this.ErrorCode = 0;
        }

        /// <summary>
        /// プロパティの文字列化
        /// </summary>
        /// <returns>文字列化したプロパティ</returns>
        public override string ToString()
        {
            string guid = Guid.Empty != this.GUID ? "Guid:" + this.GUID.ToString() : string.Empty;
            string pathSelect = string.IsNullOrEmpty(this.SelectFolderPath)
                ? string.Empty
                : "SelectFolderPath:" + this.SelectFolderPath;
            // The separator is added only when both sides are non-empty. Example: GUID g set, no
            // path, no account, ErrorCode 5 gives "{ Guid:g / ErrorCode:5 }", and with everything
            // unset the result is "{  }".
            string result = guid + ((string.Empty != guid) && (string.Empty != pathSelect) ? " / " + pathSelect : pathSelect);
             
            string account_info = null == this.AccountInfo
                ? string.Empty
                : "AccountInfo:" + this.AccountInfo.ToString();
            result += ((string.Empty != result) && (string.Empty != account_info) ? " / " + account_info : account_info) ;

            string error_code = 0 == this.ErrorCode
                ? string.Empty
                : "ErrorCode:" + this.ErrorCode.ToString();
            result += ((string.Empty != result) && (string.Empty != error_code) ? " / " + error_code : error_code);

            return "{ " + result + " }";
        }
    }
}

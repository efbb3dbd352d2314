/*
 * Stores the login account information carried in the request under the request's GUID, after
 * adjusting its site URL. No error dialog is shown.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// ログイン情報の設定コマンド
    /// </summary>
    internal class CommandSetAccountInfo : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandSetAccountInfo()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.SetAccountInfo;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void CheckCommandArgs(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            this.CheckGuidIsNull(requestParam);
            this.CheckFindGuidFromApplicationSettings(requestParam);
            // The order is GUID, then stored setting, then the site URL in the request, and the
            // first step that fails decides the reported code. An empty URL gives
            // SPCTRL_ERROR_URL_NOTSPECIFIED.
            this.CheckSiteURLIsNullOrEmpty(requestParam);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// エラー時のメッセージ生成を行う
        /// </summary>
        /// <param name="e">エラー情報</param>
        protected override void ShowErrorMessage(Exception e)
        {
            // This override shows nothing, so a failure reaches the caller only as the false
            // return and the code in ResultParam.ErrorCode.
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void ExecuteCommand(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.LoginAccountInformation accountInformation = requestParam.AccountInfo;

            // ログイン情報のSharePointサイトURLを有効な形式のURLに変更
            accountInformation.SiteUrl = SPPluginDefine.ToEnableSharePointSiteURL(accountInformation.SiteUrl);

            // The account information stored here has its SiteUrl already passed through
            // ToEnableSharePointSiteURL above.
            ControlApplicationSetting.SetAccountInfoSetting(requestParam.GUID, accountInformation);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

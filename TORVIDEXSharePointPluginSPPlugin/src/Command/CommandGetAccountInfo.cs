/*
 * Looks up the login account information stored for a GUID and hands it back in ResultParam,
 * without showing any error dialog.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// 指定されたGUIDからログイン情報設定の設定を取得する
    /// </summary>
    internal class CommandGetAccountInfo : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandGetAccountInfo()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.GetAccountInfo;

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
            // The GUID must have a stored file upload setting. The account information itself is
            // not checked before the lookup.
            this.CheckFindGuidFromApplicationSettings(requestParam);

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

            // There is no null check here, unlike in CheckFindAccountInfoFromApplicationSettings,
            // so whatever the lookup returns is wrapped as it is.
            TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.LoginAccountInformation loginAccountInformation = ControlApplicationSetting.GetAccountInfoSetting(requestParam.GUID);

            this.ResultParam = new ResultParam(loginAccountInformation);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

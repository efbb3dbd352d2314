/*
 * Sets the display language of the shared Localizer from the LanguageID in the request.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPStandardLib;

    /// <summary>
    /// 表示言語の種類のセットコマンド
    /// </summary>
    internal class CommandSetLanguageID : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandSetLanguageID()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.SetLanguageID;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void CheckCommandArgs(RequestParam requestParam)
        {
            // There is no check, so LanguageID is passed on exactly as it was received.
            SPWriteLog.Instance.Debug("Start");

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

            // GetStandardLCID converts the request's LanguageID into the value given to
            // SetLocaleID. Because Localizer.Instance is a shared instance, the setting stays in
            // effect after this command ends.
            Localizer.Instance.SetLocaleID(Localizer.GetStandardLCID(requestParam.LanguageID));

            SPWriteLog.Instance.Debug("End");
        }
    }
}

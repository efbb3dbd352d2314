/*
 * Deletes the file upload setting stored under the request's GUID, after confirming that such a
 * setting exists.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// GUIDの削除コマンド
    /// </summary>
    internal class CommandDeleteGuid : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandDeleteGuid()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.DeleteGuid;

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
            // An unknown GUID fails here with SPCTRL_ERROR_GUID_NOTFOUND, so Execute returns false
            // without a dialog and the delete is never attempted.
            this.CheckFindGuidFromApplicationSettings(requestParam);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void ExecuteCommand(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            // ResultParam is not replaced, so on success the caller gets the empty one that
            // Execute created, carrying ErrorCode 0.
            ControlApplicationSetting.DeleteFileUploadSetting(requestParam.GUID);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

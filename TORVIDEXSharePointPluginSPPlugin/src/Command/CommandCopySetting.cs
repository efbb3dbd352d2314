/*
 * Duplicates the file upload setting stored under the request's GUID and returns the GUID of the
 * copy in ResultParam.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// 指定されたGUIDのファイルアップロード設定を複製する
    /// </summary>
    internal class CommandCopySetting : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandCopySetting()
        {
            SPWriteLog.Instance.Debug("Start");

            // Execute runs this command only for CopyGuid requests.
            this.ExecuteCommandType = CommandType.CopyGuid;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void CheckCommandArgs(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            // Only the GUID step runs here. Unlike the delete command, there is no lookup in
            // stored settings before the copy is made.
            this.CheckGuidIsNull(requestParam);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void ExecuteCommand(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            Guid newGuid = ControlApplicationSetting.CopyFileUploadSetting(requestParam.GUID);

            // Replaces the empty ResultParam that Execute created, so the caller receives newGuid.
            // Execute then sets ErrorCode 0 on this object.
            this.ResultParam = new ResultParam(newGuid);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

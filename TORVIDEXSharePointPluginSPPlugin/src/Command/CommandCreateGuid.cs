/*
 * Creates a new file upload setting and returns its GUID to the caller through ResultParam.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// GUIDの作成コマンド
    /// </summary>
    internal class CommandCreateGuid : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandCreateGuid()
        {
            SPWriteLog.Instance.Debug("Start");

            // Execute runs this command only for CreateGuid requests.
            this.ExecuteCommandType = CommandType.CreateGuid;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void CheckCommandArgs(RequestParam requestParam)
        {
            // Nothing needs checking, because no field of the request is read by this command.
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

            Guid newGuid = ControlApplicationSetting.CreateFileUploadSetting();

            // Replaces the empty ResultParam that Execute created. On success, the caller reads
            // newGuid from it along with ErrorCode 0.
            this.ResultParam = new ResultParam(newGuid);

            SPWriteLog.Instance.Debug("End");
        }
    }
}

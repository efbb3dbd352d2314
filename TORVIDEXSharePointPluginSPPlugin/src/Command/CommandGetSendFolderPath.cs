/*
 * Returns the source folder path recorded for a GUID's file upload setting, without showing any
 * error dialog.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;

    /// <summary>
    /// 指定されたGUIDから送信元のファイルパスを取得する
    /// </summary>
    internal class CommandGetSendFolderPath : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandGetSendFolderPath()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.GetSendFolderPath;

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
            // The GUID must have a stored file upload setting before its folder path is read.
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

            string folderPath = ControlApplicationSetting.GetFileUploadFolderFullPath(requestParam.GUID);

            // On null, the fresh ResultParam from Execute stays in place: the call still succeeds
            // with ErrorCode 0 but carries no path. An empty string is passed on, unlike the
            // upload branch of CommandStartSetting, which tests IsNullOrEmpty.
            if (folderPath != null)
            {
                this.ResultParam = new ResultParam(folderPath);
            }

            SPWriteLog.Instance.Debug("End");
        }
    }
}

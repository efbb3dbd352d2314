/*
 * Uploads the files named by the request's file list, using the file upload and login settings
 * stored under the request's GUID. Every needed setting is checked before any upload starts.
 * Upload-time refusals are returned as SPCTRL_ERROR_REQUEST_REJECTED without a dialog.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
    using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;

    /// <summary>
    /// 指定されたファイルをアップロードする
    /// </summary>
    internal class CommandUploadFiles : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandUploadFiles()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.UploadFile;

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
            this.CheckUploadFileListPathIsNullOrEmpty(requestParam);
            this.CheckFindAccountInfoFromApplicationSettings(requestParam);
            // The checks run in this order and the first failure decides the code. For example, a
            // request with an empty FileListPath reports SPCTRL_ERROR_FILEPATH_NOTSPECIFIED before
            // the account settings are even read.
            this.CheckFindFileUploadURLFromApplicationSettings(requestParam);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void ExecuteCommand(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            // Officeのダイアログの裏に隠れるのを防く。
            BringToFrontAndActivate.SetWindowHandle(requestParam.WindowHandle);

            // Built from the request's GUID, file list path and IsFileDelete flag.
            ControlFileUpload controlFileUpload = new ControlFileUpload(requestParam.GUID, requestParam.FileListPath,requestParam.IsFileDelete);

            // The test runs on this instance built from the request. A refusal is reported as
            // SPCTRL_ERROR_REQUEST_REJECTED, on which Execute returns false with no dialog.
            if (controlFileUpload.IsExecutable())
            {
                controlFileUpload.ExecuteFileUpload();
            }
            else
            {
                int errorCode = SPControlException.SPCTRL_ERROR_REQUEST_REJECTED;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }
    }
}

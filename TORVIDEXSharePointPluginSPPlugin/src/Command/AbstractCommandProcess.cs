/*
 * Runs the shared sequence behind each command class. Execute acts only when the requested
 * CommandType equals the ExecuteCommandType that a subclass sets in its constructor. It then
 * creates a fresh ResultParam and calls the subclass's CheckCommandArgs and ExecuteCommand, in
 * that order, so a failing check stops the command before it has any effect. Any exception becomes
 * an error code in ResultParam and a false return. Apart from four codes, an error also opens a
 * modal dialog through the overridable ShowErrorMessage, which several subclasses replace with a
 * no-op. The caller reads the outcome afterwards through GetResultParam.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
    using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;

    /// <summary>
    /// コマンドの実行を行うクラスの基底クラス
    /// </summary>
    internal abstract class AbstractCommandProcess : ICommandProcess
    {
        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected abstract void CheckCommandArgs(RequestParam requestParam);

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected abstract void ExecuteCommand(RequestParam requestParam);

        /// <summary>
        /// 実行対象のコマンドタイプ
        /// </summary>
        protected CommandType ExecuteCommandType { get; set; }

        /// <summary>
        /// 処理結果
        /// </summary>
        protected ResultParam ResultParam { get; set; }

        /// <summary>
        /// コマンドを実行中か
        /// </summary>
        private bool IsRunning { get; set; }

        /// <summary>
        /// エラー時のメッセージ生成を行う
        /// </summary>
        /// <param name="e">エラー情報</param>
        protected virtual void ShowErrorMessage(Exception e)
        {
            SPWriteLog.Instance.Debug("Start");

            // The dialog is modal, so Execute waits here until the user closes it, and the form is
            // disposed once it has closed.
            ErrorMessageForm errorMessageForm = new ErrorMessageForm(e);
            errorMessageForm.ShowDialog();
            errorMessageForm.Dispose();

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 結果情報の取得
        /// </summary>
        /// <returns>結果情報</returns>
        public ResultParam GetResultParam()
        {
            // Returns what the latest Execute on this instance left. That is null after a call
            // with a different CommandType made while idle; otherwise it is the object built or
            // replaced during the matching run.
            SPWriteLog.Instance.Debug("Call");

            SPWriteLog.Instance.Trace("ResultParam:" + this.ResultParam);
            return this.ResultParam;
        }

        /// <summary>
        /// GUIDが空かをチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected void CheckGuidIsNull(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            Guid guid = requestParam.GUID;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 指定されたGUIDから設定が取得できないかをチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected void CheckFindGuidFromApplicationSettings(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            // A null result means no file upload setting is stored under this GUID. Its code,
            // SPCTRL_ERROR_GUID_NOTFOUND, is one of those Execute returns on without showing a
            // dialog.
            FileUpload.FileUploadSetting fileUploadSetting = ControlApplicationSetting.GetFileUploadSetting(requestParam.GUID);
            if (fileUploadSetting == null)
            {
                SPWriteLog.Instance.Trace(requestParam.GUID + " is not found.");
                int errorCode = SPControlException.SPCTRL_ERROR_GUID_NOTFOUND;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ログイン情報の設定情報が見つからないかをチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected void CheckFindAccountInfoFromApplicationSettings(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.LoginAccountInformation loginAccountInformation = ControlApplicationSetting.GetAccountInfoSetting(requestParam.GUID);

            // A stored account whose SiteUrl is null or empty is treated the same as having no
            // account at all.
            if ((loginAccountInformation == null) || string.IsNullOrEmpty(loginAccountInformation.SiteUrl))
            {
                SPWriteLog.Instance.Trace("Information of login account is not found.");
                int errorCode = SPControlException.SPCTRL_ERROR_LOGINACCOUNT_EMPTY;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ファイルアップロードフォームのURL設定が見つからないかをチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected void CheckFindFileUploadURLFromApplicationSettings(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            FileUpload.FileUploadSetting fileUploadSetting = ControlApplicationSetting.GetFileUploadSetting(requestParam.GUID);

            // The order of the || tests matters: each later test dereferences what the earlier
            // tests proved non-null.
            if ((fileUploadSetting == null) || (fileUploadSetting.SelectedFileUploadTreeNodeInfo == null) || (string.IsNullOrEmpty(fileUploadSetting.SelectedFileUploadTreeNodeInfo.URL)))
            {
                SPWriteLog.Instance.Trace("Setting of file uploading is not found.");
                int errorCode = SPControlException.SPCTRL_ERROR_FILEPATH_NOTSPECIFIED;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// アップロードファイルの一覧ファイルのパスが空の場合をチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected void CheckUploadFileListPathIsNullOrEmpty(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            string fileListPath = requestParam.FileListPath;

            if (string.IsNullOrEmpty(fileListPath))
            {
                SPWriteLog.Instance.Trace("uploadfilelistpath is null or empty.");
                // This code matches the one thrown by
                // CheckFindFileUploadURLFromApplicationSettings, so the code alone does not tell
                // which of the two checks failed.
                int errorCode = SPControlException.SPCTRL_ERROR_FILEPATH_NOTSPECIFIED;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// SharePointサイトURLが空の場合をチェック
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        public void CheckSiteURLIsNullOrEmpty(RequestParam requestParam)
        {
            SPWriteLog.Instance.Debug("Start");

            // The URL comes from the AccountInfo carried in the request, not from stored settings,
            // unlike CheckFindAccountInfoFromApplicationSettings.
            string siteUrl = requestParam.AccountInfo.SiteUrl;

            if (string.IsNullOrEmpty(siteUrl))
            {
                SPWriteLog.Instance.Trace("sharepoint site url is null or empty.");
                int errorCode = SPControlException.SPCTRL_ERROR_URL_NOTSPECIFIED;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンドの実行を行う
        /// </summary>
        /// <param name="commandType">実行対象のコマンドタイプ</param>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        /// <returns>処理の成否</returns>
        public bool Execute(CommandType commandType, RequestParam requestParam)
        {
            // ret stays true when commandType is not this instance's type, so a non-matching call
            // returns true after doing nothing beyond the reset below.
            bool ret = true;
            // ResultParam is cleared on every call so a result from an earlier run is never
            // returned for a command this instance did not handle. A call made while this
            // instance's own command still runs (the host asking IsExecutable during an upload)
            // leaves the running command's result in place.
            if (!this.IsRunning)
            {
                this.ResultParam = null;
            }

            if (this.ExecuteCommandType == commandType)
            {
                SPWriteLog.Instance.Info("Start");
                SPWriteLog.Instance.Info("CommandType : " + commandType.ToString());
                SPWriteLog.Instance.Debug("RequestParam:" + requestParam);
                /* 結果情報のインスタンス */
                this.ResultParam = new ResultParam();
                // From here until the finally block clears it, a nested call on this instance
                // skips the reset at the top.
                this.IsRunning = true;

                try
                {
                    // The first check that fails throws, and ExecuteCommand is then skipped.
                    this.CheckCommandArgs(requestParam);

                    // コマンドを実行する
                    this.ExecuteCommand(requestParam);

                    // Reached only when both steps return normally. The value goes on whatever
                    // ResultParam is current, which may be one that ExecuteCommand assigned in
                    // place of the fresh one, such as new ResultParam(newGuid) in the copy
                    // command.
                    this.ResultParam.ErrorCode = 0;
                }
                catch (Exception e)
                {
                    SPWriteLog.Instance.Error(e);
                    ret = false;

                    // The test is on the exact type, so it matches SPControlException itself and
                    // not a type derived from it.
                    if (e.GetType() == typeof(SPControlException))
                    {
                        SPControlException spcEx = (SPControlException)e;

                        /* 結果情報の設定 */
                        this.ResultParam.ErrorCode = spcEx.ErrorCode;

                        // These four codes end the method here: the window is not raised and no
                        // dialog appears, though the finally block still runs. For example, an
                        // unknown GUID yields false, with SPCTRL_ERROR_GUID_NOTFOUND in
                        // ResultParam and no message.
                        if ((spcEx.ErrorCode == SPControlException.SPCTRL_ERROR_REQUEST_REJECTED) || (spcEx.ErrorCode == SPControlException.SPCTRL_ERROR_GUID_NOTSPECIFIED) || (spcEx.ErrorCode == SPControlException.SPCTRL_ERROR_GUID_NOTFOUND) || (spcEx.ErrorCode == SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING))
                        {
                            SPWriteLog.Instance.Error(e);

                            SPWriteLog.Instance.Debug("End");
                            return ret;
                        }
                    }
                    else if (e.GetType() == typeof(SPAccessLibException))
                    {
                        /* 結果情報の設定 */
                        SPAccessLibException spaclEx = (SPAccessLibException)e;
                        // The access library's own error code is passed through unchanged. Any
                        // other exception type is recorded as SPACCESS_ERROR_UNKNOWN.
                        this.ResultParam.ErrorCode = spaclEx.ErrorCode;
                    }
                    else
                    {
                        /* 結果情報の設定 */
                        this.ResultParam.ErrorCode = SPAccessLibException.SPACCESS_ERROR_UNKNOWN;
                    }

                    // Officeのダイアログの裏に隠れるのを防く。

                    BringToFrontAndActivate.SetWindowHandle(requestParam.WindowHandle);

                    // エラーメッセージを表示する
                    this.ShowErrorMessage(e);
                }
                finally
                {
                    // IsRunning is cleared in finally, so it resets on success, on the early
                    // return above, and when ShowErrorMessage itself throws.
                    this.IsRunning = false;
                    SPWriteLog.Instance.Debug("ret:" + ret);
                    SPWriteLog.Instance.Info("End");
                }
            }

            return ret;
        }
    }
}

/*
 * Opens the settings wizard as a modal dialog for an existing GUID, starting at the panel type
 * given in the request. When the Upload wizard was used, the command afterwards returns the source
 * folder path stored for that GUID. Errors use the base class dialog, since this class does not
 * override ShowErrorMessage.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using System;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
    using TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;

    /// <summary>
    /// 設定ウィンドウ起動のコマンド
    /// </summary>
    internal class CommandStartSetting : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandStartSetting()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.StartSetting;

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
            // The GUID must already have a stored file upload setting before the wizard opens for
            // it.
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

            WizardType wizardType = requestParam.InitializeWizardPanelType;
            System.Guid guidWithSendingFolderPath = requestParam.GUID;

            // Officeのダイアログの裏に隠れるのを防く。
            BringToFrontAndActivate.SetWindowHandle(requestParam.WindowHandle);

            // ShowDialog is modal, so ExecuteCommand, and with it Execute, waits until the wizard
            // closes. IsRunning stays true for the whole time.
            SettingWizardForm settingWizardForm = new SettingWizardForm(guidWithSendingFolderPath, wizardType);
            settingWizardForm.ShowDialog();
            settingWizardForm.Dispose();

            // ファイルアップロードのウィザードからファイルアップロードのセットを行った場合はアップロード元のフォルダパスを返す
            {
                // Only the Upload wizard reports a path. For other wizard types, or when the path
                // is null or empty, the caller gets the empty ResultParam from Execute with
                // ErrorCode 0.
                if (wizardType == WizardType.Upload)
                {
                    string folderPath = ControlApplicationSetting.GetFileUploadFolderFullPath(guidWithSendingFolderPath);
                    if (!string.IsNullOrEmpty(folderPath))
                    {
                        this.ResultParam = new ResultParam(folderPath);
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
        }
    }
}

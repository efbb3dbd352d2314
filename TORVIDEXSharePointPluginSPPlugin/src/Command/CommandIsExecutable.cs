/*
 * Reports whether a file upload may start now, answering only through the return value and error
 * code and never with a dialog.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
    using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;

    /// <summary>
    /// ファイルアップロードが実行可能かを確認する
    /// </summary>
    internal class CommandIsExecutable : AbstractCommandProcess
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandIsExecutable()
        {
            SPWriteLog.Instance.Debug("Start");

            this.ExecuteCommandType = CommandType.IsExecutable;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コマンド実行クラスに渡った引数をチェックを行う
        /// </summary>
        /// <param name="requestParam">送信側から渡った要求パラメータ</param>
        protected override void CheckCommandArgs(RequestParam requestParam)
        {
            // No request field is read, so there is nothing to check.
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// エラー時のメッセージ生成を行う
        /// </summary>
        /// <param name="e">エラー情報</param>
        protected override void ShowErrorMessage(System.Exception e)
        {
            // This override shows nothing, so a refusal is silent on screen.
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

            // Built with the parameterless constructor, so no request field is passed in.
            ControlFileUpload controlFileUpload = new ControlFileUpload();

            if (!controlFileUpload.IsExecutable())
            {
                // SPCTRL_ERROR_REQUEST_REJECTED is one of the codes Execute returns on early. A
                // refusal therefore gives false with this code in ResultParam, and success gives
                // true with ErrorCode 0.
                int errorCode = SPControlException.SPCTRL_ERROR_REQUEST_REJECTED;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            SPWriteLog.Instance.Debug("End");
        }
    }
}

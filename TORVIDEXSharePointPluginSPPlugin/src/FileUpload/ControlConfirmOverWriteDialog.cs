/*
 * Decides what to do with one file whose name already exists at the destination: overwrite, skip,
 * rename or cancel. It either shows ConfirmOverWriteForm or reuses an earlier "apply to all"
 * choice. The two flags start false and are set only when the user ticks the form's same-process
 * checkbox. From then on, the same instance answers every later call without showing the form,
 * while a new instance asks again. Callers read ResultType and UploadFileName after ShowDialog
 * returns.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.FileUpload {

    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class ControlConfirmOverWriteDialog {

        //はじめから上書きを常に選択するフラグ
        protected bool IsAllOverWriteSelect { get; set; }
        //はじめからアップロードしないを常に選択するフラグ
        protected bool IsAllNotUploadSelect { get; set; }
        //処理結果
        public ConfirmOverWriteDialogResultType ResultType { get; protected set; }
        //アップロードする名前
        public string UploadFileName { get; protected set; }


        public ControlConfirmOverWriteDialog() {
            this.IsAllNotUploadSelect = false;
            this.IsAllOverWriteSelect = false;
        }

        //ダイアログ表示
        public void ShowDialog( string uploadFileName, List<string> alreadyExistFileNameList ) {
            SPWriteLog.Instance.Debug("Start");
            // The incoming name is stored first so that every exit leaves a name to read; only the
            // rename path replaces it.
            this.UploadFileName = uploadFileName;

            //常に上書きが選択されているか
            if( this.IsAllOverWriteSelect ) {
                this.ResultType = ConfirmOverWriteDialogResultType.OverWrite;//上書きする
                SPWriteLog.Instance.Trace("IsAllOverWriteSelect:" + this.IsAllOverWriteSelect);
                SPWriteLog.Instance.Trace("IsAllNotUploadSelect:" + this.IsAllNotUploadSelect);
                SPWriteLog.Instance.Trace("ResultType:" + this.ResultType);
                SPWriteLog.Instance.Debug("End");
                return;
            }

            //常にアップロードしないが選択されているか
            if( this.IsAllNotUploadSelect ) {
                this.ResultType = ConfirmOverWriteDialogResultType.Skip;//アップロードしない
                SPWriteLog.Instance.Trace("IsAllOverWriteSelect:" + this.IsAllOverWriteSelect);
                SPWriteLog.Instance.Trace("IsAllNotUploadSelect:" + this.IsAllNotUploadSelect);
                SPWriteLog.Instance.Trace("ResultType:" + this.ResultType);
                SPWriteLog.Instance.Debug("End");
                return;
            }

            //上書き確認ダイアログ
            ConfirmOverWriteForm confirmForm = new ConfirmOverWriteForm(uploadFileName, alreadyExistFileNameList);

            BringToFrontAndActivate.SetPluginClientWindowForeground();
            // Yes, No, OK and Cancel map to overwrite, skip, rename and cancel; any other result
            // leaves ResultType as set by the previous call.
            DialogResult result = confirmForm.ShowDialog();
            //上書き処理確認
            if( result == DialogResult.No ) {
                if( confirmForm.IsCheckBoxAllSameProcessChecked() ) {
                    this.IsAllNotUploadSelect = true;
                }
                this.ResultType = ConfirmOverWriteDialogResultType.Skip;//アップロードしない

            } else if( result == DialogResult.Yes ) {
                if( confirmForm.IsCheckBoxAllSameProcessChecked() ) {
                    this.IsAllOverWriteSelect = true;
                }
                this.ResultType = ConfirmOverWriteDialogResultType.OverWrite;//上書きする

            } else if( result == DialogResult.OK ) {
                // On rename the form's FileName replaces the stored name; the checkbox is not read
                // here, so renaming never sets an "apply to all" flag.
                this.UploadFileName = confirmForm.FileName;
                this.ResultType = ConfirmOverWriteDialogResultType.FileNameChange;//名称変更

            } else if( result == DialogResult.Cancel ) {
                this.ResultType = ConfirmOverWriteDialogResultType.Cancel;//キャンセル
            }
            // The form is disposed only after its checkbox state and FileName have been read.
            confirmForm.Dispose();

            SPWriteLog.Instance.Trace("IsAllOverWriteSelect:" + this.IsAllOverWriteSelect);
            SPWriteLog.Instance.Trace("IsAllNotUploadSelect:" + this.IsAllNotUploadSelect);
            SPWriteLog.Instance.Trace("ResultType:" + this.ResultType);
            SPWriteLog.Instance.Debug("End");
            return;
        }

    }
}

/*
 * Shows a file field as read-only text: a Label holding the field's current value, 3 pixels down
 * from the inner panel's top. No editable control is added.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// ファイル入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeFileInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// ファイル入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeFileInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
            SPWriteLog.Instance.Debug("Call");
            return;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            //ラベルコントロールプロパティ簡易セット
            var controlPropertyInit = new InitializeLabelControlProperty(DocLibFieldInfo.FieldValue, maxWidth, new Point(0, 3));

            //入力フォーム作成
            int ret = AddControl2Panel(new Label(), panel, controlPropertyInit);


            // ret is the label's bottom edge, 3 plus its height as set by the initializer, and it
            // becomes the panel height.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

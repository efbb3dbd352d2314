/*
 * Builds the input for a multi-line text field: one text box, which InitializeTypeNoteInput sets
 * up at the inner panel's top-left corner.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// 複数行テキスト入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeNoteInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// 複数行テキスト入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeNoteInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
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

            //複数行テキスト入力フォーム用テキストボックス作成
            var controlPropertyInit = new InitializeTypeNoteInput(maxWidth, new Point(0, 0), DocLibFieldInfo);

            //入力フォーム作成
            int ret = AddControl2Panel(new TextBox(), panel, controlPropertyInit);


            // ret is the text box's bottom edge, so the panel's height follows whatever height the
            // initializer gave the multi-line box.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

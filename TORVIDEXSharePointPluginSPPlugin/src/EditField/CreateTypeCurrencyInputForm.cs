/*
 * Builds the input for a currency field: one text box, which InitializeTypeCurrencyInput sets up
 * at the inner panel's top-left corner. Its bottom edge becomes the panel height.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// 通貨入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeCurrencyInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// 通貨入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeCurrencyInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
            SPWriteLog.Instance.Debug("Call");
            return;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="inputcontrol_panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel) {
            SPWriteLog.Instance.Debug("Start");

            //テキストボックス作成
            var controlPropertyInit = new InitializeTypeCurrencyInput(maxWidth, new Point(0, 0), DocLibFieldInfo);

            //入力フォーム作成
            int ret = this.AddControl2Panel(new TextBox(), inputcontrol_panel, controlPropertyInit);

            // The text box is created with no settings of its own; its size, content and position
            // come from the initializer before it is added.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

/*
 * Builds the input for a yes/no field: a single check box, which InitializeTypeBooleanInput sets
 * up at the inner panel's top-left corner.
 */
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// はい/いいえ入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeBooleanInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// はい/いいえ入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeBooleanInputForm(FieldInformation fieldInfo)
          : base(fieldInfo) {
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

            //コントロールプロパティセット
            var controlPropertyInit = new InitializeTypeBooleanInput(maxWidth, new Point(0, 0), DocLibFieldInfo);

            //入力フォーム作成
            int ret = this.AddControl2Panel(new CheckBox(), inputcontrol_panel, controlPropertyInit);

            // ret is the check box's bottom edge. Because the box sits at y 0, this equals its
            // height, and the base class uses it as the inner panel's height.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

/*
 * For field types with no editor, fills the input area with a single localized label stating that
 * editing is not supported, and adds no input control. The label is placed at (0, 3) through the
 * shared label initializer and AddControl2Panel. The Y value returned from that call is reported
 * as the bottom of the area.
 */
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using SPAccessLib = TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// 編集未対応型のフィールド
    /// </summary>
    internal class CreateTypeUnknownInputForm
        : AbstractCreateFieldInputForm
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeUnknownInputForm(SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(fieldInfo)
        {
            SPWriteLog.Instance.Debug("Call");
        }

        #region AbstractCreateFieldInputForm メンバ
        /// <summary>
        /// 入力用のコントロールをセットアップする。
        /// </summary>
        /// <param name="maxWidth">入力用コントロールに設定する横幅</param>
        /// <param name="panel">入力用コントロールを配置する入力エリア用コントロール</param>
        /// <returns>入力エリア用コントロールに追加した要素の中で、もっとも下に表示する要素のY座標</returns>
        protected override int AddInputControls(int maxWidth, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");

            //InitializeControlProperty初期化オブジェクト作成
            InitializeLabelControlProperty init = new InitializeLabelControlProperty(Localizer.Instance.Loc("Editing of this field is not supported."), maxWidth ,new Point(0, 3));
            // A label is the only control added, so the field shows as read-only text.
            Label label = new Label();

            int control_y = AddControl2Panel(label, panel, init);

            // The colour is set on the same Label object after it has been added, so the change
            // shows on the label already in the panel.
            label.ForeColor = Color.Red;

            SPWriteLog.Instance.Trace("ret:" + control_y);
            SPWriteLog.Instance.Debug("End");
            return control_y;
        }
        #endregion
    }
}

/*
 * Builds the input area of a text field as one TextBox at the panel's top-left. Its width and
 * other settings come from an InitializeTypeTextInput made from maxWidth and the field
 * information. The Y value returned by the inherited AddControl2Panel is passed back unchanged as
 * the bottom of the input area.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using SPAccessLib = TORVIDEX.SharePointPlugin.SPAccessLib;
using Values = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.Values;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// テキスト型のフィールド
    /// </summary>
    internal class CreateTypeTextInputForm
        : AbstractCreateFieldInputForm
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeTextInputForm(SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(fieldInfo)
        {
            // The constructor only logs; nothing is created until AddInputControls runs.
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
            InitializeTypeTextInput init = new InitializeTypeTextInput(maxWidth, new Point(0, 0), DocLibFieldInfo);
            //入力用コントロールの作成
            TextBox inputControl = new TextBox();

            // A new TextBox is made on each call, so each call adds one more control to the panel.
            int control_y = AddControl2Panel(inputControl, panel, init);

            SPWriteLog.Instance.Trace("ret:" + control_y);
            SPWriteLog.Instance.Debug("End");
            return control_y;
        }
        #endregion
    }
}

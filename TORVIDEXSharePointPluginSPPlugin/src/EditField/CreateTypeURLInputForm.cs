/*
 * Builds a link field's input area as a vertical stack of four controls: an instruction label, the
 * URL text box, a second label and the description text box. Each add returns a Y value, and the
 * next control is placed at that Y, so the call order fixes the layout. The two text boxes differ
 * only in the tag string, "URL" or "Description", handed to InitializeTypeURLInput. The Y returned
 * for the last text box is the bottom of the area.
 */
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using SPAccessLib = TORVIDEX.SharePointPlugin.SPAccessLib;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// 外部リンク型のフィールド
    /// </summary>
    internal class CreateTypeURLInputForm
        : AbstractCreateFieldInputForm
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeURLInputForm(SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            : base(fieldInfo)
        {
            SPWriteLog.Instance.Debug("Call");
        }

        /// <summary>
        /// ラベルコントロールの作成、入力用パネルへの追加を行う。
        /// </summary>
        /// <param name="labelText">ラベルのテキスト</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">表示位置</param>
        /// <param name="panel">入力用パネル</param>
        /// <returns>追加した入力要素のY軸座標</returns>
        private int AddLabelInputForms(string labelText, int maxWidth, Point location, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            // This label initializer takes no anchor argument, unlike the one in the number form.
            InitializeLabelControlProperty init = new InitializeLabelControlProperty(labelText, maxWidth, location);

            int ret = AddControl2Panel(new Label(), panel, init);

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }

        /// <summary>
        /// テキストボックスコントロールの作成、入力用パネルへの追加を行う。
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">表示位置</param>
        /// <param name="panel">入力用パネル</param>
        /// <param name="tag">入力項目の種別</param>
        /// <returns>追加した入力要素のY軸座標</returns>
        private int AddTextBoxInputForms(int maxWidth, Point location, Panel panel, string tag)
        {
            SPWriteLog.Instance.Debug("Start");
            // The tag tells the two text boxes apart; each call creates a fresh TextBox, so
            // neither box is kept as a field here.
            InitializeTypeURLInput init = new InitializeTypeURLInput(maxWidth, location, DocLibFieldInfo, tag);

            int ret = AddControl2Panel(new TextBox(), panel, init);

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }

        #region AbstractCreateFieldInputForm メンバ
        /// <summary>
        /// 入力用のコントロールをセットアップする。
        /// </summary>
        /// <param name="maxWidth">入力用コントロールに設定する横幅</param>
        /// <param name="inputcontrol_panel">入力エリア用コントロール</param>
        /// <returns>入力エリア用コントロールに追加した要素の中で、もっとも下に表示する要素のY座標</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel)
        {
            SPWriteLog.Instance.Debug("Start");

            //インストラクション「Input a web address:」の表示
            int inputControlY = AddLabelInputForms(Localizer.Instance.Loc("Input a web address:"), maxWidth, new Point(0, 3), inputcontrol_panel);
            //ウェブ（http://）のテキストボックスの表示
            inputControlY = AddTextBoxInputForms(maxWidth, new Point(0, inputControlY), inputcontrol_panel, "URL");

            //インストラクション「Input a description:」の表示
            inputControlY = AddLabelInputForms(Localizer.Instance.Loc("Input a description:"), maxWidth, new Point(0, inputControlY + 6), inputcontrol_panel);
            //説明（省略可）のテキストボックスの表示
            inputControlY = AddTextBoxInputForms(maxWidth, new Point(0, inputControlY), inputcontrol_panel, "Description");

            // The value logged and returned is the Y from the description text box, the lowest
            // control.
            SPWriteLog.Instance.Trace("ret:" + inputControlY);
            SPWriteLog.Instance.Debug("End");
            return inputControlY;
        }
        #endregion
    }
}

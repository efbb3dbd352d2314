/*
 * Builds the input area of a number field. It always adds a text box at the top-left. When the
 * field's Percentage value is exactly the string "TRUE", it also adds a "%" label at the right end
 * and shortens the text box to make room. AddInputControls casts DocLibFieldInfo to
 * TypeNumberInfo, adds the text box, then measures "%" and adds the label. Both controls go
 * through the inherited AddControl2Panel, and the larger of the two returned Y values is reported.
 * NumberTextBox is created in the constructor so the percent step can resize the same instance
 * after it has been added.
 */
using System;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using SPField = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using System.Drawing;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// 数値型のフィールド
    /// </summary>
    internal class CreateTypeNumberInputForm
        : AbstractCreateFieldInputForm
    {
        #region 入力用コントロール
        /// <summary>数値テキストボックス</summary>
        private TextBox NumberTextBox { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeNumberInputForm(SPField.FieldInformation fieldInfo)
            : base(fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            //入力用コントロールの作成
            NumberTextBox = new TextBox();
            SPWriteLog.Instance.Debug("End");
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
            // The label gets an explicit top-and-right anchor, unlike the URL form's labels, which
            // use the initializer without an anchor argument.
            InitializeLabelControlProperty init = new InitializeLabelControlProperty(AnchorStyles.Top | AnchorStyles.Right, labelText, maxWidth, location);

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
        /// <returns>追加した入力要素のY軸座標</returns>
        private int AddTextBoxInputForms(int maxWidth, Point location, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            InitializeTypeNumberInput init = new InitializeTypeNumberInput(maxWidth, location, DocLibFieldInfo);

            // The text box kept in NumberTextBox is the one added here, which lets
            // AddInputControls shorten it afterwards.
            int ret = AddControl2Panel(NumberTextBox, panel, init);

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }

        /// <summary>
        /// 文字列の横幅を取得する。
        /// </summary>
        /// <param name="labelText">文字列</param>
        /// <returns>横幅</returns>
        private int GetLabelWidthSize(string labelText)
        {
            SPWriteLog.Instance.Debug("Start");
            // A temporary Label supplies the default font and a Graphics object for measuring.
            // Both are disposed right after the measurement.
            Label write_label = new Label();
            Graphics g = write_label.CreateGraphics();
            System.Drawing.SizeF sz = g.MeasureString(labelText, write_label.Font);
            g.Dispose();
            write_label.Dispose();

            // Rounding up keeps the reserved space at least as wide as the text; for example, 11.2
            // becomes 12.
            int ret = (int)(Math.Ceiling(sz.Width));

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
            // The cast throws InvalidCastException when the field information is not a
            // TypeNumberInfo, before any control is added.
            SPField.TypeNumberInfo typeInfo = (SPField.TypeNumberInfo)DocLibFieldInfo;
            
            //テキストボックスコントロールの初期化を行う
            int inputControlY = AddTextBoxInputForms(maxWidth, new Point(0, 0), inputcontrol_panel);

            //Percentageの場合
            if (typeInfo.Percentage == "TRUE")
            {
                //ラベルコントロールの初期化を行う
                int percentLabelWidth = GetLabelWidthSize("%");

                // Runs only when Percentage is exactly "TRUE" (the comparison is case-sensitive).
                // Six pixels are added to the measured width; for example, "%" measured at 12
                // reserves 18.
                percentLabelWidth = percentLabelWidth + 6;
                // The shrink uses the width the initializer gave the text box during
                // AddControl2Panel, so it must run after the text box has been added. For example,
                // 300 becomes 282.
                NumberTextBox.Size = new Size(NumberTextBox.Width - percentLabelWidth, NumberTextBox.Height);

                // With maxWidth 300 and 18 reserved, the label's x is 300 - 18 + 3 = 285. That
                // leaves 3 pixels after the text box, which ends at 282. The y of 3 lowers the
                // label slightly against the text box.
                int inputControlY1 = AddLabelInputForms("%", maxWidth, new Point(maxWidth - (percentLabelWidth) + 3, 3), inputcontrol_panel);
                // The bottom of the area is whichever control reaches lower.
                inputControlY = (inputControlY > inputControlY1) ? inputControlY : inputControlY1;
            }

            SPWriteLog.Instance.Trace("ret:" + inputControlY);
            SPWriteLog.Instance.Debug("End");
            return inputControlY;
        }
        #endregion
    }
}

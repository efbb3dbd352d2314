/*
 * Sets up labels whose height fits their wrapped text. The plain label class applies the base
 * settings, assigns the stored text, then sizes the control to its current width and the measured
 * text height plus 3 pixels. The field title subclass builds on that result: for a required field
 * it turns the text red, adds a "* " prefix and measures again. It also records the required and
 * unique-value flags in the control's Tag.
 */
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using System;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{

    /// <summary>
    /// Initialize Label controll class
    /// </summary>
    /// <remarks>
    /// </remarks>
	internal class InitializeLabelControlProperty : AbstractInitializeDefaultControlProperty
	{

        private string Text { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeLabelControlProperty(string text, int maxWidth, Point location)
            : base(maxWidth, location)
        {
            SPWriteLog.Instance.Debug("Start");

            Text = text;

            SPWriteLog.Instance.Debug("End");
        }

        public InitializeLabelControlProperty(AnchorStyles anchorStyle, string text, int maxWidth, Point location)
            : base(maxWidth, location)
        {
            SPWriteLog.Instance.Debug("Start");

            Text = text;
            AnchorStyle = anchorStyle;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Label控件行高
        /// </summary>
        /// <remarks>
        /// </remarks>
        protected int GetLabelPreferredHeight(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            // Measures ctrl.Text in the control's font, wrapping at the control's current width,
            // so the result covers all wrapped lines. The float height is rounded up, so 15.2
            // becomes 16.
            Graphics gs = ctrl.CreateGraphics();
            SizeF s = gs.MeasureString(ctrl.Text, ctrl.Font, ctrl.Width);
            gs.Dispose();

            int result = (int)Math.Ceiling(s.Height);
            SPWriteLog.Instance.Trace("ret:" + result);

            SPWriteLog.Instance.Debug("End");

            return result;
        }


        /// <summary>
        /// Initialize
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");
            
            base.ControlPropertyInitialize(ctrl);

            ctrl.Text = Text;

            // Measuring comes after the base call and after the text is assigned, so it uses the
            // final text and width. A measured 15.2 gives a label 16 + 3 = 19 pixels tall.
            ctrl.Size = new Size(ctrl.Width, GetLabelPreferredHeight(ctrl) + 3);

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }
    /// <summary>
    /// Fieldタイトル Label控件属性函数初始化
    /// </summary>
    /// <remarks>
    /// </remarks>
    internal class InitializeFieldTitleLabelControlProperty : InitializeLabelControlProperty
    {

        private bool Required { get; set; }
        private bool EnforceUniqueValues { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// </remarks>
        public InitializeFieldTitleLabelControlProperty(string text, bool isRequired, bool isEnforceUnique, int maxWidth, Point location) : base(text, maxWidth, location)
        {
            SPWriteLog.Instance.Debug("Start");

            Required = isRequired;
            EnforceUniqueValues = isEnforceUnique;
            // Title labels are always anchored to the top left, whatever the base constructor
            // chose.
            AnchorStyle = AnchorStyles.Top | AnchorStyles.Left;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");
            
            base.ControlPropertyInitialize(ctrl);

            //必須チェック有りの場合
            if (Required)
            {
                //文字色を赤色にする
                ctrl.ForeColor = Color.Red;

                //表示テキストに先頭に"*"文字を設定する
                ctrl.Text = "* " + ctrl.Text;

                //再度Label制御サイズを再調整する
                ctrl.Size = new Size(ctrl.Width, GetLabelPreferredHeight(ctrl) + 3);
                // The "* " prefix can add a wrapped line, which is why the height was measured
                // again above. The enforce-unique branch below reads this Tag value.
                ctrl.Tag = "Required";
            }

            //Unique設定がしている場合
            if (EnforceUniqueValues)
            {
                //既にRequiredの設定があるかを確認
                if ((ctrl.Tag != null) && (((string)ctrl.Tag).Contains("Required")))
                {
                    // With both flags set, the Tag ends up as "Required & EnforceUniqueValues".
                    ctrl.Tag += " & EnforceUniqueValues";
                }
                else
                {
                    // With only the unique flag set, the Tag becomes "EnforceUniqueValues". A Tag
                    // that is null or lacks "Required" is replaced.
                    ctrl.Tag = "EnforceUniqueValues";
                }
            }

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }

}

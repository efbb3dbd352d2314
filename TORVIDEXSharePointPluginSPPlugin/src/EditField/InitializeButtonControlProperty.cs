/*
 * Configures a button for an edit field. The base step applies the width, location and anchor
 * first. Then the button gets the field name as its Name, the given caption and a top-right
 * anchor. AutoSize with GrowAndShrink is turned on last, which lets the button size itself to its
 * caption instead of keeping the width given by maxWidth.
 */
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using SPField = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// ボタンコントロールに関する初期化処理を担うクラス
    /// </summary>
    class InitializeButtonControlProperty
        :AbstractInitializeDefaultControlProperty
    {
        #region プロパティ
        /// <summary>ボタンに表示するテキスト</summary>
        private string Text { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text">ボタンに表示するテキスト</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        public InitializeButtonControlProperty(string text, int maxWidth, Point location, SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // The caption is kept until ControlPropertyInitialize applies it to the control.
            Text = text;
            SPWriteLog.Instance.Debug("End");
        }

        #region AbstractCreateControlProperty メンバ
        /// <summary>
        /// 引数で指定されたコントロールに、本クラスが保持するプロパティへの初期値設定を行う。
        /// </summary>
        /// <param name="ctrl">対象のコントロール</param>
        /// <returns>初期化を行ったコントロール</returns>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");
            base.ControlPropertyInitialize(ctrl);
            // The field name becomes the control's Name; the cast requires DocLibFieldInfo to be a
            // FieldNameValue.
            ctrl.Name = ((SPField.FieldNameValue)DocLibFieldInfo).FieldName;
            ctrl.Text = Text;
            // This overwrites the top-left-right anchor set by the base, so the button stays at
            // the right edge and is not stretched. The cast to Button below throws for any other
            // control type.
            ctrl.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            ((Button)ctrl).AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ((Button)ctrl).AutoSize = true;
            SPWriteLog.Instance.Debug("End");
            return ctrl;
        }
        #endregion
    }
}

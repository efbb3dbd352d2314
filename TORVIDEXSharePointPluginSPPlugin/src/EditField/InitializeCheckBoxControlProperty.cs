/*
 * Configures a check box for a choice field. The overload without a width goes through the base
 * constructor that stores -1, so the check box keeps its own width. The overload with a width lets
 * the base stretch it to that width. ControlPropertyInitialize applies the base layout first. It
 * then names the control after the field, sets the caption and enables AutoEllipsis.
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
    /// チェックボックスコントロールに関する初期化処理を担うクラス
    /// </summary>
    class InitializeCheckBoxControlProperty
        : AbstractInitializeDefaultControlProperty
    {
        #region プロパティ
        /// <summary>チェックボックスに表示するテキスト</summary>
        private string Text { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text">チェックボックスに表示するテキスト</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        public InitializeCheckBoxControlProperty(string text, Point location, SPField.FieldInformation fieldInfo)
            :base(location, fieldInfo)
        {
            // Without a width the base stores -1, and ControlPropertyInitialize then does not
            // resize the check box.
            SPWriteLog.Instance.Debug("Start");
            Text = text;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="text">チェックボックスに表示するテキスト</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        public InitializeCheckBoxControlProperty(string text, int maxWidth, Point location, SPField.FieldInformation fieldInfo)
            : base(maxWidth, location, fieldInfo)
        {
            // With a positive width, the base ControlPropertyInitialize sets the check box to that
            // width and keeps its height.
            SPWriteLog.Instance.Debug("Start");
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
            // The name comes from the field, so every check box built for the same field gets the
            // same Name. The cast requires DocLibFieldInfo to be a FieldNameValue.
            ctrl.Name = ((SPField.FieldNameValue)DocLibFieldInfo).FieldName;
            // The CheckBox cast below throws for any other control type. AutoEllipsis shortens a
            // caption that is wider than the check box and ends it with "...".
            ctrl.Text = Text;
            ((CheckBox)ctrl).AutoEllipsis = true;
            SPWriteLog.Instance.Debug("End");
            return ctrl;
        }
        #endregion
    }
}

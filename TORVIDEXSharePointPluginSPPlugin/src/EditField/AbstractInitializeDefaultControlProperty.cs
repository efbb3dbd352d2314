/*
 * Holds layout settings for one WinForms control (an optional width, a location, an anchor and the
 * field information) and applies them to a control passed in. All three constructors store their
 * values through SetClassProperty, which fixes the anchor to top, left and right.
 * ControlPropertyInitialize resizes the control only when MaxWidth is positive. It always applies
 * the anchor and the location. Subclasses override ControlPropertyInitialize, call this base
 * version first, and then set or overwrite their own properties on the same control.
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
    /// コントロール共通の初期化処理を担う抽象クラス
    /// </summary>
    abstract class AbstractInitializeDefaultControlProperty
        :InterfaceInitializeControlProperty
    {
        #region プロパティ
        /// <summary>コントロールの最大幅</summary>
        protected int MaxWidth { get; set; }
        /// <summary>コントロールに設定するアンカースタイル</summary>
        protected AnchorStyles AnchorStyle { get; set; }
        /// <summary>コントロールに設定する表示位置</summary>
        protected Point Location { get; set; }
        /// <summary>リスト列定義取得で取得されるフィールド項目</summary>
        protected SPField.FieldInformation DocLibFieldInfo { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        public AbstractInitializeDefaultControlProperty(int maxWidth, Point location, SPField.FieldInformation fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            SetClassProperty(maxWidth, location, fieldInfo);
            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        public AbstractInitializeDefaultControlProperty(Point location, SPField.FieldInformation fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // -1 marks "no width": ControlPropertyInitialize resizes only when MaxWidth is above
            // 0, so controls built through this overload keep their own width.
            SetClassProperty(-1, location, fieldInfo);
            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        public AbstractInitializeDefaultControlProperty(int maxWidth, Point location)
        {
            SPWriteLog.Instance.Debug("Start");
            // DocLibFieldInfo is null on this path, so this overload suits only initializers that
            // never read the field information.
            SetClassProperty(maxWidth, location, null);
            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// プロパティへの設定を行う。
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド情報</param>
        private void SetClassProperty(int maxWidth, Point location, SPField.FieldInformation fieldInfo)
        {
            MaxWidth = maxWidth;
            Location = location;
            DocLibFieldInfo = fieldInfo;
            // Every constructor sets the same anchor, so a control stretches with its parent's
            // width. Subclasses that need another anchor assign it after calling the base
            // ControlPropertyInitialize, as the button initializer does.
            AnchorStyle = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        }

        #region InterfaceInitializeControlProperty メンバ
        /// <summary>
        /// 引数で指定されたコントロール共通で使用するプロパティへの初期値設定を行う。
        /// </summary>
        /// <param name="ctrl">対象のコントロール</param>
        /// <returns>初期化を行ったコントロール</returns>
        public virtual Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");
            //maxWideが 0 以下ならば初期値を設定しない
            if (MaxWidth > 0)
            {
                // Only the width is replaced and the current height is kept; for example, a 100x20
                // control with MaxWidth 300 becomes 300x20.
                ctrl.Size = new Size(MaxWidth, ctrl.Size.Height);
            }
            // The anchor and location are applied whether or not the width was changed, so a
            // location of (0, 0) still moves the control to the top-left of its parent.
            ctrl.Anchor = AnchorStyle;
            ctrl.Location = Location;

            SPWriteLog.Instance.Debug("End");
            return ctrl;
        }
        #endregion
    }
}

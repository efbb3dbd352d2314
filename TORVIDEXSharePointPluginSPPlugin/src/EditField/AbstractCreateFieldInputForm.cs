/*
 * Lays out one field's input area inside a host panel. CreateFieldInputForm stores the font and
 * adds an inner panel at the given start point, spanning the host's usable width. It then lets the
 * subclass fill that panel through AddInputControls and resizes the panel to the height that
 * method returns. AddControl2Panel is the shared step for every control: it applies the stored
 * font, lets an initializer object set the control up, adds it and returns its bottom edge. The
 * font is stored only by CreateFieldInputForm, so a control added outside that call gets whatever
 * Font holds at the time.
 */
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// 各フィールド入力用フォーム作成クラスの抽象クラス
    /// </summary>
    internal abstract class AbstractCreateFieldInputForm {

        /// <summary>
        /// handling current document library field info
        /// </summary>
        public FieldInformation DocLibFieldInfo { get; private set; }

        /// <summary>
        /// フォントを返却する
        /// </summary>
        private Font Font { get; set; }


        /// <summary>
        /// 各フィールド入力用フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">this field information</param>
        public AbstractCreateFieldInputForm(FieldInformation fieldInfo) {
            SPWriteLog.Instance.Debug("Start");

            DocLibFieldInfo = fieldInfo;

            SPWriteLog.Instance.Debug("End");
            return;
        }


        /// <summary>
        /// パネルに指定したコントロールを追加する
        /// </summary>
        /// <param name="control">追加するコントロール</param>
        /// <param name="panel">追加先のパネル</param>
        /// <param name="init">コントロールプロパティ簡易設定IF</param>
        /// <returns>コントロールの下端の有効座標</returns>
        protected int AddControl2Panel(Control control, Control panel, InterfaceInitializeControlProperty init) {
            SPWriteLog.Instance.Debug("Start");

            // The font is applied before the initializer runs, so the initializer works with it
            // and can still replace it.
            control.Font = Font;
            // The control the initializer returns is the one added to the panel and measured
            // below.
            control = init.ControlPropertyInitialize(control);
            panel.Controls.Add(control);

            // Bottom edge in the parent's coordinates; for example, Y 10 and height 20 give 30.
            int ret = control.Location.Y + control.Size.Height;

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 各フィールド入力用フォーム作成
        /// </summary>
        /// <param name="font">フォント情報</param>
        /// <param name="start_position_x">描画開始位置X座標</param>
        /// <param name="start_position_y">描画開始位置Y座標</param>
        /// <param name="fieldeditform_panel">各フィールド入力用フォームを描画するコンテナ</param>
        /// <returns>作成した各フィールド入力用フォームパネルの下端有効値</returns>
        public int CreateFieldInputForm(Font font, int start_position_x, int start_position_y, Panel fieldeditform_panel) {
            SPWriteLog.Instance.Debug("Start");

            Font = font;

            Point position = new Point(start_position_x, start_position_y);
            // For example, a host width of 400, right padding of 5 and start x of 10 give a width
            // of 385.
            int width = fieldeditform_panel.Width - fieldeditform_panel.Padding.Right - start_position_x;

            var panelPropertyInit = new InitializePanelControlProperty(width, position, DocLibFieldInfo);
            var a_panel = new Panel();
            // The bottom edge returned here is ignored, because the panel's real height is only
            // known once its children exist.
            AddControl2Panel(a_panel, fieldeditform_panel, panelPropertyInit);

            int panelHeight = AddInputControls(width, a_panel);
            // The width set by the initializer is kept; only the height is replaced by the
            // subclass's result.
            a_panel.Size = new Size(a_panel.Width, panelHeight);

            // For example, a panel at Y 40 with height 25 returns 65, the point just below this
            // field in host coordinates.
            int ret = a_panel.Location.Y + a_panel.Size.Height;
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 各フィールド入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">描画最大幅</param>
        /// <param name="inputcontrol_panel">パネル</param>
        /// <returns>パネルにコントロールを追加した後のパネルの縦幅</returns>
        protected abstract int AddInputControls(int maxWidth, Panel inputcontrol_panel);
    }
}

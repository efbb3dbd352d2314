/*
 * Defines a fixed-size dialog with a message label, a marquee-style progress bar and a Cancel
 * button, each exposed through a property with a private setter so other code can set texts and
 * hook the button without replacing the controls.
 */
using System.Windows.Forms;
using TORVIDEX.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    /// <summary>
    /// 進捗状況を表示するフォーム（ProgressDialog が自身のスレッドで表示する）
    /// </summary>
    public class ProgressBarForm : TorvidexBaseForm
    {
        /// <summary> キャンセルボタン </summary>
        public Button ButtonCancel { get; private set; }

        /// <summary> 進捗メッセージのラベル </summary>
        public Label LabelProgressBar { get; private set; }

        /// <summary> プログレスバー </summary>
        public ProgressBar ProgressBar { get; private set; }

        /// <summary> 作業領域の幅（オーナーがないときは右下に表示する） </summary>
        public int ScreenWidth
        {
            // Read anew on each access, from the primary screen only; the working area leaves out
            // the taskbar.
            get { return Screen.PrimaryScreen.WorkingArea.Width; }
        }

        /// <summary> 作業領域の高さ </summary>
        public int ScreenHeight
        {
            get { return Screen.PrimaryScreen.WorkingArea.Height; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressBarForm()
        {
            InitializeComponent();
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelProgressBar = new System.Windows.Forms.Label();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LabelProgressBar
            // 
            this.LabelProgressBar.AutoEllipsis = true;
            this.LabelProgressBar.Location = new System.Drawing.Point(12, 9);
            this.LabelProgressBar.Name = "LabelProgressBar";
            this.LabelProgressBar.Size = new System.Drawing.Size(336, 18);
            this.LabelProgressBar.TabIndex = 0;
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(12, 30);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(336, 20);
            this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.ProgressBar.TabIndex = 1;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Location = new System.Drawing.Point(273, 60);
            this.ButtonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 2;
            this.ButtonCancel.Text = "キャンセル";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(360, 93);
            this.Controls.Add(this.LabelProgressBar);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "進捗状況";
            this.ResumeLayout(false);
        }

        #endregion
    }
}

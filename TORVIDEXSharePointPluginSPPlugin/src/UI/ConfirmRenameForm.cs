/*
 * Shows a modal rename dialog where the user edits only the base name of a file, while the
 * extension stays fixed in a label. Construction builds the designer controls, stores the starting
 * name and an optional list of names already present, and hooks up the OK click and Load handlers.
 * Load then fills in the localized texts and splits the name between the text box and the label.
 * On OK the typed name is checked for emptiness, joined with the original extension, tested
 * against the forbidden-character and dot rules, then compared with the list. Each failure shows
 * an error box and leaves the dialog open.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    /// <summary>
    /// Rename dialog. The caller reads FileName after ShowDialog; it only changes when OK passes
    /// every check.
    /// </summary>
    public class ConfirmRenameForm : TorvidexBaseForm
    {
        /// <summary>
        /// Never null after construction: a null list from the caller is replaced by an empty one,
        /// so the duplicate loop simply finds no match.
        /// </summary>
        private List<string> _FilepathListInSelectFolder;

        /// <summary>
        /// 選択フォルダ内のファイル名リスト
        /// </summary>
        private List<string> FilepathListInSelectFolder
        {
            get
            {
                return _FilepathListInSelectFolder;
            }
            set
            {
                _FilepathListInSelectFolder = value;
            }
        }

        /// <summary>
        /// 閉じるボタンを非表示
        /// </summary>
        /// <remarks>
        /// TorvidexBaseForm.CreateParamsをオーバーライド
        /// </remarks>
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x200 is the Win32 CS_NOCLOSE class style. It disables the close button, so the
                // dialog closes only through OK or Cancel.
                cp.ClassStyle |= 0x200;
                return cp;
            }
        }

        private string _FileName;
        /// <summary>
        /// Holds the starting name until OK passes every check, then the typed base name plus the
        /// original extension. For example, starting with "report.docx" and typing "summary" yields
        /// "summary.docx". The extension cannot be edited because it is shown only in a label.
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }

            private set
            {
                _FileName = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="filenameList">ファイル名リスト</param>
        public ConfirmRenameForm(string filename, List<string> filenameList)
        {
            SPWriteLog.Instance.Debug("Start");
            // Builds the designer controls before the OK handler is attached, since button_OK does
            // not exist until then.
            InitializeComponent(filename, filenameList);
            SetR2LOrL2R(Localizer.localeID);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public ConfirmRenameForm(string filename)
        {
            // Passes no list, so a dialog built this way rejects bad characters but never reports
            // a duplicate name.
            SPWriteLog.Instance.Debug("Start");
            InitializeComponent(filename, null);
            SetR2LOrL2R(Localizer.localeID);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 画面初期化
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="filenameList">ファイル名リスト</param>
        private void InitializeComponent(string filename, List<string> filenameList)
        {
            SPWriteLog.Instance.Debug("Start");
            InitializeComponent();

            this.FileName = filename;

            FilepathListInSelectFolder = filenameList == null ? new List<string>() : filenameList;

            button_OK.Click += new EventHandler(Event_ButtonOK_Click);
            this.Load += new EventHandler(this.Event_ConfirmRenameForm_Load);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 画面のコントロール文字列を文言変換
        /// </summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");

            // 言語ファイルからタイトル文言取得
            this.Text = Localizer.Instance.Loc("File name input");

            // 言語ファイルからコントロール文言取得
            labelComment.Text = string.Format(Localizer.Instance.Loc("&Change file name and click [{0}] button:"), Localizer.Instance.Loc("OK"));
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            // Splitting at the last dot: "a.b.txt" shows "a.b" in the box and ".txt" in the label.
            textBox_FileName.Text = Path.GetFileNameWithoutExtension(FileName);
            // This label is for display only. The OK handler takes the extension again from
            // FileName, not from this label.
            label_Ext.Text = Path.GetExtension(FileName);

            // 言語情報に応じてフォント設定
            this.Font = new Font(Localizer.FontStyle, Localizer.FontSize);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Formロードイベント
        /// </summary>
        private void Event_ConfirmRenameForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // Texts are set on Load rather than in the constructor. FileName is already assigned
            // by then.
            InitializeControlsText();

            Application.EnableVisualStyles();

            BringToFrontAndActivate.Execute(this);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 対応していないファイル名判定
        /// </summary>
        private bool IsNotSupportFileName(string filename)
        {
            SPWriteLog.Instance.Debug("Start");

            // ファイル名に、( ~ " # % & * : < > ? / \ { | } .. ) のどれかが含まれている場合はエラー
            string pattern = @"^\.|\.$|\.\.|[~""#%&*:<>?/\\{|}]";

            // The pattern rejects a leading dot, a trailing dot, two dots in a row, or any listed
            // symbol. The check runs on the name with its extension attached, so typing "a." with
            // extension ".txt" gives "a..txt" and fails on "..". If the original name has no
            // extension, Path.GetExtension returns "", so "a." fails on the trailing dot instead.
            Regex r = new Regex(pattern);
            if (r.IsMatch(filename))
            {
                return true;
            }

            // ファイル名にタブを含んでいる場合はエラー
            if (filename.Contains("\t"))
            {
                // Tabs are not in the regex character class, so they are checked separately here.
                return true;
            }

            SPWriteLog.Instance.Debug("End");
            return false;
        }

        /// <summary>
        /// OKボタン押下イベント
        /// </summary>
        /// <remarks>
        /// エラー時はイベント処理を抜ける
        /// </remarks>
        void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // TrimStart(null) removes only leading white space. Trailing spaces stay in the name,
            // and a name of only spaces counts as empty.
            var filename = textBox_FileName.Text.TrimStart(null);
            // The first test covers a truly empty box. The second catches a box holding only
            // spaces, which trimming reduces to length 0.
            if (string.IsNullOrEmpty(textBox_FileName.Text) || filename.Length == 0)
            {
                // ファイル名未入力時にエラー
                TorvidexMessageBox.Show(
                  Localizer.Instance.Loc("File name has not been entered. Please enter.")
                  , Localizer.Instance.Loc("Error")
                  , MessageBoxButtons.OK
                  , MessageBoxIcon.Error
                  , Localizer.localeID);
                // Returning without setting DialogResult keeps the modal dialog open with the
                // user's text, because button_OK has no DialogResult of its own.
                return;
            }

            // 拡張子付きファイル名作成
            filename = filename + Path.GetExtension(FileName);
            // ファイル名のチェック
            if (IsNotSupportFileName(filename))
            {
                // The message always lists the whole forbidden set; it does not say which
                // character actually matched.
                string invalidChars = "( ~ \" # % & * : < > ? / \\ { | } .. )";
                TorvidexMessageBox.Show(
                  string.Format(Localizer.Instance.Loc("The character string in the file name includes invalid characters {0}"), invalidChars)
                  , Localizer.Instance.Loc("Error")
                  , MessageBoxButtons.OK
                  , MessageBoxIcon.Error
                  , Localizer.localeID);
                return;
            }
            // ファイル名重複確認
            foreach (var filepath in FilepathListInSelectFolder)
            {
                // The comparison is exact and case-sensitive, so "A.txt" does not match "a.txt".
                // Entries must be bare names with their extension, not paths.
                if (filename == filepath)
                {
                    // ファイル名重複時にエラー
                    TorvidexMessageBox.Show(
                      string.Format(Localizer.Instance.Loc("File name: [{0}] already exists in storage location."), filename)
                      , Localizer.Instance.Loc("Error")
                      , MessageBoxButtons.OK
                      , MessageBoxIcon.Error
                      , Localizer.localeID);
                    return;
                }
            }

            // FileName is only overwritten here. Cancel closes through button_Cancel's
            // DialogResult without running this handler, so the original name stays.
            FileName = filename;
            // Setting DialogResult to OK is what makes ShowDialog return OK, so the caller knows
            // FileName now holds the accepted name.
            this.DialogResult = DialogResult.OK;
            this.Close();
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not when called from a
            // finalizer, as the disposing flag distinguishes.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmRenameForm));
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
            this.textBox_FileName = new System.Windows.Forms.TextBox();
            this.label_Ext = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            this.button_OK.AutoSize = true;
            this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_OK.Location = new System.Drawing.Point(3, 3);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(84, 3);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel_Buttons
            // 
            this.tableLayoutPanel_Buttons.AutoSize = true;
            this.tableLayoutPanel_Buttons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Buttons.ColumnCount = 2;
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_OK, 0, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Cancel, 1, 0);
            this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(189, 67);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 1;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(162, 29);
            this.tableLayoutPanel_Buttons.TabIndex = 3;
            // 
            // textBox_FileName
            // 
            this.textBox_FileName.Location = new System.Drawing.Point(14, 42);
            this.textBox_FileName.Name = "textBox_FileName";
            this.textBox_FileName.Size = new System.Drawing.Size(288, 19);
            this.textBox_FileName.TabIndex = 1;
            // 
            // label_Ext
            // 
            this.label_Ext.AutoSize = true;
            this.label_Ext.Location = new System.Drawing.Point(308, 45);
            this.label_Ext.Name = "label_Ext";
            this.label_Ext.Size = new System.Drawing.Size(43, 12);
            this.label_Ext.TabIndex = 2;
            this.label_Ext.Text = ".拡張子";
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Location = new System.Drawing.Point(12, 18);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(232, 12);
            this.labelComment.TabIndex = 0;
            this.labelComment.Text = "ファイル名を変更し、OKボタンを押してください(&F):";
            // 
            // ConfirmRenameForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(368, 115);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel_Buttons);
            this.Controls.Add(this.textBox_FileName);
            this.Controls.Add(this.label_Ext);
            this.Controls.Add(this.labelComment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmRenameForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ファイル名入力";
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.tableLayoutPanel_Buttons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Buttons;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        /// <summary>
        /// Holds only the base name. Load fills it from FileName, and the OK handler reads it back.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_FileName;
        private System.Windows.Forms.Label label_Ext;
        private System.Windows.Forms.Label labelComment;
    }
}

/*
 * A modal settings dialog edits one GoogleDocUser: the account, the password, the upload folder
 * (its name and id) and the add-star flag. The caller assigns GoogleDocUser before showing the
 * form. Load copies its values into the controls, and FormClosing copies them back only when the
 * dialog ends with OK. The Browse button builds a temporary user from the current entries and runs
 * SendToGoogleDocsForm to fetch folders and files, then runs SelectSendCollectionForm to pick one.
 * The constructor applies the localized font, control texts and description, and the Help button
 * stays visible only when a help file is found.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using System.ServiceModel.Syndication;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// スキャンアプリケーションのトレイアイコン上で右クリックメニューから
    /// 「ユーザ設定」を選択して表示する設定フォーム
    /// </summary>
    public class UserSettingsForm : Form
    {
        /// <summary> 必要なデザイナ変数 </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_Account;
        private System.Windows.Forms.Label label_Password;
        private System.Windows.Forms.TextBox textBox_Account;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Label label_UploadTo;
        /// <summary>
        /// The destination box is read-only and skipped by Tab, so only button_Search_Click changes
        /// it, and it changes textBox_Sendto_Id at the same time.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_SendTo;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.CheckBox checkBox_AddStar;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.GroupBox groupBox_GoogleAccount;
        private System.Windows.Forms.GroupBox groupBox_UploadSettings;
        private System.Windows.Forms.TableLayoutPanel GoogleAccount_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel SendSettings_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel Button_tableLayoutPanel;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button button_Help;
        /// <summary> ヘルプ </summary>
        private Scan2GoogleHelp googleHelp;

        /// <summary> 設定値 </summary>
        protected GoogleDocUser _User = new GoogleDocUser();
        /// <summary> フォームの上部に表示する説明メッセージ </summary>
        protected String _CustomDescriptionMessage = String.Empty;
        /// <summary>
        /// フォームで選択通知する保存先フォルダ名
        /// SendToGoogleDocsForm.Operation = SendToGoogleDocsForm.GDocOperation.RetrieveFoldersAndFiles
        /// で表示したフォルダリストで選択したフォルダ名
        /// </summary>
        protected String textBox_Sendto_Id = String.Empty;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップする
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // The designer code here never assigns components, so it stays null and this branch is
            // skipped; the check keeps Dispose from dereferencing null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserSettingsForm));
            this.label_Account = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.textBox_Account = new System.Windows.Forms.TextBox();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.label_UploadTo = new System.Windows.Forms.Label();
            this.textBox_SendTo = new System.Windows.Forms.TextBox();
            this.button_Search = new System.Windows.Forms.Button();
            this.label_Description = new System.Windows.Forms.Label();
            this.checkBox_AddStar = new System.Windows.Forms.CheckBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.groupBox_GoogleAccount = new System.Windows.Forms.GroupBox();
            this.GoogleAccount_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox_UploadSettings = new System.Windows.Forms.GroupBox();
            this.SendSettings_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Button_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.button_Help = new System.Windows.Forms.Button();
            this.groupBox_GoogleAccount.SuspendLayout();
            this.GoogleAccount_tableLayoutPanel.SuspendLayout();
            this.groupBox_UploadSettings.SuspendLayout();
            this.SendSettings_tableLayoutPanel.SuspendLayout();
            this.Button_tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Account
            // 
            this.label_Account.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Account.AutoSize = true;
            this.label_Account.Location = new System.Drawing.Point(10, 6);
            this.label_Account.Name = "label_Account";
            this.label_Account.Size = new System.Drawing.Size(53, 12);
            this.label_Account.TabIndex = 3;
            this.label_Account.Text = "Account :";
            this.label_Account.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_Password
            // 
            this.label_Password.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Password.AutoSize = true;
            this.label_Password.Location = new System.Drawing.Point(3, 35);
            this.label_Password.Name = "label_Password";
            this.label_Password.Size = new System.Drawing.Size(60, 12);
            this.label_Password.TabIndex = 5;
            this.label_Password.Text = "Password :";
            this.label_Password.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_Account
            // 
            this.textBox_Account.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Account.Location = new System.Drawing.Point(69, 3);
            this.textBox_Account.MaxLength = 255;
            this.textBox_Account.Name = "textBox_Account";
            this.textBox_Account.Size = new System.Drawing.Size(368, 19);
            this.textBox_Account.TabIndex = 4;
            // 
            // textBox_Password
            // 
            this.textBox_Password.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Password.Location = new System.Drawing.Point(69, 31);
            this.textBox_Password.MaxLength = 255;
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.Size = new System.Drawing.Size(368, 19);
            this.textBox_Password.TabIndex = 6;
            this.textBox_Password.UseSystemPasswordChar = true;
            // 
            // label_UploadTo
            // 
            this.label_UploadTo.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_UploadTo.AutoSize = true;
            this.label_UploadTo.Location = new System.Drawing.Point(3, 14);
            this.label_UploadTo.Name = "label_UploadTo";
            this.label_UploadTo.Size = new System.Drawing.Size(60, 12);
            this.label_UploadTo.TabIndex = 9;
            this.label_UploadTo.Text = "Upload to :";
            this.label_UploadTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_SendTo
            // 
            this.textBox_SendTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_SendTo.Location = new System.Drawing.Point(69, 10);
            this.textBox_SendTo.Name = "textBox_SendTo";
            this.textBox_SendTo.ReadOnly = true;
            this.textBox_SendTo.Size = new System.Drawing.Size(289, 19);
            this.textBox_SendTo.TabIndex = 10;
            this.textBox_SendTo.TabStop = false;
            // 
            // button_Search
            // 
            this.button_Search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Search.AutoSize = true;
            this.button_Search.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Search.Location = new System.Drawing.Point(364, 7);
            this.button_Search.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(75, 25);
            this.button_Search.TabIndex = 11;
            this.button_Search.Text = "Search...";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click);
            // 
            // label_Description
            // 
            this.label_Description.AutoSize = true;
            this.label_Description.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.label_Description, 2);
            this.label_Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_Description.Location = new System.Drawing.Point(3, 3);
            this.label_Description.Margin = new System.Windows.Forms.Padding(3);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(454, 20);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "Set user account and password to login to google documets, and click ok.";
            this.label_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox_AddStar
            // 
            this.checkBox_AddStar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBox_AddStar.AutoSize = true;
            this.checkBox_AddStar.Location = new System.Drawing.Point(5, 68);
            this.checkBox_AddStar.Name = "checkBox_AddStar";
            this.checkBox_AddStar.Size = new System.Drawing.Size(68, 16);
            this.checkBox_AddStar.TabIndex = 12;
            this.checkBox_AddStar.Text = "Add star";
            this.checkBox_AddStar.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.AutoSize = true;
            this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_OK.Location = new System.Drawing.Point(3, 3);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 14;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // groupBox_GoogleAccount
            // 
            this.groupBox_GoogleAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox_GoogleAccount, 2);
            this.groupBox_GoogleAccount.Controls.Add(this.GoogleAccount_tableLayoutPanel);
            this.groupBox_GoogleAccount.Location = new System.Drawing.Point(3, 29);
            this.groupBox_GoogleAccount.Name = "groupBox_GoogleAccount";
            this.groupBox_GoogleAccount.Size = new System.Drawing.Size(454, 90);
            this.groupBox_GoogleAccount.TabIndex = 1;
            this.groupBox_GoogleAccount.TabStop = false;
            this.groupBox_GoogleAccount.Text = "Google Account";
            // 
            // GoogleAccount_tableLayoutPanel
            // 
            this.GoogleAccount_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GoogleAccount_tableLayoutPanel.ColumnCount = 2;
            this.GoogleAccount_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.GoogleAccount_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.GoogleAccount_tableLayoutPanel.Controls.Add(this.label_Password, 0, 1);
            this.GoogleAccount_tableLayoutPanel.Controls.Add(this.textBox_Password, 1, 1);
            this.GoogleAccount_tableLayoutPanel.Controls.Add(this.label_Account, 0, 0);
            this.GoogleAccount_tableLayoutPanel.Controls.Add(this.textBox_Account, 1, 0);
            this.GoogleAccount_tableLayoutPanel.Location = new System.Drawing.Point(6, 18);
            this.GoogleAccount_tableLayoutPanel.Name = "GoogleAccount_tableLayoutPanel";
            this.GoogleAccount_tableLayoutPanel.RowCount = 2;
            this.GoogleAccount_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.GoogleAccount_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.GoogleAccount_tableLayoutPanel.Size = new System.Drawing.Size(440, 57);
            this.GoogleAccount_tableLayoutPanel.TabIndex = 2;
            // 
            // groupBox_UploadSettings
            // 
            this.groupBox_UploadSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox_UploadSettings, 2);
            this.groupBox_UploadSettings.Controls.Add(this.SendSettings_tableLayoutPanel);
            this.groupBox_UploadSettings.Controls.Add(this.checkBox_AddStar);
            this.groupBox_UploadSettings.Location = new System.Drawing.Point(3, 125);
            this.groupBox_UploadSettings.Name = "groupBox_UploadSettings";
            this.groupBox_UploadSettings.Size = new System.Drawing.Size(454, 90);
            this.groupBox_UploadSettings.TabIndex = 7;
            this.groupBox_UploadSettings.TabStop = false;
            this.groupBox_UploadSettings.Text = "Upload Settings";
            // 
            // SendSettings_tableLayoutPanel
            // 
            this.SendSettings_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SendSettings_tableLayoutPanel.ColumnCount = 3;
            this.SendSettings_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.SendSettings_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.SendSettings_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.SendSettings_tableLayoutPanel.Controls.Add(this.label_UploadTo, 0, 0);
            this.SendSettings_tableLayoutPanel.Controls.Add(this.button_Search, 2, 0);
            this.SendSettings_tableLayoutPanel.Controls.Add(this.textBox_SendTo, 1, 0);
            this.SendSettings_tableLayoutPanel.Location = new System.Drawing.Point(6, 18);
            this.SendSettings_tableLayoutPanel.Name = "SendSettings_tableLayoutPanel";
            this.SendSettings_tableLayoutPanel.RowCount = 1;
            this.SendSettings_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.SendSettings_tableLayoutPanel.Size = new System.Drawing.Size(442, 40);
            this.SendSettings_tableLayoutPanel.TabIndex = 8;
            // 
            // Button_tableLayoutPanel
            // 
            this.Button_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button_tableLayoutPanel.AutoSize = true;
            this.Button_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Button_tableLayoutPanel.ColumnCount = 2;
            this.Button_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Button_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Button_tableLayoutPanel.Controls.Add(this.button_OK, 0, 0);
            this.Button_tableLayoutPanel.Controls.Add(this.button_Cancel, 1, 0);
            this.Button_tableLayoutPanel.Location = new System.Drawing.Point(295, 221);
            this.Button_tableLayoutPanel.Name = "Button_tableLayoutPanel";
            this.Button_tableLayoutPanel.RowCount = 1;
            this.Button_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.Button_tableLayoutPanel.Size = new System.Drawing.Size(162, 31);
            this.Button_tableLayoutPanel.TabIndex = 13;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(84, 3);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 25);
            this.button_Cancel.TabIndex = 15;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.button_Help, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label_Description, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox_UploadSettings, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox_GoogleAccount, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Button_tableLayoutPanel, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(460, 255);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // button_Help
            // 
            this.button_Help.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Help.AutoSize = true;
            this.button_Help.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Help.Location = new System.Drawing.Point(3, 224);
            this.button_Help.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Help.Name = "button_Help";
            this.button_Help.Size = new System.Drawing.Size(75, 25);
            this.button_Help.TabIndex = 13;
            this.button_Help.Text = "Help...";
            this.button_Help.UseVisualStyleBackColor = true;
            this.button_Help.Click += new System.EventHandler(this.button_Help_Click);
            // 
            // UserSettingsForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(464, 265);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(470, 290);
            this.Name = "UserSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UserSettingsForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.UserSettingsForm_Load);
            this.groupBox_GoogleAccount.ResumeLayout(false);
            this.GoogleAccount_tableLayoutPanel.ResumeLayout(false);
            this.GoogleAccount_tableLayoutPanel.PerformLayout();
            this.groupBox_UploadSettings.ResumeLayout(false);
            this.groupBox_UploadSettings.PerformLayout();
            this.SendSettings_tableLayoutPanel.ResumeLayout(false);
            this.SendSettings_tableLayoutPanel.PerformLayout();
            this.Button_tableLayoutPanel.ResumeLayout(false);
            this.Button_tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary> コンストラクタ </summary>
        public UserSettingsForm()
        {
            // The font is set before InitializeComponent so that the child controls, which set no
            // Font of their own, take the localized font from the form as their ambient font.
            TorvidexTrace.Instance.TraceLog("UserSettingsForm");

            // オブジェクトの多言語化対応を設定
            this.Font = new System.Drawing.Font(Localizer.Instance.FontStyle,
                                                                Localizer.Instance.FontSize);

            // Localized texts are assigned after InitializeComponent, because the designer code
            // would otherwise overwrite them with its fixed English strings.
            InitializeComponent();

            // ユーザ設定・画面オブジェクトの文字列パラメタを設定
            // アカウント設定
            groupBox_GoogleAccount.Text = Localizer.Instance.Loc("Account settings");
            // The & marks the access-key letter. It is part of the lookup key, so translations
            // must carry their own &.
            label_Account.Text = Localizer.Instance.Loc("&Account") + " :";
            label_Password.Text = Localizer.Instance.Loc("&Password") + " :";
            // 送信先
            groupBox_UploadSettings.Text = Localizer.Instance.Loc("Upload settings");
            label_UploadTo.Text = Localizer.Instance.Loc("&Upload destination") + " :";
            // This replaces the designer text "Search...", so the button shows the localized
            // Browse text.
            button_Search.Text = Localizer.Instance.Loc("&Browse") + "...";
            // オプション
            checkBox_AddStar.Text = Localizer.Instance.Loc("Add &star");

            // OK,Candelボタンのテキスト
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            // OK and Cancel get no access key. Enter and Esc still reach them through AcceptButton
            // and CancelButton, which InitializeComponent sets.
            button_OK.Text = Localizer.Instance.Loc("OK");
            // The ellipsis is appended outside the lookup, so translations need not include it.
            button_Help.Text = Localizer.Instance.Loc("&Help") + "...";

            // 画面タイトルを翻訳して表示
            this.Text = Localizer.Instance.Loc("Settings");

            // 説明メッセージを表示する
            ShowDescriptionMessage();
        }

        /// <summary>
        /// 設定フォームの上部に表示する説明メッセージを表示する
        /// </summary>
        public void ShowDescriptionMessage()
        {
            // For example, with CustomDescriptionMessage left empty the label shows the localized
            // default, and with "Check your password" it shows that text. A null message is not
            // equal to String.Empty, so it is taken as custom.
            String defaultMessage = Localizer.Instance.Loc("Enter the information necessary for sending data.");
            // A non-empty custom message replaces the localized default.
            if (CustomDescriptionMessage != String.Empty)
            {
                defaultMessage = CustomDescriptionMessage;
            }

            // This runs in the constructor and again in Load, so a message set after construction
            // but before the form is shown still appears.
            label_Description.Text = defaultMessage;
        }

        /// <summary>
        /// ユーザ設定値を取得/設定する
        /// </summary>
        public GoogleDocUser GoogleDocUser
        {
            // The getter returns the live instance that FormClosing updates, not a snapshot.
            get { return _User; }
            // FormClosing writes into whichever instance is set here, so a caller that keeps the
            // same reference sees the saved values after OK.
            set { _User = value; }
        }
        /// <summary>
        /// 説明メッセージを取得/設定する
        /// </summary>
        public String CustomDescriptionMessage
        {
            get { return _CustomDescriptionMessage; }
            // A new value shows only when ShowDescriptionMessage next runs, which is at Load or
            // through an explicit call.
            set { _CustomDescriptionMessage = value; }
        }

        /// <summary>
        /// フォームが終了する前に発生する
        /// フォームを閉じられる場合にアカウント／保存先情報を更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UserSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Entries are copied back only when the dialog ends with OK. Cancel, Esc and the
            // title-bar close button all leave _User untouched.
            if (DialogResult == DialogResult.OK)
            {
                // アカウント情報を画面から取得
                _User.Account = textBox_Account.Text;
                _User.Password = textBox_Password.Text;
                // If Browse was never used or never confirmed, this passes back the id and name
                // loaded in Load unchanged.
                _User.SetTarget(textBox_Sendto_Id, textBox_SendTo.Text);
                _User.AddStar = checkBox_AddStar.Checked;
            }
        }

        /// <summary>
        /// "OK"ボタンクリック時
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void button_OK_Click(object sender, EventArgs e)
        {
            // 設定完了
            DialogResult = DialogResult.OK;
            // DialogResult must be set before Close, because FormClosing reads it to decide
            // whether to save the entries.
            Close();
        }

        /// <summary>
        /// "Cancel"ボタンクリック時
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// ログへアップロードユーザを始め、デバッグに役立つ情報を出力する
        /// </summary>
        public void Trace()
        {
            // The start and end markers bracket this form's entries in the shared trace log.
            TorvidexTrace.Instance.TraceLog("---Trace UserSettingForm start---");
            // The user object writes its own entries between the markers.
            _User.Trace();
            // The message is logged as stored, so an empty message leaves nothing after the colon.
            TorvidexTrace.Instance.TraceLog(String.Format("CustomDescriptionMessage : {0}", _CustomDescriptionMessage));
            TorvidexTrace.Instance.TraceLog("---Trace UserSettingForm end---");
        }

        /// <summary>
        /// 設定フォーム初期化
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void UserSettingsForm_Load(object sender, EventArgs e)
        {
            // アカウント情報をフォーム表示
            textBox_Account.Text = _User.Account;
            // The controls are filled from _User at Load, so GoogleDocUser has to be assigned
            // before the form is shown.
            textBox_Password.Text = _User.Password;

            // 送信先情報をフォーム表示
            textBox_SendTo.Text = _User.TargetCollectionName;
            // No control holds the folder id, so it is kept in this field alongside the displayed
            // name.
            textBox_Sendto_Id = _User.TargetCollectionId;

            // スター
            checkBox_AddStar.Checked = _User.AddStar;

            // ヘルプファイルを参照する
            googleHelp = new Scan2GoogleHelp();
            // Without a help file, the button is both hidden and disabled, so neither a click nor
            // its access key can reach the help.
            if (googleHelp.isExistHelp == false)
            {
                button_Help.Visible = false;
                button_Help.Enabled = false;
            }

            // 説明メッセージを表示する
            ShowDescriptionMessage();

            // デバッグ出力
            Trace();
        }

        /// <summary>
        /// 「送信先フォルダ」ボタンクリック時
        /// アカウント、パスワードを設定して、Google Docsと通信し、リストの取得を行う。
        /// フォルダの一覧を表示して、送信先フォルダを選択してもらう。
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void button_Search_Click(object sender, EventArgs e)
        {
            // Both lists stay null only when retrieval fails, and that path returns before they
            // are used.
            GoogleDocItem[] folderList = null;
            GoogleDocItem[] fileList = null;

            // 送信ボタンクリック設定アカウント情報の取得
            GoogleDocUser user = new GoogleDocUser();
            // A separate GoogleDocUser is built from the unsaved entries, so browsing uses newly
            // typed credentials without touching _User. _User changes only in FormClosing after
            // OK.
            user.Account = textBox_Account.Text;
            user.Password = textBox_Password.Text;
            user.SetTarget(textBox_Sendto_Id, textBox_SendTo.Text);

            // 送信中フォームの作成
            SendToGoogleDocsForm sendToForm = new SendToGoogleDocsForm();
            sendToForm.StartPosition = FormStartPosition.CenterParent;

            // 送信中フォームに送信情報オブジェクト、動作プロセスを設定
            sendToForm.Client = user;
            // The operation selects folder-and-file retrieval. The outcome comes back through the
            // dialog result and the form's Items, Files and ExceptionList.
            sendToForm.Operation = SendToGoogleDocsForm.GDocOperation.RetrieveFoldersAndFiles;

            // 送信中フォームをモーダルで表示し、通信開始
            DialogResult sendToDialog = sendToForm.ShowDialog();
            // If retrieval ends with anything but OK, its errors are shown and the folder picker
            // never opens. The current destination stays as it was.
            if (sendToDialog == DialogResult.OK)
            {
                // 取得フォルダフィードを保存しておく
                folderList = sendToForm.Items;
                fileList = sendToForm.Files;
                // The form is disposed only after Items and Files have been read from it.
                sendToForm.Dispose();
            }
            else
            {
                // The exceptions are read from the form before it is disposed on the next line.
                ShowError.Proc(sendToForm.ExceptionList);
                sendToForm.Dispose();
                return;
            }

            //送信先フォルダ選択フォームの作成
            SelectSendCollectionForm selSendCollectionForm = new SelectSendCollectionForm();
            selSendCollectionForm.StartPosition = FormStartPosition.CenterParent;

            // フォルダリストを渡す
            selSendCollectionForm.Folders.AddRange(folderList);
            // The picker gets both lists and the same temporary user, so it works with the
            // credentials typed in this form.
            selSendCollectionForm.Files.AddRange(fileList);
            // アカウント情報を渡す
            selSendCollectionForm.Client = user;
            DialogResult selCollectionDialog = selSendCollectionForm.ShowDialog();
            // Any other result leaves both the displayed name and textBox_Sendto_Id as they were.
            if (selCollectionDialog == DialogResult.OK)
            {
                // 選択した保存先
                textBox_SendTo.Text = selSendCollectionForm.SelectedCollectionName;
                // The name and id are updated together, so FormClosing always passes a matching
                // pair to SetTarget.
                textBox_Sendto_Id = selSendCollectionForm.SelectedCollectionId;
            }
            // The picker is disposed whether or not a folder was chosen, and only after its
            // selection has been read.
            selSendCollectionForm.Dispose();
        }

        private void button_Help_Click(object sender, EventArgs e)
        {
            // googleHelp is created in Load, and the button is only usable after that.
            googleHelp.ShowHelp(this);
        }

    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    /// <summary>
    /// アップロード時にサイトへのアクセスが拒否された場合に、アカウント情報を入力し直すフォーム。
    /// 接続先の URL は送信設定のまま変更しない。
    /// </summary>
    public class LoginForm : TorvidexBaseForm
    {
        /// <summary> 入力されたアカウント情報（OK で閉じたときに更新される） </summary>
        public LoginAccountInformation AccountInfo { get; private set; }

        /// <summary> アカウント情報を記録するか </summary>
        public bool IsAccountSave { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">送信設定のアカウント情報</param>
        /// <param name="isAccountSave">アカウント情報を記録するかの初期値</param>
        public LoginForm(LoginAccountInformation accountInfo, bool isAccountSave)
        {
            SPWriteLog.Instance.Debug("Start");

            InitializeComponent();

            // These keep the values passed in until OK is pressed. After Cancel the caller still
            // reads the original account, and IsAccountSave holds the last checkbox state.
            this.AccountInfo = accountInfo;
            this.IsAccountSave = isAccountSave;

            // The URL box is read-only in the designer, so the URL is only shown for reference. OK
            // takes SiteUrl and AuthMethod from the original AccountInfo, not from this box.
            textBox_url.Text = accountInfo.SiteUrl;
            textBox_user.Text = accountInfo.UserName;
            textBox_password.Text = accountInfo.Password;
            textBox_domain.Text = accountInfo.Domain;
            checkBox_AccountSave.Checked = isAccountSave;

            // This must run after InitializeComponent, because it overwrites the designer's
            // Japanese texts with localized ones and sets the form font.
            InitializeControlsText();

            // OK is also the AcceptButton, so Enter runs this handler as well. Cancel closes
            // through the designer's DialogResult.Cancel and leaves AccountInfo unchanged.
            button_OK.Click += new EventHandler(Event_ButtonOK_Click);
            checkBox_AccountSave.CheckedChanged += new EventHandler(Event_CheckBoxAccountSave_CheckedChanged);
            this.Load += new EventHandler(Event_LoginForm_Load);

            SetR2LOrL2R(Localizer.localeID);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 画面のコントロール文字列を文言変換
        /// </summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");

            this.Text = Localizer.Instance.Loc("Connection confirmation");
            label_AccountDescription.Text = Localizer.Instance.Loc("Input account information that can log in to Microsoft SharePoint site.");
            label_URL.Text = Localizer.Instance.Loc("&URL:");
            groupBox_LoginAccount.Text = Localizer.Instance.Loc("Information for logged in account");
            label_User.Text = Localizer.Instance.Loc("Us&er name:");
            label_Password.Text = Localizer.Instance.Loc("&Password:");
            label_Domain.Text = Localizer.Instance.Loc("&Domain:");
            checkBox_AccountSave.Text = Localizer.Instance.Loc("&Record account information");
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");

            this.Font = new Font(Localizer.FontStyle, Localizer.FontSize);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Formロードイベント
        /// </summary>
        private void Event_LoginForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            BringToFrontAndActivate.Execute(this);
            // User name and domain are already filled in from the send settings, so input starts
            // at the password.
            textBox_password.Focus();

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// アカウント情報記録チェックボックス変更イベント
        /// </summary>
        private void Event_CheckBoxAccountSave_CheckedChanged(object sender, EventArgs e)
        {
            // キャンセルで閉じた場合も、呼び出し元は選択を引き継ぐ
            this.IsAccountSave = checkBox_AccountSave.Checked;
        }

        /// <summary>
        /// OKボタン押下イベント
        /// </summary>
        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // 接続の確認は呼び出し元がこのアカウントで再度行う
            this.AccountInfo = new LoginAccountInformation(this.AccountInfo.SiteUrl, textBox_user.Text,
                textBox_password.Text, textBox_domain.Text, this.AccountInfo.AuthMethod);
            // button_OK has no DialogResult of its own, so it is set here before closing. This
            // handler is the only path that returns OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();

            SPWriteLog.Instance.Debug("End");
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_AccountDescription = new System.Windows.Forms.Label();
            this.label_URL = new System.Windows.Forms.Label();
            this.textBox_url = new System.Windows.Forms.TextBox();
            this.groupBox_LoginAccount = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label_User = new System.Windows.Forms.Label();
            this.textBox_user = new System.Windows.Forms.TextBox();
            this.label_Password = new System.Windows.Forms.Label();
            this.textBox_password = new System.Windows.Forms.TextBox();
            this.label_Domain = new System.Windows.Forms.Label();
            this.textBox_domain = new System.Windows.Forms.TextBox();
            this.checkBox_AccountSave = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.groupBox_LoginAccount.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_AccountDescription
            // 
            this.label_AccountDescription.AutoSize = true;
            this.label_AccountDescription.Location = new System.Drawing.Point(12, 12);
            this.label_AccountDescription.Name = "label_AccountDescription";
            this.label_AccountDescription.TabIndex = 0;
            this.label_AccountDescription.Text = "Microsoft SharePointサイトへログインできるアカウント情報を入力してください。";
            // 
            // label_URL
            // 
            this.label_URL.AutoSize = true;
            this.label_URL.Location = new System.Drawing.Point(12, 39);
            this.label_URL.Name = "label_URL";
            this.label_URL.TabIndex = 1;
            this.label_URL.Text = "URL(&U):";
            // 
            // textBox_url
            // 
            this.textBox_url.Location = new System.Drawing.Point(90, 36);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.ReadOnly = true;
            this.textBox_url.Size = new System.Drawing.Size(300, 19);
            this.textBox_url.TabIndex = 2;
            // 
            // groupBox_LoginAccount
            // 
            this.groupBox_LoginAccount.AutoSize = true;
            this.groupBox_LoginAccount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox_LoginAccount.Controls.Add(this.tableLayoutPanel1);
            this.groupBox_LoginAccount.Location = new System.Drawing.Point(12, 64);
            this.groupBox_LoginAccount.Name = "groupBox_LoginAccount";
            this.groupBox_LoginAccount.TabIndex = 3;
            this.groupBox_LoginAccount.TabStop = false;
            this.groupBox_LoginAccount.Text = "アカウント情報";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label_User, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_user, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox_password, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Domain, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBox_domain, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label_User
            // 
            this.label_User.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_User.AutoSize = true;
            this.label_User.Name = "label_User";
            this.label_User.TabIndex = 0;
            this.label_User.Text = "ユーザー名(&S):";
            // 
            // textBox_user
            // 
            this.textBox_user.Name = "textBox_user";
            this.textBox_user.Size = new System.Drawing.Size(250, 19);
            this.textBox_user.TabIndex = 1;
            // 
            // label_Password
            // 
            this.label_Password.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Password.AutoSize = true;
            this.label_Password.Name = "label_Password";
            this.label_Password.TabIndex = 2;
            this.label_Password.Text = "パスワード(&P):";
            // 
            // textBox_password
            // 
            this.textBox_password.Name = "textBox_password";
            this.textBox_password.Size = new System.Drawing.Size(250, 19);
            this.textBox_password.TabIndex = 3;
            this.textBox_password.UseSystemPasswordChar = true;
            // 
            // label_Domain
            // 
            this.label_Domain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_Domain.AutoSize = true;
            this.label_Domain.Name = "label_Domain";
            this.label_Domain.TabIndex = 4;
            this.label_Domain.Text = "ドメイン(&D):";
            // 
            // textBox_domain
            // 
            this.textBox_domain.Name = "textBox_domain";
            this.textBox_domain.Size = new System.Drawing.Size(250, 19);
            this.textBox_domain.TabIndex = 5;
            // 
            // checkBox_AccountSave
            // 
            this.checkBox_AccountSave.AutoSize = true;
            this.checkBox_AccountSave.Location = new System.Drawing.Point(18, 180);
            this.checkBox_AccountSave.Name = "checkBox_AccountSave";
            this.checkBox_AccountSave.TabIndex = 4;
            this.checkBox_AccountSave.Text = "アカウント情報を記録する(&R)";
            this.checkBox_AccountSave.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel_Buttons
            // 
            this.tableLayoutPanel_Buttons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel_Buttons.AutoSize = true;
            this.tableLayoutPanel_Buttons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Buttons.ColumnCount = 2;
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_OK, 0, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Cancel, 1, 0);
            this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(246, 212);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 1;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(162, 29);
            this.tableLayoutPanel_Buttons.TabIndex = 5;
            // 
            // button_OK
            // 
            this.button_OK.AutoSize = true;
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_OK.Name = "button_OK";
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // LoginForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(420, 250);
            this.Controls.Add(this.label_AccountDescription);
            this.Controls.Add(this.label_URL);
            this.Controls.Add(this.textBox_url);
            this.Controls.Add(this.groupBox_LoginAccount);
            this.Controls.Add(this.checkBox_AccountSave);
            this.Controls.Add(this.tableLayoutPanel_Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "接続確認";
            this.groupBox_LoginAccount.ResumeLayout(false);
            this.groupBox_LoginAccount.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.tableLayoutPanel_Buttons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_AccountDescription;
        private System.Windows.Forms.Label label_URL;
        private System.Windows.Forms.TextBox textBox_url;
        private System.Windows.Forms.GroupBox groupBox_LoginAccount;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label_User;
        private System.Windows.Forms.TextBox textBox_user;
        private System.Windows.Forms.Label label_Password;
        private System.Windows.Forms.TextBox textBox_password;
        private System.Windows.Forms.Label label_Domain;
        private System.Windows.Forms.TextBox textBox_domain;
        private System.Windows.Forms.CheckBox checkBox_AccountSave;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Buttons;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}

/*
 * A Windows Forms wizard dialog that collects a SharePoint site URL and login account, a
 * destination folder from a document library tree, and check-in comment and file property
 * settings. Three page panels overlap in the upper pane of a split container, while the navigation
 * buttons sit in the fixed lower pane. The constructor builds the controls, hands the form to
 * ControlChangeWizardDisplay, localizes the texts and mirrors the layout for right-to-left
 * locales; Load then calls ShowWizard on that controller. Public properties hold the shared wizard
 * state and expose the controls to outside code, and FormClosing asks for confirmation only in the
 * Login wizard.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using ChangeWizardDisplay;
    using SPAccessLib;
    using SPStandardLib;
    using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
    using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
    using TORVIDEX.UI;

    /// <summary><para>設定ウィザードフォームを処理する為のクラス</para></summary>
    public class SettingWizardForm : TorvidexBaseForm
    {
        /// ウィンドウメッセージ：セッション終了の問い合わせ。
        private const int WM_QUERYENDSESSION = 0x0011;
        /// WM_QUERYENDSESSIONのメッセージ取り込み判断用真偽値
        /// <remarks>ウィンドウメッセージがシステム制御のWM_QUERYENDSESSIONの場合はシステム閉塞とみなす。</remarks>
        private bool system_shutdown;

        /// <summary><para>コンテナ</para></summary>
        private IContainer components;

        /// <summary><para>画像を保持するイメージリスト</para></summary>
        private ImageList imageList;

        /// <summary>
        /// Horizontal split with a fixed splitter and a fixed lower panel: of the 442 pixel client
        /// height, SplitterDistance 398 gives the pages their area and leaves about 44 pixels for
        /// the Help button, the separator line and the navigation buttons.
        /// </summary>
        private SplitContainer splitContainer1;

        /// <summary>
        /// Holds the four navigation buttons in columns 0 to 3 in the order Back, Next, Finish,
        /// Cancel, and is anchored right in the designer; the constructor re-anchors it left for
        /// right-to-left locales.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel_Buttons;

        /// <summary>
        /// Column 0 of the button table; like the other navigation buttons it autosizes but never
        /// shrinks below 75 by 23 pixels.
        /// </summary>
        private Button button_Back;
        /// <summary>
        /// Sits in column 2, between Next and Cancel, although it is created after Back and before
        /// Next.
        /// </summary>
        private Button button_Finish;
        /// <summary>
        /// This is the form's AcceptButton, so Enter presses Next on every page.
        /// </summary>
        private Button button_Next;
        /// <summary>
        /// DialogResult.Cancel plus CancelButton make both this button and Escape close a modal
        /// form, which goes through the confirmation in the full wizard (Login).
        /// </summary>
        private Button button_Cancel;
        /// <summary>
        /// panel_Login, panel_Upload and panel_Checkin are all docked to fill the same upper pane,
        /// so they overlap and only the one brought forward or made visible is seen.
        /// </summary>
        private Panel panel_Checkin;
        /// <summary>
        /// Exposed as Button_EditFileProperty; it is in the last row of tableLayoutPanel4 and
        /// anchored right, so it stays at the lower right of the property group box.
        /// </summary>
        private Button button_EditIndex;
        /// <summary>
        /// Details view with grid lines and four columns; the designer adds one ListViewItem with
        /// empty text, so the list starts with a blank row rather than empty.
        /// </summary>
        private ListView listView_FileProperty;
        /// <summary>
        /// The four property column headers start with Japanese designer texts and fixed widths;
        /// InitializeControlsText replaces only the texts, so the widths stay 88, 78, 71 and 117.
        /// </summary>
        private ColumnHeader columnHeader_FieldName;
        private ColumnHeader columnHeader_Required;
        private ColumnHeader columnHeader_Value;
        private ColumnHeader columnHeader_Description;
        /// <summary>
        /// Has no text and a zero-width designer size, and nothing in this form sets its text, so
        /// it takes no visible space.
        /// </summary>
        private Label label_CheckinIndex;
        private Label label_CheckinComment;
        /// <summary>
        /// Multiline and anchored top, left and right, so it widens with the form while its height
        /// stays 45 pixels.
        /// </summary>
        private TextBox textBox_CheckinComment;
        /// <summary>
        /// Holds tableLayoutPanel6, whose first row is the description label and whose second row,
        /// at 100 percent height, is the folder tree and file list split.
        /// </summary>
        private Panel panel_Upload;
        /// <summary>
        /// Added to the upper pane before panel_Upload and panel_Checkin, so it is first in the
        /// Controls collection and starts at the front of the three overlapping pages.
        /// </summary>
        private Panel panel_Login;
        private GroupBox groupBox_LoginAccount;
        /// <summary>
        /// Its Text is compared with LoginAccountInfo.UserName by ordinal string equality, so even
        /// a change in letter case makes GetAccountInformationFromSettingWizardForm build a new
        /// account object.
        /// </summary>
        private TextBox textBox_user;
        private Label label_User;
        private Label label_Password;
        /// <summary>
        /// Read as-is into LoginAccountInfo.Domain; an empty domain is not checked anywhere in this
        /// form.
        /// </summary>
        private TextBox textBox_domain;
        private Label label_Domain;
        /// <summary>
        /// PasswordChar only masks what is drawn; Text still returns the typed characters, which
        /// GetAccountInformationFromSettingWizardForm reads directly.
        /// </summary>
        private TextBox textBox_password;
        private TextBox textBox_url;
        private Label label_URL;
        private Label label_SiteUrlDscript;
        private Label label_AccountDescription;
        private Label label_ChekinDescription;
        private GroupBox groupBox_FilePropertyInfo;
        /// <summary>
        /// Both radio buttons sit in tableLayoutPanel4, so they form one mutually exclusive group;
        /// neither is checked in the designer.
        /// </summary>
        private RadioButton radioButton_AutoInput;
        /// <summary>
        /// Row 0 of tableLayoutPanel4, above the automatic-input choice in row 1.
        /// </summary>
        private RadioButton radioButton_AlwaysInput;
        /// <summary>
        /// A 2 pixel high label with a sunken 3D border docked to the top of the lower pane, drawn
        /// as the separator line above the buttons.
        /// </summary>
        private Label label7;
        /// <summary>
        /// The designer placeholder text is cleared by InitializeControlsText.
        /// </summary>
        private Label label_version;
        /// <summary>
        /// Checked in the designer, so the option starts on unless other code clears it.
        /// </summary>
        private CheckBox checkBox_AccountSave;
        /// <summary>
        /// Three rows by two columns: labels anchored right in column 0 and the user, password and
        /// domain text boxes in column 1.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// One row holding the URL label and text box; the constructor anchors it top and right for
        /// right-to-left locales.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Stacks the account group box over the save-account check box and grows or shrinks with
        /// them.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// The list view row is the only 100 percent row, so it absorbs any resize while the radio
        /// buttons and Edit button keep their natural heights.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// One absolute column of 612 pixels; rows 0 to 2 hold the description, comment label and
        /// comment box, and row 3 takes the rest for the property group box.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel5;
        /// <summary>
        /// Single column at 100 percent width; row 1 takes all remaining height for the folder
        /// split.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel6;
        /// <summary>
        /// Its text is localized and, outside the Login wizard, has its word for Next replaced by
        /// the word for Finish.
        /// </summary>
        private Label label_UploadDiscript;
        /// <summary>
        /// Vertical split with the folder tree on the left, 202 pixels of 608, and the file list on
        /// the right.
        /// </summary>
        private SplitContainer splitContainer2;
        /// <summary>
        /// Uses image index 3 for both normal and selected nodes; HideSelection false keeps the
        /// selected folder highlighted after focus moves to the buttons.
        /// </summary>
        private TreeView treeView_Folder;
        /// <summary>
        /// Five Details columns for name, check-out user, size, modified date and editor, sharing
        /// imageList for its small icons.
        /// </summary>
        private ListView listView_filelist;
        private ColumnHeader columnHeader_Name;
        private ColumnHeader columnHeader_CheckoutUser;
        private ColumnHeader columnHeader_FileSize;
        private ColumnHeader columnHeader_Modified;
        private ColumnHeader columnHeader_Editor;
        /// <summary>
        /// Anchored bottom-left in the lower pane, on the side opposite the button table;
        /// right-to-left locales swap both.
        /// </summary>
        private Button button_Help;
        /// <summary>
        /// HelpNamespace is set to SPPluginDefine.HelpFileFullPath in the constructor, after
        /// InitializeComponent has created this provider.
        /// </summary>
        private HelpProvider helpProvider1;

        /// <summary>
        /// ウィザードの表示を制御するコントロールクラスのインスタンス
        /// </summary>
        private ControlChangeWizardDisplay WizCtrl { get; set; }

        /// <summary><para>ウィザードフォーム：ウィザードの表示制御に初回WizardForm起動時のみ利用することを決定する為の初期化コード</para></summary>
        public bool IsUseInitWizardDisplay { get; set; }
        /// <summary>
        /// 親SettingWizardインスタンス GUID取得用の変数
        /// </summary>
        public Guid GUID { get; private set; }
        /// <summary>ウィザードフォーム：選択されたディレクトリー・ルートノードの情報クラスを保持する為の変数</summary>
        public SPAccessLib.SPObject.TreeNodeInformation SelectedTreeNodeInfo { get; set; }
        /// <summary>ウィザードフォーム：ディレクトリー・ルートノードが選択されているか判定する為の真偽値を格納する変数</summary>
        public bool IsTreeViewFolderSelected { get; set; }
        /// <summary>ウィザードフォーム：ドキュメントライブラリの情報を保持する為の変数</summary>
        public DocLibInformation DocLibInfo { get; set; }
        /// <summary>ウィザードフォーム：ファイル情報を保持するクラスのリストを保持する変数</summary>
        public List<ContentInformation> FileInfoList { get; set; }
        /// <summary>ウィザードフォーム：ツリービューのルートノード情報のリストを保持する変数</summary>
        public List<TreeNodeInformation> RootNodesTreeView { get; set; }
        /// <summary>ウィザードフォーム：送信・チェックインが複数回呼ばれたか判定する為の変数</summary>
        public bool IsCheckinWizardOnceDisplayed { get; set; }

        /// <summary>ウィザードフォーム：送信・チェックインのどちらで起動したかを判定する為の変数</summary>
        public ChangeWizardDisplay.WizardType InitializeWizardPanelType { get; private set; }
        /// <summary>ウィザードフォーム：SharePointログインアカウント情報クラスを保持する為の変数</summary>
        public LoginAccountInformation LoginAccountInfo{get;set;}

        /// <summary><para>ウィザードフォーム：属性情報を入力するためのリストビューを保持する為の変数</para></summary>
        public ListView ListView_FileProperty
        {
            // These read-only accessors expose the designer controls so code outside the form,
            // such as the wizard display controller, can drive them. The controls themselves
            // cannot be replaced.
            get { return this.listView_FileProperty; }
        }

        /// <summary><para>ウィザードフォーム：属性情報を入力するためのリストビューを開ける為ボタンを保持す変数</para></summary>
        public Button Button_EditFileProperty
        {
            get { return this.button_EditIndex; }
        }
    
        /// <summary><para>属性情報を毎回手動入力する為のラジオボタンを保持する為の変数</para></summary>
        public RadioButton RadioButton_AlwaysInput
        {
            get { return this.radioButton_AlwaysInput; }
        }

        /// <summary><para>ウィザードフォーム：属性情報を自動入力する為のラジオボタンを保持する為の変数</para></summary>
        public RadioButton RadioButton_AutoInput
        {
            get { return this.radioButton_AutoInput; }
        }

        /// <summary><para>ウィザードフォーム：ディレクトリーを見るツリービューのインスタンスを保持する為のリスト</para></summary>
        public TreeView TreeView_Document
        {
            get { return this.treeView_Folder; }
        }

        /// <summary><para>ウィザードフォーム：次ボタンを保持する為のリスト</para></summary>
        public Button Button_Next
        {
            get { return this.button_Next; }
        }

        /// <summary><para>ウィザードフォーム：前へボタンを保持する為のリスト</para></summary>
        public Button Button_Back
        {
            get { return this.button_Back; }
        }

        /// <summary><para>ウィザードフォーム：完了ボタンを保持する為のリスト</para></summary>
        public Button Button_Finish
        {
            get { return this.button_Finish; }
        }

        /// <summary><para>ウィザードフォーム：キャンセルボタンを保持する為のリスト</para></summary>
        public Button Button_Cancel
        {
            get { return this.button_Cancel; }
        }

        /// <summary>ヘルプボタンを保持する為のリスト</summary>
        public Button Button_Help
        {
            get { return this.button_Help; }
        }

        /// <summary><para>ウィザードフォーム：URL指定・入力のテキストボックスを保持するリスト</para></summary>
        public TextBox TextBox_URL
        {
            get { return this.textBox_url; }
        }

        /// <summary><para>ウィザードフォーム：ログインアカウント情報のユーザー名指定・入力のテキストボックスを保持するリスト</para></summary>
        public TextBox TextBox_User
        {
            get { return this.textBox_user; }
        }

        /// <summary><para>ウィザードフォーム：ログインアカウント情報のパスワード指定・入力のテキストボックスを保持するリスト</para></summary>
        public TextBox TextBox_Password
        {
            // Returns the control itself, so callers read the typed password as plain text through
            // its Text property.
            get { return this.textBox_password; }
        }

        /// <summary><para>ウィザードフォーム：ログインアカウント情報のドメイン指定・入力のテキストボックスを保持するリスト</para></summary>
        public TextBox TextBox_Domain
        {
            get { return this.textBox_domain; }
        }

        /// <summary><para>ウィザードフォーム：コメント指定チェックの為のテキストボックスを保持するリスト</para></summary>
        public TextBox TextBox_CheckinComment
        {
            get { return this.textBox_CheckinComment; }
        }

        /// <summary><para>ウィザードフォーム：送信ファイル一覧ビューインスタンスを保持するリスト</para></summary>
        public ListView ListView_FileList
        {
            get { return this.listView_filelist; }
        }

        /// <summary><para>ウィザードフォーム：ログイン状態記憶の為のチェックボックスを保持するリスト</para></summary>
        public CheckBox CheckBox_AccountSave
        {
            get { return this.checkBox_AccountSave; }
        }

        /// <summary><para>ウィザードフォーム：ログイン入力のパネルを保持するリスト</para></summary>
        public Panel Panel_Login
        {
            get { return this.panel_Login; }
        }

        /// <summary><para>ウィザードフォーム：アップロード入力のパネルを保持するリスト</para></summary>
        public Panel Panel_Upload
        {
            get { return this.panel_Upload; }
        }

        /// <summary><para>ウィザードフォーム：チェックイン入力のパネルを保持するリスト</para></summary>
        public Panel Panel_Checkin
        {
            get { return this.panel_Checkin; }
        }

        /// <summary><para>ウィザードフォーム：ヘルプファイルのinstance保持変数</para></summary>
        public HelpProvider Help_Provider
        {
            // The same provider whose HelpNamespace the constructor points at the help file path.
            get { return this.helpProvider1;}
        }

        /// <summary>
        /// <para>ウィザードフォーム</para>
        /// <para>ウィザードフォーム：初期化処理とイベント登録</para>
        /// </summary>
        /// <param name="guid">親SettingWizardインスタンス GUID取得用の変数</param>
        /// <param name="init_wizardtype">送信・チェックインのどちらで起動したかを判定する為の変数</param>
        public SettingWizardForm(Guid guid, ChangeWizardDisplay.WizardType init_wizardtype)
        {
            // InitializeComponent must run before ControlChangeWizardDisplay is created, because
            // the controller receives this form and its controls. InitializeWizardPanelType must
            // be assigned before InitializeControlsText, which reads it to choose the upload
            // description wording.
            SPWriteLog.Instance.Debug("Start");

            //<共通事項の初期化>
            //ウィザードフォーム作成
            this.InitializeComponent();

            // ウィザード表示制御クラスの初期化
            WizCtrl = new ControlChangeWizardDisplay(this);
            
            //親SettingWizardインスタンス GUID取得の為の引数代入。
            GUID = guid;
            //for settingwizard
            IsTreeViewFolderSelected = false;
            // ウィザードフォーム：送信・チェックインが複数回呼ばれたか判定する為の変数の真偽値を指定したものに初期化
            IsCheckinWizardOnceDisplayed = false;
            // ウィザードフォーム：ウィザードの表示制御に初回WizardForm起動時のみ利用することを決定する
            this.IsUseInitWizardDisplay = true;
            
            //<type依存性の為の初期化>
            //ウィザードフォーム：送信・チェックインがどっちから呼ばれたか判定する為の変数の真偽値を指定したものに初期化
            InitializeWizardPanelType = init_wizardtype;
            
            //<クラス依存性の為の初期化>
            SelectedTreeNodeInfo = new TreeNodeInformation();           
            // These objects are created here so that the properties are never null when Load runs
            // or outside code first reads them.
            DocLibInfo = new DocLibInformation();
            FileInfoList = new List<ContentInformation>();
            // GetAccountInformationFromSettingWizardForm reads this object's fields before
            // anything else, so it must exist before that first call.
            LoginAccountInfo = new LoginAccountInformation();

            //SettingWizardFormのロードイベントを追加
            this.Load += new System.EventHandler(this.Event_SettingWizardForm_Load);

            //SettingWizardFormの終了イベントを追加
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Event_SettingWizardForm_FormClosing);

            // Store path of Help File
            this.helpProvider1.HelpNamespace = SPPluginDefine.HelpFileFullPath;

            //設定ウィザードフォームに使われる文言を初期化
            this.InitializeControlsText();
            //強制R2LOrL2R表示
            this.SetR2LOrL2R(Localizer.localeID);
            // 右から左へ環境で実行時ダイアログのレイアウトを変更する。
            if (this.isLayoutRightToLeftEnv(Localizer.localeID) == true)
            {
                // レイアウトの変更
                this.tableLayoutPanel_Buttons.Anchor = AnchorStyles.Left;
                // Together with the button table moved to the left edge just above, these anchors
                // mirror the login page for right-to-left locales. They run after SetR2LOrL2R so
                // they adjust the direction it has set.
                this.tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.label_SiteUrlDscript.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.label_AccountDescription.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.label_version.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                // Moves Help to the right edge while the button table moves to the left, so the
                // two swap sides in right-to-left layouts.
                this.button_Help.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary><para>設定ウィザードフォームに使われる文言を初期化する為の処理</para></summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");
            // These localized strings overwrite the Japanese texts set in InitializeComponent, so
            // the designer texts are only seen until this method runs.
            this.Text = Localizer.Instance.Loc("Detail Settings");
            label_AccountDescription.Text = Localizer.Instance.Loc("Input account information that can log in to Microsoft SharePoint site.");
            // The ampersand marks the access key letter shown underlined; the localized string
            // chooses that letter.
            label_URL.Text = Localizer.Instance.Loc("&URL:");
            label_SiteUrlDscript.Text = Localizer.Instance.Loc("Input URL of Microsoft SharePoint site to connect to.");
            groupBox_LoginAccount.Text = Localizer.Instance.Loc("Information for logged in account");
            label_User.Text = Localizer.Instance.Loc("Us&er name:");
            label_Password.Text = Localizer.Instance.Loc("&Password:");
            label_Domain.Text = Localizer.Instance.Loc("&Domain:");
            checkBox_AccountSave.Text = Localizer.Instance.Loc("&Record account information");

            // 送信先のフォルダを選択し、[次へ]ボタンを押して下さい。
            this.label_UploadDiscript.Text = Localizer.Instance.Loc("Select folder to upload file to and click the [Next] button.");
            //ウィザードの表示分の処理
            if (InitializeWizardPanelType != WizardType.Login)
            {
                // When the wizard was not started as the full wizard (Login), the localized word for Next
                // in the description is swapped for the localized word for Finish. If the
                // localized sentence does not contain that word, the text stays unchanged.
                this.label_UploadDiscript.Text = this.label_UploadDiscript.Text.Replace(Localizer.Instance.Loc("Next"), Localizer.Instance.Loc("Finish"));
            }
            // Only the header texts are replaced; the designer widths of 87, 47, 44, 79 and 77
            // pixels are kept.
            columnHeader_Name.Text = Localizer.Instance.Loc("FileName");
            columnHeader_CheckoutUser.Text = Localizer.Instance.Loc("CheckOutUser");
            columnHeader_FileSize.Text = Localizer.Instance.Loc("FileSize");
            columnHeader_Modified.Text = Localizer.Instance.Loc("Modified");
            columnHeader_Editor.Text = Localizer.Instance.Loc("Editor");

            // This description always names the Finish button, whatever type the wizard was
            // started with.
            label_ChekinDescription.Text = Localizer.Instance.Loc("Enter check in settings for the file and then press the [Finish] button.");
            
            label_CheckinComment.Text = Localizer.Instance.Loc("&Check in comment:");
            groupBox_FilePropertyInfo.Text = Localizer.Instance.Loc("File property information");
            radioButton_AutoInput.Text = Localizer.Instance.Loc("&Automatic input of property information of files");
            radioButton_AlwaysInput.Text = Localizer.Instance.Loc("&Input of property information when uploading files");
            // Replaces the designer text of the button exposed as Button_EditFileProperty.
            button_EditIndex.Text = Localizer.Instance.Loc("&Edit Properties...");
            columnHeader_FieldName.Text = Localizer.Instance.Loc("Field Name");
            columnHeader_Required.Text = Localizer.Instance.Loc("Required");
            columnHeader_Value.Text = Localizer.Instance.Loc("Value");
            columnHeader_Description.Text = Localizer.Instance.Loc("Description");
            this.button_Help.Text = Localizer.Instance.Loc("&Help...");
            button_Back.Text = Localizer.Instance.Loc("&Back");
            button_Finish.Text = Localizer.Instance.Loc("&Finish");
            button_Next.Text = Localizer.Instance.Loc("&Next");
            // Cancel has no access key; Escape reaches it through the form's CancelButton setting.
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            // The version label is blanked here. The form font is then replaced, and with
            // AutoScaleMode.Font that rescales the designer layout.
            label_version.Text = string.Empty;
            //リソースから取得したフォントをFormのフォントに設定
            this.Font = new Font(Localizer.FontStyle, Localizer.FontSize);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// <para>設定ウィザードフォームのロードの処理</para>
        /// <para>ウィザードフォームの必要制御適用コード</para>
        /// </summary>
        /// <param name="sender">送られたクラスのアドレス</param>
        /// <param name="e">イベント引数</param>
        private void Event_SettingWizardForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            try
            {
                // Every exception thrown from ShowWizard is caught below, whatever its type.
                this.WizCtrl.ShowWizard();
            }
            catch (Exception ex)
            {
                // On any failure in ShowWizard, the error is logged and shown modally, and then
                // the form is closed. That close still passes through
                // Event_SettingWizardForm_FormClosing.
                SPAccessLib.SPWriteLog.Instance.Error(ex);
                // The error form is built from the caught exception itself.
                ErrorMessageForm err_msgform = new ErrorMessageForm(ex);
                // Called before the error dialog is shown, so the dialog appears over the plugin
                // client window.
                BringToFrontAndActivate.SetPluginClientWindowForeground();
                err_msgform.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is released
                // here explicitly.
                err_msgform.Dispose();
                // フォーム終了
                this.Close();
            }
            SPWriteLog.Instance.Debug("End");
        }
        
        /// <summary>
        /// <para>設定ウィザードフォームの終了の処理</para>
        /// <para>入力内容破棄の確認を行う</para>
        /// </summary>
        /// <param name="sender">送られたクラスのアドレス</param>
        /// <param name="e">イベント引数</param>
        private void Event_SettingWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // システム閉塞・ログオフとみなした時は設定ウィザードフォームの閉塞取消し判定無視
            if (system_shutdown == true)
            {
                // The shutdown check comes first so a Yes/No dialog never holds up a log-off or
                // shutdown.
                return;
            }
            // ウィザードのボタン操作でFormを終了する時は閉塞取消し判定無視
            if (WizCtrl.IsFormCloseByButtonOKClick == true)
            {
                // A close started by the wizard's own completion skips the prompt, so the prompt
                // is only seen on Cancel, Escape or the title-bar close button.
                return;
            }
            // 設定変更以外で起動した時は閉塞取消し判定無視
            if (this.InitializeWizardPanelType != WizardType.Login)
            {
                // Only the full wizard (Login) asks for confirmation; wizards started for upload
                // or check-in close without a prompt.
                return;
            }

            // Close is cancelled only when the user answers No. Yes, or any other result, lets the
            // form close and discards the input.
            e.Cancel = (TorvidexMessageBox.Show(
                   Localizer.Instance.Loc("Input value was not saved. Do you want to cancel?"),
                   Localizer.Instance.Loc("Confirmation"),
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Exclamation,
                   MessageBoxDefaultButton.Button1,
                   Localizer.localeID) == DialogResult.No);

            // Reached only in the Login wizard after the prompt; the three early returns above
            // skip this End log line.
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ウィザードフォームのwindowMessageによる対処
        /// ※ウィンドウメッセージがシステム制御のWM_QUERYENDSESSIONの場合はシステム閉塞とみなす。
        /// </summary>
        /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
        /// <exception cref="T:System.Security.Permissions.SecurityPermission">
        /// The immediate caller does not have unmanaged code permission to call this method.
        /// </exception>
        protected override void WndProc(ref Message m)
        {
            // This runs before base.WndProc so the flag is already set when the session-end close
            // reaches Event_SettingWizardForm_FormClosing. Nothing here ever clears it, so once
            // set, every later close skips the confirmation.
            if (m.Msg == WM_QUERYENDSESSION)
            {
                this.system_shutdown = true;
            }
            // Every message, including WM_QUERYENDSESSION, is still passed to the base class, so
            // setting the flag does not change the default reply to the query.
            base.WndProc(ref m);
        }

        /// <summary>
        /// ウィザードのボタンの不活性化
        /// <remarks>ウィザードの処理中にボタンを連打されないよう、処理中は使えないようにする。</remarks>
        /// </summary>
        public void CommonButtonsAllDisabled()
        {
            // Help is left enabled. Nothing in this method turns the buttons back on, so whichever
            // caller disables them must re-enable the ones the next page needs.
            SPWriteLog.Instance.Debug("Start");
            this.button_Back.Enabled = false;
            this.button_Next.Enabled = false;
            this.button_Finish.Enabled = false;
            // The title-bar close box is not affected, so FormClosing can still run while these
            // buttons are disabled.
            this.button_Cancel.Enabled = false;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary><para>ログインアカウント情報クラスインスタンスをゲットする為の処理</para></summary>
        /// <returns>ログインアカウント情報</returns>
        public LoginAccountInformation GetAccountInformationFromSettingWizardForm()
        {
            // A new LoginAccountInformation is built only when one of URL, user, password or
            // domain differs from the held instance. Otherwise the same instance is returned, so
            // callers keep sharing it.
            SPWriteLog.Instance.Debug("Start");
            //ログインアカウント情報の初期化・取得について
            if ((this.LoginAccountInfo.SiteUrl != Uri.UnescapeDataString(this.textBox_url.Text)) || (this.LoginAccountInfo.UserName != this.textBox_user.Text) ||
                   (this.LoginAccountInfo.Password != this.textBox_password.Text) || (this.LoginAccountInfo.Domain != this.textBox_domain.Text))
            {
                // The new object always uses Negotiate authentication, and the stored URL is the
                // decoded text, so the next call compares decoded against decoded and does not
                // rebuild for an unchanged URL.
                this.LoginAccountInfo = new LoginAccountInformation(Uri.UnescapeDataString(this.textBox_url.Text), this.textBox_user.Text,
                this.textBox_password.Text, this.textBox_domain.Text, LoginAccountInformation.AuthenticationMethod.Negotiate);
            }
            SPWriteLog.Instance.Debug("End");
            // Either the same object as before or the new one just assigned to LoginAccountInfo.
            return LoginAccountInfo;
        }

        /// <summary><para>SharePointサイトのツリービューのディレクトリー情報を更新する為の処理</para></summary>
        /// <param name="accountInfo">ログインアカウント情報クラス</param>
        /// <returns>更新した場合は true。URLまたはユーザー名が空の場合は false。</returns>
        public bool UpdateTreeViewFolderFromAccountInfo(LoginAccountInformation accountInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // データが無い場合は処理しない
            if ((accountInfo.SiteUrl == string.Empty) || (accountInfo.UserName == string.Empty))
            {
                // Returns before any service is built or contacted, and leaves RootNodesTreeView
                // as it was.
                return false;
            }

            // The service is built from the current text boxes through
            // GetAccountInformationFromSettingWizardForm, not from accountInfo. The argument is
            // only used for the empty check above, and LoginAccountInfo may be replaced as a side
            // effect.
            SPAccessTreeNodeService treeNodeService = new SPAccessTreeNodeService(this.GetAccountInformationFromSettingWizardForm());
            // An empty node list is treated as an error and throws SPControlException 8203.
            // RootNodesTreeView then keeps its previous value.
            List<TreeNodeInformation> ret_treenodes = treeNodeService.GetDocLibTreeNodeInfoList();
            // ツリー情報の更新
            if (ret_treenodes.Count == 0)
            {
                // リストの空チェック
                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_DOCLIB_NOTFOUND), SPControlException.SPCTRL_ERROR_DOCLIB_NOTFOUND);
            }

            // ルート情報の更新
            this.RootNodesTreeView = ret_treenodes;

            // RootNodesTreeView is replaced only with a non-empty list.
            SPWriteLog.Instance.Debug("End");
            // True means RootNodesTreeView now holds a non-empty list from the service.
            return true;
        }

        /// <summary><para>設定ウィザードフォームのリソース解放用の処理</para></summary>
        /// <param name="disposing">リソースを破棄する場合は true。それ以外の場合は false。 </param>
        protected override void Dispose(bool disposing)
        {
            // components holds only the ImageList. The other controls are disposed through the
            // Controls collection by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary><para>設定ウィザードフォームのダイアログ部品の初期化・配置処理</para></summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingWizardForm));
            ListViewItem listViewItem1 = new ListViewItem("");
            this.imageList = new ImageList(this.components);
            this.splitContainer1 = new SplitContainer();
            this.panel_Login = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label_URL = new Label();
            this.textBox_url = new TextBox();
            this.label_AccountDescription = new Label();
            this.label_version = new Label();
            this.label_SiteUrlDscript = new Label();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.groupBox_LoginAccount = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label_Domain = new Label();
            this.label_Password = new Label();
            this.label_User = new Label();
            this.textBox_user = new TextBox();
            this.textBox_password = new TextBox();
            this.textBox_domain = new TextBox();
            this.checkBox_AccountSave = new CheckBox();
            this.panel_Upload = new Panel();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.label_UploadDiscript = new Label();
            this.splitContainer2 = new SplitContainer();
            this.treeView_Folder = new TreeView();
            this.listView_filelist = new ListView();
            this.columnHeader_Name = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_CheckoutUser = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_FileSize = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_Modified = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_Editor = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panel_Checkin = new Panel();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.label_ChekinDescription = new Label();
            this.groupBox_FilePropertyInfo = new GroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.button_EditIndex = new Button();
            this.radioButton_AutoInput = new RadioButton();
            this.listView_FileProperty = new ListView();
            this.columnHeader_FieldName = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_Required = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_Value = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader_Description = ((ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.radioButton_AlwaysInput = new RadioButton();
            this.label_CheckinIndex = new Label();
            this.label_CheckinComment = new Label();
            this.textBox_CheckinComment = new TextBox();
            this.button_Help = new Button();
            this.label7 = new Label();
            this.tableLayoutPanel_Buttons = new TableLayoutPanel();
            this.button_Back = new Button();
            this.button_Finish = new Button();
            this.button_Next = new Button();
            this.button_Cancel = new Button();
            this.helpProvider1 = new HelpProvider();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel_Login.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox_LoginAccount.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel_Upload.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel_Checkin.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBox_FilePropertyInfo.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            base.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "file.bmp");
            this.imageList.Images.SetKeyName(1, "check.bmp");
            this.imageList.Images.SetKeyName(2, "server.bmp");
            this.imageList.Images.SetKeyName(3, "folder.bmp");
            this.imageList.Images.SetKeyName(4, "batsu.bmp");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel_Login);
            this.splitContainer1.Panel1.Controls.Add(this.panel_Upload);
            this.splitContainer1.Panel1.Controls.Add(this.panel_Checkin);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.button_Help);
            this.splitContainer1.Panel2.Controls.Add(this.label7);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel_Buttons);
            this.splitContainer1.Size = new Size(624, 442);
            this.splitContainer1.SplitterDistance = 398;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // panel_Login
            // 
            this.panel_Login.Controls.Add(this.tableLayoutPanel2);
            this.panel_Login.Controls.Add(this.label_AccountDescription);
            this.panel_Login.Controls.Add(this.label_version);
            this.panel_Login.Controls.Add(this.label_SiteUrlDscript);
            this.panel_Login.Controls.Add(this.tableLayoutPanel3);
            this.panel_Login.Dock = DockStyle.Fill;
            this.panel_Login.Location = new Point(0, 0);
            this.panel_Login.Name = "panel_Login";
            this.panel_Login.Size = new Size(624, 398);
            this.panel_Login.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.label_URL, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBox_url, 1, 0);
            this.tableLayoutPanel2.Location = new Point(14, 53);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.Size = new Size(457, 25);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // label_URL
            // 
            this.label_URL.Anchor = AnchorStyles.Right;
            this.label_URL.AutoSize = true;
            this.label_URL.Location = new Point(3, 6);
            this.label_URL.Name = "label_URL";
            this.label_URL.Size = new Size(45, 12);
            this.label_URL.TabIndex = 0;
            this.label_URL.Text = "URL(&U):";
            this.label_URL.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_url
            // 
            this.textBox_url.Anchor = AnchorStyles.Left;
            this.textBox_url.Location = new Point(54, 3);
            this.textBox_url.Name = "textBox_url";
            this.textBox_url.Size = new Size(400, 19);
            this.textBox_url.TabIndex = 0;
            this.textBox_url.Text = "http://";
            // 
            // label_AccountDescription
            // 
            this.label_AccountDescription.AutoSize = true;
            this.label_AccountDescription.Location = new Point(12, 101);
            this.label_AccountDescription.Name = "label_AccountDescription";
            this.label_AccountDescription.Size = new Size(373, 12);
            this.label_AccountDescription.TabIndex = 1;
            this.label_AccountDescription.Text = "Microsoft SharePointサイトへログインできるアカウント情報を入力してください。";
            // 
            // label_version
            // 
            this.label_version.Anchor = AnchorStyles.Left;
            this.label_version.AutoSize = true;
            this.label_version.Location = new Point(6, 380);
            this.label_version.Name = "label_version";
            this.label_version.Size = new Size(90, 12);
            this.label_version.TabIndex = 1;
            this.label_version.Text = "Version *******";
            // 
            // label_SiteUrlDscript
            // 
            this.label_SiteUrlDscript.AutoSize = true;
            this.label_SiteUrlDscript.Location = new Point(11, 24);
            this.label_SiteUrlDscript.Name = "label_SiteUrlDscript";
            this.label_SiteUrlDscript.Size = new Size(306, 12);
            this.label_SiteUrlDscript.TabIndex = 0;
            this.label_SiteUrlDscript.Text = "接続するMicrosoft SharePointサイトのURLを入力してください。";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.groupBox_LoginAccount, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.checkBox_AccountSave, 0, 1);
            this.tableLayoutPanel3.Location = new Point(13, 125);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.Size = new Size(354, 152);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // groupBox_LoginAccount
            // 
            this.groupBox_LoginAccount.AutoSize = true;
            this.groupBox_LoginAccount.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.groupBox_LoginAccount.BackColor = SystemColors.Control;
            this.groupBox_LoginAccount.Controls.Add(this.tableLayoutPanel1);
            this.groupBox_LoginAccount.Location = new Point(3, 3);
            this.groupBox_LoginAccount.Name = "groupBox_LoginAccount";
            this.groupBox_LoginAccount.Padding = new Padding(3, 0, 3, 0);
            this.groupBox_LoginAccount.Size = new Size(348, 124);
            this.groupBox_LoginAccount.TabIndex = 0;
            this.groupBox_LoginAccount.TabStop = false;
            this.groupBox_LoginAccount.Text = "アカウント情報";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label_Domain, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_User, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_user, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_password, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox_domain, 1, 2);
            this.tableLayoutPanel1.Location = new Point(6, 19);
            this.tableLayoutPanel1.Margin = new Padding(3, 0, 3, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(336, 93);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label_Domain
            // 
            this.label_Domain.Anchor = AnchorStyles.Right;
            this.label_Domain.AutoSize = true;
            this.label_Domain.Location = new Point(19, 71);
            this.label_Domain.Name = "label_Domain";
            this.label_Domain.Size = new Size(58, 12);
            this.label_Domain.TabIndex = 4;
            this.label_Domain.Text = "ドメイン(&D):";
            // 
            // label_Password
            // 
            this.label_Password.Anchor = AnchorStyles.Right;
            this.label_Password.AutoSize = true;
            this.label_Password.Location = new Point(8, 40);
            this.label_Password.Name = "label_Password";
            this.label_Password.Size = new Size(69, 12);
            this.label_Password.TabIndex = 2;
            this.label_Password.Text = "パスワード(&P):";
            // 
            // label_User
            // 
            this.label_User.Anchor = AnchorStyles.Right;
            this.label_User.AutoSize = true;
            this.label_User.Location = new Point(3, 9);
            this.label_User.Name = "label_User";
            this.label_User.Size = new Size(74, 12);
            this.label_User.TabIndex = 0;
            this.label_User.Text = "ユーザー名(&S):";
            this.label_User.TextAlign = ContentAlignment.TopRight;
            // 
            // textBox_user
            // 
            this.textBox_user.Location = new Point(83, 6);
            this.textBox_user.Margin = new Padding(3, 6, 3, 6);
            this.textBox_user.Name = "textBox_user";
            this.textBox_user.Size = new Size(250, 19);
            this.textBox_user.TabIndex = 1;
            // 
            // textBox_password
            // 
            this.textBox_password.Location = new Point(83, 37);
            this.textBox_password.Margin = new Padding(3, 6, 3, 6);
            this.textBox_password.Name = "textBox_password";
            this.textBox_password.PasswordChar = '*';
            this.textBox_password.Size = new Size(250, 19);
            this.textBox_password.TabIndex = 3;
            // 
            // textBox_domain
            // 
            this.textBox_domain.Location = new Point(83, 68);
            this.textBox_domain.Margin = new Padding(3, 6, 3, 6);
            this.textBox_domain.Name = "textBox_domain";
            this.textBox_domain.Size = new Size(250, 19);
            this.textBox_domain.TabIndex = 5;
            // 
            // checkBox_AccountSave
            // 
            this.checkBox_AccountSave.AutoSize = true;
            this.checkBox_AccountSave.Checked = true;
            this.checkBox_AccountSave.CheckState = CheckState.Checked;
            this.checkBox_AccountSave.Location = new Point(3, 133);
            this.checkBox_AccountSave.Name = "checkBox_AccountSave";
            this.checkBox_AccountSave.Size = new Size(159, 16);
            this.checkBox_AccountSave.TabIndex = 1;
            this.checkBox_AccountSave.Text = "アカウント情報を記憶する(&S)";
            this.checkBox_AccountSave.UseVisualStyleBackColor = true;
            // 
            // panel_Upload
            // 
            this.panel_Upload.Controls.Add(this.tableLayoutPanel6);
            this.panel_Upload.Dock = DockStyle.Fill;
            this.panel_Upload.Location = new Point(0, 0);
            this.panel_Upload.Name = "panel_Upload";
            this.panel_Upload.Padding = new Padding(5, 10, 5, 5);
            this.panel_Upload.Size = new Size(624, 398);
            this.panel_Upload.TabIndex = 3;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel6.Controls.Add(this.label_UploadDiscript, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.splitContainer2, 0, 1);
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Location = new Point(5, 10);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 2;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new Size(614, 383);
            this.tableLayoutPanel6.TabIndex = 0;
            // 
            // label_UploadDiscript
            // 
            this.label_UploadDiscript.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label_UploadDiscript.AutoSize = true;
            this.label_UploadDiscript.Location = new Point(3, 3);
            this.label_UploadDiscript.Margin = new Padding(3, 3, 3, 3);
            this.label_UploadDiscript.Name = "label_UploadDiscript";
            this.label_UploadDiscript.Size = new Size(270, 12);
            this.label_UploadDiscript.TabIndex = 0;
            this.label_UploadDiscript.Text = "送信先のフォルダを選択し、[次へ]ボタンを押して下さい。";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Location = new Point(3, 21);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeView_Folder);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.listView_filelist);
            this.splitContainer2.Size = new Size(608, 359);
            this.splitContainer2.SplitterDistance = 202;
            this.splitContainer2.TabIndex = 35;
            // 
            // treeView_Folder
            // 
            this.treeView_Folder.Dock = DockStyle.Fill;
            this.treeView_Folder.HideSelection = false;
            this.treeView_Folder.ImageIndex = 3;
            this.treeView_Folder.ImageList = this.imageList;
            this.treeView_Folder.Location = new Point(0, 0);
            this.treeView_Folder.Name = "treeView_Folder";
            this.treeView_Folder.SelectedImageIndex = 3;
            this.treeView_Folder.Size = new Size(202, 359);
            this.treeView_Folder.TabIndex = 0;
            // 
            // listView_filelist
            // 
            this.listView_filelist.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_CheckoutUser,
            this.columnHeader_FileSize,
            this.columnHeader_Modified,
            this.columnHeader_Editor});
            this.listView_filelist.Dock = DockStyle.Fill;
            this.listView_filelist.Location = new Point(0, 0);
            this.listView_filelist.Margin = new Padding(0);
            this.listView_filelist.Name = "listView_filelist";
            this.listView_filelist.Size = new Size(402, 359);
            this.listView_filelist.SmallImageList = this.imageList;
            this.listView_filelist.TabIndex = 0;
            this.listView_filelist.UseCompatibleStateImageBehavior = false;
            this.listView_filelist.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Name
            // 
            this.columnHeader_Name.Text = "ファイル名";
            this.columnHeader_Name.Width = 87;
            // 
            // columnHeader_CheckoutUser
            // 
            this.columnHeader_CheckoutUser.Text = "チェックアウトユーザー";
            this.columnHeader_CheckoutUser.Width = 47;
            // 
            // columnHeader_FileSize
            // 
            this.columnHeader_FileSize.Text = "ファイルサイズ";
            this.columnHeader_FileSize.Width = 44;
            // 
            // columnHeader_Modified
            // 
            this.columnHeader_Modified.Text = "更新日";
            this.columnHeader_Modified.Width = 79;
            // 
            // columnHeader_Editor
            // 
            this.columnHeader_Editor.Text = "更新者";
            this.columnHeader_Editor.Width = 77;
            // 
            // panel_Checkin
            // 
            this.panel_Checkin.Controls.Add(this.tableLayoutPanel5);
            this.panel_Checkin.Dock = DockStyle.Fill;
            this.panel_Checkin.Location = new Point(0, 0);
            this.panel_Checkin.Name = "panel_Checkin";
            this.panel_Checkin.Padding = new Padding(10);
            this.panel_Checkin.Size = new Size(624, 398);
            this.panel_Checkin.TabIndex = 0;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 612F));
            this.tableLayoutPanel5.Controls.Add(this.label_ChekinDescription, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.groupBox_FilePropertyInfo, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.label_CheckinComment, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.textBox_CheckinComment, 0, 2);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(10, 10);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new Size(604, 378);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // label_ChekinDescription
            // 
            this.label_ChekinDescription.Anchor = AnchorStyles.Left;
            this.label_ChekinDescription.AutoSize = true;
            this.label_ChekinDescription.Location = new Point(3, 3);
            this.label_ChekinDescription.Margin = new Padding(3, 3, 3, 7);
            this.label_ChekinDescription.Name = "label_ChekinDescription";
            this.label_ChekinDescription.Size = new Size(336, 12);
            this.label_ChekinDescription.TabIndex = 0;
            this.label_ChekinDescription.Text = "ファイルのチェックイン設定について入力し、[完了]ボタンを押して下さい。";
            // 
            // groupBox_FilePropertyInfo
            // 
            this.groupBox_FilePropertyInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)))); 
            this.groupBox_FilePropertyInfo.AutoSize = true;
            this.groupBox_FilePropertyInfo.Controls.Add(this.tableLayoutPanel4);
            this.groupBox_FilePropertyInfo.Controls.Add(this.label_CheckinIndex);
            this.groupBox_FilePropertyInfo.Location = new Point(3, 97);
            this.groupBox_FilePropertyInfo.Margin = new Padding(3, 6, 3, 3);
            this.groupBox_FilePropertyInfo.Name = "groupBox_FilePropertyInfo";
            this.groupBox_FilePropertyInfo.Size = new Size(606, 278);
            this.groupBox_FilePropertyInfo.TabIndex = 3;
            this.groupBox_FilePropertyInfo.TabStop = false;
            this.groupBox_FilePropertyInfo.Text = "ファイルのプロパティ情報";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.BackColor = SystemColors.Control;
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.button_EditIndex, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.radioButton_AutoInput, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.listView_FileProperty, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.radioButton_AlwaysInput, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(3, 15);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.Size = new Size(600, 260);
            this.tableLayoutPanel4.TabIndex = 14;
            // 
            // button_EditIndex
            // 
            this.button_EditIndex.Anchor = AnchorStyles.Right;
            this.button_EditIndex.AutoSize = true;
            this.button_EditIndex.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_EditIndex.Location = new Point(483, 234);
            this.button_EditIndex.MinimumSize = new Size(75, 23);
            this.button_EditIndex.Name = "button_EditIndex";
            this.button_EditIndex.Size = new Size(114, 23);
            this.button_EditIndex.TabIndex = 3;
            this.button_EditIndex.Text = "プロパティの編集(&E)...";
            this.button_EditIndex.UseVisualStyleBackColor = true;
            // 
            // radioButton_AutoInput
            // 
            this.radioButton_AutoInput.AutoSize = true;
            this.radioButton_AutoInput.Location = new Point(3, 25);
            this.radioButton_AutoInput.Name = "radioButton_AutoInput";
            this.radioButton_AutoInput.Size = new Size(218, 16);
            this.radioButton_AutoInput.TabIndex = 1;
            this.radioButton_AutoInput.Text = "ファイルのプロパティ情報を自動で入力(&A)";
            this.radioButton_AutoInput.UseVisualStyleBackColor = true;
            // 
            // listView_FileProperty
            // 
            this.listView_FileProperty.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right))));
            this.listView_FileProperty.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_FieldName,
            this.columnHeader_Required,
            this.columnHeader_Value,
            this.columnHeader_Description});
            this.listView_FileProperty.GridLines = true;
            this.listView_FileProperty.Items.AddRange(new ListViewItem[] {
            listViewItem1});
            this.listView_FileProperty.Location = new Point(3, 47);
            this.listView_FileProperty.Name = "listView_FileProperty";
            this.listView_FileProperty.Size = new Size(594, 181);
            this.listView_FileProperty.TabIndex = 2;
            this.listView_FileProperty.UseCompatibleStateImageBehavior = false;
            this.listView_FileProperty.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_FieldName
            // 
            this.columnHeader_FieldName.Text = "名前";
            this.columnHeader_FieldName.Width = 88;
            // 
            // columnHeader_Required
            // 
            this.columnHeader_Required.Text = "必須入力";
            this.columnHeader_Required.Width = 78;
            // 
            // columnHeader_Value
            // 
            this.columnHeader_Value.Text = "設定値";
            this.columnHeader_Value.Width = 71;
            // 
            // columnHeader_Description
            // 
            this.columnHeader_Description.Text = "説明";
            this.columnHeader_Description.Width = 117;
            // 
            // radioButton_AlwaysInput
            // 
            this.radioButton_AlwaysInput.AutoSize = true;
            this.radioButton_AlwaysInput.Location = new Point(3, 3);
            this.radioButton_AlwaysInput.Name = "radioButton_AlwaysInput";
            this.radioButton_AlwaysInput.Size = new Size(276, 16);
            this.radioButton_AlwaysInput.TabIndex = 0;
            this.radioButton_AlwaysInput.Text = "ファイルをアップロードするときにプロパティ情報を入力(&I)";
            this.radioButton_AlwaysInput.UseVisualStyleBackColor = true;
            // 
            // label_CheckinIndex
            // 
            this.label_CheckinIndex.AutoSize = true;
            this.label_CheckinIndex.Location = new Point(23, 66);
            this.label_CheckinIndex.Name = "label_CheckinIndex";
            this.label_CheckinIndex.Size = new Size(0, 12);
            this.label_CheckinIndex.TabIndex = 13;
            // 
            // label_CheckinComment
            // 
            this.label_CheckinComment.Anchor = AnchorStyles.Left;
            this.label_CheckinComment.AutoSize = true;
            this.label_CheckinComment.Location = new Point(3, 25);
            this.label_CheckinComment.Margin = new Padding(3, 3, 3, 3);
            this.label_CheckinComment.Name = "label_CheckinComment";
            this.label_CheckinComment.Size = new Size(105, 12);
            this.label_CheckinComment.TabIndex = 1;
            this.label_CheckinComment.Text = "チェックインコメント(&C):";
            // 
            // textBox_CheckinComment
            // 
            this.textBox_CheckinComment.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.textBox_CheckinComment.Location = new Point(3, 43);
            this.textBox_CheckinComment.Multiline = true;
            this.textBox_CheckinComment.Name = "textBox_CheckinComment";
            this.textBox_CheckinComment.Size = new Size(606, 45);
            this.textBox_CheckinComment.TabIndex = 2;
            // 
            // button_Help
            // 
            this.button_Help.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.button_Help.AutoSize = true;
            this.button_Help.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_Help.Location = new Point(8, 9);
            this.button_Help.MinimumSize = new Size(75, 23);
            this.button_Help.Name = "button_Help";
            this.button_Help.Size = new Size(75, 23);
            this.button_Help.TabIndex = 1;
            this.button_Help.Text = "ヘルプ(&H)...";
            this.button_Help.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.BorderStyle = BorderStyle.Fixed3D;
            this.label7.Dock = DockStyle.Top;
            this.label7.Location = new Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(624, 2);
            this.label7.TabIndex = 0;
            // 
            // tableLayoutPanel_Buttons
            // 
            this.tableLayoutPanel_Buttons.Anchor = AnchorStyles.Right;
            this.tableLayoutPanel_Buttons.AutoSize = true;
            this.tableLayoutPanel_Buttons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Buttons.ColumnCount = 4;
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Back, 0, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Finish, 2, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Next, 1, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_Cancel, 3, 0);
            this.tableLayoutPanel_Buttons.Location = new Point(306, 9);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 1;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.Size = new Size(312, 23);
            this.tableLayoutPanel_Buttons.TabIndex = 2;
            // 
            // button_Back
            // 
            this.button_Back.Anchor = AnchorStyles.None;
            this.button_Back.AutoSize = true;
            this.button_Back.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_Back.Location = new Point(3, 0);
            this.button_Back.Margin = new Padding(3, 0, 0, 0);
            this.button_Back.MinimumSize = new Size(75, 23);
            this.button_Back.Name = "button_Back";
            this.button_Back.Size = new Size(75, 23);
            this.button_Back.TabIndex = 0;
            this.button_Back.Text = "前へ(&B)";
            this.button_Back.UseVisualStyleBackColor = true;
            // 
            // button_Finish
            // 
            this.button_Finish.Anchor = AnchorStyles.None;
            this.button_Finish.AutoSize = true;
            this.button_Finish.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_Finish.Location = new Point(159, 0);
            this.button_Finish.Margin = new Padding(3, 0, 0, 0);
            this.button_Finish.MinimumSize = new Size(75, 23);
            this.button_Finish.Name = "button_Finish";
            this.button_Finish.Size = new Size(75, 23);
            this.button_Finish.TabIndex = 2;
            this.button_Finish.Text = "完了(&F)";
            this.button_Finish.UseVisualStyleBackColor = true;
            // 
            // button_Next
            // 
            this.button_Next.Anchor = AnchorStyles.None;
            this.button_Next.AutoSize = true;
            this.button_Next.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_Next.Location = new Point(81, 0);
            this.button_Next.Margin = new Padding(3, 0, 0, 0);
            this.button_Next.MinimumSize = new Size(75, 23);
            this.button_Next.Name = "button_Next";
            this.button_Next.Size = new Size(75, 23);
            this.button_Next.TabIndex = 1;
            this.button_Next.Text = "次へ(&N)";
            this.button_Next.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = AnchorStyles.None;
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(237, 0);
            this.button_Cancel.Margin = new Padding(3, 0, 0, 0);
            this.button_Cancel.MinimumSize = new Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // SettingWizardForm
            // 
            this.AcceptButton = this.button_Next;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new Size(624, 442);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(640, 480);
            this.Name = "SettingWizardForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "送信設定";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.panel_Login.ResumeLayout(false);
            this.panel_Login.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox_LoginAccount.ResumeLayout(false);
            this.groupBox_LoginAccount.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel_Upload.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panel_Checkin.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.groupBox_FilePropertyInfo.ResumeLayout(false);
            this.groupBox_FilePropertyInfo.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.tableLayoutPanel_Buttons.PerformLayout();
            base.ResumeLayout(false);

        }
    }
}

/*
 * Drives the settings wizard over its three page handlers for login, upload and check-in, which
 * are held in one array and consulted in that order. ShowWizard starts everything: it initializes
 * each handler from the saved FileUploadSetting, attaches the form's common button events, works
 * out the first page, possibly behind a connection progress dialog, and displays it. Each button
 * click asks every handler for its precondition before moving between pages or closing the form,
 * and DisplayedWizardType records the page shown so the next click knows where to go. Finish also
 * saves every handler's inputs and sets IsFormCloseByButtonOKClick.
 */
using System;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
    /// <summary>
    /// 「ウィザード表示切替機能」の制御クラス
    /// </summary>
    internal class ControlChangeWizardDisplay
    {
        // 以下のメソッドで使用する「ウィザード機能を提供するFormオブジェクト」
        private SettingWizardForm Form { get; set; }

        // 以下のメソッドで使用する「表示中のウィザード区分」
        private WizardType DisplayedWizardType { get; set; }

        /// <summary>
        /// 設定ウィンドウが「完了」ボタンクリックで閉じられたかどうか
        /// </summary>
        public bool IsFormCloseByButtonOKClick { get; set; }

        // 以下のメソッドで使用するWizardComponentオブジェクトのリスト
        private IChangeWizardDisplay[] WizardList = new IChangeWizardDisplay[]{
                    new DisplayLoginWizard(),
                    new DisplayUploadWizard(),
                    new DisplayCheckinWizard()};

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="form">ウィザード機能を提供するFormオブジェクト</param>
        public ControlChangeWizardDisplay(SettingWizardForm form)
        {
            SPWriteLog.Instance.Debug("Start");
            // The wizard starts on the Login page, and the OK flag stays false until Finish
            // completes its save.
            DisplayedWizardType = WizardType.Login;
            Form = form;
            IsFormCloseByButtonOKClick = false;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 各WizardComponentの初期化処理を実行する
        /// </summary>
        private void InitializeComponent()
        {
            SPWriteLog.Instance.Debug("Start");
            FileUploadSetting setting = ControlApplicationSetting.GetFileUploadSetting(Form.GUID);
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                wizComponent.InitializeWizardComponent(Form, setting);
            }
            SetEventCommonButtonClick();
            if (false == System.IO.File.Exists(Form.Help_Provider.HelpNamespace))
            {
                //ヘルプファイルが存在しない場合はヘルプボタンを使用不可にする
                Form.Button_Help.Enabled = false;
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ボタンクリック時に実行される処理を実行する
        /// </summary>
        private void SetFileUploadSettingFromWizardComponent()
        {
            SPWriteLog.Instance.Debug("Start");
            // The saved setting is reloaded from storage by the form's GUID, and each handler then
            // writes its page's inputs into it in list order.
            FileUploadSetting settingInfo = ControlApplicationSetting.GetFileUploadSetting(Form.GUID);
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                wizComponent.SetFileUploadSettingFromWizardComponent(Form, settingInfo);
            }
            //未知のフィールドが設定されている可能性があるので
            //サーバーから持ってきた
            //一覧に登録されたフィールドのみ保存しなおす
            DocLibFieldInformation docLibField = Form.DocLibInfo.FindSelectContentTypeDocLibFieldInfo();
            // When no content type has been selected, the default content type's fields are saved
            // instead.
            if (docLibField == null)
            {
                docLibField = Form.DocLibInfo.FindDefaultContentTypeDocLibFieldInfo();
            }
            System.Collections.Generic.List<TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.FieldInformation> serverFieldinfoList = new System.Collections.Generic.List<TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.FieldInformation>();
            foreach (SPAccessLib.SPObject.SPField.FieldInformation info in docLibField.FieldInfoList)
            {
                // Fields of an unrecognized type are dropped, and each remaining field is copied
                // through the FieldInformation constructor, so the saved list holds plain
                // FieldInformation objects.
                if (typeof(SPAccessLib.SPObject.SPField.UnknownTypeInfo) == info.GetType())
                {
                    continue;
                }
                serverFieldinfoList.Add(new SPAccessLib.SPObject.SPField.FieldInformation(info));
            }
            // The filtered list replaces the one on the form's DocLibInfo entry, and that same
            // entry becomes the setting's field information before the whole setting is written
            // back.
            docLibField.FieldInfoList = serverFieldinfoList;
            settingInfo.DocLibFieldInfo = docLibField;
            ControlApplicationSetting.SetFileUploadSetting(settingInfo);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ボタンクリックによる前提条件を判定する
        /// </summary>
        /// <remarks>
        /// 戻るボタンクリックにより呼ばれる際のチェック処理を行います。
        /// </remarks>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        private bool CheckPreConditionButtonBackClick(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            // Starts true and turns false at the first handler that refuses; handlers after it are
            // not asked. The Next, Finish and Cancel checks below follow the same pattern.
            bool retValue = true;
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                if (false == wizComponent.CheckPreConditionButtonBackClick(wizType))
                {
                    retValue = false;
                    break;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return retValue;
        }

        /// <summary>
        /// ボタンクリックによる前提条件を判定する
        /// </summary>
        /// <remarks>
        /// 次へボタンクリックにより呼ばれる際のチェック処理を行います。
        /// </remarks>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        private bool CheckPreConditionButtonNextClick(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            bool retValue = true;
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                if (false == wizComponent.CheckPreConditionButtonNextClick(wizType))
                {
                    retValue = false;
                    break;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return retValue;
        }

        /// <summary>
        /// ボタンクリックによる前提条件を判定する
        /// </summary>
        /// <remarks>
        /// 完了ボタンクリックにより呼ばれる際のチェック処理を行います。
        /// </remarks>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        private bool CheckPreConditionButtonFinishClick(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            bool retValue = true;
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                if (false == wizComponent.CheckPreConditionButtonFinishClick(wizType))
                {
                    retValue = false;
                    break;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return retValue;
        }

        /// <summary>
        /// ボタンクリックによる前提条件を判定する
        /// </summary>
        /// <remarks>
        /// キャンセルボタンクリックにより呼ばれる際のチェック処理を行います。
        /// </remarks>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        private bool CheckPreConditionButtonCancelClick(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            bool retValue = true;
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                if (false == wizComponent.CheckPreConditionButtonCancelClick(wizType))
                {
                    retValue = false;
                    break;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return retValue;
        }

        /// <summary>
        /// 「Back」ボタンクリック時の処理を定義する
        /// </summary>
        /// <param name="sender">イベントのセンダー</param>
        /// <param name="e">イベントのパラメータ</param>
        private void Event_ButtonBack_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // A refused check returns without changing the page, so DisplayedWizardType stays as
            // it was.
            if (false == CheckPreConditionButtonBackClick(DisplayedWizardType))
            {
                //処理を抜けて、setting.View側にも制御を戻さない
                return;
            }
            // Back goes from Checkin to Upload and from any other page to Login.
            WizardType nextType = (DisplayedWizardType == WizardType.Checkin) ? WizardType.Upload : WizardType.Login;
            ChangeDisplayWizard(nextType);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 「Next」ボタンクリック時の処理を定義する
        /// </summary>
        /// <param name="sender">イベントのセンダー</param>
        /// <param name="e">イベントのパラメータ</param>
        private void Event_ButtonNext_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            SPWriteLog.Instance.Debug("Start");
            if (false == CheckPreConditionButtonNextClick(DisplayedWizardType))
            {
                //処理を抜けて、setting.View側にも制御を戻さない
                return;
            }
            // Next goes from Login to Upload and from any other page to Checkin.
            WizardType nextType = (DisplayedWizardType == WizardType.Login) ? WizardType.Upload : WizardType.Checkin;
            ChangeDisplayWizard(nextType);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 「Finish」ボタンクリック時の処理を定義する
        /// </summary>
        /// <param name="sender">イベントのセンダー</param>
        /// <param name="e">イベントのパラメータ</param>
        private void Event_ButtonFinish_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // If any handler refuses, nothing is saved and the form stays open.
            if (false == CheckPreConditionButtonFinishClick(DisplayedWizardType))
            {
                //処理を抜けて、setting.View側にも制御を戻さない
                SPWriteLog.Instance.Debug("End");
                return;
            }

            // The save runs before the OK flag is set and the form closed, so if the save throws,
            // the flag stays false and the form stays open.
            SetFileUploadSettingFromWizardComponent();

            //設定ウィンドウが"完了"ボタンクリックで閉じられたことをプロパティに記録
            IsFormCloseByButtonOKClick = true;

            //完了ボタンクリックかつ所定の処理実行後にSettingWizardFormを閉じるため
            //setting.Viewには制御を戻さない

            Form.Close();

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 「Cancel」ボタンクリック時の処理を定義する
        /// </summary>
        /// <param name="sender">イベントのセンダー</param>
        /// <param name="e">イベントのパラメータ</param>
        private void Event_ButtonCancel_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // A refused Cancel check keeps the form open.
            if (false == CheckPreConditionButtonCancelClick(DisplayedWizardType))
            {
                //処理を抜けて、setting.View側にも制御を戻さない
                SPWriteLog.Instance.Debug("End");
                return;
            }
            //キャンセルボタンクリックかつ所定の処理実行後にSettingWizardFormを閉じるため
            //setting.Viewには制御を戻さない

            Form.Close();
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 「Help」ボタンクリック時の処理を定義する
        /// </summary>
        /// <param name="sender">イベントのセンダー</param>
        /// <param name="e">イベントのパラメータ</param>
        private void Event_ButtonHelp_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // Opens the help file named by the form's HelpProvider at its topic view; the Help
            // button is disabled during initialization when that file does not exist.
            Help.ShowHelp(SPPluginDefine.EmptyControl,
                          Form.Help_Provider.HelpNamespace,
                          HelpNavigator.Topic);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 共通ボタンにクリック時のイベント処理を割り当てる
        /// </summary>
        private void SetEventCommonButtonClick()
        {
            SPWriteLog.Instance.Debug("Start");
            // The handlers are added with +=, so each ShowWizard call adds them again; call
            // ShowWizard once per form or a click would run its handler twice.
            Form.Button_Back.Click += new EventHandler(Event_ButtonBack_Click);
            Form.Button_Next.Click += new EventHandler(Event_ButtonNext_Click);
            Form.Button_Cancel.Click += new EventHandler(Event_ButtonCancel_Click);
            Form.Button_Finish.Click += new EventHandler(Event_ButtonFinish_Click);
            Form.Button_Help.Click += new EventHandler(Event_ButtonHelp_Click);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 最初に表示すべきWizardの区分を取得する
        /// </summary>
        /// <returns>渡したアカウント情報から取得できたファイル一覧(フォルダ)から判定したWizardタイプ</returns>
        private WizardType GetFirstDisplayWizardType()
        {
            SPWriteLog.Instance.Debug("Start");
            WizardType retValue = WizardType.Login;
            LoginAccountInformation accountInfo = Form.GetAccountInformationFromSettingWizardForm();
            // The first page depends on whether the tree view could be filled using the account:
            // if so, the requested initial page is used, with a requested Login turned into
            // Upload; if not, Login is used when Login was requested, and any other request
            // throws.
            if (Form.UpdateTreeViewFolderFromAccountInfo(accountInfo))
            {
                if (Form.InitializeWizardPanelType != WizardType.Login)
                {
                    retValue = Form.InitializeWizardPanelType;
                }
                else
                {
                    //ファイルアップロード設定画面での最初の表示
                    retValue = WizardType.Upload;
                }
            }
            else if (Form.InitializeWizardPanelType != WizardType.Login)
            {
                // Without a working account a page other than Login cannot be shown, so this is
                // reported as an empty login account error.
                throw new SPControlException(
                    SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_LOGINACCOUNT_EMPTY),
                        SPControlException.SPCTRL_ERROR_LOGINACCOUNT_EMPTY);
            }
            SPWriteLog.Instance.Debug("End");
            return retValue;
        }
        
        /// <summary>
        /// 表示Wizardを切り替える
        /// </summary>
        /// <param name="wizType">次に表示するWizardの区分</param>
        private void ChangeDisplayWizard(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            foreach (IChangeWizardDisplay wizComponent in WizardList)
            {
                wizComponent.ChangeDisplayWizard(wizType);
            }
            // The displayed type is updated only after every handler has switched, and the button
            // handlers read it to choose their next page.
            DisplayedWizardType = wizType;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// マージウィザード機能を実行する
        /// </summary>
        public void ShowWizard()
        {
            SPWriteLog.Instance.Debug("Start");
            // Every handler is initialized from the saved setting and the buttons are wired before
            // the first page is chosen and displayed.
            InitializeComponent();

            ProgressDialog progress = null;
            try
            {
                //前回サイトメタデータ情報取得先情報がある場合は接続中ダイアログを出す
                if ((Form.TextBox_URL.Text != string.Empty)
                 && (Form.TextBox_User.Text != string.Empty))
                {
                    progress = new ProgressDialog();
                    progress.Message = Localizer.Instance.Loc("Connecting to site...");
                    progress.Title = Localizer.Instance.Loc("Connection confirmation");
                    progress.CancelButtonVisible = false;
                    progress.Show(Form);
                }
                WizardType nextType = WizardType.Login;
                try
                {
                    // Access errors while working out the first page propagate when a non-Login
                    // page was requested, with the dialog closed in finally; otherwise the error
                    // is shown and logged and the wizard opens on Login, as nextType keeps its
                    // initial value.
                    nextType = GetFirstDisplayWizardType();
                }
                catch (SPAccessLibException exc)
                {
                    if (Form.InitializeWizardPanelType != WizardType.Login)
                    {
                        throw exc;
                    }
                    if (null != progress)
                    {
                        // The progress dialog is closed before the modal error dialog so it does
                        // not stay on screen behind it.
                        progress.Close();
                    }
                    ErrorMessageForm errorMessageForm = new ErrorMessageForm(exc);
                    // The client window is brought forward first so the centered error dialog is
                    // visible to the user.
                    BringToFrontAndActivate.SetPluginClientWindowForeground();
                    errorMessageForm.StartPosition = FormStartPosition.CenterScreen;
                    errorMessageForm.ShowDialog();
                    SPWriteLog.Instance.Error(exc);
                }
                // The chosen page is displayed even after a handled error.
                ChangeDisplayWizard(nextType);
                if (Form.TextBox_URL.Text == string.Empty)
                {
                    Form.TextBox_URL.Text = "http://";
                }

                BringToFrontAndActivate.Execute(Form);
            }
            finally
            {
                if (null != progress)
                {
                    // Closing in finally keeps the dialog from staying open when an exception
                    // leaves the try block.
                    progress.Close();
                }
            }
            SPWriteLog.Instance.Debug("End");
        }
    }
}

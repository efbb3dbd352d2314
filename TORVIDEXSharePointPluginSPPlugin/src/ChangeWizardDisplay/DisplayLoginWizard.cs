/*
 * Drives the login page of the settings wizard. Account details from FileUploadSetting are shown
 * in the URL, user, password and domain boxes, and on Next the site is contacted to load the
 * document folder tree before the page changes. The shared Form.IsUseInitWizardDisplay flag
 * decides whether that connection runs: it is set when a login box is edited or the folder tree is
 * empty, and the check-in page's Back check clears it. InitializeWizardComponent has to run first
 * to store Form and attach the Validated handlers. A failed connection shows an error dialog and
 * refuses the Next step.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
    using System;
    using System.Windows.Forms;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
    using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;
    using TORVIDEX.SharePointPlugin.SPStandardLib;
    
    /// <summary>ログイン情報設定中の情報を表示するためのクラスです。</summary>
    internal class DisplayLoginWizard : AbstractChangeWizardDisplay
    {
        /// <summary>この Display で制御する WizardType を取得します。</summary>
        private WizardType WizType
        {
            // The overrides that test wizType against this value act only for the login page.
            get { return WizardType.Login; }
        }

        /// <summary>
        /// ログイン画面のログイン情報の文字情報編集にて、Validate が行われた場合に呼び出されます。<br/>
        /// ログイン情報のいずれかが編集されていた場合は、編集状態を解除して、初期化ウィザードを使用するフラグを ON にします。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベント データ</param>
        private void Event_LoginWizardTextBoxCtrls_Validated(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // A user edit in any of the four boxes marks the login as changed. The Modified flags
            // are reset so that leaving a box again without typing does not count as a new change.
            // IsUseInitWizardDisplay stays true until another step clears it.
            if (Form.TextBox_URL.Modified
             || Form.TextBox_User.Modified
             || Form.TextBox_Password.Modified
             || Form.TextBox_Domain.Modified)
            {
                Form.TextBox_URL.Modified = false;
                Form.TextBox_User.Modified = false;
                Form.TextBox_Password.Modified = false;
                Form.TextBox_Domain.Modified = false;
                Form.IsUseInitWizardDisplay = true;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>SettingWizardForm 上で準備したコンポーネントを初期化する処理を書いてください。</summary>
        /// <param name="form">入力ウィザードフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロードの設定情報</param>
        public override void InitializeWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            SPWriteLog.Instance.Debug("Start");

            // この Display で扱う専用の処理を記述します。
            Form = form;
            Form.LoginAccountInfo = fileUploadSetting.AccountInfo;
            
            // When AccountInfo is null, the four boxes are left untouched.
            if (Form.LoginAccountInfo != null)
            {
                // アカウント情報が存在するならば、画面表示に反映する。
                Form.TextBox_URL.Text = Uri.EscapeUriString(Form.LoginAccountInfo.SiteUrl);
                Form.TextBox_User.Text = Form.LoginAccountInfo.UserName;
                Form.TextBox_Password.Text = Form.LoginAccountInfo.Password;
                Form.TextBox_Domain.Text = Form.LoginAccountInfo.Domain;
            }

            // ログイン画面のログイン情報の文字情報編集にて、Validate が行われた場合に呼び出されるメソッドを登録する。
            Form.TextBox_URL.Validated += Event_LoginWizardTextBoxCtrls_Validated;
            // Each call adds another subscription to these handlers.
            Form.TextBox_User.Validated += Event_LoginWizardTextBoxCtrls_Validated;
            Form.TextBox_Password.Validated += Event_LoginWizardTextBoxCtrls_Validated;
            Form.TextBox_Domain.Validated += Event_LoginWizardTextBoxCtrls_Validated;

            SPWriteLog.Instance.Debug("End");
        }
        
        /// <summary>SettingWizardForm のコンポーネントの情報を FileUploadSetting に設定する処理を書いてください。</summary>
        /// <param name="form">入力ウィザードフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロードの設定情報</param>
        public override void SetFileUploadSettingFromWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            SPWriteLog.Instance.Debug("Start");

            // " 接続先 " を設定します。
            fileUploadSetting.AccountInfo.SiteUrl = Uri.UnescapeDataString(form.TextBox_URL.Text);

            // When saving is chosen, the whole AccountInfo is replaced by form.LoginAccountInfo,
            // so the saved values are that object's. In the else branch the existing object keeps
            // the URL written above, its credentials are blanked, and its authentication method is
            // reset to NotDefined.
            if (Form.CheckBox_AccountSave.Checked)
            {
                // アカウント情報を アップロード情報 fileUploadSetting に反映する。
                fileUploadSetting.AccountInfo = form.LoginAccountInfo;
            }
            else
            {
                // アカウント情報を 消去して、fileUploadSetting は URL のみ持つ状態にする。
                fileUploadSetting.AccountInfo.UserName = string.Empty;
                fileUploadSetting.AccountInfo.Password = string.Empty;
                fileUploadSetting.AccountInfo.Domain = string.Empty;
                fileUploadSetting.AccountInfo.AuthMethod = SPAccessLib.SPObject.LoginAccountInformation.AuthenticationMethod.NotDefined;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>この Display に表示 WizardType 情報を指定して設定 Form の TabControl 表示制御を行います。</summary>
        /// <param name="wizType">SettingWizardForm の TabControl の入力コンポーネントの表示情報</param>
        protected override void UpdatePanelVisible(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("PanelDisplay WizardType : " + wizType);

                Form.Panel_Login.Visible = true;
            }
            else
            {
                SPWriteLog.Instance.Debug("PanelHide WizardType : " + wizType);

                Form.Panel_Login.Visible = false;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>この Display に表示 WizardType 情報を指定して設定 Form の ボタンの活性状態を操作します。</summary>
        /// <param name="wizType">SettingWizardForm の TabControl の入力コンポーネントの表示情報</param>
        protected override void UpdateButtonEnable(WizardType wizType)
        {
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                // 各ボタンの状態を更新する
                Form.CommonButtonsAllDisabled();

                // Only Next and Cancel are enabled. The Next check calls this same method in its
                // finally block to restore these buttons after the connection attempt disabled
                // them all.
                Form.Button_Next.Enabled = true;
                Form.Button_Cancel.Enabled = true;

                SPWriteLog.Instance.Debug("End");
            }
        }

        /// <summary>この Display に表示 WizardType 情報を指定して設定 Form の フォーカス状態を操作します。</summary>
        /// <param name="wizType">SettingWizardForm の TabControl の入力コンポーネントの表示情報</param>
        protected override void SetFocus(WizardType wizType)
        {
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");
                Form.TextBox_URL.Focus();
                SPWriteLog.Instance.Debug("End");
            }
        }

        /// <summary>
        /// この Display に表示 WizardType 情報を指定して設定 Form の TabControl で表示を切り換える前に、 
        /// 指定された WizardType の DisplayClass を使用して、対象の TabControl を準備する為の必要な情報を
        /// セットするメソッドです。
        /// </summary>
        /// <param name="wizType">SettingWizardForm の TabControl の入力コンポーネントの表示情報</param>
        protected override void UpdateWizardComponentBeforeChangeDisplay(WizardType wizType)
        {
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                // ファイルアップロードフォルダが設定されていないならば、設定を行うために、初期化ウィザードを起動する。
                int nodeCount = Form.TreeView_Document.Nodes.Count;
                // An empty folder tree means no folder list has been loaded yet, so the connection
                // on Next is forced even when no login box was edited.
                if (nodeCount == 0)
                {
                    Form.IsUseInitWizardDisplay = true;
                }

                SPWriteLog.Instance.Debug("End");
            }
        }

        /// <summary>
        /// 戻るボタンがクリックされる際に確認が行われます。<br />
        /// この idfs で制御する Wizard の切り替えを行わないのであれば、処理をする必要はありません。
        /// </summary>
        /// <param name="wizType">処理対象の WizardType が取得出来ます。</param>
        /// <returns>
        /// 戻るボタンによる Wizard の切り替え処理をキャンセルする場合は、false を返却してください。
        /// このメソッドを実装しない、もしくは true を返却する場合は、戻るボタンによる Wizard の切り替えを行います。
        /// </returns>
        public override bool CheckPreConditionButtonBackClick(WizardType wizType)
        {
            // ログイン画面で戻るボタンを使用することはありえない。
            SPWriteLog.Instance.Debug("Call");
            
            return true;
        }

        /// <summary>
        /// 次へボタンがクリックされる際に確認が行われます。<br />
        /// この idfs で制御する Wizard の切り替えを行わないのであれば、処理をする必要はありません。
        /// </summary>
        /// <param name="wizType">処理対象の WizardType が取得出来ます。</param>
        /// <returns>
        /// 次へボタンによる Wizard の切り替え処理をキャンセルする場合は、false を返却してください。
        /// このメソッドを実装しない、もしくは true を返却する場合は、次へボタンによる Wizard の切り替えを行います。
        /// </returns>
        public override bool CheckPreConditionButtonNextClick(WizardType wizType)
        {
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");

                // 切り替え前チェック : URL の先頭に "http://" 、もしくは "https://" がついていない場合は補完する。
                // 開始位置に " http:// " の文字数の情報を加えて、長さが同じならば、暗黙的に " http:// " の指定がない状態である場合。
                int startIndex = Form.TextBox_URL.Text.IndexOf("://") + "://".Length;
                int length = Form.TextBox_URL.Text.Length;
                if (startIndex != length)
                {
                    Form.TextBox_URL.Text = SPPluginDefine.ToEnableSharePointSiteURL(Form.TextBox_URL.Text);
                }

                // The connection runs only when the login has changed or no folders are loaded.
                // Otherwise Next proceeds with the tree as it is.
                if (Form.IsUseInitWizardDisplay)
                {
                    try
                    {
                        // The progress dialog is created only when both URL and user name are
                        // filled in. Otherwise progress stays null, which the finally block checks
                        // before closing it.
                        ProgressDialog progress = null;
                        try
                        {
                            // URL : ユーザ名 が指定されている場合のみ、"サイトに接続中..." ダイアログを表示する。
                            if (Form.TextBox_URL.Text != string.Empty
                             && Form.TextBox_User.Text != string.Empty)
                            {
                                progress = new ProgressDialog();
                                progress.Message = Localizer.Instance.Loc("Connecting to site...");
                                progress.Title = Localizer.Instance.Loc("Connection confirmation");
                                progress.CancelButtonVisible = false;

                                progress.Show(Form);
                            }

                            // The buttons stay disabled for the whole connection attempt. The
                            // outer finally restores them through UpdateButtonEnable whether the
                            // attempt succeeds or fails.
                            Form.CommonButtonsAllDisabled();
                            
                            // 認証の自動判別
                            SPAccessLib.SPObject.LoginAccountInformation loginAccountInfo
                                = Form.GetAccountInformationFromSettingWizardForm();
                            // The authentication method is settled on the same account object that
                            // is then passed to UpdateTreeViewFolderFromAccountInfo.
                            CheckConnection.ValidateAuthMethod(loginAccountInfo);

                            // SharePoint のフォルダ情報を TreeView を更新して取得するメソッドを実行。
                            // エラーが発生した場合は次へボタンの遷移は拒絶する。
                            bool isGotTreeViewFolder = Form.UpdateTreeViewFolderFromAccountInfo(loginAccountInfo);
                            // A false result is turned into an exception, so it takes the same
                            // error-dialog path as a connection failure.
                            if (!isGotTreeViewFolder)
                            {
                                // フォルダ一覧の取得に失敗しました。ドキュメント ライブラリかフォルダが存在しません。
                                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_LOGINACCOUNT_EMPTY), SPControlException.SPCTRL_ERROR_LOGINACCOUNT_EMPTY);
                            }
                        }
                        catch
                        {
                            // The rethrow lets the finally below close the progress dialog before
                            // the outer handlers open the error dialog.
                            throw;
                        }
                        finally
                        {
                            if (progress != null)
                            {
                                progress.Close();
                            }
                        }
                    }
                    catch (SPAccessLibException se)
                    {
                        // Activate brings the wizard forward before the modal error dialog opens,
                        // and returning false keeps the wizard on the login page.
                        ErrorMessageForm errorMessageForm = new ErrorMessageForm(se);
                        Form.Activate();
                        errorMessageForm.ShowDialog();

                        SPWriteLog.Instance.Error(se);
                        return false;
                    }
                    catch (Exception et)
                    {
                        // An exception of any other type is wrapped as a connection failure
                        // carrying its message, so the same error dialog can show it.
                        ErrorMessageForm errorMessageForm = new ErrorMessageForm(new SPAccessLibException(et.Message, SPAccessLibException.SPACCESS_ERROR_CONNECT_FAILED));
                        Form.Activate();
                        errorMessageForm.ShowDialog();

                        SPWriteLog.Instance.Error(et);
                        return false;
                    }
                    finally
                    {
                        UpdateButtonEnable(wizType);
                    }

                    SPWriteLog.Instance.Debug("End");
                }
            }

            // On success IsUseInitWizardDisplay is left as it is; the check-in page's Back check
            // is what clears it.
            return true;
        }

        /// <summary>
        /// 完了ボタンがクリックされる際に確認が行われます。<br />
        /// この idfs で制御する Wizard の切り替えを行わないのであれば、処理をする必要はありません。
        /// </summary>
        /// <param name="wizType">処理対象の WizardType が取得出来ます。</param>
        /// <returns>
        /// 完了ボタンによる Wizard アプリケーションの終了処理をキャンセルする場合は、false を返却してください。
        /// このメソッドを実装しない、もしくは true を返却する場合は、完了ボタンによる Wizard アプリケーションを終了します。
        /// </returns>
        public override bool CheckPreConditionButtonFinishClick(WizardType wizType)
        {
            // ログイン画面で完了ボタンが使用されることはありえない。
            SPWriteLog.Instance.Debug("Call");
            
            return true;
        }

        /// <summary>
        /// 中止ボタンがクリックされる際に確認が行われます。<br />
        /// この idfs で制御する Wizard の切り替えを行わないのであれば、処理をする必要はありません。
        /// </summary>
        /// <param name="wizType">処理対象の WizardType が取得出来ます。</param>
        /// <returns>
        /// 中止ボタンによる Wizard アプリケーションの終了処理をキャンセルする場合は、false を返却してください。
        /// このメソッドを実装しない、もしくは true を返却する場合は、中止ボタンによる Wizard アプリケーションを終了します。
        /// </returns>
        public override bool CheckPreConditionButtonCancelClick(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Call");
            return true;
        }
    }
}

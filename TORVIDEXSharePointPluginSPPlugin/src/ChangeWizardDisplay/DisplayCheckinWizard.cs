/*
 * Drives the check-in page of the settings wizard. It loads the check-in comment and the
 * index-input mode from a FileUploadSetting into the form, keeps the file-property list in step
 * with the two radio buttons, and writes the choices back. InitializeWizardComponent has to run
 * first, because it stores the form in Form and attaches the click and radio handlers that the
 * later methods use. Before the page is shown, UpdateWizardComponentBeforeChangeDisplay may fetch
 * document-library details and rebuild the list. It uses shared flags on the form so the list is
 * refreshed only on first display or after a new folder is chosen. The Finish check blocks closing
 * while an enabled list has a required row with no value.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
    using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;
    using TORVIDEX.SharePointPlugin.SPStandardLib;
    using TORVIDEX.UI;
    
    /// <summary>登録情報入力中の情報を表示するためのクラスです。</summary>
    internal class DisplayCheckinWizard : AbstractChangeWizardDisplay
    {
        /// <summary>この Display で制御する WizardType を取得します。</summary>
        private WizardType WizType
        {
            // The overrides that compare their wizType argument with this value act only for the
            // check-in page. UpdatePanelVisible uses it to decide whether Panel_Checkin is shown
            // or hidden.
            get { return WizardType.Checkin; }
        }

        /// <summary>InitializeWizard にて インデックス情報自動入力の値を指定した際に、画面の状態を更新します。</summary>
        private void UpdateListViewFilePropertyFormState()
        {
            // Only the Checked state of the two radio buttons decides the layout, and if neither
            // is checked the list and button are left as they are. AlwaysInput greys and locks the
            // list, and that disabled state later makes the Finish check skip the required-value
            // test.
            if (Form.RadioButton_AlwaysInput.Checked)
            {
                SPWriteLog.Instance.Debug("RadioButton_AlwaysInput.Checked : true");
                
                // 登録情報が入力用のリストを編集不可にして、見た目もグレーに変更します。
                Form.ListView_FileProperty.Enabled = false;
                Form.ListView_FileProperty.ForeColor = Color.Gray;
                Form.ListView_FileProperty.Scrollable = false;

                // "登録情報入力" ボタンを aero ウィザードデザインに合わせて非活性にします。
                Form.Button_EditFileProperty.Enabled = false;
            }
            else if (Form.RadioButton_AutoInput.Checked)
            {
                SPWriteLog.Instance.Debug("RadioButton_AutoInput.Checked : true");
                
                // 使用するコンテンツタイプの、プロパティ一覧を再取得して、登録情報リストを更新します。
                List<FieldInformation> infoList = Form.DocLibInfo.FindSelectContentTypeFieldInfoList();
                RefreshListViewFromFieldInfoList(Form.ListView_FileProperty, infoList);
                
                // 登録情報が入力用のリストを編集可能にして、見た目もグレーから元に戻します。
                Form.ListView_FileProperty.Enabled = true;

                // "登録情報入力" ボタンを aero ウィザードデザインに合わせて活性にします。
                Form.Button_EditFileProperty.Enabled = true;
                // SystemPens.ControlText supplies the system text colour, which undoes the Gray
                // set in the AlwaysInput branch.
                Form.ListView_FileProperty.ForeColor = SystemPens.ControlText.Color;
                Form.ListView_FileProperty.Scrollable = true;
            }
        }

        /// <summary>"登録情報入力" ボタンを押下した際に呼び出されるメソッドです。</summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベント データ</param>
        private void Event_ButtonEdit_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // 登録情報入力ダイアログを表示して登録情報の編集を受け付けます。
            var dialog = new EditFieldForm(
                 Form.GetAccountInformationFromSettingWizardForm(),
                 Form.DocLibInfo,
                 Form.RadioButton_AutoInput.Checked);
            // The dialog receives the current account, the shared DocLibInfo and the auto-input
            // flag. After it closes, the list is rebuilt from DocLibInfo, not from the dialog
            // object.
            DialogResult result = dialog.ShowDialog();
            // 閉じたダイアログはここで破棄する (破棄しないと後のファイナライザが閉じた後の親フォームに触れる)
            dialog.Dispose();

            // キャンセルでないならば、ListView の内容を更新する。
            if (DialogResult.Cancel != result)
            {
                // 総合的に選択されたコンテンツタイプの、プロパティ一覧の FieldInformation のリストを更新して、それを表示します。
                List<FieldInformation> infoList = Form.DocLibInfo.FindSelectContentTypeFieldInfoList();
                RefreshListViewFromFieldInfoList(Form.ListView_FileProperty, infoList);
            }

            SPWriteLog.Instance.Trace("DialogResult:" + result);
            SPWriteLog.Instance.Debug("End");
        }
        
        /// <summary>"入力値を使用" ラジオボタンの値が変更された際のイベントハンドラです。</summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベント データ</param>
        private void Event_RadioButton_AlwaysInput_CheckedChanged(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // If selecting one radio button also clears the other, both handlers fire and this
            // update runs twice. It reads only the current Checked values, so the second run
            // produces the same layout.
            UpdateListViewFilePropertyFormState();
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>"フォーム情報から自動入力" ラジオボタンの値が変更された際のイベントハンドラです。</summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベント データ</param>
        private void Event_RadioButton_AutoInput_CheckedChanged(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            UpdateListViewFilePropertyFormState();
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>SettingWizardForm 上で準備したコンポーネントを初期化する処理を書いてください。</summary>
        /// <param name="form">入力ウィザードフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロードの設定情報</param>
        public override void InitializeWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            // The radio buttons below are set before their CheckedChanged handlers are attached,
            // so no layout update runs here; the list state is first applied in
            // UpdateWizardComponentBeforeChangeDisplay. Each call adds another subscription to
            // every handler.
            SPWriteLog.Instance.Debug("Start");

            // この Display で扱う専用の処理を記述します。
            Form = form;
            
            // チェックインコメントを登録します。
            if (fileUploadSetting.CheckinComment != null)
            {
                // A null CheckinComment leaves whatever text the box already holds.
                Form.TextBox_CheckinComment.Text = fileUploadSetting.CheckinComment;
            }

            // インデックス情報の自動入力を初期化します。
            if (!fileUploadSetting.IsAutoInputIndex)
            {
                // 常に入力値の場合
                Form.RadioButton_AlwaysInput.Checked = true;
            }
            else
            {
                // フォーム情報からの自動入力の場合
                Form.RadioButton_AutoInput.Checked = true;
            }
            
            // Form の " 登録情報入力 " ボタンがクリックされたイベントのハンドラを登録
            Form.Button_EditFileProperty.Click += Event_ButtonEdit_Click;
            
            // "入力値を使用" ラジオボタンの値が変更された際のイベントハンドラを登録
            Form.RadioButton_AlwaysInput.CheckedChanged += Event_RadioButton_AlwaysInput_CheckedChanged;
            
            // "フォーム情報から自動入力" ラジオボタンの値が変更された際のイベントハンドラを登録
            Form.RadioButton_AutoInput.CheckedChanged += Event_RadioButton_AutoInput_CheckedChanged;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>SettingWizardForm のコンポーネントの情報を FileUploadSetting に設定する処理を書いてください。</summary>
        /// <param name="form">入力ウィザードフォーム</param>
        /// <param name="fileUploadSetting">ファイルアップロードの設定情報</param>
        public override void SetFileUploadSettingFromWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting)
        {
            // Reads the form argument, not the stored Form. The auto-input flag comes only from
            // RadioButton_AutoInput, so a state with neither button checked is saved as false.
            SPWriteLog.Instance.Debug("Start");

            // " チェックインコメント " を設定します。
            fileUploadSetting.CheckinComment = form.TextBox_CheckinComment.Text;

            // " インデックス情報 " を設定します。
            fileUploadSetting.IsAutoInputIndex = form.RadioButton_AutoInput.Checked;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>この Display に表示 WizardType 情報を指定して設定 Form の TabControl を表示制御を行います。</summary>
        /// <param name="wizType">SettingWizardForm の TabControl の入力コンポーネントの表示情報</param>
        protected override void UpdatePanelVisible(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            // Called with the target page on a page change. The panel is shown only when that
            // target is the check-in page and hidden for any other target.
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("PanelDisplay WizardType : " + wizType);
                
                Form.Panel_Checkin.Visible = true;
            }
            else
            {
                SPWriteLog.Instance.Debug("PanelHide WizardType : " + wizType);
                
                Form.Panel_Checkin.Visible = false;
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

                // When the wizard began at the login page, Back stays enabled so the user can
                // return there. Otherwise only Finish and Cancel are shown. The login branch
                // leaves Visible untouched, so the buttons keep their earlier visibility.
                if (WizardType.Login == Form.InitializeWizardPanelType)
                {
                    // 閉じるボタンを表示する必要がある。
                    Form.Button_Back.Enabled = true;
                    Form.Button_Finish.Enabled = true;
                    Form.Button_Cancel.Enabled = true;
                }
                else
                {
                    // aero ウィザードデザインに従い、閉じるボタンのみ表示する。
                    Form.Button_Help.Visible = false;
                    Form.Button_Back.Visible = false;
                    Form.Button_Next.Visible = false;
                    Form.Button_Finish.Visible = true;
                    Form.Button_Cancel.Visible = true;

                    Form.Button_Finish.Enabled = true;
                    Form.Button_Cancel.Enabled = true;
                }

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
                Form.TextBox_CheckinComment.Focus();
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

                // When the wizard was opened on this page, DocLibInfo is fetched here for the
                // selected tree node. This happens before the list rebuild and state update below,
                // which read the field information.
                if (Form.InitializeWizardPanelType == WizardType.Checkin)
                {
                    // 初期化ウィザードがこの画面から開始された場合は、選択中のフォルダのドキュメントライブラリ情報を取得する。
                    var fieldInfoService = new SPAccessFieldInformationService(Form.GetAccountInformationFromSettingWizardForm());
                    fieldInfoService.SetSelectedFileUploadTreeNodeInfo(Form.SelectedTreeNodeInfo);
                    Form.DocLibInfo = fieldInfoService.GetDocLibInfo();
                }

                // The list is reloaded from FileUploadSetting only on the first display or after a
                // folder change, so values entered on an earlier visit survive. For example, first
                // display gives flags (folder false, displayed false) and a rebuild; going Back
                // and returning with no new folder gives (false, true), and the list is kept.
                if (Form.IsTreeViewFolderSelected || !Form.IsCheckinWizardOnceDisplayed)
                {
                    // フォルダが選択されたもしくは、画面に表示するのが始めてであるならば、FileUploadSetting の内容から登録情報リストを更新する。
                    var infoList = GetFieldInfoListFromFileUploadSetting();
                    RefreshListViewFromFieldInfoList(Form.ListView_FileProperty, infoList);
                    Form.ListView_FileProperty.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

                    // Clearing the folder flag consumes it, so the next display of this page keeps
                    // the list unless another folder is selected.
                    Form.IsTreeViewFolderSelected = false;
                    // Applies the radio-button layout. In AutoInput mode this replaces the rows
                    // just loaded with DocLibInfo's field list.
                    UpdateListViewFilePropertyFormState();
                }

                // Set after the check above, so the first display still counts as unseen when
                // deciding whether to rebuild.
                if (!Form.IsCheckinWizardOnceDisplayed)
                {
                    // チェックインウィザードの画面に表示されたことを伝える。
                    Form.IsCheckinWizardOnceDisplayed = true;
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
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");
                // With this flag cleared, the login page's Next check does not reconnect when
                // moving forward again. It reconnects only if a login box is edited, because the
                // Validated handler sets the flag back to true.
                Form.IsUseInitWizardDisplay = false;
                SPWriteLog.Instance.Debug("End");
            }

            // Back is never blocked from this page.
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
            // チェインウィザードは登録情報が欠けたままで遷移することはないのでチェックする必要は無し。
            SPWriteLog.Instance.Debug("Call");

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
            if (wizType == WizType)
            {
                SPWriteLog.Instance.Debug("Start");
                // The list is disabled in AlwaysInput mode, so required values are checked only
                // when entries come from the list.
                if (Form.ListView_FileProperty.Enabled)
                {
                    // 登録情報入力に必須入力項目があるなら、値が設定されているかを検査する。
                    int requiredMemberIndex = -1;
                    int dataMemberIndex = -1;
                    int index = 0;
                    
                    // Index 情報へのアクセス番号を取得する。
                    foreach (ColumnHeader member in Form.ListView_FileProperty.Columns)
                    {
                        // Columns are found by their localized header text, and a header that does
                        // not match Loc("Required") or Loc("Value") leaves its index at -1.
                        // Example: headers Name, Required, Value give requiredMemberIndex 1 and
                        // dataMemberIndex 2.
                        if (member.Text == Localizer.Instance.Loc("Required"))
                        {
                            requiredMemberIndex = index;
                        }

                        if (member.Text == Localizer.Instance.Loc("Value"))
                        {
                            dataMemberIndex = index;
                        }

                        index++;
                    }

                    // 必須入力であって、設定が行われていないかを調べる。
                    bool isRequiredInputError = false;
                    foreach (ListViewItem itemLines in Form.ListView_FileProperty.Items)
                    {
                        // A row counts as required only if it has the Required column and that
                        // cell reads Loc("Yes"). Such a row fails when the Value column was not
                        // found, is beyond the row's subitems, or is empty. With the example
                        // columns, the row (Title, Yes, "") fails and (Title, No, "") passes. The
                        // first failure ends the scan.
                        if ((0 <= requiredMemberIndex)
                            && (requiredMemberIndex < itemLines.SubItems.Count)
                            && (itemLines.SubItems[requiredMemberIndex].Text == Localizer.Instance.Loc("Yes")))
                        {
                            if ((dataMemberIndex < 0) || (itemLines.SubItems.Count <= dataMemberIndex)
                             || (itemLines.SubItems[dataMemberIndex].Text == string.Empty))
                            {
                                // エラー発生。
                                isRequiredInputError = true;
                                break;
                            }
                        }
                    }

                    // 必須入力エラーがあるなら、完了ボタンの遷移を拒絶する。
                    if (isRequiredInputError)
                    {
                        // 必須入力項目が入力できていないことを通知する。
                        string message = Localizer.Instance.Loc("Item that needs to be input has not been input.");
                        // The message box is shown and false is returned, so the wizard stays open
                        // on this page for the user to fill in the value.
                        TorvidexMessageBox.Show(
                            message,
                            Localizer.Instance.Loc("Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            Localizer.localeID);

                        SPWriteLog.Instance.Error(message);
                        return false;
                    }
                }

                SPWriteLog.Instance.Debug("End");
            }
            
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
            // Cancel is allowed whatever the target page is.
            return true;
        }
    }
}

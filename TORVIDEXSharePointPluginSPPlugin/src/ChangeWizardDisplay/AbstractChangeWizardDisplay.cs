/*
 * Shared base for the wizard page handlers: subclasses supply component setup, saving their inputs
 * into a FileUploadSetting, the four button precondition checks and the four display-update steps,
 * while this class fixes the order in which a page switch runs them. It also offers two helpers
 * for pages that show document library fields: GetFieldInfoListFromFileUploadSetting picks the
 * field list of the saved content type, or the default one, and overlays saved values, and
 * RefreshListViewFromFieldInfoList renders such a list into a ListView. Both helpers can read the
 * protected Form property, so a subclass has to assign it before calling them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
    /// <summary>
    /// IChangeWizardDisplayの抽象クラス
    /// </summary>
    /// <remarks>
    /// IChangeWizardDisplayの共通機能を実装する
    /// </remarks>
    internal abstract class AbstractChangeWizardDisplay : IChangeWizardDisplay
    {
        /// <summary>
        /// Wizardコンポーネントの初期化
        /// </summary>
        /// <param name="form">ウィザード機能を提供するFormオブジェクト</param>
        /// <param name="fileUploadSetting">ファイルアップロードで使用する設定情報</param>
        public abstract void InitializeWizardComponent(SettingWizardForm form,
                                             FileUploadSetting fileUploadSetting);

        /// <summary>
        /// Wizardコンポーネントから情報を取得してファイルアップロード設定情報を更新する
        /// </summary>
        /// <param name="form">ウィザード機能を提供するFormオブジェクト</param>
        /// <param name="fileUploadSetting">ファイルアップロードで使用する設定情報</param>
        public abstract void SetFileUploadSettingFromWizardComponent(SettingWizardForm form,
                                                           FileUploadSetting fileUploadSetting);

        /// <summary>
        /// Wizardの表示切替前にWizardコンポーネントに対して行う処理
        /// </summary>
        /// <param name="wizType">表示するWizardの区分</param>
        protected abstract void UpdateWizardComponentBeforeChangeDisplay(WizardType wizType);

        /// <summary>
        /// Wizardの表示切替を行うパネルの表示を更新する
        /// </summary>
        /// <param name="wizType">表示するWizardの区分</param>
        protected abstract void UpdatePanelVisible(WizardType wizType);

        /// <summary>
        /// 特定ボタン(戻る/進む/完了/キャンセル)の活性/非活性を更新する
        /// </summary>
        /// <param name="wizType">表示するWizardの区分</param>
        protected abstract void UpdateButtonEnable(WizardType wizType);

        /// <summary>
        /// カーソルフォーカスを更新する
        /// </summary>
        /// <param name="wizType">表示するWizardの区分</param>
        protected abstract void SetFocus(WizardType wizType);

        /// <summary>
        /// ウィザード機能を提供するFormオブジェクト
        /// </summary>
        protected SettingWizardForm Form { get; set; }

        #region ボタンクリックによる前提条件を判定するメソッド

        /// <summary>
        /// 戻るボタンクリックにより呼ばれる際のチェック処理
        /// </summary>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        public abstract bool CheckPreConditionButtonBackClick(WizardType wizType);

        /// <summary>
        /// 次へボタンクリックにより呼ばれる際のチェック処理
        /// </summary>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        public abstract bool CheckPreConditionButtonNextClick(WizardType wizType);

        /// <summary>
        /// 完了ボタンクリックにより呼ばれる際のチェック処理
        /// </summary>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        public abstract bool CheckPreConditionButtonFinishClick(WizardType wizType);

        /// <summary>
        /// キャンセルボタンクリックにより呼ばれる際のチェック処理
        /// </summary>
        /// <param name="wizType">現在表示しているWizardの区分</param>
        /// <returns>チェック結果</returns>
        public abstract bool CheckPreConditionButtonCancelClick(WizardType wizType);
        #endregion

        /// <summary>
        /// 表示用の文字列を作る
        /// </summary>
        /// <param name="input">元文字列</param>
        /// <returns>表示用文字列</returns>
        private string EscapeListViewItemText(string input)
        {
            SPWriteLog.Instance.Debug("Start");
            // 文字列長が255文字超であれば、最初の255文字+"..."に置換する
            string result = input;
            // Lengths up to 255 are kept as they are; for example a 300-character string becomes
            // its first 255 characters plus "...", 258 in all. The input must not be null, as
            // Length is read directly.
            if (input.Length > 255)
            {
                result = input.Substring(0, 255) + "...";
            }
            SPWriteLog.Instance.Debug("End");
            return result;
        }

        /// <summary>
        /// フィールド情報の一覧を表示する
        /// </summary>
        /// <param name="listView">表示に使用するリストビューオブジェクト</param>
        /// <param name="fieldinfoList">表示する元となる情報の一覧</param>
        protected void RefreshListViewFromFieldInfoList(ListView listView,
                                                        List<FieldInformation> fieldinfoList)
        {
            SPWriteLog.Instance.Debug("Start");
            // A null list returns before the Clear below, so the ListView keeps whatever rows it
            // already showed.
            if (fieldinfoList == null)
            {
                SPWriteLog.Instance.Debug("fieldinfoList is null");
                SPWriteLog.Instance.Debug("End");
                return;
            }

            // Clearing first makes each call replace the rows rather than append to them.
            listView.Items.Clear();
            foreach (FieldInformation info in fieldinfoList)
            {
                // The flags are strings compared case-sensitively with "TRUE", so any other value,
                // including "True" or empty, counts as false.
                if (info.ReadOnly == "TRUE" || info.Hidden == "TRUE")
                {
                    // 読み取り専用もしくは非表示属性が含まれていたら対象外
                    continue;
                }
                // ファイル名はアップロードするファイルの名前を使うので、編集フォームと同じく一覧に出さない
                if (info.Type == FieldType.Attachments.ToString() || info.Type == FieldType.File.ToString())
                {
                    continue;
                }
                // Each row gets its sub-items in this order: display name, required Yes/No, the
                // formatted value, then the description; the order must match the ListView's
                // columns.
                ListViewItem item = listView.Items.Add(EscapeListViewItemText(info.DisplayName));
                bool required = (info.Required == "TRUE");
                item.SubItems.Add((required) ? Localizer.Instance.Loc("Yes") : Localizer.Instance.Loc("No"));
                // フィールド型ごとに表示値を制御する
                if (info.Type == FieldType.Boolean.ToString())
                {
                    // Only the exact value "1" shows as Yes; "0", empty or anything else shows as
                    // No.
                    item.SubItems.Add(info.FieldValue == "1"
                                      ? Localizer.Instance.Loc("Yes") : Localizer.Instance.Loc("No"));
                }
                else if (info.Type == FieldType.MultiChoice.ToString())
                {
                    string value = string.Empty;
                    // Splits the ";#"-separated choices and rejoins them with "; ": for example
                    // ";#A;#B;#" becomes "\nA\nB\n", is trimmed to "A\nB" and shown as "A; B".
                    value = info.FieldValue.Replace(";#", "\n").Trim(new char[] {'\n'}).Replace("\n", "; ");
                    item.SubItems.Add(EscapeListViewItemText(value));
                }
                else if (info.Type == FieldType.Choice.ToString())
                {
                    item.SubItems.Add(EscapeListViewItemText(info.FieldValue));
                }
                else if (info.Type == FieldType.Number.ToString())
                {
                    // The cast requires every Number-typed entry to be a TypeNumberInfo instance;
                    // any other type here raises InvalidCastException.
                    TypeNumberInfo numInfo = (TypeNumberInfo)info;
                    if (numInfo.Percentage == "TRUE")
                    {
                        double val = 0.0d;
                        string dspVal = numInfo.FieldValue;
                        // A percentage is stored as a fraction and shown times 100, so "0.25"
                        // displays as "25%"; a value that does not parse is shown unchanged
                        // without a percent sign.
                        if (double.TryParse(info.FieldValue, out val) == true)
                        {
                            dspVal = (val * 100).ToString() + "%";
                        }
                        item.SubItems.Add(EscapeListViewItemText(dspVal));
                    }
                    else
                    {
                        item.SubItems.Add(EscapeListViewItemText(info.FieldValue));
                    }
                }
                else if (info.Type == FieldType.User.ToString() || info.Type == FieldType.UserMulti.ToString())
                {
                    string dspVal = string.Empty;
                    // When the logged-in account lacks the needed rights, the value is replaced by
                    // a red warning. Turning off UseItemStyleForSubItems on the row just added
                    // lets the sub-item's own red colour show, and it also keeps the row out of
                    // the yellow highlight below.
                    if (((TypeUserInfo)info).IsUnauthorized(Form.GetAccountInformationFromSettingWizardForm()) == true)
                    {
                        dspVal = Localizer.Instance.Loc("Setting cannot be changed without appropriate privileges.");
                        item.SubItems.Add(EscapeListViewItemText(dspVal),Color.Red, item.BackColor, item.Font);
                        listView.Items[listView.Items.Count - 1].UseItemStyleForSubItems = false;
                    }
                    else
                    {
                        // The value alternates ID and name separated by ";#", and the isId toggle
                        // skips every ID. For example "1;#UserA;#2;#UserB" splits into [1, UserA,
                        // 2, UserB], collects "UserA;UserB;", and is shown as "UserA, UserB".
                        string v1 = info.FieldValue.Replace(";#", "\n").Trim(new char[] { '\n' });
                        string[] dspArray = v1.Split(new char[] { '\n' });
                        bool isId = true;
                        foreach (string val in dspArray)
                        {
                            if (isId == true)
                            {
                                isId = false;
                                continue;
                            }
                            else
                            {
                                isId = true;
                            }
                            dspVal += val + ";";
                        }
                        dspVal = dspVal.Trim(new char[] { ';' }).Replace(";", ", ");
                        item.SubItems.Add(EscapeListViewItemText(dspVal));
                    }
                    
                }
                else if (info.Type == FieldType.Lookup.ToString() || info.Type == FieldType.LookupMulti.ToString())
                {
                    // Any ";;#" is swapped for "\r" so the ";#" split does not cut into it, then
                    // restored before splitting. As with users, ID and text alternate and only the
                    // text entries are kept, so "3;#X;#5;#Y" shows as "X, Y". Entries are gathered
                    // with "\n", so semicolons inside a value are not turned into commas.
                    string v1 = info.FieldValue.Replace(";;#", "\r");
                    v1 = v1.Replace(";#", "\n").Trim(new char[] { '\n' });
                    v1 = v1.Replace("\r", ";;#");
                    string[] dspArray = v1.Split(new char[] { '\n' });
                    bool isId = true;
                    string dspVal = string.Empty;
                    foreach (string val in dspArray)
                    {
                        if (isId == true)
                        {
                            isId = false;
                            continue;
                        }
                        else
                        {
                            isId = true;
                        }
                        dspVal += val + "\n";
                    }
                    dspVal = dspVal.Trim(new char[] { '\n' }).Replace("\n", ", ");
                    item.SubItems.Add(EscapeListViewItemText(dspVal));
                }
                else if (info.Type == FieldType.DateTime.ToString() && info.FieldValue == "DateTimeToday")
                {
                    // A date field holding the token "DateTimeToday" is not shown raw; the row
                    // shows a localized phrase instead.
                    item.SubItems.Add(Localizer.Instance.Loc("Date file is sent"));
                }
                else
                {
                    //値をそのまま表示
                    Color itemColor = item.ForeColor;
                    // Fields of an unrecognized type are shown in red; UseItemStyleForSubItems
                    // must be off for the sub-item colour to apply, which also excludes these rows
                    // from the yellow highlight.
                    if (info.GetType() == typeof(UnknownTypeInfo))
                    {
                        item.UseItemStyleForSubItems = false;
                        itemColor = Color.Red;
                    }
                    // Every remaining type is shown verbatim, in the row's own foreground colour
                    // unless it was switched to red above.
                    item.SubItems.Add(EscapeListViewItemText(info.FieldValue),
                                      itemColor, item.BackColor, item.Font);
                }

                // 説明の値を取得する
                item.SubItems.Add(EscapeListViewItemText(info.Description));

                // 必須だけど値が入っていないものは背景黄色で表示する
                if ((required == true) && (info.FieldValue == string.Empty)
                 && (listView.Items[listView.Items.Count - 1].UseItemStyleForSubItems == true))
                {
                    // Only rows that are required, have exactly an empty string as value and still
                    // use the item style are highlighted; rows carrying a red warning or an
                    // unknown type keep their background.
                    listView.Items[listView.Items.Count - 1].BackColor = Color.Yellow;
                }
            }
            // 各カラムサイズをカラムヘッダの値に合わせる
            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

            SPWriteLog.Instance.Debug("End");
        }
 
        /// <summary>
        /// ファイルアップロード設定からフィールド情報の一覧を取得する
        /// </summary>
        /// <returns>ファイルアップロード設定の保存値から取得したフィールド情報の一覧</returns>
        protected List<FieldInformation> GetFieldInfoListFromFileUploadSetting()
        {
            SPWriteLog.Instance.Debug("Start");

            // ファイルアップロード設定をファイルから取得
            FileUploadSetting settingInfo = ControlApplicationSetting.GetFileUploadSetting(Form.GUID);

            // Stays null when no saved setting exists for this form's GUID;
            // RefreshListViewFromFieldInfoList then leaves its list untouched.
            List<FieldInformation> fieldinfoList = null;

            // ファイルからアップロード設定済み値を取得できた場合は、保存値をセットしておく
            if (null != settingInfo)
            {
                //コンテンツタイプ情報が取得されているか確認する
                string contentTypeId = settingInfo.DocLibFieldInfo.ContentTypeInfo.ID;
                // Only a saved, non-empty content type ID leads to the saved-type path; otherwise
                // the default content type is used below without overlaying saved values.
                if (contentTypeId != null && contentTypeId != string.Empty)
                {
                    //取得済みならば保持しているそのタイプのFieldInformationをとる
                    DocLibFieldInformation docLibField = Form.DocLibInfo.FindDocLibFieldInfoFromID(contentTypeId);
                    if (docLibField != null)
                    {
                        //サーバーから今持ってきている一覧を取る
                        fieldinfoList = docLibField.FieldInfoList;
                        //保持しているコンテンツタイプ情報を更新する
                        Form.DocLibInfo.SetSelectContentTypeInfo(docLibField.ContentTypeInfo);
                        if (fieldinfoList != null)
                        {
                            //ツリーでファイルが選択されていない状態ならあとでデフォルトをとるから
                            //アップロード済みパスでいったらフィールド情報まとめて取得してしまう
                            //fieldinfoListに対してvalueを上書きする
                            foreach (FieldInformation info in fieldinfoList)
                            {
                                // With no saved fields there is nothing to overlay, so the loop
                                // ends at once and every field keeps the value it came with.
                                if (settingInfo.DocLibFieldInfo.FieldInfoList.Count == 0)
                                {
                                    break;
                                }
                                foreach (FieldInformation infoSetting in settingInfo.DocLibFieldInfo.FieldInfoList)
                                {
                                    // Saved entries are matched by FieldName, and only the first
                                    // match is considered.
                                    if (info.FieldName != infoSetting.FieldName)
                                    {
                                        continue;
                                    }
                                    // アップロードファイルのツリー情報オブジェクトとファイルアップロード設定のツリー情報オブジェクトのパスが不一致、または
                                    // (ファイルセット時も含めて)コンテンツタイプのフィールドの値が無い場合はフィールドの持っている値を使用しない
                                    if ((Form.SelectedTreeNodeInfo.FullPath != settingInfo.SelectedFileUploadTreeNodeInfo.FullPath)
                                        || ((string.IsNullOrEmpty(infoSetting.FieldValue) && (info.FieldName == "ContentType"))))
                                    {
                                        //今持ってる分が使えない
                                        break;
                                    }
                                    // Reached only when the tree node selected now has the same
                                    // full path as the saved one, and the field is not a
                                    // ContentType field with an empty saved value. For example, a
                                    // saved path that differs from the current selection leaves
                                    // all fields at their incoming values.
                                    info.FieldValue = infoSetting.FieldValue;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Falls back to the default content type when the saved ID was empty, unknown to
                // DocLibInfo or had no field list; no saved values are overlaid on this path.
                if (fieldinfoList == null)
                {
                    DocLibFieldInformation docLibField = Form.DocLibInfo.FindDefaultContentTypeDocLibFieldInfo();
                    if (docLibField != null)
                    {
                        fieldinfoList = docLibField.FieldInfoList;
                        Form.DocLibInfo.SetSelectContentTypeInfo(docLibField.ContentTypeInfo);
                    }
                }
            }
            
            SPWriteLog.Instance.Debug("End");
            // Null when no setting was saved or no content type list could be found.
            return fieldinfoList;
        }

        /// <summary>
        /// 表示Wizardを切り替える
        /// </summary>
        /// <param name="wizType">次に表示するWizardの区分</param>
        public void ChangeDisplayWizard(WizardType wizType)
        {
            SPWriteLog.Instance.Debug("Start");
            // Runs the subclass steps in a fixed order: components are updated first, then panels
            // are shown or hidden, then buttons enabled, and focus is set last, since WinForms
            // does not move focus to a control that is not visible.
            UpdateWizardComponentBeforeChangeDisplay(wizType);
            UpdatePanelVisible(wizType);
            UpdateButtonEnable(wizType);
            SetFocus(wizType);
            SPWriteLog.Instance.Debug("End");
        }
    }
}

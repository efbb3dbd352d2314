/*
 * Lets the user enter the SharePoint property values of a file in a dialog, then writes the
 * accepted values back into the document library information. The four properties are stored
 * before Load. On Load, ControlCreateEditFieldForm fills panel_EditFieldForm with the editors of
 * every field. All controls of one field share the field name as their Name and are told apart by
 * string Tags such as "Choice0", "ChoiceFC", "URL" or "User". OK walks the whole control tree,
 * turns the controls into name/value pairs, picks the content type and validates the pairs against
 * that type's fields, resolving user names through the site. Only then does it store the values
 * and close the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using TORVIDEX.UI;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using SPField = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPPlugin.EditField;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    /// <summary>
    /// フィールド情報編集フォーム
    /// </summary>
    public class EditFieldForm : TorvidexBaseForm
    {
        // ---------- メンバ変数 ----------
        private IContainer components;
        /// <summary>
        /// This is also the form's CancelButton, so Esc clicks it. Its designer DialogResult of
        /// Cancel is put on the form before the Click handler runs. That is why the handler must
        /// reset the form's DialogResult to None to keep the dialog open.
        /// </summary>
        private Button button_Cancel;
        /// <summary>
        /// This is also the form's AcceptButton, so Enter clicks it. It has no DialogResult of its
        /// own, so the form stays open until Event_button_OK_Click accepts the input and closes the
        /// dialog itself.
        /// </summary>
        private Button button_OK;
        private TableLayoutPanel tableLayoutPanel_Buttons;
        /// <summary>
        /// A two-pixel Fixed3D label, drawn as a separator line above the buttons. Because it is a
        /// Label, it is skipped when values are collected.
        /// </summary>
        private Label label7;
        /// <summary>
        /// Its Click is wired only in Event_EditFieldForm_Load, to the builder object that created
        /// the field editors, so it does nothing before Load.
        /// </summary>
        private Button button_Init;
        /// <summary>
        /// The container that the builder fills with every field editor on Load. The lookups in
        /// this class do not use this field; they find the editors by walking the whole form with
        /// GetAllControls.
        /// </summary>
        private Panel panel_EditFieldForm;

        /// <summary>
        /// 自動入力かどうか
        /// </summary>
        private bool IsAutoInput { get; set; }

        /// <summary>
        /// ファイル名
        /// </summary>
        private string FileName { get; set; }

        /// <summary>
        /// アカウント情報
        /// </summary>
        private LoginAccountInformation AccountInfo { get; set; }

        /// <summary>
        /// ドキュメントライブラリ情報
        /// </summary>
        private DocLibInformation DocLibInfo { get; set; }

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="accountInfo">Microsoft SharePoint Foundation アカウント情報</param>
        /// <param name="doclibInfo">ドキュメントライブラリ情報</param>
        /// <param name="filename">ファイル名</param>
        /// <param name="isAutoInput">自動入力かどうか</param>
        public EditFieldForm(LoginAccountInformation accountInfo, DocLibInformation doclibInfo, string filename, bool isAutoInput)
        {
            SPWriteLog.Instance.Debug("Start");
            // Both constructors share one setup path, which stores the four values and localizes
            // the texts. This one passes the file name on to the editor builder created on Load.
            this.InitializeComponent(accountInfo, doclibInfo, filename, isAutoInput);
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="accountInfo">Microsoft SharePoint Foundation アカウント情報</param>
        /// <param name="doclibInfo">ドキュメントライブラリ情報</param>
        /// <param name="isAutoInput">自動入力かどうか</param>
        public EditFieldForm(LoginAccountInformation accountInfo, DocLibInformation doclibInfo, bool isAutoInput)
        {
            SPWriteLog.Instance.Debug("Start");
            // Without a file name, string.Empty is stored in FileName and handed to
            // ControlCreateEditFieldForm on Load like any other name.
            this.InitializeComponent(accountInfo, doclibInfo, string.Empty, isAutoInput);
            SPWriteLog.Instance.Debug("End");
        }
        #endregion

        /// <summary>
        /// 初期化処理
        /// </summary>
        void InitializeComponent(LoginAccountInformation accountInfo, DocLibInformation doclibInfo, string filename, bool isAutoInput)
        {
            SPWriteLog.Instance.Debug("Start");
            this.InitializeComponent();

            this.Load += Event_EditFieldForm_Load;
            this.button_OK.Click += Event_button_OK_Click;
            this.button_Cancel.Click += Event_button_Cancel_Click;

            this.AccountInfo = accountInfo;
            this.DocLibInfo = doclibInfo;
            this.FileName = filename;
            this.IsAutoInput = isAutoInput;

            InitializeControlsText();
            SetR2LOrL2R( Localizer.localeID );

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コントロールのテキスト初期化
        /// </summary>
        void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");
            // Replaces the designer texts with localized ones. The ampersand in "&Default" makes D
            // the mnemonic key of button_Init.
            this.Text = Localizer.Instance.Loc("Property settings of file");
            this.button_Init.Text = Localizer.Instance.Loc("&Default");
            this.button_OK.Text = Localizer.Instance.Loc("OK");
            this.button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ロードイベント処理
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void Event_EditFieldForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // The font is set before the builder is created because the builder receives this.Font
            // for the editors it adds.
            this.Font = new Font( Localizer.FontStyle, Localizer.FontSize );
            ControlCreateEditFieldForm createEditFieldForm = new ControlCreateEditFieldForm(this.Font, this.FileName, this.panel_EditFieldForm, this.DocLibInfo, this.AccountInfo, this.IsAutoInput);
            // Adds the field editors to panel_EditFieldForm. Every later lookup in this class
            // depends on the Names and Tags given to them here.
            createEditFieldForm.CreateField();
            // Turned on after the editors exist, so that a long field list scrolls inside the
            // panel while the buttons below stay in place.
            this.panel_EditFieldForm.AutoScroll = true;

            // The reset handler belongs to the builder, which knows the editors it made. It can
            // only be attached here, once the builder exists.
            this.button_Init.Click += createEditFieldForm.Event_ButtonInit_Click;

            BringToFrontAndActivate.Execute(this);
            // Focus goes to the first control named "Title" in GetAllControls order, which puts
            // parents before their children. Controls without a Name are passed over. If no such
            // control exists, ActiveControl is left as it was.
            Control[] allControls = GetAllControls(this);
            foreach (Control control in allControls)
            {
                if (control.Name != null)
                {
                    if (control.Name == "Title")
                    {
                        this.ActiveControl = control;
                        break;
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 必須入力項目か一意の値フィールドが存在するのかを確認
        /// </summary>
        /// <returns>
        /// true:存在する
        /// false:存在しない
        /// </returns>
        private bool IsContainsRequiredOrEnforceUniqueValues()
        {
            SPWriteLog.Instance.Debug("Start");
            // Scans every control of the form. Only controls whose type is exactly Label take
            // part, because the type is compared with ==, so classes derived from Label are
            // ignored.
            Control[] all = GetAllControls(this);
            foreach (Control control in all)
            {
                if (typeof(Label) == control.GetType())
                {
                    Label label = (Label)control;
                    if (label.Tag != null)
                    {
                        // Both tests are substring matches on the Tag, which is cast to string
                        // here, so any Tag merely containing "Required" also counts. The scan
                        // returns true at the first hit.
                        if (((string)label.Tag).Contains("Required"))
                        {
                            return true;
                        }
                        else if (((string)label.Tag).Contains("EnforceUniqueValues"))
                        {
                            return true;
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return false;
        }

        /// <summary>
        /// キャンセルボタンの処理
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void Event_button_Cancel_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // Starts as Cancel so that in auto-input mode, where no question is asked, the dialog
            // closes with Cancel.
            DialogResult dialogResult = System.Windows.Forms.DialogResult.Cancel; 
            if (this.IsAutoInput == false)
            { 
                // Asks whether to go back to the property settings. Yes keeps the dialog open; No
                // lets it close.
                dialogResult = TorvidexMessageBox.Show(Localizer.Instance.Loc("If a file is checked out, the property settings must be input and the file must be checked in to allow other users to access the file.") + "\r\n\r\n" +
                                                Localizer.Instance.Loc("Do you want to return to file property settings?"),
                                                Localizer.Instance.Loc("Warning"),
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Exclamation,
                                                Localizer.localeID
                                                );
            }
            if (dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                // The Cancel button's own DialogResult has already been copied to the form before
                // this handler runs. Resetting it to None stops the modal loop from closing the
                // dialog.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                // The form's result is the prompt's answer itself: No after the user declines, or
                // Cancel in auto-input mode.
                this.DialogResult = dialogResult;
                Close();
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Formが持つ全てのコントロールを取得
        /// </summary>
        /// <param name="ctrl">Control</param>
        /// <returns>Control[]</returns>
        Control[] GetAllControls(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");
            // Collects the controls in pre-order, each child before its own descendants. Example:
            // a panel P with children A and B gives P, A, A's descendants, B, then B's
            // descendants. Helpers that take the first match by Name rely on this order.
            ArrayList allControls = new ArrayList();

            foreach (Control control in ctrl.Controls)
            {
                allControls.Add(control);
                allControls.AddRange(GetAllControls(control));
            }
            SPWriteLog.Instance.Debug("End");
            // Each call walks the whole tree again, so Event_button_OK_Click builds the array once
            // and passes it to every helper.
            return (Control[])allControls.ToArray(typeof(Control));
        }

        /// <summary>
        /// "DateTime"型の値を取得する
        /// </summary>
        /// <param name="date">日時の値</param>
        /// <param name="fieldname">フィールド名</param>
        /// <param name="all">フォームが持つ全てのコントロール</param>
        /// <returns>日時の値</returns>
        string FindDateTimeFieldValue(string date, string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            // The date text is the default result. Only a control that shares the field's Name can
            // change it.
            string value = date;

            foreach (Control control in all)
            {
                if (control.Name == fieldname)
                {
                    if (typeof(DateTimePicker) == control.GetType())
                    {
                        DateTimePicker dateTimePicker = (DateTimePicker)control;
                        // A picker with the same Name in Custom format supplies the time; its text
                        // is appended with the seconds fixed at zero. Example: date text "D" and
                        // time text "13:45" give "D 13:45:00". The date picker itself also matches
                        // by Name, but it is not in Custom format, so it leaves the value alone.
                        if (dateTimePicker.Format == DateTimePickerFormat.Custom)
                        {
                            value = date + " " + control.Text + ":00";
                        }
                    }
                    else if (typeof(CheckBox) == control.GetType())
                    {
                        CheckBox checkbox = (CheckBox)control;
                        // Only a checked box decides. A "DateTime" tag clears the value, and any
                        // other tag gives the marker string "DateTimeToday". The loop stops here
                        // after overwriting any time already appended, so a checked box wins
                        // wherever it sits in the list.
                        if (checkbox.Checked)
                        {
                            if ((string)control.Tag == FieldType.DateTime.ToString())
                            {
                                value = string.Empty;
                            }
                            else
                            {
                                value = "DateTimeToday";
                            }
                            break;
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// RadioButton型の値を取得する
        /// </summary>
        /// <param name="fieldname">フィールド名</param>
        /// <param name="all">フォームが持つ全てのコントロール</param>
        /// <returns>RadioButton型の値</returns>
        string FindRadioButtonFieldValue(string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            // Stays empty when no radio button of the field is checked.
            string value = string.Empty;

            foreach (Control control in all)
            {
                if (control.Name == fieldname)
                {
                    if (typeof(RadioButton) == control.GetType())
                    {
                        if (control.Tag != null)
                        {
                            string data = (string)(control.Tag);
                            // Only buttons whose Tag contains "Choice" are read. The first checked
                            // one decides the value and ends the loop.
                            if (data.Contains(FieldType.Choice.ToString()))
                            {
                                RadioButton radioButton = (RadioButton)control;
                                if (radioButton.Checked)
                                {
                                    // The fill-in option, tagged "ChoiceFC", takes its value from
                                    // the "ChoiceTB" text box of the same field. That value may be
                                    // empty.
                                    if ((string)control.Tag == FieldType.Choice.ToString() + "FC")
                                    { 
                                        value = FindFillInChoiceCheckBoxFieldValue(fieldname, all);
                                        break;
                                    }
                                    else
                                    {
                                        // For any other checked option, non-empty text in the
                                        // field's "ChoiceCB" combo box takes precedence over the
                                        // button caption. Example: a checked caption A with combo
                                        // text B gives B; with empty combo text it gives A. Since
                                        // value is still empty here, += acts as a plain
                                        // assignment.
                                        string fillInChoiceComboValue = FindFillInChoiceComboBoxFieldValue(fieldname, all);
                                        if (fillInChoiceComboValue != string.Empty)
                                        {
                                            value += fillInChoiceComboValue;
                                            break;
                                        }
                                        else
                                        {
                                            value += radioButton.Text;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// FillInChoice型のチェックボックスの値を取得する
        /// </summary>
        /// <param name="fieldname">フィールド名</param>
        /// <param name="all">フォームが持つ全てのコントロール</param>
        /// <returns>FillInChoice型のチェックボックスの値</returns>
        private string FindFillInChoiceCheckBoxFieldValue(string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            string value = string.Empty;
            string fieldType = FieldType.Choice.ToString();

            foreach (Control control in all)
            {
                if (control.Name == fieldname)
                {
                    if (control.Tag != null)
                    {
                        // Returns the text of the first control of the field tagged exactly
                        // "ChoiceTB", or an empty string when there is none. Both the radio-button
                        // path and the check-box path use it for the fill-in text.
                        if ((string)control.Tag == fieldType + "TB")
                        {
                            value = control.Text;
                            break;
                        }
                    }
                }
            }

            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// Returns the text of the first control of the field tagged exactly "ChoiceCB", or an
        /// empty string when none exists. Only FindRadioButtonFieldValue calls it.
        /// </summary>
        private string FindFillInChoiceComboBoxFieldValue(string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            string value = string.Empty;
            string fieldType = FieldType.Choice.ToString();

            foreach (Control control in all)
            {
                if (control.Name == fieldname)
                {
                    if (control.Tag != null)
                    {
                        if ((string)control.Tag == fieldType + "CB")
                        {
                            value = control.Text;
                            break;
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// CheckBox、Choice型の値を取得する
        /// </summary>
        /// <param name="fieldname">フィールド名</param>
        /// <param name="all">フォームが持つ全てのコントロール</param>
        /// <returns>CheckBox、Choice型の値</returns>
        string FindCheckBoxFieldValue(string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            string value = string.Empty;
            string fieldType = FieldType.Choice.ToString();

            foreach (Control control in all)
            {
                if (control.Name == fieldname)
                {
                    if (typeof(CheckBox) == control.GetType())
                    {
                        if (control.Tag != null)
                        {
                            string data = (string)(control.Tag);
                            if (data.Contains(fieldType))
                            {
                                CheckBox checkbox = (CheckBox)control;
                                // Each checked box of the field adds its caption followed by ";#".
                                // The fill-in box, tagged "ChoiceFC", adds the fill-in text
                                // instead, and adds nothing when that text is empty.
                                if (checkbox.Checked)
                                {
                                    if ((string)control.Tag == fieldType + "FC")
                                    {
                                        string fillInChoiceValue = FindFillInChoiceCheckBoxFieldValue(fieldname, all);
                                        if (fillInChoiceValue != string.Empty)
                                        {
                                            value += fillInChoiceValue + ";#";
                                        }
                                    }
                                    else
                                    {
                                        value += control.Text + ";#";
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                } 
            }

            // A leading ";#" is added only when something was selected. Example: checked A and B
            // give ";#A;#B;#"; nothing checked gives an empty string.
            if (value != string.Empty)
            {
                value = ";#" + value;
            }
            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// ハイパーリンク型の値を取得する
        /// </summary>
        /// <param name="url">ハイパーリンクの値</param>
        /// <param name="fieldname">フィールド名</param>
        /// <param name="all">フォームが持つ全てのコントロール</param>
        /// <returns>ハイパーリンク型の値</returns>
        string FindURLFieldValue(string url, string fieldname, Control[] all)
        {
            SPWriteLog.Instance.Debug("Start");
            // An empty URL gives an empty result, even when a description was typed.
            string value = url;

            if (url != string.Empty)
            {
                foreach (Control control in all)
                {
                    if (control.Name == fieldname)
                    {
                        if (typeof(TextBox) == control.GetType())
                        {
                            // The description box is the first TextBox of the field tagged
                            // "Description", and its text is joined with ", ". Example: URL text U
                            // and description D give "U, D"; an empty description still gives "U,
                            // ". Without such a box, the URL is returned unchanged.
                            if ((string)control.Tag == "Description")
                            {
                                if (control.Text == null)
                                {
                                    break;
                                }
                                else
                                {
                                    value = url + ", " + control.Text;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return value;
        }

        /// <summary>
        /// OKボタンの処理
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void Event_button_OK_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // The control list is taken once here, and every helper below searches this same
            // array.
            var allControl = GetAllControls(this);
            List<SPField.FieldNameValue> ret_list = new List<SPField.FieldNameValue>();
            
            foreach (Control control in allControl)
            {
                // Layout and caption controls carry no value. Types are compared exactly, so a
                // control derived from one of these types is not skipped.
                if (typeof(SplitContainer) == control.GetType() ||
                    typeof(Label) == control.GetType() ||
                    typeof(Button) == control.GetType() ||
                    typeof(SplitterPanel) == control.GetType() ||
                    typeof(TableLayoutPanel) == control.GetType() ||
                    typeof(SplitterPanel) == control.GetType() ||
                    typeof(Panel) == control.GetType())
                {
                    continue;
                }
                else if (typeof(TextBox) == control.GetType() && !control.Enabled)
                {
                    continue;
                }

                // Each control that gets past the skips adds one entry, named after the control's
                // Name, even when no branch below assigns it a value.
                SPField.FieldNameValue item = new SPField.FieldNameValue();
                item.FieldName = control.Name;

                if (typeof(RadioButton) == control.GetType())
                {
                    RadioButton radioButton = ((RadioButton)control);
                    if (radioButton.Tag != null)
                    {
                        if (((string)radioButton.Tag).Contains(FieldType.Choice.ToString()))
                        {
                            // A choice group is read only through its member tagged "Choice0".
                            // Removing "Choice" leaves "0", and the whole group is resolved there;
                            // "ChoiceFC", for example, leaves "FC" and is skipped. This keeps one
                            // entry per choice field.
                            string dataTag = ((string)radioButton.Tag).Replace(FieldType.Choice.ToString(), "");
                            if (dataTag == "0")
                            {
                                item.FieldValue = FindRadioButtonFieldValue(item.FieldName, allControl);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // An untagged radio button gives its caption only when it is checked and
                        // has a caption; otherwise its entry is added without a value.
                        if (radioButton.Checked && (control.Text != string.Empty))
                        {
                            item.FieldValue = control.Text;
                        }
                    }
                }
                else if (typeof(CheckBox) == control.GetType())
                {
                    CheckBox checkbox = (CheckBox)control;
                    if (checkbox.Tag != null)
                    {
                        if (((string)checkbox.Tag).Contains(FieldType.Choice.ToString()))
                        {
                            string dataTag = ((string)checkbox.Tag).Replace(FieldType.Choice.ToString(), "");
                            if (dataTag == "0")
                            {
                                // Multi-choice check boxes follow the same "Choice0" rule and
                                // yield the ";#"-joined list built by FindCheckBoxFieldValue.
                                item.FieldValue = FindCheckBoxFieldValue(item.FieldName, allControl);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if ((string)checkbox.Tag == FieldType.Boolean.ToString())
                        {
                            // Yes/no fields are stored as "1" or "0". Tagged boxes that match none
                            // of these cases add an entry without a value.
                            item.FieldValue = checkbox.Checked ? "1" : "0";
                        }
                        else if ((string)checkbox.Tag == FieldType.DateTime.ToString())
                        {
                            // The date check boxes are skipped here because FindDateTimeFieldValue
                            // reads them through the date picker of the same field.
                            continue;
                        }
                        else if ((string)checkbox.Tag == FieldType.DateTime.ToString() + "Today")
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (checkbox.Checked && (control.Text != string.Empty))
                        {
                            item.FieldValue = control.Text;
                        }
                    }
                }
                else if (typeof(ComboBox) == control.GetType())
                {
                    ComboBox combobox = (ComboBox)control;
                    // Combo boxes must carry a string Tag, because a null Tag makes Contains
                    // throw. A box tagged "ChoiceCB" leaves "CB" and is skipped, since its text is
                    // read through the radio buttons of its field.
                    if (((string)combobox.Tag).Contains(FieldType.Choice.ToString()))
                    {
                        string dataTag = ((string)combobox.Tag).Replace(FieldType.Choice.ToString(), "");
                        if (dataTag == "0")
                        {
                            if (combobox.SelectedItem != null)
                            {
                                // Selected items are cast to string, so the builder must fill
                                // combo boxes with strings. With nothing selected, the entry gets
                                // no value.
                                item.FieldValue = (string)combobox.SelectedItem;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else 
                    {
                        if (combobox.SelectedItem != null)
                        {
                            item.FieldValue = (string)combobox.SelectedItem;
                        }
                    }
                }
                else if (typeof(DateTimePicker) == control.GetType())
                {
                    DateTimePicker dateTimepicker = (DateTimePicker)control;
                    if (dateTimepicker.Tag != null && (string)dateTimepicker.Tag == FieldType.DateTime.ToString())
                    {
                        //日時を設定しない時
                        if (dateTimepicker.Format == DateTimePickerFormat.Custom)
                        {
                            continue;
                        }
                        //日時を設定する時
                        else
                        {
                            // FindDateTimeFieldValue combines the date text with the same-named
                            // time picker or check box, so this one entry carries the whole value.
                            item.FieldValue = FindDateTimeFieldValue(dateTimepicker.Text, item.FieldName, allControl);
                        }
                    }
                    else
                    {
                        // Pickers without the "DateTime" tag store their displayed text as it is.
                        if (dateTimepicker.Text != null)
                        {
                            item.FieldValue = dateTimepicker.Text;
                        }
                    }
                }
                else if (typeof(TextBox) == control.GetType())
                {
                    TextBox textbox = (TextBox)control;
                    if (textbox.Tag != null)
                    {
                        if (((string)textbox.Tag).StartsWith(FieldType.Choice.ToString()))
                        {
                            // Fill-in text boxes of choice fields are read through the "Choice0"
                            // member of their group. A look-up box's tag holds its values after
                            // "MultiLookup", so only the start of the tag is compared.
                            continue;
                        }
                        else if ((string)textbox.Tag == "URL")
                        {
                            // The URL entry also carries the description, which is why the
                            // description box is skipped just below.
                            item.FieldValue = FindURLFieldValue(textbox.Text, item.FieldName, allControl);
                        }
                        else if ((string)textbox.Tag == "Description")
                        {
                            continue;
                        }
                        else if ((string)textbox.Tag == "User")
                        {
                            // Names are split on ';' and rejoined with ";#". Example: "a; b" gives
                            // "a;#b;#", and "a" gives "a;#". CheckInputFieldValueFormat later
                            // counts the ';' characters in this result, so a single-user field
                            // accepts "a;#" but rejects "a;#b;#". Empty text leaves the entry
                            // without a value.
                            if (textbox.Text != string.Empty)
                            {
                                string[] splitdata = textbox.Text.Split(';');
                                if (splitdata.Length == 1)
                                {
                                    item.FieldValue = textbox.Text.Trim() + ";#";
                                }
                                else if (splitdata.Length > 1)
                                {
                                    foreach (var deta in splitdata)
                                    {
                                        item.FieldValue += deta.Trim() + ";#";
                                    }
                                }
                            }
                        }
                        else if (((string)textbox.Tag).Contains(FieldType.MultiLookup.ToString() + "\r\n"))
                        {
                            // Empty text leaves the lookup entry without a value, and the required
                            // check then sees it as not entered.
                            if (textbox.Text != string.Empty)
                            {
                                //セミコロンの区切りを;;に変換
                                String conversionSemicolon = textbox.Text.Replace(";#", ";;#");
                                //行毎にsplit
                                string[] splitdata = conversionSemicolon.Replace("\r\n", "\n").Trim('\n').Split('\n');

                                // The Tag of a lookup box is "MultiLookup" followed by CRLF-separated
                                // "ID;#value" lines. Replacing "MultiLookup" with a newline and
                                // trimming leaves those lines in splitdataTag.
                                string[] splitdataTag = ((string)textbox.Tag).Replace("\r\n", "\n").Replace(FieldType.MultiLookup.ToString(), "\n").Trim('\n').Split('\n');

                                // The stored value is built from the Tag lines, not the typed
                                // text; the typed lines only have to match them in count. Example:
                                // Tag "MultiLookup\r\nA\r\nB" with two typed lines gives "A;#B".
                                // When the counts differ, no value is set.
                                if ((splitdata.Length > 0) && (splitdata.Length == splitdataTag.Length))
                                {
                                    //フィールドに入力した値
                                    item.FieldValue = string.Empty;
                                    for (int i = 0; i < splitdata.Length; i++)
                                    {
                                        item.FieldValue += splitdataTag[i];
                                        if ((i + 1) < splitdata.Length)
                                        {
                                            item.FieldValue += ";#";
                                        }
                                    }
                                }
                            }
                        }
                        else if ((string) textbox.Tag == "Percentage")
                        {
                            double percentValue = 0;
                            string value = "0"; 
                            // Typed percentages are stored as fractions: "25" gives "0.25".
                            // Parsing and formatting both use the current culture. Text that does
                            // not parse is stored unchanged; for a Number field,
                            // CheckInputFieldValueFormat then rejects it.
                            if (double.TryParse(textbox.Text, out percentValue) == true)
                            {
                                value=( percentValue / 100.0).ToString();
                                item.FieldValue = value;
                            }
                            else
                            {
                                item.FieldValue =textbox.Text;
                            }
                        }
                    }
                    else
                    {
                        // Untagged text boxes store their text as it is. A tagged box whose Tag
                        // matches none of the cases above gets an entry without a value.
                        item.FieldValue = control.Text;
                    }
                }
                else
                {
                    // Any other control type stores its Text, but only when that text is not
                    // empty.
                    if (control.Text != string.Empty)
                    {
                        item.FieldValue = control.Text;
                    }
                }
                ret_list.Add(item);
            }

            ContentTypeInformation selectContentType = null;
            // The content type comes from an entry named "ContentType" when the builder made such
            // a control, and DocLibInfo looks up that entry's value. Without the entry, the
            // library's default content type is used.
            var findContentNameValue = ret_list.Find( fnvalue => fnvalue.FieldName == "ContentType" );
            if (findContentNameValue != null)
            {
                //選択した時は選択されたものを返す
                selectContentType = this.DocLibInfo.FindContentTypeInfo(findContentNameValue.FieldValue);
            }
            else
            {
                //選択していないときはデフォルトを返す
                selectContentType = this.DocLibInfo.DefaultContentTypeInfo;
            }

            // The validation rules come from the fields of the chosen content type, looked up by
            // its Name. With no content type found, there are none.
            List<SPField.FieldInformation> checkContentInfoList = (selectContentType != null) ? this.DocLibInfo.FindFieldInfoListFromName(selectContentType.Name) : null;
            
            // Validation can rewrite user field values in place by prefixing the resolved IDs, so
            // it must run before the values are stored. ret_list is rebuilt from the controls on
            // every click, so a rejected attempt leaves nothing behind that could be prefixed
            // twice.
            if (CheckInputFieldValue(ret_list, checkContentInfoList, selectContentType) == true)
            {
                // With no content type, the dialog still closes with OK, but nothing is written to
                // DocLibInfo.
                if (selectContentType != null)
                {
                    this.DocLibInfo.SetSelectContentTypeInfo(selectContentType);
                    this.DocLibInfo.SetSameFieldValueFromNameValueList(selectContentType, ret_list);
                }
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                // When validation fails, the handler returns with the form still open; the failing
                // check has already shown its message.
                Close();
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 入力されたフィールドの値をチェック
        /// </summary>
        /// <param name="inputFieldNameValueList">入力された、フィールド名と値のリスト</param>
        /// <param name="fieldInfoList">フィールド情報のリスト</param>
        /// <param name="contenttypeInfo">コンテンツタイプ情報</param>
        /// <returns>
        /// true:チェックOK
        /// false:チェックNG
        /// </returns>
        private bool CheckInputFieldValue(List<SPField.FieldNameValue> inputFieldNameValueList,
                                          List<SPField.FieldInformation> fieldInfoList,
                                          ContentTypeInformation contenttypeInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            // Without field information, nothing is checked or rewritten, and every value is
            // accepted.
            if (fieldInfoList == null)
            {
                return true;
            }

            foreach (SPField.FieldNameValue content_fnvalue in inputFieldNameValueList)
            {
                // Entries whose name is not among the content type's fields are passed over
                // without any check.
                SPField.FieldInformation fieldInfo = fieldInfoList.Find(finfo => finfo.FieldName == content_fnvalue.FieldName);
                if (fieldInfo != null)
                {
                    // Required is compared with the exact string "TRUE", so any other spelling
                    // counts as not required. The checks stop at the first failing entry, and only
                    // that entry's message is shown.
                    if (fieldInfo.Required == "TRUE")
                    {
                        if (content_fnvalue.FieldValue == string.Empty)
                        {
                            TorvidexMessageBox.Show(Localizer.Instance.Loc("Data has not been input in field that requires input."),
                                                            string.Empty,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Hand,
                                                            Localizer.localeID);
                            return false;
                        }

                        // Input made only of whitespace also counts as not entered.
                        string checkSpace = content_fnvalue.FieldValue.TrimStart();
                        if (checkSpace.Length == 0)
                        {
                            TorvidexMessageBox.Show(Localizer.Instance.Loc("Data has not been input in field that requires input."),
                                                            string.Empty,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Hand,
                                                            Localizer.localeID);
                            return false;
                        }

                        if (fieldInfo.Type == "URL")
                        {
                            // For a URL, only the part before the first comma counts, with spaces
                            // removed; for example, "U, D" is checked as "U". A value equal to the
                            // bare prefix compared here is treated as not entered.
                            string[] callSplit = content_fnvalue.FieldValue.Split(new char[] { ',' });
                            string value = callSplit[0].Replace(" ", "");
                            if (value == "http://")
                            {
                                TorvidexMessageBox.Show(Localizer.Instance.Loc("Data has not been input in field that requires input."),
                                                            string.Empty,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Hand,
                                                            Localizer.localeID);
                                return false;
                            }
                        }
                    }

                    //入力された値のチェック
                    if (CheckInputFieldValueFormat(fieldInfo, content_fnvalue.FieldValue) == false)
                    {
                        return false;
                    }

                    //SPFieldUserValueの入力されたユーザ
                    if (fieldInfo.Type.ToString() == "User")
                    {
                        // A resolved ID is put in front of the value. Example: "a;#" with ID 7
                        // becomes "7;#a;#". The ";#" is stripped before the lookup, and in
                        // PeopleAndGroups mode users are tried before groups. With any other mode,
                        // or with no match, the value is left unchanged.
                        if (content_fnvalue.FieldValue != string.Empty)
                        {
                            // User fields must have field information of type TypeUserInfo,
                            // because any other type makes this cast throw.
                            SPField.TypeUserInfo typeUserInfo = (SPField.TypeUserInfo)fieldInfo;
                            string userIdFromName = string.Empty;
                            if (typeUserInfo.UserSelectionMode == "PeopleAndGroups")
                            {
                                //ユーザ、グループIDの検索
                                userIdFromName = GetUserAndGroupID(content_fnvalue.FieldValue.Trim().Replace(";#", ""), typeUserInfo.UserSelectionScope);
                            }
                            else if (typeUserInfo.UserSelectionMode == "PeopleOnly")
                            {
                                //ユーザIDの検索
                                userIdFromName = GetUserID(content_fnvalue.FieldValue.Trim().Replace(";#", ""), typeUserInfo.UserSelectionScope);
                            }

                            if (userIdFromName != string.Empty)
                            {
                                content_fnvalue.FieldValue = userIdFromName + ";#" + content_fnvalue.FieldValue;
                            }
                        }
                    }
                    //SPFieldUserMultiValueの入力されたユーザ
                    else if (fieldInfo.Type.ToString() == "UserMulti")
                    {
                        string textBoxValue = content_fnvalue.FieldValue;
                        int length = textBoxValue.Length;

                        //テキストボックスに値がある場合
                        if (length > 0)
                        {
                            //;#で分割する
                            string[] stringSplitSemicolonPound = textBoxValue.Replace(";#", "\n").Trim('\n').Split('\n');

                            //フィールド情報
                            SPField.TypeUserInfo typeUserInfo = (SPField.TypeUserInfo)fieldInfo;
                            // Users are fetched once for the whole list. Groups are fetched only
                            // when groups may be chosen; otherwise the list stays empty.
                            List<UserInformation> getUserInfoList = GetUserInfoList(typeUserInfo.UserSelectionScope);
                            List<GroupInformation> getGroupInfoList = new List<GroupInformation>();

                            if (typeUserInfo.UserSelectionMode == "PeopleAndGroups")
                            {
                                //グループ情報の一覧を取得
                                getGroupInfoList = GetGroupInfoList(typeUserInfo.UserSelectionScope);
                            }

                            // The value is cleared before it is rebuilt. Split always returns at
                            // least one element, so this runs whenever the text is not empty.
                            if (stringSplitSemicolonPound.Length > 0)
                            {
                                //テキストボックスの値をクリア
                                content_fnvalue.FieldValue = string.Empty;
                            }

                            // Each name is rewritten as ID;#name;#. Example: "a;#b;#" with IDs 7
                            // and 9 becomes "7;#a;#9;#b;#". A name that matches no user or group
                            // keeps an empty ID, as in ";#c;#".
                            foreach (string writtenUserOrGroup in stringSplitSemicolonPound)
                            {
                                //ユーザIDの検索
                                string member_LinkID = FindUserID(writtenUserOrGroup, getUserInfoList);

                                // Users are searched first, so a name that is both a login name
                                // and a group name resolves to the user.
                                if (member_LinkID == string.Empty &&
                                    typeUserInfo.UserSelectionMode == "PeopleAndGroups")
                                {
                                    //ユーザが存在しない場合は、グループIDの検索をする
                                    member_LinkID = FindGroupID(writtenUserOrGroup, getGroupInfoList);
                                }

                                content_fnvalue.FieldValue += member_LinkID + ";#" + writtenUserOrGroup + ";#";
                            }
                        }
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return true;
        }

        /// <summary>
        /// 入力されたフィールドの値をチェック
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <param name="fieldvalue"></param>
        /// <returns></returns>
        private bool CheckInputFieldValueFormat(SPField.FieldInformation fieldInfo, string fieldvalue)
        {
            SPWriteLog.Instance.Debug("Start");
            // For Number and Currency fields, empty input is accepted. Otherwise the text must
            // parse as a double in the current culture, then pass the magnitude check and the
            // field's own limits.
            if((fieldInfo.Type.ToString() == "Number") || (fieldInfo.Type.ToString() == "Currency"))
            {
                if(fieldvalue == string.Empty)
                {
                    return true;
                }

                double num = 0;
                if(double.TryParse(fieldvalue, out num) == false)
                {
                    TorvidexMessageBox.Show(string.Format(Localizer.Instance.Loc("Value in the [{0}] field is not a valid value."), fieldInfo.DisplayName),
                                        string.Empty,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand,
                                        Localizer.localeID);
                    return false;
                }
                num = double.Parse(fieldvalue);

                //数値としての制限値内かチェック
                if(IsWithinLimit(fieldInfo.DisplayName, num) == false)
                {
                    return false;
                }

                //数値として制限値内かチェック
                if (IsBetweenMinMax(fieldInfo, num) == false)
                {
                    return false;
                }
            }
            else if ((fieldInfo.Type.ToString() == "User") || (fieldInfo.Type.ToString() == "UserMulti"))
            {
                // Empty user values are accepted here; whether they are allowed is decided by the
                // required check.
                if (fieldvalue != string.Empty)
                {
                    //単一ユーザの場合は複数ユーザは入力不可
                    if (fieldInfo.Type.ToString() == "User")
                    {
                        int cnt = 0;
                        // Counts the ';' characters. The OK handler turns one name into "a;#",
                        // which holds exactly one; "a;#b;#" holds two and is rejected as a
                        // multiple selection.
                        cnt = fieldvalue.Length - fieldvalue.Replace(";", "").Length;
                        if (cnt != 1)
                        {
                            string message = null;
                            message = string.Format(Localizer.Instance.Loc("Multiple selections are not allowed in the [{0}] field."), fieldInfo.DisplayName);
                            TorvidexMessageBox.Show(message,
                                                string.Empty,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Hand,
                                                Localizer.localeID);
                            return false;
                        }
                    }

                    //テキストボックスに値がある場合
                    int length = fieldvalue.Length;
                    if (length > 0)
                    {
                        //;#で分割する
                        string[] stringSplitSemicolonPound = fieldvalue.Replace(";#", "\n").Trim('\n').Split('\n');

                        //ユーザー情報を取得してするリスト
                        List<UserInformation> getUserInfoList = GetUserInfoList(((SPField.TypeUserInfo)fieldInfo).UserSelectionScope);
                        List<string> usernameList = new List<string>();
                        // A new web service client and query are made on every check. Nothing is
                        // cached between OK presses, and CheckInputFieldValue queries the site
                        // again when it resolves the IDs.
                        foreach (UserInformation userinfo in getUserInfoList)
                        {
                            usernameList.Add(userinfo.LoginName);
                        }

                        //グループ情報を取得してするリスト
                        List<GroupInformation> getGroupInfoList = new List<GroupInformation>();
                        List<string> groupnameList = new List<string>();
                        if (((SPField.TypeUserInfo)fieldInfo).UserSelectionMode == "PeopleAndGroups")
                        {
                            getGroupInfoList = GetGroupInfoList(((SPField.TypeUserInfo)fieldInfo).UserSelectionScope);
                            foreach (GroupInformation groupinfo in getGroupInfoList)
                            {
                                groupnameList.Add(groupinfo.Name);
                            }
                        }

                        foreach (string writtenUserOrGroup in stringSplitSemicolonPound)
                        {
                            //ユーザー名またはグループ名のチェック
                            if (((SPField.TypeUserInfo)fieldInfo).UserSelectionMode == "PeopleOnly")
                            {
                                //入力値から検索
                                if (IsFindUserFromSharePoint(writtenUserOrGroup, usernameList) == false)
                                {//Microsoft SharePoint Foundationのユーザーに登録されていないアカウントの場合は登録させない
                                    string message = null;
                                    message = string.Format(Localizer.Instance.Loc("There is no name registered on the Microsoft SharePoint site that perfectly matches the value [{0}] set in the [{1}] field."), writtenUserOrGroup, fieldInfo.DisplayName);
                                    TorvidexMessageBox.Show(message,
                                                        string.Empty,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Hand,
                                                        Localizer.localeID);
                                    return false;
                                }
                            }
                            else if (((SPField.TypeUserInfo)fieldInfo).UserSelectionMode == "PeopleAndGroups")
                            {
                                if (IsFindUserAndGroupFromSharePoint(writtenUserOrGroup, usernameList, groupnameList) == false)
                                {//Microsoft SharePoint Foundationのユーザーに登録されていないアカウントの場合は登録させない
                                    string message = null;
                                    message = string.Format(Localizer.Instance.Loc("There is no name registered on the Microsoft SharePoint site that perfectly matches the value [{0}] set in the [{1}] field."), writtenUserOrGroup, fieldInfo.DisplayName);
                                    TorvidexMessageBox.Show(message,
                                                        string.Empty,
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Hand,
                                                        Localizer.localeID);
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
            }

            SPWriteLog.Instance.Debug("End");
            return true;
        }

        /// <summary>
        /// グループ情報を取得
        /// </summary>
        /// <returns></returns>
        private List<GroupInformation> GetGroupInfoList(string userselection_scope)
        {
            SPWriteLog.Instance.Debug("Start");
            List<GroupInformation> getGroupInfoList = new List<GroupInformation>();
            
            // Groups are fetched only for scope "0". For any other scope the list stays empty, so
            // group names cannot match, and only members of the scope's group are found as users.
            if ((userselection_scope == "0"))
            {
                //Microsoft SharePoint Foundation のグループ情報取得
                SPAccessUserAndGroupWebService spUserandGroup = new SPAccessUserAndGroupWebService(this.AccountInfo);
                getGroupInfoList = spUserandGroup.GetGroupInfoListFromSite();
            }
            SPWriteLog.Instance.Debug("End");
            return getGroupInfoList;
        }

        /// <summary>
        /// グループ名からグループIDを取得
        /// </summary>
        /// <param name="group_name"></param>
        /// <param name="groupinfo_list"></param>
        /// <returns></returns>
        private string FindGroupID(string group_name, List<GroupInformation> groupinfo_list)
        {
            SPWriteLog.Instance.Debug("Start");

            //大文字小文字を区別しない実装のため、あらかじめ大文字に変換しておく
            group_name = group_name.ToUpper();

            // Both sides are upper-cased, so the match ignores case under the current culture's
            // rules. The ID of the first matching group is returned, or an empty string when none
            // matches.
            foreach (GroupInformation groupinfo in groupinfo_list)
            {
                //一時変数（大文字に変換）したグループ名で検索
                string tmp_name = groupinfo.Name.ToUpper();
                if (group_name == tmp_name)
                {
                    SPWriteLog.Instance.Debug("End");
                    return groupinfo.ID;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return string.Empty;
        }

        /// <summary>
        /// ユーザまたはグループ名からIDを取得
        /// </summary>
        /// <param name="usergroup_name"></param>
        /// <param name="userselection_scope"></param>
        /// <returns></returns>
        private string GetUserAndGroupID(string usergroup_name, string userselection_scope)
        {
            SPWriteLog.Instance.Debug("Start");
            List<UserInformation> getUserInfoList = GetUserInfoList(userselection_scope);
            // Users take precedence, and groups are fetched only when no user matches. Each call
            // queries the site anew.
            string ret_linkid = FindUserID(usergroup_name, getUserInfoList);
            if (ret_linkid == string.Empty)
            {
                List<GroupInformation> getGroupInfoList = GetGroupInfoList(userselection_scope);
                ret_linkid = FindGroupID(usergroup_name, getGroupInfoList);
            }
            SPWriteLog.Instance.Debug("End");
            return ret_linkid;
        }

        /// <summary>
        /// グループIDからグループ名を取得
        /// </summary>
        /// <param name="userselectionScope"></param>
        /// <returns></returns>
        private string GetGroupName(string userselectionScope)
        {
            SPWriteLog.Instance.Debug("Start");
            // Looks up the group whose ID equals the selection scope and returns its name, or an
            // empty string when none matches.
            SPAccessUserAndGroupWebService spUserandGroup = new SPAccessUserAndGroupWebService(this.AccountInfo);
            List<GroupInformation> groupinfo_list = spUserandGroup.GetGroupInfoListFromSite();

            foreach (GroupInformation groupinfo in groupinfo_list)
            {
                if (groupinfo.ID == userselectionScope)
                {
                    SPWriteLog.Instance.Debug("End");
                    return groupinfo.Name;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return string.Empty;
        }

        /// <summary>
        /// ユーザー情報を取得
        /// </summary>
        /// <returns></returns>
        private List<UserInformation> GetUserInfoList(string userselectionScope)
        {
            SPWriteLog.Instance.Debug("Start");
            string sharePointGroupName = string.Empty;
            SPAccessUserAndGroupWebService spUserandGroup = new SPAccessUserAndGroupWebService(this.AccountInfo);
            // With scope "0", the users come from the whole web. Any other value is treated as a
            // group ID, and the members of that group are returned.
            if (userselectionScope != "0")
            {
                // When no group has that ID, the resulting empty name is passed on as it is.
                sharePointGroupName = GetGroupName(userselectionScope);
                return spUserandGroup.GetUserInfoListFromGroupName(sharePointGroupName);
            }
            SPWriteLog.Instance.Debug("End");
            return spUserandGroup.GetUserInfoListFromWeb(true);
        }

        /// <summary>
        /// ユーザー名から、IDを取得
        /// </summary>
        /// <param name="username"></param>
        /// <param name="userinfoList"></param>
        /// <returns></returns>
        private string FindUserID(string username, List<UserInformation> userinfoList)
        {
            SPWriteLog.Instance.Debug("Start");

            //大文字小文字を区別しない実装のため、あらかじめ大文字に変換しておく
            username = username.ToUpper();

            // Matches on LoginName, upper-cased on both sides, and returns the ID of the first
            // match or an empty string.
            foreach (UserInformation userinfo in userinfoList)
            {
                //一時変数（大文字に変換）したログイン名で検索
                string tmp_name = userinfo.LoginName.ToUpper();
                if (username == tmp_name)
                {
                    SPWriteLog.Instance.Debug("End");
                    return userinfo.ID;
                }
            }
            SPWriteLog.Instance.Debug("End");
            return string.Empty;
        }

        /// <summary>
        /// ユーザ名からユーザーIDを抽出
        /// </summary>
        /// <param name="inputname"></param>
        /// <param name="userselectionScope"></param>
        /// <returns></returns>
        private string GetUserID(string inputname, string userselectionScope)
        {
            SPWriteLog.Instance.Debug("Start");
            //ユーザー情報を取得
            List<UserInformation> getUserInfoList = GetUserInfoList(userselectionScope);
            SPWriteLog.Instance.Debug("End");
            // Performs the same user lookup as GetUserAndGroupID, but without falling back to
            // groups.
            return FindUserID(inputname, getUserInfoList);
        }

        /// <summary>
        /// Microsoft SharePoint Foundationで検索したユーザー名リストから指定したユーザー名が存在するかチェックする
        /// </summary>
        /// <param name="username"></param>
        /// <param name="usernameList"></param>
        /// <returns></returns>
        private bool IsFindUserFromSharePoint(string username, List<string> usernameList)
        {
            SPWriteLog.Instance.Debug("Start");
            // グループは検索対象外のため空のリスト
            List<string> groupnameList = new List<string>();
            SPWriteLog.Instance.Debug("End");
            // Passing an empty group list reduces the check to login names only.
            return IsFindUserAndGroupFromSharePoint(username, usernameList, groupnameList);
        }

        /// <summary>
        /// Microsoft SharePoint Foundationで検索したユーザー名・グループ名リストから指定した名前が存在するかチェックする
        /// </summary>
        /// <param name="usergroupname"></param>
        /// <param name="usernameList"></param>
        /// <param name="groupnameList"></param>
        /// <returns></returns>
        private bool IsFindUserAndGroupFromSharePoint(string usergroupname, List<string> usernameList, List<string> groupnameList)
        {
            SPWriteLog.Instance.Debug("Start");
            //存在フラグ
            string existFlag = string.Empty;

            //可搬性向上のため、比較のための文字列をあらかじめ大文字に変換しておく。
            var comparativeName = usergroupname.ToUpper();

            //ユーザー情報から一致するユーザー名があるか探す
            foreach (string username in usernameList)
            {

                // Example: a typed "abc" matches the login name "ABC".
                string tmp_username = username.ToUpper(); // 可搬性向上のため、比較したい文字列をあらかじめ大文字に変換しておく。
                if (tmp_username == comparativeName && existFlag == string.Empty)
                {
                    existFlag = username;
                    break;
                }
            }

            //グループ情報から一致するグループ名があるか探す
            foreach (string groupname in groupnameList)
            {
                string tmp_groupname = groupname.ToUpper(); // 可搬性向上のため、比較したい文字列をあらかじめ大文字に変換しておく。
                // The existFlag test keeps a name already found among users from being matched
                // again among groups. existFlag serves only as a found marker holding the matched
                // name.
                if (tmp_groupname == comparativeName && existFlag == string.Empty)
                {
                    existFlag = groupname;
                    break;
                }
            }

            // The result is true when the name matched a user login or, failing that, a group
            // name.
            if (existFlag == string.Empty)
            {
                return false;
            }
            SPWriteLog.Instance.Debug("End");
            return true;
        }



        /// <summary>
        /// 制限値チェック
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private bool IsWithinLimit(string fieldname, double num)
        {
            SPWriteLog.Instance.Debug("Start");
            // Rejects values beyond plus or minus 1.79e+308, even though a double can hold
            // slightly more. Example: 1.795e308 parses but fails here, while 1.78e308 passes.
            if ((-1.79e+308 > num) || (1.79e+308 < num))
            {
                TorvidexMessageBox.Show(string.Format(Localizer.Instance.Loc("Value in the [{0}] field is not a valid value."), fieldname),
                                                string.Empty,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Hand,
                                                Localizer.localeID);
                return false;
            }
            SPWriteLog.Instance.Debug("End");
            return true;
        }

        /// <summary>
        /// 最大値と最小値のチェック
        /// </summary>
        /// <param name="fieldInfo"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private bool IsBetweenMinMax(SPField.FieldInformation fieldInfo, double num)
        {
            SPWriteLog.Instance.Debug("Start");
            double maxnum = 0;
            double minnum = 0;
            string max = string.Empty;
            string min = string.Empty;

            // Number fields read their limits from TypeNumberInfo. Any other field reaching this
            // point is cast to TypeCurrencyInfo, so callers must pass only Number or Currency
            // fields.
            if (typeof(SPField.TypeNumberInfo) == fieldInfo.GetType())
            {
                max = ((SPField.TypeNumberInfo)fieldInfo).Max;
                min = ((SPField.TypeNumberInfo)fieldInfo).Min;
            }
            else
            {
                max = ((SPField.TypeCurrencyInfo)fieldInfo).Max;
                min = ((SPField.TypeCurrencyInfo)fieldInfo).Min;
            }

            // Limits are stored as strings, and an empty string means no limit. A non-empty limit
            // must parse as a double, or double.Parse throws. Both bounds are inclusive, so a
            // value equal to a limit passes.
            if (max != string.Empty && min != string.Empty)
            {
                maxnum = double.Parse(max);
                minnum = double.Parse(min);
                if (num > maxnum || num < minnum)
                {
                    if (typeof(SPField.TypeNumberInfo) == fieldInfo.GetType())
                    {
                        // For percentage fields the stored limits are fractions, so they are shown
                        // multiplied by 100 with a percent sign. Example: min "0", max "1" and a
                        // typed 150, stored as 1.5 by the OK handler, fail and give a message
                        // naming 0% and 100%.
                        if (((SPField.TypeNumberInfo)fieldInfo).Percentage == "TRUE")
                        {
                            max = (maxnum * 100).ToString() + "%";
                            min = (minnum * 100).ToString() + "%";
                        }
                    }

                    string message = string.Format(Localizer.Instance.Loc("Value in the [{0}] field must be between {1} and {2}."),fieldInfo.DisplayName, min, max);
                    TorvidexMessageBox.Show(message,
                                        string.Empty,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand,
                                        Localizer.localeID);
                    return false;
                }
            }
            else
            {
                // With only one bound set, each bound is checked on its own and shows its own
                // message.
                if (max != string.Empty)
                {
                    maxnum = double.Parse(max);
                    if (num > maxnum)
                    {
                        if (typeof(SPField.TypeNumberInfo) == fieldInfo.GetType())
                        {
                            if (((SPField.TypeNumberInfo)fieldInfo).Percentage == "TRUE")
                            {
                                max = (maxnum * 100).ToString() + "%";
                            }
                        }

                        string message = string.Format(Localizer.Instance.Loc("Value in the [{0}] field must be less than or equal to {1}."), fieldInfo.DisplayName, max);
                        TorvidexMessageBox.Show(message,
                                            string.Empty,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand,
                                            Localizer.localeID);
                        return false;
                    }
                }

                if (min != string.Empty)
                {
                    minnum = double.Parse(min);
                    if (num < minnum)
                    {
                        if (typeof(SPField.TypeNumberInfo) == fieldInfo.GetType())
                        {
                            if (((SPField.TypeNumberInfo)fieldInfo).Percentage == "TRUE")
                            {
                                min = (minnum * 100).ToString() + "%";
                            }
                        }

                        string message = string.Format(Localizer.Instance.Loc("Value in the [{0}] field must be greater than or equal to {1}."), fieldInfo.DisplayName, min);
                        TorvidexMessageBox.Show(message,
                                            string.Empty,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand,
                                            Localizer.localeID);
                        return false;
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
            return true;
        }

        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(
                System.Security.Permissions.SecurityAction.LinkDemand,
                Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                var cp = base.CreateParams;
                // This class style disables the window's close box and the Close command of its
                // menu. The dialog therefore ends through OK, Cancel or Esc, and all of these go
                // through the button handlers above.
                cp.ClassStyle |= 0x200; // add CS_NOCLOSE style
                return cp;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditFieldForm));
            this.button_Init = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.panel_EditFieldForm = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Init
            // 
            this.button_Init.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Init.AutoSize = true;
            this.button_Init.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Init.Location = new System.Drawing.Point(12, 430);
            this.button_Init.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Init.Name = "button_Init";
            this.button_Init.Size = new System.Drawing.Size(98, 23);
            this.button_Init.TabIndex = 1;
            this.button_Init.Text = "初期値に戻す(&R)";
            this.button_Init.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Location = new System.Drawing.Point(12, 425);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(460, 2);
            this.label7.TabIndex = 0;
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
            this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(316, 430);
            this.tableLayoutPanel_Buttons.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 1;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(156, 23);
            this.tableLayoutPanel_Buttons.TabIndex = 2;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.AutoSize = true;
            this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_OK.Location = new System.Drawing.Point(0, 0);
            this.button_OK.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_OK.Name = "button_OK";
            this.button_OK.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(81, 0);
            this.button_Cancel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // panel_EditFieldForm
            // 
            this.panel_EditFieldForm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_EditFieldForm.Location = new System.Drawing.Point(0, 0);
            this.panel_EditFieldForm.Name = "panel_EditFieldForm";
            this.panel_EditFieldForm.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.panel_EditFieldForm.Size = new System.Drawing.Size(484, 422);
            this.panel_EditFieldForm.TabIndex = 3;
            // 
            // EditFieldForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(484, 462);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.panel_EditFieldForm);
            this.Controls.Add(this.button_Init);
            this.Controls.Add(this.tableLayoutPanel_Buttons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "EditFieldForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ファイルのプロパティ設定";
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.tableLayoutPanel_Buttons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

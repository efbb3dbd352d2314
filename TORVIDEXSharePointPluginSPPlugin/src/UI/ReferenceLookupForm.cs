/*
 * Lets the user pick values for a lookup field from the items of the list it points to. The
 * constructor stores the account and field info and wires events, while the items themselves are
 * fetched in the Load handler, which fills the list view and pre-selects rows whose ID matches a
 * current value. OK or a double-click copies the selected rows' LookupValue tags into
 * SelectLookupValueList and closes with DialogResult.OK; Cancel closes without touching that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    /// <summary>
    /// 参照（ルックアップ）型フィールドの値を参照先リストの項目から選ぶフォーム。
    /// 選ばれた項目を SelectLookupValueList に返す。
    /// </summary>
    public class ReferenceLookupForm : TorvidexBaseForm
    {
        /// <summary> 選択されたルックアップ値のリスト（OK で閉じたときに更新される） </summary>
        public List<LookupValue> SelectLookupValueList { get; private set; }

        /// <summary> ログインアカウント情報 </summary>
        private LoginAccountInformation AccountInfo { get; set; }

        /// <summary> 参照型フィールド情報 </summary>
        private TypeLookupInfo LookupFieldInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        /// <param name="typeLookupInfo">参照型フィールド情報</param>
        /// <param name="selectLookupValueList">現在選択されているルックアップ値</param>
        public ReferenceLookupForm(LoginAccountInformation accountInfo, TypeLookupInfo typeLookupInfo, List<LookupValue> selectLookupValueList)
        {
            SPWriteLog.Instance.Debug("Start");

            InitializeComponent();

            this.AccountInfo = accountInfo;
            this.LookupFieldInfo = typeLookupInfo;
            // A null argument becomes an empty list, so the ID check in the Load handler and
            // callers reading the property after Cancel never meet null.
            this.SelectLookupValueList = (selectLookupValueList != null) ? selectLookupValueList : new List<LookupValue>();
            // 複数選択可能なフィールドのみ複数行を選択できる
            listView_LookupValue.MultiSelect = (typeLookupInfo.Mult == "TRUE");

            // Must run after LookupFieldInfo is set, because the description text includes the
            // field's DisplayName.
            InitializeControlsText();

            button_OK.Click += new EventHandler(Event_ButtonOK_Click);
            // A double-click goes through the OK handler, so it commits the whole current
            // selection and closes the form.
            listView_LookupValue.DoubleClick += new EventHandler(Event_ButtonOK_Click);
            this.Load += new EventHandler(Event_ReferenceLookupForm_Load);

            SetR2LOrL2R(Localizer.localeID);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 画面のコントロール文字列を文言変換
        /// </summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");

            this.Text = Localizer.Instance.Loc("Look up");
            label_Description.Text = string.Format(Localizer.Instance.Loc("Select the value of [{0}]:"), LookupFieldInfo.DisplayName);
            columnHeader_Value.Text = Localizer.Instance.Loc("Value");
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");

            // The form font comes from Localizer, and child controls inherit it unless they set
            // their own.
            this.Font = new Font(Localizer.FontStyle, Localizer.FontSize);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Formロードイベント：参照先リストの項目を一覧に表示し、現在の値を選択状態にする
        /// </summary>
        private void Event_ReferenceLookupForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            BringToFrontAndActivate.Execute(this);

            try
            {
                // The fetch runs on the UI thread during Load, so the dialog waits for the server
                // before it is first shown.
                List<LookupValue> lookupValueList = LookupFieldInfo.GetLookupValueList(AccountInfo);
                listView_LookupValue.BeginUpdate();
                foreach (LookupValue lookupValue in lookupValueList)
                {
                    ListViewItem item = new ListViewItem(lookupValue.Value);
                    item.Tag = lookupValue;
                    // Pre-selection compares IDs only: if the current values hold ID 3 and the
                    // fetch returns items 1 to 5, only item 3 starts selected, even if its text
                    // has changed.
                    item.Selected = SelectLookupValueList.Exists(value => value.ID == lookupValue.ID);
                    listView_LookupValue.Items.Add(item);
                }
                listView_LookupValue.EndUpdate();
            }
            catch (SPAccessLibException ex)
            {
                SPWriteLog.Instance.Error(ex);
                // On failure the error is shown and the form stays open with whatever rows were
                // added before the exception.
                new ErrorMessageForm(ex).ShowDialog(this);
            }
            catch (Exception ex)
            {
                SPWriteLog.Instance.Error(ex);
                // Other exceptions are wrapped as a connection failure, keeping the message, so
                // the same error form can show them.
                new ErrorMessageForm(new SPAccessLibException(ex.Message, SPAccessLibException.SPACCESS_ERROR_CONNECT_FAILED)).ShowDialog(this);
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// OKボタン押下イベント
        /// </summary>
        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // A fresh list replaces the old one; OK with nothing selected returns an empty list,
            // not the values passed in.
            List<LookupValue> selectList = new List<LookupValue>();
            foreach (ListViewItem item in listView_LookupValue.SelectedItems)
            {
                selectList.Add((LookupValue)item.Tag);
            }
            this.SelectLookupValueList = selectList;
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
            this.label_Description = new System.Windows.Forms.Label();
            this.listView_LookupValue = new System.Windows.Forms.ListView();
            this.columnHeader_Value = new System.Windows.Forms.ColumnHeader();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Description
            // 
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(12, 12);
            this.label_Description.Name = "label_Description";
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "値を選択してください:";
            // 
            // listView_LookupValue
            // 
            this.listView_LookupValue.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Value});
            this.listView_LookupValue.FullRowSelect = true;
            this.listView_LookupValue.HideSelection = false;
            this.listView_LookupValue.Location = new System.Drawing.Point(14, 32);
            this.listView_LookupValue.Name = "listView_LookupValue";
            this.listView_LookupValue.Size = new System.Drawing.Size(320, 220);
            this.listView_LookupValue.TabIndex = 1;
            this.listView_LookupValue.UseCompatibleStateImageBehavior = false;
            this.listView_LookupValue.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Value
            // 
            this.columnHeader_Value.Text = "値";
            this.columnHeader_Value.Width = 300;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(178, 262);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(259, 262);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // ReferenceLookupForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(348, 297);
            this.Controls.Add(this.label_Description);
            this.Controls.Add(this.listView_LookupValue);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReferenceLookupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "参照";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// button_OK is the AcceptButton and button_Cancel the CancelButton with
        /// DialogResult.Cancel, so Enter and Esc close the form through these two.
        /// </summary>
        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.ListView listView_LookupValue;
        private System.Windows.Forms.ColumnHeader columnHeader_Value;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}

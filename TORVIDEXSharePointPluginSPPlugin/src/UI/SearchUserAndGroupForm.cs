/*
 * Searches the site's users, and in one case its groups, by name for a user field and returns the
 * chosen names. Each Search click builds a new web-service client, gets the users in the field's
 * selection scope through GetUserInfoList, keeps those whose login name contains the keyword and
 * may add matching groups, showing them as name/type rows. OK or a double-click copies the
 * first-column text of the selected rows into SelectUserAndGroupNameList and closes with
 * DialogResult.OK. Nothing is kept between searches except the rows on screen.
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
    /// ユーザー／グループ型フィールドの名前検索フォーム。
    /// フィールドのユーザー選択範囲・選択方式に従ってサイトのユーザー（とグループ）を検索し、
    /// 選択された名前を SelectUserAndGroupNameList に返す。
    /// </summary>
    public class SearchUserAndGroupForm : TorvidexBaseForm
    {
        /// <summary> 選択されたユーザーおよびグループ名のリスト（OK で閉じたときのみ設定） </summary>
        public List<string> SelectUserAndGroupNameList { get; private set; }

        /// <summary> ユーザー型フィールド情報 </summary>
        private TypeUserInfo UserFieldInfo { get; set; }

        /// <summary> ログインアカウント情報 </summary>
        private LoginAccountInformation AccountInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeUserInfo">ユーザー型フィールド情報</param>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SearchUserAndGroupForm(TypeUserInfo typeUserInfo, LoginAccountInformation accountInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            InitializeComponent();

            this.UserFieldInfo = typeUserInfo;
            this.AccountInfo = accountInfo;
            // Stays null unless OK is used, so a caller can tell Cancel or closing the window from
            // an OK with no rows selected, which gives an empty list.
            this.SelectUserAndGroupNameList = null;
            // 複数選択可能なフィールドのみ複数行を選択できる
            listView_Result.MultiSelect = (typeUserInfo.Mult == "TRUE");

            InitializeControlsText();

            // The list is empty until a search runs, so OK before any search returns an empty
            // list.
            button_Search.Click += new EventHandler(Event_ButtonSearch_Click);
            button_OK.Click += new EventHandler(Event_ButtonOK_Click);
            listView_Result.DoubleClick += new EventHandler(Event_ButtonOK_Click);
            this.Load += new EventHandler(Event_SearchUserAndGroupForm_Load);

            SetR2LOrL2R(Localizer.localeID);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 画面のコントロール文字列を文言変換
        /// </summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");

            this.Text = Localizer.Instance.Loc("Name search");
            label_Search.Text = Localizer.Instance.Loc("Input the name of the user or group to search for:");
            button_Search.Text = Localizer.Instance.Loc("&Search");
            columnHeader_Name.Text = Localizer.Instance.Loc("Name");
            columnHeader_Type.Text = Localizer.Instance.Loc("Type");
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");

            this.Font = new Font(Localizer.FontStyle, Localizer.FontSize);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Formロードイベント
        /// </summary>
        private void Event_SearchUserAndGroupForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            BringToFrontAndActivate.Execute(this);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 選択範囲のユーザー情報を取得（"0" はサイト全体、それ以外はグループ ID）
        /// </summary>
        private List<UserInformation> GetUserInfoList(SPAccessUserAndGroupWebService spUserandGroup)
        {
            SPWriteLog.Instance.Debug("Start");

            string userSelectionScope = UserFieldInfo.UserSelectionScope;
            if (userSelectionScope != "0")
            {
                string groupName = string.Empty;
                // A non-site scope is turned into a group name by scanning every site group for a
                // matching ID; if none matches, the name stays empty and that empty name is still
                // passed to the group query.
                foreach (GroupInformation groupinfo in spUserandGroup.GetGroupInfoListFromSite())
                {
                    if (groupinfo.ID == userSelectionScope)
                    {
                        groupName = groupinfo.Name;
                        break;
                    }
                }
                SPWriteLog.Instance.Debug("End");
                return spUserandGroup.GetUserInfoListFromGroupName(groupName);
            }

            SPWriteLog.Instance.Debug("End");
            // With scope "0" no group list is fetched here.
            return spUserandGroup.GetUserInfoListFromWeb(true);
        }

        /// <summary>
        /// 検索ボタン押下イベント：名前に検索文字列を含むユーザー（とグループ）を一覧に表示する
        /// </summary>
        private void Event_ButtonSearch_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // 大文字小文字を区別しない
            string keyword = textBox_Search.Text.Trim().ToUpper();
            // The wait cursor and BeginUpdate are undone in the finally block, so both are
            // restored even when a server call throws.
            Cursor = Cursors.WaitCursor;
            listView_Result.BeginUpdate();
            try
            {
                // Old results are cleared first, so a failed search leaves the list empty or
                // partly filled rather than showing earlier results.
                listView_Result.Items.Clear();
                SPAccessUserAndGroupWebService spUserandGroup = new SPAccessUserAndGroupWebService(this.AccountInfo);

                foreach (UserInformation userinfo in GetUserInfoList(spUserandGroup))
                {
                    // Both sides are upper-cased, giving a case-insensitive substring match:
                    // keyword " sales " becomes "SALES" and matches login "DOMAIN\salesadmin"; an
                    // empty box matches every entry.
                    if (userinfo.LoginName.ToUpper().Contains(keyword))
                    {
                        // The row text is the login name, which is what OK later returns; the
                        // second column holds the localized type.
                        listView_Result.Items.Add(new ListViewItem(new string[] { userinfo.LoginName, Localizer.Instance.Loc("User") }));
                    }
                }

                // グループはユーザー選択方式が PeopleAndGroups で、範囲がサイト全体の場合のみ
                if ((UserFieldInfo.UserSelectionMode == "PeopleAndGroups") && (UserFieldInfo.UserSelectionScope == "0"))
                {
                    // GetGroupInfoListFromSite is called again here, but GetUserInfoList calls it
                    // only when the scope is not "0", so each search fetches the group list at
                    // most once.
                    foreach (GroupInformation groupinfo in spUserandGroup.GetGroupInfoListFromSite())
                    {
                        if (groupinfo.Name.ToUpper().Contains(keyword))
                        {
                            listView_Result.Items.Add(new ListViewItem(new string[] { groupinfo.Name, Localizer.Instance.Loc("Group") }));
                        }
                    }
                }
            }
            catch (SPAccessLibException ex)
            {
                SPWriteLog.Instance.Error(ex);
                new ErrorMessageForm(ex).ShowDialog(this);
            }
            catch (Exception ex)
            {
                SPWriteLog.Instance.Error(ex);
                // Non-library exceptions are wrapped as a connection failure with the original
                // message for the shared error form.
                new ErrorMessageForm(new SPAccessLibException(ex.Message, SPAccessLibException.SPACCESS_ERROR_CONNECT_FAILED)).ShowDialog(this);
            }
            finally
            {
                listView_Result.EndUpdate();
                Cursor = Cursors.Default;
            }

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// OKボタン押下イベント
        /// </summary>
        private void Event_ButtonOK_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            // Only item.Text, the first column, is kept, so the caller gets names without knowing
            // which are users and which are groups.
            List<string> nameList = new List<string>();
            foreach (ListViewItem item in listView_Result.SelectedItems)
            {
                nameList.Add(item.Text);
            }
            this.SelectUserAndGroupNameList = nameList;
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
            this.label_Search = new System.Windows.Forms.Label();
            this.textBox_Search = new System.Windows.Forms.TextBox();
            this.button_Search = new System.Windows.Forms.Button();
            this.listView_Result = new System.Windows.Forms.ListView();
            this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Type = new System.Windows.Forms.ColumnHeader();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Search
            // 
            this.label_Search.AutoSize = true;
            this.label_Search.Location = new System.Drawing.Point(12, 12);
            this.label_Search.Name = "label_Search";
            this.label_Search.TabIndex = 0;
            this.label_Search.Text = "検索するユーザーまたはグループの名前を入力してください:";
            // 
            // textBox_Search
            // 
            this.textBox_Search.Location = new System.Drawing.Point(14, 32);
            this.textBox_Search.Name = "textBox_Search";
            this.textBox_Search.Size = new System.Drawing.Size(300, 19);
            this.textBox_Search.TabIndex = 1;
            // 
            // button_Search
            // 
            this.button_Search.AutoSize = true;
            this.button_Search.Location = new System.Drawing.Point(320, 30);
            this.button_Search.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Search.Name = "button_Search";
            this.button_Search.TabIndex = 2;
            this.button_Search.Text = "検索(&S)";
            this.button_Search.UseVisualStyleBackColor = true;
            // 
            // listView_Result
            // 
            this.listView_Result.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_Type});
            this.listView_Result.FullRowSelect = true;
            this.listView_Result.HideSelection = false;
            this.listView_Result.Location = new System.Drawing.Point(14, 62);
            this.listView_Result.Name = "listView_Result";
            this.listView_Result.Size = new System.Drawing.Size(381, 200);
            this.listView_Result.TabIndex = 3;
            this.listView_Result.UseCompatibleStateImageBehavior = false;
            this.listView_Result.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Name
            // 
            this.columnHeader_Name.Text = "名前";
            this.columnHeader_Name.Width = 260;
            // 
            // columnHeader_Type
            // 
            this.columnHeader_Type.Text = "種類";
            this.columnHeader_Type.Width = 100;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(239, 272);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(320, 272);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // SearchUserAndGroupForm
            // 
            this.AcceptButton = this.button_Search;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(410, 307);
            this.Controls.Add(this.label_Search);
            this.Controls.Add(this.textBox_Search);
            this.Controls.Add(this.button_Search);
            this.Controls.Add(this.listView_Result);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchUserAndGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "名前検索";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// button_Search, not button_OK, is the AcceptButton, so Enter in the text box runs a
        /// search; confirming needs the OK button or a double-click.
        /// </summary>
        private System.Windows.Forms.Label label_Search;
        private System.Windows.Forms.TextBox textBox_Search;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.ListView listView_Result;
        private System.Windows.Forms.ColumnHeader columnHeader_Name;
        private System.Windows.Forms.ColumnHeader columnHeader_Type;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}

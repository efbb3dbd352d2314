/*
 * Builds a user or group field's input area: a text box for names, a "Name search..." button at
 * its right, and a note label chosen by permission and multi-select. The constructor casts
 * DocLibFieldInfo to TypeUserInfo and reads the selection scope, the multi-select flag and the
 * selection mode. Clicking the button opens SearchUserAndGroupForm. On OK, the chosen names are
 * written into the text box, separated by "; ". Single-select mode replaces the text; multi-select
 * mode appends only names not already typed. AccountInfo is public and not assigned in this class;
 * it is passed to the permission check and to the search form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using SPAccessLib = TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using SPField = TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using System.Drawing;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// ユーザー系列型のフィールド
    /// </summary>
    internal class CreateTypeUserInputForm
        :AbstractCreateFieldInputForm
    {
        #region プロパティ
        /// <summary>ユーザー情報リスト</summary>
        private List<SPAccessLib.SPObject.UserInformation> UserInfoList { get; set; }
        /// <summary>名前検索ボタン</summary>
        private Button SearchButton { get; set; }
        /// <summary>ユーザーおよびグループ名テキストボックス</summary>
        private TextBox UsrGrpTextBox { get; set; }
        /// <summary>リストまたはサイトに設定されているユーザー選択可能範囲</summary>
        private string UserSelectionScope { get; set; }
        /// <summary>複数選択可能か</summary>
        private bool IsMultiSelect { get; set; }
        /// <summary>リストまたはサイトに設定されているユーザー選択方式</summary>
        private string UserSelectionMode { get; set; }
        /// <summary>ログインアカウント情報</summary>
        public SPAccessLib.SPObject.LoginAccountInformation AccountInfo { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeUserInputForm(SPAccessLib.SPObject.SPField.FieldInformation fieldInfo)
            :base(fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");

            //入力用コントロールの作成
            SearchButton = new Button();
            // The text box and button are created in the constructor and kept as properties, so
            // the click handler and the layout code work on the same instances.
            UsrGrpTextBox = new TextBox();

            //リストまたはサイトに設定されているユーザー選択可能範囲
            UserSelectionScope = ((SPField.TypeUserInfo)DocLibFieldInfo).UserSelectionScope;
            //複数選択可能か
            IsMultiSelect = ((SPField.TypeUserInfo)DocLibFieldInfo).Mult == "TRUE";
            //リストまたはサイトに設定されているユーザー選択方式
            UserSelectionMode = ((SPField.TypeUserInfo)DocLibFieldInfo).UserSelectionMode;

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 名前検索ボタン押下時のイベント
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        void Event_NameSearchButton_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
           
            // The dialog gets the field information and AccountInfo; its result is read after
            // ShowDialog returns.
            SearchUserAndGroupForm form = new SearchUserAndGroupForm((SPField.TypeUserInfo)DocLibFieldInfo, AccountInfo);
            DialogResult ret = form.ShowDialog();
            // The text changes only on OK with a non-null selection list; Cancel leaves it as it
            // was.
            if ((DialogResult.OK == ret) &&
                (null != form.SelectUserAndGroupNameList))
            {
                if (IsMultiSelect)
                {
                    // Existing text is split into names at each "; " by turning the separator into
                    // a newline and splitting; for example, "UserA; UserB" gives [UserA, UserB].
                    string usrgrpText = UsrGrpTextBox.Text;
                    List<string> textboxUserAndGroupNameList = new List<string>();
                    // With an empty text box the list stays empty, so the helper drops the leading
                    // separator and nothing starts with "; ".
                    if (usrgrpText != string.Empty)
                    {
                        string remakeusrgrpText = UsrGrpTextBox.Text.Replace(@"; ", "\n");
                        string[] usrgrpTextAryString = remakeusrgrpText.Split('\n');
                        if (usrgrpTextAryString.Length > 0)
                        {
                            textboxUserAndGroupNameList = new List<string>(usrgrpTextAryString);
                        }
                    }
                    // With existing names, the helper returns only new names, each prefixed by ";
                    // ". For example, text "UserA; UserB" and a selection of [UserB, UserC] append
                    // "; UserC", which gives "UserA; UserB; UserC".
                    UsrGrpTextBox.Text += GetTextPropertyFromSelectUserAndGroupNameList(textboxUserAndGroupNameList, form.SelectUserAndGroupNameList);
                }
                else
                {
                    // In single-select mode the whole text is replaced by the selection, joined
                    // with "; ".
                    UsrGrpTextBox.Text = GetTextPropertyFromSelectUserAndGroupNameList(form.SelectUserAndGroupNameList);
                }
            }
            // The form is disposed only after its selection list has been read.
            form.Dispose();

            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// 配置選択されているユーザーおよびグループ名のリストから
        /// テキストボックスに設定する文字列を取得する。
        /// </summary>
        /// <param name="selectUserAndGroupNameList">配置選択されているユーザーおよびグループ名のリスト</param>
        /// <returns>テキストボックスに設定する文字列</returns>
        private string GetTextPropertyFromSelectUserAndGroupNameList(List<string> selectUserAndGroupNameList)
        {
            SPWriteLog.Instance.Debug("Start");
            // Passing an empty list means no name is filtered out and the leading separator is
            // stripped; for example, [X, Y] gives "X; Y".
            List<string> textboxUserAndGroupNameList = new List<string>();
            string ret = GetTextPropertyFromSelectUserAndGroupNameList(textboxUserAndGroupNameList, selectUserAndGroupNameList);

            SPWriteLog.Instance.Trace("ret:" + ((ret != null) ? ret : "null"));
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 検索画面フォームの起動前に入力していたユーザーおよびグループ名リストと、
        /// 検索画面フォームの起動後に配置選択されているのユーザーおよびグループ名リストから
        /// テキストボックスに設定する文字列を取得する。
        /// </summary>
        /// <param name="textboxUserAndGroupNameList">検索前までに入力していたユーザーおよびグループ名のリスト</param>
        /// <param name="selectUserAndGroupNameList">配置選択されているユーザーおよびグループ名のリスト</param>
        /// <returns>テキストボックスに設定する文字列</returns>
        private string GetTextPropertyFromSelectUserAndGroupNameList(List<string> textboxUserAndGroupNameList, List<string> selectUserAndGroupNameList)
        {
            SPWriteLog.Instance.Debug("Start");
            // Each selected name that has no exact, case-sensitive match in the existing list is
            // appended as "; name". Repeats within the selection itself are not removed.
            string ret = string.Empty;
            foreach (string selectedFullName in selectUserAndGroupNameList)
            {
                bool isSameValue = false;
                foreach (string textboxUserAndGroupName in textboxUserAndGroupNameList)
                {
                    if (textboxUserAndGroupName == selectedFullName)
                    {
                        isSameValue = true;
                        break;
                    }
                }
                if (!isSameValue)
                {
                    ret += @"; " + selectedFullName;
                }
            }
            // Only when nothing was typed before is the first "; " cut off. Otherwise the leading
            // separator is kept, because the result is appended to existing text.
            if (textboxUserAndGroupNameList.Count == 0)
            {
                // When ret is non-empty it always begins with "; ", so the cut leaves "X; Y" from
                // "; X; Y". An empty ret gives -1 and stays empty.
                int findIndex = ret.IndexOf(@"; ");
                if (findIndex >= 0)
                {
                    int start = findIndex + @"; ".Length;
                    ret = ret.Substring(start, ret.Length - start);
                }
                else
                {
                    ret = string.Empty;
                }
            }

            SPWriteLog.Instance.Trace("ret:" + ((ret != null) ? ret : "null"));
            SPWriteLog.Instance.Debug("End");
            return ret;
        }

        #region AbstractCreateFieldInputForm メンバ
        /// <summary>
        /// 入力用のコントロールをセットアップする。
        /// </summary>
        /// <param name="maxWidth">入力用コントロールに設定する横幅</param>
        /// <param name="panel">入力用コントロールを配置する入力エリア用コントロール</param>
        /// <returns>入力エリア用コントロールに追加した要素の中で、もっとも下に表示する要素のY座標</returns>
        protected override int AddInputControls(int maxWidth, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");

            //InitializeControlProperty初期化オブジェクト作成（ユーザー共通）
            int y;

            //ユーザーまたはグループ名指定のテキストボックスの作成
            InitializeTypeUserInput initUser = new InitializeTypeUserInput(maxWidth, new Point(0, 0), DocLibFieldInfo);
            // The text box is placed at (0, 0) and sized by InitializeTypeUserInput from maxWidth.
            y = AddControl2Panel(UsrGrpTextBox, panel, initUser);

            //名前検索ボタンの作成
            int y2;
            // The button's current width is passed as its width. The button initializer then turns
            // on AutoSize, so the final width follows the caption.
            InitializeButtonControlProperty initBtn = new InitializeButtonControlProperty(Localizer.Instance.Loc("Name search..."), SearchButton.Width, new Point(0, 0), DocLibFieldInfo);
            y2 = AddControl2Panel(SearchButton, panel, initBtn);
            // The button is moved only after it has taken its auto-sized width, so its right edge
            // meets maxWidth; for example, with maxWidth 300 and a 90-pixel button, x is 210.
            SearchButton.Location = new Point((maxWidth - SearchButton.Width), SearchButton.Location.Y);
            // The handler is attached here rather than in the constructor, so clicks are handled
            // only after the controls are added.
            SearchButton.Click += new EventHandler(Event_NameSearchButton_Click);

            // The text box loses the button width plus 3 pixels; with the example above, 300
            // becomes 207, which leaves a 3-pixel gap before x 210.
            UsrGrpTextBox.Size = new Size((UsrGrpTextBox.Size.Width - SearchButton.Width - 3), UsrGrpTextBox.Size.Height);

            // IsUnauthorized is given AccountInfo, so AccountInfo has to be assigned before this
            // method runs.
            SPField.TypeUserInfo typeInfo = (SPField.TypeUserInfo)DocLibFieldInfo;

            //編集権限がないならば
            if (typeInfo.IsUnauthorized(AccountInfo))
            {
                // The note goes below whichever of the text box and button reaches lower. The
                // branch disables both controls and empties the text, so no names can be entered
                // or searched.
                InitializeLabelControlProperty initLblApply = new
                    InitializeLabelControlProperty(Localizer.Instance.Loc("Setting cannot be changed without appropriate privileges."), maxWidth, new Point(0, ((y2 > y) ? y2 : y)));
                y = AddControl2Panel(new Label(), panel, initLblApply);
                SearchButton.Enabled = false;
                UsrGrpTextBox.Enabled = false;
                UsrGrpTextBox.Text = string.Empty;
            }
            //複数選択が可能ならば
            else if (IsMultiSelect)
            {
                // Only in multi-select mode with edit rights is the separator hint shown, placed
                // the same way as the permission note.
                InitializeLabelControlProperty initLblSemicolon = new InitializeLabelControlProperty(Localizer.Instance.Loc("Input a semicolon to separate " +
                    "the names of users and groups."), maxWidth, new Point(0, ((y2 > y) ? y2 : y)));
                y = AddControl2Panel(new Label(), panel, initLblSemicolon);
            }

            // y holds the Y of the note label when one was added, otherwise the text box's Y, and
            // the larger of y and y2 is returned.
            int inputControlY = ((y2 > y) ? y2 : y);

            SPWriteLog.Instance.Trace("ret:" + inputControlY);
            SPWriteLog.Instance.Debug("End");
            return inputControlY;
        }
        #endregion
    }
}

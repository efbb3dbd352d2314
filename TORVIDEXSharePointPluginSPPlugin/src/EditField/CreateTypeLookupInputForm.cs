/*
 * Builds a lookup field as a text box with a Look up button at its right. AddInputControls places
 * both controls and parses the field's current value into SelectLookupValueList. Clicking the
 * button opens ReferenceLookupForm with AccountInfo and that list. On OK, the chosen values'
 * display text goes into the text box, and an encoded ID/value string goes into the text box's
 * Tag. AccountInfo is passed straight to the dialog, so it must be set before the button is
 * clicked.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// ルックアップ入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeLookupInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// 名前引き取得入力用テキストボックスの定義
        /// </summary>
        private TextBox TextBox_ReferenceValue { get; set; }


        /// <summary>
        /// 名前引き結果を保持しておく場所
        /// </summary>
        public List<LookupValue> SelectLookupValueList { get; private set; }


        /// <summary>
        /// SharePointサーバへのログイン情報
        /// </summary>
        public LoginAccountInformation AccountInfo { get; set; }


        /// <summary>
        /// ルックアップ入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeLookupInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
            SPWriteLog.Instance.Debug("Start");

            TextBox_ReferenceValue = new TextBox();
            // Starts empty; AddInputControls replaces it with the parsed field value, and the
            // dialog replaces it on OK.
            SelectLookupValueList = new List<LookupValue>();

            SPWriteLog.Instance.Debug("End");
            return;
        }


        /// <summary>
        /// 入力フィールド値からルックアップ値を取り出す
        /// </summary>
        /// <param name="inputFieldValue">入力フィールド値</param>
        /// <returns>ルックアップ値リストに変換したもの</returns>
        private List<LookupValue> GetLookupValueListFromFieldValue(string inputFieldValue) {
            // Throws NullReferenceException for a null value. An empty value gives one empty item
            // and therefore an empty list.
            SPWriteLog.Instance.Debug("Start");

            //エスケープされた「;;#」は一時的に'\r'に置き換えておく
            string changeValue = inputFieldValue.Replace(";;#", "\r");

            //Formatが最終が「;#」となっているうえ、Splitすると最終が空白として認識されてしまうので、
            //「;#」を「\n」に変換して認識する
            changeValue = changeValue.Replace(";#", "\n").Trim('\n');

            //'\r'を戻して、それぞれの値に分けておく
            changeValue = changeValue.Replace("\r", ";;#");

            //結果処理
            string[] valueArray = changeValue.Split('\n');
            // Trace for "1;#Apple;#2;#A;;#B;#": the string becomes "1\nApple\n2\nA\rB", then
            // "1\nApple\n2\nA;;#B", and splits into "1", "Apple", "2", "A;;#B". The escaped
            // separator stays escaped in the value.
            List<string> valueList = new List<string>(valueArray);

            //LookupValueクラスのリストに変換
            List<LookupValue> lookupValueList = new List<LookupValue>();
            // Items are read as ID and value pairs, giving (1, Apple) and (2, A;;#B) in the
            // example above. An odd trailing item has no partner and is dropped.
            for (int count = 0; count < valueList.Count; count += 2) {
                if (count + 1 < valueList.Count) {
                    lookupValueList.Add(new LookupValue(valueList[count], valueList[count + 1]));
                }
            }

            SPWriteLog.Instance.Debug("End");
            return lookupValueList;
        }


        /// <summary>
        /// 名前解決結果から大元のルックアップ値を取得する
        /// </summary>
        /// <param name="lookupValueList">名前解決結果のルックアップ値</param>
        /// <returns>タグに指定する値</returns>
        private string GetTagFromSearchResult(List<LookupValue> lookupValueList) {
            SPWriteLog.Instance.Debug("Start");

            string ret = string.Empty;
            // An empty list yields an empty string rather than a lone header line.
            if (lookupValueList.Count > 0) {
                ret = FieldType.MultiLookup + "\r\n";
                foreach (var data in lookupValueList) {
                    // Each line is "ID;#value", with any ";#" inside the value doubled to ";;#".
                    // For example, (1, "A;#B") gives "1;#A;;#B" followed by a line break.
                    ret += data.ID + ";#" + data.Value.Replace(";#", ";;#") + "\r\n";
                }
            }

            SPWriteLog.Instance.Trace("ret:" + ((ret != null) ? ret : "null"));
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// リファレンス値を取得
        /// </summary>
        /// <param name="lookupValueList">ルックアップ値リスト</param>
        /// <returns>リファレンス値</returns>
        private string GetReferenceValueFromLookupValueList(List<LookupValue> lookupValueList) {
            SPWriteLog.Instance.Debug("Start");

            string ret = string.Empty;

            foreach (var data in lookupValueList) {
                // Every value is followed by a line break, so a non-empty result ends with one; an
                // empty list gives an empty string.
                ret += data.Value + "\r\n";
            }

            SPWriteLog.Instance.Trace("ret:" + ((ret != null) ? ret : "null"));
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 名前解決結果参照ボタンを押した場合
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Event_ButtonReference_Click(
            /* 送信オブジェクト */ object sender,
            /* イベントデータ  */ System.EventArgs e
        ) {
            SPWriteLog.Instance.Debug("Start");

            TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.TypeLookupInfo typeFieldInfo = (TypeLookupInfo)DocLibFieldInfo;
            // The current selection goes into the dialog so it opens with the previously chosen
            // values.
            var lookupFormClass = new ReferenceLookupForm(AccountInfo, typeFieldInfo, SelectLookupValueList);
            DialogResult okCancel = lookupFormClass.ShowDialog();

            //ダイアログのOKが押下されていた場合
            if (DialogResult.OK == okCancel) {
                // If the dialog returns no list, the text box keeps its text and Tag.
                if (lookupFormClass.SelectLookupValueList != null) {
                    TextBox_ReferenceValue.Text = GetReferenceValueFromLookupValueList(lookupFormClass.SelectLookupValueList);
                    TextBox_ReferenceValue.Tag = GetTagFromSearchResult(lookupFormClass.SelectLookupValueList);
                }
                // SelectLookupValueList is replaced even when the dialog's list is null, and a
                // later click then passes that null to the dialog.
                SelectLookupValueList = lookupFormClass.SelectLookupValueList;
            }
            // The dialog is disposed only after its selection has been read and copied into the
            // text box and this class.
            lookupFormClass.Dispose();

            SPWriteLog.Instance.Debug("End");
            return;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="inputcontrol_panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel) {
            SPWriteLog.Instance.Debug("Start");

            //名前解決用ボタン
            int maxY_1;
            var referenceButton = new Button();

            //ボタンコントロールプロパティ簡易セット
            var buttonControlPropertyInit = new InitializeButtonControlProperty(Localizer.Instance.Loc("Look up") + "...", referenceButton.Width, new Point(0, 0), DocLibFieldInfo);

            //入力フォーム作成
            maxY_1 = AddControl2Panel(referenceButton, inputcontrol_panel, buttonControlPropertyInit);
            // The button is moved to the right edge after the initializer has set its width; for
            // example, a maxWidth of 300 and a width of 75 give x 225.
            referenceButton.Location = new Point(maxWidth - referenceButton.Width, referenceButton.Location.Y);
            referenceButton.Click += new System.EventHandler(Event_ButtonReference_Click);

            //名前解決結果を表示するテキストボックス
            int maxY_2;
            //コントロールプロパティセット
            var textBoxControlPropertyInit = new InitializeTypeLookupInput(maxWidth - referenceButton.Width - 3, new Point(0, 0), DocLibFieldInfo);

            //入力フォーム作成
            maxY_2 = AddControl2Panel(TextBox_ReferenceValue, inputcontrol_panel, textBoxControlPropertyInit);
            // The selection is seeded from the stored field value so that the first dialog opens
            // with the current lookup entries.
            SelectLookupValueList = GetLookupValueListFromFieldValue(DocLibFieldInfo.FieldValue);

            //最後の値を返却
            int ret = (maxY_1 > maxY_2) ? maxY_1 : maxY_2;

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

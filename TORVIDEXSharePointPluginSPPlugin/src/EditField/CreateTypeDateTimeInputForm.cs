/*
 * Builds a date input row with an optional time picker, and below it one or two check boxes.
 * AddInputControls places the date picker at the top-left corner and, for Format DateTime, the
 * time picker to its right. It then places the check boxes at the bottom edge of that row. Both
 * check boxes share one CheckedChanged handler, which enables or disables the pickers and the
 * other box. The constructor creates all four controls, so the handler and the layout methods
 * always work on the same instances.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// 日付時刻入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeDateTimeInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// デートピッカーコントロールの定義
        /// </summary>
        private DateTimePicker DatePicker { get; set; }


        /// <summary>
        /// タイムピッカーコントロールの定義
        /// </summary>
        private DateTimePicker TimePicker { get; set; }


        /// <summary>
        /// 日付未設定ボタンのコントロール定義
        /// </summary>
        private CheckBox DateTimeNoSettingCheckBox { get; set; }


        /// <summary>
        /// 発送日ボタンのコントロール定義
        /// </summary>
        private CheckBox DateTimeTodayCheckBox { get; set; }


        /// <summary>
        /// 日付時刻入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールドの情報</param>
        public CreateTypeDateTimeInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
            SPWriteLog.Instance.Debug("Start");

            // The no-setting box exists even when it is never placed (for required fields). It
            // then stays unchecked, and the handler's tests on it read false.
            DatePicker = new DateTimePicker();
            TimePicker = new DateTimePicker();
            DateTimeNoSettingCheckBox = new CheckBox();
            DateTimeTodayCheckBox = new CheckBox();

            SPWriteLog.Instance.Debug("End");
            return;
        }


        /// <summary>
        /// 日付発送チェックボックスのチェックが変更された際に呼び出されるイベント
        /// </summary>
        /// <param name="sender">イベント送信オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Event_DateTimeCheckBox_CheckedChanged(Object sender, EventArgs e) {
            // Runs for a change on either box and recomputes every Enabled flag from both boxes'
            // Checked states.
            SPWriteLog.Instance.Debug("Start");

            // When both boxes are checked, the first branch unchecks the today box. That change
            // raises CheckedChanged again, and the re-entry lands in the no-setting branch with
            // the same resulting state.
            if (DateTimeTodayCheckBox.Checked && DateTimeNoSettingCheckBox.Checked == true) {
                //両方選択されている場合は、片方を未選択にして入力を不可にする
                DatePicker.Enabled = false;
                if (TimePicker != null) {
                    TimePicker.Enabled = false;
                }
                DateTimeTodayCheckBox.Enabled = false;
                DateTimeNoSettingCheckBox.Enabled = true;
                DateTimeTodayCheckBox.Checked = false;
            } else if (DateTimeNoSettingCheckBox.Checked == true) {
                //日付設定未チェック時のみ
                DatePicker.Enabled = false;
                if (TimePicker != null) {
                    TimePicker.Enabled = false;
                }
                // While no-setting is checked the today box is disabled, so both cannot be checked
                // from the UI; unchecking restores everything through the last branch.
                DateTimeTodayCheckBox.Enabled = false;
                DateTimeNoSettingCheckBox.Enabled = true;
            } else if (DateTimeTodayCheckBox.Checked == true) {
                //発送日チェック時のみ
                DatePicker.Enabled = false;
                if (TimePicker != null) {
                    TimePicker.Enabled = false;
                }
                // This branch mirrors the one above: the pickers and the no-setting box are locked
                // while the today box is checked.
                DateTimeTodayCheckBox.Enabled = true;
                DateTimeNoSettingCheckBox.Enabled = false;
            } else {
                //どちらもチェックを未選択の場合
                DatePicker.Enabled = true;
                if (TimePicker != null) {
                    TimePicker.Enabled = true;
                }
                DateTimeTodayCheckBox.Enabled = true;
                DateTimeNoSettingCheckBox.Enabled = true;
            }
            SPWriteLog.Instance.Debug("End");
            return;
        }

        /// <summary>
        /// 日付選択フォームを作成してパネルに入れる
        /// </summary>
        /// <param name="location">コントロールを画面上に表示する位置</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <returns>複数コントロール追加成功時の現在のy値を返却</returns>
        private int AddDatePickerInputForms(Point location, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            //コントロールプロパティセット
            var controlPropertyInit = new InitializeTypeDateTimeInput(DateTimePickerFormat.Short, location, DocLibFieldInfo);

            //入力フォーム作成
            int ret = AddControl2Panel(DatePicker, panel, controlPropertyInit);

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 時刻選択フォーム作成してパネルに入れる
        /// </summary>
        /// <param name="location">コントロールを画面上に表示する位置</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <returns>複数コントロール追加成功時の現在のy値を返却</returns>
        private int AddTimePickerInputForms(Point location, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            //コントロールプロパティセット
            var controlPropertyInit = new InitializeTypeDateTimeInput(DateTimePickerFormat.Custom, location, DocLibFieldInfo);

            //入力フォーム作成
            int ret = AddControl2Panel(TimePicker, panel, controlPropertyInit);

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 発送日/日付未設定チェックボックスを作成してパネルに入れる
        /// </summary>
        /// <param name="location">チェックボックスを画面上に表示する位置</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <param name="isRequired">必須項目フラグ</param>
        /// <returns>複数コントロール追加成功時の現在のy値を返却</returns>
        private int AddCheckBoxInputForms(Point location, Panel panel, bool isRequired) {
            SPWriteLog.Instance.Debug("Start");

            //チェック変更イベント登録
            DateTimeNoSettingCheckBox.CheckedChanged += new EventHandler(Event_DateTimeCheckBox_CheckedChanged);
            DateTimeTodayCheckBox.CheckedChanged += new EventHandler(Event_DateTimeCheckBox_CheckedChanged);

            //発送日ボタン作成
            var checkBoxControlPropertyInit = new InitializeTypeDateTimeCheckBoxInput(Localizer.Instance.Loc("Date file is sent"), location, DocLibFieldInfo, true);
            int checkY = AddControl2Panel(DateTimeTodayCheckBox, panel, checkBoxControlPropertyInit);

            //必須項目ではない時は日付未設定ボタンを表示する
            int noSettingCheckY = 0;
            // Required fields get no no-setting box, so noSettingCheckY stays 0 and the result is
            // the today box's bottom edge.
            if (isRequired == false) {
                // The no-setting box goes 3 pixels right of the today box on the same row; for
                // example, x 0 and width 100 put it at x 103.
                var pt = new Point(location.X + DateTimeTodayCheckBox.Width + 3, location.Y);
                var noSettingCheckControlPropertyInit = new InitializeTypeDateTimeCheckBoxInput(Localizer.Instance.Loc("No setting"), pt, DocLibFieldInfo, false);
                noSettingCheckY = AddControl2Panel(DateTimeNoSettingCheckBox, panel, noSettingCheckControlPropertyInit);
            }

            // The larger bottom edge of the two boxes covers the case where they differ in height.
            int ret = (checkY > noSettingCheckY) ? checkY : noSettingCheckY;

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="inputcontrol_panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel) {
            SPWriteLog.Instance.Debug("Start");

            // Throws InvalidCastException if the field info is not a TypeDateTimeInfo.
            var typeFieldInfo = (TypeDateTimeInfo)DocLibFieldInfo;

            //日付のエディットボックス作成
            int maxY = AddDatePickerInputForms(new Point(0, 0), inputcontrol_panel);

            //時刻のエディットボックス作成
            if (typeFieldInfo.Format == "DateTime") {
                // The time picker sits 6 pixels right of the date picker at the same top. maxY is
                // overwritten with the time picker's bottom edge rather than set to the larger of
                // the two.
                maxY = AddTimePickerInputForms(new Point(DatePicker.Width + 6, 0), inputcontrol_panel);
            }

            //発送日/日付未設定ボタン
            int boolY = 0;
            // Only the exact, case-sensitive string TRUE counts as required.
            bool isRequired = (typeFieldInfo.Required == "TRUE");
            // The check-box row starts at the picker row's bottom edge, so the boxes never overlap
            // the pickers.
            boolY = AddCheckBoxInputForms(new Point(0, maxY), inputcontrol_panel, isRequired);

            //最後の値を返却
            int ret = (maxY > boolY) ? maxY : boolY;

            // Since the boxes start at maxY, their bottom edge is normally the larger value and
            // becomes the panel height.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

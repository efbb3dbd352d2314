/*
 * Builds the default-value input for a choice field as combo boxes, radio buttons or check boxes,
 * chosen from the field's Format. Each builder creates one initializer for the whole choice list
 * and then loops. In each pass it takes a control from the initializer, adds it through
 * AddControl2Panel, and passes the new bottom edge to SkipNextInputFieldControl to decide whether
 * another pass follows. The last bottom edge becomes the panel height. For the field named
 * ContentType, the combo-box builder keeps its control in ContentTypeIDComboBox so that it can be
 * read after layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {

    /// <summary>
    /// 選択肢入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeChoiceInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// ContentType選択時用のComboBox
        /// </summary>
        public ComboBox ContentTypeIDComboBox { get; private set; }


        /// <summary>
        /// 選択肢入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeChoiceInputForm(FieldInformation fieldInfo) : base(fieldInfo) {
            SPWriteLog.Instance.Debug("Start");

            // Stays null unless AddComboBoxInputForms runs for the field named ContentType and
            // produces a ComboBox.
            ContentTypeIDComboBox = null;

            SPWriteLog.Instance.Debug("End");
            return;
        }


        /// <summary>
        /// デフォルト値入力コンボボックスを追加する
        /// </summary>
        /// <param name="choiceMenuList">選択肢リスト</param>
        /// <param name="isFillInChoice">自由記入可能フラグ</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <returns>コントロールを追加したパネルの縦幅</returns>
        private int AddComboBoxInputForms(List<string> choiceMenuList, bool isFillInChoice, int maxWidth, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            int position_y = 0;
            // One initializer serves the whole loop. It hands out each control and is also passed
            // to AddControl2Panel to configure that control, starting at y 0.
            var controlPropertyInit = new InitializeTypeChoiceComboBoxsInput(choiceMenuList, maxWidth, new Point(0, position_y), DocLibFieldInfo, isFillInChoice);

            //値取得用のコンボボックス作成
            do {
                //コントロールプロパティを設定したコントロールを作成
                Control control = controlPropertyInit.GetInputFieldControl();
                // position_y takes the newest control's bottom edge and is fed to
                // SkipNextInputFieldControl. Because this is a do-while, at least one control is
                // added even for an empty choice list.
                position_y = AddControl2Panel(control, panel, controlPropertyInit);

                //ContentTypeの場合はコントロールを確保しておく
                if (DocLibFieldInfo.FieldName == "ContentType") {
                    // The exact type test stores null for any control that is not exactly a
                    // ComboBox. Each pass overwrites the property, so the last control added
                    // decides its value.
                    ContentTypeIDComboBox = (typeof(ComboBox) == control.GetType()) ? (ComboBox)control : null;
                }

            } while (controlPropertyInit.SkipNextInputFieldControl(position_y));
            //次の初期化情報があったら作成を繰り返す

            //追加した高さを返却
            SPWriteLog.Instance.Trace("ret:" + position_y);
            SPWriteLog.Instance.Debug("End");

            // This is the last control's bottom edge, not a sum of heights. It is the panel height
            // because the first control starts at y 0.
            return position_y;
        }


        /// <summary>
        /// デフォルト値入力ラジオボタンを追加する
        /// </summary>
        /// <param name="choiceMenuList">選択肢リスト</param>
        /// <param name="isFillInChoice">自由記入可能フラグ</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <returns>コントロールを追加したパネルの縦幅</returns>
        private int AddRadioButtonInputForms(List<string> choiceMenuList, bool isFillInChoice, int maxWidth, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            int position_y = 0;
            var controlPropertyInit = new InitializeTypeChoiceRadioButtonsInput(choiceMenuList, maxWidth, new Point(0, position_y), DocLibFieldInfo, isFillInChoice);

            //値取得用の選択肢作成
            do {
                //コントロールプロパティを設定したコントロールを作成
                Control control = controlPropertyInit.GetInputFieldControl();

                // Same loop as the combo-box builder, but without the ContentType capture.
                position_y = AddControl2Panel(control, panel, controlPropertyInit);

            } while (controlPropertyInit.SkipNextInputFieldControl(position_y));
            //次の初期化情報があったら作成を繰り返す

            //追加した高さを返却
            SPWriteLog.Instance.Trace("ret:" + position_y);
            SPWriteLog.Instance.Debug("End");

            return position_y;
        }


        /// <summary>
        /// デフォルト値入力チェックボックスを追加する
        /// </summary>
        /// <param name="choiceMenuList">選択肢リスト</param>
        /// <param name="isFillInChoice">自由記入可能フラグ</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="panel">入力フォームを描画するコントロール</param>
        /// <returns>コントロールを追加したパネルの縦幅</returns>
        private int AddCheckBoxInputForms(List<string> choiceMenuList, bool isFillInChoice, int maxWidth, Panel panel) {
            SPWriteLog.Instance.Debug("Start");

            int position_y = 0;
            var controlPropertyInit = new InitializeTypeChoiceCheckBoxsInput(choiceMenuList, maxWidth, new Point(0, position_y), DocLibFieldInfo, isFillInChoice);

            //値取得用のチェックボックス作成
            do {
                //コントロールプロパティを設定したコントロールを作成
                Control control = controlPropertyInit.GetInputFieldControl();

                // Same loop again, with check boxes supplied by the initializer.
                position_y = AddControl2Panel(control, panel, controlPropertyInit);

            } while (controlPropertyInit.SkipNextInputFieldControl(position_y));
            //次の初期化情報があったら作成を繰り返す

            //追加した高さを返却
            SPWriteLog.Instance.Trace("ret:" + position_y);
            SPWriteLog.Instance.Debug("End");

            return position_y;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="inputcontrol_panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel) {
            SPWriteLog.Instance.Debug("Start");

            int height = 0;
            // Throws InvalidCastException if the field info is not a TypeChoiceInfo.
            var typeFieldInfo = (TypeChoiceInfo)DocLibFieldInfo;
            // Only the exact, case-sensitive string TRUE allows free input; "true" in any other
            // case, or null, gives false.
            bool isFillInChoice = (typeFieldInfo.FillInChoice == "TRUE");

            // Format is matched exactly, so any other value, including null, falls through to
            // check boxes.
            if (typeFieldInfo.Format == "Dropdown") {
                //既定値はドロップダウンリスト
                height = AddComboBoxInputForms(typeFieldInfo.ChoiceMenuList, isFillInChoice, maxWidth, inputcontrol_panel);
            } else if (typeFieldInfo.Format == "RadioButtons") {
                //ラジオボタン
                height = AddRadioButtonInputForms(typeFieldInfo.ChoiceMenuList, isFillInChoice, maxWidth, inputcontrol_panel);
            } else {
                //チェックボックス
                height = AddCheckBoxInputForms(typeFieldInfo.ChoiceMenuList, isFillInChoice, maxWidth, inputcontrol_panel);
            }

            // height is the last control's bottom edge, which the base class uses as the inner
            // panel's height.
            int ret = height;

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}

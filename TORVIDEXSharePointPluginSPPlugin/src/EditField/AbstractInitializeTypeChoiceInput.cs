/*
 * Base for initializers that build the inputs of a choice field: radio buttons or check boxes,
 * plus an optional fill-in text box. The constructor keeps the caller's width as TextBoxWidth and
 * then sets MaxWidth to -1, so the inherited ControlPropertyInitialize leaves each choice
 * control's width alone. The abstract GetInputFieldControl and SkipNextInputFieldControl leave to
 * subclasses how choice controls are produced and placed. The added controls are kept in
 * AddedChoiceControlList, and FillInChoiceControlIndex points into that list.
 * FillInChoiceTextBox_Enter uses that index to tick the matching choice when the fill-in text box
 * gets focus.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// 選択肢を持つフィールドの入力フォームの初期化を行うクラス
    /// </summary>
    abstract class AbstractInitializeTypeChoiceInput
        :AbstractInitializeDefaultControlProperty
    {
        #region プロパティ
        /// <summary>選択肢入力に追加したコントロール数</summary>
        protected int AddedControlCount { get; set; }
        /// <summary>記入式選択肢ならば true</summary>
        protected bool IsFillInChoice { get; set; }
        /// <summary>選択肢のリスト</summary>
        protected List<string> ChoiceMenuList { get; set; }
        /// <summary>追加した選択肢入力用コントロールのリスト</summary>
        protected List<Control> AddedChoiceControlList { get; set; }
        /// <summary>記入式選択肢が属するコントロールのリストのインデックス</summary>
        protected int FillInChoiceControlIndex { get; set; }
        /// <summary>記入式選択肢の入力用テキストボックス</summary>
        protected TextBox FillInChoiceTextBox { get; set; }
        /// <summary>テキストボックスのコントロールの最大幅</summary>
        protected int TextBoxWidth { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="choicemenu_list">選択内容リスト</param>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="location">コントロールの表示位置</param>
        /// <param name="fieldInfo">フィールド項目を格納したCEI.SharePointPlugin.SPAccessLib.SPObject.SPField.FieldInformation</param>
        /// <param name="b_fillinchoice">記入式選択肢有無</param>
        public AbstractInitializeTypeChoiceInput(List<string> choicemenu_list, int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo, bool b_fillinchoice)
            :base(maxWidth, location, fieldInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // The base constructor already stored maxWidth in MaxWidth. The width is copied here
            // because the next line clears MaxWidth, and the fill-in text box still needs a width.
            TextBoxWidth = maxWidth;

            // With -1 the base ControlPropertyInitialize skips its resize, so radio buttons and
            // check boxes are not stretched to the text-box width.
            MaxWidth = -1;
            AddedControlCount = 0;
            IsFillInChoice = b_fillinchoice;
            ChoiceMenuList = choicemenu_list;
            // The list starts empty, which matches AddedControlCount being 0.
            AddedChoiceControlList = new List<Control>();
            // The fill-in text box is created even when IsFillInChoice is false, so
            // FillInChoiceTextBox is never null.
            FillInChoiceTextBox = new TextBox();

            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// 記入式選択肢の入力エリア選択時に、ラジオボタンまたはチェックボックスにチェックをいれるイベント
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        protected void FillInChoiceTextBox_Enter(object sender, EventArgs e)
        {
            // Entering the fill-in text box ticks the choice it belongs to. The test compares
            // exact types, so a control derived from RadioButton or CheckBox, or any other control
            // type, is left unchanged.
            SPWriteLog.Instance.Debug("Start");
            // FillInChoiceControlIndex must point into AddedChoiceControlList before the text box
            // receives focus, or an exception is thrown.
            Control ctrl = AddedChoiceControlList[FillInChoiceControlIndex];
            //ラジオボタンならば
            if (typeof(RadioButton) == ctrl.GetType())
            {
                ((RadioButton)ctrl).Checked = true;
            }
            //チェックボックスならば
            else if (typeof(CheckBox) == ctrl.GetType())
            {
                ((CheckBox)ctrl).Checked = true;
            }
            SPWriteLog.Instance.Debug("End");
        }

        #region AbstractInitializeControlProperty メンバ
        /// <summary>
        /// 選択肢入力用のコントロールを取得する。
        /// </summary>
        /// <returns>選択肢入力用のコントロール</returns>
        public abstract Control GetInputFieldControl();
        /// <summary>
        /// 次の選択肢入力用コントロールをスキップするかを判定する。
        /// </summary>
        /// <param name="locationY">表示位置のY座標</param>
        /// <returns>スキップするならば true</returns>
        public abstract bool SkipNextInputFieldControl(int locationY);
        #endregion
    }
}

/*
 * Builds a Choice field as a column of check boxes, one per choice. With fill-in on, a "Specify
 * value:" check box and a text box for an unlisted value follow. All three overrides read the base
 * counter AddedControlCount. GetInputFieldControl and ControlPropertyInitialize handle the control
 * for the current count, and only SkipNextInputFieldControl advances the counter, returning true
 * while more controls follow. Before it returns false, it checks the boxes that match the field's
 * stored value, using the check boxes collected in AddedChoiceControlList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// InitializeTypeChoiceCheckBoxsInput class
    /// </summary>
    internal class InitializeTypeChoiceCheckBoxsInput : AbstractInitializeTypeChoiceInput
	{

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks></remarks>
        public InitializeTypeChoiceCheckBoxsInput(List<string> choicemenu_list, int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo, bool isFillInChoice)
            : base(choicemenu_list, maxWidth, location, fieldInfo, isFillInChoice)
        {
            SPWriteLog.Instance.Debug("Call");

        }

        /// <summary>
        /// 入力欄ID値を返す
        /// </summary>
        /// <remarks></remarks>
        public override Control GetInputFieldControl()
        {
            // With three choices and fill-in on, counts 0 to 2 give the choice check boxes. Count
            // 3 falls through to the final CheckBox, used for "Specify value:", and count 4 gives
            // the TextBox.
            SPWriteLog.Instance.Debug("Start");

            //余分なコントロール作成中の場合
            if (ChoiceMenuList.Count > AddedControlCount)
            {
                return new CheckBox();
            }

            //Fill-in設定がしている場合
            if (IsFillInChoice && (ChoiceMenuList.Count + 1 == AddedControlCount))
            {
                return new TextBox();
            }

            SPWriteLog.Instance.Debug("End");

            return new CheckBox();

        }

        /// <summary>
        /// Fill-in入力欄作成中の場合次の入力欄を増やさない
        /// </summary>
        /// <remarks>true：次の入力欄を増やさない　false：入力欄を増やす</remarks>
        public override bool SkipNextInputFieldControl(int locationY)
        {
            SPWriteLog.Instance.Debug("Start");

            CheckBox fillInCheckBox;

            //余分なコントロール作成中の場合
            if (ChoiceMenuList.Count - 1 > AddedControlCount)
            {
                // Before the last choice, the counter only moves on, and the next control goes at
                // the caller's Y with the same X.
                AddedControlCount++;
                Location = new Point(Location.X, locationY);

                return true;
            }

            //Fill-in設定がしている場合
            if (IsFillInChoice)
            {
                //余分なコントロール作成終了した場合
                if (ChoiceMenuList.Count - 1 == AddedControlCount)
                {
                    AddedControlCount++;
                    Location = new Point(Location.X, locationY);

                    return true;
                }
                //最初のRawの入力欄作成終了した場合
                else if (ChoiceMenuList.Count == AddedControlCount)
                {
                    // At this point the fill-in box sits at index ChoiceMenuList.Count. The text
                    // box is indented by that box's height and shortened by the same amount: a
                    // height of 17 and a TextBoxWidth of 300 give X + 17 and a MaxWidth of 283.
                    fillInCheckBox = (CheckBox)AddedChoiceControlList[FillInChoiceControlIndex];

                    AddedControlCount++;
                    Location = new Point(Location.X + fillInCheckBox.Height, locationY);
                    MaxWidth = TextBoxWidth - fillInCheckBox.Height;

                    return true;
                }
            }

            //========= 初期値設定 =========
            int split_len = DocLibFieldInfo.FieldValue.Length;
            // This point is reached only when no control is left to add: after the last choice, or
            // after the text box when fill-in is on. An empty value leaves every box unchecked.
            if (split_len > 0)
            {

                //「;#」でSplit「Bug」「Question」「ChoiceValue」
                string rep = DocLibFieldInfo.FieldValue.Replace(";#", "\n").Trim('\n');

                // For ";#Red;#Blue;#", the separators become line breaks, the outer ones are
                // trimmed, and the split yields Red and Blue.
                string[] sp_array = rep.Split('\n');

                //選択している値
                foreach (string sp in sp_array)
                {

                    //Non Hit判定用
                    bool isHit = false;

                    //Fieldで入力した選択欄
                    foreach (CheckBox buffCheckbox in AddedChoiceControlList)
                    {
                        //Hitしている判定
                        if (sp == buffCheckbox.Text && !buffCheckbox.Checked)
                        {
                            // Only a box that has the same text and is still unchecked matches. So
                            // a repeated value that finds no further such box counts as a miss.
                            buffCheckbox.Checked = true;

                            isHit = true;

                            break;
                        }
                    }

                    //Hitしてない場合「指定値：」で設定
                    if (IsFillInChoice && !isHit)
                    {
                        // With fill-in on, each unmatched value is written to the text box and
                        // checks the fill-in box, so when several values miss, the last one stays.
                        // Without fill-in, misses are dropped.
                        FillInChoiceTextBox.Text = sp;
                        ((CheckBox)AddedChoiceControlList[FillInChoiceControlIndex]).Checked = true;
                    }
                }
            }

            SPWriteLog.Instance.Debug("End");

            return false;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <remarks>
        /// </remarks>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            base.ControlPropertyInitialize(ctrl);
            //余分なコントロール作成中の場合
            if (ChoiceMenuList.Count > AddedControlCount)
            {
                // Tags run Choice0, Choice1 and so on for the choice boxes, then ChoiceFC and
                // ChoiceTB for the fill-in pair.
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + AddedControlCount.ToString();
                ctrl.Text = ChoiceMenuList[AddedControlCount];
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            //Fill-in設定がしている場合
            else if (ChoiceMenuList.Count == AddedControlCount)
            {
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "FC";
                ctrl.Text = SPStandardLib.Localizer.Instance.Loc("Specify value:");
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // The index is recorded before the box is added below, so it equals the box's
                // position in AddedChoiceControlList.
                FillInChoiceControlIndex = AddedControlCount;
            }
            else if (ChoiceMenuList.Count + 1 == AddedControlCount)
            {
                ((TextBox)ctrl).MaxLength = 255;
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "TB";

                FillInChoiceTextBox = (TextBox)ctrl;
                FillInChoiceTextBox.Enter += new EventHandler(FillInChoiceTextBox_Enter);
            }

            ctrl.Name = DocLibFieldInfo.FieldName;

            // Only exact CheckBox instances join the list, so the text box never takes part in the
            // matching loop.
            if (typeof(CheckBox) == ctrl.GetType())
            {
                ((CheckBox)ctrl).AutoSize = true;
                AddedChoiceControlList.Add(ctrl);
            }

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

    }
}

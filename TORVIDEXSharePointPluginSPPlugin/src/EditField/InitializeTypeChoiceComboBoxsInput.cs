/*
 * Builds a Choice field as a single drop-down list. With fill-in on, it instead builds two rows: a
 * bare radio button beside the drop-down, then a "Specify value:" radio button with a text box for
 * any other value. As in the check box version, GetInputFieldControl and ControlPropertyInitialize
 * act on the current AddedControlCount, and SkipNextInputFieldControl advances it and places the
 * next control. SkipNextInputFieldControl returns true three times with fill-in and never without,
 * and its final call selects the stored value. Every drop-down gets a blank first item and accepts
 * only listed entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// InitializeTypeChoiceComboBoxsInput class
    /// </summary>
    internal class InitializeTypeChoiceComboBoxsInput : AbstractInitializeTypeChoiceInput
	{

        /// <summary>
        /// This starts as an unattached ComboBox so it is never null. Initializing a real drop-down
        /// replaces it, and the value step writes to whichever one is current.
        /// </summary>
        private ComboBox AddedComboBox { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks></remarks>
        public InitializeTypeChoiceComboBoxsInput(List<string> choicemenu_list, int maxWidth, Point location, SPAccessLib.SPObject.SPField.FieldInformation fieldInfo, bool isFillInChoice)
            : base(choicemenu_list, maxWidth, location, fieldInfo, isFillInChoice)
        {SPWriteLog.Instance.Debug("Start");
            
            AddedComboBox = new ComboBox();

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 入力欄ID値を返す
        /// </summary>
        /// <remarks></remarks>
        public override Control GetInputFieldControl()
        {
            SPWriteLog.Instance.Debug("Start");

            if (IsFillInChoice)
            {

                // With fill-in, the counts map to controls as follows: 0 is a radio button, 1 the
                // drop-down, 2 the "Specify value:" radio button and 3 the text box. Any later
                // count falls through to a ComboBox.
                if (AddedControlCount == 0)
                {
                    return new RadioButton();
                }
                else if (AddedControlCount == 1)
                {
                    return new ComboBox();
                }
                else if (AddedControlCount == 2)
                {
                    return new RadioButton();
                }
                else if (AddedControlCount == 3)
                {
                    return new TextBox();
                }
            }

            SPWriteLog.Instance.Debug("End");

            return new ComboBox();

        }

        /// <summary>
        /// Fill-in入力欄作成中の場合次の入力欄を増やさない
        /// </summary>
        /// <remarks>true：次の入力欄を増やさない　false：入力欄を増やす</remarks>
        public override bool SkipNextInputFieldControl(int locationY)
        {
            SPWriteLog.Instance.Debug("Start");

            RadioButton firstRadioButton;
            int locationYOffset;

            //Fill-in設定がしている場合
            if (IsFillInChoice)
            {
                // Index 0 holds the first radio button, so this requires ControlPropertyInitialize
                // to have run at count 0 already.
                firstRadioButton = (RadioButton)AddedChoiceControlList[0];

                //Fill-in用RadionButton作成終了した場合
                if (AddedControlCount == 0)
                {
                    AddedControlCount++;
                    // Half the height difference centres the drop-down beside the radio button:
                    // heights 24 and 21 give 3 / 2 = 1 by integer division. The drop-down starts
                    // one radio-button height to the right and is that much narrower than
                    // TextBoxWidth.
                    locationYOffset = (Math.Abs(firstRadioButton.Height - (new ComboBox().Height))) / 2;
                    Location = new Point(firstRadioButton.Location.X + firstRadioButton.Height, firstRadioButton.Location.Y + locationYOffset);
                    MaxWidth = TextBoxWidth - firstRadioButton.Height;
                    return true;
                }
                //ComboBox作成終了した場合
                else if (AddedControlCount == 1)
                {
                    AddedControlCount++;
                    // The "Specify value:" button goes below the first radio button.
                    Location = new Point(firstRadioButton.Location.X, firstRadioButton.Location.Y + firstRadioButton.Height);
                    MaxWidth = -1;
                    return true;
                }
                //Fill-in入力用RadionButton作成終了した場合
                else if (AddedControlCount == 2)
                {
                    AddedControlCount++;
                    // Location.X is still the first radio button's X, set in the previous step, so
                    // the text box lines up under the drop-down with the same width.
                    Location = new Point(Location.X + firstRadioButton.Height, locationY);//必ずlocationYで引数渡すようにしてください。
                    MaxWidth = TextBoxWidth - firstRadioButton.Height;
                    return true;
                }
            }

            //========= フィールドの値 =========
            string fieldValue = DocLibFieldInfo.FieldValue;

            bool isHit = false;
            // This point is reached after the text box with fill-in, or after the single drop-down
            // without it. An empty value selects nothing.
            if (fieldValue.Length > 0)
            {
                //Fill-in設定がしている場合
                if (IsFillInChoice)
                {
                    // Only an exact, case-sensitive match sets the drop-down text and checks the
                    // first radio button.
                    foreach (string choicestr in ChoiceMenuList)
                    {
                        if (fieldValue == choicestr)
                        {
                            AddedComboBox.Text = choicestr;
                            ((RadioButton)AddedChoiceControlList[0]).Checked = true;
                            isHit = true;
                            break;
                        }
                    }

                    //選択肢の中に存在していない場合Fill-in側に設定
                    if (!isHit)
                    {
                        // A value not in the list goes to the text box and checks the "Specify
                        // value:" radio button at FillInChoiceControlIndex.
                        FillInChoiceTextBox.Text = fieldValue;
                        ((RadioButton)AddedChoiceControlList[FillInChoiceControlIndex]).Checked = true;
                    }
                }
                else
                {
                    // Without fill-in, a value not in the list leaves the drop-down unchanged.
                    foreach (string choicestr in ChoiceMenuList)
                    {
                        if (fieldValue == choicestr)
                        {
                            AddedComboBox.Text = choicestr;
                            break;
                        }
                    }
                }
            }

            SPWriteLog.Instance.Debug("End");

            return false;
        }

        /// <summary>
        /// Fill-in入力欄を作成する
        /// </summary>
        /// <remarks></remarks>
        protected virtual void InitializeCaseFillInChoice(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            //Fill-in用RadionButton作成
            if (AddedControlCount == 0)
            {
                // The first radio button gets the Tag Choice0, no caption and a square size based
                // on its own height, so only the button itself shows.
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + AddedControlCount.ToString();
                ctrl.Text = string.Empty;
                AddedChoiceControlList.Add(ctrl);
                ctrl.Size = new Size(ctrl.Height, ctrl.Height);
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            //ComboBox作成
            else if (AddedControlCount == 1)
            {
                // The drop-down is tagged ChoiceCB and filled with a blank item and then the
                // choices. The DropDownList style stops free text from being typed.
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "CB";

                //Add 「①blank＋②ChoiceMenuList」 to ComboBox
                ((ComboBox)ctrl).Items.Add(string.Empty);
                foreach (string choice in ChoiceMenuList)
                {
                    ((ComboBox)ctrl).Items.Add(choice);
                }

                AddedComboBox = ((ComboBox)ctrl);
                AddedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                AddedComboBox.Enter += new EventHandler(InputFieldComboBox_Enter);
            }
            //Fill-in入力用RadionButton作成
            else if (AddedControlCount == 2)
            {
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "FC";
                ctrl.Text = SPStandardLib.Localizer.Instance.Loc("Specify value:");
                ((RadioButton)ctrl).AutoSize = true;
                ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                AddedChoiceControlList.Add(ctrl);

                // The drop-down is never added to AddedChoiceControlList, so the list holds only
                // the two radio buttons. That puts this button at index 1, which is count 2 minus
                // 1.
                FillInChoiceControlIndex = AddedControlCount - 1;
            }
            //Fill-in入力用TextBox作成
            else if (AddedControlCount == 3)
            {
                ((TextBox)ctrl).MaxLength = 255;
                ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "TB";

                // The text box is kept so the value step can write an unlisted value into it.
                FillInChoiceTextBox = (TextBox)ctrl;
                FillInChoiceTextBox.Enter += new EventHandler(FillInChoiceTextBox_Enter);
            }

            SPWriteLog.Instance.Debug("End");
        }


        /// <summary>
        /// 通常のComboBox入力欄を作成する
        /// </summary>
        protected virtual void InitializeCaseDefault(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            // Without fill-in the counter is never advanced, so the Tag here is Choice0.
            ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + AddedControlCount;

            //Add 「①blank＋②ChoiceMenuList」 to ComboBox
            ((ComboBox)ctrl).Items.Add(string.Empty);
            foreach (string choice in ChoiceMenuList)
            {
                ((ComboBox)ctrl).Items.Add(choice);
            }

            AddedComboBox = ((ComboBox)ctrl);
            AddedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // The drop-down is resized to the full TextBoxWidth and keeps its height.
            ctrl.Size = new Size(TextBoxWidth, ctrl.Height);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override Control ControlPropertyInitialize(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            base.ControlPropertyInitialize(ctrl);

            // The base settings come first, then the fill-in or plain set-up, then the name, which
            // all controls of this field share.
            if (IsFillInChoice)
            {
                InitializeCaseFillInChoice(ctrl);
            }
            else
            {
                InitializeCaseDefault(ctrl);
            }

            ctrl.Name = DocLibFieldInfo.FieldName;

            SPWriteLog.Instance.Debug("End");

            return ctrl;
        }

        /// <summary>
        /// Inputファイル名程ComboBoxにEnterイベント時に
        /// Inputファイル名程ComboBoxの元となっているRadionButton押した状態遷移
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void InputFieldComboBox_Enter(object sender, System.EventArgs e)
        {
            // Focusing the drop-down checks the first radio button. When both radio buttons share
            // a parent and auto-check, this unchecks the "Specify value:" button.
            SPWriteLog.Instance.Debug("Start");

            ((RadioButton)AddedChoiceControlList[0]).Checked = true;

            SPWriteLog.Instance.Debug("End");
        }
    }
}

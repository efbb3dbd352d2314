/*
 * Builds a choice field's input as a column of radio buttons, one per ChoiceMenuList entry,
 * optionally followed by a fill-in radio button and a text box, then checks the entry matching the
 * stored field value. The three overrides share AddedControlCount as a position cursor:
 * GetInputFieldControl picks the control type for the current position, ControlPropertyInitialize
 * configures that control, and SkipNextInputFieldControl advances the cursor and the next
 * Location, returning false once every control exists. Each radio-button position appends one
 * entry to AddedChoiceControlList, in cursor order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
  //##################################################################################################################
  //
  // InitializeTypeChoiceRadioButtonsInput クラス
  //
  //##################################################################################################################
  class InitializeTypeChoiceRadioButtonsInput : AbstractInitializeTypeChoiceInput
  {
    //----------------------------------------------------------
    //
    // InitializeTypeChoiceRadioButtonsInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeChoiceRadioButtonsInput( List<string> choicemenu_list,
                                                  int          maxWidth,
                                                  Point        location,
                                                  SPAccessLib.SPObject.SPField.FieldInformation
                                                               fieldInfo,
                                                  bool         isFillInChoice
                                                ) : base( choicemenu_list,
                                                          maxWidth,
                                                          location,
                                                          fieldInfo,
                                                          isFillInChoice
                                                        )
    {
      SPWriteLog.Instance.Debug( "Call" );
    }

    //---------------------------------------------------------
    //
    // GetInputFieldControl メソッド
    //
    //---------------------------------------------------------
    public override Control GetInputFieldControl()
    {
      // Example with two choices and fill-in enabled: positions 0 and 1 are below Count and get
      // radio buttons, position 2 matches neither branch and falls through to the last
      // RadioButton, which becomes the fill-in button, and position 3 equals Count + 1 and gets
      // the TextBox.
      SPWriteLog.Instance.Debug( "Start" );

      if( ChoiceMenuList.Count > AddedControlCount )
      {
        // チョイズメニュー一覧表示(ラジオボタン)
        return new RadioButton();
      }
      else if( IsFillInChoice                &&
               ChoiceMenuList.Count + 1 == AddedControlCount )
      {
        // 手入力用データ入力ボックス(テキストボックス)
        return new TextBox();
      }
      SPWriteLog.Instance.Debug( "End" );
      return new RadioButton();
    }

    //---------------------------------------------------------
    //
    // SkipNextInputFieldControl メソッド
    //
    //---------------------------------------------------------
    public override bool SkipNextInputFieldControl( int locationY )
    {
      // Must run after ControlPropertyInitialize for the current position, because the branch at
      // Count reads AddedChoiceControlList[FillInChoiceControlIndex], which that method sets while
      // configuring the fill-in button. Returning true asks for another control at the updated
      // Location; returning false ends the sequence.
      SPWriteLog.Instance.Debug( "Start" );

      // Advances while another choice entry remains; with two choices this is true only at
      // position 0.
      if( ChoiceMenuList.Count - 1 > AddedControlCount )
      {
        // チョイズメニュー一覧表示(ラジオボタン)
        ++AddedControlCount;
        Location = new Point( Location.X,
                              locationY
                            );
        return true;
      }
      else if( IsFillInChoice )
      {
        if( ChoiceMenuList.Count - 1 == AddedControlCount )
        {
          // 手入力用ラジオボタン
          ++AddedControlCount;
          Location = new Point( Location.X,
                                locationY
                              );
          return true;
        }
        else if( ChoiceMenuList.Count == AddedControlCount )
        {
          // 手入力用テキストボックス
          RadioButton ctrl = (RadioButton)AddedChoiceControlList[FillInChoiceControlIndex];
          ++AddedControlCount;
          // The text box is shifted right by the fill-in button's height and its width is reduced
          // by the same amount, so it sits beside that button.
          Location         = new Point( Location.X + ctrl.Height,
                                        locationY
                                      );
          MaxWidth         = TextBoxWidth - ctrl.Height;
          return true;
        }
      }

      /*
       * DocLibFieldInfo.FieldValue が ChoiceMenuList の要素と一致すれば該当するラジオボタンをチェックする
       * DocLibFieldInfo.FieldValue が ChoiceMenuList の要素と一致せずかつ IsFillInChoiceが true であれば
       * 手入力用のテキストボックスにDocLibFieldInfo.FieldValueの文字列を入れる
       */
      string fieldValue = DocLibFieldInfo.FieldValue;
      // FieldValue must not be null here, since Length is read without a check; an empty value
      // leaves every radio button unchecked.
      int    valueLength = fieldValue.Length;

      bool isChoice        = false;

      if( valueLength > 0 )
      {
        // The cast holds because ControlPropertyInitialize adds only RadioButton controls to the
        // list; the first unchecked button whose Text equals the value gets checked.
        foreach( RadioButton ctrl in AddedChoiceControlList )
        {
          if( fieldValue == ctrl.Text &&
              ! ctrl.Checked )
          {
            ctrl.Checked = true;
            isChoice     = true;
            break;
          }
        }
        // With fill-in enabled, a non-empty value that matches no choice goes into the text box
        // and selects the fill-in button instead.
        if( IsFillInChoice                              &&
            ! isChoice )
        {
          FillInChoiceTextBox.Text = fieldValue;
          ((RadioButton)AddedChoiceControlList[FillInChoiceControlIndex]).Checked = true;
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return false;
    }
    //---------------------------------------------------------
    //
    // ControlPropertyInitialize メソッド
    //
    //---------------------------------------------------------
    public override Control ControlPropertyInitialize( Control ctrl )
    {
      SPWriteLog.Instance.Debug( "Start" );

      base.ControlPropertyInitialize( ctrl );
      // Tags encode position: with two choices the choice buttons get Choice0 and Choice1, the
      // fill-in button ChoiceFC and the text box ChoiceTB, the prefix being the enum member name.
      if( ChoiceMenuList.Count > AddedControlCount )
      {
        // チョイズメニュー一覧表示(ラジオボタン)
        ctrl.Tag    = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + AddedControlCount.ToString();
        ctrl.Text   = ChoiceMenuList[AddedControlCount];
        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      }
      else if( ChoiceMenuList.Count == AddedControlCount )
      {
        // 手入力用ラジオボタン
        ctrl.Tag    = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "FC";
        ctrl.Text   = Localizer.Instance.Loc( "Specify value:" );
        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        // Records the list index of the fill-in button, which SkipNextInputFieldControl reads when
        // placing the text box and when selecting the fill-in value.
        FillInChoiceControlIndex = AddedControlCount;
      }
      else if( ChoiceMenuList.Count + 1 == AddedControlCount )
      {
        // 手入力用データ入力ボックス(テキストボックス)
        ((TextBox)ctrl).MaxLength = 255;
        ctrl.Tag                  = SPAccessLib.SPObject.SPField.FieldType.Choice.ToString() + "TB";

        // Kept so the value step in SkipNextInputFieldControl can write a non-matching value into
        // it.
        FillInChoiceTextBox       = (TextBox)ctrl;
        FillInChoiceTextBox.Enter += new System.EventHandler( FillInChoiceTextBox_Enter );
      }

      ctrl.Name = DocLibFieldInfo.FieldName;
      // Exact type test; the text box is not added, so AddedChoiceControlList holds radio buttons
      // only.
      if( typeof( RadioButton ) == ctrl.GetType() )
      {
        ((RadioButton)ctrl).AutoSize = true;
        AddedChoiceControlList.Add( ctrl );
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

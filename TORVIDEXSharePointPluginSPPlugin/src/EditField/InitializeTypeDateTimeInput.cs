/*
 * Configures a DateTimePicker for a date-time field: it fixes the selectable range, chooses a
 * time-only spinner or a full date display from the format given at construction, and loads the
 * stored field value. A field flagged with a default formula shows the range's lower bound instead
 * of its stored value, and the control is tagged with the DateTime field type name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
  //##################################################################################################################
  //
  // InitializeTypeDateTimeInput クラス
  //
  //##################################################################################################################
  class InitializeTypeDateTimeInput : AbstractInitializeDefaultControlProperty
  {
    //-------------------------------------------------------
    //
    // Format プロパティ
    //
    //-------------------------------------------------------
    private DateTimePickerFormat Format { get; set; }

    //------------------------------------------------------------
    //
    // InitializeTypeDateTimeInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeDateTimeInput( DateTimePickerFormat format,
                                        Point                location,
                                        FieldInformation     fieldInfo
                                      ) : base( location,
                                                fieldInfo
                                              )
    {
      SPWriteLog.Instance.Debug( "Start" );
      Format = format;
      SPWriteLog.Instance.Debug( "End" );
    }
    //--------------------------------------------------------
    //
    // ControlPropertyInitialize メソッド
    //
    //--------------------------------------------------------
    public override Control ControlPropertyInitialize( Control ctrl )
    {
      SPWriteLog.Instance.Debug( "Start" );
      base.ControlPropertyInitialize( ctrl );

      ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      ctrl.Name   = DocLibFieldInfo.FieldName;

      string fieldValue = DocLibFieldInfo.FieldValue;

      DateTime minimumDate = new DateTime( 1900, 1, 1, 0, 0, 0 );

      // MaxDate is set before MinDate. DateTimePicker raises ArgumentOutOfRangeException for a
      // bound outside its supported range or for a minimum above the maximum; that exception is
      // only logged, and the bound keeps its previous value.
      try
      {
        ((DateTimePicker)ctrl).MaxDate = new DateTime( 8900, 12, 31, 23, 59, 59 );
      }
      catch( System.ArgumentOutOfRangeException e )
      {
        SPWriteLog.Instance.Debug( e.ToString() );
      }

      try
      {
        ((DateTimePicker)ctrl).MinDate = new DateTime( 1900, 1, 1, 0, 0, 0 );
      }
      catch( System.ArgumentOutOfRangeException e )
      {
        SPWriteLog.Instance.Debug( e.ToString() );
      }

      // 時刻のみ
      ((DateTimePicker)ctrl).Format  = Format;
      // Custom is treated as time-only: a 24-hour hours-and-minutes pattern with an up-down
      // spinner in a narrow 75-pixel box, while other formats get 150 pixels. The height stays the
      // control's own.
      if( Format == DateTimePickerFormat.Custom )
      {
        ((DateTimePicker)ctrl).CustomFormat = "HH:mm";
        ((DateTimePicker)ctrl).ShowUpDown = true;
        ctrl.Size = new Size( 75, ctrl.Height );
      }
      else
      {
        ctrl.Size = new Size( 150, ctrl.Height );
      }

      DateTime fieldDate;
      // Parsing uses the current culture; text that does not parse leaves the picker's existing
      // Value in place.
      if( DateTime.TryParse( fieldValue,
                            out fieldDate
                           )
        )
      {
        ((DateTimePicker)ctrl).Value = fieldDate;
      }

      // Runs after parsing, so a default-formula field always shows minimumDate, the same value as
      // MinDate, whatever its stored text.
      if( DocLibFieldInfo.isDefaultFormula == true )
      {
        ((DateTimePicker)ctrl).Value = minimumDate;
      }

      ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.DateTime.ToString();
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

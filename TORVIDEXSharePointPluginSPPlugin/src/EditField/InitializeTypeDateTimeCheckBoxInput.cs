/*
 * Configures a check box that sits beside a date-time field, in one of two roles chosen at
 * construction: a "today" box or a "no date" box. Both tag the control with the DateTime field
 * type name, with a suffix added for the today role, and pre-check it from the stored field value
 * so the box reflects that value when the form opens.
 */
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
  //##################################################################################################################
  //
  // InitializeTypeDateTimeCheckBoxInput クラス
  //
  //##################################################################################################################
  class InitializeTypeDateTimeCheckBoxInput : InitializeCheckBoxControlProperty
  {
    //----------------------------------------------------------------
    //
    // IsToday プロパティ
    //
    //----------------------------------------------------------------
    private bool IsToday { get; set; }

    //--------------------------------------------------------------
    // InitializeTypeDateTimeCheckBoxInput コンストラクタ
    //--------------------------------------------------------------
    public InitializeTypeDateTimeCheckBoxInput( string      text,
                                                Point       location,
                                                FieldInformation
                                                            fieldInfo,
                                                bool        is_today
                                              ) : base( text,
                                                        location,
                                                        fieldInfo
                                                      )
    {
      SPWriteLog.Instance.Debug( "Start" );
      // Selects the role used by ControlPropertyInitialize: true for the today box, false for the
      // no-date box.
      IsToday = is_today;
      SPWriteLog.Instance.Debug( "End" );
    }

    //-------------------------------------------------------------
    //
    // ControlPropertyInitialize メソッド
    //
    //-------------------------------------------------------------
    public override Control ControlPropertyInitialize( Control ctrl )
    {
      SPWriteLog.Instance.Debug( "Start" );

      base.ControlPropertyInitialize( ctrl );

      // オートエリプシスを指定しない
      ((CheckBox)ctrl).AutoEllipsis = false;
      // Auto-sizing with ellipsis turned off lets the check box grow to show its whole caption
      // instead of cutting it short.
      ctrl.AutoSize                 = true;
      ctrl.Anchor                   = AnchorStyles.Top | AnchorStyles.Left;

      // Example: because the enum member is named DateTime, the today role tags the box
      // DateTimeToday, the same text whose presence as FieldValue checks it. The no-date role tags
      // it DateTime and checks it only when FieldValue is exactly empty, so a null value leaves it
      // unchecked.
      if( IsToday )
      {
        ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.DateTime.ToString() + "Today";
        /*
         * 本日はFieldValue が文字列 "DateTimeToday" であるときに autoCheckBoxをチェックされた状態にしたい
         */
        if( DocLibFieldInfo.FieldValue == "DateTimeToday" )
        {
          ((CheckBox)ctrl).Checked = true;
        }
      }
      else
      {
        ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.DateTime.ToString();
        /*
         * 日付なしはFieldValue が string.Empty であるときに CheckBoxをチェックされた状態にしたい
         */
        if( DocLibFieldInfo.FieldValue == string.Empty )
        {
          ((CheckBox)ctrl).Checked = true;
        }
      }

      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

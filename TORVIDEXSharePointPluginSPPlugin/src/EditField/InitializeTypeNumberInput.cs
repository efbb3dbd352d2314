/*
 * Configures a text box for a number field with a 32767-character limit. For a percentage field it
 * also tags the box 'Percentage' and shows the stored fraction multiplied by 100.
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
  // InitializeTypeNumberInput クラス
  //
  //##################################################################################################################
  class InitializeTypeNumberInput : InitializeTextBoxControlProperty
  {
    //------------------------------------------------------------
    //
    // InitializeTypeNumberInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeNumberInput( int           maxWidth,
                                      Point         location,
                                      FieldInformation
                                                    fieldInfo
                                    ) : base( maxWidth,
                                              location,
                                              fieldInfo
                                            )
    {
      SPWriteLog.Instance.Debug( "Call" );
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

      // Exact type match; any other field info type keeps the base setup's limit and text.
      if( typeof( TypeNumberInfo ) == DocLibFieldInfo.GetType() )
      {
        ((TextBox)ctrl).MaxLength   = 32767;

        /*
         * 数値が割合の場合
         */
        if( ((TypeNumberInfo)DocLibFieldInfo).Percentage == "TRUE" )
        {
          // Only the exact text 'TRUE' in Percentage takes this path; other number fields keep the
          // Text the base setup gave them.
          ctrl.Tag            = "Percentage";
          double percent   = 0;
          string fieldValue = ((TypeNumberInfo)DocLibFieldInfo).FieldValue;
          // Example: a stored '0.25' is shown as 25; a value that does not parse in the current
          // culture is shown unchanged.
          if( double.TryParse( DocLibFieldInfo.FieldValue,
                              out percent
                            )
            )
          {
            fieldValue = (((percent * 100.0).ToString()));
          }
          ctrl.Text = fieldValue;
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

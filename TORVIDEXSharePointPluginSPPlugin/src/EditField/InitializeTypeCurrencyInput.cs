/*
 * Configures a single-line text box for a currency field by running the shared text-box setup and
 * then widening its character limit.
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
  // InitializeTypeCurrencyInput クラス
  //
  //##################################################################################################################
  class InitializeTypeCurrencyInput : InitializeTextBoxControlProperty
  {
    //---------------------------------------------------------
    //
    // InitializeTypeCurrencyInput コンストラクタ
    //
    //---------------------------------------------------------
    public InitializeTypeCurrencyInput( int           maxWidth,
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
      // The base setup runs first so that the MaxLength set below replaces any limit it applied.
      base.ControlPropertyInitialize( ctrl );
      // The check compares exact runtime types, so a subclass of TypeCurrencyInfo would keep
      // whatever MaxLength the base setup gave it; on a match the limit becomes 32767, the TextBox
      // default maximum.
      if( typeof( TypeCurrencyInfo ) == DocLibFieldInfo.GetType() )
      {
        ((TextBox)ctrl).MaxLength  = 32767;
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

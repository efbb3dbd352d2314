/*
 * Configures a single-line text box for a text field and sets its character limit from the field's
 * MaxLength setting, falling back to 255 when that setting is missing or not a number.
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
  // InitializeTypeTextInput クラス
  //
  //##################################################################################################################
  class InitializeTypeTextInput : InitializeTextBoxControlProperty
  {
    //------------------------------------------------------------
    //
    // InitializeTypeTextInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeTextInput( int           maxWidth,
                                    Point         location,
                                    SPAccessLib.SPObject.SPField.FieldInformation
                                                  fieldInfo
                                  ) : base( maxWidth,
                                            location,
                                            fieldInfo
                                          )
    {
      SPWriteLog.Instance.Debug( "Call" );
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
      // Exact type match; any other field info type keeps the base setup's limit.
      if( typeof( TypeTextInfo ) == DocLibFieldInfo.GetType() )
      {
        TypeTextInfo textInfo = (TypeTextInfo)DocLibFieldInfo;

        // A null setting passes the empty check below but fails TryParse, so it also gets 255.
        string strMaxLen = textInfo.MaxLength;

        // Example: a MaxLength of '100' allows 100 characters, while empty or 'abc' fails the test
        // below and gives 255. The empty check comes first, so an empty setting never reaches
        // TryParse.
        int    maxLen = 0;

        /*
         * テキストボックスの場合に最大文字数を指定する
         * MaxLengthプロパティは空白だとエラーが発生する
         */
        if( strMaxLen != string.Empty &&
            int.TryParse( strMaxLen,
                          out maxLen )
          )
        {
          ((TextBox)ctrl).MaxLength   = maxLen;
        }
        else
        {
          // デフォルトは 255
          ((TextBox)ctrl).MaxLength   = 255;
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

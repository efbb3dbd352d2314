/*
 * Fills a text box for a person field with the user names from its stored value, joined by "; ",
 * and tags the box with the User field type name. The value is split on ";#" into alternating IDs
 * and names, and only the names are shown. Fields whose info object is not exactly TypeUserInfo
 * get only the base text box setup.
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
  // InitializeTypeUserInput クラス
  //
  //##################################################################################################################
  class InitializeTypeUserInput : InitializeTextBoxControlProperty
  {
    //------------------------------------------------------------
    //
    // InitializeTypeUserInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeUserInput( int           maxWidth,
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

    //-------------------------------------------------------
    //
    // ControlPropertyInitialize メソッド
    //
    //-------------------------------------------------------
    public override Control ControlPropertyInitialize( Control ctrl )
    {
      SPWriteLog.Instance.Debug( "Start" );
      // Runs first, so the length limit, tag and text set below replace whatever the base gave
      // them.
      base.ControlPropertyInitialize( ctrl );

      if( typeof( TypeUserInfo ) == DocLibFieldInfo.GetType() )
      {
        // 表示の表記にユーザーフィールド名を設定する
        ((TextBox)ctrl).MaxLength     = 32767;
        ctrl.Tag                       = SPAccessLib.SPObject.SPField.FieldType.User.ToString();

        // 独自仕様のため?[; ]を区切り文字にしている
        string fieldValue = string.Empty;
        
        // Each stored user is "ID;#name", and only the names are kept; for example,
        // "1;#Ann;#2;#Bob" is shown as "Ann; Bob".
        ctrl.Text         = string.Empty;
        int length        = DocLibFieldInfo.FieldValue.Length;
        // An empty value leaves the text empty and skips the split entirely.
        if( length > 0 )
        {
          fieldValue           = DocLibFieldInfo.FieldValue.Replace( ";#",
                                                                      "\n"
                                                                    );
          // Trimming drops a leading or trailing ";#", so the split does not start with an empty
          // item that would shift the ID and name pairing by one.
          fieldValue           = fieldValue.Trim( '\n' );

          string[] result      = fieldValue.Split( '\n' );
          // Starts true so that the first item, an ID, is dropped and every second item after it
          // is kept; a trailing ID with no name after it is dropped as well.
          bool    skip        = true;

          foreach( string it in result )
          {
            if( skip )
            {
              skip = false;
            }
            else
            {
              skip = true;
              // A ";" inside a name is handled like the separators below: it gets a space after
              // it, and one at either end of the joined text is trimmed away.
              ctrl.Text = ctrl.Text + it + ";";
            }
          }
          // Trimming removes the trailing ";" left by the loop, and each separator then gets a
          // space after it.
          ctrl.Text    = ctrl.Text.Trim( ';' )
                                  .Replace( ";",
                                            "; "
                                          );
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

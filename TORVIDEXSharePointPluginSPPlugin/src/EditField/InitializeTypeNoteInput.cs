/*
 * Turns the shared text-box setup into a multi-line note input: the box accepts Enter, its height
 * comes from the field's NumLines setting, and its length limit depends on whether the field
 * allows unlimited length. GetMultilineTextBoxHeightSize is protected so InitializeTypeLookupInput
 * can size its box the same way.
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
  // InitializeTypeNoteInput クラス
  //
  //##################################################################################################################
  class InitializeTypeNoteInput : InitializeTextBoxControlProperty
  {
    //------------------------------------------------------------
    //
    // InitializeTypeNoteInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeNoteInput( int           maxWidth,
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

    //----------------------------------------------------------
    //
    // GetMultilineTextBoxHeightSize メソッド
    //
    //----------------------------------------------------------
    protected int GetMultilineTextBoxHeightSize( int numLines )
    {
      // The height is measured, not computed: numLines lines of 'A' are measured in a new
      // TextBox's default font, then 6 pixels are added. Example: 3 measures 'A\r\nA\r\nA', and a
      // zero or negative count still measures one line. The result follows the default font, not a
      // font set on the target control.
      SPWriteLog.Instance.Debug( "Start" );
      TextBox mtb = new TextBox();

      mtb.Text = "A";
      for( int i = 1; i < numLines; i++ )
      {
        mtb.Text += "\r\nA";
      }

      Size sz  = TextRenderer.MeasureText( mtb.Text,
                                            mtb.Font
                                         );
      int  ret = sz.Height + 6;
      SPWriteLog.Instance.Trace( "ret:" + ret );
      SPWriteLog.Instance.Debug( "End" );
      return ret;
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
      // Exact type match; any other field info type gets only the base setup.
      if( typeof( TypeNoteInfo ) == DocLibFieldInfo.GetType() )
      {
        // The box becomes multi-line and accepts Enter. Further down, the limit is 32767 only when
        // UnlimitedLengthInDocumentLibrary is exactly 'TRUE'; any other value, including 'true' or
        // empty, caps input at 255.
        TypeNoteInfo noteInfo = (TypeNoteInfo)DocLibFieldInfo;
        /* 複数行のテキストに変更 */
        ((TextBox)ctrl).Multiline    = true;
        ((TextBox)ctrl).AcceptsReturn = true;

        /*
         * NumLinesプロパティ
         * 表示行数の指定 empty や数値でない場合、6行を表示
         * ここで高さを変える。int.Parseできないときは 6
         */
        int lines;
        // Example: '10' gives ten lines, while empty or 'abc' gives 6; a parsed zero or negative
        // count yields a one-line height.
        if( noteInfo.NumLines == string.Empty ||
            int.TryParse( noteInfo.NumLines,
                          out lines
                        ) == false
          )
        {
          lines = 6;
        }
        ctrl.Size = new Size( ctrl.Width,
                              GetMultilineTextBoxHeightSize( lines )
                            );

        // UnlimitedLengthInDocumentLibrary(文字列制限をかけない、の意)
        if( noteInfo.UnlimitedLengthInDocumentLibrary != "TRUE" )
        {
          ((TextBox)ctrl).MaxLength  = 255;
        }
        else
        {
          ((TextBox)ctrl).MaxLength  = 32767;
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

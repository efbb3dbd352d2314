/*
 * Shows a lookup field as a read-only text box: a single-value lookup shows its first display
 * value on one line, and a multi-value lookup lists each display value on its own line in a
 * six-line box. GetControlTextFromLookupFieldValue extracts display values from the stored
 * ';#'-separated ID and value pairs, and ControlPropertyInitialize also writes every ID and value
 * pair into the Tag. The inherited note setup adds nothing here, because it acts only on an exact
 * TypeNoteInfo.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
  //##################################################################################################################
  //
  // InitializeTypeLookupInput クラス
  //
  //##################################################################################################################
  class InitializeTypeLookupInput : InitializeTypeNoteInput
  {
    //------------------------------------------------------------
    //
    // InitializeTypeLookupInput コンストラクタ
    //
    //------------------------------------------------------------
    public InitializeTypeLookupInput( int           maxWidth,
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
    // GetControlTextFromLookupFieldValue メソッド
    //
    // 機能: Lookupフィールドの値から表示用文字列を生成します
    //
    //--------------------------------------------------------
    private List<string> GetControlTextFromLookupFieldValue( string input_fieldvalue )
    {
      // Example: '1;#Apple;#2;#Banana' becomes the elements 1, Apple, 2, Banana, and keeping every
      // second one gives Apple and Banana. ';;#' is swapped for a carriage return before splitting
      // and restored afterwards, so '1;#A;;#B' yields the single display value 'A;;#B'. The Trim
      // drops empty elements produced by a leading or trailing ';#'.
      SPWriteLog.Instance.Debug( "Start" );
      /* 値の変更:SPListItem["Lookup?"]から表示される値についてメモ

      "ID;#表示用値;#ID;#表示用値..." の形で入っている
      ";;#" は区切り文字として扱わない
      ";#" で分割したうち、2番目ごとの要素を表示用値として取り出す
      */
      string fieldValue       = input_fieldvalue.Replace( ";;#",
                                                          "\r"
                                                        );
      fieldValue       = fieldValue.Replace( ";#",
                                              "\n"
                                            ).Trim( '\n'
                                                  );
      fieldValue       = fieldValue.Replace( "\r",
                                              ";;#"
                                            );

      string[]      select_item  = fieldValue.Split( '\n' );
      List<string> ret         = new List<string>();
      // skip starts true, so even indexes (IDs) are dropped and odd indexes (display values) are
      // kept.
      bool         skip         = true;

      foreach( string it in select_item )
      {
        if( skip )
        {
          skip = false;
        }
        else
        {
          skip = true;
          ret.Add( it );
        }
      }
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
      if( typeof( TypeLookupInfo ) == DocLibFieldInfo.GetType() )
      {
        TypeLookupInfo lookupInfo = (TypeLookupInfo)DocLibFieldInfo;

        int lines = 1;

        // Mult must be exactly 'TRUE'. Example: Apple and Banana become the text
        // 'Apple\r\nBanana', shown over six lines without wrapping.
        if( lookupInfo.Mult == "TRUE" )
        {
          // 複数行オプションがTrue
          lines = 6;

          /* 複数行のテキストに変更 */
          ((TextBox)ctrl).Multiline    = true;
          /* 折り返しを行わない */
          ((TextBox)ctrl).WordWrap    = false;

          /* 値の変更 */
          List<string> fieldValue = GetControlTextFromLookupFieldValue( DocLibFieldInfo.FieldValue );
          ctrl.Text = string.Empty;
          foreach( string it in fieldValue )
          {
            ctrl.Text += (it + "\n");
          }
          // 最後の"\n"を消して置換
          ctrl.Text = ctrl.Text.Trim( '\n' ).Replace( "\n",
                                                      "\r\n"
                                                    );
        }
        else
        {
          // Only the first display value is used; if there is none, Text keeps whatever the base
          // setup gave it.
          List<string> fieldValue = GetControlTextFromLookupFieldValue( DocLibFieldInfo.FieldValue );
          foreach( string it in fieldValue )
          {
            ctrl.Text = it;
            break;
          }
          // 最初のひとつだけあればいいので　
        }

        ((TextBox)ctrl).ReadOnly     = true;
        // The height comes from the inherited line measurement: one line for a single-value
        // lookup, six for a multi-value one.
        ctrl.Size   = new Size(  ctrl.Width,
                                  GetMultilineTextBoxHeightSize(
                                                                lines
                                                               )
                              );
        {
          // The Tag keeps the IDs alongside the values, one pair per line under a MultiLookup
          // header, whether or not the lookup allows multiple values. Example:
          // '1;#Apple;#2;#Banana' gives 'MultiLookup\r\n1;#Apple\r\n2;#Banana\r\n'. This split is
          // not trimmed, and a trailing element with no partner is left out.
          List<string> result   = new List<string>( DocLibFieldInfo.FieldValue.Replace( ";;#",
                                                                                          "\r")
                                                    .Replace( ";#",
                                                              "\n")
                                                    .Replace( "\r",
                                                              ";;#")
                                                    .Split( '\n' )
                                                    );
          ctrl.Tag = SPAccessLib.SPObject.SPField.FieldType.MultiLookup.ToString() + "\r\n";

          for( int i = 0; i < result.Count; i += 2 )
          {
            if( i + 1 < result.Count )
            {
              ctrl.Tag += result[i] + ";#" + result[i + 1] + "\r\n";
            }
          }
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

/*
 * Sets up one of the text boxes for a hyperlink field. After the base setup, it splits the stored
 * value into a URL and a description and shows the half picked by the constructor's tag, so two
 * instances built with different tags can show both halves of one field. Fields whose info object
 * is not exactly TypeURLInfo get only the base setup.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
  //##################################################################################################################
  //
  // InitializeTypeURLInput クラス
  //
  //##################################################################################################################
  class InitializeTypeURLInput : AbstractInitializeDefaultControlProperty
  {
    //-----------------------------------------------------
    //
    // Tag プロパティ
    //
    //-----------------------------------------------------
    private string Tag { get; set; }
    //-------------------------------------------------------
    //
    // InitializeTypeURLInput コンストラクタ
    //
    //-------------------------------------------------------
    public InitializeTypeURLInput( int           maxWidth,
                                   Point         location,
                                   SPAccessLib.SPObject.SPField.FieldInformation
                                                 fieldInfo,
                                   string        tag
                                 ) : base( maxWidth,
                                           location,
                                           fieldInfo
                                         )
    {
      SPWriteLog.Instance.Debug( "Start" );
      // Tag is "URL" or "Description" and picks which half of the stored value this text box
      // shows; one field uses two of these controls.
      Tag = tag;
      SPWriteLog.Instance.Debug( "End" );
    }

    //---------------------------------------------------
    //
    // ControlPropertyInitialize メソッド
    //
    //---------------------------------------------------
    public override Control ControlPropertyInitialize( Control ctrl )
    {
      SPWriteLog.Instance.Debug( "Start" );

      // Runs first, so every property set below replaces whatever value the base gave it.
      base.ControlPropertyInitialize( ctrl );
      // This is an exact type check: an info object of a class derived from TypeURLInfo does not
      // take this path and gets only the base setup.
      if( typeof( TypeURLInfo ) == DocLibFieldInfo.GetType() )
      {
        ((TextBox)ctrl).MaxLength         = 255;
        ctrl.Tag                          = Tag;

        /* 値の変更:SPListItem["URL"] から入ってくる値についてメモ
          URL, 説明 の形で入っている。
    */
        ctrl.Name = DocLibFieldInfo.FieldName;
        string fieldValue  = DocLibFieldInfo.FieldValue;
        string url         = string.Empty;
        string description = string.Empty;

        // The split is capped at two parts, so only the first comma divides; for example "u, d, e"
        // gives the URL "u" and the description "d, e". Without any comma the whole value becomes
        // the URL and the description stays empty.
        if( fieldValue.Contains( ',' ) )
        {
          // コンマが入ってきている場合
          string[] result = fieldValue.Split( new char[] { ',' },
                                              2 );

          if( result.Length == 1 )
          {
            // URLだけ
            url         = result[0];
          }
          else if( result.Length == 2 )
          {
            // URL と 説明
            url         = result[0];
            // Only the ", " after the URL separates; the description keeps its own.
            description = result[1].StartsWith( " " ) ? result[1].Substring( 1 ) : result[1];
          }
        }
        else
        {
          // URLしかない
          url           = fieldValue;
        }

        // A tag other than "URL" or "Description" leaves the text as the base set it.
        if( Tag == "URL" )
        {
          ctrl.Text       = (url == string.Empty ) ? "http://" : url;
        }
        else if( Tag == "Description" )
        {
          ctrl.Text       = description;
        }
      }
      SPWriteLog.Instance.Debug( "End" );
      return ctrl;
    }
  }
}

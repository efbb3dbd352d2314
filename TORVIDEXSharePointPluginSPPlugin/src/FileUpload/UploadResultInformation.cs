/*
 * Carries the outcome of sending one file: its full path, whether the upload completed, and an
 * error message and code. The constructor fills every property with a starting state built from a
 * single error constant. All four properties have public setters, so any of them can be changed
 * afterwards.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;

namespace TORVIDEX.SharePointPlugin.SPPlugin.FileUpload
{
  //##################################################################################################################
  //
  // UploadResultInformation クラス
  //
  //##################################################################################################################
  public class UploadResultInformation
  {
    //---------------------------------------------------
    //
    // UploadFileFullPath プロパティ
    //
    //---------------------------------------------------
    public string UploadFileFullPath { get; set; }
    //----------------------------------------------------
    //
    // IsFileUploadCompleted プロパティ
    //
    //----------------------------------------------------
    public bool IsFileUploadCompleted { get; set; }
    //----------------------------------------------------
    //
    // ErrorMessage プロパティ
    //
    //----------------------------------------------------
    public string ErrorMessage { get; set; }
    //----------------------------------------------------
    //
    // ErrorCode プロパティ
    //
    //----------------------------------------------------
    public int  ErrorCode { get; set; }

    //----------------------------------------------------
    //
    // UploadResultInformation コンストラクタ
    //
    //----------------------------------------------------
    public UploadResultInformation( string filePath )
    {
      SPWriteLog.Instance.Debug( "Start" );
      // The path is stored exactly as given, with no check for null or empty.
      UploadFileFullPath       = filePath;
      // A new result starts out as a completed upload with code 8200 and its message; a failure
      // has to overwrite all three values.
      IsFileUploadCompleted    = true;
      // The message is built from the same constant as the code below, so the two match until one
      // of them is set on its own.
      ErrorMessage             = SPControlException.ToErrorMessage( SPControlException.SPCTRL_ERROR_FILESEND_CANCEL );
      ErrorCode                = SPControlException.SPCTRL_ERROR_FILESEND_CANCEL;
      SPWriteLog.Instance.Debug( "End" );
    }
  }
}

/*
 * Routes a command through a fixed chain of handlers and defines the request object those handlers
 * read. Execute clears the shared static ResultParam, then passes the command type and request to
 * each handler in array order, stopping at the first handler that returns false. After each
 * handler runs, a non-null result from it overwrites ResultParam, so callers read that property
 * after Execute returns. Every RequestParam constructor calls Init before assigning its own
 * arguments, so properties a constructor does not set hold Init's defaults. ToString lists only
 * the non-default properties for the trace log.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay;

namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
	/// <summary>
	/// コマンド処理クラス
	/// </summary>
	internal class ControlCommandProcess
	{
		/// <summary>
		/// 実行結果
		/// </summary>
		public static ResultParam ResultParam { get; protected set; }

		/// <summary>
		/// コマンド実行
		/// </summary>
		/// <param name="commandType"></param>
		/// <param name="requestParam"></param>
		/// <returns></returns>
		public static bool Execute(CommandType commandType, RequestParam requestParam)
		{
			SPWriteLog.Instance.Debug("Start");

			// 要求情報をログに格納
			SPWriteLog.Instance.Trace("RequestParam:" + (requestParam != null ? requestParam.ToString() : "null"));

			// blResult is both the gate for the handler loop and the return value; it starts true,
			// so any command other than Unknown reaches the handlers.
			bool blResult = true;
			// 前回の実行結果を引き継がない
			ResultParam = null;
			// An unknown command skips the handler loop, returns false and leaves ResultParam
			// null.
			if (commandType == CommandType.Unknown)
			{
				// 処理無し
				blResult = false;
			}
			if (blResult)
			{
				// Every handler is offered every command type. A handler that returns false for a
				// command it does not act on stops the chain, and later handlers never see that
				// command.
				foreach (ICommandProcess command in Commands)
				{
					if (!command.Execute(commandType, requestParam))
					{
						// On failure the failing handler's result replaces the stored one only
						// when it is non-null; otherwise ResultParam keeps whatever an earlier
						// handler of this call left there.
						ResultParam tmpResultParam = command.GetResultParam();
						if (tmpResultParam != null)
						{
							ResultParam = tmpResultParam;
						}
						blResult = false;
						// Breaking here skips all later entries in Commands, so one failing
						// handler prevents every handler after it from running.
						break;
					}
					else
					{
						// A success with a null result keeps the previous value. For example, if
						// the first handler returns result A and the third returns B, B wins; if
						// the third returns null, A stays.
						ResultParam tmpResultParam = command.GetResultParam();
						if (tmpResultParam != null)
						{
							ResultParam = tmpResultParam;
						}
					}
				}
			}
			// The trace records only the overall outcome, not which handler failed.
			SPWriteLog.Instance.Trace(string.Format("ret:{0}", blResult));

			SPWriteLog.Instance.Debug("End");
			return blResult;
		}

		#region プロパティ

		/// <summary>
		/// コマンド実行クラス格納配列
		/// </summary>
		private static ICommandProcess[] Commands =
			{
				new CommandCreateGuid(),
				new CommandStartSetting(),
				new CommandCopySetting(),
				new CommandUploadFiles(),
				new CommandDeleteGuid(),
				new CommandGetAccountInfo(),
				new CommandSetAccountInfo(),
				new CommandGetSendFolderPath(),
				new CommandIsExecutable(),
				new CommandSetLanguageID(),
			};

		#endregion
	}
	/// <summary>
	/// 要求情報
	/// </summary>
	internal class RequestParam
	{
		#region コンストラクタ

		/// <summary>
		/// 既定のコンストラクタ
		/// </summary>
		public RequestParam()
		{
			SPWriteLog.Instance.Debug("Start");

			Init();

			SPWriteLog.Instance.Debug("End");
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <param name="guid"></param>
		public RequestParam(System.Guid guid)
		{
			SPWriteLog.Instance.Debug("Start");
			Init();
			// GUID is assigned after Init; reversing the order would reset it to Guid.Empty.
			GUID = guid;
			SPWriteLog.Instance.Debug("End");
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="wizType"></param>
		/// <param name="hwindow"></param>
		public RequestParam(System.Guid guid , WizardType wizType , System.IntPtr hwindow)
		{
			SPWriteLog.Instance.Debug("Start");
			Init();
			GUID                     = guid;
			WindowHandle             = hwindow;
			// The wizard type and window handle are set together here, and no other constructor
			// sets either InitializeWizardPanelType or WindowHandle.
			InitializeWizardPanelType = wizType;
			SPWriteLog.Instance.Debug("End");
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="accountInfo"></param>
		public RequestParam(System.Guid guid , LoginAccountInformation accountInfo)
		{
			SPWriteLog.Instance.Debug("Start");
			Init();
			GUID        = guid;
			AccountInfo = accountInfo;
			SPWriteLog.Instance.Debug("End");
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <param name="langid"></param>
		public RequestParam(ushort langid)
		{
			SPWriteLog.Instance.Debug("Start");
			Init();
			// A LanguageID of 0 is also Init's default, so ToString omits it as if it were unset.
			LanguageID = langid;
			SPWriteLog.Instance.Debug("End");
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="filelist_fullpath"></param>
		/// <param name="is_filedelete"></param>
		/// <param name="hwindow"></param>
		public RequestParam(System.Guid guid , string filelist_fullpath , bool is_filedelete , System.IntPtr hwindow)
		{
			SPWriteLog.Instance.Debug("Start");
			Init();
			GUID         = guid;
			FileListPath = filelist_fullpath;
			IsFileDelete = is_filedelete;
			WindowHandle = hwindow;
			SPWriteLog.Instance.Debug("End");
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// These defaults are exactly the values ToString treats as absent, so a changed
			// default needs the matching check in ToString changed too.
			GUID                      = System.Guid.Empty;
			LanguageID                = 0;
			FileListPath              = string.Empty;
			IsFileDelete              = false;
			AccountInfo               = null;
			InitializeWizardPanelType = WizardType.Disabled;
			WindowHandle              = System.IntPtr.Zero;
		}

		/// <summary>
		/// 文字列へ変換
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Each field yields either an empty string or a "Name:value" part. A " / " separator
			// is added only when both the text so far and the new part are non-empty. With GUID
			// empty, LanguageID 1041 and IsFileDelete true, the result is "{ LCID:1041 /
			// IsFileDelete:On }"; with all defaults it is "{  }".
			string strResult         = GUID == System.Guid.Empty ? string.Empty : "Guid:" + GUID.ToString();

			string strLanguageID     = LanguageID == 0 ? string.Empty : "LCID:" + LanguageID.ToString();
			strResult += (strResult == string.Empty || strLanguageID == string.Empty) ? strLanguageID : " / " + strLanguageID;

			// Both null and empty paths are omitted, because the public setter can assign null
			// even though Init stores an empty string.
			string strFileListPath   = (FileListPath == null || FileListPath == string.Empty) ? string.Empty : "FileListPath:" + FileListPath;
			strResult += (strResult == string.Empty || strFileListPath == string.Empty) ? strFileListPath : " / " + strFileListPath;

			string strIsFileDelete   = IsFileDelete == true ? "IsFileDelete:On" : string.Empty;
			strResult += (strResult == string.Empty || strIsFileDelete == string.Empty) ? strIsFileDelete : " / " + strIsFileDelete;

			// AccountInfo's own ToString supplies this text, so anything it includes goes into the
			// trace log.
			string strAccountInfo    = AccountInfo == null ? string.Empty : "AccountInfo:" + AccountInfo.ToString();
			strResult += (strResult == string.Empty || strAccountInfo == string.Empty) ? strAccountInfo : " / " + strAccountInfo;

			string strInitWizardType = InitializeWizardPanelType == WizardType.Disabled ? string.Empty : "InitializeWizardPanelType:" + InitializeWizardPanelType.ToString();
			strResult += (strResult == string.Empty || strInitWizardType == string.Empty) ? strInitWizardType : " / " + strInitWizardType;

			// The handle is printed as its numeric value and is left out when it is IntPtr.Zero.
			string strhWindow        = WindowHandle == System.IntPtr.Zero ? string.Empty : "WindowHandle:" + WindowHandle.ToString();
			strResult += (strResult == string.Empty || strhWindow == string.Empty) ? strhWindow : " / " + strhWindow;

			return "{ " + strResult + " }";
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// GUID
		/// </summary>
		public System.Guid GUID { get; set; }

		/// <summary>
		/// 言語ID
		/// </summary>
		public ushort LanguageID { get; set; }

		/// <summary>
		/// ファイルリスト作成先フルパス
		/// </summary>
		public string FileListPath { get; set; }

		/// <summary>
		/// ファイル削除フラグ
		/// </summary>
		public bool IsFileDelete { get; set; }

		/// <summary>
		/// AccountInformationクラス
		/// </summary>
		public LoginAccountInformation AccountInfo { get; set; }

		/// <summary>
		/// InitializeWizardPanelクラスが表示する情報
		/// </summary>
		public WizardType InitializeWizardPanelType { get; set; }

		/// <summary>
		/// ダイアログ表示の親に指定するプラグインプロセスのウィンドウハンドル
		/// </summary>
		public System.IntPtr WindowHandle { get; set; }

		#endregion
	}
}

using System;

namespace TORVIDEX.SharePointPlugin.SPPlugin.PluginException
{
	/// <summary>
	/// Exception with HRESULT
	/// </summary>
	public class SPPluginException : Exception
	{
		#region HRESULT Error Codes
		/// <summary>
		/// Error code for null or empty Name property
		/// </summary>
		public const int PLUGIN_ERROR_NAME = unchecked((int)0x8FFC0100);

		/// <summary>
		/// Error code for null or empty Title property
		/// </summary>
		public const int PLUGIN_ERROR_TITLE = unchecked((int)0x8FFC0101);

		/// <summary>
		/// Error code for null or empty Description property
		/// </summary>
		public const int PLUGIN_ERROR_DESCRIPTION = unchecked((int)0x8FFC0102);

		/// <summary>
		/// Error code for null or empty Version property
		/// </summary>
		public const int PLUGIN_ERROR_VERSION = unchecked((int)0x8FFC0103);

		/// <summary>
		/// Error code for null or empty Icon property
		/// </summary>
		public const int PLUGIN_ERROR_ICON = unchecked((int)0x8FFC0104);

		/// <summary>
		/// Error code for null or empty ShowSettingButton property
		/// </summary>
		public const int PLUGIN_ERROR_SHOWSETTINGBUTTON = unchecked((int)0x8FFC0105);

		/// <summary>
		/// Error code for null or empty ShowCommonSettingButton property
		/// </summary>
		public const int PLUGIN_ERROR_SHOWCOMMONSETTINGBUTTON = unchecked((int)0x8FFC0106);

		/// <summary>
		/// Error code for null or empty IsExecutable property
		/// </summary>
		public const int PLUGIN_ERROR_ISEXECUTABLE = unchecked((int)0x8FFC0107);

		/// <summary>
		/// Error code for GUID not found
		/// </summary>
		public const int PLUGIN_ERROR_GUIDNOTFOUND = unchecked((int)0x8FFC0200);

		/// <summary>
		/// Error code for fail to connect plugin
		/// </summary>
		public const int PLUGIN_ERROR_CONNECT = unchecked((int)0x8FFC0201);

		/// <summary>
		/// Error code for fail to disconnect plugin
		/// </summary>
		public const int PLUGIN_ERROR_DISCONNECT = unchecked((int)0x8FFC0202);

		/// <summary>
		/// Error code for fail to set language ID
		/// </summary>
		public const int PLUGIN_ERROR_SETLANGUAGEID = unchecked((int)0x8FFC0203);

		/// <summary>
		/// Error code for fail to create GUID
		/// </summary>
		public const int PLUGIN_ERROR_CREATEID = unchecked((int)0x8FFC0204);

		/// <summary>
		/// Error code for fail to delete GUID
		/// </summary>
		public const int PLUGIN_ERROR_DELETEID = unchecked((int)0x8FFC0205);

		/// <summary>
		/// Error code for fail to copy GUID
		/// </summary>
		public const int PLUGIN_ERROR_COPYID = unchecked((int)0x8FFC0206);

		/// <summary>
		/// Error code for fail to show setting window
		/// </summary>
		public const int PLUGIN_ERROR_SHOWSETTING = unchecked((int)0x8FFC0207);

		/// <summary>
		/// Error code for fail to show common setting window
		/// </summary>
		public const int PLUGIN_ERROR_SHOWCOMMONSETTING = unchecked((int)0x8FFC0208);

		/// <summary>
		/// Error code for fail to check file extension
		/// </summary>
		public const int PLUGIN_ERROR_ISSUPPORTEDFILETYPE = unchecked((int)0x8FFC0209);

		/// <summary>
		/// Error code for fail to execute
		/// </summary>
		public const int PLUGIN_ERROR_EXECUTE = unchecked((int)0x8FFC020A);

		/// <summary>
		/// Error code for fail to get settings summary
		/// </summary>
		public const int PLUGIN_ERROR_SETTINGSSUMMARY = unchecked((int)0x8FFC020B);

		/// <summary>
		/// Error code for fail to import
		/// </summary>
		public const int PLUGIN_ERROR_IMPORT = unchecked((int)0x8FFC020C);

		/// <summary>
		/// Error code for fail to export
		/// </summary>
		public const int PLUGIN_ERROR_EXPORT = unchecked((int)0x8FFC020D);

		/// <summary>
		/// Error code for fail to show folder select dialog
		/// </summary>
		public const int PLUGIN_ERROR_SHOWFOLDERSELECT = unchecked((int)0x8FFC1100);

		/// <summary>
		/// Error code for fail to show file property
		/// </summary>
		public const int PLUGIN_ERROR_SHOWFILEPROPERTY = unchecked((int)0x8FFC1101);

		/// <summary>
		/// Error code for fail to get account information
		/// </summary>
		public const int PLUGIN_ERROR_GETACCOUNTINFO = unchecked((int)0x8FFC1102);

		/// <summary>
		/// Error code for fail to set account information
		/// </summary>
		public const int PLUGIN_ERROR_SETACCOUNTINFO = unchecked((int)0x8FFC1103);

		/// <summary>
		/// Error code for fail to get send folder full path
		/// </summary>
		public const int PLUGIN_ERROR_GETSENDFOLDERFULLPATH = unchecked((int)0x8FFC1104);
		#endregion

		#region HRESULT Error Codes
		/// <summary>
		/// Error code of Win32Exception
		/// </summary>
		public const int PLUGIN_ERROR_WIN32EXCEPTION = unchecked((int)0x8FFC2100);

		/// <summary>
		/// OK value for HRESULT: 0
		/// </summary>
		public const int S_OK = 0;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public SPPluginException()
		{
			// Every subclass overrides COT_HResult with a constant getter that reads no instance
			// state, so this virtual call from the base constructor is reliable and HResult is set
			// to the subclass code before the exception can be thrown. A bare SPPluginException
			// keeps 0, which equals S_OK.
			HResult = COT_HResult;
		}

		/// <summary>
		/// Override this in each subclass to give the HRESULT stored into Exception.HResult at
		/// construction. All codes here have the top bit set, so they count as failures to
		/// FAILED(); the unchecked cast keeps them as negative ints.
		/// </summary>
		protected virtual int COT_HResult { get { return 0; } }

		/// <summary>
		/// Public read of the same code that the constructor stored in HResult, since the HResult
		/// setter and getter are protected on .NET Framework 4.0. A caller can return it directly
		/// from a PreserveSig method.
		/// </summary>
		public int Result { get { return COT_HResult; } }
	}

	/// <summary>
	/// Raised when the Name property would be null or empty; codes 0x8FFC01xx cover the descriptive
	/// properties of ICOTPlugin.
	/// </summary>
	internal class COT_NameException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty Name property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_NAME; } }

		public COT_NameException()
			: base()
		{

		}
	}

	internal class COT_TitleException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty Title property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_TITLE; } }

		public COT_TitleException()
			: base()
		{

		}
	}

	internal class COT_DescriptionException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty Description property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_DESCRIPTION; } }

		public COT_DescriptionException()
			: base()
		{

		}
	}

	internal class COT_VersionException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty Version property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_VERSION; } }

		public COT_VersionException()
			: base()
		{

		}
	}

	internal class COT_IconException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty Icon property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_ICON; } }

		public COT_IconException()
			: base()
		{

		}
	}

	internal class COT_ShowSettingButtonException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty ShowSettingButton property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SHOWSETTINGBUTTON; } }

		public COT_ShowSettingButtonException()
			: base()
		{

		}
	}

	internal class COT_ShowCmnSettingButtonException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty ShowCommonSettingButton property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SHOWCOMMONSETTINGBUTTON; } }

		public COT_ShowCmnSettingButtonException()
			: base()
		{

		}
	}

	internal class COT_IsExecutableException : SPPluginException
	{
		/// <summary>
		/// Error code for null or empty IsExecutable property
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_ISEXECUTABLE; } }

		public COT_IsExecutableException()
			: base()
		{

		}
	}

	/// <summary>
	/// Codes 0x8FFC02xx map one to one onto the ICOTPlugin methods, starting with a GUID that has
	/// no stored settings.
	/// </summary>
	internal class COT_GuidNotFoundException : SPPluginException
	{
		/// <summary>
		/// Error code for GUID not found
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_GUIDNOTFOUND; } }

		public COT_GuidNotFoundException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when Connect fails; the host reads the code from the int that Connect returns.
	/// </summary>
	internal class COT_ConnectException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to connect plugin
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_CONNECT; } }

		public COT_ConnectException()
			: base()
		{

		}
	}

	internal class COT_DisconnectException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to disconnect plugin
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_DISCONNECT; } }

		public COT_DisconnectException()
			: base()
		{

		}
	}

	internal class COT_SetLanguageIDException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to set language ID
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SETLANGUAGEID; } }

		public COT_SetLanguageIDException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when CreateID cannot produce a new settings GUID.
	/// </summary>
	internal class COT_CreateGIIDException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to create GUID
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_CREATEID; } }

		public COT_CreateGIIDException()
			: base()
		{

		}
	}

	internal class COT_DeleteGUIDException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to delete GUID
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_DELETEID; } }

		public COT_DeleteGUIDException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when CopyID cannot copy the source settings into the destination GUID.
	/// </summary>
	internal class COT_CopyGUIDException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to copy GUID
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_COPYID; } }

		public COT_CopyGUIDException()
			: base()
		{

		}
	}

	internal class COT_ShowSettingException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to show setting window
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SHOWSETTING; } }

		public COT_ShowSettingException()
			: base()
		{

		}
	}

	internal class COT_ShowCommonSettingException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to show common setting window
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SHOWCOMMONSETTING; } }

		public COT_ShowCommonSettingException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when IsSupportedFileType cannot decide, which is different from answering false
	/// through bEnable.
	/// </summary>
	internal class COT_FileTypeException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to check file extension
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_ISSUPPORTEDFILETYPE; } }

		public COT_FileTypeException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when Execute fails while uploading the listed files.
	/// </summary>
	internal class COT_ExecuteException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to execute
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_EXECUTE; } }

		public COT_ExecuteException()
			: base()
		{

		}
	}

	internal class COT_SettingSummaryException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to get settings summary
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_SETTINGSSUMMARY; } }

		public COT_SettingSummaryException()
			: base()
		{

		}
	}

	internal class COT_ImportException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to import
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_IMPORT; } }

		public COT_ImportException()
			: base()
		{

		}
	}

	internal class COT_ExportException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to export
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_EXPORT; } }

		public COT_ExportException()
			: base()
		{

		}
	}

	/// <summary>
	/// Codes 0x8FFC11xx belong to dialog and account steps that are not ICOTPlugin methods.
	/// </summary>
	internal class CPP_ShowFolderSelectException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to show folder select dialog
		/// </summary>
		protected override int COT_HResult
		{
			get
			{
				return PLUGIN_ERROR_SHOWFOLDERSELECT;
			}
		}

		public CPP_ShowFolderSelectException()
			: base()
		{

		}
	}

	internal class CPP_ShowFilePropetyException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to show file property
		/// </summary>
		protected override int COT_HResult
		{
			get
			{
				return PLUGIN_ERROR_SHOWFILEPROPERTY;
			}
		}

		public CPP_ShowFilePropetyException()
			: base()
		{

		}
	}

	internal class CPP_SetAccountInfoException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to set account information
		/// </summary>
		protected override int COT_HResult
		{
			get
			{
				return PLUGIN_ERROR_SETACCOUNTINFO;
			}
		}

		public CPP_SetAccountInfoException()
			: base()
		{

		}
	}

	internal class CPP_GetAccountInfoException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to get account information
		/// </summary>
		protected override int COT_HResult
		{
			get
			{
				return PLUGIN_ERROR_GETACCOUNTINFO;
			}
		}

		public CPP_GetAccountInfoException()
			: base()
		{

		}
	}

	/// <summary>
	/// Reported when the full path of the send folder cannot be resolved.
	/// </summary>
	internal class CPP_GetSendFolderFullPathException : SPPluginException
	{
		/// <summary>
		/// Error code for fail to get send folder full path
		/// </summary>
		protected override int COT_HResult
		{
			get
			{
				return PLUGIN_ERROR_GETSENDFOLDERFULLPATH;
			}
		}

		public CPP_GetSendFolderFullPathException()
			: base()
		{

		}
	}

	/// <summary>
	/// Exception class of Win32 Exception
	/// </summary>
	internal class COT_Win32Exception : SPPluginException
	{
		/// <summary>
		/// Error code of Win32Exception
		/// </summary>
		protected override int COT_HResult { get { return PLUGIN_ERROR_WIN32EXCEPTION; } }

		/// <summary>
		/// Uses code 0x8FFC2100 for any wrapped Win32 failure; the original Win32 error number is
		/// not carried.
		/// </summary>
		public COT_Win32Exception()
			: base()
		{

		}
	}
}

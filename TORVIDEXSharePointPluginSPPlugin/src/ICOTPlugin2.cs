/*
 * Declares the COM-visible plugin contract: read-only properties tell the caller which setting
 * buttons, summaries and file settings to show, and int-returning methods cover connecting,
 * language selection, creating, copying and deleting settings keyed by a Guid, setting dialogs
 * shown against a native window handle, extension checks, Execute on a file list, import, export
 * and a link button. Because no member carries PreserveSig, COM interop exposes each int as an
 * out-retval value and turns thrown exceptions into the HRESULT.
 */
using System;
using System.Runtime.InteropServices;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
	/// <summary>
	/// The fixed GUID is the interface ID COM clients bind to, and COM callers reach members by
	/// vtable slot in declaration order, so changing the GUID or reordering or inserting members
	/// breaks clients built against it.
	/// </summary>
	[ComVisible(true)]
	[GuidAttribute("C877339A-EC1F-4C1B-931B-065E2CD1B08A")]
	public interface ICOTPlugin2
	{
		/// <summary>継承元のプロパティ※明示的に記載</summary>
		string Name { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		string Title { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		string Description { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		string Version { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		string Icon { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool ShowSettingButton { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool ShowCommonSettingButton { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool IsExecutable { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool ShowSettingsSummary { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool ShowFileNameSetting { get; }

		/// <summary>継承元のプロパティ※明示的に記載</summary>
		bool ShowFileTypeSetting { get; }

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int Connect();

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int Disconnect();

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int SetLanguageID(UInt16 LanguageID);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int CreateID(ref Guid newid);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int DeleteID(Guid id);
		
		/// <summary>継承元のメソッド※明示的に記載</summary>
		int CopyID(Guid srcid, ref Guid dstid);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int ShowSetting(Guid id, IntPtr hWindow);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int ShowCommonSetting(IntPtr hWindow);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int IsSupportedFileType(string Extention, ref bool bEnable);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int SettingsSummary(Guid id, ref string Text);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int Import(string FolderPaht);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int Export(string FolderPaht);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int ShowLinkButton(Guid id, ref bool bShow);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int LinkLabel(Guid id, ref string Text);

		/// <summary>継承元のメソッド※明示的に記載</summary>
		int ClickedLinkButton(Guid id);
	}
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
	/// <summary>
	/// Interface of COT plugin for Exchange Extension
	/// </summary>
	[ComVisibleAttribute(true), Guid("43E0D9AE-7479-49D3-AFC9-C2466ABA8F1F")]
	public interface ICOTPlugin
	{
		/// <summary>
		/// Name of Plugin
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Caption of plugin
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Description of plugin
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Version of plugin
		/// </summary>
		string Version { get; }

		/// <summary>
		/// Icon of plugin
		/// Extension of icon file is "bmp" or "png", size is 78x78 and full color is 24bit.
		/// </summary>
		string Icon { get; }

		/// <summary>
		/// If ShowSettingButton is false, hide setting button.
		/// </summary>
		bool ShowSettingButton { get; }

		/// <summary>
		/// If ShowCommonSettingButton is false, hide common setting button.
		/// </summary>
		bool ShowCommonSettingButton { get; }

		/// <summary>
		/// If IsExecutable is true, "Test/Sending" button shows.
		/// </summary>
		bool IsExecutable { get; }

		/// <summary>
		/// This method is called when Exchange Extension connect to the Plugin Dll
		/// </summary>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int Connect();

		/// <summary>
		/// This method is called when Exchange Extension disconnect to the Plugin Dll
		/// </summary>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int Disconnect();

		/// <summary>
		/// Set Language CodeID of Client Computer
		/// </summary>
		/// <param name="LanguageID">Language CodeID</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int SetLanguageID(ushort LanguageID);

		/// <summary>
		/// Create a GUID that uniquely identifies a set of plugin settings.
		/// </summary>
		/// <param name="newid">GUID that is returned by reference.</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int CreateID(ref Guid newid);

		/// <summary>
		/// Delete a plugin setting that corresponds to the particular GUID.
		/// </summary>
		/// <param name="id">GUID related to the settings you want to delete.</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int DeleteID(Guid id);

		/// <summary>
		/// Copy a particular setting that correspond to a GUID into another GUID.
		/// </summary>
		/// <param name="srcid">GUID designating the copy source of the plugin setting.</param>
		/// <param name="dstid">GUID designating the copy destination of the plugin setting.</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int CopyID(Guid srcid, ref Guid dstid);

		/// <summary>
		/// Shows the account settings dialog for this plugin.
		/// </summary>
		/// <param name="id">GUID of the Account setting for this plugin to show the settings</param>
		/// <param name="hWindow">Handle of windows of open settings screen</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int ShowSetting(Guid id, IntPtr hWindow);

		/// <summary>
		/// Show the common settings dialog for this plugin.
		/// </summary>
		/// <param name="hWindow">Handle of windows of open settings screen</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int ShowCommonSetting(IntPtr hWindow);

		/// <summary>
		/// Get if file is refer to Plugin
		/// </summary>
		/// <param name="extention">File Extension</param>
		/// <param name="bEnable">TRUE if plugin support the extension, FALSE if plugin can't do</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int IsSupportedFileType(string extention, ref bool bEnable);

		/// <summary>
		/// Exec
		/// </summary>
		/// <param name="id">GUID of the Account setting for this plugin to show the settings</param>
		/// <param name="uploadFileListPath">File List Path, this file conrain  full-Path list of upload-files</param>
		/// <param name="isFileDelete">If Send is successded, is deleted files(True), or not delete files(False)</param>
		/// <param name="hWindow">Handle of windows of open settings screen</param>
		/// <returns>Return 0(S_OK) if succeded</returns>
		[PreserveSig]
		int Execute(Guid id, string uploadFileListPath, bool isFileDelete, IntPtr hWindow);
	}
}

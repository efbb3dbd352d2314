/*
 * Declares a second COM interface for folder selection, a property dialog, SharePoint account
 * details and the send folder path, keyed by a setting Guid; every method uses PreserveSig, so its
 * int return reaches callers unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
	/// <exclude />
	[ComVisible(true)]
	[GuidAttribute("A6C2E1B3-3467-4a13-807B-A5BFA8DD9610")]
	public interface ICPPPlugin
	{
		/// <summary>
		/// フォルダ選択ダイアログの表示
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int ShowFolderSelectDialog(Guid id, IntPtr hWindow, ref string selectedFolderPath);
		
		/// <summary>
		/// プロパティダイアログの表示
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int ShowFilePropetyDialog(Guid id, IntPtr hWindow);

		/// <summary>
		/// Hands back URL, user, password and domain for the setting through ref strings,
		/// marshalled both in and out.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int GetAccountInfo(Guid id, ref string url, ref string user, ref string password, ref string domain);

		/// <summary>
		/// Counterpart of GetAccountInfo, taking the same four values by value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int SetAccountInfo(Guid id, string url, string user, string password, string domain);

		/// <remarks>戻り値がHRESULT型になることに注意。</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		int GetSendFolderFullPath(Guid id, ref string folder_path);
	}
}

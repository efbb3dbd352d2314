/** ICOTPlugin.cs
 * 
 *  cot plugin interface
 * 
 */

using System;
using System.Runtime.InteropServices;

namespace Scan2GoogleDocs
{
	/// <summary>
	/// プラグインインターフェースです
	/// </summary>
    [Guid("43E0D9AE-7479-49D3-AFC9-C2466ABA8F1F")]
	public interface ICOTPlugin
	{
        /// <summary>
        /// プラグイン名(プラグインの識別ID)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// プラグイン名(表示用)
        /// </summary>
        string Title { get; }

        /// <summary>
        /// プラグインの説明
        /// </summary>
        string Description { get; }

        /// <summary>
        /// バージョン情報
        /// </summary>
        string Version { get; }

        /// <summary>
        /// プラグインのアイコンクラス名(.pyの場合は、アイコンファイルのファイル名)
        /// </summary>
        string Icon { get; }

        /// <summary>
        /// 設定ダイアログの表示ボタンを表示する
        /// </summary>
        bool ShowSettingButton { get; }

        /// <summary>
        /// プラグイン個別設定の表示メニューを表示する
        /// </summary>
        bool ShowCommonSettingButton { get; }

        /// <summary>
        /// 実行可能なプラグインかどうか
        /// </summary>
        bool IsExecutable { get; }



        /// <summary>
        /// 接続の初期化をする
        /// </summary>
        /// <returns></returns>
        [PreserveSig]
        int Connect();

        /// <summary>
        /// 接続の解除を行う
        /// </summary>
        /// <returns></returns>
        [PreserveSig]
        int Disconnect();



        /// <summary>
        /// プラグインリソースの言語を設定する
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <returns></returns>
        [PreserveSig]
        int SetLanguageID(UInt16 LanguageID);

        /// <summary>
        /// 新規IDを作成
        /// </summary>
        /// <param name="newid"></param>
        /// <returns></returns>
        [PreserveSig]
        int CreateID(ref Guid newid);

        /// <summary>
        /// 指定IDを破棄
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PreserveSig]
        int DeleteID(Guid id);

        /// <summary>
        /// ID情報をコピー
        /// </summary>
        /// <param name="srcid"></param>
        /// <param name="dstid"></param>
        /// <returns></returns>
        [PreserveSig]
        int CopyID(Guid srcid, ref Guid dstid);

        /// <summary>
        /// プラグイン設定ダイアログを表示する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        [PreserveSig]
        int ShowSetting(Guid id, IntPtr hWindow);

        /// <summary>
        /// プラグイン個別の設定ダイアログを表示する
        /// </summary>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        [PreserveSig]
        int ShowCommonSetting(IntPtr hWindow);

        /// <summary>
        /// 指定された拡張子がサポート対象かどうか
        /// </summary>
        /// <param name="Extention"></param>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        [PreserveSig]
        int IsSupportedFileType(string Extention, ref bool bEnable);

        /// <summary>
        /// プラグイン処理を実行する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filelist"></param>
        /// <param name="bfiledelete"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        [PreserveSig]
        int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow);
    }
}

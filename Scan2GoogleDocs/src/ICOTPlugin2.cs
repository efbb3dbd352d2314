using System;
using System.Runtime.InteropServices;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// プラグインインターフェースです
    /// </summary>
    [Guid("C877339A-EC1F-4C1B-931B-065E2CD1B08A")]
    public interface ICOTPlugin2
    {
        #region ObjectEnv Base Setting

        /// <summary>
        /// プラグイン名(プラグインの識別ID)
        /// </summary>
        string Name 
        { get; }

        /// <summary>
        /// プラグイン名(表示用)
        /// </summary>
        string Title
        { get; }

        /// <summary>
        /// プラグインの説明
        /// </summary>
        string Description
        { get; }

        /// <summary>
        /// バージョン情報
        /// </summary>
        string Version
        { get; }

        /// <summary>
        /// プラグインのアイコンクラス名(.pyの場合は、アイコンファイルのファイル名)
        /// </summary>
        string Icon
        { get; }

        /// <summary>
        /// 設定ダイアログの表示ボタンを表示する
        /// </summary>
        bool ShowSettingButton
        { get; }

        /// <summary>
        /// プラグイン個別設定の表示メニューを表示する
        /// </summary>
        bool ShowCommonSettingButton
        { get; }

        /// <summary>
        /// 実行可能なプラグインかどうか
        /// </summary>
        bool IsExecutable
        { get; }

        /// <summary>
        /// 設定ダイアログに概要テキストを表示するかどうか
        /// </summary>
        bool ShowSettingsSummary
        { get; }

        /// <summary>
        /// オブジェクト名設定を表示する
        /// </summary>
        bool ShowFileNameSetting
        { get; }

        /// <summary>
        /// ファイルタイプ設定を表示する
        /// </summary>
        bool ShowFileTypeSetting
        { get; }

        #endregion

        #region Common Plug-In Interface

        /// <summary>
        /// 接続の初期化をする
        /// </summary>
        /// <returns></returns>
        int Connect();

        /// <summary>
        /// 接続の解除を行う
        /// </summary>
        /// <returns></returns>
        int Disconnect();

        /// <summary>
        /// プラグインリソースの言語を設定する
        /// </summary>
        /// <param name="LanguageID"></param>
        /// <returns></returns>
        int SetLanguageID(UInt16 LanguageID);

        /// <summary>
        /// 新規IDを作成
        /// </summary>
        /// <param name="newid"></param>
        /// <returns></returns>
        int CreateID(ref Guid newid);

        /// <summary>
        /// 指定IDを破棄
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int DeleteID(Guid id);

        /// <summary>
        /// ID情報をコピー
        /// </summary>
        /// <param name="srcid"></param>
        /// <param name="dstid"></param>
        /// <returns></returns>
        int CopyID(Guid srcid, ref Guid dstid);

        /// <summary>
        /// プラグイン設定ダイアログを表示する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int ShowSetting(Guid id, IntPtr hWindow);

        /// <summary>
        /// プラグイン個別の設定ダイアログを表示する
        /// </summary>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int ShowCommonSetting(IntPtr hWindow);

        /// <summary>
        /// 指定された拡張子がサポート対象かどうか
        /// </summary>
        /// <param name="Extention"></param>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        int IsSupportedFileType(string Extention, ref bool bEnable);

        /// <summary>
        /// プラグイン処理を実行する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filelist"></param>
        /// <param name="bfiledelete"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow);

        #endregion

        #region Setting Summary
        /// <summary>
        /// 設定の概要を取得する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        int SettingsSummary(Guid id, ref string Text);
        #endregion

        #region Setting Import/Export

        /// <summary>
        /// 共通設定、プリセット設定のインポート処理
        /// </summary>
        /// <param name="FolderPaht"></param>
        /// <returns></returns>
        int Import(string FolderPaht);
        /// <summary>
        /// 共通設定、プリセット設定のエクスポート処理
        /// </summary>
        /// <param name="FolderPaht"></param>
        /// <returns></returns>
        int Export(string FolderPaht);

        #endregion

        #region Setting LinkLabel

        /// <summary>
        /// リンクボタンの表示
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bShow"></param>
        /// <returns></returns>
        int ShowLinkButton(Guid id, ref bool bShow);

        /// <summary>
        /// 設定ダイアログ定型文
        /// </summary>
        /// <param name="id"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        int LinkLabel(Guid id, ref string Text);

        /// <summary>
        /// リンクボタンがクリックされた時の処理を実行する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int ClickedLinkButton(Guid id);

        #endregion
    }
}

/*
 * Implements the newer ICOTPlugin2 host interface by holding one COT_SPPlugin and forwarding every
 * member the two interfaces share to it. Both COM classes therefore share the static connection
 * and reference counts and the settings those calls load. Its own members add a settings summary
 * built from the upload setting stored for a GUID, import and export of the settings file by
 * copying it between a host-given folder and the settings path, and link-button members that ask
 * for no button. Failures in summary, import and export are rethrown as their own plug-in
 * exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using TORVIDEX.SharePointPlugin.SPPlugin;
using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;

using PluginEnv = TORVIDEX.SharePointPlugin.SPPlugin.SPPluginDefine;
using AccessEnv = TORVIDEX.SharePointPlugin.SPAccessLib;
using AppSettings = TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using Exception = TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using System.IO;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    /// <summary>
    /// Each instance creates its own COT_SPPlugin when constructed, which raises the shared
    /// reference count. That inner instance lives as long as this wrapper does.
    /// </summary>
    [ProgId("SPPlugin.COT_SPPlugin")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("098E3A06-0794-41A9-BC78-86B227FBEEE7")]
    [ComVisible(true)]
    public class COT_SPPluginV2 : ICOTPlugin2
    {

        /// <summary>
        /// COT_SPPluginインスタンス
        /// </summary>
        protected COT_SPPlugin SPPluginV1 = new COT_SPPlugin();

        #region プロパティ

        /// <summary>
        /// プラグインの名称を取得します。
        /// </summary>
        /// <remarks>アプリケーションの設定ダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Name
        {
            // The descriptive properties are read from the inner instance, so they match
            // COT_SPPlugin's text, version and icon path.
            get
            {
                return SPPluginV1.Name;
            }
        }

        /// <summary>
        /// プラグインのタイトルを取得します。
        /// </summary>
        /// <remarks>プラグインプロパティダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Title
        {
            get
            {
                return SPPluginV1.Title;
            }
        }

        /// <summary>
        /// プラグインの説明を取得します。
        /// </summary>
        /// <remarks>プラグインプロパティダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Description
        {
            get
            {
                return SPPluginV1.Description;
            }
        }

        /// <summary>
        /// プラグインのバージョンを取得します。
        /// </summary>
        /// <remarks>プラグインプロパティダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Version
        {
            get
            {
                return SPPluginV1.Version;
            }
        }

        /// <summary>
        /// プラグインのアイコンを取得します。
        /// </summary>
        /// <remarks>プラグインプロパティダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Icon
        {
            get
            {
                return SPPluginV1.Icon;
            }
        }

        /// <summary>
        /// プラグインに設定ボタンがあるか
        /// </summary>
        public bool ShowSettingButton
        {
            get
            {
                return SPPluginV1.ShowSettingButton;
            }
        }

        /// <summary>
        /// プラグインに共通設定ボタンがあるか
        /// </summary>
        public bool ShowCommonSettingButton
        {
            get
            {
                return SPPluginV1.ShowCommonSettingButton;
            }
        }

        /// <summary>
        /// プラグインが利用可能かを取得します。
        /// </summary>
        public bool IsExecutable
        {
            get
            {
                // Inherits the inner behavior: a Win32 failure throws, and any other failure
                // yields false.
                return SPPluginV1.IsExecutable;
            }
        }
        /// <summary>
        /// 設定情報の概要を表示する為の情報を提供します。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        public bool ShowSettingsSummary
        {
            // True here goes with SettingsSummary below, which supplies the text.
            get
            {
                return true;
            }
        }
        /// <summary>
        /// ファイル名設定でプラグインのファイル名要素を表示するか。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        public bool ShowFileNameSetting
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// ファイルタイプ設定で画像形式の選択を表示するか。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        public bool ShowFileTypeSetting
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Lifecycle calls go straight to the inner instance. First-Connect initialization and
        /// last-Disconnect saving are counted together with any COT_SPPlugin the host creates
        /// directly.
        /// </summary>
        public int Connect()
        {
            return SPPluginV1.Connect();
        }

        public int Disconnect()
        {
            return SPPluginV1.Disconnect();
        }

        public int SetLanguageID(ushort LanguageID)
        {
            return SPPluginV1.SetLanguageID(LanguageID);
        }

        /// <summary>
        /// The ref argument is passed through, so the GUID written by the inner CreateID, and
        /// likewise by CopyID, reaches the caller.
        /// </summary>
        public int CreateID(ref Guid newid)
        {
            return SPPluginV1.CreateID(ref newid);
        }

        public int DeleteID(Guid id)
        {
            return SPPluginV1.DeleteID(id);
        }

        public int CopyID(Guid srcid, ref Guid dstid)
        {
            return SPPluginV1.CopyID(srcid, ref dstid);
        }

        public int ShowSetting(Guid id, IntPtr hWindow)
        {
            return SPPluginV1.ShowSetting(id, hWindow);
        }

        public int ShowCommonSetting(IntPtr hWindow)
        {
            return SPPluginV1.ShowCommonSetting(hWindow);
        }

        public int IsSupportedFileType(string extention, ref bool bEnable)
        {
            return SPPluginV1.IsSupportedFileType(extention, ref bEnable);
        }

        public int Execute(Guid id, string uploadFileListPath, bool isFileDelete, IntPtr hWindow)
        {
            return SPPluginV1.Execute(id, uploadFileListPath, isFileDelete, hWindow);
        }

        /// <summary>
        /// 設定情報の概要を表示する為の情報を提供します。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        /// <param name="id">画像ファイルの名称のGUID</param>
        /// <param name="Text">設定情報の概要を表示する文字列</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int SettingsSummary(Guid id, ref string Text)
        {
            // Looks up the FileUploadSetting stored for id and lets SPPluginSettingSummary turn it
            // into text. Text is assigned last, so on any exception it keeps its incoming value
            // and COT_SettingSummaryException is thrown.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // ファイルアップロード設定の取得
                FileUploadSetting setting = ControlApplicationSetting.GetFileUploadSetting(id);
                SPPluginSettingSummary summary = new SPPluginSettingSummary();
                //サマリーの内容の取得し、返却
                Text = summary.Get(setting);
            }
            catch (System.Exception)
            {
                // 共通例外でラップして外部にスローする
                throw (new Exception.COT_SettingSummaryException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// 指定したフォルダに保存されているプラグインの設定情報をインポートします。
        /// 第1引数FolderPathには、設定ファイルが保存されているフォルダへのフルパスが渡されます。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        /// <param name="FolderPaht">インポート先フォルダのフルパス</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int Import(String FolderPaht)
        {
            // Expects a file named FileNameWithExtension directly inside the folder. It overwrites
            // the local settings file, then reloads so the in-memory settings match. If the copy
            // fails, the loaded settings stay as they were; a failure while loading comes after
            // the file was already replaced.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start"); 

            try
            {
                // インポート前提
                string importFileFullPath = Path.Combine(FolderPaht, AppSettings.ControlApplicationSetting.FileNameWithExtension);
                // UserAppdataにコピー（上書き）
                File.Copy(importFileFullPath, AppSettings.ControlApplicationSetting.FileFullPath, true);
                // メモリに読み込み
                AppSettings.ControlApplicationSetting.LoadAppSettings();
            }
            catch (System.Exception)
            {
                // 共通例外でラップして外部にスローする
                throw (new Exception.COT_ImportException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// プラグインの設定情報をエクスポートします。
        /// 第1引数FolderPathには、設定ファイルを保存すべきフォルダへのフルパスが渡されます。
        /// CaptureOnTouch V8.8で追加。
        /// </summary>
        /// <param name="FolderPaht">エクスポート先フォルダのフルパス</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int Export(String FolderPaht)
        {
            // Saving first puts the in-memory settings on disk, and the copy that follows
            // overwrites any file of the same name in the target folder. Example: folder F
            // receives F\ followed by FileNameWithExtension.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // Loacl/AppdataにUser Data XMLがあるか分からないので保存
                AppSettings.ControlApplicationSetting.SaveAppSetting();
                string exportFileFullPath = Path.Combine(FolderPaht,AppSettings.ControlApplicationSetting.FileNameWithExtension);
                // Exportフォルダにコピー（上書き）
                File.Copy(AppSettings.ControlApplicationSetting.FileFullPath, exportFileFullPath, true);
            }
            catch (System.Exception)
            {
                // 共通例外でラップして外部にスローする
                throw (new Exception.COT_ExportException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Info("End");
            }
            return result;
        }
        /// <summary>
        /// CaptureOnTouchプラグイン設定画面にリンクボタンを表示するかどうかを取得する
        /// </summary>
        /// <param name="id">GUID</param>
        /// <param name="bShow">プラグインリンクボタン表示</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int ShowLinkButton(Guid id, ref bool bShow)
        {
            // bShow is set to false for every id. The two link members below only log and return
            // 0.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            bShow = false;

            AccessEnv.SPWriteLog.Instance.Info("End");
            return result;
        }
        /// <summary>
        /// CaptureOnTouchプラグイン設定画面に表示されているリンクボタンに表示するラベル名を取得する
        /// </summary>
        /// <param name="id">GUID</param>
        /// <param name="Text">プラグインリンクボタン文字列</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int LinkLabel(Guid id, ref string Text)
        {
            // Text is returned as the caller passed it.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            AccessEnv.SPWriteLog.Instance.Info("End");
            return result;
        }
        /// <summary>
        /// プラグイン設定画面に表示されているリンクボタンをクリックした際の動作を実行する
        /// </summary>
        /// <param name="id">GUID</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int ClickedLinkButton(Guid id)
        {
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            AccessEnv.SPWriteLog.Instance.Info("End");
            return result;
        }
        #endregion
    }
}

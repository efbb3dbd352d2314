/*
 * Exposes the SharePoint plug-in to a COM host through ICOTPlugin. The host calls Connect before
 * use and Disconnect afterwards. In between, ID management, the settings wizard and uploads are
 * each sent to ControlCommandProcess.Execute as a CommandType with a RequestParam, and GUIDs or
 * error codes are read back from the static ControlCommandProcess.ResultParam. Two static counters
 * shared by all instances track live objects and open connections. The first Connect loads
 * settings, logging and localization, and the last Disconnect, or the finalizer of the last
 * instance while connections remain, saves the settings. The methods shown return 0, and failures
 * leave as plug-in exceptions.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;

using TORVIDEX.SharePointPlugin.SPPlugin;
using TORVIDEX.SharePointPlugin.SPPlugin.Command;
using TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;

using PluginEnv = TORVIDEX.SharePointPlugin.SPPlugin.SPPluginDefine;
using AccessEnv = TORVIDEX.SharePointPlugin.SPAccessLib;
using AppSettings = TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using Exception = TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using LocEnv = TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    /// <summary>
    /// プラグインのメインクラス
    /// </summary>
    [ProgId("SPPlugin.COT_SPPlugin")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C0EC849B-E59B-4F92-ACA8-47B8B8EE286A")]
    [ComVisible(true)]
    public class COT_SPPlugin : ICOTPlugin
    {
        #region メンバー

        /// <summary>
        /// 参照している数
        /// </summary>
        private static int _reference_count = 0;

        /// <summary>
        /// 接続している数
        /// </summary>
        private static int _connected_count = 0;

        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public COT_SPPlugin()
        {
            // ログ出力の有効化
            LogEnable();
            // Logging is enabled first so the constructor's Start and End entries reach the log
            // file. Interlocked keeps the reference count correct when instances are created on
            // several threads. Each COT_SPPluginV2 also passes through here, because it creates
            // one COT_SPPlugin.
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            Interlocked.Increment(ref COT_SPPlugin._reference_count);
            AccessEnv.SPWriteLog.Instance.Trace("ReferenceCount + 1:" + COT_SPPlugin._reference_count);
            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Runs when the garbage collector finalizes an instance and undoes the constructor's
        /// increment. Besides Disconnect, it saves the settings when a host releases every instance
        /// without balancing its Connect calls.
        /// </summary>
        ~COT_SPPlugin()
        {
            AccessEnv.SPWriteLog.Instance.Debug("Start");
            Interlocked.Decrement(ref COT_SPPlugin._reference_count);
            AccessEnv.SPWriteLog.Instance.Trace("ReferenceCount - 1:" + COT_SPPlugin._reference_count);
            AccessEnv.SPWriteLog.Instance.Trace("ConnectedCount:" + COT_SPPlugin._connected_count);

            // Example: two Connects and no Disconnect, then the last live instance is finalized.
            // The reference count goes 1→0 while the connected count is 2, so the connected count
            // is reset to 0 and SaveAppSetting runs once. After balanced Connect and Disconnect
            // calls the connected count is already 0, and nothing is saved here.
            if ((0 == COT_SPPlugin._reference_count) && (0 < COT_SPPlugin._connected_count))
            {
                AccessEnv.SPWriteLog.Instance.Trace("ConnectedCount Format & Save ApplicationSettings");
                COT_SPPlugin._connected_count = 0;
                ApplicationSetting.ControlApplicationSetting.SaveAppSetting();
            }

            AccessEnv.SPWriteLog.Instance.Debug("End");
        }

        #endregion

        #region プラグイン関連メソッド
        /// <summary>
        /// ログ出力の有効化
        /// </summary>
        private static void LogEnable()
        {
            // The folder of the settings file is also the log folder, so it is created when
            // missing before the log is enabled. With folder D and file name N, the log is written
            // to D\N.log.
            if (!Directory.Exists(AppSettings.ControlApplicationSetting.FolderPath))
            {
                Directory.CreateDirectory(AppSettings.ControlApplicationSetting.FolderPath);
            }

            string log_name = AppSettings.ControlApplicationSetting.FileName + ".log";
            string log_fullpath = AppSettings.ControlApplicationSetting.FolderPath + "\\" + log_name;
            AccessEnv.SPWriteLog.Instance.EnableWriteLog(log_fullpath);
        }
        #endregion

        #region 内部メソッド

        /// <summary>
        /// ローカライズコンポーネントの設定
        /// </summary>
        private void LocInitializeSetting()
        {
            // The locale comes from the current thread culture, mapped through GetStandardLCID. It
            // is set on the shared Localizer before the .loc file from the install directory is
            // added as a lookup source for Loc.
            AccessEnv.SPWriteLog.Instance.Info("Start");
            // ローカライズファイルのパス設定
            CultureInfo current = Thread.CurrentThread.CurrentCulture;
            int lang_id = LocEnv.Localizer.GetStandardLCID(current.LCID);
            AccessEnv.SPWriteLog.Instance.Trace("LCID:" + lang_id);
            LocEnv.Localizer.Instance.SetLocaleID(lang_id);

            // InstallDir is joined by plain concatenation, so it has to end with a path separator
            // for this path and the Icon path to resolve.
            string loc_path = PluginEnv.InstallDir + "SharePointPlugin.loc";
            AccessEnv.SPWriteLog.Instance.Trace("LocFilePath:" + loc_path);
            LocEnv.Localizer.Instance.AddLocalizeSrc(loc_path);
            AccessEnv.SPWriteLog.Instance.Info("End");
        }

        /// <summary>
        /// GIIDがないことによるエラーであるかチェックする
        /// </summary>
        private void CheckGuidNotFoundErrorCode(ResultParam resultParam)
        {
            // A null result is ignored, as is any other error code, and the caller then throws its
            // own operation-specific exception. Only SPCTRL_ERROR_GUID_NOTFOUND becomes
            // COT_GuidNotFoundException, which takes the place of that caller exception.
            if (null != resultParam)
            {
                int error_code = resultParam.ErrorCode;
                AccessEnv.SPWriteLog.Instance.Trace("error_code:" + error_code);

                if (Exception.SPControlException.SPCTRL_ERROR_GUID_NOTFOUND == error_code)
                {
                    // GIIDが無い場合は、終了させる
                    throw new Exception.COT_GuidNotFoundException();
                }
            }
        }

        #endregion

        #region プラグイン関連メソッド実装 パブリック

        #region プロパティ

        /// <summary>
        /// プラグインの名称を取得します。
        /// </summary>
        /// <remarks>アプリケーションの設定ダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Name
        {
            get
            {
                // The English text is the key passed to Loc, so the name shown follows the locale
                // and .loc source set up during the first Connect.
                return LocEnv.Localizer.Instance.Loc("CaptureOnTouch plug-in for Microsoft SharePoint");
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
                return LocEnv.Localizer.Instance.Loc("Save in Microsoft SharePoint");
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
                return LocEnv.Localizer.Instance.Loc("Function to link Microsoft SharePoint and CaptureOnTouch.");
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
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                Version version = asm.GetName().Version;
                return version.ToString();
            }
        }

        /// <summary>
        /// プラグインのアイコンを取得します。
        /// </summary>
        /// <remarks>プラグインプロパティダイアログで使用されるため、制御文字（CR・LF・TAB）は含まないこと</remarks>
        public string Icon
        {
            // Points at a fixed icon file in the install directory; whether that file exists is
            // not checked here.
            get
            {
                // インストールディレクトリ配下決め打ち
                return PluginEnv.InstallDir + "sctsp.ico";
            }
        }

        /// <summary>
        /// プラグインに設定ボタンがあるか
        /// </summary>
        public bool ShowSettingButton
        {
            // True, and ShowSetting is the action behind that button.
            get
            {
                // bool 有の場合、必ずtrue
                return true;
            }
        }

        /// <summary>
        /// プラグインに共通設定ボタンがあるか
        /// </summary>
        public bool ShowCommonSettingButton
        {
            // False, matching ShowCommonSetting, which only logs and returns 0.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// プラグインが利用可能かを取得します。
        /// </summary>
        public bool IsExecutable
        {
            get
            {
                bool result = false;
                AccessEnv.SPWriteLog.Instance.Info("Start");

                // A Win32Exception is logged and rethrown as COT_Win32Exception. Any other
                // exception is logged and swallowed, so the property answers false instead of
                // throwing.
                try
                {
                    result = ControlCommandProcess.Execute(CommandType.IsExecutable, new RequestParam());
                }
                catch (Win32Exception win32e)
                {
                    result = false;
                    AccessEnv.SPWriteLog.Instance.Error(win32e);
                    throw (new Exception.COT_Win32Exception());
                }
                catch (System.Exception e)
                {
                    result = false;
                    AccessEnv.SPWriteLog.Instance.Error(e);
                }
                finally
                {
                    // Runs on both the normal path and the rethrow path, so the log records false
                    // whenever the command did not return true.
                    AccessEnv.SPWriteLog.Instance.Trace(true == result ? "return true" : "return false");
                    AccessEnv.SPWriteLog.Instance.Info("End");
                }

                return result;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// CaptureOnTouchとの接続を確立する際にキャプチャ本体から呼び出されます。
        /// </summary>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int Connect()
        {
            // Example: the first Connect moves the count 0→1 and runs the three setup steps; a
            // second Connect moves it 1→2 and skips them. LogEnable runs again after
            // LoadAppSettings so the log follows the FolderPath and FileName just loaded, and the
            // Localizer receives its locale and source here.
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // 接続している数のインクリメント
                COT_SPPlugin._connected_count++;
                AccessEnv.SPWriteLog.Instance.Trace("ConnectedCount + 1:" + COT_SPPlugin._connected_count);

                if (1 == COT_SPPlugin._connected_count)
                {
                    // 設定ファイルの読み込み
                    AppSettings.ControlApplicationSetting.LoadAppSettings();
                    // ログ出力の有効化
                    LogEnable();
                    // 言語設定の登録
                    LocInitializeSetting();
                }
            }
            catch (System.Exception e)
            {
                AccessEnv.SPWriteLog.Instance.Error(e);
                // Any failure becomes COT_ConnectException. The connected count is taken back, so
                // the next Connect loads settings, logging and localization again.
                COT_SPPlugin._connected_count--;
                throw (new Exception.COT_ConnectException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// CaptureOnTouchとの接続を切断する際にキャプチャ本体から呼び出されます
        /// </summary>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int Disconnect()
        {
            int result = 0;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // A Disconnect with no open connection does nothing and returns 0, so the count
                // does not drop below zero. The settings are saved only on the 1→0 step. Example:
                // after two Connects, the Disconnects move the count 2→1 with no save, then 1→0
                // with SaveAppSetting.
                if (0 < COT_SPPlugin._connected_count)
                {
                    COT_SPPlugin._connected_count--;
                    AccessEnv.SPWriteLog.Instance.Debug("ConnectedCount - 1:" + COT_SPPlugin._connected_count);
                    if (0 == COT_SPPlugin._connected_count)
                    {
                        AccessEnv.SPWriteLog.Instance.Trace("ConnectedCount == 0 & Save ApplicationSettings");
                        // 設定ファイルの保存
                        AppSettings.ControlApplicationSetting.SaveAppSetting();
                    }
                }
            }
            catch (System.Exception e)
            {
                AccessEnv.SPWriteLog.Instance.Error(e);
                throw (new Exception.COT_DisconnectException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Info("End");
            }
            return result;
        }

        /// <summary>
        /// 言語IDを設定します。プラグイン本体からプラグインの利用が開始される時に１度だけ呼ばれます。
        /// </summary>
        /// <param name="LanguageID">キャプチャ本体で設定されている言語IDを指定されます</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int SetLanguageID(ushort LanguageID)
        { 
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // The host's language ID travels in a RequestParam to the SetLanguageID command.
                // The exception thrown on a false result is itself caught by the general catch
                // below, logged and replaced by a fresh COT_SetLanguageIDException. A
                // Win32Exception becomes COT_Win32Exception instead.
                rtn = ControlCommandProcess.Execute(CommandType.SetLanguageID, new RequestParam(LanguageID));

                if (false == rtn)
                {
                    throw (new Exception.COT_SetLanguageIDException());
                }
            }
            catch (Win32Exception win32e)
            {
                AccessEnv.SPWriteLog.Instance.Error(win32e);
                throw (new Exception.COT_Win32Exception());
            }
            catch (System.Exception e)
            {
                AccessEnv.SPWriteLog.Instance.Error(e);
                // 上記以外の場合は、共通例外でラップして外部にスローする
                throw (new Exception.COT_SetLanguageIDException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }
            return result;
        }

        /// <summary>
        ///  画像ファイルを識別する新しいGUIDを作成する
        /// </summary>
        /// <param name="newid">作成されたGUID</param>
        /// <returns>0:作成成功 1以上:エラー</returns>
        public int CreateID(ref Guid newid)
        {
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // CreateGuid takes no request. The new GUID is read afterwards from the static
                // ControlCommandProcess.ResultParam, so the read has to follow this call with no
                // other command in between. If ResultParam is null, newid keeps the caller's value
                // and 0 is still returned. Only Win32Exception is translated here, and other
                // exceptions leave as thrown.
                rtn = ControlCommandProcess.Execute(CommandType.CreateGuid, null);

                if (false == rtn)
                {
                    throw (new Exception.COT_CreateGIIDException());
                }

                if (null != ControlCommandProcess.ResultParam)
                {
                    newid = ControlCommandProcess.ResultParam.GUID;
                    AccessEnv.SPWriteLog.Instance.Trace("create guid:" + newid);
                }
            }
            catch (Win32Exception)
            {
                throw (new Exception.COT_Win32Exception());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// 画像ファイルを識別するGUIDを削除する
        /// </summary>
        /// <param name="id">画像ファイルを識別するGUID</param>
        /// <returns>0:削除成功 1以上:エラー</returns>
        public int DeleteID(Guid id)
        {
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // On failure the error code is checked first, so a missing GUID surfaces as
                // COT_GuidNotFoundException and any other failure as COT_DeleteGUIDException.
                rtn = ControlCommandProcess.Execute(CommandType.DeleteGuid, new RequestParam(id));

                if (false == rtn)
                {
                    this.CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw (new Exception.COT_DeleteGUIDException());
                }
            }
            catch (Win32Exception)
            {
                throw (new Exception.COT_Win32Exception());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// 渡された画像ファイルを識別するGUID全ての情報をコピーし、新しいGUIDに紐付ける
        /// </summary>
        /// <param name="srcid">コピー済みのGUID</param>
        /// <param name="dstid">新しいGUID</param>
        /// <returns>0:コピー成功 1以上:エラー</returns>
        public int CopyID(Guid srcid, ref Guid dstid)
        {
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            try
            {
                // Only srcid goes into the request. dstid is filled from ResultParam.GUID with the
                // GUID that CopyGuid produced, and it keeps its incoming value if ResultParam is
                // null.
                rtn = ControlCommandProcess.Execute(CommandType.CopyGuid, new RequestParam(srcid));

                if (false == rtn)
                {
                    this.CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw (new Exception.COT_CopyGUIDException());
                }

                if (null != ControlCommandProcess.ResultParam)
                {
                    dstid = ControlCommandProcess.ResultParam.GUID;
                    AccessEnv.SPWriteLog.Instance.Trace("copy dstguid:" + dstid);
                }
            }
            catch (Win32Exception)
            {
                throw (new Exception.COT_Win32Exception());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// 指定windowから設定画面を表示する
        /// </summary>
        /// <param name="id">画像ファイルを識別するGUID</param>
        /// <param name="hWindow">表示画面の親となるwindowハンドル</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int ShowSetting(Guid id, IntPtr hWindow)
        {
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            // The settings wizard is started at its Login step with hWindow as the owner window. A
            // false result is mapped the same way as in DeleteID, with COT_ShowSettingException
            // for failures other than a missing GUID.
            try
            {
                // 設定画面主処理
                rtn = ControlCommandProcess.Execute(
                    CommandType.StartSetting,
                    new RequestParam(id, WizardType.Login, hWindow)
                );

                if (false == rtn)
                {
                    this.CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw (new Exception.COT_ShowSettingException());
                }
            }
            catch (Win32Exception)
            {
                throw (new Exception.COT_Win32Exception());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }

        /// <summary>
        /// 共通設定
        /// </summary>
        /// <param name="hWindow">表示画面の親となるwindowハンドル</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int ShowCommonSetting(IntPtr hWindow)
        {
            // Does nothing beyond logging and returning 0.
            AccessEnv.SPWriteLog.Instance.Info("Start");

            int result = 0;

            AccessEnv.SPWriteLog.Instance.Info("End");
            return result;
        }

        /// <summary>
        /// 引数で渡した拡張子にプラグインが対応しているかを取得する
        /// </summary>
        /// <param name="extention">設定画面で選択した拡張子</param>
        /// <param name="bEnable">機能が有効か</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int IsSupportedFileType(string extention, ref bool bEnable)
        {
            AccessEnv.SPWriteLog.Instance.Info("Start");

            int result = 0;
            // Any extension, null or empty included, is reported as supported, because the
            // argument is not read.
            bEnable = true;

            AccessEnv.SPWriteLog.Instance.Info("End");
            return result;
        }

        /// <summary>
        /// プラグイン実行
        /// </summary>
        /// <param name="id">機能を識別するGUID</param>
        /// <param name="uploadFileListPath">アップロードリストファイルパス</param>
        /// <param name="isFileDelete">メインアプリケーションによるファイル削除を行わない</param>
        /// <param name="hWindow">表示画面の親となるwindowハンドル</param>
        /// <returns>0:正常終了 1以上:異常終了</returns>
        public int Execute(Guid id, string uploadFileListPath, bool isFileDelete, IntPtr hWindow)
        {
            int result = 0;
            bool rtn = false;
            AccessEnv.SPWriteLog.Instance.Info("Start");

            // The upload list path, the delete flag and the owner window go, together with id,
            // into one RequestParam for the UploadFile command.
            try
            {
                // Any non-Win32 exception raised in this block is logged and rethrown as
                // COT_ExecuteException, except the GUID-not-found exception raised by
                // CheckGuidNotFoundErrorCode, which reaches the host as it is.
                rtn = ControlCommandProcess.Execute(
                    CommandType.UploadFile,
                    new RequestParam(id, uploadFileListPath, isFileDelete, hWindow)
                );

                if (false == rtn)
                {
                    this.CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw (new Exception.COT_ExecuteException());
                }
            }
            catch (Win32Exception)
            {
                throw (new Exception.COT_Win32Exception());
            }
            catch (Exception.COT_GuidNotFoundException)
            {
                // "throw;" passes the original exception and its stack trace on. This catch has to
                // stay above the System.Exception catch, which would otherwise rewrap it as
                // COT_ExecuteException.
                throw;
            }
            catch (System.Exception e)
            {
                AccessEnv.SPWriteLog.Instance.Error(e);
                // 上記以外の場合は、共通例外でラップして外部にスローする
                throw (new Exception.COT_ExecuteException());
            }
            finally
            {
                AccessEnv.SPWriteLog.Instance.Trace(true == rtn ? "return true" : "return false");
                AccessEnv.SPWriteLog.Instance.Info("End");
            }

            return result;
        }
        #endregion
        #endregion
    }
}

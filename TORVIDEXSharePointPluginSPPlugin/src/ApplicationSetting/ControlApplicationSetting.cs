/*
 * Keeps one per-user, per-install settings object in a static field, and loads it from and saves
 * it to an XML file under the machine-wide common application data folder. The static singleton
 * field makes the private constructor run when the class is first used, which sets the folder, the
 * hashed file name and the full path before LoadAppSettings needs them. LoadAppSettings must be
 * called before any other accessor; until then each accessor throws the not-yet-loaded error.
 * Upload settings are found by GUID and handed out as XML-serialized deep copies with the stored
 * password decrypted. They are written back as copies with the password encrypted again, and every
 * change stays in memory until SaveAppSetting writes the file.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting
{
    /// <summary>
    /// アプリケーション設定を操作するクラス
    /// </summary>
    internal class ControlApplicationSetting
    {
        #region Singleton
        /// <summary> ControlApplicationSetting クラスインスタンス</summary>
        private static ControlApplicationSetting ctrlAppSetting = new ControlApplicationSetting();
        #endregion

        #region property
        /// <summary> アプリケーション設定 クラスインスタンス</summary>
        private static ApplicationSetting AppSetting { get; set; }

        /// <summary> 設定ファイル保存先フォルダ</summary>
        public static string FolderPath { get; private set; }

        /// <summary> 設定ファイルフルパス</summary>
        public static string FileFullPath { get; private set; }

        /// <summary> 設定ファイル名</summary>
        public static string FileName { get; private set; }

        /// <summary> 設定ファイル名(拡張子付き)</summary>
        public static string FileNameWithExtension
        {
            get
            {
                // Gives the last segment of FileFullPath, which is the 64-character hash followed
                // by ".config".
                return Path.GetFileName(FileFullPath);
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ControlApplicationSetting()
        {

            // Runs exactly once, when the static ctrlAppSetting initializer creates the single
            // instance during type initialization, so the path properties are set before any
            // static method of the class reads them.
            SPWriteLog.Instance.Debug("Start");

            // データフォルダの作成 
            string strDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // 呼び出し元の親フォルダの名前を取得
            String strAppName = Process.GetCurrentProcess().ProcessName;
            // Only the name of the folder that holds the executable is used: an executable at
            // C:\Apps\Tool\run.exe gives "Tool" here and "run" as the process name. Hashing
            // domain, user, this folder name and the process name gives each user and each install
            // location its own file name of 64 lowercase hex characters.
            String strParent = Path.GetFileName(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath));

            // 設定ファイル名を『ドメイン_ユーザ名_親フォルダ名_プロセス名』のハッシュ値とする
            FileName = StringCrypto.GetHashCodeSHA256(
                Environment.UserDomainName
                + "_" + Environment.UserName
                + "_" + strParent
                + "_" + strAppName
            );

            // The directory is not created here; LoadAppSettings and SaveAppSetting create it when
            // it is missing.
            FolderPath = strDataFolder + "\\Example Vendor\\SharePointPlugin";

            // The full path is the folder, a backslash, the 64-character hash and the .config
            // extension.
            FileFullPath = FolderPath + "\\" + FileName + ".config";

            SPWriteLog.Instance.Debug("End");
        }
        #endregion

        #region public method

        /// <summary>
        /// オブジェクトのディープコピー(XMLセリアライズ)
        /// </summary>
        /// <param name="srcObject">コピー元オブジェクト</param>
        /// <param name="type">コピー元オブジェクトの型</param>
        /// <returns>コピー後のオブジェクト</returns>
        private static object DeepCopyByXmlSerializer(object srcObject, Type type)
        {
            // Copies by writing srcObject as XML into memory and reading it back, so the result
            // shares no references with the source. Only what XmlSerializer handles (public
            // read/write members of a type with a public parameterless constructor) is carried
            // over.
            SPWriteLog.Instance.Debug("Start");

            object retObject;

            // 型情報を渡してセリアライザを作成
            XmlSerializer xml = new XmlSerializer(type);
            MemoryStream memoryStream = new MemoryStream();
            // Serialize leaves the stream position at the end, so the position is set back to 0
            // first; otherwise Deserialize would find no XML to read.
            try
            {
                // MemoryStreamに書きこむ
                xml.Serialize(memoryStream, srcObject);
                //シリアライズ操作で使用されるファイル内の位置に設定
                memoryStream.Position = 0;

                // MemoryStreamから読み込む
                retObject = xml.Deserialize(memoryStream);
            }
            finally
            {
                // Closed in finally so the stream is released even when serializing or
                // deserializing throws; the exception still reaches the caller.
                memoryStream.Close();
            }

            SPWriteLog.Instance.Debug("End");

            return retObject;
        }

        #region ApplicationSetting

        /// <summary>
        /// アプリケーション設定 読込
        /// </summary>
        public static void LoadAppSettings()
        {
            // Sets AppSetting, which every other accessor checks for null. A missing file yields a
            // fresh default ApplicationSetting that is written to disk at once. A file that
            // XmlSerializer cannot parse is logged and likewise replaced with defaults.
            SPWriteLog.Instance.Info("Start");

            // アプリケーション設定フォルダが存在しなければ作成する。
            if (Directory.Exists(FolderPath) == false)
            {
                Directory.CreateDirectory(FolderPath);

                SPWriteLog.Instance.Trace("CreateDirectory:" + FolderPath);
            }

            // アプリケーション設定ファイルが存在しなければ作成する。
            if (File.Exists(FileFullPath) == false)
            {
                // Saved immediately so the file already exists on the next start.
                AppSetting = new ApplicationSetting();
                SaveAppSetting();

                SPWriteLog.Instance.Trace("File.Exists:false");
            }
            else
            {
                // Only InvalidOperationException, which XmlSerializer raises for malformed or
                // unexpected XML, triggers the rebuild below; other exceptions from opening or
                // reading the file pass to the caller.
                try
                {
                    // アプリケーション設定ファイルから読込
                    Type type = typeof(ApplicationSetting);
                    XmlSerializer xml = new XmlSerializer(type);

                    FileStream fs = new FileStream(FileFullPath, FileMode.Open);

                    try
                    {
                        AppSetting = (ApplicationSetting)xml.Deserialize(fs);
                    }
                    finally
                    {
                        // Closed in finally so the file handle is released before SaveAppSetting
                        // in the catch block reopens the same path with FileMode.Create.
                        fs.Close();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    //ファイルが壊れている場合は再作成
                    SPWriteLog.Instance.Error(ex);
                    AppSetting = new ApplicationSetting();
                    SaveAppSetting();
                }

                // Hands the log-write and log-rotate settings to the logger. This happens only on
                // the branch where the file already existed, including after a rebuild from
                // defaults.
                SPWriteLog.Instance.SetLogSetting(AppSetting.LogWriteSetting, AppSetting.LogLoteteSetting);

                SPWriteLog.Instance.Trace("File.Exists:true");
            }

            SPWriteLog.Instance.Info("End");
        }

        /// <summary>
        /// アプリケーション設定 保存
        /// </summary>
        public static void SaveAppSetting()
        {
            // Writes the whole in-memory AppSetting to FileFullPath. FileMode.Create replaces any
            // existing file, so each save overwrites it rather than merging. Passwords are held
            // encrypted in AppSetting, so they reach disk encrypted.
            SPWriteLog.Instance.Debug("Start");

            // アプリケーション設定フォルダが存在しなければ作成する。
            if (Directory.Exists(FolderPath) == false)
            {
                // Created here as well, so a save still works if the folder was removed after
                // loading.
                Directory.CreateDirectory(FolderPath);

                SPWriteLog.Instance.Trace("CreateDirectory:" + FolderPath);
            }

            Type type = typeof(ApplicationSetting);
            XmlSerializer xml = new XmlSerializer(type);
            FileStream fs = new FileStream(FileFullPath, FileMode.Create);
            xml.Serialize(fs, AppSetting);
            fs.Close();

            SPWriteLog.Instance.Debug("End");
        }

        #endregion

        #region FileUploadSetting

        /// <summary>
        /// ファイルアップロード設定取得
        /// </summary>
        /// <param name="guid">ファイルアップロード設定GUID</param>
        /// <returns>ファイルアップロード設定</returns>
        public static FileUploadSetting GetFileUploadSetting(Guid guid)
        {
            SPWriteLog.Instance.Info("Start");

            SPWriteLog.Instance.Trace("guid:" + guid.ToString());

            // Throws the not-yet-loaded error before LoadAppSettings has run, and the
            // GUID-not-found error below for an unknown GUID.
            if (AppSetting == null)
            {
                int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            FileUploadSetting fileUploadSetting = AppSetting.FindFileUploadSettng(guid);
            if (fileUploadSetting == null)
            {
                SPWriteLog.Instance.Error(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND));
                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND), SPControlException.SPCTRL_ERROR_GUID_NOTFOUND);
            }

            // The caller gets a deep copy, so changing it leaves AppSetting untouched until it is
            // passed to SetFileUploadSetting. Decrypting only the copy keeps the stored password
            // encrypted; a password that is empty or fails to decrypt comes back as an empty
            // string.
            FileUploadSetting copy_FileUploadSetting = (FileUploadSetting)ControlApplicationSetting.DeepCopyByXmlSerializer(fileUploadSetting, typeof(FileUploadSetting));

            //暗号化したパスワードを復号化
            copy_FileUploadSetting.AccountInfo.Password = StringCrypto.DecryptString(copy_FileUploadSetting.AccountInfo.Password);

            SPWriteLog.Instance.Info("End");

            return copy_FileUploadSetting;
        }

        /// <summary>
        /// ファイルアップロード設定更新
        /// </summary>
        /// <param name="fileUploadSetting">ファイルアップロード設定</param>
        public static void SetFileUploadSetting(FileUploadSetting fileUploadSetting)
        {
            SPWriteLog.Instance.Info("Start");

            if (AppSetting == null)
            {
                int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            // Only an existing entry can be replaced: an unknown GUID raises the not-found error,
            // so a new entry must first come from CreateFileUploadSetting.
            FileUploadSetting findFileUploadSetting = AppSetting.FindFileUploadSettng(fileUploadSetting.GUID);
            if (findFileUploadSetting == null)
            {
                SPWriteLog.Instance.Error(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND));
                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND), SPControlException.SPCTRL_ERROR_GUID_NOTFOUND);
            }

            // Copying first means encrypting the password does not change the caller's object,
            // which keeps its plaintext password. The update lives only in memory until
            // SaveAppSetting runs.
            FileUploadSetting setFileUploadSetting = (FileUploadSetting)ControlApplicationSetting.DeepCopyByXmlSerializer(fileUploadSetting, typeof(FileUploadSetting));

            //パスワードを暗号化する。
            setFileUploadSetting.AccountInfo.Password = StringCrypto.EncryptString(setFileUploadSetting.AccountInfo.Password);

            //設定更新
            AppSetting.UpdateFileUploadSetting(setFileUploadSetting);

            SPWriteLog.Instance.Info("End");
        }

        /// <summary>
        /// ファイルアップロード設定作成 
        /// </summary>
        /// <returns>ファイルアップロード設定GUID</returns>
        public static Guid CreateFileUploadSetting()
        {
            SPWriteLog.Instance.Info("Start");

            Guid guid = System.Guid.NewGuid();

            // Every SPControlException, including the not-loaded and already-exists cases thrown
            // inside this try, is logged and rethrown. Any other exception is logged and wrapped
            // with the GUID-create-failed code. The finally logs End on every path.
            try
            {

                if (AppSetting == null)
                {
                    int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                    throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
                }

                // Nothing is written to disk here. The lookup makes a GUID that is already present
                // raise the already-exists error instead of adding a duplicate.
                FileUploadSetting fileUploadSetting = AppSetting.FindFileUploadSettng(guid);
                if (fileUploadSetting == null)
                {
                    FileUploadSetting newFileUploadSetting = new FileUploadSetting();
                    // The constructor leaves GUID empty, so it must be set before the entry is
                    // added; otherwise a lookup by the returned GUID would not find it.
                    newFileUploadSetting.GUID = guid;

                    AppSetting.FileUploadSettngList.Add(newFileUploadSetting);
                    SPWriteLog.Instance.Trace("guid:" + guid.ToString());
                }
                else
                {
                    SPWriteLog.Instance.Error(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_ALREADY_GUIDEXIST));
                    throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_ALREADY_GUIDEXIST), SPControlException.SPCTRL_ERROR_ALREADY_GUIDEXIST);
                }
            }
            catch (SPControlException ex)
            {
                SPWriteLog.Instance.Error(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                SPWriteLog.Instance.Error(ex);
                throw new SPControlException(ex.Message, SPControlException.SPCTRL_ERROR_GUIDCREATE_FAILED);
            }
            finally
            {
                SPWriteLog.Instance.Info("End");
            }

            return guid;
        }

        /// <summary>
        /// ファイルアップロード設定削除
        /// </summary>
        /// <param name="guid">ファイルアップロード設定GUID</param>
        public static void DeleteFileUploadSetting(Guid guid)
        {
            SPWriteLog.Instance.Info("Start");

            // Uses the same error pattern as CreateFileUploadSetting, with the GUID-delete-failed
            // code for unexpected exceptions.
            try
            {
                if (AppSetting == null)
                {
                    int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                    throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
                }

                FileUploadSetting fileUploadSetting = AppSetting.FindFileUploadSettng(guid);
                if (fileUploadSetting != null)
                {
                    // Removes the exact instance that the lookup returned, from the in-memory list
                    // only; the file keeps the entry until SaveAppSetting.
                    AppSetting.FileUploadSettngList.Remove(fileUploadSetting);

                    SPWriteLog.Instance.Trace("guid:" + guid);
                }
                else
                {
                    SPWriteLog.Instance.Error(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND));
                    throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND), SPControlException.SPCTRL_ERROR_GUID_NOTFOUND);
                }
            }
            catch (SPControlException ex)
            {
                SPWriteLog.Instance.Error(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                SPWriteLog.Instance.Error(ex);
                throw new SPControlException(ex.Message, SPControlException.SPCTRL_ERROR_GUIDDELETE_FAILED);
            }
            finally
            {
                SPWriteLog.Instance.Info("End");
            }

        }

        /// <summary>
        /// ファイルアップロード設定コピー
        /// </summary>
        /// <param name="copySrcGuid">コピー元ファイルアップロード設定GUID</param>
        /// <returns>コピー先ファイルアップロード設定GUID</returns>
        public static Guid CopyFileUploadSetting(Guid copySrcGuid)
        {
            SPWriteLog.Instance.Info("Start");

            if (AppSetting == null)
            {
                int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            // The source is checked before CreateFileUploadSetting, so a missing source does not
            // leave an empty new entry behind.
            FileUploadSetting fileUploadSetting = AppSetting.FindFileUploadSettng(copySrcGuid);
            if (fileUploadSetting == null)
            {
                SPWriteLog.Instance.Error(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND));
                throw new SPControlException(SPControlException.ToErrorMessage(SPControlException.SPCTRL_ERROR_GUID_NOTFOUND), SPControlException.SPCTRL_ERROR_GUID_NOTFOUND);
            }

            // The destination entry is created first because SetFileUploadSetting only updates
            // GUIDs that already exist.
            Guid copyDestGuid = CreateFileUploadSetting();

            // GetFileUploadSetting returns a copy with the password decrypted, and
            // SetFileUploadSetting encrypts it once again for the copy.
            FileUploadSetting fileUploadSettingDest = GetFileUploadSetting(copySrcGuid);

            // Changing the GUID on the fetched copy makes SetFileUploadSetting overwrite the new
            // entry with the source's values and leave the source unchanged.
            fileUploadSettingDest.GUID = copyDestGuid;
            SetFileUploadSetting(fileUploadSettingDest);


            SPWriteLog.Instance.Trace("copySrcGuid:" + copySrcGuid);
            SPWriteLog.Instance.Trace("copyDestGuid:" + copyDestGuid);

            SPWriteLog.Instance.Info("End");

            return copyDestGuid;
        }

        /// <summary>
        /// アカウント情報獲得
        /// </summary>
        /// <param name="guid">ファイルアップロード設定GUID</param>
        /// <returns>アカウント情報</returns>
        public static LoginAccountInformation GetAccountInfoSetting(Guid guid)
        {
            SPWriteLog.Instance.Info("Start");
            SPWriteLog.Instance.Trace("guid:" + guid);

            // Taken from the deep copy that GetFileUploadSetting returns, so the password is
            // already decrypted and changing the result does not touch stored settings.
            LoginAccountInformation accountInfo = GetFileUploadSetting(guid).AccountInfo;


            SPWriteLog.Instance.Trace("ret:" + (accountInfo != null ? accountInfo.ToString() : "null"));

            SPWriteLog.Instance.Info("End");

            return accountInfo;
        }

        /// <summary>
        /// アカウント情報設定
        /// </summary>
        /// <param name="guid">ファイルアップロード設定GUID</param>
        /// <param name="accountInfo">アカウント情報</param>
        public static void SetAccountInfoSetting(Guid guid, LoginAccountInformation accountInfo)
        {
            SPWriteLog.Instance.Info("Start");
            SPWriteLog.Instance.Trace("guid:" + guid.ToString());
            SPWriteLog.Instance.Trace("accountInfo:" + (accountInfo != null ? accountInfo.ToString() : "null"));

            // Fetches a decrypted copy, swaps in accountInfo and writes it back, so every other
            // field of the setting is kept. Because SetFileUploadSetting encrypts the password,
            // accountInfo should carry it in plaintext.
            FileUploadSetting fileUploadSetting = ControlApplicationSetting.GetFileUploadSetting(guid);

            fileUploadSetting.AccountInfo = accountInfo;

            ControlApplicationSetting.SetFileUploadSetting(fileUploadSetting);

            SPWriteLog.Instance.Info("End");
        }

        /// <summary>
        /// アップロード先の格納フォルダパスを取得する。
        /// </summary>
        /// <param name="guid">ファイルアップロード設定GUID</param>
        /// <returns>フォルダパス</returns>
        public static string GetFileUploadFolderFullPath(Guid guid)
        {
            SPWriteLog.Instance.Info("Start");

            SPWriteLog.Instance.Trace("guid:" + guid.ToString());

            TreeNodeInformation treeNodeInformation = GetFileUploadSetting(guid).SelectedFileUploadTreeNodeInfo;

            // A missing tree node yields an empty string; otherwise the node's FullPath is
            // returned as stored.
            string folderFullPath = treeNodeInformation != null ? treeNodeInformation.FullPath : string.Empty;

            SPWriteLog.Instance.Trace("ret:" + (folderFullPath != null ? folderFullPath : "null"));

            SPWriteLog.Instance.Info("End");

            return folderFullPath;
        }
        #endregion

        #region LogWriteSetting

        /// <summary>
        /// ログローテート設定取得
        /// </summary>
        /// <returns>ログローテート設定</returns>
        public static SPStandardLib.LogRotateSetting GetLogLotateSetting()
        {
            SPWriteLog.Instance.Info("Start");

            if (AppSetting == null)
            {
                int errorCode = SPControlException.SPCTRL_ERROR_APPSETTING_NOTYETLOADING;
                throw new SPControlException(SPControlException.ToErrorMessage(errorCode), errorCode);
            }

            // Returns a deep copy so callers cannot change the log-rotate setting held in
            // AppSetting.
            SPStandardLib.LogRotateSetting copy_LogRotateSetting = (SPStandardLib.LogRotateSetting)ControlApplicationSetting.DeepCopyByXmlSerializer(AppSetting.LogLoteteSetting, typeof(SPStandardLib.LogRotateSetting));

            SPWriteLog.Instance.Info("End");

            return copy_LogRotateSetting;
        }

        #endregion

        #endregion
    }
}

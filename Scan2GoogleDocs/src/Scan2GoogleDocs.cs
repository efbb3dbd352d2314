/*
 * Keeps a list of GoogleDocUser records, each identified by a Guid held as a string, and stores
 * that list in one XML user file. Connect runs the start-up settings and then reloads the list
 * from that file. After that, CreateID, CopyID, DeleteID, ShowSetting and Execute look up or
 * change records in memory and call Save, which rewrites the file. Each of these returns 0 on
 * success and -1 on failure. An exception is logged and turned into -1 instead of reaching the
 * host, except when it comes from SendToGoogleDocs.Proc in Execute.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// The plug-in (ICOTPlugin) that Scan2GoogleDocsV2 wraps: one GoogleDocUser per host id, kept
    /// in the user file Scan2GoogleDocsDataPath.
    /// </summary>
    public class Scan2GoogleDocs : ICOTPlugin
    {
        // ユーザ情報データベース
        private GoogleDocUserDataBase _UserDataBase = new GoogleDocUserDataBase();

        /// <summary>
        /// Full path of the user file, under the user's application data beside the registry key's
        /// names. Settable so that a test can point it at a scratch folder.
        /// </summary>
        public static string Scan2GoogleDocsDataPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Selnevel Electronics Inc.", "Scan2GDocs", "Scan2GDocs.xml");

        #region プロパティ（ICOTPluginの実装）
        public string Name
        {
            // Fixed identifier that is never translated, unlike Title and Description, which call
            // Loc on every read and so follow the most recent SetLanguageID.
            get { return "Scan2GoogleDocs"; }
        }

        public string Title
        {
            get { return Localizer.Instance.Loc("Save in Google Docs"); }
        }

        public string Description
        {
            get { return Localizer.Instance.Loc("Sends the scanned files to Google Docs."); }
        }

        public string Version
        {
            // Reports the version of the assembly this class is compiled into.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string Icon
        {
            // The icon is looked up beside the plug-in DLL, not in the working folder.
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Scan2GoogleDocs.ico"); }
        }

        public bool ShowSettingButton
        {
            get { return true; }
        }

        public bool ShowCommonSettingButton
        {
            get { return false; }
        }

        public bool IsExecutable
        {
            get { return true; }
        }
        #endregion

        // ユーザ情報を保存する
        private void Save()
        {
            // CreateDirectory builds any missing folders and does nothing if they already exist,
            // so the first Save on a fresh profile still works.
            Directory.CreateDirectory(Path.GetDirectoryName(Scan2GoogleDocsDataPath));
            _UserDataBase.Save(Scan2GoogleDocsDataPath);
        }

        // IDからユーザ情報を取得（未登録ならnull）
        public GoogleDocUser FindUser(Guid id)
        {
            // Stored ids are written with Guid.ToString(), and string equality is case-sensitive,
            // so a record matches only if its id has that same lowercase, hyphenated form.
            return _UserDataBase.Users.Find(u => u.Id == id.ToString());
        }

        // インポートファイルのユーザ情報を現在のユーザ情報に取り込み保存する
        public void ImportData(string file)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs ImportData {0}", file));
            // Append reads the user file, so a first import needs one (empty) on disk.
            if (!File.Exists(Scan2GoogleDocsDataPath))
            {
                Save();
            }
            _UserDataBase.Append(file, Scan2GoogleDocsDataPath);
        }

        public int Connect()
        {
            int ret = 0;
            try
            {
                // ログ出力設定、言語リソースの読み込み
                Scan2GoogleStartUp.StartUp();

                TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs Connect, data path:{0}", Scan2GoogleDocsDataPath));
                // A new database is built before loading, so a repeated Connect drops any records
                // held only in memory. With no file on disk, the plug-in starts with no users.
                _UserDataBase = new GoogleDocUserDataBase();
                if (File.Exists(Scan2GoogleDocsDataPath))
                {
                    // If Load throws, Connect returns -1 and keeps the new database, which may be
                    // only partly filled.
                    _UserDataBase.Load(Scan2GoogleDocsDataPath);
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            return ret;
        }

        public int Disconnect()
        {
            TorvidexTrace.Instance.TraceLog("Scan2GoogleDocs Disconnect");
            return 0;
        }

        public int SetLanguageID(UInt16 LanguageID)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs SetLanguageID {0}", LanguageID));
            // The host passes a numeric language id, which is mapped to the locale that Localizer
            // uses for later Loc calls.
            Localizer.Instance.Locale = Localizer.GetStandardLCID(LanguageID);
            return 0;
        }

        public int CreateID(ref Guid newid)
        {
            int ret = 0;
            try
            {
                Guid id = Guid.NewGuid();
                GoogleDocUser user = new GoogleDocUser();
                user.Id = id.ToString();
                // The record is added before Save runs. If Save throws, the record stays in memory
                // while newid keeps its incoming value, and that value is what the trace line
                // prints.
                _UserDataBase.Users.Add(user);
                Save();
                newid = id;
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs CreateID {0} end with {1}", newid, ret));
            return ret;
        }

        public int DeleteID(Guid id)
        {
            int ret = 0;
            try
            {
                GoogleDocUser user = FindUser(id);
                if (user == null)
                {
                    // An unknown id is a failure, and the file is left untouched.
                    ret = -1;
                }
                else
                {
                    // Only the single record that FindUser returned is removed.
                    _UserDataBase.Users.Remove(user);
                    Save();
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs DeleteID {0} end with {1}", id, ret));
            return ret;
        }

        public int CopyID(Guid srcid, ref Guid dstid)
        {
            int ret = 0;
            try
            {
                GoogleDocUser src = FindUser(srcid);
                if (src == null)
                {
                    ret = -1;
                }
                else
                {
                    // The copy gets its own new Guid. Only the account, password, target
                    // collection and star flag are carried over from the source.
                    Guid id = Guid.NewGuid();
                    GoogleDocUser user = new GoogleDocUser();
                    user.Id = id.ToString();
                    user.Account = src.Account;
                    user.Password = src.Password;
                    user.SetTarget(src.TargetCollectionId, src.TargetCollectionName);
                    user.AddStar = src.AddStar;
                    _UserDataBase.Users.Add(user);
                    Save();
                    dstid = id;
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs CopyID {0} to {1} end with {2}", srcid, dstid, ret));
            return ret;
        }

        public int ShowSetting(Guid id, IntPtr hWindow)
        {
            int ret = 0;
            try
            {
                GoogleDocUser user = FindUser(id);
                if (user == null)
                {
                    ret = -1;
                }
                else
                {
                    var Form = new UserSettingsForm();
                    // The form is given the stored record itself, not a copy.
                    Form.StartPosition = FormStartPosition.CenterParent;
                    Form.GoogleDocUser = user;
                    // OK writes the entries into user, which is then saved.
                    if (Form.ShowDialog(new WindowWrapper(hWindow)) == DialogResult.OK)
                    {
                        // The file is rewritten only when the dialog ends with OK.
                        Save();
                    }
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs ShowSetting {0} end with {1}", id, ret));
            return ret;
        }

        public int ShowCommonSetting(IntPtr hWindow)
        {
            // hWindow is not passed on, and the result of ShowSetting.Proc is returned as it is.
            return global::Scan2GoogleDocs.ShowSetting.Proc();
        }

        public int IsSupportedFileType(string Extention, ref bool bEnable)
        {
            // Only bEnable reports support; the return value is 0 whether or not the extension is
            // supported.
            bEnable = GDocContentTypeList.Instance.IsSupportedExtension(Extention);
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs IsSupportedFileType {0} : {1}", Extention, bEnable));
            return 0;
        }

        public int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow)
        {
            GoogleDocUser user = FindUser(id);
            if (user == null)
            {
                TorvidexTrace.Instance.ErrorLog(string.Format("Scan2GoogleDocs Execute, unknown id {0}", id));
                // An unknown id ends the run before any upload and without saving.
                return -1;
            }

            // The upload result is kept as the return value unless the Save that follows throws,
            // in which case -1 is returned.
            int ret = SendToGoogleDocs.Proc(user, bfiledelete, filelist, hWindow);
            try
            {
                // The account may have been corrected in the settings form during the run.
                Save();
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.ErrorLog(ex.ToString());
                ret = -1;
            }
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs Execute {0} end with {1}", id, ret));
            return ret;
        }
    }
}

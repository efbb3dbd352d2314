/*
 * Exposes the upload plugin to a host under a fixed ProgId and Guid, forwarding most ICOTPlugin2
 * calls to one private Scan2GoogleDocs instance. Only the settings summary, import, export and
 * link-button members have logic of their own here. Those methods report status as integers: 0 for
 * success, -1 when an exception was caught and logged, and -4 for the link calls. Exceptions
 * inside them are logged and turned into return codes instead of reaching the host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using Microsoft.Win32;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM clients reach this
    /// object only through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Scan2GoogleDocs.Scan2GoogleDocs")]
    [Guid("B4D1D858-97D9-471D-B60E-E37FE3929E8F")]
    public class Scan2GoogleDocsV2 : ICOTPlugin2
    {
        /// <summary>
        /// The wrapped object owns all account and settings state; this class keeps none of its
        /// own.
        /// </summary>
        private Scan2GoogleDocs scan2gdoc = new Scan2GoogleDocs();

        #region プロパティ（ICOTPluginの実装）
        /// <summary>
        /// プラグイン名取得プロパティ
        /// </summary>
        public string Name
        {
            get
            {
                return scan2gdoc.Name;
            }
        }

        public string Title
        {
            get
            {
                return scan2gdoc.Title;
            }
        }

        public string Description
        {
            get
            {
                return scan2gdoc.Description;
            }
        }

        public string Version
        {
            get
            {
                return scan2gdoc.Version;
            }
        }

        public string Icon
        {
            get
            {
                return scan2gdoc.Icon;
            }
        }

        public bool ShowSettingButton
        {
            get
            {
                return scan2gdoc.ShowSettingButton;
            }
        }

        public bool ShowCommonSettingButton
        {
            get
            {
                return scan2gdoc.ShowCommonSettingButton;
            }
        }

        public bool IsExecutable
        {
            get
            {
                return scan2gdoc.IsExecutable;
            }
        }

        /// <summary>
        /// This and the next two flags are fixed at true, whatever the wrapped object's state.
        /// </summary>
        public bool ShowSettingsSummary
        {
            get
            {
                return true;
            }
        }

        public bool ShowFileNameSetting
        {
            get
            {
                return true;
            }
        }

        public bool ShowFileTypeSetting
        {
            get
            {
                return true;
            }
        }
        #endregion

        public int Connect()
        {
            // The wrapped result is logged and then returned unchanged.
            int ret = scan2gdoc.Connect();
            
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 connect end with {0}",
                ret));

            return ret;
        }

        public int Disconnect()
        {
            return scan2gdoc.Disconnect();
        }

        public int SetLanguageID(UInt16 LanguageID)
        {
            return scan2gdoc.SetLanguageID(LanguageID);
        }

        public int CreateID(ref Guid newid)
        {
            return scan2gdoc.CreateID(ref newid);
        }

        public int DeleteID(Guid id)
        {
            return scan2gdoc.DeleteID(id);
        }

        public int CopyID(Guid srcid, ref Guid dstid)
        {
            return scan2gdoc.CopyID(srcid, ref dstid);
        }

        public int ShowSetting(Guid id, IntPtr hWindow)
        {
            return scan2gdoc.ShowSetting(id, hWindow);
        }

        public int ShowCommonSetting(IntPtr hWindow)
        {
            return scan2gdoc.ShowCommonSetting(hWindow);
        }

        public int IsSupportedFileType(string Extention, ref bool bEnable)
        {
            return scan2gdoc.IsSupportedFileType(Extention, ref bEnable);
        }

        public int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow)
        {
            return scan2gdoc.Execute(id, filelist, bfiledelete, hWindow);
        }


        /// <summary>
        /// Builds two lines, for example "Account:name\r\nUpload destination:folder", using the
        /// localized "No setting" when there is no user or the collection name is empty; a user
        /// that is not found gives only the account line. If lookup or localization throws, the
        /// result is -1 and Text is left as it was.
        /// </summary>
        public int SettingsSummary(Guid id, ref string Text)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 SettingsSummary called, id:{0}", 
                id.ToString()));

            int ret = 0;
            try
            {
                GoogleDocUser user = scan2gdoc.FindUser(id);

                if (user == null)
                {
                    Text = string.Format("{0}:{1}",
                       Localizer.Instance.Loc("Account"), Localizer.Instance.Loc("No setting"));
                }
                else
                {
                    Text = string.Format("{0}:{1}\r\n{2}:{3}",
                        Localizer.Instance.Loc("Account"), user.Account,
                        Localizer.Instance.Loc("Upload destination"),
                        string.IsNullOrEmpty(user.TargetCollectionName) ? Localizer.Instance.Loc("No setting") : user.TargetCollectionName);
                }
            }
            catch (Exception)
            {
                ret = -1;
            }

            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocs.SettingsSummary end, return value : {0}", ret));

            return ret;
        }

        /// <summary>
        /// A missing import file is only logged and still returns 0. A null FolderPath throws at
        /// EndsWith, which is caught and turned into -1.
        /// </summary>
        public int Import(string FolderPath)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 Import start, folderPath:{0}",
                FolderPath));

            int ret = 0;
            try
            {
                //インポートフォルダフルパス取得
                var importfile = FolderPath;
                // A backslash is added only when it is missing, so "dir" and "dir\" lead to the
                // same file.
                if (!importfile.EndsWith("\\"))
                    importfile += "\\";
                // Only the file name of the data path is used, so the file to import must have the
                // same name as the plugin's own data file.
                importfile += new FileInfo(Scan2GoogleDocs.Scan2GoogleDocsDataPath).Name;

                //インポートファイルが存在しているか
                if (File.Exists(importfile))
                {
                    //インポートファイルが存在しているならユーザー情報データを整理し再構築し保存する
                    scan2gdoc.ImportData(importfile);
                }
                else
                {
                    TorvidexTrace.Instance.TraceLog(string.Format("Path:{0} is not existed!", importfile));
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.TraceLog(ex.ToString());
                ret = -1;
            }
            
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2  Import end with {0}", ret));            

            return ret;
        }

        /// <summary>
        /// When there is no data file, nothing is copied and 0 is returned. Otherwise the file goes
        /// into FolderPath under its own name.
        /// </summary>
        public int Export(string FolderPath)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 Export start, folderPath:{0}",
                FolderPath));

            int ret = 0;
            try
            {
                if (File.Exists(Scan2GoogleDocs.Scan2GoogleDocsDataPath) == true)
                {
                    //エキスポートフォルダフルパス取得
                    string exportpath = FolderPath;
                    if (!exportpath.EndsWith("\\"))
                        exportpath += "\\";
                    exportpath += new FileInfo(Scan2GoogleDocs.Scan2GoogleDocsDataPath).Name;

                    TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 Export {0} to {1}", Scan2GoogleDocs.Scan2GoogleDocsDataPath, exportpath));
                    // File.Copy without overwrite throws when the target already exists; that is
                    // caught and becomes -1.
                    File.Copy(Scan2GoogleDocs.Scan2GoogleDocsDataPath, exportpath);
                }
            }
            catch (Exception ex)
            {
                TorvidexTrace.Instance.TraceLog(ex.ToString());
                ret = -1;
            }
            
            TorvidexTrace.Instance.TraceLog(string.Format("Scan2GoogleDocsV2 Export end with {0}", ret));

            return ret;

        }

        /// <summary>
        /// Reports the link button as hidden and succeeds. The two link methods below return -4 and
        /// leave their arguments untouched.
        /// </summary>
        public int ShowLinkButton(Guid id, ref bool bShow)
        {
            bShow = false;
            return 0;
        }

        public int LinkLabel(Guid id, ref string Text)
        {
            TorvidexTrace.Instance.TraceLog("Scan2GoogleDocsV2 LinkLabel ERROR_NOT_SUPPORTED");
            return -4;
        }

        public int ClickedLinkButton(Guid id)
        {
            TorvidexTrace.Instance.TraceLog("Scan2GoogleDocsV2 ClickedLinkButton ERROR_NOT_SUPPORTED");
            return -4;
        }
    }
}

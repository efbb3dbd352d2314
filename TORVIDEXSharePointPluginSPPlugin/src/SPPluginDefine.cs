/*
 * Holds shared constants and static helpers for the plugin. InstallDir reads the install root from
 * the local-machine registry under a subkey ending in SolutionName and makes sure it ends with a
 * backslash. HelpFileFullPath appends a locale-specific help file name to that directory.
 * ToEnableSharePointSiteURL trims a site address and drops a trailing .aspx page segment. Both
 * properties log Start/End through SPWriteLog and return an empty string instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using Microsoft.Win32;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    /// <summary>
    /// Every member is const or static, so the class is used without an instance.
    /// </summary>
    class SPPluginDefine
    {
        public static Control EmptyControl = new Control();

        public const int EditFieldFormLabelMinWidth = 100;
        public const int EditFieldFormLabelMaxWidth = 200;
        public const int EditFieldFormLabelMaxLength = 65535;

        public const int FileNameLabelMaxLength = 100;

        /// <summary>
        /// Install path
        /// </summary>
        public static string InstallDir
        {
            get
            {
                SPWriteLog.Instance.Debug("Start");
                string path = string.Empty;
                try
                {
                    // The key is opened read-only, and its name ends in SolutionName, so changing
                    // that constant changes where the install root is looked up.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Northwind Scan Corp.\CaptureOnTouch\" + SPPluginDefine.SolutionName, false);
                    if (key != null)
                    {
                        // A missing InstallRoot value gives null, so the EndsWith call below
                        // throws and the catch returns an empty string; a non-string value fails
                        // the cast in the same way.
                        path = (string)key.GetValue("InstallRoot");
                        key.Close();
                    }

                    // Callers append file names straight onto this value, e.g. "C:\Plugin" becomes
                    // "C:\Plugin\", so HelpFileFullPath yields
                    // "C:\Plugin\ScanToSharePoint_EN.chm".
                    if (!path.EndsWith(@"\"))
                    {
                        path = path + @"\";
                    }
                }
                catch
                {
                    path = string.Empty;
                }

                SPWriteLog.Instance.Trace("ret:" + (path != null ? path : "null"));
                SPWriteLog.Instance.Debug("End");

                return path;
            }
        }

        public const string CompanyName = "Northwind Scan";
        public const string SolutionName = "SharePointPlugin";

        public const string TRUE = "TRUE";
        public const string FALSE = "FALSE";

        public static string ToEnableSharePointSiteURL(string src_str)
        {
            SPWriteLog.Instance.Debug("Start");
            string res_str = src_str;

            // Null and empty inputs are returned unchanged.
            if (!string.IsNullOrEmpty(src_str))
            {
                res_str = res_str.Trim();
                res_str = res_str.TrimEnd(new char[] { '/' });

                // Searches the trimmed value, so trailing spaces or slashes after ".aspx" do not
                // keep the page name.
                int last_aspx_pos = res_str.LastIndexOf(".aspx", System.StringComparison.OrdinalIgnoreCase);

                // A value with no ".aspx", or one that starts with it (position 0), keeps its page
                // part.
                if (last_aspx_pos > 0)
                {
                    // The page is stripped only when ".aspx" ends the value, so "a/b.aspx?x=1"
                    // keeps its page and query.
                    if (res_str.Length - ".aspx".Length == last_aspx_pos)
                    {
                        int last_slash_pos = res_str.LastIndexOf('/');

                        // A slash at position 0 is not used as a cut point, so the value is never
                        // cut down to an empty string.
                        if (last_slash_pos > 0)
                        {
                            // Cut from the trimmed value, so no surrounding whitespace survives.
                            res_str = res_str.Substring(0, last_slash_pos);
                        }
                    }
                }
            }


            SPWriteLog.Instance.Trace("ret:" + (res_str != null ? res_str : "null"));
            SPWriteLog.Instance.Debug("End");

            return res_str;
        }

        public static string HelpFileFullPath
        {
            get
            {
                SPWriteLog.Instance.Debug("Start");
                string path = string.Empty;

                try
                {
                    // InstallDir handles its own errors. An empty result skips file selection, and
                    // the property returns an empty string.
                    path = InstallDir;
                    if (!string.IsNullOrEmpty(path))
                    {
                        // Picks the help file from the UI locale. Locales without their own file,
                        // both the grouped cases and the default, get the English help file.
                        int lcid = Localizer.localeID;
                        switch (lcid)
                        {
                            case (int)LCID.English_UnitedStates:
                                path = path + "ScanToSharePoint_EN.chm";
                                break;
                            case (int)LCID.Spanish_TraditionalSort:
                                path = path + "ScanToSharePoint_SP.chm";
                                break;
                            case (int)LCID.French_Standard:
                                path = path + "ScanToSharePoint_FR.chm";
                                break;
                            case (int)LCID.Italian_Standard:
                                path = path + "ScanToSharePoint_IT.chm";
                                break;
                            case (int)LCID.Dutch_Standard:
                                path = path + "ScanToSharePoint_DU.chm";
                                break;
                            case (int)LCID.German_Standard:
                                path = path + "ScanToSharePoint_GE.chm";
                                break;
                            case (int)LCID.Chinese_PRC:
                                path = path + "ScanToSharePoint_CN.chm";
                                break;
                            case (int)LCID.Chinese_Taiwan:
                            case (int)LCID.Czech:
                            case (int)LCID.Danish:
                            case (int)LCID.Greek:
                            case (int)LCID.Finnish:
                            case (int)LCID.Hebrew:
                            case (int)LCID.Hungarian:
                            case (int)LCID.Icelandic:
                            case (int)LCID.Thai:
                            case (int)LCID.Vietnamese:
                            case (int)LCID.Portuguese_Portugal:
                                path = path + "ScanToSharePoint_EN.chm";
                                break;
                            case (int)LCID.Japanese:
                                path = path + "ScanToSharePoint_JP.chm";
                                break;
                            case (int)LCID.Korean:
                                path = path + "ScanToSharePoint_KR.chm";
                                break;
                            case (int)LCID.Russian:
                                path = path + "ScanToSharePoint_EN.chm";
                                break;
                            case (int)LCID.Turkish:
                                path = path + "ScanToSharePoint_TR.chm";
                                break;
                            default:
                                path = path + "ScanToSharePoint_EN.chm";
                                break;
                        }
                    }
                }
                catch
                {
                    path = string.Empty;
                }

                SPWriteLog.Instance.Trace("ret:" + path);
                SPWriteLog.Instance.Debug("End");

                return path;
            }
        }
    }
}

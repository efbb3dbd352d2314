/*
 * Finds a .loc file next to the running assembly. If the file exists, it sets the Localizer's
 * locale from the current culture's LCID and registers the file as a localization source. If the
 * file is missing, it only logs and returns.
 */
using System;

using System.IO;

using System.Security.AccessControl;
using System.Reflection;


namespace Scan2GoogleDocs
{
    public class Loc
    {

        /// <summary>
        /// 多言語処理を行う為の処理です。
        /// プログラム起動時に行うこと。
        /// 
        /// </summary>
        public static void LoadLoc()
        {
            TorvidexTrace.Instance.TraceLog("Loc.LoadLoc called");

            //プログラム関係のパスを取得します。
            string execute = Assembly.GetExecutingAssembly().Location;
            
            //locの読み込み先をdllのロケーションを元に求める
            string loc = Path.ChangeExtension(execute, "loc");

            // Only the extension is replaced, whatever its case. C:\Apps\Plugin.dll
            // becomes C:\Apps\Plugin.loc.
            TorvidexTrace.Instance.TraceLog(string.Format("execute : {0}, loc : {1}", execute, loc));

            //ファイルロケーションにlocファイルが存在していること
            if (!File.Exists(loc))
            {
                TorvidexTrace.Instance.TraceLog(string.Format("{0} is not found", loc));
                // A missing .loc file is not treated as an error, and Localizer is left untouched.
                return;
            }

            //locファイルを読みこむ
            int lcid = System.Globalization.CultureInfo.CurrentCulture.LCID;
            // The current culture's raw LCID goes through GetStandardLCID, and the log below shows
            // that converted value, not the raw one.
            int li = Localizer.GetStandardLCID(lcid);
            TorvidexTrace.Instance.TraceLog(string.Format("Locale : {0}", li));

            // Locale is assigned before AddLocalizeSrc is given the file.
            Localizer.Instance.Locale = li;

            Localizer.Instance.AddLocalizeSrc(loc);
        }

    }
}

/*
 * Finds a compiled help file beside the running assembly and opens it with Help.ShowHelp. A file
 * named after the localizer's country code is preferred, with the English file as the fallback.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;


namespace Scan2GoogleDocs
{
    class Scan2GoogleHelp
    {
        public Scan2GoogleHelp() 
        { 
        }

        private string helpPath
        {
            // The path is recomputed on every read. For example, CountryCode JA gives
            // GDOCPLUGIN_JA.chm if it exists, otherwise GDOCPLUGIN_EN.chm, which may be missing
            // too.
            get
            {

                var dllpath = Assembly.GetExecutingAssembly().Location;
                var dllDir = Path.GetDirectoryName(dllpath);
                var helpPath = dllDir + "\\" + "GDOCPLUGIN_" + Localizer.Instance.CountryCode + ".chm";
                if (File.Exists(helpPath))
                    return helpPath;

                return dllDir + "\\" + "GDOCPLUGIN_EN.chm";                
            }
            
        }

        public bool isExistHelp
        {
            get
            {
                // False only when the fallback file is absent as well.
                if (File.Exists(helpPath))
                    return true;

                return false;
            }
        }

        public void ShowHelp(Form parent)
        {
            Help.ShowHelp(parent, helpPath);
        }
    }

}

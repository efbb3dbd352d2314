using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;

namespace Scan2GoogleDocs
{
    public class Scan2GoogleStartUp
    {
        public static void StartUp()
        {
            //レジストリのプラグインディレクトリのサブキーを開く
            var key = Registry.CurrentUser.CreateSubKey(@"Software\Selnevel Electronics Inc.\Scan2GDocs");

            //ログ出力するフラグを取得
            //0の場合、ログ出力しない(OFF)
            //1の場合、ログ出力する(ON)            
            int WriteLog = (int)key.GetValue("WriteLog", 0);
            // Any nonzero value turns logging on; when the value is absent, the default 0 keeps it
            // off.
            if (WriteLog != 0)
            {
                //ログファイルをテンポラリーディレクトリに出力する
                TorvidexTrace.Instance.EnableTrace(Path.GetTempPath() + "Scan2GDoc.log");

                TorvidexTrace.Instance.TraceLog(@"---------------------------Scan2GoogleDocs---------------------------");
            }

            //言語リソースファイルを読み込む
            Loc.LoadLoc();
        }
    }
}

/*
 * Reads per-user settings from the registry at each Connect. The key is created if it is absent,
 * so both values can fall back to defaults. Logging to a file in the temp folder is turned on if
 * requested. If a server address is set, the Google service URLs are pointed at it. The language
 * resources are loaded last.
 */
using System;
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

            //接続先サーバー(例 http://127.0.0.1:8080)を取得
            //未設定の場合はGoogleのアドレスのまま、設定されている場合は各URLのホスト部分を置き換える
            string ServerUrl = (string)key.GetValue("GoogleServerUrl", string.Empty);
            // Both values have already been read, so the key can be closed before the URLs are
            // rewritten.
            key.Close();
            if (ServerUrl != string.Empty)
            {
                Func<string, string> at = url => ServerUrl.TrimEnd('/') + new Uri(url).AbsolutePath;
                // These are static fields, so the rewrite lasts for the whole process. Because the
                // path is kept, a second StartUp produces the same URLs again.
                GoogleClientLoginService.GOOGLE_CLIENTLOGIN_URL = at(GoogleClientLoginService.GOOGLE_CLIENTLOGIN_URL);
                GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_URL = at(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_URL);
                GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL = at(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL);
                GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL = at(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL);
                GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL = at(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL);
                GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL = at(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL);
            }

            //言語リソースファイルを読み込む
            Loc.LoadLoc();
        }
    }
}

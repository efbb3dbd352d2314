/*
 * Runs one send job: it reads the file list, uploads the files through SendToGoogleDocsForm, and
 * optionally deletes the sent files. Proc_Main shows the upload dialog. On failure it either
 * reopens the account settings, when the only error is a bad login, or shows the errors.
 * RetryCheck then offers to resend just the failed items by calling Proc_Main again. Both paths
 * recurse, so each retry or corrected login adds another dialog round, and the SendSucceeded flags
 * decide what is retried and deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    // 送信処理クラス
    public class SendToGoogleDocs
    {


        // 送信対象情報コレクションを取得
        private static void GetFilesFromList(string filelist, List<SendItem> sendfilelist)
        {
            // The list file holds one path per line in UTF-8. Every line becomes a SendItem, blank
            // lines included.
            using (var sr = new StreamReader(filelist, Encoding.UTF8))
            {
                while (!sr.EndOfStream)
                {
                    sendfilelist.Add(new SendItem(sr.ReadLine()));
                }
            }
        }

        // 指定されたファイルを削除する。
        private static void DeleteFile(List<SendItem> itemlist)
        {
            foreach (SendItem item in itemlist)
            {
                // Only files that were sent are deleted; a failed or never retried upload keeps
                // its file.
                if (item.SendSucceeded) File.Delete(item.FilePath);
            }
        }

        // アカウント情報不正エラーで失敗しているか
        private static bool IsLoginFailed(List<Exception> excplist)
        {
            // Only a single exception qualifies. A bad-login error mixed with other errors goes to
            // the general error display instead of the settings form.
            if (excplist.Count != 1) return false;

            Exception excp = excplist[0];
            if (excp.GetType() == typeof(GoogleClientLoginException))
            {
                if (((GoogleClientLoginException)excp).IsInvalidAccount)
                {
                    TorvidexTrace.Instance.TraceLog("IsLoginFailed IsInvalidAccount == true");
                    return true;
                }
            }

            return false;
        }

        // 送信失敗したアイテムがあるかどうかのチェックと再送信
        private static void RetryCheck(GoogleDocUser client, List<SendItem> senditemlist, IntPtr hWindow)
        {
            bool RetryNeed = false;
            foreach (var item in senditemlist)
            {
                if (!item.SendSucceeded)
                {
                    RetryNeed = true;
                    break;
                }
            }

            if (!RetryNeed) return;

            var Form = new RetryCheckForm();
            Form.StartPosition = FormStartPosition.CenterParent;
            Form.SendItems = senditemlist;
            DialogResult res = Form.ShowDialog(new WindowWrapper(hWindow));
            Form.Dispose();

            // Only a Retry result resends, and only the items still marked unsent.
            if (res == DialogResult.Retry)
            {
                List<SendItem> list = new List<SendItem>();
                foreach (var item in senditemlist)
                {
                    if (!item.SendSucceeded) list.Add(item);
                }
                // Proc_Main may call RetryCheck again, so the user can keep retrying until every
                // item succeeds or they decline.
                Proc_Main(client, list, hWindow);
            }
        }

        private static void Proc_Main(GoogleDocUser client, List<SendItem> sendfilelist, IntPtr hWindow)
        {
            var Form = new SendToGoogleDocsForm();
            Form.StartPosition = FormStartPosition.CenterParent;
            Form.Client = client;
            Form.SendFileList = sendfilelist;
            Form.Operation = SendToGoogleDocsForm.GDocOperation.SendToFiles;
            DialogResult res = Form.ShowDialog(new WindowWrapper(hWindow));

            if (res != DialogResult.OK)
            {
                var excplist = Form.ExceptionList;

                // A bad-account error reopens the settings form with the error text. OK there
                // passes the whole list back into Proc_Main with the edited user.
                if (IsLoginFailed(excplist))
                {
                    var Setting_Form = new UserSettingsForm();
                    Setting_Form.StartPosition = FormStartPosition.CenterParent;
                    Setting_Form.GoogleDocUser = client;

                    Setting_Form.CustomDescriptionMessage = ShowError.GetMessageFromException(excplist[0]);

                    res = Setting_Form.ShowDialog(new WindowWrapper(hWindow));

                    if (res == DialogResult.OK)
                    {
                        client = Setting_Form.GoogleDocUser;
                        Proc_Main(client, sendfilelist, hWindow);
                    }
                    else
                    {
                        RetryCheck(client, sendfilelist, hWindow);
                    }
                    Setting_Form.Dispose();
                }
                else
                {
                    ShowError.Proc(excplist);
                    RetryCheck(client, sendfilelist, hWindow);
                }
            }
            Form.Dispose();
        }

        // 送信処理メイン
        public static int Proc(GoogleDocUser client, bool bfiledelete, string filelist, IntPtr hWindow)
        {
            // Returns 0 when the job completes and -1 if anything throws, after the exception has
            // been shown. Upload failures that are not retried still give 0, because Proc_Main
            // handles them without throwing.
            int res = 0;
            try
            {
                List<SendItem> sendfilelist = new List<SendItem>();
                GetFilesFromList(filelist, sendfilelist);

                // Send progress.
                Proc_Main(client, sendfilelist, hWindow);

                // Delete out files
                if (bfiledelete) DeleteFile(sendfilelist);
            }
            catch (Exception ex)
            {
                List<Exception> list = new List<Exception>();
                list.Add(ex);
                ShowError.Proc(list);
                res = -1;
            }

            return res;
        }
    }
}

/*
 * Turns exceptions into localized user messages and shows them. GetMessageFromException picks its
 * text by the exact runtime type of the exception and, for the two Google exception types, by
 * their flag properties. Any other type shows its own Message. Proc picks the display by list
 * size: one message box for one exception, a generic box for an empty list, or ShowErrorForm for
 * several.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    // Scan2Google固有のException
    public class Scan2Google_FileNotFoundException : System.Exception
    {
        /// <summary>
        /// Holds the path passed to the constructor. The base Message is fixed text, so the path
        /// can only be read from here.
        /// </summary>
        public string FilePath = string.Empty;

        public Scan2Google_FileNotFoundException(string filepath)
            : base("File is not found")
        {
            FilePath = filepath;
        }
    }
    // エラー表示
    public class ShowError
    {
        public static string GetMessageFromException(Exception excp)
        {
            var msg = string.Empty;
            var type = excp.GetType();

            TorvidexTrace.Instance.TraceLog(string.Format("GetMessageFromException, exception type : {0}", type.ToString()));

            // Types are compared with ==, not is. A subclass of these exceptions therefore skips
            // its branch, falls to the final else and shows its raw Message.
            if (type == typeof(GoogleDocumentsListDataAPIException))
            {
                var gexcp = (GoogleDocumentsListDataAPIException)excp;
                // Only a missing folder gets its own text; the other two branches build the same
                // message.
                if (gexcp.IsFolderNotExist)
                {
                    msg += Localizer.Instance.Loc("Server error.");
                    msg += Localizer.Instance.Loc("Specified folder does not exist.");
                }
                else if (gexcp.IsDocumentCouldNotConvert)
                {
                    msg += Localizer.Instance.Loc("Server error.");
                    msg += Localizer.Instance.Loc("Try again after a few moments.");
                }
                else
                {
                    msg += Localizer.Instance.Loc("Server error.");
                    msg += Localizer.Instance.Loc("Try again after a few moments.");
                }
            }
            else if (type == typeof(GoogleClientLoginException))
            {
                var gexcp = (GoogleClientLoginException)excp;
                // An invalid account is checked first, so it wins when the message names both
                // kinds of error.
                if (gexcp.IsInvalidAccount)
                {
                    msg += Localizer.Instance.Loc("Account information invalid.");
                    msg += Localizer.Instance.Loc("Check that the account is correct.");
                }
                else if (gexcp.IsServiceNotAvailable)
                {
                    msg += Localizer.Instance.Loc("The server is temporarily disabled.");
                    msg += Localizer.Instance.Loc("Try again after a few moments.");
                }
                else if (gexcp.IsUnknownError)
                {
                    msg += Localizer.Instance.Loc("Server error.");
                    msg += Localizer.Instance.Loc("Try again after a few moments.");
                }
                else
                {
                    msg += Localizer.Instance.Loc("Server error.");
                }
            }
            else if (type == typeof(CaptchaException))
            {
                // RequestGoogleToken_Core lets a CaptchaException escape when no callback is set
                // or the callback returns false, so this case is reported as a cancellation rather
                // than an error.
                msg = Localizer.Instance.Loc("The process was canceled.");
            }
            else
            {
                msg += excp.Message;
            }

            return msg;
        }


        public static void Proc(List<Exception> ExceptionList)
        {
            if (ExceptionList.Count == 1)
            {
                System.Windows.Forms.MessageBox.Show(
                    GetMessageFromException(ExceptionList[0]),
                    Localizer.Instance.Loc("Error"));
            }
            else if (ExceptionList.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Unknown Error",
                    Localizer.Instance.Loc("Error"));
            }
            else
            {
                // Two or more exceptions go to one modal ShowErrorForm. Dispose is called after
                // ShowDialog because a form shown modally is not disposed when it closes.
                var Form = new ShowErrorForm();
                Form.SetError(ExceptionList);
                Form.ShowDialog();
                Form.Dispose();
            }
        }
    }
}

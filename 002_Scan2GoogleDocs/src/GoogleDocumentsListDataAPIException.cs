using System;

namespace Scan2GoogleDocs
{
    // Google Docs Document List Data API用エラークラス
    public class GoogleDocumentsListDataAPIException : System.Exception
    {

        ///<summary>
        /// folder ids specified exception.
        ///</summary>
        ///<remarks>
        /// folder ids specified exception.
        ///</remarks>
        public bool IsFolderNotExist
        {
            get
            {
                bool kob = false;
                // Both words must appear, so a not-found error about something other than a folder
                // is not matched.
                if( this.Message.Contains("ResourceNotFoundException") &&
                    this.Message.Contains("folder"))
                {
                    kob = true;
                }
                return kob;
            }
        }

        ///<summary>
        /// document could not convert exception.
        ///</summary>
        ///<remarks>
        /// document could not convert exception.
        ///</remarks>
        public bool IsDocumentCoundNotConvert
        {
            get
            {
                bool kob = false;
                // Any message naming this exception type counts, whatever the cause.
                if (this.Message.Contains("InvalidEntryException"))
                {
                    kob = true;
                }
                return kob;
            }
        }

        ///<summary>
        /// failed create folder.
        ///</summary>
        ///<remarks>
        /// failed create folder.
        ///</remarks>
        public bool IsFailedCreateFolder
        {
            get
            {
                bool kob = false;
                // Matches on the text alone, so any parse error message is reported as a folder
                // creation failure.
                if (this.Message.Contains("ParseException"))
                {
                    kob = true;
                }
                return kob;
            }
        }


        public GoogleDocumentsListDataAPIException(string msg) : base(msg) { }
    }
}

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
                bool ret = false;
                // Both words must appear, so a not-found error about something other than a folder
                // is not matched.
                if( this.Message.Contains("ResourceNotFoundException") &&
                    this.Message.Contains("folder"))
                {
                    ret = true;
                }
                return ret;
            }
        }

        ///<summary>
        /// document could not convert exception.
        ///</summary>
        ///<remarks>
        /// document could not convert exception.
        ///</remarks>
        public bool IsDocumentCouldNotConvert
        {
            get
            {
                bool ret = false;
                // Any message naming this exception type counts, whatever the cause.
                if (this.Message.Contains("InvalidEntryException"))
                {
                    ret = true;
                }
                return ret;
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
                bool ret = false;
                // Matches on the text alone, so any parse error message is reported as a folder
                // creation failure.
                if (this.Message.Contains("ParseException"))
                {
                    ret = true;
                }
                return ret;
            }
        }


        public GoogleDocumentsListDataAPIException(string msg) : base(msg) { }
    }
}

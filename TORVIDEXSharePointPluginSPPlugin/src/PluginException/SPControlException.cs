/*
 * Defines the plugin's exception type and turns its numeric error codes into English messages. The
 * static ToErrorMessage hides the base class's method of the same name, and each constructor fills
 * SimpleError from one of the two tables. The integer constructor always uses this class's table.
 * The message constructor uses the base table first and falls back to this one.
 */
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPAccessLib;


namespace TORVIDEX.SharePointPlugin.SPPlugin.PluginException
{
    /// <summary>
    /// Plugin-level error codes start at 8192, with 8193 onward for setting and upload failures;
    /// 8204 is unassigned.
    /// </summary>
    public class SPControlException : SPAccessLibException
    {
        /// <summary>
        /// Zero has no case in ToErrorMessage, so it maps to the unknown-error text.
        /// </summary>
        public const int SPCTRL_ERROR_SUCCESS = 0;
        /// <summary>
        /// Although this code reports a successful upload, it sits in the same range as the
        /// failures, and ToErrorMessage gives it a success text.
        /// </summary>
        public const int SPCTRL_ERROR_SUCCESS_SENDFILE = 8192;
        public const int SPCTRL_ERROR_GUIDCREATE_FAILED = 8193;
        public const int SPCTRL_ERROR_ALREADY_GUIDEXIST = 8194;
        public const int SPCTRL_ERROR_GUID_NOTFOUND = 8195;
        public const int SPCTRL_ERROR_GUID_NOTSPECIFIED = 8196;
        public const int SPCTRL_ERROR_FILEPATH_NOTSPECIFIED = 8197;
        public const int SPCTRL_ERROR_GUIDDELETE_FAILED = 8198;
        public const int SPCTRL_ERROR_FILE_NOTFOUND = 8199;
        public const int SPCTRL_ERROR_FILESEND_CANCEL = 8200;
        public const int SPCTRL_ERROR_GUID_FORMATERROR = 8201;
        public const int SPCTRL_ERROR_LOGINACCOUNT_EMPTY = 8202;
        public const int SPCTRL_ERROR_DOCLIB_NOTFOUND = 8203;
        public const int SPCTRL_ERROR_SETPROPERTY_CANCEL = 8205;
        public const int SPCTRL_ERROR_REQUEST_REJECTED = 8206;
        public const int SPCTRL_ERROR_URL_NOTSPECIFIED = 8207;
        public const int SPCTRL_ERROR_APPSETTING_NOTYETLOADING = 8208;

        ///////////////////
        // error message //
        ///////////////////
        public static new string ToErrorMessage(int error_code)
        {
            // Every branch, including default, overwrites this initial empty value, so the method
            // never returns an empty string.
            string er_str = string.Empty;
            // Matching is on the exact code. Any code without a case gets the default text,
            // including codes from the base library.
            switch (error_code)
            {
                case SPCTRL_ERROR_SUCCESS_SENDFILE:
                    er_str = "Uploaded file successfully.";
                    break;

                case SPCTRL_ERROR_FILE_NOTFOUND:
                    er_str = "Cannot find file to upload.";
                    break;

                case SPCTRL_ERROR_FILESEND_CANCEL:
                    er_str = "File upload cancelled.";
                    break;

                case SPCTRL_ERROR_GUID_FORMATERROR:
                    er_str = "Specified GUID format is illegal.";
                    break;

                case SPCTRL_ERROR_DOCLIB_NOTFOUND:
                    er_str = "Cannot find document library valid to upload document on Microsoft SharePoint site you attempted to access. Check if Microsoft SharePoint site is running normally.";
                    break;

                case SPCTRL_ERROR_LOGINACCOUNT_EMPTY:
                    er_str = "URL or user name of Microsoft SharePoint site to connect to has not been input.";
                    break;

                case SPCTRL_ERROR_SETPROPERTY_CANCEL:
                    er_str = "Input of file property settings was cancelled.";
                    break;

                case SPCTRL_ERROR_URL_NOTSPECIFIED:
                    er_str = "URL of Microsoft SharePoint site has not been specified.";
                    break;

                case SPCTRL_ERROR_FILEPATH_NOTSPECIFIED:
                    er_str = "Path has not been specified for destination to upload file.";
                    break;

                case SPCTRL_ERROR_GUIDDELETE_FAILED:
                    er_str = "Failed to delete specified setting information.";
                    break;

                case SPCTRL_ERROR_GUID_NOTFOUND:
                    er_str = "Cannot find specified setting information.";
                    break;

                case SPCTRL_ERROR_ALREADY_GUIDEXIST:
                    er_str = "Specified setting information already exists.";
                    break;

                case SPCTRL_ERROR_GUIDCREATE_FAILED:
                    er_str = "Failed to create new setting information.";
                    break;

                // Codes with no case here include 0, 8196, 8206, 8208 and any base-library code.
                // Passing one of them to the integer constructor gives the generic message.
                default:
                    er_str = "An unknown error has occurred.";
                    break;
            }

            return er_str;
        }
           

        ////////////////
        // Construct  //
        ////////////////
        public SPControlException(int errorCode) : base(errorCode)
        {
            // HResult carries the plugin code so callers can compare it against the constants
            // above.
            this.HResult = errorCode;
            // The lookup uses this class's table, not the base one. For example, code 8199 gives
            // "Cannot find file to upload."
            this.SimpleError = SPControlException.ToErrorMessage(errorCode);
            // The detail text is cleared, so callers that show DetailError see nothing for plugin
            // codes.
            this.DetailError = string.Empty;
        }

        /// <summary>
        /// Keeps the message text the base constructor set, and only replaces SimpleError when the
        /// base produced its generic text for code 65535, i.e. the code was unknown to the base
        /// mapping.
        /// </summary>
        public SPControlException(string message, int error_code) : base(message, error_code)
        {
            SPWriteLog.Instance.Debug("Start");
            // The check compares message strings, not codes. It works only while the base still
            // returns its unknown text for codes it does not map. For example, if the base has no
            // entry for 8203, the result is the document-library message from this class.
            if (this.SimpleError == SPAccessLibException.ToErrorMessage(SPACCESS_ERROR_UNKNOWN))
            {
                this.SimpleError = SPControlException.ToErrorMessage(error_code);
            }
            // The detail text is cleared here as in the other constructor, even though a message
            // argument was passed to the base.
            this.DetailError = string.Empty;
            SPWriteLog.Instance.Debug("End");
        }

    }
}

/*
 * Holds the settings and credentials of a Google login as plain mutable string properties, and
 * writes them to the trace log with the password and login token masked.
 */
namespace Scan2GoogleDocs
{
    // Classes for Google Auth.
    public class GoogleAuth
    {
        /// <summary>
        /// Ready-made values for AccountType and Service; nothing in this class assigns them, so
        /// callers must set those properties explicitly.
        /// </summary>
        public const string ACCOUNT_TYPE_HOSTED_OR_GOOGLE = "HOSTED_OR_GOOGLE";
        public const string SERVICE_NAME_GOOGLE_DOCUMENTS_LIST_DATA_API = "writely";

        public void Trace()
        {
            TorvidexTrace.Instance.TraceLog("---GoogleAuth---");
            TorvidexTrace.Instance.TraceLog(string.Format("AccountType : {0}", _AccountType));
            TorvidexTrace.Instance.TraceLog(string.Format("Service : {0}", _Service));
            TorvidexTrace.Instance.TraceLog(string.Format("Email : {0}", _Email));
            // The password itself is never written. The log shows an empty value when it is unset
            // and "(hidden)" otherwise, so a trace still tells whether one was supplied.
            TorvidexTrace.Instance.TraceLog(string.Format("Password : {0}", string.IsNullOrEmpty(_Passwd) ? string.Empty : "(hidden)"));
            TorvidexTrace.Instance.TraceLog(string.Format("Source : {0}", _Source));
            TorvidexTrace.Instance.TraceLog(string.Format("LoginToken : {0}", string.IsNullOrEmpty(_LoginToken) ? string.Empty : "(hidden)"));
            // Unlike the password and the token, the captcha value is written to the log in full.
            TorvidexTrace.Instance.TraceLog(string.Format("LoginCaptcha : {0}", _LoginCaptcha));
            TorvidexTrace.Instance.TraceLog("---");
        }

        /// <summary>
        /// Every field starts as an empty string rather than null, so an unset property reads back
        /// as "". The setters still accept null.
        /// </summary>
        protected string _AccountType = string.Empty;
        protected string _Service = string.Empty;
        protected string _Email = string.Empty;
        protected string _Passwd = string.Empty;
        protected string _Source = string.Empty;
        protected string _LoginToken = string.Empty;
        protected string _LoginCaptcha = string.Empty;

        public string LoginToken
        {
            get { return _LoginToken; }
            set { _LoginToken = value; }
        }

        public string LoginCaptcha
        {
            get { return _LoginCaptcha; }
            set { _LoginCaptcha = value; }
        }

        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        public string Passwd
        {
            get { return _Passwd; }
            set { _Passwd = value; }
        }

        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        public string AccountType
        {
            get { return _AccountType; }
            set { _AccountType = value; }
        }

        public string Service
        {
            get { return _Service; }
            set { _Service = value; }
        }
    }
}

/*
 * Holds the credentials from a Google login: three token strings and the time they were issued.
 * Trace writes a dump of them to the trace log. The strings start empty and the date starts at
 * tick zero until callers set the properties.
 */
using System;

namespace Scan2GoogleDocs
{
    public class GoogleAuthorizedToken
    {
        public void Trace()
        {
            TorvidexTrace.Instance.TraceLog("---GoogleAuthorizedToken---");
            // Only "(set)" or "(empty)" is logged for SID, LSID and Auth, so the token text itself
            // is never written to the trace; null and empty both count as "(empty)".
            TorvidexTrace.Instance.TraceLog(String.Format("SID : {0}", String.IsNullOrEmpty(_SID) ? "(empty)" : "(set)"));
            TorvidexTrace.Instance.TraceLog(String.Format("LSID : {0}", String.IsNullOrEmpty(_LSID) ? "(empty)" : "(set)"));
            TorvidexTrace.Instance.TraceLog(String.Format("Auth : {0}", String.IsNullOrEmpty(_Auth) ? "(empty)" : "(set)"));
            TorvidexTrace.Instance.TraceLog(String.Format("Date : {0}",_IssuedDate));
            TorvidexTrace.Instance.TraceLog("---");
        }
        #region fields
        /// <summary>
        /// These start as empty strings, but the setters store whatever they are given, null
        /// included.
        /// </summary>
        protected String _SID = String.Empty;
        protected String _LSID = String.Empty;
        protected String _Auth = String.Empty;
        /// <summary>
        /// Tick zero, equal to DateTime.MinValue, until IssuedDate is assigned.
        /// </summary>
        protected DateTime _IssuedDate = new DateTime(0);
        #endregion

        #region properties
        public String SID
        { 
            get
            {
                return _SID;
            }
            set
            {
                _SID = value;
            }
        }
        public String LSID
        {
            get
            {
                return _LSID;
            }
            set
            {
                _LSID = value;
            }
        }
        /// <summary>
        /// MakeBasisHeader sends this value as "GoogleLogin auth=&lt;Auth&gt;" in the Authorization
        /// header; SID and LSID are not read there.
        /// </summary>
        public String Auth
        {
            get
            {
                return _Auth;
            }
            set
            {
                _Auth = value;
            }
        }
        public DateTime IssuedDate
        {
            get
            {
                return _IssuedDate;
            }
            set
            {
                _IssuedDate = value;
            }
        }
        #endregion
    }
}

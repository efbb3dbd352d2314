namespace Scan2GoogleDocs
{
    // Google Client Login認証応答用データ
    public class GoogleAuthorizedToken
    {
        /// <summary>
        /// Values are copied exactly as given after the first '=' on the response line.
        /// </summary>
        public string SID { get; set; }             // Google Docs のセッションID
        public string LSID { get; set; }            // Google Docs のロングセッションID
        /// <summary>
        /// Sign-in succeeded only if this was set; nothing here checks it.
        /// </summary>
        public string Auth { get; set; }            // Google Docs 認証IDキー

        public GoogleAuthorizedToken()
        {
        }
    }
}

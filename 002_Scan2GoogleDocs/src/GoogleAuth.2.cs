namespace Scan2GoogleDocs
{
    // Google Client Login認証要求用データ
    public class GoogleAuth
    {
        // Request token properties
        public string Email { get; set; }
        /// <summary>
        /// Sent in the login query string, escaped.
        /// </summary>
        public string Passwd { get; set; }
        public string AccountType { get; set; }
        public string Service { get; set; }
        public string Source { get; set; }

        // Captcha 認証用
        public string LoginToken { get; set; }
        /// <summary>
        /// A nonempty value makes the login add the CAPTCHA parameters.
        /// </summary>
        public string LoginCaptcha { get; set; }


        /// <summary>
        /// GoogleAuthコンストラクタ
        /// </summary>
        public GoogleAuth() { }
    }
}

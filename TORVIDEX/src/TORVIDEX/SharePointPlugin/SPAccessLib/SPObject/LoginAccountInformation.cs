namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// ログインアカウント情報
    /// </summary>
    public class LoginAccountInformation
    {
        /// <summary>
        /// 認証方式
        /// </summary>
        public enum AuthenticationMethod
        {
            /// <summary>
            /// 未判定
            /// </summary>
            NotDefined = 0,
            /// <summary>
            /// NTLM 認証
            /// </summary>
            NTLM,
            /// <summary>
            /// ネゴシエート認証
            /// </summary>
            Negotiate
        }

        /// <summary> サイトの URL </summary>
        public string SiteUrl { get; set; }

        /// <summary> ユーザー名 </summary>
        public string UserName { get; set; }

        /// <summary> パスワード </summary>
        public string Password { get; set; }

        /// <summary> ドメイン </summary>
        public string Domain { get; set; }

        /// <summary> 認証方式 </summary>
        public AuthenticationMethod AuthMethod { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginAccountInformation()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, AuthenticationMethod.NotDefined)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="siteUrl">サイトの URL</param>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">パスワード</param>
        /// <param name="domain">ドメイン</param>
        /// <param name="authMethod">認証方式</param>
        public LoginAccountInformation(string siteUrl, string userName, string password, string domain, AuthenticationMethod authMethod)
        {
            this.SiteUrl = siteUrl;
            this.UserName = userName;
            this.Password = password;
            this.Domain = domain;
            this.AuthMethod = authMethod;
        }

        /// <summary>
        /// ログ出力用の文字列を返します（パスワードは出力しない）。
        /// </summary>
        public override string ToString()
        {
            return string.Format("SiteUrl:{0}, UserName:{1}, Domain:{2}, AuthMethod:{3}", this.SiteUrl, this.UserName, this.Domain, this.AuthMethod);
        }
    }
}

/*
 * Signs in to the ClientLogin endpoint with a form-encoded POST of account, password and any
 * CAPTCHA answer, then copies the SID, LSID and Auth lines of the reply into the caller's token. A
 * failed request that carries a response body is classified by AnalyzeResponse. A CAPTCHA demand
 * becomes a CaptchaException built by GetResponseStreamAnalyzeResults, holding token, URL and
 * image. Any other failure becomes a GoogleClientLoginException whose message is the raw body, or
 * the WebRequestError text when no body arrived. The same static URL is used both for the POST and
 * for fetching the CAPTCHA image.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Scan2GoogleDocs
{
    // 認証要求情報と認証応答情報コレクションの間のやりとりを制御する
    public class GoogleClientLoginService
    {
        // ClientLoginのURL (Scan2GoogleStartUpでレジストリの接続先に置き換えられる)
        public static string GOOGLE_CLIENTLOGIN_URL = "https://www.google.com/accounts/ClientLogin";

        // 認証要求情報を取得して認証応答情報オブジェクトを作成
        public static GoogleAuthorizedToken ClientLogin(ref GoogleAuth auth, ref GoogleAuthorizedToken token)
        {
            TorvidexTrace.Instance.TraceLog("GoogleClientLoginService.ClientLogin called");

            // 要求本文(フォーム)を作成 パスワードはURLに載せない
            string querys = string.Format("Email={0}&Passwd={1}&accountType={2}&service={3}&source={4}",
                            Uri.EscapeDataString(auth.Email ?? string.Empty), Uri.EscapeDataString(auth.Passwd ?? string.Empty), auth.AccountType, auth.Service, auth.Source);
            // CAPTCHA付きの場合
            if (!string.IsNullOrEmpty(auth.LoginCaptcha))
                querys += string.Format("&logincaptcha={0}&logintoken={1}", Uri.EscapeDataString(auth.LoginCaptcha), Uri.EscapeDataString(auth.LoginToken ?? string.Empty));

            // Declared outside the try because the success path reads hres after the catch block;
            // every catch path ends in a throw, so hres is always assigned when that code runs.
            HttpWebRequest req;
            HttpWebResponse hres;

            try
            {
                // Google APPS認証
                // Googleアカウントログイン不備以外のエラー500などはここでExceptionを投げる
                req = (HttpWebRequest)WebRequest.Create(GOOGLE_CLIENTLOGIN_URL);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                // Email and password were percent-escaped above, but accountType, service and
                // source go into the body as they stand.
                byte[] body = Encoding.UTF8.GetBytes(querys);
                using (Stream rs = req.GetRequestStream()) rs.Write(body, 0, body.Length);
                // GetResponse throws WebException for error status codes, so rejected logins
                // arrive in the catch block with the server's reply attached.
                hres = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException excp)
            {
                // Kept as the message when the server sent no response body.
                string msg = WebRequestError.Create(excp);

                // GoogleアカウントのログインエラーはExceptionを投げないで
                // エラーログのストリームを取得して、エラーの原因を判定する
                if (excp.Response != null)
                {
                    hres = (HttpWebResponse)excp.Response;
                    using (StreamReader sr = new StreamReader(hres.GetResponseStream()))
                    {
                        // The body replaces the generic text, so the exception message becomes the
                        // server's own error lines, which the later checks search by enum name.
                        msg = sr.ReadToEnd();

                        // Captcha認証が必要な場合は、CaptchaExceptionを投げる
                        var res = AnalyzeResponse(msg);
                        if (res == (int)GoogleClientLoginError.CaptchaRequired)
                        {
                            TorvidexTrace.Instance.TraceLog("before GetResponseStreamAnalyzeResults called");
                            // This call can itself throw GoogleClientLoginException when the token
                            // or URL is absent; that exception leaves this method directly.
                            CaptchaException cptexcp = GetResponseStreamAnalyzeResults(msg);
                            // The image is fetched before throwing so the form can show it at
                            // once.
                            cptexcp.GetCaptchaImage(GOOGLE_CLIENTLOGIN_URL);

                            TorvidexTrace.Instance.TraceLog(String.Format("Throw CaptchaException logintoken:{0} captchaurl:{1}", cptexcp._CaptchaToken, cptexcp._CaptchaURL));
                            throw cptexcp;
                        }
                        else
                        {
                            TorvidexTrace.Instance.TraceLog("GoogleClientLoginException thrown.");
                            // The raw body is the message, so IsInvalidAccount and
                            // IsServiceNotAvailable decide their result from the same text that
                            // AnalyzeResponse examined.
                            throw new GoogleClientLoginException(msg);
                        }

                    }
                }
                else
                {
                    TorvidexTrace.Instance.TraceLog("GoogleClientLoginException thrown 2.");
                    throw new GoogleClientLoginException(msg);
                }
            }

            // Reached only when GetResponse succeeded without throwing.
            TorvidexTrace.Instance.TraceLog("GoogleClientLoginService.ClientLogin succeeded.");

            // 認証応答情報オブジェクリの作成
            using (StreamReader sr = new StreamReader(hres.GetResponseStream()))
            {
                string s;
                // ReadToEnd never returns null, so the break makes this run once.
                while ((s = sr.ReadToEnd()) != null)
                {
                    // Lines are split on '\n' only, so a '\r' before the break would stay at the
                    // end of a value.
                    foreach (string fields in s.Split('\n'))
                    {
                        if (string.IsNullOrEmpty(fields)) continue;
                        // Split at the first '=' only, so values containing '=' stay whole.
                        string[] f = fields.Split(new char[] { '=' }, 2);

                        if (f.Length < 2)
                        {
                            continue;
                        }

                        // Keys are matched exactly and case-sensitively. For example, the line
                        // "Auth=xyz" sets token.Auth to "xyz", other keys are ignored, and a key
                        // absent from the reply leaves that field as the token held it.
                        if (f[0].Equals("SID")) token.SID = f[1];
                        if (f[0].Equals("LSID")) token.LSID = f[1];
                        if (f[0].Equals("Auth")) token.Auth = f[1];
                    }
                    break;
                }
            }

            // The token passed by ref is filled in place and also returned, so callers can use
            // either.
            hres.Close();
            return token;
        }

        // 認証要求応答の解析
        protected static int AnalyzeResponse(string res)
        {
            // Checks run in enum order, so a body naming several reasons gets the first listed.
            int ret = (int)GoogleClientLoginError.Unknown;

            // For example, a body of "Error=CaptchaRequired" matches none of the first three names
            // and gives CaptchaRequired, value 3.
            if (res.Contains(GoogleClientLoginError.BadAuthentication.ToString()))
            {
                ret = (int)GoogleClientLoginError.BadAuthentication;
            }
            else if (res.Contains(GoogleClientLoginError.NotVerified.ToString()))
            {
                ret = (int)GoogleClientLoginError.NotVerified;
            }
            else if (res.Contains(GoogleClientLoginError.TermsNotAgreed.ToString()))
            {
                ret = (int)GoogleClientLoginError.TermsNotAgreed;
            }
            else if (res.Contains(GoogleClientLoginError.CaptchaRequired.ToString()))
            {
                ret = (int)GoogleClientLoginError.CaptchaRequired;
            }
            else if (res.Contains(GoogleClientLoginError.AccountDeleted.ToString()))
            {
                ret = (int)GoogleClientLoginError.AccountDeleted;
            }
            else if (res.Contains(GoogleClientLoginError.AccountDisabled.ToString()))
            {
                ret = (int)GoogleClientLoginError.AccountDisabled;
            }
            else if (res.Contains(GoogleClientLoginError.ServiceDisabled.ToString()))
            {
                ret = (int)GoogleClientLoginError.ServiceDisabled;
            }
            else if (res.Contains(GoogleClientLoginError.ServiceUnavailable.ToString()))
            {
                ret = (int)GoogleClientLoginError.ServiceUnavailable;
            }

            // With no match this stays Unknown, value 4, which the caller treats like any
            // non-CAPTCHA failure.
            return ret;
        }

        // CAPTCHAの例外情報取得
        protected static CaptchaException GetResponseStreamAnalyzeResults(string str)
        {
            TorvidexTrace.Instance.TraceLog("GetResponseStreamAnalyzeResults: try to get CaptchaToken and CaptchaUrl.");
            CaptchaException excp = new CaptchaException();

            // Lines without '=' are skipped; a repeated key keeps its last value.
            foreach (string fields in str.Split('\n'))
            {
                // Uses the same split as the success path, so a value such as a URL with '=' in
                // its query stays whole in field[1].
                string[] field = fields.Split(new char[] { '=' }, 2);

                if (field.Length < 2)
                {
                    TorvidexTrace.Instance.TraceLog("Continue field. Not Found CaptchaToken");
                    continue;
                }

                // String.Compare here is case-sensitive, so "captchatoken" would not be found.
                if (String.Compare(field[0], "CaptchaToken") == 0)
                {
                    TorvidexTrace.Instance.TraceLog("Found CaptchaToken.");
                    excp._CaptchaToken = field[1];
                }

                if (String.Compare(field[0], "CaptchaUrl") == 0)
                {
                    TorvidexTrace.Instance.TraceLog("Found CaptchaUrl.");
                    excp._CaptchaURL = field[1];
                }
            }

            // A CAPTCHA request without both token and URL cannot be answered, so it becomes a
            // login error.
            if (string.IsNullOrEmpty(excp._CaptchaToken))
            {
                TorvidexTrace.Instance.ErrorLog("CaptchaToken is notFound!");
                // The message contains none of the enum names, so IsUnknownError is true for this
                // exception and ShowError reports a generic server error.
                throw new GoogleClientLoginException("CaptchaToken is notFound!");
            }
            else if (string.IsNullOrEmpty(excp._CaptchaURL))
            {
                TorvidexTrace.Instance.ErrorLog("CaptchaUrl is notFound!");
                throw new GoogleClientLoginException("CaptchaUrl is notFound!");
            }

            TorvidexTrace.Instance.TraceLog("CaptchaUrl and CaptchaToken are Found");

            // Returned with token and URL set; ClientLogin loads the image before throwing it.
            return excp;
        }
    }
}

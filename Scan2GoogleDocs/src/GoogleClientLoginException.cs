/*
 * Classifies a Google sign-in failure by searching the exception message for the names of
 * GoogleClientLoginError members. Each flag does a substring match against the enum name that
 * ToString gives, for example "BadAuthentication". IsUnknownError is true exactly when neither of
 * the other two flags matches.
 */
using System;
using System.Linq;

namespace Scan2GoogleDocs
{
    // Google Docs Client Login用のエラー番号
    public enum GoogleClientLoginError : int
    {
        /// <summary>
        /// Only the member names matter here: the flags compare text, so renaming a member changes
        /// which messages match. The numeric values are not used in this file.
        /// </summary>
        BadAuthentication = 0,
        NotVerified,
        TermsNotAgreed,
        CaptchaRequired,
        Unknown,
        AccountDeleted,
        AccountDisabled,
        ServiceDisabled,
        ServiceUnavailable
    }

    // Google Docs Client Login用エラークラス
    public class GoogleClientLoginException : System.Exception
    {
        // ログイン情報の間違い
        public bool IsInvalidAccount
        {
            get
            {
                bool ret = false;

                // ACCOUNT_DELETED, ACCOUNT_DISABLED, BAD_AUTHENTICATION, NOT_VERIFIED,TERMS_NOT_AGREED
                if (Message.Contains(GoogleClientLoginError.AccountDeleted.ToString()) ||
                    Message.Contains(GoogleClientLoginError.AccountDisabled.ToString()) ||
                    Message.Contains(GoogleClientLoginError.BadAuthentication.ToString()) ||
                    Message.Contains(GoogleClientLoginError.NotVerified.ToString()) ||
                    Message.Contains(GoogleClientLoginError.TermsNotAgreed.ToString()))
                {
                    ret = true;
                }

                return ret;
            }
        }

        // サーバの障害（一時的）
        public bool IsServiceNotAvailable
        {
            get
            {
                bool ret = false;

                // SERVICE_DISABLED, SERVICE_UNAVAILABLE,
                if (Message.Contains(GoogleClientLoginError.ServiceDisabled.ToString()) ||
                    Message.Contains(GoogleClientLoginError.ServiceUnavailable.ToString()))
                {
                    ret = true;
                }

                return ret;
            }
        }

        // Unknown Error{HTTP ErrorCode} for fatal error
        public bool IsUnknownError
        {
            get
            {
                bool ret = false;
                // Derived from the other two flags, so a message matching neither, such as one
                // that holds only an HTTP code, counts as unknown.
                if (!IsServiceNotAvailable && !IsInvalidAccount)
                {
                    ret = true;
                }
                return ret;
            }
        }

        public GoogleClientLoginException(string msg) : base(msg) { }
    }

}

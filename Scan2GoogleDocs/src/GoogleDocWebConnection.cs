/*
 * Holds one user's sign-in state for the Google Docs list API and forwards document operations to
 * GoogleDocumentsListDataAPI. Initialize must run first. It builds the GoogleAuth from the
 * client's account and password, then has GoogleClientLoginService.ClientLogin work on a fresh
 * token. If sign-in asks for a CAPTCHA, the registered callback can supply the answer and the
 * login is repeated. Each operation method checks that _Token and _Auth are set, throws
 * Scan2Google_SoftwareInnerError otherwise, and passes both to the API call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    // Google Docs Document List Data API用接続クラス
    public class GoogleDocWebConnection
    {
        /// <summary>
        /// Must be set, through the constructor or the Client property, before Initialize, which
        /// reads its Account and Password.
        /// </summary>
        protected GoogleDocUser _Client;                // 認証、ストレージ情報

        // 認証情報
        protected GoogleAuth _Auth;

        // 認証応答情報
        protected GoogleAuthorizedToken _Token;

        // 認証キーのCAPTCHAが入った場合呼ばれるコールバック
        private RequiredCaptchaCallBack _reqCaptchaCallBack;
        /// <summary>
        /// Register the callback before Initialize; without one, a CAPTCHA request ends the sign-in
        /// with the CaptchaException.
        /// </summary>
        public void SetRequiredCaptchaCallBack(RequiredCaptchaCallBack cb)
        { _reqCaptchaCallBack = cb; }

        // 認証、ストレージ情報アクセッサ (シリアライズ用)
        public GoogleDocUser Client
        {
            get { return _Client; }
            set { _Client = value; }
        }

        // 認証情報アクセッサ
        public GoogleAuth Auth
        {
            get { return _Auth; }
        }

        // 認証応答情報アクセッサ
        public GoogleAuthorizedToken Token
        {
            get { return _Token; }
        }

        public GoogleDocWebConnection(GoogleDocUser user)
        {
            _Client = user;
        }

        /// <summary>
        /// Leaves _Client null, so Initialize throws NullReferenceException unless Client is
        /// assigned first.
        /// </summary>
        public GoogleDocWebConnection()
        {
        }

        // 認証情報オブジェクトの初期化
        protected void InitializeAuth()
        {
            // Replaces any earlier GoogleAuth object, so a CAPTCHA answer stored on the old one is
            // not reused.
            _Auth = new GoogleAuth();
            _Auth.Email = _Client.Account;
            _Auth.Passwd = _Client.Password;
            // These fixed values are sent as the accountType, service and source fields of the sign-in.
            _Auth.AccountType = GoogleAuth.ACCOUNT_TYPE_HOSTED_OR_GOOGLE;
            _Auth.Service = GoogleAuth.SERVICE_NAME_GOOGLE_DOCUMENTS_LIST_DATA_API;
            _Auth.Source = "YOUR_CLIENTLOGIN_SOURCE";
        }

        // CAPTCHAを取得して、ユーザーに入力してもらう
        protected bool CaptchaProcess(CaptchaException excp)
        {
            // Shows the CAPTCHA image from the exception in a modal dialog. Only an OK result
            // stores the typed text and the exception's CAPTCHA token on _Auth and returns true.
            bool res = false;
            var Form = new CaptchaForm();
            Form.StartPosition = FormStartPosition.CenterParent;
            Form.SetCaptchaImage(excp._CaptchaImage);

            if (Form.ShowDialog() == DialogResult.OK)
            {
                _Auth.LoginCaptcha = Form.CaptchaString;
                _Auth.LoginToken = excp._CaptchaToken;
                res = true;
            }
            Form.Dispose();
            return res;
        }

        // 認証応答情報オブジェクトの作成
        protected void RequestGoogleToken_Core()
        {
            try
            {
                // リクエストトークンを取得する
                GoogleClientLoginService.ClientLogin(ref _Auth, ref _Token);
            }
            catch (CaptchaException excp)
            {
                if (_reqCaptchaCallBack != null)
                {
                    // When the callback returns true, the login is tried again by this method
                    // calling itself with the same _Auth and _Token. Each further CAPTCHA goes
                    // back to the callback, and this repeats until the login succeeds, the
                    // callback returns false, or another exception escapes.
                    if (_reqCaptchaCallBack(excp, _Auth))
                    {
                        TorvidexTrace.Instance.TraceLog("_reqCaptchaCallBack returns true");
                        TorvidexTrace.Instance.TraceLog(string.Format("LoginCaptha : {0}", _Auth.LoginCaptcha));
                        TorvidexTrace.Instance.TraceLog(string.Format("CaptchaToken : {0}", _Auth.LoginToken));
                        RequestGoogleToken_Core();
                    }
                    else
                    {
                        // Rethrown so the caller sees the CaptchaException, which
                        // ShowError.GetMessageFromException reports as a cancellation.
                        throw excp;
                    }
                }
                else
                {
                    throw excp;
                }
            }
        }

        // 認証応答情報オブジェクトの作成
        protected void RequestGoogleToken()
        {
            // A fresh token object for each sign-in, passed by ref to ClientLogin through
            // RequestGoogleToken_Core.
            _Token = new GoogleAuthorizedToken();

            RequestGoogleToken_Core();
        }

        // 初期化
        public void Initialize()
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.Initialize called");

            // Order matters: the GoogleAuth must exist before the token request uses it. The catch
            // only rethrows.
            try
            {
                InitializeAuth();
                RequestGoogleToken();
            }
            catch (System.Exception excp)
            {
                throw excp;
            }
        }

        public GoogleDocItem[] UploadFile(string filePath, string targetCollection, SendToGoogleDocsForm sendToGDocsForm)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.UploadFile called");

            // These checks catch calls made before Initialize. A missing token is reported before
            // a missing GoogleAuth.
            if (_Token == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.UploadFile _Token == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.UploadFile _Token == null");
            }
            if (_Auth == null)
            {
                TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.UploadFile _Auth == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.UploadFile _Auth == null");
            }

            TorvidexTrace.Instance.TraceLog("bChallangeResumableUpload == true, Do ResumableUploadFile");

            // Every upload uses the resumable method; the target collection and the form are
            // passed through unchanged.
            return GoogleDocumentsListDataAPI.ResumableUploadFile(_Auth, _Token, targetCollection, filePath, sendToGDocsForm);
        }

        /// <summary>
        /// Stars one existing item through the API. Like the other operations, it needs Initialize
        /// to have run.
        /// </summary>
        public GoogleDocItem[] AddStar(GoogleDocItem item)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.AddStar called");

            if (_Token == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.AddStar _Token == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.AddStar _Token == null");
            }
            if (_Auth == null)
            {
                TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.AddStar _Auth == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.AddStar _Auth == null");
            }

            return GoogleDocumentsListDataAPI.AddStarToFile(_Auth, _Token, item);
        }

        // Document List Data APIで取得したフォルダ情報からGoogleDocItemコレクションに変換
        public GoogleDocItem[] GetCollections()
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.GetCollections called");

            if (_Token == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.GetCollections _Token == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.GetCollections _Token == null");
            }
            if (_Auth == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.GetCollections _Auth == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.GetCollections _Auth == null");
            }
            return GoogleDocumentsListDataAPI.RetrieveFolders(_Auth, _Token);
        }

        // Document List Data APIで取得したドキュメント情報からGoogleDocItemコレクションに変換
        public GoogleDocItem[] GetFiles()
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.GetFiles called");

            if (_Token == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.GetFiles _Token == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.GetFiles _Token == null");
            }
            if (_Auth == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.GetFiles _Auth == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.GetFiles _Auth == null");
            }
            return GoogleDocumentsListDataAPI.RetrieveFiles(_Auth, _Token);
        }

        public GoogleDocItem[] CreateCollection(string foldername, string parentfolderid)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocWebConnection.CreateCollection called");

            if (_Token == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.CreateCollection _Token == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.CreateCollection _Token == null");
            }
            if (_Auth == null)
            {
                TorvidexTrace.Instance.ErrorLog("GoogleDocWebConnection.CreateCollection _Auth == null");
                throw new Scan2Google_SoftwareInnerError("GoogleDocWebConnection.CreateCollection _Auth == null");
            }

            // parentfolderid is passed on unchanged; what an empty value means is decided inside
            // CreateFolder.
            return GoogleDocumentsListDataAPI.CreateFolder(_Auth, _Token, foldername, parentfolderid);
        }


    }

    // コールバックデロゲート
    public delegate bool RequiredCaptchaCallBack(CaptchaException excp, GoogleAuth auth);
}

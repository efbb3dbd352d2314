/*
 * Holds the details of a CAPTCHA challenge inside an exception. The thrower sets the challenge URL
 * and token, and GetCaptchaImage later fills the image bytes by resolving that URL against the
 * sign-in address.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace Scan2GoogleDocs
{
    public class CaptchaException : Exception
    {
        public string _CaptchaURL = string.Empty;
        public string _CaptchaToken = string.Empty;
        public byte[] _CaptchaImage = null;


        public string CaptchaURL
        {
            get
            {
                return _CaptchaURL;
            }
            set
            {
                _CaptchaURL = value;
            }
        }

        public string CaptchaToken
        {
            get
            {
                return _CaptchaToken;
            }
            set
            {
                _CaptchaToken = value;
            }
        }

        public byte[] CaptchaImage
        {
            get
            {
                return _CaptchaImage;
            }
            set
            {
                _CaptchaImage = value;
            }
        }

        /// <summary>
        /// The message is fixed, and the three CAPTCHA fields keep their empty or null defaults
        /// until they are set.
        /// </summary>
        public CaptchaException()
            : base("CAPTCHA is required")
        {

        }

        /// <summary>
        /// Downloads the CAPTCHA image; _CaptchaURL is relative to the sign-in URL.
        /// </summary>
        public void GetCaptchaImage(string loginUrl)
        {
            // A relative value replaces the last path segment of loginUrl, following URI rules,
            // while an absolute value is used as is; a malformed string makes the Uri constructor
            // throw.
            Uri imageUri = new Uri(new Uri(loginUrl), _CaptchaURL);
            // Replaces any image fetched earlier, keeping only the ResponseData bytes of the
            // response.
            _CaptchaImage = TorvidexWebClient.GET(imageUri.ToString(), string.Empty, null).ResponseData;
        }
    }
}

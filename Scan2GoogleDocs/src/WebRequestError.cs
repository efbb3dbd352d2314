using System.Net;

namespace Scan2GoogleDocs
{
    // 応答が得られなかった通信エラーのメッセージ
    public class WebRequestError
    {
        /// <summary>
        /// The message of a request that got no response (connection refused, name not resolved,
        /// timeout). It names no GoogleClientLoginError, so the login exception made from it is an
        /// unknown (server) error.
        /// </summary>
        public static string Create(WebException excp)
        {
            TorvidexWebClient.TraceWebException(excp);
            return string.Format("Web request failed ({0}): {1}", excp.Status, excp.Message);
        }
    }
}

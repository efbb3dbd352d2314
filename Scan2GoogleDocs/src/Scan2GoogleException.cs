/*
 * Defines three exception types whose messages are fixed at construction. The first is a localized
 * message naming an unsupported file extension, the second puts a fixed line before an internal
 * error detail, and the third is fixed text for a missing network connection.
 */
using System;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// コンバートできないピクチャーがあった場合の例外
    /// </summary>
    public class Scan2Google_NotSupportedExtensionException : Exception
    {
        public Scan2Google_NotSupportedExtensionException(string extension)
            : base(string.Format(Localizer.Instance.Loc("The specified {0} file format is not supported."), extension))
        {

        }
    }
    /// <summary>
    /// ソフトウェアの内部エラー
    /// </summary>
    public class Scan2Google_SoftwareInnerError : Exception
    {
        /// <summary>
        /// Callers pass only the detail, because the fixed first line is added here.
        /// </summary>
        public Scan2Google_SoftwareInnerError(string message)
            : base("inner error!\r\n" + message)
        {

        }
    }
    /// <summary>
    /// ネットワークに接続されていない
    /// </summary>
    public class Scan2Google_InternetNotConnectException : Exception
    {
        public Scan2Google_InternetNotConnectException()
            : base("Not connected to internet")
        {

        }
    }
}

/*
 * Defines the exception the SharePoint access code throws, carrying a numeric error code and
 * messages derived from it. ToErrorMessage maps each known code to a fixed English text and every
 * other code to the unknown-error text. Both constructors go through the two-argument one, so
 * every instance gets ErrorCode and SimpleError from the same code, with DetailError left empty.
 */
using System;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// SharePoint アクセスライブラリの例外クラス。
    /// エラー文字列は Localizer で翻訳するための英語のキー
    /// </summary>
    public class SPAccessLibException : Exception
    {
        /// <summary>
        /// These are the only codes ToErrorMessage tells apart. SPAccessTreeNodeService compares
        /// ErrorCode against the access-denied value, so changing a value changes which failures
        /// are tolerated there.
        /// </summary>
        public const int SPACCESS_ERROR_FILE_NOTFOUND = 2;
        public const int SPACCESS_ERROR_ACCESS_DENIED = 257;
        public const int SPACCESS_ERROR_CHECKEDOUT_OTHERUSER = 4100;
        public const int SPACCESS_ERROR_CONNECT_FAILED = 4104;
        public const int SPACCESS_ERROR_REQUIREDFIELD_EMPTY = 4105;
        public const int SPACCESS_ERROR_UNKNOWN = 65535;

        /// <summary>
        /// エラーコード
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// エラーの概要
        /// </summary>
        public string SimpleError { get; protected set; }

        /// <summary>
        /// エラーの詳細
        /// </summary>
        public string DetailError { get; protected set; }

        /// <summary>
        /// エラーコードからエラー文字列を取得します。
        /// </summary>
        /// <param name="error_code">エラーコード</param>
        /// <returns>エラー文字列（不明なコードは 65535 の文字列）</returns>
        public static string ToErrorMessage(int error_code)
        {
            // Every branch, including the default, overwrites this initial empty value, so the
            // method never returns an empty string.
            string er_str = string.Empty;
            switch (error_code)
            {
                case SPACCESS_ERROR_FILE_NOTFOUND:
                    er_str = "Cannot find file on Microsoft SharePoint site.";
                    break;

                case SPACCESS_ERROR_ACCESS_DENIED:
                    er_str = "Access to Microsoft SharePoint site was denied. Check user name, password and domain.";
                    break;

                case SPACCESS_ERROR_CHECKEDOUT_OTHERUSER:
                    er_str = "File is checked out by another user.";
                    break;

                case SPACCESS_ERROR_CONNECT_FAILED:
                    er_str = "Failed to connect to Microsoft SharePoint site. Check URL and network.";
                    break;

                case SPACCESS_ERROR_REQUIREDFIELD_EMPTY:
                    er_str = "Cannot check in file because required properties have not been input.";
                    break;

                // Any code not listed falls here, including SPACCESS_ERROR_UNKNOWN itself and
                // negative values; for example, 3 gives the unknown-error text.
                default:
                    er_str = "An unknown error has occurred.";
                    break;
            }

            return er_str;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        public SPAccessLibException(int errorCode)
            : this(ToErrorMessage(errorCode), errorCode)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="errorCode">エラーコード</param>
        public SPAccessLibException(string message, int errorCode)
            : base(message)
        {
            // With the one-argument constructor, Message and SimpleError are the same text. With
            // this one, a caller-supplied Message may differ, while SimpleError still comes from
            // the code.
            this.ErrorCode = errorCode;
            this.SimpleError = ToErrorMessage(errorCode);
            // The setter is protected, so only derived classes can fill in the detail after
            // construction.
            this.DetailError = string.Empty;
        }
    }
}

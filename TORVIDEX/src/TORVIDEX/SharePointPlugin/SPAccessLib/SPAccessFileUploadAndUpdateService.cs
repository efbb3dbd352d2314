/*
 * Writes files and their metadata to a SharePoint document library. Each public method builds its
 * own SPSoapClient from the stored account info. CheckOutFile and CheckInFile call the Lists
 * service and treat any reply other than "true" as failure. FileUpload sends the file's bytes with
 * an HTTP PUT. FileUpdate sends one UpdateListItems batch with field values converted by
 * ToServerValue. The class keeps no state between calls and enforces no order among them.
 * FileUpload's WebExceptions and FileUpdate's error codes become exceptions through
 * SPSoapClient.ToException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.Values;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ファイルのアップロード、プロパティ更新、チェックアウト／チェックインを行うクラス。
    /// </summary>
    public class SPAccessFileUploadAndUpdateService
    {
        /// <summary>
        /// Set by the constructor; this is the only state the class keeps.
        /// </summary>
        private LoginAccountInformation accountInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessFileUploadAndUpdateService(LoginAccountInformation accountInfo)
        {
            this.accountInfo = accountInfo;
        }

        /// <summary>
        /// ファイルをチェックアウトします。
        /// </summary>
        /// <param name="fileUrl">ファイルの URL</param>
        public void CheckOutFile(string fileUrl)
        {
            SPWriteLog.Instance.Debug("Start");
            XmlElement result = new SPSoapClient(this.accountInfo).Call(SPSoapClient.SERVICE_LISTS, SPSoapClient.NS_SOAP, "CheckOutFile",
                "pageUrl", SPSoapClient.Escape(fileUrl), "checkoutToLocal", "false", "lastmodified", string.Empty);
            // false はチェックアウトできなかった（他のユーザーがチェックアウト中）
            if (result.InnerText.Trim().ToLowerInvariant() != "true")
            {
                // Reached when the trimmed, lower-cased reply is anything but "true". "True" or "
                // true " pass, while "false" or an empty reply land here.
                SPWriteLog.Instance.Error("CheckOutFile:" + result.InnerText + " " + fileUrl);
                throw new SPAccessLibException(fileUrl, SPAccessLibException.SPACCESS_ERROR_CHECKEDOUT_OTHERUSER);
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ファイルをアップロードします（上書き）。
        /// </summary>
        /// <param name="localPath">アップロードするファイルのパス</param>
        /// <param name="fileUrl">アップロード先の URL</param>
        public void FileUpload(string localPath, string fileUrl)
        {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("localPath:" + localPath + " fileUrl:" + fileUrl);
            // The whole file is read into memory first, so a missing or unreadable local file
            // fails here before any request is made.
            byte[] data = File.ReadAllBytes(localPath);
            HttpWebRequest request = new SPSoapClient(this.accountInfo).CreateRequest(fileUrl, "PUT", true);
            request.ContentType = "application/octet-stream";
            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // The status is only logged. HttpWebRequest raises a WebException for error
                // statuses, and the catch converts it.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    SPWriteLog.Instance.Trace("StatusCode:" + response.StatusCode);
                }
            }
            catch (WebException ex)
            {
                throw SPSoapClient.ToException(ex);
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// ファイルのプロパティとコンテンツタイプを更新します。
        /// </summary>
        /// <param name="docLibName">ドキュメントライブラリ名</param>
        /// <param name="fileUrl">ファイルの URL</param>
        /// <param name="contentInfo">ファイルのコンテンツ情報</param>
        /// <param name="fieldInfoList">書き込むフィールド情報リスト</param>
        public void FileUpdate(string docLibName, string fileUrl, ContentInformation contentInfo, List<FieldInformation> fieldInfoList)
        {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("docLibName:" + docLibName + " fileUrl:" + fileUrl + " ID:" + contentInfo.ID);
            SPSoapClient client = new SPSoapClient(this.accountInfo);

            // アイテム ID がない場合は URL からアイテムを探す
            string itemId = contentInfo.ID;
            if (string.IsNullOrEmpty(itemId))
            {
                // The folder is everything before the last '/', e.g. "site/lib/a.pdf" gives
                // "site/lib".
                string folderUrl = fileUrl.Substring(0, fileUrl.LastIndexOf('/'));
                // The row taken is the one whose decoded ows_EncodedAbsUrl equals fileUrl exactly,
                // letter case included. The first match wins, and no match throws FILE_NOTFOUND.
                XmlElement row = client.GetListItems(docLibName, folderUrl, "FilesOnly").Find(
                    info => Uri.UnescapeDataString(info.GetAttribute("ows_EncodedAbsUrl")) == fileUrl);
                if (row == null)
                {
                    throw new SPAccessLibException(fileUrl, SPAccessLibException.SPACCESS_ERROR_FILE_NOTFOUND);
                }
                itemId = row.GetAttribute("ows_ID");
            }

            StringBuilder method = new StringBuilder();
            // The batch has OnError="Return" and a single Update method. ID and FileRef identify
            // the item and are written before any caller field.
            method.Append("<Batch OnError=\"Return\"><Method ID=\"1\" Cmd=\"Update\">");
            method.Append("<Field Name=\"ID\">" + SPSoapClient.Escape(itemId) + "</Field>");
            method.Append("<Field Name=\"FileRef\">" + SPSoapClient.Escape(fileUrl) + "</Field>");
            // A null list writes only ID and FileRef.
            foreach (FieldInformation fieldInfo in fieldInfoList ?? new List<FieldInformation>())
            {
                // 読み取り専用とファイル名は書き込まない
                if (fieldInfo.ReadOnly == "TRUE" || fieldInfo.Type == FieldType.File.ToString())
                {
                    // ReadOnly is compared with "TRUE" exactly, which matches the normalized
                    // strings Flag produces.
                    continue;
                }
                string value = ToServerValue(fieldInfo);
                SPWriteLog.Instance.Trace(fieldInfo.FieldName + ":" + value);
                method.Append("<Field Name=\"" + SPSoapClient.Escape(fieldInfo.FieldName) + "\">" + SPSoapClient.Escape(value) + "</Field>");
            }
            method.Append("</Method></Batch>");

            XmlElement result = client.Call(SPSoapClient.SERVICE_LISTS, SPSoapClient.NS_SOAP, "UpdateListItems",
                "listName", SPSoapClient.Escape(docLibName), "updates", method.ToString());
            foreach (XmlElement item in result.GetElementsByTagName("Result", SPSoapClient.NS_SOAP))
            {
                XmlNodeList errorCode = item.GetElementsByTagName("ErrorCode", SPSoapClient.NS_SOAP);
                XmlNodeList errorText = item.GetElementsByTagName("ErrorText", SPSoapClient.NS_SOAP);
                // "0x00000000" marks success. The first Result with any other code throws, using
                // ErrorText when present and the code itself otherwise.
                if (errorCode.Count > 0 && errorCode[0].InnerText != "0x00000000")
                {
                    string text = (errorText.Count > 0) ? errorText[0].InnerText : errorCode[0].InnerText;
                    SPWriteLog.Instance.Error(errorCode[0].InnerText + " " + text);
                    throw SPSoapClient.ToException(errorCode[0].InnerText, text);
                }
            }
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// プラグインが設定した値を UpdateListItems の値に変換します。
        /// 日付は ISO 8601、数値はインバリアント、ユーザーは末尾の ";#" を除く
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        /// <returns>サーバに書き込む値</returns>
        internal static string ToServerValue(FieldInformation fieldInfo)
        {
            // Null is treated as empty, and an empty value is returned unchanged for every type
            // without any parsing.
            string value = fieldInfo.FieldValue ?? string.Empty;
            if (value == string.Empty)
            {
                return value;
            }
            switch (fieldInfo.Type)
            {
                case "DateTime":
                    // The token from CreateFieldInfo becomes DateTime.Today. Other text is parsed
                    // in the current culture and throws FormatException if it cannot be parsed.
                    DateTime date = (value == FieldValueFormat.DateTimeToday) ? DateTime.Today : DateTime.Parse(value, CultureInfo.CurrentCulture);
                    // The invariant culture keeps the separators independent of user settings; the
                    // 'Z' is literal text in the pattern.
                    return date.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
                case "Number":
                case "Currency":
                    // Input is parsed in the user's culture and written in the invariant one, e.g.
                    // "1,5" under a comma-decimal culture becomes "1.5". "R" gives a
                    // round-trippable form.
                    return double.Parse(value, CultureInfo.CurrentCulture).ToString("R", CultureInfo.InvariantCulture);
                case "User":
                case "UserMulti":
                    // Only one trailing separator is removed; with ";#", "12;#Name;#" becomes
                    // "12;#Name".
                    return value.EndsWith(FieldValueFormat.Separator, StringComparison.Ordinal) ? value.Substring(0, value.Length - FieldValueFormat.Separator.Length) : value;
                case "URL":
                    // "http://" だけのアドレスは未入力
                    return (value.Split(',')[0].Trim() == "http://") ? string.Empty : value;
                default:
                    return value;
            }
        }

        /// <summary>
        /// ファイルをチェックインします。
        /// </summary>
        /// <param name="fileUrl">ファイルの URL</param>
        /// <param name="comment">チェックインコメント</param>
        /// <param name="checkinType">チェックインの種類</param>
        public void CheckInFile(string fileUrl, string comment, SPCheckinType checkinType)
        {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("fileUrl:" + fileUrl + " comment:" + comment + " checkinType:" + checkinType);
            // 必須の値が空の場合、サーバのエラーは 4105 になる
            XmlElement result = new SPSoapClient(this.accountInfo).Call(SPSoapClient.SERVICE_LISTS, SPSoapClient.NS_SOAP, "CheckInFile",
                "pageUrl", SPSoapClient.Escape(fileUrl), "comment", SPSoapClient.Escape(comment), "CheckinType", ((int)checkinType).ToString());
            // As in CheckOutFile, only a reply of "true" after trimming and lower-casing passes;
            // any other reply throws SPACCESS_ERROR_UNKNOWN.
            if (result.InnerText.Trim().ToLowerInvariant() != "true")
            {
                SPWriteLog.Instance.Error("CheckInFile:" + result.InnerText + " " + fileUrl);
                throw new SPAccessLibException(fileUrl, SPAccessLibException.SPACCESS_ERROR_UNKNOWN);
            }
            SPWriteLog.Instance.Debug("End");
        }
    }
}

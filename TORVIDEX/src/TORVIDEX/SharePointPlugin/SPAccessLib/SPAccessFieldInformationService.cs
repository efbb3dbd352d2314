/*
 * Reads field definitions and file lists of a SharePoint document library through calls to the
 * Lists SOAP service. A caller first stores the selected tree node with
 * SetSelectedFileUploadTreeNodeInfo. Every instance query then creates a new SPSoapClient from the
 * stored account info and resolves that node to a list element and a folder URL, so the node must
 * be set first. GetDocLibInfo builds one field set per content type: a synthetic content-type
 * choice field comes first, followed by fields that CreateFieldInfo makes from Field elements,
 * with their boolean attributes normalized by Flag. The file queries turn each returned row into
 * ContentInformation through CreateContentInfo.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.Values;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// ドキュメントライブラリのフィールド情報とファイル情報を取得するクラス。
    /// </summary>
    public class SPAccessFieldInformationService
    {
        /// <summary>
        /// Set once by the constructor and used for every SPSoapClient this instance creates.
        /// </summary>
        private LoginAccountInformation accountInfo;
        /// <summary>
        /// Stays null until SetSelectedFileUploadTreeNodeInfo runs. Every instance query passes it
        /// to ResolveTreeNode.
        /// </summary>
        private TreeNodeInformation selectedTreeNodeInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        public SPAccessFieldInformationService(LoginAccountInformation accountInfo)
        {
            this.accountInfo = accountInfo;
        }

        /// <summary>
        /// 選択されたツリーノード情報を設定します。
        /// </summary>
        /// <param name="treeNodeInfo">ツリーノード情報</param>
        public void SetSelectedFileUploadTreeNodeInfo(TreeNodeInformation treeNodeInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            // treeNodeInfo is dereferenced for logging before it is stored, so a null argument
            // throws here.
            SPWriteLog.Instance.Trace("FullPath:" + treeNodeInfo.FullPath + " URL:" + treeNodeInfo.URL);
            this.selectedTreeNodeInfo = treeNodeInfo;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// 選択されたフォルダのドキュメントライブラリ情報を取得します。
        /// </summary>
        /// <returns>ドキュメントライブラリ情報</returns>
        public DocLibInformation GetDocLibInfo()
        {
            SPWriteLog.Instance.Debug("Start");
            SPSoapClient client = new SPSoapClient(this.accountInfo);
            string folderUrl;
            // The ID attribute of the resolved element is the list ID used by both content-type
            // calls below. The folder URL is not needed in this method.
            string listId = client.ResolveTreeNode(this.selectedTreeNodeInfo, out folderUrl).GetAttribute("ID");

            // Content types are read in the order the reply lists them, and that order decides
            // which one becomes the default below.
            XmlElement result = client.Call(SPSoapClient.SERVICE_LISTS, SPSoapClient.NS_SOAP, "GetListContentTypes",
                "listName", SPSoapClient.Escape(listId), "contentTypeId", string.Empty);
            List<ContentTypeInformation> contentTypeInfoList = new List<ContentTypeInformation>();
            // Names are kept in a separate list so that every content type's choice field can
            // offer the full set of names.
            List<string> contentTypeNameList = new List<string>();
            foreach (XmlElement contentType in result.GetElementsByTagName("ContentType", SPSoapClient.NS_SOAP))
            {
                ContentTypeInformation contentTypeInfo = new ContentTypeInformation();
                contentTypeInfo.ID = contentType.GetAttribute("ID");
                contentTypeInfo.Name = contentType.GetAttribute("Name");
                contentTypeInfoList.Add(contentTypeInfo);
                contentTypeNameList.Add(contentTypeInfo.Name);
            }

            DocLibInformation docLibInfo = new DocLibInformation();
            // Each content type costs one more GetListContentType request, so a library with N
            // types costs N+1 Lists calls here.
            foreach (ContentTypeInformation contentTypeInfo in contentTypeInfoList)
            {
                DocLibFieldInformation docLibFieldInfo = new DocLibFieldInformation();
                docLibFieldInfo.ContentTypeInfo = contentTypeInfo;

                // コンテンツタイプの選択欄（ドロップダウンの選択肢型）
                TypeChoiceInfo contentTypeField = new TypeChoiceInfo();
                contentTypeField.FieldName = "ContentType";
                contentTypeField.DisplayName = "Content Type";
                // The flags use the same "TRUE"/"FALSE" strings that Flag produces for real
                // fields, so this field can be handled like any other choice field.
                contentTypeField.Type = FieldType.Choice.ToString();
                contentTypeField.Format = "Dropdown";
                contentTypeField.FillInChoice = "FALSE";
                contentTypeField.Required = "TRUE";
                contentTypeField.ReadOnly = "FALSE";
                contentTypeField.Hidden = "FALSE";
                contentTypeField.EnforceUniqueValues = "FALSE";
                // Each field gets a fresh copy, which keeps the menus independent: changing one
                // content type's choices does not alter another's.
                contentTypeField.ChoiceMenuList = new List<string>(contentTypeNameList);
                // Value and default are this type's own name, so each set preselects itself. With
                // types "Document" and "Form", both sets offer both names; the first preselects
                // "Document" and the second "Form".
                contentTypeField.FieldValue = contentTypeInfo.Name;
                contentTypeField.DefaultValue = contentTypeInfo.Name;
                docLibFieldInfo.FieldInfoList.Add(contentTypeField);

                XmlElement contentTypeResult = client.Call(SPSoapClient.SERVICE_LISTS, SPSoapClient.NS_SOAP, "GetListContentType",
                    "listName", SPSoapClient.Escape(listId), "contentTypeId", SPSoapClient.Escape(contentTypeInfo.ID));
                foreach (XmlElement field in contentTypeResult.GetElementsByTagName("Field", SPSoapClient.NS_SOAP))
                {
                    // Field elements are gathered from anywhere inside the reply, in document
                    // order, after the synthetic field.
                    docLibFieldInfo.FieldInfoList.Add(CreateFieldInfo(field));
                }
                docLibInfo.DocLibFieldInfoList.Add(docLibFieldInfo);
                SPWriteLog.Instance.Trace("ContentType:" + contentTypeInfo.Name + " Fields:" + docLibFieldInfo.FieldInfoList.Count);
            }
            // 先頭のコンテンツタイプが既定
            if (contentTypeInfoList.Count > 0)
            {
                // With no content types the list of sets stays empty, and DefaultContentTypeInfo
                // keeps whatever DocLibInformation starts with.
                docLibInfo.DefaultContentTypeInfo = contentTypeInfoList[0];
            }
            SPWriteLog.Instance.Debug("End");
            return docLibInfo;
        }

        /// <summary>
        /// CAML の Field 要素から型別のフィールド情報を作成します。
        /// </summary>
        /// <param name="field">Field 要素</param>
        /// <returns>フィールド情報</returns>
        private static FieldInformation CreateFieldInfo(XmlElement field)
        {
            // The Type attribute picks the subclass by an exact, case-sensitive match. An absent
            // attribute gives an empty string and falls through to UnknownTypeInfo.
            string type = field.GetAttribute("Type");
            FieldInformation fieldInfo;
            switch (type)
            {
                case "Text":
                    TypeTextInfo textInfo = new TypeTextInfo();
                    // Type-specific attributes are copied as raw strings, empty when absent. No
                    // number parsing happens here.
                    textInfo.MaxLength = field.GetAttribute("MaxLength");
                    fieldInfo = textInfo;
                    break;
                case "Note":
                    TypeNoteInfo noteInfo = new TypeNoteInfo();
                    noteInfo.NumLines = field.GetAttribute("NumLines");
                    noteInfo.UnlimitedLengthInDocumentLibrary = Flag(field, "UnlimitedLengthInDocumentLibrary");
                    fieldInfo = noteInfo;
                    break;
                case "URL":
                    fieldInfo = new TypeURLInfo();
                    break;
                case "Number":
                    TypeNumberInfo numberInfo = new TypeNumberInfo();
                    numberInfo.Min = field.GetAttribute("Min");
                    numberInfo.Max = field.GetAttribute("Max");
                    numberInfo.Percentage = Flag(field, "Percentage");
                    fieldInfo = numberInfo;
                    break;
                case "Currency":
                    TypeCurrencyInfo currencyInfo = new TypeCurrencyInfo();
                    currencyInfo.Min = field.GetAttribute("Min");
                    currencyInfo.Max = field.GetAttribute("Max");
                    fieldInfo = currencyInfo;
                    break;
                case "Boolean":
                    fieldInfo = new TypeBooleanInfo();
                    break;
                case "File":
                    fieldInfo = new TypeFileInfo();
                    break;
                case "Calculated":
                    fieldInfo = new TypeCalculatedInfo();
                    break;
                case "DateTime":
                    TypeDateTimeInfo dateTimeInfo = new TypeDateTimeInfo();
                    dateTimeInfo.Format = field.GetAttribute("Format");
                    fieldInfo = dateTimeInfo;
                    break;
                case "Lookup":
                // Both type names share TypeLookupInfo. Whether several values are allowed comes
                // from the Mult attribute, not from the type name.
                case "LookupMulti":
                    TypeLookupInfo lookupInfo = new TypeLookupInfo();
                    lookupInfo.Mult = Flag(field, "Mult");
                    lookupInfo.LookupList = field.GetAttribute("List");
                    // HasAttribute separates an absent ShowField, which becomes "Title", from one
                    // that is present but empty, which stays empty.
                    lookupInfo.ShowField = field.HasAttribute("ShowField") ? field.GetAttribute("ShowField") : "Title";
                    fieldInfo = lookupInfo;
                    break;
                case "Choice":
                case "MultiChoice":
                    TypeChoiceInfo choiceInfo = new TypeChoiceInfo();
                    choiceInfo.Format = field.GetAttribute("Format");
                    choiceInfo.FillInChoice = Flag(field, "FillInChoice");
                    // Each CHOICE element's text becomes one menu entry, in the order the elements
                    // appear.
                    foreach (XmlElement choice in field.GetElementsByTagName("CHOICE", SPSoapClient.NS_SOAP))
                    {
                        choiceInfo.ChoiceMenuList.Add(choice.InnerText);
                    }
                    fieldInfo = choiceInfo;
                    break;
                case "User":
                case "UserMulti":
                    TypeUserInfo userInfo = new TypeUserInfo();
                    userInfo.Mult = Flag(field, "Mult");
                    // Absent attributes fall back to "PeopleOnly" and "0"; present ones are kept
                    // exactly as written.
                    userInfo.UserSelectionMode = field.HasAttribute("UserSelectionMode") ? field.GetAttribute("UserSelectionMode") : "PeopleOnly";
                    userInfo.UserSelectionScope = field.HasAttribute("UserSelectionScope") ? field.GetAttribute("UserSelectionScope") : "0";
                    fieldInfo = userInfo;
                    break;
                default:
                    fieldInfo = new UnknownTypeInfo();
                    break;
            }

            Guid id;
            // A missing or unparsable ID becomes Guid.Empty instead of throwing.
            fieldInfo.ID = Guid.TryParse(field.GetAttribute("ID"), out id) ? id : Guid.Empty;
            fieldInfo.FieldName = field.GetAttribute("Name");
            fieldInfo.DisplayName = field.GetAttribute("DisplayName");
            // The raw type string is kept, unknown ones included. ToServerValue switches on this
            // string when values are written back.
            fieldInfo.Type = type;
            fieldInfo.Description = field.GetAttribute("Description");
            fieldInfo.Required = Flag(field, "Required");
            fieldInfo.ReadOnly = Flag(field, "ReadOnly");
            fieldInfo.Hidden = Flag(field, "Hidden");
            fieldInfo.EnforceUniqueValues = Flag(field, "EnforceUniqueValues");

            // 既定値（日付の [today] は "DateTimeToday"）
            XmlNodeList defaults = field.GetElementsByTagName("Default", SPSoapClient.NS_SOAP);
            // Only the first Default element counts; with none, the default is the empty string.
            string defaultValue = (defaults.Count > 0) ? defaults[0].InnerText : string.Empty;
            // FieldType.DateTime.ToString() yields "DateTime". The token matches in any letter
            // case, e.g. "[TODAY]", and ToServerValue later turns the replacement into
            // DateTime.Today.
            if (type == FieldType.DateTime.ToString() && defaultValue.Equals("[today]", StringComparison.OrdinalIgnoreCase))
            {
                defaultValue = FieldValueFormat.DateTimeToday;
            }
            // Only the presence of a DefaultFormula element is recorded; its text is not copied.
            fieldInfo.isDefaultFormula = field.GetElementsByTagName("DefaultFormula", SPSoapClient.NS_SOAP).Count > 0;
            fieldInfo.DefaultValue = defaultValue;
            // FieldValue starts equal to the default, so a field the caller never touches still
            // carries its default.
            fieldInfo.FieldValue = defaultValue;
            SPWriteLog.Instance.Trace("Field:" + fieldInfo.FieldName + " Type:" + type + " Default:" + defaultValue);
            return fieldInfo;
        }

        /// <summary>
        /// CAML の真偽の属性を "TRUE"/"FALSE" で返します（属性がない場合は "FALSE"）。
        /// </summary>
        private static string Flag(XmlElement field, string name)
        {
            // "true" or "True" becomes "TRUE". An absent attribute, "FALSE" or any other text such
            // as "1" becomes "FALSE".
            return field.GetAttribute(name).Equals("TRUE", StringComparison.OrdinalIgnoreCase) ? "TRUE" : "FALSE";
        }

        /// <summary>
        /// 選択されたフォルダのファイル情報リストを取得します。
        /// </summary>
        /// <returns>コンテンツ情報リスト</returns>
        public List<ContentInformation> GetFileTypeContentInfoList()
        {
            SPWriteLog.Instance.Debug("Start");
            SPSoapClient client = new SPSoapClient(this.accountInfo);
            string folderUrl;
            // Resolved the same way as in GetDocLibInfo. Here the folder URL is passed on to
            // GetListItems together with the list ID.
            string listId = client.ResolveTreeNode(this.selectedTreeNodeInfo, out folderUrl).GetAttribute("ID");
            List<ContentInformation> contentInfoList = new List<ContentInformation>();
            foreach (XmlElement row in client.GetListItems(listId, folderUrl, "FilesOnly"))
            {
                // Every row is taken regardless of content type;
                // GetFileTypeContentInfoListFromDocLibInfo is the filtered variant.
                contentInfoList.Add(CreateContentInfo(row));
            }
            SPWriteLog.Instance.Trace("Count:" + contentInfoList.Count);
            SPWriteLog.Instance.Debug("End");
            return contentInfoList;
        }

        /// <summary>
        /// z:row 要素からコンテンツ情報を作成します。
        /// </summary>
        internal static ContentInformation CreateContentInfo(XmlElement row)
        {
            ContentInformation contentInfo = new ContentInformation();
            // ows_ attributes are read raw and are empty strings when the row lacks them. An empty
            // ID is what makes FileUpdate look the item up by URL.
            contentInfo.ID = row.GetAttribute("ows_ID");
            contentInfo.FileRef = SPSoapClient.LookupText(row, "FileRef");
            // Unescaping makes the encoded URL readable, e.g. "%20" becomes a space. FileUpdate
            // decodes the same attribute the same way when it searches by URL.
            contentInfo.DecodedAbsUrl = Uri.UnescapeDataString(row.GetAttribute("ows_EncodedAbsUrl"));
            contentInfo.FileLeafRef = SPSoapClient.LookupText(row, "FileLeafRef");
            contentInfo.CheckedOutTitle = SPSoapClient.LookupText(row, "CheckedOutTitle");
            contentInfo.CheckoutUser = SPSoapClient.LookupText(row, "CheckoutUser");
            contentInfo.FileSizeDisplay = row.GetAttribute("ows_FileSizeDisplay");
            contentInfo.Modified = row.GetAttribute("ows_Modified");
            contentInfo.Modified_x0020_By = row.GetAttribute("ows_Modified_x0020_By");
            SPWriteLog.Instance.Trace("File:" + contentInfo.DecodedAbsUrl + " ID:" + contentInfo.ID + " CheckoutUser:" + contentInfo.CheckoutUser);
            return contentInfo;
        }

        /// <summary>
        /// ドキュメントライブラリ情報から選択されたフォルダのファイル情報リストを取得します。
        /// </summary>
        /// <param name="docLibInfo">ドキュメントライブラリ情報</param>
        /// <returns>コンテンツ情報リスト</returns>
        public List<ContentInformation> GetFileTypeContentInfoListFromDocLibInfo(DocLibInformation docLibInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            SPSoapClient client = new SPSoapClient(this.accountInfo);
            string folderUrl;
            string listId = client.ResolveTreeNode(this.selectedTreeNodeInfo, out folderUrl).GetAttribute("ID");
            List<ContentInformation> contentInfoList = new List<ContentInformation>();
            // A row is dropped when its ows_ContentTypeId finds no field set in docLibInfo, so
            // only files the library info can describe are returned.
            foreach (XmlElement row in client.GetListItems(listId, folderUrl, "FilesOnly"))
            {
                // ライブラリ情報にあるコンテンツタイプのファイルのみ
                if (docLibInfo.FindDocLibFieldInfoFromID(row.GetAttribute("ows_ContentTypeId")) != null)
                {
                    contentInfoList.Add(CreateContentInfo(row));
                }
            }
            SPWriteLog.Instance.Trace("Count:" + contentInfoList.Count);
            SPWriteLog.Instance.Debug("End");
            return contentInfoList;
        }

        /// <summary>
        /// 選択されたフォルダの URL を取得します。
        /// </summary>
        /// <returns>フォルダの絶対 URL</returns>
        public string GetDocLibURL()
        {
            SPWriteLog.Instance.Debug("Start");
            string folderUrl;
            // The resolved element is discarded; only the folder URL from the out parameter is
            // returned.
            new SPSoapClient(this.accountInfo).ResolveTreeNode(this.selectedTreeNodeInfo, out folderUrl);
            SPWriteLog.Instance.Trace("URL:" + folderUrl);
            SPWriteLog.Instance.Debug("End");
            return folderUrl;
        }

        /// <summary>
        /// 参照型フィールドの参照先リストの項目を、ID と表示するフィールドの値の組で取得します。
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        /// <param name="lookupInfo">参照型のフィールド情報</param>
        /// <returns>ルックアップ値リスト</returns>
        internal static List<LookupValue> GetLookupValueList(LoginAccountInformation accountInfo, TypeLookupInfo lookupInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            List<LookupValue> lookupValueList = new List<LookupValue>();
            // The method is static and needs no selected node. The lookup's target list name goes
            // to GetListItems with empty folder and option arguments.
            foreach (XmlElement row in new SPSoapClient(accountInfo).GetListItems(lookupInfo.LookupList, string.Empty, string.Empty))
            {
                // Each pair holds the row's ows_ID and the text of the ShowField column, which is
                // "Title" when the field had no ShowField attribute.
                lookupValueList.Add(new LookupValue(row.GetAttribute("ows_ID"), SPSoapClient.LookupText(row, lookupInfo.ShowField)));
            }
            SPWriteLog.Instance.Trace("Count:" + lookupValueList.Count);
            SPWriteLog.Instance.Debug("End");
            return lookupValueList;
        }
    }
}

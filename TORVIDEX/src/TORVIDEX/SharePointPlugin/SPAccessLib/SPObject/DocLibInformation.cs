/*
 * Holds, for one document library, the field lists of each content type, plus a default and an
 * optional selected content type. Every lookup walks DocLibFieldInfoList in order and returns the
 * first entry whose content-type ID or Name matches exactly, or null when none does. The default
 * and the selection are resolved by ID against that list at call time, so they need not be the
 * stored objects. Returned lists are the stored ones, so edits through them change this library's
 * data directly.
 */
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// ドキュメントライブラリ情報（コンテンツタイプごとのフィールド情報）
    /// </summary>
    public class DocLibInformation
    {
        /// <summary> コンテンツタイプ別フィールド情報リスト </summary>
        public List<DocLibFieldInformation> DocLibFieldInfoList { get; set; }

        /// <summary> 既定のコンテンツタイプ情報 </summary>
        public ContentTypeInformation DefaultContentTypeInfo { get; set; }

        /// <summary> 選択されたコンテンツタイプ情報（未選択の場合は null） </summary>
        private ContentTypeInformation SelectContentTypeInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DocLibInformation()
        {
            // The list starts empty, so every find returns null until entries are added.
            this.DocLibFieldInfoList = new List<DocLibFieldInformation>();
            this.DefaultContentTypeInfo = new ContentTypeInformation();
            // Null means nothing is selected; the selection-based finds return null until a setter
            // stores a content type.
            this.SelectContentTypeInfo = null;
        }

        /// <summary>
        /// コンテンツタイプ ID からフィールド情報リストを取得します。
        /// </summary>
        /// <param name="contentTypeId">コンテンツタイプ ID</param>
        /// <returns>フィールド情報リスト（見つからない場合は null）</returns>
        public List<FieldInformation> FindFieldInfoListFromID(string contentTypeId)
        {
            DocLibFieldInformation docLibField = FindDocLibFieldInfoFromID(contentTypeId);
            // Returns the stored list itself, not a copy.
            return (docLibField != null) ? docLibField.FieldInfoList : null;
        }

        /// <summary>
        /// コンテンツタイプ名からフィールド情報リストを取得します。
        /// </summary>
        /// <param name="contentTypeName">コンテンツタイプ名</param>
        /// <returns>フィールド情報リスト（見つからない場合は null）</returns>
        public List<FieldInformation> FindFieldInfoListFromName(string contentTypeName)
        {
            // The name match is exact and case-sensitive; if two content types share a name, the
            // first in the list wins.
            DocLibFieldInformation docLibField = this.DocLibFieldInfoList.Find(info => info.ContentTypeInfo.Name == contentTypeName);
            return (docLibField != null) ? docLibField.FieldInfoList : null;
        }

        /// <summary>
        /// 選択されたコンテンツタイプのフィールド情報リストを取得します。
        /// </summary>
        /// <returns>フィールド情報リスト（未選択、見つからない場合は null）</returns>
        public List<FieldInformation> FindSelectContentTypeFieldInfoList()
        {
            DocLibFieldInformation docLibField = FindSelectContentTypeDocLibFieldInfo();
            return (docLibField != null) ? docLibField.FieldInfoList : null;
        }

        /// <summary>
        /// 既定のコンテンツタイプのフィールド情報リストを取得します。
        /// </summary>
        /// <returns>フィールド情報リスト（見つからない場合は null）</returns>
        public List<FieldInformation> FindDefaultContentTypeFieldInfoList()
        {
            DocLibFieldInformation docLibField = FindDefaultContentTypeDocLibFieldInfo();
            return (docLibField != null) ? docLibField.FieldInfoList : null;
        }

        /// <summary>
        /// コンテンツタイプ ID からコンテンツタイプ別フィールド情報を取得します。
        /// </summary>
        /// <param name="contentTypeId">コンテンツタイプ ID</param>
        /// <returns>コンテンツタイプ別フィールド情報（見つからない場合は null）</returns>
        public DocLibFieldInformation FindDocLibFieldInfoFromID(string contentTypeId)
        {
            return this.DocLibFieldInfoList.Find(info => info.ContentTypeInfo.ID == contentTypeId);
        }

        /// <summary>
        /// 選択されたコンテンツタイプのコンテンツタイプ別フィールド情報を取得します。
        /// </summary>
        /// <returns>コンテンツタイプ別フィールド情報（未選択、見つからない場合は null）</returns>
        public DocLibFieldInformation FindSelectContentTypeDocLibFieldInfo()
        {
            if (this.SelectContentTypeInfo == null)
            {
                return null;
            }
            // Lookup is by ID, so any ContentTypeInformation with a matching ID works, even one
            // not taken from this list.
            return FindDocLibFieldInfoFromID(this.SelectContentTypeInfo.ID);
        }

        /// <summary>
        /// 既定のコンテンツタイプのコンテンツタイプ別フィールド情報を取得します。
        /// </summary>
        /// <returns>コンテンツタイプ別フィールド情報（見つからない場合は null）</returns>
        public DocLibFieldInformation FindDefaultContentTypeDocLibFieldInfo()
        {
            // The public setter allows null here, unlike the non-null instance the constructor
            // creates.
            if (this.DefaultContentTypeInfo == null)
            {
                return null;
            }
            return FindDocLibFieldInfoFromID(this.DefaultContentTypeInfo.ID);
        }

        /// <summary>
        /// コンテンツタイプ名からコンテンツタイプ情報を取得します。
        /// </summary>
        /// <param name="contentTypeName">コンテンツタイプ名</param>
        /// <returns>コンテンツタイプ情報（見つからない場合は null）</returns>
        public ContentTypeInformation FindContentTypeInfo(string contentTypeName)
        {
            DocLibFieldInformation docLibField = this.DocLibFieldInfoList.Find(info => info.ContentTypeInfo.Name == contentTypeName);
            return (docLibField != null) ? docLibField.ContentTypeInfo : null;
        }

        /// <summary>
        /// コンテンツタイプ名で選択するコンテンツタイプを設定します（見つからない場合は変更しない）。
        /// </summary>
        /// <param name="contentTypeName">コンテンツタイプ名</param>
        public void SetSelectContentTypeInfo(string contentTypeName)
        {
            ContentTypeInformation contentTypeInfo = FindContentTypeInfo(contentTypeName);
            // An unknown name leaves the earlier selection unchanged rather than clearing it; for
            // example, selecting "A" and then an unknown "B" keeps "A".
            if (contentTypeInfo != null)
            {
                this.SelectContentTypeInfo = contentTypeInfo;
            }
        }

        /// <summary>
        /// 選択するコンテンツタイプを設定します。
        /// </summary>
        /// <param name="contentTypeInfo">コンテンツタイプ情報</param>
        public void SetSelectContentTypeInfo(ContentTypeInformation contentTypeInfo)
        {
            // Nothing is checked: null clears the selection, and an ID not found in the list makes
            // the selection-based finds return null.
            this.SelectContentTypeInfo = contentTypeInfo;
        }

        /// <summary>
        /// コンテンツタイプのフィールドに、フィールド名が同じ値をコピーします。
        /// </summary>
        /// <param name="contentTypeInfo">コピー先のコンテンツタイプ情報</param>
        /// <param name="fieldNameValueList">フィールド名と値のリスト</param>
        public void SetSameFieldValueFromNameValueList(ContentTypeInformation contentTypeInfo, List<FieldNameValue> fieldNameValueList)
        {
            List<FieldInformation> fieldInfoList = FindFieldInfoListFromID(contentTypeInfo.ID);
            if (fieldInfoList == null)
            {
                // An unknown target content type makes the whole call a silent no-op.
                return;
            }

            // Pairs are applied in list order, so the last duplicate wins; for example,
            // [("Title","A"), ("Title","B")] leaves Title at "B".
            foreach (FieldNameValue nameValue in fieldNameValueList)
            {
                // Every field of that name takes the value; names with no field are ignored.
                foreach (FieldInformation fieldInfo in fieldInfoList)
                {
                    if (fieldInfo.FieldName == nameValue.FieldName)
                    {
                        // This writes into the shared FieldInformation object, so lists returned
                        // earlier by the Find methods see the new value.
                        fieldInfo.FieldValue = nameValue.FieldValue;
                    }
                }
            }
        }
    }
}

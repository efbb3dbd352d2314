/*
 * Pairs one content type with the fields it defines. The constructor fills both with empty
 * objects, so DocLibInformation lookups can read ContentTypeInfo.ID and Name on new instances
 * without null checks.
 */
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// ドキュメントライブラリのコンテンツタイプ別フィールド情報
    /// </summary>
    public class DocLibFieldInformation
    {
        /// <summary> コンテンツタイプ情報 </summary>
        public ContentTypeInformation ContentTypeInfo { get; set; }

        /// <summary> フィールド情報リスト </summary>
        public List<FieldInformation> FieldInfoList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DocLibFieldInformation()
        {
            this.ContentTypeInfo = new ContentTypeInformation();
            this.FieldInfoList = new List<FieldInformation>();
        }
    }
}

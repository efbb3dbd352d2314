using System;

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// フィールド名と値
    /// </summary>
    public class FieldNameValue
    {
        /// <summary> フィールド ID </summary>
        public Guid ID { get; set; }

        /// <summary> フィールド名（内部名） </summary>
        public string FieldName { get; set; }

        /// <summary> フィールドの値 </summary>
        public string FieldValue { get; set; }

        /// <summary> 表示名 </summary>
        public string DisplayName { get; set; }

        /// <summary> 既定値 </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FieldNameValue()
            : this(Guid.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">フィールド ID</param>
        /// <param name="fieldName">フィールド名</param>
        /// <param name="fieldValue">フィールドの値</param>
        /// <param name="displayName">表示名</param>
        /// <param name="defaultValue">既定値</param>
        public FieldNameValue(Guid id, string fieldName, string fieldValue, string displayName, string defaultValue)
        {
            this.ID = id;
            this.FieldName = fieldName;
            this.FieldValue = fieldValue;
            this.DisplayName = displayName;
            this.DefaultValue = defaultValue;
        }
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// フィールド情報（文字列の属性は CAML の値 "TRUE"/"FALSE"）
    /// </summary>
    public class FieldInformation : FieldNameValue
    {
        /// <summary> フィールドの型（FieldType の名前など） </summary>
        public string Type { get; set; }

        /// <summary> 説明 </summary>
        public string Description { get; set; }

        /// <summary> 必須か </summary>
        public string Required { get; set; }

        /// <summary> 読み取り専用か </summary>
        public string ReadOnly { get; set; }

        /// <summary> 非表示か </summary>
        public string Hidden { get; set; }

        /// <summary> 一意の値を強制するか </summary>
        public string EnforceUniqueValues { get; set; }

        /// <summary> 既定値が数式か </summary>
        public bool isDefaultFormula { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FieldInformation()
        {
            this.Type = string.Empty;
            this.Description = string.Empty;
            this.Required = string.Empty;
            this.ReadOnly = string.Empty;
            this.Hidden = string.Empty;
            this.EnforceUniqueValues = string.Empty;
            this.isDefaultFormula = false;
        }

        /// <summary>
        /// コピーコンストラクタ（型別の情報はコピーしない）
        /// </summary>
        /// <param name="fieldInfo">コピー元のフィールド情報</param>
        public FieldInformation(FieldInformation fieldInfo)
            : base(fieldInfo.ID, fieldInfo.FieldName, fieldInfo.FieldValue, fieldInfo.DisplayName, fieldInfo.DefaultValue)
        {
            this.Type = fieldInfo.Type;
            this.Description = fieldInfo.Description;
            this.Required = fieldInfo.Required;
            this.ReadOnly = fieldInfo.ReadOnly;
            this.Hidden = fieldInfo.Hidden;
            this.EnforceUniqueValues = fieldInfo.EnforceUniqueValues;
            this.isDefaultFormula = fieldInfo.isDefaultFormula;
        }
    }
}

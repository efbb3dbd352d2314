namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 日付と時刻型のフィールド情報
    /// </summary>
    public class TypeDateTimeInfo : FieldInformation
    {
        /// <summary> 表示形式（"DateOnly"/"DateTime"） </summary>
        public string Format { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeDateTimeInfo()
        {
            this.Format = string.Empty;
        }
    }
}

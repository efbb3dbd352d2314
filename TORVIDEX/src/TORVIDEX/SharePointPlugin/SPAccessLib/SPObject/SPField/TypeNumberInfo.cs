namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 数値型のフィールド情報
    /// </summary>
    public class TypeNumberInfo : FieldInformation
    {
        /// <summary> 最小値 </summary>
        public string Min { get; set; }

        /// <summary> 最大値 </summary>
        public string Max { get; set; }

        /// <summary> パーセントで表示するか </summary>
        public string Percentage { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeNumberInfo()
        {
            this.Min = string.Empty;
            this.Max = string.Empty;
            this.Percentage = string.Empty;
        }
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 通貨型のフィールド情報
    /// </summary>
    public class TypeCurrencyInfo : FieldInformation
    {
        /// <summary> 最小値 </summary>
        public string Min { get; set; }

        /// <summary> 最大値 </summary>
        public string Max { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeCurrencyInfo()
        {
            this.Min = string.Empty;
            this.Max = string.Empty;
        }
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// 参照フィールドの値（参照先アイテムの ID と表示値）
    /// </summary>
    public class LookupValue
    {
        /// <summary> 参照先アイテムの ID </summary>
        public string ID { get; set; }

        /// <summary> 表示値 </summary>
        public string Value { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">参照先アイテムの ID</param>
        /// <param name="value">表示値</param>
        public LookupValue(string id, string value)
        {
            this.ID = id;
            this.Value = value;
        }
    }
}

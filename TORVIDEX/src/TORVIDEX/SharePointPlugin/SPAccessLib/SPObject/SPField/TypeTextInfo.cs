namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 1 行テキスト型のフィールド情報
    /// </summary>
    public class TypeTextInfo : FieldInformation
    {
        /// <summary> 最大文字数 </summary>
        public string MaxLength { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeTextInfo()
        {
            this.MaxLength = string.Empty;
        }
    }
}

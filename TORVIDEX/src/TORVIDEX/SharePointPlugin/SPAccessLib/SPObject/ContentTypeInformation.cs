namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// コンテンツタイプ情報
    /// </summary>
    public class ContentTypeInformation
    {
        /// <summary> コンテンツタイプ ID </summary>
        public string ID { get; set; }

        /// <summary> コンテンツタイプ名 </summary>
        public string Name { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ContentTypeInformation()
        {
            this.ID = string.Empty;
            this.Name = string.Empty;
        }
    }
}

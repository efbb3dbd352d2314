namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// グループ情報
    /// </summary>
    public class GroupInformation
    {
        /// <summary> グループ ID </summary>
        public string ID { get; set; }

        /// <summary> グループ名 </summary>
        public string Name { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupInformation()
        {
            this.ID = string.Empty;
            this.Name = string.Empty;
        }
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// ユーザー情報
    /// </summary>
    public class UserInformation
    {
        /// <summary> ユーザー ID </summary>
        public string ID { get; set; }

        /// <summary> ログイン名 </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UserInformation()
        {
            this.ID = string.Empty;
            this.LoginName = string.Empty;
        }
    }
}

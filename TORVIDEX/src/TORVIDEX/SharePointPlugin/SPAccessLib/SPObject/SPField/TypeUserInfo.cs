namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// ユーザーまたはグループ型のフィールド情報
    /// </summary>
    public class TypeUserInfo : FieldInformation
    {
        /// <summary> 複数選択できるか </summary>
        public string Mult { get; set; }

        /// <summary> 選択できる対象（"PeopleOnly"/"PeopleAndGroups"） </summary>
        public string UserSelectionMode { get; set; }

        /// <summary> 選択できる範囲（"0" はすべてのユーザー、それ以外はグループ ID） </summary>
        public string UserSelectionScope { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeUserInfo()
        {
            this.Mult = string.Empty;
            this.UserSelectionMode = string.Empty;
            this.UserSelectionScope = string.Empty;
        }

        /// <summary>
        /// アカウントに選択範囲のユーザー一覧を取得する権限がないかを判定します。
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        /// <returns>権限がない（アクセス拒否された）場合は true</returns>
        public bool IsUnauthorized(LoginAccountInformation accountInfo)
        {
            SPWriteLog.Instance.Debug("Start");
            SPAccessUserAndGroupWebService service = new SPAccessUserAndGroupWebService(accountInfo);
            try
            {
                // The same lists the editor reads to resolve names: the site's users for scope
                // "0", else the members of the group whose ID is the scope.
                if (this.UserSelectionScope == "0")
                {
                    service.GetUserInfoListFromWeb(true);
                }
                else
                {
                    GroupInformation group = service.GetGroupInfoListFromSite().Find(info => info.ID == this.UserSelectionScope);
                    service.GetUserInfoListFromGroupName((group != null) ? group.Name : string.Empty);
                }
            }
            catch (SPAccessLibException ex)
            {
                if (ex.ErrorCode == SPAccessLibException.SPACCESS_ERROR_ACCESS_DENIED)
                {
                    SPWriteLog.Instance.Debug("End");
                    return true;
                }
                throw;
            }
            SPWriteLog.Instance.Debug("End");
            return false;
        }
    }
}

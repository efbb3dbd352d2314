namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 参照型のフィールド情報
    /// </summary>
    public class TypeLookupInfo : FieldInformation
    {
        /// <summary> 複数選択できるか </summary>
        public string Mult { get; set; }

        /// <summary> 参照先リストの ID </summary>
        public string LookupList { get; set; }

        /// <summary> 参照先リストで表示するフィールド名 </summary>
        public string ShowField { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeLookupInfo()
        {
            this.Mult = string.Empty;
            this.LookupList = string.Empty;
            this.ShowField = string.Empty;
        }

        /// <summary>
        /// 参照先リスト（LookupList）の項目を、ID と ShowField の値の組で取得します（ReferenceLookupForm が使う）。
        /// </summary>
        /// <param name="accountInfo">ログインアカウント情報</param>
        /// <returns>ルックアップ値リスト</returns>
        public System.Collections.Generic.List<LookupValue> GetLookupValueList(LoginAccountInformation accountInfo)
        {
            // Lists.asmx GetListItems on LookupList.
            return SPAccessFieldInformationService.GetLookupValueList(accountInfo, this);
        }
    }
}

namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
	/// <summary>
	/// ウィザードの種別。
	/// </summary>
	public enum WizardType
	{
		/// <summary>
		/// ログイン
		/// </summary>
		Login,

		/// <summary>
		/// ファイルアップロード
		/// </summary>
		Upload,

		/// <summary>
		/// チェックイン
		/// </summary>
		Checkin,

		/// <summary>
		/// 無効(以下の列挙子の総数を保持する)
		/// </summary>
		Disabled,
	}
}

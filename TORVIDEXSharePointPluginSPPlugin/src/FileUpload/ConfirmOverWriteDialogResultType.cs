namespace TORVIDEX.SharePointPlugin.SPPlugin.FileUpload
{
	/// <summary>
	/// 上書き確認ダイアログの結果。
	/// </summary>
	internal enum ConfirmOverWriteDialogResultType
	{
		/// <summary>
		/// スキップ
		/// </summary>
		Skip,

		/// <summary>
		/// キャンセル
		/// </summary>
		Cancel,

		/// <summary>
		/// ファイル名変更
		/// </summary>
		FileNameChange,

		/// <summary>
		/// 上書き
		/// </summary>
		OverWrite,
	}
}

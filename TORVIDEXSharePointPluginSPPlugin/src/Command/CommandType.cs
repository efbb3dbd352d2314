namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
	/// <summary>
	/// コマンドプロセスクラスで実行したコマンドタイプ
	/// </summary>
	internal enum CommandType
	{
		/// <summary>GUID作成</summary>
		CreateGuid,

		/// <summary>GUID削除</summary>
		DeleteGuid,

		/// <summary>GUIDコピー</summary>
		CopyGuid,

		/// <summary>設定起動</summary>
		StartSetting,

		/// <summary>ファイルのアップロード</summary>
		UploadFile,

		/// <summary>SharePoint接続オブジェクト情報取得</summary>
		GetAccountInfo,

		/// <summary>SharePoint接続オブジェクト情報設定</summary>
		SetAccountInfo,

		/// <summary>コピー先格納先フォルダ名取得</summary>
		GetSendFolderPath,

		/// <summary>Execute可能</summary>
		IsExecutable,

		/// <summary>LanguageID設定</summary>
		SetLanguageID,

		/// <summary>コマンドタイプの切り替え未行の場合はUnknownとなる</summary>
		Unknown,	// 未定義
	}
}

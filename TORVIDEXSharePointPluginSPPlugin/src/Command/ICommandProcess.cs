namespace TORVIDEX.SharePointPlugin.SPPlugin.Command
{
	/// <summary>
	/// 実際のプラグインのIF呼び出しでのコマンドプロセスが持つべきコマンドのインターフェース。
	/// </summary>
	internal interface ICommandProcess
	{
		/// <summary>
		/// 指定したコマンドタイプに応じたExecute処理を行う。
		/// </summary>
		/// <param name="commandType">コマンドタイプ</param>
		/// <param name="requestParam">入力パラメータ</param>
		/// <returns>
		/// True：コマンド実行に成功
		/// False：コマンド実行に失敗した場合（ResultParamの内容で失敗理由を取得できます)
		/// </returns>
		bool Execute(CommandType commandType, RequestParam requestParam);

		/// <summary>
		/// 戻り値操作
		/// </summary>
		ResultParam GetResultParam();
	}
}

namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
    /// <summary>
    /// ログ書き込みレベル
    /// </summary>
    public enum LogWriteLevel
    {
        /// <summary>
        /// ログ出力は行われません
        /// </summary>
        Disable = 0,
        /// <summary>
        /// 致命的の情報の出力を指定します
        /// </summary>
        Fatal = 1,
        /// <summary>
        /// 例外発生等のERRORの情報の出力を指定します
        /// </summary>
        Error = 2,
        /// <summary>
        /// 警告の情報の出力を指定します
        /// </summary>
        Warn = 3,
        /// <summary>
        /// 他のツールへの影響が出る可能性のある情報の出力を指定します
        /// </summary>
        Info = 4,
        /// <summary>
        /// Trace出力のレベルで使用する情報の出力を指定します
        /// </summary>
        Debug = 5,
        /// <summary>
        /// トレースとしてレベルの情報の出力を指定します
        /// </summary>
        Trace = 6
    }
}

namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
    /// <summary>
    /// ログ出力の設定
    /// </summary>
    public class LogWriteSetting
    {
        /// <summary>
        /// ログバッファサイズ
        /// </summary>
        /// <remarks>
        /// 4k
        /// </remarks>
        public const int DEFAULT_LIMIT_LOGWRITEBUFFERSIZE = (4 * 1024);

        /// <summary>
        /// ログレベル
        /// </summary>
        public LogWriteLevel Level { get; set; }
        /// <summary>
        /// ログ書き込みモード
        /// </summary>
        public LogWriteMode Mode { get; set; }
        /// <summary>
        /// ログバッファサイズ
        /// </summary>
        public int BufferSizeLimit { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogWriteSetting()
        {
            // Defaults: Info level, buffered writes, a 4096 limit; the limit is compared with
            // StringBuilder.Length, so it counts characters, not bytes.
            this.Level = LogWriteLevel.Info;
            this.Mode = LogWriteMode.UseLogBuffer;
            this.BufferSizeLimit = LogWriteSetting.DEFAULT_LIMIT_LOGWRITEBUFFERSIZE;
        }
    }
}

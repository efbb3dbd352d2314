namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
    /// <summary>
    /// ログの出力モード
    /// </summary>
    public enum LogWriteMode
    {
        /// <summary>
        /// 指定数溜まったら書き込み
        /// </summary>
        UseLogBuffer = 0,
        /// <summary>
        /// 常時書き込み
        /// </summary>
        AlwaysWrite = 1
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField.Values
{
    /// <summary>
    /// フィールドの値の書式（プラグインが書き込み、FileUpdate が読む値）
    /// </summary>
    public static class FieldValueFormat
    {
        /// <summary> 複数値、ID と値の区切り文字 </summary>
        public const string Separator = ";#";

        /// <summary> 値の中の区切り文字のエスケープ </summary>
        public const string EscapedSeparator = ";;#";

        /// <summary> 日付と時刻型の「今日の日付」 </summary>
        public const string DateTimeToday = "DateTimeToday";

        /// <summary> はい/いいえ型の「はい」 </summary>
        public const string BooleanTrue = "1";

        /// <summary> はい/いいえ型の「いいえ」 </summary>
        public const string BooleanFalse = "0";
    }
}

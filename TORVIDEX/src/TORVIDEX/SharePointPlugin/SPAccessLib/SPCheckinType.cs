namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// チェックインの種類（Lists.asmx CheckInFile の CheckinType の値）
    /// </summary>
    public enum SPCheckinType
    {
        /// <summary>
        /// マイナーバージョンとしてチェックイン
        /// </summary>
        MinorCheckIn = 0,
        /// <summary>
        /// メジャーバージョンとしてチェックイン
        /// </summary>
        MajorCheckIn = 1,
        /// <summary>
        /// 現在のバージョンを上書きしてチェックイン
        /// </summary>
        OverwriteCheckIn = 2
    }
}

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// コンテンツ情報（ドキュメントライブラリのアイテム。名前は ows_ 属性の名前）
    /// </summary>
    public class ContentInformation
    {
        /// <summary> アイテム ID </summary>
        public string ID { get; set; }

        /// <summary> サーバ上の相対パス </summary>
        public string FileRef { get; set; }

        /// <summary> デコードされた絶対 URL </summary>
        public string DecodedAbsUrl { get; set; }

        /// <summary> ファイル名 </summary>
        public string FileLeafRef { get; set; }

        /// <summary> チェックアウトしたユーザーの表示名 </summary>
        public string CheckedOutTitle { get; set; }

        /// <summary> チェックアウトしたユーザー（チェックアウトされていない場合は空文字列） </summary>
        public string CheckoutUser { get; set; }

        /// <summary> ファイルサイズ（バイト数） </summary>
        public string FileSizeDisplay { get; set; }

        /// <summary> 更新日時 </summary>
        public string Modified { get; set; }

        /// <summary> 更新者 </summary>
        public string Modified_x0020_By { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ContentInformation()
        {
            this.ID = string.Empty;
            this.FileRef = string.Empty;
            this.DecodedAbsUrl = string.Empty;
            this.FileLeafRef = string.Empty;
            this.CheckedOutTitle = string.Empty;
            this.CheckoutUser = string.Empty;
            this.FileSizeDisplay = string.Empty;
            this.Modified = string.Empty;
            this.Modified_x0020_By = string.Empty;
        }
    }
}

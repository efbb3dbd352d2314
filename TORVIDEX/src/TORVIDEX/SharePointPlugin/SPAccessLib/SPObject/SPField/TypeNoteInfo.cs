namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 複数行テキスト型のフィールド情報
    /// </summary>
    public class TypeNoteInfo : FieldInformation
    {
        /// <summary> 表示行数 </summary>
        public string NumLines { get; set; }

        /// <summary> ドキュメントライブラリで文字数を無制限にするか </summary>
        public string UnlimitedLengthInDocumentLibrary { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeNoteInfo()
        {
            this.NumLines = string.Empty;
            this.UnlimitedLengthInDocumentLibrary = string.Empty;
        }
    }
}

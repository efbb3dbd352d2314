namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject
{
    /// <summary>
    /// ツリーノード情報（ドキュメントライブラリ、フォルダ）
    /// </summary>
    public class TreeNodeInformation
    {
        /// <summary> ノード名 </summary>
        public string Name { get; set; }

        /// <summary> ノードの階層（ルートが 0、ドキュメントライブラリが 1） </summary>
        public int Level { get; set; }

        /// <summary> ルートからのパス（"\" 区切り） </summary>
        public string FullPath { get; set; }

        /// <summary> サブフォルダが存在するか </summary>
        public bool IsExistSubFolder { get; set; }

        /// <summary> 選択不可か </summary>
        public bool IsDisabled { get; set; }

        /// <summary> ノードの URL </summary>
        public string URL { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TreeNodeInformation()
            : this(string.Empty, 0, string.Empty, false, false)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">ノード名</param>
        /// <param name="level">ノードの階層</param>
        /// <param name="fullPath">ルートからのパス</param>
        /// <param name="isExistSubFolder">サブフォルダが存在するか</param>
        /// <param name="isDisabled">選択不可か</param>
        public TreeNodeInformation(string name, int level, string fullPath, bool isExistSubFolder, bool isDisabled)
        {
            this.Name = name;
            this.Level = level;
            this.FullPath = fullPath;
            this.IsExistSubFolder = isExistSubFolder;
            this.IsDisabled = isDisabled;
            this.URL = string.Empty;
        }

        /// <summary>
        /// パスからドキュメントライブラリ名を取得します。
        /// </summary>
        /// <returns>ドキュメントライブラリ名（パスにない場合は空文字列）</returns>
        public string GetDocLibName()
        {
            // Segment 0 is the site URL (the tree's root text), segment 1 the library.
            string[] split_path = this.FullPath.Split('\\');
            return (split_path.Length > 1) ? split_path[1] : string.Empty;
        }
    }
}

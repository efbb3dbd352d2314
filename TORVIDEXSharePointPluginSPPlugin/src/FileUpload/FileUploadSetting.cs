/*
 * Holds one upload configuration: the unit that the settings code stores by GUID, deep-copies
 * through XmlSerializer and whose account password it encrypts.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

namespace TORVIDEX.SharePointPlugin.SPPlugin.FileUpload
{
    /// <summary>
    /// ファイルアップロード設定
    /// </summary>
    public class FileUploadSetting
    {
        /// <summary> GUID</summary>
        public System.Guid GUID { get; set; }

        /// <summary> ファイルアップロード先情報 </summary>
        public TreeNodeInformation SelectedFileUploadTreeNodeInfo { get; set; }

        /// <summary> アカウント情報 </summary>
        public LoginAccountInformation AccountInfo { get; set; }

        /// <summary> チェックイン時のコメント </summary>
        public string CheckinComment { get; set; }

        /// <summary> インデックス情報の自動登録/手入力</summary>
        public bool IsAutoInputIndex { get; set; }

        /// <summary> ドキュメントライブラリフィールド情報 </summary>
        public DocLibFieldInformation DocLibFieldInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileUploadSetting()
        {
            SPWriteLog.Instance.Debug("Start");

            // new Guid() is Guid.Empty until CreateFileUploadSetting assigns the real GUID. The
            // child objects start non-null, so AccountInfo.Password can be reached on a fresh
            // instance. XmlSerializer calls this constructor when reading, so these defaults
            // remain for any element the XML omits.
            this.GUID = new System.Guid();
            this.AccountInfo = new LoginAccountInformation();
            this.SelectedFileUploadTreeNodeInfo = new TreeNodeInformation();
            this.CheckinComment = string.Empty;
            this.DocLibFieldInfo = new DocLibFieldInformation();
            // New settings default to automatic index input.
            this.IsAutoInputIndex = true;

            SPWriteLog.Instance.Debug("End");
        }
    }
}

/*
 * Pairs a file path, fixed at construction, with a success flag that starts false and is set after
 * a send attempt.
 */
namespace Scan2GoogleDocs
{
    // 送信対象情報（リストファイルの1行）
    public class SendItem
    {
        protected string _FilePath = string.Empty;
        protected bool _SendSucceeded = false;

        public SendItem(string filePath)
        {
            _FilePath = filePath;
        }

        public string FilePath
        {
            get { return _FilePath; }
        }

        public bool SendSucceeded
        {
            get { return _SendSucceeded; }
            set { _SendSucceeded = value; }
        }
    }
}

/*
 * Holds one user's settings for the ID the host passes: account, password, whether to star sent
 * files, and the target folder's ID and name. All strings start empty and AddStar starts false.
 * The folder ID and name have no setters and change only together through SetTarget, which keeps
 * the pair consistent. Trace writes every value to the plug-in's trace log but never the password
 * text itself.
 */
namespace Scan2GoogleDocs
{
    // 認証、ストレージ情報（ホストのIDごとのユーザ設定）
    public class GoogleDocUser
    {
        protected string _Account = string.Empty;
        protected string _Password = string.Empty;
        protected string _Id = string.Empty;
        protected string _TargetCollectionId = string.Empty;
        protected string _TargetCollectionName = string.Empty;
        protected bool _AddStar = false;

        public GoogleDocUser()
        {
        }

        // アカウント
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        // パスワード（平文）
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        // ホストが渡すIDの文字列
        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        // 送信後にスターを付けるか
        public bool AddStar
        {
            get { return _AddStar; }
            set { _AddStar = value; }
        }

        // 送信先フォルダID
        public string TargetCollectionId
        {
            get { return _TargetCollectionId; }
        }

        // 送信先フォルダ名
        public string TargetCollectionName
        {
            get { return _TargetCollectionName; }
        }

        // 送信先フォルダを設定
        public void SetTarget(string id, string name)
        {
            // Neither argument is checked, so null or empty values are stored as given and later
            // returned by the getters.
            _TargetCollectionId = id;
            _TargetCollectionName = name;
        }

        public void Trace()
        {
            TorvidexTrace.Instance.TraceLog("---GoogleDocUser---");
            TorvidexTrace.Instance.TraceLog(string.Format("Id : {0}", _Id));
            TorvidexTrace.Instance.TraceLog(string.Format("Account : {0}", _Account));
            // A null or empty password logs an empty value, and any other password logs the text
            // "(hidden)", so the log shows only whether one is set.
            TorvidexTrace.Instance.TraceLog(string.Format("Password : {0}", string.IsNullOrEmpty(_Password) ? string.Empty : "(hidden)"));
            TorvidexTrace.Instance.TraceLog(string.Format("TargetCollectionId : {0}", _TargetCollectionId));
            TorvidexTrace.Instance.TraceLog(string.Format("TargetCollectionName : {0}", _TargetCollectionName));
            TorvidexTrace.Instance.TraceLog(string.Format("AddStar : {0}", _AddStar));
            TorvidexTrace.Instance.TraceLog("---");
        }
    }
}

using TORVIDEX.SharePointPlugin.SPStandardLib;

namespace TORVIDEX.SharePointPlugin.SPAccessLib
{
    /// <summary>
    /// SharePoint プラグインの出力ログに書き込むクラス。
    /// </summary>
    public class SPWriteLog : WriteLog
    {
        /// <summary>
        /// ログ出力機能のインスタンスを返します。
        /// WriteLog.Instance と同じインスタンスを共有し、未生成の場合はここで生成する
        /// </summary>
        public static new WriteLog Instance
        {
            get
            {
                // Sharing the base class's instance keeps one log whichever class is asked first.
                if (logInstance == null)
                {
                    logInstance = new SPWriteLog();
                }

                return logInstance;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// シングルトンを徹底するため、このクラス内以外からは参照不可にする
        /// </summary>
        protected SPWriteLog()
            : base()
        {
        }
    }
}

/*
 * Writes timestamped log lines to one file through a single shared instance. Each level method
 * compares its level with logWriteSetting.Level and passes the message to Output. Output adds the
 * time, thread id and calling class and method, then either appends to logBuffer and flushes once
 * it passes BufferSizeLimit, or writes at once. EnableWriteLog stores the path only if the level
 * is above Disable at that moment, so SetLogSetting should come first. DisableWriteLog flushes the
 * buffer and clears the path.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
 
namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
	/// <summary>
    /// 出力ログに書き込むクラス。
	/// </summary>
    public class WriteLog
	{
        public const string METHOD_START = "Start";
        public const string METHOD_END = "End";
        public const string METHOD_CALL = "Call";

        protected static WriteLog logInstance { get; set; }

        /// <summary>
        /// Guards logBuffer and filePath. Monitor locks are reentrant, so DisableWriteLog can call
        /// FlushLogBuffer while already holding it.
        /// </summary>
        private Object lockObj { get; set; }

        /// <summary>
        /// Filled only in UseLogBuffer mode and emptied after each Flush in that mode.
        /// </summary>
        private StringBuilder logBuffer { get; set; }
        private string filePath { get; set; }
        private LogRotateSetting logRotateSetting { get; set; }
        protected LogWriteSetting logWriteSetting { get; set; }


        /// <summary>
        /// ログ出力機能のインスタンスを返します。
        /// </summary>
        public static WriteLog Instance
        {
            get
            {
                // 未生成の場合はここで生成する
                if (logInstance == null)
                {
                    // Created on first access and kept for the process; every settings change acts
                    // on this one object.
                    logInstance = new WriteLog();
                }

                return logInstance;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// が、シングルトンを徹底するため、このクラス内以外からは参照不可にする
        /// </summary>
        protected WriteLog()
        {
            lockObj = new Object();
            this.filePath = string.Empty;
            this.logBuffer = new StringBuilder();
            this.logWriteSetting = new LogWriteSetting();
            this.logRotateSetting = new LogRotateSetting();

        }

		/// <summary>
		/// デストラクタ。
        /// ログがバッファしている場合は書き込む
		/// </summary>
		~WriteLog()
		{
			// ログ出力モードがバッファを使用の場合、バッファの内容を書き込む
            if (this.logWriteSetting.Mode == LogWriteMode.UseLogBuffer && 0 < this.logBuffer.Length)
			{
                // Writes any lines still in the buffer when the instance is finalized, to whatever
                // filePath holds at that point.
                this.Flush(this.logBuffer.ToString());
			}
        }
        /// <summary>
        /// クラス名とメソッド名を取得
        /// </summary>
        /// <param name="methodBase">MethodBaseオブジェクト</param>
        /// <returns>クラス名とメソッド名</returns>
        private string GetClassNameAndMethodName(MethodBase methodBase)
        {
            String methodName = methodBase.Name;
            String className = methodBase.DeclaringType.Name;
            // Gives e.g. "Class:LogRotateSetting, Method:ExecuteRotate".
            return String.Format("Class:{0}, Method:{1}", className, methodName);
        }

        /// <summary>
        /// ログに出力
        /// </summary>
        /// <param name="log">出力文字列</param>
        private void Flush(string log)
        {
            // Appends when the file exists; otherwise the branch below creates it with CreateNew.
            if (File.Exists(this.filePath))
            {
                using (
                    FileStream fs = new FileStream(this.filePath, FileMode.Append, FileAccess.Write))
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs))
                {
                    sw.WriteLine(log);
                }
            }
            else
            {
                using (
                    FileStream fs = new FileStream(this.filePath, FileMode.CreateNew, FileAccess.Write))
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs))
                {
                    sw.WriteLine(log);
                }

                if (File.Exists(this.filePath))
                {
                    // The creation time is set to now because
                    // LogRotateSetting.CheckLogFileLimitOver measures the rotation cycle from
                    // CreationTime.
                    File.SetCreationTime(this.filePath, DateTime.Now);
                }
            }

            // ログ出力モードがバッファを使用した出力先合
            if (this.logWriteSetting.Mode == LogWriteMode.UseLogBuffer)
            {
                // In buffer mode the text just written was the buffer, so it is emptied here; in
                // AlwaysWrite mode the buffer is never filled.
                this.logBuffer.Length = 0;
            }
        }
        /// <summary>
        /// ログに出力
        /// </summary>
        /// <param name="message">メッセージ</param>
		protected void Output(string message)
		{
			lock (this.lockObj)
			{
				// With no path (before EnableWriteLog or after DisableWriteLog), the message is
				// dropped, not buffered.
				if (this.filePath == string.Empty)
				{
					return;
				}

                string logFormat = string.Empty;
                try
                {
                    // Frame 0 is Output and frame 1 the level method such as Info, so frame 2 is
                    // the code that called it. If that frame cannot be read, the catch writes the
                    // message without a caller.
                    logFormat = String.Format(
                        " {0} >>> {1}", GetClassNameAndMethodName(new StackFrame(2).GetMethod()), message
                    );
                }
                catch
                {
                    logFormat = String.Format(" >>> {0}", message);
                }

                DateTime nowDate = DateTime.Now;
                // Milliseconds are appended without padding after the culture's default date and
                // time text, so 5 ms prints as ".5", followed by "[thread id]" and the formatted
                // message.
                string log = nowDate.ToString() + "." + nowDate.Millisecond.ToString();
                log += "[" + Thread.CurrentThread.ManagedThreadId.ToString() + "]";
                log += logFormat;

                // ログ出力モードがバッファを使用合
                if (this.logWriteSetting.Mode == LogWriteMode.UseLogBuffer)
                {
                    // 文字列をバッファに設定
                    this.logBuffer.AppendLine(log);

                    // バッファ制限サイズを超えた場合
                    if (this.logBuffer.Length > this.logWriteSetting.BufferSizeLimit)
                    {
                        // 改行文字を抜いて書き込む
                        this.logBuffer.Remove(this.logBuffer.Length - Environment.NewLine.Length, Environment.NewLine.Length);
                        // Tested after appending, so a flush may exceed the limit by one message:
                        // 4000 buffered plus a 200-char line flushes about 4200. The trailing line
                        // break (Environment.NewLine, as AppendLine wrote it) is dropped because
                        // WriteLine adds one.
                        this.Flush(this.logBuffer.ToString());
                    }
                }
                // ログ出力モードが直接書き込みの場合
                else
                {
                    // AlwaysWrite: each line opens, appends to and closes the file on its own.
                    this.Flush(log);
                }
			}
		}

		/// <summary>
		/// ログに出力
		/// </summary>
		/// <param name="e">継承例外</param>
		protected void Output(Exception e)
		{
 			// Five separate lines go through the normal buffering and are then flushed together
 			// below, so the details reach the file without waiting for the buffer limit.
 			Output(string.Format("Exception occured! : {0}", e.GetType().ToString()));
			Output(string.Format("Massage : {0}", e.Message));
			Output(string.Format("Source : {0}", e.Source));
 			Output(string.Format("TargetSite : {0}", e.TargetSite.Name));
			Output(string.Format("StackTrace : {0}", e.StackTrace));

            // ログ出力モードがバッファを使用合
            this.FlushLogBuffer();
		}

        /// <summary>
        /// ログ出力モードがバッファを使用の場合、バッファの内容を書き込む
        /// </summary>
        private void FlushLogBuffer()
        {
            lock (this.lockObj)
            {
                if (this.logWriteSetting.Mode == LogWriteMode.UseLogBuffer && 0 < this.logBuffer.Length)
                {
                    this.Flush(this.logBuffer.ToString());
                }
            }
        }

        /// <summary>
        /// ログ出力の設定をセットします。
        /// </summary>
        /// <param name="logWriteSetting">ログ出力設定値</param>
        /// <param name="logRotateSetting">ローテーション設定情報</param>
        public void SetLogSetting(LogWriteSetting logWriteSetting, LogRotateSetting logRotateSetting)
        {
            // This line is filtered by the old level, while the Trace lines below already use the
            // new settings. Both objects are kept by reference, so later changes the caller makes
            // to them take effect here.
            Instance.Debug(METHOD_START);

            this.logWriteSetting = logWriteSetting;
            this.logRotateSetting = logRotateSetting;

            Instance.Trace("Level:" + this.logWriteSetting.Level);
            Instance.Trace("LogRotate:" + this.logRotateSetting);
            Instance.Debug(METHOD_END);

        }

        /// <summary>
        /// ログ出力の設定をセットします。
        /// </summary>
        /// <param name="loglevel">ログレベル</param>
        /// <param name="logmode">ログ書き込みモード</param>
        /// <param name="logsize">ログバッファサイズ</param>
        /// <param name="logrotate">ローテーション設定情報</param>
        public void SetLogSetting(int loglevel, int logmode, int logsize, LogRotateSetting logrotate)
        {
            Instance.Debug(METHOD_START);

            // Values above the top are clamped: level 9 becomes Trace and mode 5 becomes
            // AlwaysWrite. Negative values are cast as they are, so a level of -1 fails every
            // level test and nothing is logged.
            LogWriteLevel l = ((int)LogWriteLevel.Trace < loglevel ? LogWriteLevel.Trace : (LogWriteLevel)loglevel);
            LogWriteMode m = ((int)LogWriteMode.AlwaysWrite < logmode ? LogWriteMode.AlwaysWrite : (LogWriteMode)logmode);
            // Changes the current LogWriteSetting object in place; after the other overload that
            // object is the caller's own instance, which changes too. BufferSizeLimit is taken as
            // given, so 0 makes buffer mode flush on every message.
            this.logWriteSetting.Level = l;
            this.logWriteSetting.Mode = m;
            this.logWriteSetting.BufferSizeLimit = logsize;
            this.logRotateSetting = logrotate;
            Instance.Trace("Level:" + this.logWriteSetting.Level);
            Instance.Trace("LogRotate:" + this.logRotateSetting);
            Instance.Debug(METHOD_END);

        }

        /// <summary>
        /// 出力機能を有効化する
        /// </summary>
        /// <param name="filepath">出力先ファイル名をフルパスで指定する文字列</param>
		public void EnableWriteLog(string filepath)
		{
            // The path is kept only if logging is enabled at this moment; a later SetLogSetting
            // that raises the level does not store it.
            if (this.logWriteSetting.Level > LogWriteLevel.Disable)
            {
                this.filePath = filepath;
            }

            // Runs at any level. When the path was stored, the Debug and Trace calls inside the
            // check and rotation go through Output to this same file.
            if (this.logRotateSetting.CheckLogFileLimitOver(filepath))
            {
                this.logRotateSetting.ExecuteRotate(filepath);
            }
		}

        /// <summary>
        /// 出力機能を無効化する
        /// </summary>
        public void DisableWriteLog()
        {
            lock (this.lockObj)
            {
                // バッファの内容は無効化する前に書き込む
                this.FlushLogBuffer();
                // The buffer is flushed first, above, because Flush writes to filePath.
                this.filePath = string.Empty;
            }
        }

        /// <summary>
        /// ログレベルがTraceの出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Trace(string message)
        {
            // Levels run from Disable 0 to Trace 6, and each method writes when the configured
            // level is at or above its own. With Info (4), Info, Warn, Error and Fatal are
            // written, but Debug and Trace are not.
            if (this.logWriteSetting.Level >= LogWriteLevel.Trace)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがDebug以上の場合出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Debug(string message)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Debug)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがInfo以上の場合出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Info(string message)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Info)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがWarn以上の場合出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Warn(string message)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Warn)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがError以上の場合出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Error(string message)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Error)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがFatal以上の場合出力を行います
        /// </summary>
        /// <param name="message">出力文字列</param>
        public void Fatal(string message)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Fatal)
            {
                this.Output(message);
            }
        }

        /// <summary>
        /// ログレベルがError以上の場合出力を行います
        /// </summary>
        /// <param name="e">継承元例外</param>
        public void Error(Exception e)
        {
            // Same threshold as Error(string), but the exception is written as several lines and
            // the buffer is flushed afterwards.
            if (this.logWriteSetting.Level >= LogWriteLevel.Error)
            {
                this.Output(e);
            }
        }

        /// <summary>
        /// ログレベルが致命的の場合出力を行います
        /// </summary>
        /// <param name="e">継承元例外</param>
        public void Fatal(Exception e)
        {
            if (this.logWriteSetting.Level >= LogWriteLevel.Fatal)
            {
                this.Output(e);
            }
        }
	}
}

/*
 * Holds the rotation policy for one log file and applies it. CheckLogFileLimitOver reports a file
 * as due when it is larger than FileSizeLimit, or when its creation time plus CycleNum days, weeks
 * or months lies before today. ExecuteRotate then shifts the numbered copies up by one and moves
 * the live file to "_1". WriteLog.EnableWriteLog calls the two in that order, and both write their
 * progress through WriteLog.Instance.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security.Permissions;


namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
    /// <summary>
    /// ログのローテーション実行周期
    /// </summary>
    public enum LogCycle
    {
        /// <summary>
        /// 日単位
        /// </summary>
        Daily = 0,
        /// <summary>
        /// 週単位
        /// </summary>
        Weekly,
        /// <summary>
        /// 月単位
        /// </summary>
        Monthly
    };

    /// <summary>
    /// ファイルローテーションのプロパティ
    /// </summary>
    public class LogRotateSetting
    {
        /// <summary>
        /// ログローテーションの間隔
        /// </summary>
        public LogCycle CycleTime { get; set; }

        /// <summary>
        /// ログ切り替え日数
        /// </summary>
        public int CycleNum { get; set; }

        /// <summary>
        /// ローテーション回数
        /// </summary>
        public int RotateNum { get; set; }

        /// <summary>
        /// ログローテーションのファイルサイズ上限
        /// </summary>
        public long FileSizeLimit { get; set; }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogRotateSetting()
        {
            // Defaults: rotate monthly or above 512 KB, keeping up to five numbered copies
            // (RotateNum - 1, see ExecuteRotate).
            this.CycleTime = LogCycle.Monthly;
            this.CycleNum = 1;
            this.RotateNum = 6;
            this.FileSizeLimit = 524288; // 1024 * 1024 / 2
        }

        /// <summary>
        /// ログファイルの容量が出力するファイルサイズを超過しているかチェック
        /// </summary>
        public bool CheckLogFileLimitOver(string filePath)
        {
            WriteLog.Instance.Debug(WriteLog.METHOD_START);
            WriteLog.Instance.Trace(String.Format("LogRotateSetting:{0}",this) );

            //　ログファイルの切り替えが必要かを返す用の変数
            bool islimitover = false;
            // ローテーションが必要かのチェック

            FileInfo file = new FileInfo(filePath);

            // ファイルが存在する場合
            if (file.Exists)
            {
                // ログファイルのファイルサイズ取得
                long filesize = file.Length;

                WriteLog.Instance.Trace("filesize:" + filesize);
                WriteLog.Instance.Trace("rotatesize:" + this.FileSizeLimit);

                // ファイルサイズ上限以上に達したか
                if (filesize > this.FileSizeLimit)
                {
                    // Strictly greater, so a file of exactly FileSizeLimit bytes is not rotated
                    // for size.
                    islimitover = true;
                }
                else
                {
                    // 保存設定が確認

                    // 当日の取得
                    DateTime nowDate = System.DateTime.Today;

                    // ログファイル作成日付を取得
                    DateTime createDate = file.CreationTime;

                    WriteLog.Instance.Trace("create date:" + createDate);
                    WriteLog.Instance.Trace("today date:" + nowDate);

                    // ローテーション設定値から日付を判定
                    if (this.CycleTime == LogCycle.Daily)
                    {
                        // Example: a file created at 14:00 on day 1, with Daily and CycleNum 1,
                        // gives 14:00 on day 2. Today is midnight, so the test first passes on day
                        // 3.
                        createDate = createDate.AddDays(this.CycleNum);
                    }
                    else if (this.CycleTime == LogCycle.Weekly)
                    {
                        createDate = createDate.AddDays(this.CycleNum * 7);
                    }
                    else if (this.CycleTime == LogCycle.Monthly)
                    {
                        // AddMonths keeps the day of the month where it exists and otherwise
                        // clamps it to the month's last day.
                        createDate = createDate.AddMonths(this.CycleNum);
                    }

                    WriteLog.Instance.Trace("cycle:" + this.CycleTime + "*" + this.CycleNum);
                    WriteLog.Instance.Trace("rotate date:" + createDate);

                    // 経過したら、ローテーションを行う
                    if (createDate < nowDate)
                    {
                        islimitover = true;
                    }
                }
            }
            WriteLog.Instance.Trace("ret:" + islimitover);
            WriteLog.Instance.Debug(WriteLog.METHOD_END);
            // false when the file does not exist, so a first run never rotates.
            return islimitover;
        }

        /// <summary>
        /// ログファイルのローテーションを実行する
        /// </summary>
        public void ExecuteRotate(string filePath)
        {
            // Strips ".log" only where it ends the path: "C:\logs\app.log" becomes "C:\logs\app",
            // and the newline swap restores any ".log" found earlier, as in "my.logs". Files then
            // move from the highest number down. With RotateNum 6, app_4.log goes to app_5.log and
            // so on down to app_1.log to app_2.log, and last the live file goes to app_1.log.
            // Counting down moves every copy before it could be overwritten; a RotateNum of 1 or
            // less moves nothing.
            WriteLog.Instance.Info(WriteLog.METHOD_START);

            // ファイルパスと拡張子に分ける
            string path = filePath.Replace(".log", "\n").TrimEnd('\n').Replace("\n", ".log");

            // ローテーションさせるログをチェック
            for (int i = this.RotateNum - 1; i > 0; i--)
            {
                // data_0.logが前回の移動対象
                string f = ((i == 1) ? filePath : path + "_" + (i - 1) + ".log");
                
                // mtr_data_0.log存在チェック
                if (File.Exists(f))
                {
                    // 移動先
                    string moveFile = path + "_" + i + ".log";
                    
                    // mtr_data_1.log存在チェック
                    if (File.Exists(moveFile))
                    {
                        // 既にあるログファイルは削除
                        File.Delete(moveFile);
                    }
                    // An existing destination is deleted first because File.Move throws when the
                    // target exists; this is how the oldest copy is discarded.
                    File.Move(f, moveFile);

					WriteLog.Instance.Trace("move src:" + f + "move dst:" + moveFile);
                }
            }

            // After this the live file no longer exists; the next WriteLog.Flush recreates it and
            // gives it a fresh creation time for the age test.
            WriteLog.Instance.Info(WriteLog.METHOD_END);
        }

        /// <summary>
        /// 文字化したログ設定を返します。
        /// </summary>
        public override string ToString()
        {
            // Used by the Trace lines here and in WriteLog.SetLogSetting; for the defaults it
            // gives "{ Cycle:Monthly / CycleNum:1 / FileSize:524288 / Rotate:6 }".
            return "{ " +
                "Cycle:"  + this.CycleTime.ToString() + " / " +
                "CycleNum:" + this.CycleNum.ToString() + " / " +
                "FileSize:"  + this.FileSizeLimit.ToString() + " / " +
                "Rotate:" + this.RotateNum.ToString() +
                " }";
        }
    }
}

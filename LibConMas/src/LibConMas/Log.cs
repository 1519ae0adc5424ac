/*
 * Writes timestamped, categorized log entries through one lazily created shared instance. Each
 * public static method passes a kind string to Output. Output drops the entry if the configuration
 * denies its kind or section; otherwise it appends a header line and the formatted message to a
 * file named after the current day. The open writer and the year, month and day it was opened for
 * are shared state. When the day changes, a new file is opened and CleanUp deletes date-named
 * files older than LogKeepDuration days. Failures inside Output and CleanUp are swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace LibConMas
{
    /// <summary>
    /// ログ
    /// </summary>
    public class Log : IDisposable
    {
        private static Log instance = null;

        /// <summary>
        /// Creates the single instance on first access; every static logging method goes through
        /// this property.
        /// </summary>
        private static Log Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Log();
                }
                return instance;
            }
        }

        private Log()
        {
        }

        /// <summary>
        /// Read by CleanUp each time a daily file is opened, so a change takes effect at the next
        /// first write or day change.
        /// </summary>
        private static int logkeepDuration = 30;
        /// <summary>
        /// ログの保持期間（日）
        /// </summary>
        public static int LogKeepDuration
        {
            get => logkeepDuration;
            set => logkeepDuration = value;
        }

        private void CleanUp()
        {
            // The cutoff day is formatted as yyMMdd and parsed as an integer. File names then
            // compare numerically in date order, because year, month and day run from most to
            // least significant.
            var threshold = int.Parse(DateTime.Now.AddDays(-1 * logkeepDuration).ToString("yyMMdd"));
            try
            {
                // Only *.log files in the active directory are considered; if listing the
                // directory fails, cleanup is abandoned silently.
                var files = Directory.GetFiles(ActualLogDirectory, "*.log");
                // The pattern is unanchored, so it only requires six consecutive digits somewhere
                // in the name. A name that then fails int.Parse throws, and the per-file catch
                // skips that file.
                var fileNameRegex = new Regex(@"\d{6}");
                foreach (var file in files)
                {
                    try
                    {
                        var fileName = Path.GetFileNameWithoutExtension(file);
                        // Files dated strictly before the cutoff are deleted; the cutoff day
                        // itself is kept.
                        if (fileNameRegex.IsMatch(fileName) && int.Parse(fileName) < threshold)
                        {
                            File.Delete(file);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ログ単位時系列にファイル名を作成します
        /// </summary>
        /// <param name="time">時刻</param>
        /// <returns>ファイル名</returns>
        private string CreateLogFileName(DateTime time)
        {
            // Names each file yyMMdd.log in the active directory, which is the format CleanUp
            // parses back.
            return Path.Combine(ActualLogDirectory, time.ToString("yyMMdd") + @".log");
        }

        /// <summary>
        /// ログファイル出力先。
        /// </summary>
        public static string LogDirectory { get; set; }

        /// <summary>
        /// ログファイル出力先。
        /// </summary>
        private string ActualLogDirectory => LogDirectory ?? LibConMas.LogDirectory;

        /// <summary>
        /// Records the day the current writer belongs to; Output compares these three fields to
        /// detect a day change.
        /// </summary>
        private void SetLogDate(DateTime time)
        {
            year = time.Year;
            month = time.Month;
            day = time.Day;
        }

        /// <summary>
        /// 出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        private void Output(string kind, string section, string format, params object[] args)
        {
            try
            {
                var now = DateTime.Now;

                var config = LibConMasConfig.Instance;

                // Entries whose kind or section is in the configuration's deny lists are dropped
                // before any file is touched.
                if (config.DenyLogKinds.Contains(kind))
                {
                    return;
                }
                if (config.DenyLogSections.Contains(section))
                {
                    return;
                }

                // A file is opened on the first write and whenever the calendar day differs from
                // the recorded one. Append mode means a restart on the same day adds to the
                // existing file.
                if (writer == null || now.Year != year || now.Month != month || now.Day != day)
                {
                    writer?.Dispose();
                    writer = new StreamWriter(CreateLogFileName(now), true, Encoding.UTF8);
                    SetLogDate(now);
                    // 古いログファイルをクリーンアップし始める
                    CleanUp();
                }
                // Header line: time with four fractional-second digits, then the kind and the
                // section; the message follows on the next line.
                writer.WriteLine(@"---- {0} {1} {2}", now.ToString(@"HH:mm:ss.ffff"), kind, section);
                // format is used as a composite format string, with args substituted by
                // String.Format rules.
                writer.WriteLine(format, args);
                // Flushing after every entry keeps each entry in the file even if Dispose is never
                // called.
                writer.Flush();
            }
            catch
            {
                // いかなるエラーも噛み殺す
            }
        }

        /// <summary>
        /// 例外発生情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="exception">例外</param>
        public static void Exception(string section, Exception exception)
        {
            // The message and the stack trace are joined with a newline and passed as the single
            // argument of a plain "{0}" format.
            Instance.Output("exception", section, "{0}",
                exception.Message + Environment.NewLine + exception.StackTrace);
        }

        /// <summary>
        /// デバッグ情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        public static void Debug(string section, string format, params object[] args)
        {
            Instance.Output("debug", section, format, args);
        }

        /// <summary>
        /// 通知情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        public static void Info(string section, string format, params object[] args)
        {
            Instance.Output("info", section, format, args);
        }

        /// <summary>
        /// 警告情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        public static void Warn(string section, string format, params object[] args)
        {
            Instance.Output("warn", section, format, args);
        }

        /// <summary>
        /// エラー情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        public static void Error(string section, string format, params object[] args)
        {
            Instance.Output("error", section, format, args);
        }

        /// <summary>
        /// 致命的なエラー情報を出力します。
        /// </summary>
        /// <param name="section">種別</param>
        /// <param name="format">書式</param>
        /// <param name="args">引数</param>
        public static void Fatal(string section, string format, params object[] args)
        {
            Instance.Output("fatal", section, format, args);
        }

        /// <summary>
        /// オブジェクトの破棄を行います。
        /// </summary>
        public void Dispose()
        {
            // Closes the current daily file. Because writer becomes null, a later Output call
            // would open the file again.
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
                writer = null;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// State shared by all Output calls: the open daily file and the date it belongs to.
        /// </summary>
        private StreamWriter writer;
        private int year;
        private int month;
        private int day;
    }
}

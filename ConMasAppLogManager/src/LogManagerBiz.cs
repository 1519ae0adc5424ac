/*
 * Tidies a client log folder in one pass. The constructor reads the folder and the retention days
 * from app settings. Execute then packs each non-zip file into a zip named by the part of its path
 * before '@', deleting the original once it is stored. Afterwards it removes zips whose date-style
 * name is older than the retention period. RetryCount is state shared by ArchiveFile and AddZip
 * and is reset for each file.
 */
namespace ConMasAppLogManager
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Configuration;

    /// <summary>
    /// ログ管理
    /// </summary>
    internal class LogManagerBiz
    {
        /// <summary>
        /// ログフォルダパス
        /// </summary>
        private string LogDirectoryPath
        {
            get;
            set;
        }

        /// <summary>
        /// ログ保持期間
        /// </summary>
        private int DeleteDay
        {
            get;
            set;
        }

        /// <summary>
        /// リトライ回数
        /// </summary>
        private int RetryCount = 3;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogManagerBiz()
        {
            this.Init();
        }
        /// <summary>
        /// Failures are logged and rethrown, so construction fails and Execute is never reached; a
        /// missing or non-numeric DeleteAfterDay also makes int.Parse throw.
        /// </summary>
        private void Init()
        {
            try
            {
                this.LogDirectoryPath = Path.Combine(
                    ConfigurationManager.AppSettings["ClientSettings"],
                    @"recovery\logs");

                if(!Directory.Exists(this.LogDirectoryPath))
                {
                    Console.WriteLine(string.Format("Not Found:{0}", this.LogDirectoryPath));
                    throw new Exception(string.Format("Not Found:{0}", this.LogDirectoryPath));
                }

                this.DeleteDay = int.Parse(ConfigurationManager.AppSettings["DeleteAfterDay"]);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Global.logger.Error(ex);
                throw ex;
            }


        }

        /// <summary>
        /// 実行
        /// </summary>
        public void Execute()
        {
            // Errors from either step are only logged here, so a failure while archiving skips
            // pruning without ending the process with an exception.
            try
            {
                Global.logger.Info(string.Format("LogDirectoryPath={0}", this.LogDirectoryPath));
                Global.logger.Info(string.Format("DeleteDay={0}", this.DeleteDay));

                //⓵ログ圧縮
                this.ArchiveFile();

                //②圧縮ファイル削除
                this.DeleteArchiveFile();
            }
            catch (Exception ex)
            {
                Global.logger.Info(ex);

                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 圧縮
        /// </summary>
        private void ArchiveFile()
        {
            Global.logger.Info("Archive Start");

            //ログファイルの圧縮
            foreach (string fileName in Directory.GetFiles(this.LogDirectoryPath))
            {
                Console.WriteLine(fileName);

                if (Path.GetExtension(fileName).ToUpper() != ".ZIP")
                {
                    string zipName = Path.Combine(this.LogDirectoryPath, fileName.Split('@')[0] + ".zip");

                    Console.WriteLine(zipName);

                    // Resetting gives each file its own budget: one attempt plus up to three
                    // retries in AddZip.
                    this.RetryCount = 0;

                    try
                    {
                        this.AddZip(fileName, zipName);
                    }
                    catch (Exception)
                    {
                        // A file that could not be added stays in place and is tried again on the
                        // next run.
                        continue;
                    }

                    Global.logger.Info(string.Format("fileName={0} → zipName={1}", fileName, zipName));

                    File.Delete(fileName);
                }
            }

            Global.logger.Info("Archive End");
        }

        /// <summary>
        /// zipファイルへ追記
        /// </summary>
        /// <param name="fileName">格納ファイル名</param>
        /// <param name="zipFileName">zipファイル名</param>
        private void AddZip(string fileName, string zipFileName)
        {
            try
            {
                FileInfo fInfo = new FileInfo(fileName);
                // Update mode opens the zip or creates it, so files sharing a prefix accumulate in
                // one archive; each entry takes the bare file name.
                using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Update))
                {
                    archive.CreateEntryFromFile(fileName, fInfo.Name);
                    archive.Dispose();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Global.logger.Info(ex);

                // After three failed retries the error is rethrown so the original file is kept.
                if(this.RetryCount < 3)
                {
                    this.RetryCount++;
                    // Each retry waits a second and recurses, so a file that stays locked is tried
                    // four times over about three seconds.
                    System.Threading.Thread.Sleep(1000);

                    this.AddZip(fileName, zipFileName);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        private void DeleteArchiveFile()
        {
            Global.logger.Info("DeleteArchiveFile Start");

            DateTime vDate;
            string dateString=string.Empty;


            // The cutoff keeps the current time of day, so with DeleteDay 7 a zip named for the
            // day exactly seven days ago parses as that day's midnight and counts as expired.
            DateTime dt = DateTime.Now.AddDays(-1 * this.DeleteDay);


            Global.logger.Info(string.Format("delete date={0}", dt.ToString("yyyy/MM/dd")));

            //ログ圧縮ファイルの適用期間外の削除
            foreach (string fileName in Directory.GetFiles(this.LogDirectoryPath))
            {
                Console.WriteLine(fileName);

                if (Path.GetExtension(fileName).ToUpper() == ".ZIP")
                {
                    dateString = Path.GetFileNameWithoutExtension(fileName);

                    // A name like 20240131 becomes 2024/01/31 so TryParse can read it; a name
                    // shorter than six characters is skipped.
                    if (dateString.Length < 6)
                    {
                        continue;
                    }

                    dateString = dateString.Insert(6, "/").Insert(4, "/");

                    // Names that do not parse as a date once the slashes are inserted are kept
                    // whatever their age.
                    if (DateTime.TryParse(dateString,out vDate))
                    {
                        Console.WriteLine(string.Format("delete zip={0}", fileName));

                        // This message is written before the age check, so it also appears for
                        // archives that are kept.
                        Global.logger.Info(string.Format("delete zip={0}", fileName));

                        if (vDate < DateTime.Now.AddDays(-1 * this.DeleteDay))
                        {
                            File.Delete(fileName);
                        }
                    }
                }
            }

            Global.logger.Info("DeleteArchiveFile End");
        }
    }
}

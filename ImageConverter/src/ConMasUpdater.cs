/*
 * Windows form that updates an installed server in place, run either by hand or automatically when
 * a user name is passed on the command line. IsValid checks the database connection, the install
 * folder and the ConMasManager.dll version. UpdateServer then copies the local Server tree over
 * the target folder through the recursive CopyDirectory. ExecuteScript runs SQL statements read
 * from scripts.xml, and the password-history methods copy current user passwords into
 * history_user_password. All of them share _connectionString, and each step reports through
 * progressBar1 and the count labels, repainting them directly because the work runs on the UI
 * thread. WriteLog and WriteCsv append Shift_JIS text to files in the working directory.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.Data.Common;
using System.Data;
using System.IO.Compression;
using System.Diagnostics;
using System.Xml.Linq;
using System.Linq;
using System.Xml.Serialization;
using Devart.Data.PostgreSql;

namespace ImageConverter
{
    public partial class ConMasUpdater : System.Windows.Forms.Form
    {
        public const string TARGET_DEF_XML_NAME = "TargetDef.xml"; //バックアップ対象の帳票定義
        public const string TARGET_REP_XML_NAME = "TargetRep.xml"; //バックアップ対象の入力帳票

        public XElement targetXml;

        /// <summary>
        /// Relative paths, so the Error folder is resolved against the process's current working
        /// directory, the same place WriteLog and WriteCsv write to.
        /// </summary>
        public const string ERROR_DEF_XML_NAME = @"Error\" + "ErrorDef.xml";  //帳票定義エラーリスト
        public const string ERROR_REP_XML_NAME = @"Error\" + "ErrorRep.xml";  //入力帳票エラーリスト

        public XElement errorXml;

        public XElement warningXml;
        public const string WARNING_REV_XML_NAME = @"Error\" + "Warning.xml";

        /// <summary>データベース接続情報</summary>
        private const string CONNECTTION_TEMPLETE =
                "User Id={4};Password={1};Host={2};Database={0};Port={3};Unicode=True;";

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// progressBar1, countLabel and totalLabel show progress within the current step;
        /// InitProgress resets them and each step advances them. baseCountLabel is the separate
        /// counter that CountUp advances.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.Label totalLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label baseTotalLabel;
        private System.Windows.Forms.Label baseCountLabel;
        private System.Windows.Forms.TextBox databaseText;
        private System.Windows.Forms.TextBox passwordText;
        private System.Windows.Forms.Label databaseLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox installFolderText;
        private System.Windows.Forms.Panel userPanel;
        private System.Windows.Forms.Label progressName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox hostName;
        private System.Windows.Forms.Button step2;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox portNoText;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox UserIdText;

        /// <summary>バージョン情報</summary>
        private string _version = string.Empty;

        /// <summary>
        /// Connection string used by every database call here (IsValid, ExecuteScript and both
        /// password-history methods), so it must be filled before any of them runs; while it is
        /// still empty, IsValid fails at connection.Open and shows the database error.
        /// </summary>
        public string _connectionString = string.Empty;

        /// <summary>帳票サーバーデータディレクトリ情報</summary>
        private string _userName = string.Empty;
        /// <summary>
        /// Read only by IsValid, which trims it before every check. UpdateServer in manual mode
        /// takes its target from installFolderText instead.
        /// </summary>
        public string _installDir = String.Empty;
        public string _conmasadmin = String.Empty;
        public string _conmasadminPw = String.Empty;


        public string FORM = "帳票定義";
        public string REPORT = "入力帳票";


        /// <summary>
        /// Shown to the user through MessageBox; each pair is joined with a line break, for example
        /// DB_CONNECT_ERROR1 followed by DB_CONNECT_ERROR2 when the connection test fails.
        /// </summary>
        public string DB_CONNECT_ERROR1 = "Database接続に失敗しました。";
        public string DB_CONNECT_ERROR2 = "database, passwordを確認してください。";
        public string INSTALL_FOLDER_ERROR1 = "インストールフォルダが存在しません。";
        public string INSTALL_FOLDER_ERROR2 = "正しいインストールフォルダを指定してください。";
        public string INSTALL_FOLDER_ERROR3 = "ConMasManagerがインストールされていないか、インストールフォルダが間違っている可能性があります。";
        public string INSTALL_FOLDER_ERROR4 = "正しいインストールフォルダを指定してください。";
        public string INSTALL_FOLDER_ERROR5 = "現在インストールされているバージョンは'4.0'より以前のバージョンです。";
        public string INSTALL_FOLDER_ERROR6 = "先に '4.0' へアップデートしてください。";
        public string INSTALL_FOLDER_ERROR7 = "現在インストールされているバージョンは'4.0.4370'より以前のバージョンです。";
        public string INSTALL_FOLDER_ERROR8 = "先に '4.0.4370' へアップデートしてください。";
        public string COMPLETE_MESSAGE = "正常にアップデートされました。";
        public string EXECUTE_MESSAGE = "実行しますか。";
        public string BUILD_IN_MESSAGE = "Ver3.0向けのデモ定義をインストールしますか。";
        public string COMPLETED = "既に移行処理を完了されています。処理出来ません。";
        public string NOTHING_SHEET_IMAGE = "シート背景画像がありません。ページ:";

        //公開帳票ゴミ箱
        public string REP_REVISON_WARNING = "この帳票は公開ステータスが不明なため、公開帳票としてゴミ箱に入りました。確認お願いします。";
        //重複ユーザーID
        public string DUL_USER = "重複しています。別のユーザーIDを指定して下さい。";
        public string ADMIN_MESSEGE = "管理者ユーザーＩＤ、パスワードを設定して下さい。";
        /// <summary>
        /// The three DEF_REVISION_WARNING texts carry a {0} placeholder, so they have to pass
        /// through String.Format with the related definition ID before they are shown.
        /// </summary>
        public string DEF_REVISION_WARNING01 = "帳票定義ID={0}を元IDとして公開されている帳票定義です。";
        public string DEF_REVISION_WARNING02 = "この帳票定義に全履歴が紐付けられました。元ID={0}";
        public string DEF_REVISION_WARNING03 = "この帳票定義は独立した帳票定義となりました。元ID={0}";
        public string COPY_MESSEGE = "一覧の内容はクリップボードコピーする事が出来ます。";

        public string INSTALL_FW_VERSION_ERROR = "First, Please install .NET Framework 4.5.2 or later.";

        public string INSTALL_FW_VERSION_ERROR2 = "First, Please install .NET Framework 4.7.2 or later.";
        /// <summary>
        /// Environment.GetCommandLineArgs puts the program path at index 0, so args[1] is the first
        /// real argument. A non-empty one switches to automatic mode, where the update starts as
        /// soon as the window is first activated. Any exception is shown and logged but not
        /// rethrown, so the form still opens.
        /// </summary>
        public ConMasUpdater()
        {
            try
            {
                InitializeComponent();

                string[] args = Environment.GetCommandLineArgs();

                if (args.Count() > 1)
                {
                    _userName = args[1];
                }

                if (!String.IsNullOrEmpty(_userName))
                {
                    Activated += new EventHandler(AtFirstMethod);
                    WriteLog("***** 自動モードで起動 *****");
                }
                else
                {
                    WriteLog("***** 手動モードで起動 *****");
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show("Initialize error." + Environment.NewLine + ex.ToString());
                ConMasUpdater.WriteLog("Initialize error." + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Unsubscribes itself first so the update runs only once, even if the window is activated
        /// again later. Removing a new delegate works because delegates compare equal by target and
        /// method. The user panel is disabled and the form repainted before ConvertData blocks the
        /// UI thread, so the locked state is visible while the update runs.
        /// </summary>
        private void AtFirstMethod(object sender, EventArgs e)
        {
            Activated -= new EventHandler(AtFirstMethod);
            userPanel.Enabled = false;
            this.Update();

            ConvertData();
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first failure: database connection, install
        /// folder, ConMasManager.dll present, then its version. Each failure shows a message box
        /// and returns false. Unexpected exceptions go to the caller.
        /// </summary>
        private bool IsValid()
        {
            try
            {
                bool valid = false;

                #region DB接続
                // A connection that opens and closes without error is the only test made here; any
                // exception from Open is treated as bad credentials or a bad database name.
                using (PgSqlConnection connection = new PgSqlConnection(_connectionString))
                {
                    try
                    {
                        connection.Open();
                        connection.Close();
                    }
                    catch
                    {
                        MessageBox.Show(DB_CONNECT_ERROR1
                            + Environment.NewLine
                            + DB_CONNECT_ERROR2);
                        return valid;
                    }
                }
                #endregion

                if (!Directory.Exists(_installDir.Trim()))
                {
                    MessageBox.Show(INSTALL_FOLDER_ERROR1
                        + Environment.NewLine
                        + INSTALL_FOLDER_ERROR2);
                    return valid;
                }

                if (!File.Exists(_installDir.Trim() + "\\ConMasManager\\bin\\ConMasManager.dll"))
                {
                    MessageBox.Show(INSTALL_FOLDER_ERROR3
                        + Environment.NewLine
                        + INSTALL_FOLDER_ERROR4);
                    return valid;
                }

                #region ver4.0チェック
                Version conMasManeVersion = new Version(FileVersionInfo.GetVersionInfo(_installDir.Trim() + "\\ConMasManager\\bin\\ConMasManager.dll").ProductVersion);
                if (conMasManeVersion.CompareTo(new Version("4.0.0000.0")) < 0)
                {
                    MessageBox.Show(INSTALL_FOLDER_ERROR5
                        + Environment.NewLine
                        + INSTALL_FOLDER_ERROR6);
                    return valid;
                }
                #endregion
                valid = true;
                return valid;



            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Leaves the bar at Value 0 and Maximum 1 and both labels showing 0 and 1. Callers that
        /// know the real number of steps overwrite Maximum and totalLabel afterwards, as
        /// ExecuteScript does.
        /// </summary>
        private void InitProgress()
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 0;
            progressBar1.Value = 0;
            countLabel.Text = "0";
            countLabel.Update();
            totalLabel.Text = "0";
            totalLabel.Update();
            progressBar1.Maximum = 1;
            totalLabel.Text = progressBar1.Maximum.ToString();
            totalLabel.Update();
        }

        /// <summary>
        /// Increments the number shown in baseCountLabel by one; if the label text is not an
        /// integer, the counter restarts at 0 instead of throwing.
        /// </summary>
        private void CountUp()
        {
            int countNumber = 0;

            if (int.TryParse(baseCountLabel.Text, out countNumber))
            {
                countNumber++;
                baseCountLabel.Text = countNumber.ToString();
            }
            else
            {
                baseCountLabel.Text = "0";
            }

            baseCountLabel.Update();
        }

        /// <summary>
        /// Appends one line, made of the local time, a tab and the message, to ConMasUpdater.log in
        /// the working directory. In a custom format string the slash is replaced by the culture's
        /// date separator. All errors are swallowed so logging can never stop the caller. Being
        /// static lets the constructor's catch block use it.
        /// </summary>
        private static void WriteLog(string result)
        {
            try
            {
                string fileName = "ConMasUpdater.log";
                DateTime now = DateTime.Now;
                string nowString = now.ToString("yyyy/MM/dd HH:mm:ss" + "\t");
                Encoding encoding = Encoding.GetEncoding("Shift_JIS");

                StreamWriter stream = new StreamWriter(fileName, true, encoding);
                stream.WriteLine(nowString + result);
                stream.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Appends one caller-formatted line to ConMasUpdaterResult.csv. The header row
        /// (identifier, previous DLL version, current DLL version, current version.xml version) is
        /// written only when the file does not exist yet, so the caller's text should follow that
        /// column order. Errors are swallowed as in WriteLog.
        /// </summary>
        private static void WriteCsv(string result)
        {
            try
            {
                string fileName = "ConMasUpdaterResult.csv";
                DateTime now = DateTime.Now;
                string nowString = now.ToString("yyyy/MM/dd HH:mm:ss" + "\t");
                Encoding encoding = Encoding.GetEncoding("Shift_JIS");

                if (!File.Exists(fileName))
                {
                    using (StreamWriter stream = new StreamWriter(fileName, true, encoding))
                    {
                        stream.WriteLine("識別子,前DLLバージョン,現DLLバージョン,現version.xmlバージョン");
                        stream.Close();
                    }
                }

                StreamWriter stream1 = new StreamWriter(fileName, true, encoding);
                stream1.WriteLine(result);

                stream1.Close();
            }
            catch
            { }
        }
        /// <summary>
        /// サーバーの更新を行います。
        /// </summary>
        /// <param name="directoryName">指定ディレクトリがある場合は、その中身を更新して終了</param>
        private void UpdateServer(string directoryName = "")
        {
            try
            {
                // Relative to the working directory, like the log files.
                string directoryPath = @"Server";

                if (!String.IsNullOrEmpty(directoryName))
                {
                    directoryPath = directoryName;
                }
                InitProgress();
                progressBar1.Maximum = 1;
                totalLabel.Text = progressBar1.Maximum.ToString();
                totalLabel.Update();

                string userDirectoryPath = string.Empty;


                // In manual mode the target is whatever the user typed. In automatic mode it comes
                // from the cloudPath app setting with the user name in {0}; a setting of X\{0} and
                // the argument abc give X\abc.
                if (String.IsNullOrEmpty(_userName))
                {
                    userDirectoryPath = installFolderText.Text.Trim();
                }
                else
                {
                    userDirectoryPath = String.Format(ConfigurationManager.AppSettings["cloudPath"], _userName);
                }

                // Unlike CopyDirectory, this refuses to create the root target, so a wrong path or
                // user name fails here instead of producing a new empty tree.
                if (!Directory.Exists(userDirectoryPath))
                {
                    throw new Exception("No install directory error.");
                }

                CopyDirectory(directoryPath, userDirectoryPath);

                // The whole copy counts as a single progress step, matching the Maximum of 1 set
                // above.
                progressBar1.Value += 1;
                countLabel.Text = progressBar1.Value.ToString();
                countLabel.Update();

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Recursively copies a folder tree, overwriting existing files except in the cases handled
        /// below. A destination folder is created only when missing, and only then does it get the
        /// source folder's attributes. Folders that already exist keep their own attributes.
        /// </summary>
        public static void CopyDirectory(string sourceDirName, string destDirName)
        {
            try
            {
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                    File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
                }

                // Guarantees a trailing separator so later names can be appended by plain string
                // concatenation.
                if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
                    destDirName = destDirName + Path.DirectorySeparatorChar;
                string[] files = Directory.GetFiles(sourceDirName);

                foreach (string file in files)
                {
                    FileInfo fle = new FileInfo(file);

                    // Names are compared in upper case, so these checks ignore case. Thumbs.db is
                    // never copied, and an existing copy at the destination is deleted; a failed
                    // delete is ignored.
                    if (fle.Name.ToUpper() == "THUMBS.DB")
                    {
                        //ファイルロック対策
                        try
                        {
                            if (File.Exists(Path.Combine(destDirName, fle.Name)))
                            {
                                File.Delete(Path.Combine(destDirName, fle.Name));

                            }
                        }
                        catch { }
                        continue;
                    }
                    else if (fle.Name.ToUpper() == "LIBXL.DLL")
                    {
                        if (File.Exists(destDirName + Path.GetFileName(file)))
                        {
                            continue;
                        }
                    }
                    else if (fle.Name.ToUpper() == "GSDLL32.DLL")
                    {
                        if (File.Exists(destDirName + Path.GetFileName(file)))
                        {
                            continue;
                        }
                    }
                    else if (fle.Name.ToUpper() == "GSDLL64.DLL")
                    {
                        if (File.Exists(destDirName + Path.GetFileName(file)))
                        {
                            continue;
                        }
                    }
                    else if (fle.Name.ToUpper() == "CONMASCREATEDW.EXE.CONFIG")
                    {
                        if (File.Exists(destDirName + Path.GetFileName(file)))
                        {
                            continue;
                        }
                    }
                    // Every other file overwrites its destination copy.
                    File.Copy(file, destDirName + Path.GetFileName(file), true);

                }
                // Subfolders are handled by recursion, so the whole depth of the source tree is
                // copied.
                string[] directories = Directory.GetDirectories(sourceDirName);
                foreach (string direc in directories)
                {
                    CopyDirectory(direc, destDirName + Path.GetFileName(direc));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs each script element of scripts.xml, or of the given file, as one SQL batch in its
        /// own transaction on a single shared connection. It returns without doing anything if the
        /// file is missing or has no script element.
        /// </summary>
        private void ExecuteScript(string fileName = "")
        {
            try
            {
                InitProgress();

                string scriptFileName = "scripts.xml";

                if (!String.IsNullOrEmpty(fileName))
                {
                    scriptFileName = fileName;
                }

                if (!File.Exists(scriptFileName))
                {
                    return;
                }

                XElement scriptXml = XElement.Load(scriptFileName);

                if (scriptXml.Element("script") == null)
                {
                    return;
                }

                using (PgSqlConnection connection = new PgSqlConnection(_connectionString))
                {
                    connection.Open();

                    using (PgSqlCommand command = new PgSqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = CommandType.Text;
                        // Timeout in seconds, a little over an hour per statement.
                        command.CommandTimeout = 3660;

                        // One progress step per script. Tolerated failures do not advance the bar,
                        // so the count can finish below the total.
                        progressBar1.Maximum = scriptXml.Elements("script").Count();
                        totalLabel.Text = progressBar1.Maximum.ToString();
                        totalLabel.Update();

                        foreach (XElement Element in scriptXml.Elements("script"))
                        {
                            // Because each script commits separately, a failure stops the loop but
                            // keeps every script already committed.
                            connection.BeginTransaction();
                            try
                            {
                                command.CommandText = Element.Value;
                                command.ExecuteNonQuery();
                                connection.Commit();

                                progressBar1.Value += 1;
                                countLabel.Text = progressBar1.Value.ToString();
                                countLabel.Update();

                                Application.DoEvents();
                            }
                            catch (PgSqlException PGEx)
                            {
                                ConMasUpdater.WriteLog(String.Format("errorCommand={0}", command.CommandText));
                                connection.Rollback();
                                // Errors with these SQLSTATE codes are logged, rolled back and
                                // skipped, so running the scripts again over objects that already
                                // exist does not abort the run. Any other code is rethrown and
                                // ends the loop.
                                if (PGEx.ErrorCode != "42701" //duplicate_column
                                    && PGEx.ErrorCode != "42P07" //duplicate_table
                                    && PGEx.ErrorCode != "42704" //undefined_object
                                    && PGEx.ErrorCode != "23505" //一意の制約違反エラーを避ける
                                    && PGEx.ErrorCode != "42710") //同じオブジェクトが２回登録されているエラー
                                {
                                    throw PGEx;
                                }
                            }
                            catch (Exception ex)
                            {
                                ConMasUpdater.WriteLog(String.Format("errorCommand={0}", command.CommandText));
                                connection.Rollback();
                                throw ex;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// COUNT always returns exactly one row and skips rows whose history_id is NULL, so the
        /// result is true only when at least one row has an ID.
        /// </summary>
        private bool IsExistRecordPasswordHistory()
        {
            bool isExist = false;

            using (PgSqlConnection connection = new PgSqlConnection(_connectionString))
            {
                connection.Open();

                using (PgSqlDataAdapter adapter = new PgSqlDataAdapter())
                {
                    using (PgSqlCommand command = new PgSqlCommand())
                    {
                        command.Connection = connection;
                        command.CommandType = CommandType.Text;
                        command.CommandText = "SELECT COUNT(history_id) FROM history_user_password";
                        adapter.SelectCommand = command;
                        command.Parameters.Clear();

                        using (DataTable dt = new DataTable())
                        {
                            adapter.Fill(dt);

                            if (dt.Rows.Count > 0 && int.Parse(dt.Rows[00][0].ToString()) > 0)
                            {
                                isExist = true;
                            }
                        }
                    }
                }
            }
            return isExist;
        }

        /// <summary>
        /// Copies the current user ID and password of every MST_USER row into history_user_password
        /// inside a single transaction, so any failure rolls back every insert. With no users, the
        /// transaction commits having written nothing. PostgreSQL folds the unquoted column names
        /// to lower case, which is why the rows are read as user_id and password.
        /// </summary>
        private void InsertHistoryUserPassword()
        {
            try
            {
                using (PgSqlConnection connection = new PgSqlConnection(_connectionString))
                {
                    connection.Open();
                    using (PgSqlDataAdapter adapter = new PgSqlDataAdapter())
                    {
                        using (PgSqlCommand command = new PgSqlCommand())
                        {
                            command.Connection = connection;
                            command.CommandType = CommandType.Text;
                            connection.BeginTransaction();
                            try
                            {
                                command.CommandText = @"SELECT USER_ID, PASSWORD FROM MST_USER";
                                adapter.SelectCommand = command;
                                command.Parameters.Clear();

                                using (DataTable dt = new DataTable())
                                {
                                    adapter.Fill(dt);

                                    if (dt.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dt.Rows)
                                        {
                                            string historyId = string.Empty;
                                            // The ID is the current minute as twelve digits
                                            // followed by the next sequence value; sequence value
                                            // 57 gives the twelve-digit stamp followed by 57.
                                            // GetSequence reuses this command, replacing its text
                                            // and clearing its parameters, so it has to run before
                                            // the insert text and parameters are set below.
                                            historyId = DateTime.Now.ToString("yyyyMMddHHmm") + this.GetSequence(command, "history_user_password_seq", "nextval");

                                            //ユーザー情報挿入
                                            StringBuilder sb = new StringBuilder();
                                            sb.Clear();
                                            sb.Append(" INSERT INTO history_user_password");
                                            sb.Append(" (");
                                            sb.Append("   history_id");
                                            sb.Append("  ,user_id");
                                            sb.Append("  ,password");
                                            sb.Append("  ,sys_regist_time");
                                            sb.Append(" ) VALUES (");
                                            sb.Append("   :history_id");
                                            sb.Append("  ,:user_id");
                                            sb.Append("  ,:password");
                                            sb.Append("  ,:sys_regist_time");
                                            sb.Append(" )");

                                            command.CommandText = sb.ToString();
                                            command.Parameters.Clear();
                                            command.Parameters.Add("history_id", historyId);
                                            command.Parameters.Add("user_id", dr["user_id"].ToString());
                                            command.Parameters.Add("password", dr["password"].ToString());
                                            // Each row gets its own timestamp taken at insert
                                            // time, not one time for the whole batch.
                                            command.Parameters.Add("sys_regist_time", DateTime.Now);
                                            command.ExecuteNonQuery();
                                        }
                                    }
                                }

                                connection.Commit();
                            }
                            catch (Exception ex)
                            {
                                connection.Rollback();
                                throw ex;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Formats sequenceType as the SQL function to call, so "nextval" with
        /// history_user_password_seq runs SELECT nextval('history_user_password_seq'). Returns 0 if
        /// no row comes back or the value is not positive. It runs on the caller's command and so
        /// inside the caller's transaction, but PostgreSQL does not roll back nextval, so a
        /// rolled-back batch leaves gaps in the sequence.
        /// </summary>
        private int GetSequence(PgSqlCommand command, string sequenceName, string sequenceType)
        {
            int sequence = 0;

            string oracleSequence = sequenceType;

            using (PgSqlDataAdapter adapter = new PgSqlDataAdapter())
            {
                command.CommandText = string.Format("SELECT {0}('{1}');", oracleSequence, sequenceName);
                adapter.SelectCommand = command;
                command.Parameters.Clear();

                using (DataTable dt = new DataTable())
                {
                    adapter.Fill(dt);

                    if (dt.Rows.Count > 0 && int.Parse(dt.Rows[0][0].ToString()) > 0)
                    {
                        sequence = int.Parse(dt.Rows[0][0].ToString());
                    }
                }
            }

            return sequence;
        }
    }

}

/*
 * Base class for report business logic, with three concerns: reading PostgreSQL sequence values,
 * adding audit parameters (terminal, timestamp, user) to commands, and locking or unlocking a top
 * record using SQL text taken from queryXml. It also keeps per-session temporary files under the
 * ClientSettings folder, in temp\{SessionID}\ with image\ and fd\ subfolders. The public entry
 * points (Lock, Unlock, LockWorkflow, UnlockWorkflow) first store the ConMasPage in the page
 * field, because the audit and temporary-file helpers read the session and user from it. Each
 * entry point opens its own transaction and commits or rolls back before returning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using System.Drawing.Imaging;
using System.IO;
using System.Configuration;
using Wellarix.BrilaTra.Util;
using Ionic.Zip;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Biz
{
    public class ReportBase : BaseBiz
    {

        protected string xmlFileName = "DefinitionBiz.xml";
        /// <summary>
        /// Passed to GetSequence. These are protected instance fields rather than constants, so a
        /// subclass can assign different sequence names before the id methods run.
        /// </summary>
        protected string topIdSeqName = "def_top_def_top_id_seq";
        protected string sheetIdSeqName = "def_sheet_def_sheet_id_seq";
        /// <summary>
        /// Name patterns for temporary files, filled with string.Format; for example,
        /// string.Format(tempLayerImage, 3, 5) yields "tempLayerImage_3_5". Patterns without
        /// placeholders name a single file per session folder.
        /// </summary>
        protected const string tempTopThumbnail = "tempTopThumbnail_{0}";
        protected const string tempTopBackgroundImage = "tempTopBackgroundImage_{0}";
        protected const string tempSheetThumbnail = "tempSheetThumbnail_{0}";
        protected const string tempSheetBackgroundImage = "tempSheetBackgroundImage_{0}";
        protected const string tempSheetInputImage = "tempSheetInputImage_{0}";
        protected const string tempLayerImage = "tempLayerImage_{0}_{1}";
        protected const string tempLayerBinary = "tempLayerBinary_{0}_{1}";
        protected const string tempLayerDrawImage = "tempLayerDrawImage_{0}_{1}_{2}";
        protected const string tempClusterValueImage = "tempClusterValueImage_{0}_{1}";
        protected const string tempClusterValueBinary = "tempClusterValueBinary_{0}_{1}";
        protected const string tempClusterDrawImage = "tempClusterDrawImage_{0}_{1}_{2}";
        protected const string tempXmlData = "tempXmlData";
        protected const string tempFreeDrawSheetInfo = "tempFreeDrawSheetInfo";
        protected const string tempFreeDrawSheetDeleteInfo = "tempFreeDrawSheetDeleteInfo";
        protected const string tempFreeDrawPdf = "tempFreeDrawPdf_{0}";
        protected const string tempFreeDrawIrfd = "tempFreeDrawIrfd_{0}";

        /// <summary>
        /// Set at the start of each public entry point. AddCommandParam*, ExecuteUnlock,
        /// Executelock and every temporary-file helper dereference it, so they throw
        /// NullReferenceException if called before it is assigned.
        /// </summary>
        protected ConMasPage page;
        /// <summary>
        /// Captured once when the instance is constructed. Every sys_regist_time and
        /// sys_update_time written by this instance therefore carries the same timestamp, even
        /// across several commands.
        /// </summary>
        protected DateTime now = DateTime.Now;
        protected XElement xInputReport;
        /// <summary>
        /// Source of all SQL text used here, reached through chained Element calls such as
        /// baseQuery/other/lock. Any missing element yields null and throws NullReferenceException
        /// on .Value.
        /// </summary>
        protected XElement queryXml;
        /// <summary>
        /// When non-null, GetSequence runs on this transaction's connection instead of a fresh one.
        /// Unlock assigns it for the duration of its work.
        /// </summary>
        protected DbTransaction tran;

        protected enum ErrorCode
        {
            reportCompleted = 1110,   // レポート登録済み
        }

        protected enum QueryType
        {
            insert,
            update,
        }

        protected enum SequenceFunctionType
        {
            /// <summary>
            /// 現在のシーケンス番号を取得.
            /// </summary>
            Last,
            /// <summary>
            /// 次のシーケンス番号を取得.
            /// </summary>
            Next,
        }

        /// <summary>
        /// 最後に採番した検索表のIDの取得.
        /// </summary>
        /// <returns>シーケンス番号</returns>
        protected virtual int GetLastTopId()
        {
            // PostgreSQL's currval is scoped to the database session, so this only succeeds after
            // GetNextTopId has run on the same connection.
            return this.GetSequence(this.topIdSeqName, SequenceFunctionType.Last);
        }

        /// <summary>
        /// 次の検索表のIDの取得.
        /// </summary>
        /// <returns>シーケンス番号</returns>
        protected virtual int GetNextTopId()
        {
            return this.GetSequence(this.topIdSeqName, SequenceFunctionType.Next);
        }

        /// <summary>
        /// 最後に採番したシートのIDの取得.
        /// </summary>
        /// <returns>シーケンス番号</returns>
        protected virtual int GetLastSheetId()
        {
            return this.GetSequence(this.sheetIdSeqName, SequenceFunctionType.Last);
        }

        /// <summary>
        /// 次のシートのIDの取得.
        /// </summary>
        /// <returns>シーケンス番号</returns>
        protected virtual int GetNextSheetId()
        {
            return this.GetSequence(this.sheetIdSeqName, SequenceFunctionType.Next);
        }

        /// <summary>
        /// 指定シーケンス番号を取得.
        /// </summary>
        /// <returns></returns>
        protected int GetSequence(string sequenceName, SequenceFunctionType sequenceType)
        {
            // Returns the first column of the first row from SELECT currval(...) or nextval(...)
            // on the named sequence.
            int id = 0;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                // Defaults to currval; only SequenceFunctionType.Next switches to nextval.
                string query = "currval";
                if (sequenceType == SequenceFunctionType.Next)
                    query = "nextval";

                // Joining the open transaction keeps currval on the same connection that ran
                // nextval. currval on a different connection would not see that value.
                if (this.tran != null)
                {
                    command.Connection = this.tran.Connection;
                    command.Transaction = this.tran;
                }
                else
                {
                    command.Connection = this.ConnectionManager.GetConnection();
                }
                command.Parameters.Clear();
                // The sequence name is inserted as text, not as a parameter. With topIdSeqName and
                // Next, this produces SELECT nextval('def_top_def_top_id_seq');.
                command.CommandText = string.Format("SELECT {0}('{1}');", query, sequenceName);
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    // The value is parsed through ToString. A sequence value above int.MaxValue
                    // makes int.Parse throw OverflowException.
                    id = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                }
            }

            return id;
        }

        /// <summary>
        /// コマンドに登録・更新の日時・端末ID・ユーザを追加します
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamSystem(DbCommand command)
        {
            // Adds six parameters in total. The regist and update sets share the same terminal,
            // timestamp and user.
            this.AddCommandParamRegist(command); 
            this.AddCommandParamUpdate(command);
        }

        /// <summary>
        /// コマンドに登録日時・端末ID・登録者を追加します
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamRegist(DbCommand command)
        {
            // Session["termId"].ToString() throws NullReferenceException when the session has no
            // termId, unlike the TerminalId property, which returns null.
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", this.page.Session["termId"].ToString()));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", this.now));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", this.page.AuthManager.UserInfo.UserId));
        }

        /// <summary>
        /// コマンドに更新日時・端末ID・更新者を追加します
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamUpdate(DbCommand command)
        {
            // Same values as the regist set, under the sys_update_* names. LockWorkflow and
            // UnlockWorkflow add only this set.
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", this.page.Session["termId"].ToString()));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", this.now));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", this.page.AuthManager.UserInfo.UserId));
        }

        /// <summary>
        /// Variant that commits in its own transaction and reports failure as false, logged at Info
        /// level, instead of throwing. Unlike Lock, it does not assign page, so the caller must
        /// have set it already.
        /// </summary>
        protected bool Executelock(int topId, bool isReport = false)
        {
            using (DbTransaction tran = this.ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        var conMasUtility = new ConMasUtility(this.ConnectionManager);
                        // The existing locks are cleared first unless both conditions hold: this
                        // is a report, and ConMasUtility reports strict locking. In that case the
                        // lock statement runs without ExecuteUnlock beforehand.
                        if (!isReport || !conMasUtility.IsReportStrictLock())
                        {
                            this.ExecuteUnlock(command, topId);
                        }
                        // ExecuteUnlock leaves top_id and sys_regist_term on the command. Clearing
                        // prevents duplicate parameter names on the lock statement.
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", this.page.AuthManager.UserInfo.UserId));
                        // The lock statement receives top_id, user_id and the six system audit
                        // parameters.
                        this.AddCommandParamSystem(command);
                        command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("lock").Value;
                        command.ExecuteNonQuery();
                        tran.Commit();
                        return true;
                    }
                    catch(Exception ex)
                    {
                        // Rolling back also undoes the unlock statements, so the rows as they
                        // stood before the call remain.
                        tran.Rollback();
                        Global.logger.Info("Can not be Locked.",ex);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// 検索表ロック処理.
        /// </summary>
        /// <param name="page"></param>
        /// <returns>エラー情報</returns>
        public virtual XElement Lock(ConMasPage page)
        {
            using (DbTransaction tran = this.ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        this.page = page;
                        // A missing or non-numeric topId request parameter throws inside the try
                        // block, so the transaction is rolled back, the error is logged and the
                        // exception is rethrown.
                        int topId = int.Parse(this.page.Request.Params["topId"]);
                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        // Always unlocks first, whatever the report type, then runs the same lock
                        // statement as Executelock within one transaction.
                        this.ExecuteUnlock(command, topId);
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", this.page.AuthManager.UserInfo.UserId));
                        this.AddCommandParamSystem(command);
                        command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("lock").Value;
                        command.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Global.logger.Error("Can not be Locked.", e);
                        throw e;
                    }
                }
            }
            // Reached only after a successful commit. Every failure leaves by the rethrow instead.
            return CommonErrorGenerator.GenerateError(0);
        }
        /// <summary>
        /// Overload for callers that already own a command and transaction. It neither unlocks
        /// first nor commits, so the caller decides the outcome.
        /// </summary>
        protected void Executelock(DbCommand command, int topId)
        {
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", this.page.AuthManager.UserInfo.UserId));
            this.AddCommandParamSystem(command);
            command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("lock").Value;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the unLock statement twice on the caller's command. The first run matches the
        /// current user; the second matches the current terminal.
        /// </summary>
        protected void ExecuteUnlock(DbCommand command, int topId)
        {
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", this.page.AuthManager.UserInfo.UserId));
            // First run uses top_id and user_id.
            command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("unLock").Value;
            command.ExecuteNonQuery();

            // Parameters are rebuilt because the second statement binds sys_regist_term instead of
            // user_id.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", page.Session["termId"].ToString()));
            // The terminal variant is made by textual replacement. It works only if the unLock SQL
            // contains exactly "user_id = :user_id", and the inserted text ends with a semicolon.
            command.CommandText = command.CommandText.Replace("user_id = :user_id",
                "sys_regist_term = :sys_regist_term;");
            command.ExecuteNonQuery();
        }

        #region Workflow.
        /// <summary>
        /// Lock Workflow.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public virtual XElement LockWorkflow(ConMasPage page)
        {
            using (DbTransaction tran = this.ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        this.page = page;
                        int topId = int.Parse(this.page.Request.Params["topId"]);
                        command.Connection = tran.Connection;
                        command.Transaction = tran;

                        // Sets workflow_lock to 1 on the top record through the lockWorkflow
                        // statement. UnlockWorkflow runs the same statement with 0.
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("workflow_lock", 1));
                        // Only the update audit columns are supplied, since this statement
                        // modifies an existing row.
                        AddCommandParamUpdate(command);
                        command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("lockWorkflow").Value;
                        command.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Global.logger.Error("Workflow Lock Failure.", e);
                        throw e;
                    }
                }
            }
            return CommonErrorGenerator.GenerateError(0);
        }

        /// <summary>
        /// Unlock workflow.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public virtual XElement UnlockWorkflow(ConMasPage page)
        {
            using (DbTransaction tran = this.ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        this.page = page;
                        int topId = int.Parse(this.page.Request.Params["topId"]);
                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        // Identical to LockWorkflow except for the flag value 0. Both paths share
                        // one SQL statement, so changing lockWorkflow affects both.
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("workflow_lock", 0));
                        AddCommandParamUpdate(command);
                        command.CommandText = this.queryXml.Element("baseQuery").Element("other").Element("lockWorkflow").Value;
                        command.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Global.logger.Error("Workflow Lock Rollback.", e);
                        throw e;
                    }
                }
            }
            return CommonErrorGenerator.GenerateError(0);
        }

        #endregion

        /// <summary>
        /// 権限確認.
        /// </summary>
        /// <param name="userId">ユーザID</param>
        /// <param name="topId">検索表ID</param>
        protected void SetAuth(string userId, int topId)
        {
        }

        /// <summary>
        /// 一時ファイルの追加.
        /// </summary>
        /// <param name="xTemporary">XMLデータ</param>
        /// <param name="fileName">ファイル名</param>
        protected void AddTemporaryFile(XElement xTemporary, string fileName)
        {
            try
            {
                // The path is built by plain concatenation, so ClientSettings must end with a
                // backslash: "D:\cs\" + "temp\abc\" gives "D:\cs\temp\abc\", but without the
                // trailing backslash the result is "D:\cstemp\abc\".
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\", page.Session.SessionID);
                if (!Directory.Exists(temporaryPath))
                    Directory.CreateDirectory(temporaryPath);
                // XElement.Save replaces any existing file of the same name.
                xTemporary.Save(temporaryPath + fileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 一時ファイルの取得.
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>読み込んだファイル</returns>
        protected XElement GetTemporaryFile(string fileName)
        {
            try
            {
                // There is no existence check, so a missing file or folder throws from
                // XElement.Load. Callers use ExistsTemporaryFile first when absence is expected.
                return XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\{1}", this.page.Session.SessionID, fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 一時ファイルが存在するか判定.
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>存在する場合true</returns>
        protected bool ExistsTemporaryFile(string fileName)
        {
            try
            {
                // Returns false for a missing session folder or a missing file rather than
                // throwing.
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\", page.Session.SessionID);
                if (!Directory.Exists(temporaryPath))
                    return false;
                if (!File.Exists(Path.Combine(temporaryPath, fileName)))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 画像一時ディレクトリの初期化.
        /// </summary>
        protected void InitTemporaryImageDirectory()
        {
            // Recreates the session folder empty, with an image subfolder. The delete removes
            // everything under temp\{SessionID}, including XML temporary files, not only images.
            try
            {
                // Init Temporary Directory. for free field drawing .
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}", page.Session.SessionID);

                bool notSucceed = true;
                DateTime start = DateTime.Now;
                if (Directory.Exists(temporaryPath))
                {
                    // Retries every 500 ms for up to 15 seconds, roughly 30 attempts, because
                    // Directory.Delete fails while any file inside is still open. After the time
                    // limit it continues without raising an error.
                    while (notSucceed && (DateTime.Now - start).TotalSeconds < 15)
                    {
                        try
                        {
                            Directory.Delete(temporaryPath, true);
                            notSucceed = false;
                        }
                        catch (Exception e)
                        {
                            Global.logger.Debug("@@@@" + e.ToString());
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }

                notSucceed = true;
                start = DateTime.Now;
                // Also retried for up to 15 seconds. If every attempt fails, the method returns
                // normally and the image folder may not exist.
                while (notSucceed && (DateTime.Now - start).TotalSeconds < 15)
                {
                    try
                    {
                        // This path has no trailing backslash, which is why "\image" is appended
                        // with a leading separator.
                        Directory.CreateDirectory(temporaryPath + @"\image");
                        notSucceed = false;
                    }
                    catch (Exception e)
                    {
                        Global.logger.Debug("****" + e.ToString());
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 一時イメージディレクトリの削除
        /// </summary>
        protected void RemoveTemporaryImageDirectory()
        {
            try
            {
                // Unlike InitTemporaryImageDirectory, there is no retry, so an open file makes
                // Directory.Delete throw to the caller.
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\", page.Session.SessionID);

                if (Directory.Exists(temporaryPath))
                    Directory.Delete(temporaryPath, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 画像ファイルの追加.
        /// </summary>
        /// <param name="stream">画像ファイル</param>
        /// <param name="fileName">画像ファイル名</param>
        /// <param name="isNullFile">空ファイルを追加する</param>
        protected void AddTemporaryImageFile(Stream stream, string fileName, bool isNullFile=false)
        {
            try
            {
                // Writes when the stream has data, or when isNullFile asks for an empty
                // placeholder. A null stream with isNullFile true creates a zero-length file.
                if ((stream != null && stream.Length > 0) | isNullFile)
                {
                    var temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", page.Session.SessionID);
                    if (!Directory.Exists(temporaryPath))
                        Directory.CreateDirectory(temporaryPath);
                    // OpenOrCreate keeps the old contents of an existing file, which is why
                    // SetLength later truncates it to the new length.
                    using (var writeStream = new FileStream(Path.Combine(temporaryPath, fileName), FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        byte[] data = new byte[stream != null ? stream.Length : 0];
                        int length = 0;
                        if (stream != null)
                        {
                            // Rewinds the stream so a stream that was already read is still copied
                            // from the start.
                            stream.Position = 0;
                            int read;
                            // Loops because Stream.Read may return fewer bytes than requested. It
                            // stops when the buffer is full or Read returns 0.
                            while (length < data.Length && (read = stream.Read(data, length, data.Length - length)) > 0)
                                length += read;
                        }
                        // Truncates a longer previous file. For example, a 100-byte old file
                        // overwritten with 40 bytes ends at 40 bytes, not 100.
                        writeStream.SetLength(length);
                        writeStream.Write(data, 0, length);
                        writeStream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 画像ファイルの追加.
        /// </summary>
        /// <param name="val">ファイル(バイナリ)</param>
        /// <param name="fileName">画像ファイル名</param>
        protected void AddTemporaryImageFile(byte[] val, string fileName)
        {
            try
            {
                // A null array writes nothing, while an empty array produces an empty file.
                if (val != null)
                {
                    var temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", page.Session.SessionID);
                    if (!Directory.Exists(temporaryPath))
                        Directory.CreateDirectory(temporaryPath);
                    using (var writeStream = new FileStream(Path.Combine(temporaryPath, fileName), FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        // Truncation serves the same purpose as in the stream overload, since
                        // OpenOrCreate keeps existing bytes.
                        writeStream.SetLength(val.Length);
                        writeStream.Write(val, 0, val.Length);
                        writeStream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 画像ファイルを取得.
        /// </summary>
        /// <param name="fileName">画像ファイル</param>
        /// <returns>読み込んだファイル</returns>
        protected byte[] GetTemporaryImageFile(string fileName)
        {
            try
            {
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", page.Session.SessionID);
                // Returns null, rather than throwing, when the folder or file is absent.
                if (!Directory.Exists(temporaryPath) || !File.Exists(Path.Combine(temporaryPath, fileName)))
                {
                    return null;
                }

                byte[] value = null;
                using (var stream = new FileStream(Path.Combine(temporaryPath, fileName), FileMode.Open, FileAccess.Read))
                {
                    value = new byte[stream.Length];
                    stream.Read(value, 0, (int)stream.Length);
                    stream.Close();
                }
                return value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only builds the path. It neither checks nor creates the file or folder.
        /// </summary>
        protected string GetTemporaryImageFilePath(string fileName)
        {
            try
            {
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", page.Session.SessionID);
                return Path.Combine(temporaryPath, fileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 画像一時ファイルが存在するか判定.
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>存在する場合true</returns>
        protected bool ExistsTemporaryImageFile(string fileName)
        {
            try
            {
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", page.Session.SessionID);
                if (!Directory.Exists(temporaryPath))
                    return false;
                if (!File.Exists(Path.Combine(temporaryPath, fileName)))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// 図面のデータを取得.
        /// </summary>
        /// <param name="fileName">図面ファイル</param>
        /// <returns>読み込んだファイル</returns>
        protected byte[] GetTemporaryFdFile(string fileName)
        {
            try
            {
                // Reads from the fd subfolder, using the same read pattern as
                // GetTemporaryImageFile.
                string temporaryPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\fd\", page.Session.SessionID);
                if (!Directory.Exists(temporaryPath) || !File.Exists(Path.Combine(temporaryPath, fileName)))
                {
                    return null;
                }

                byte[] value = null;
                using (var stream = new FileStream(Path.Combine(temporaryPath, fileName), FileMode.Open, FileAccess.Read))
                {
                    value = new byte[stream.Length];
                    stream.Read(value, 0, (int)stream.Length);
                    stream.Close();
                }
                return value;
            }
            catch (Exception ex)
            {
                // Unlike the other helpers, read errors are logged and reported as null. Null
                // therefore means either a missing file or a failed read.
                Global.logger.Error(fileName + " read failed.", ex);
                return null;
            }
        }

        /// <summary>
        /// 一時ファイルが空か判定
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns></returns>
        protected bool IsEmptyTemporaryFile(string fileName)
        {
            // FileInfo.Length throws FileNotFoundException for a missing file, so this answers
            // only for files that exist.
            var fileList = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"] + 
                string.Format(@"temp\{0}\", page.Session.SessionID), fileName);
            var fi = new FileInfo(fileList);
            return fi.Length == 0;
        }

        /// <summary>
        /// Loaded lazily on first access of GroupIds, then cached for the life of the instance.
        /// Later changes to the user's affiliations are not seen.
        /// </summary>
        private IEnumerable<int> groupIds;
        protected IEnumerable<int> GroupIds
        {
            get
            {
                if (this.groupIds == null)
                    this.groupIds = SystemUtil.GetAffiliationIds(
                        this.ConnectionManager, this.page.AuthManager.UserInfo.UserId);
                return this.groupIds;
            }
        }

        protected string TerminalId
        {
            // Null-safe form of the terminal lookup: returns null when page, the termId entry or
            // its value is missing.
            get { return this.page?.Session["termId"]?.ToString(); }
        }
        protected string UserId
        {
            get { return this.page?.AuthManager?.UserInfo?.UserId; }
        }

        /// <summary>
        /// 検索表ロック解除処理.
        /// </summary>
        /// <param name="page"></param>
        /// <returns>エラー情報</returns>
        public virtual XElement Unlock(ConMasPage page)
        {
            // The new transaction is kept both locally and in the field, so helpers such as
            // GetSequence join it during the call. The local copy is what the finally block
            // disposes.
            DbTransaction tran = this.tran = this.ConnectionManager.GetConnection().BeginTransaction();

            try
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        this.page = page;
                        // Parsing, unlocking and committing happen inside the inner try, so any
                        // failure rolls back before rethrowing.
                        int topId = int.Parse(this.page.Request.Params["topId"]);
                        command.Connection = this.tran.Connection;
                        command.Transaction = this.tran;
                        this.ExecuteUnlock(command, topId);
                        this.tran.Commit();
                    }
                    catch (Exception e)
                    {
                        this.tran.Rollback();
                        Global.logger.Error("Definition Replace Rollback.", e);
                        throw e;
                    }
                }
            }
            finally
            {
                // Runs after a commit or a rethrown failure alike, so the connection's transaction
                // is always released.
                if (tran != null) tran.Dispose();
            }
            return CommonErrorGenerator.GenerateError(0);
        }

    }
}

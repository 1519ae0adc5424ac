/*
 * Maintains the MST_COMMON and mst_task master rows, lists and releases report locks, and pages or
 * exports the operation log, all through the shared connection manager this.cm. Every insert,
 * update and delete method begins a TransactionManager transaction on this.cm, binds a fresh
 * DbCommand to this.cm's connection, runs its SQL, and commits, or aborts and rethrows on an
 * exception. The list methods first run a count query, because PaginatedList needs the total
 * before its FromIndex and ToIndex can feed the OFFSET and LIMIT of the page query. Sort input is
 * checked against a regex or a fixed switch before it is concatenated into ORDER BY.
 * ValidSystemComEditModel repeats the Cloud OUTPUT_SETTING/BASE_FOLDER test that UpdateCom later
 * uses to rewrite the stored path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Wellarix.Standard.Db;
using System.Text.RegularExpressions;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Properties.IRResources;
using System.Data.Common;
using System.IO;
using System.Web.Mvc;
using Wellarix.BrilaTra.Common;
using System.Text;
using Ionic.Zip;
using log4net;

namespace ConMasManager.Models
{
    /// <summary>Manager非依存Repositoryクラス</summary>
    public partial class SystemRepository
    {
        /// <summary>マスタ／システム メンテナンス：マスタメンテナンス／登録処理です。</summary>
        /// <param name="model">マスタメンテナンス画面のモデルです</param>
        /// <param name="userId">ユーザーIDです</param>
        /// <param name="comId">挿入したmst_common.com_idです</param>
        public void InsertCom(SystemComEditModel model, string userId, ref long comId)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // The transaction begins before the try block, so only failures after this point reach
            // AbortTransaction.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                mst_common data = model.mst_common;
                string now = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);

                // INSERT時に必要になるCOM_IDを取得します
                command.CommandText = "SELECT NEXTVAL('MST_COMMON_COM_ID_SEQ')";
                // The new id comes from the sequence before the insert. The same value is bound as
                // :comId and handed back through the ref parameter, so the caller's comId already
                // holds it even if the INSERT then fails.
                comId = Int64.Parse(CommandUtility.GetDataSet(command).Tables[0].Rows[0][0].ToString());

                // '言語'項目が未選択の場合は空文字を格納
                if (data.com_locale.Equals("-1"))
                {
                    // The mutation is made on model.mst_common itself, so the caller's model also
                    // shows the empty locale afterwards.
                    data.com_locale = String.Empty;
                }

                StringBuilder sql = new StringBuilder();
                sql.Clear();
                sql.Append(" INSERT INTO MST_COMMON");
                sql.Append(" (");
                sql.Append("   COM_ID");
                sql.Append("  ,COM_KEY");
                sql.Append("  ,COM_INDEX");
                sql.Append("  ,COM_NAME");
                sql.Append("  ,COM_VALUE");
                sql.Append("  ,COM_LOCALE");
                sql.Append("  ,SYS_REGIST_TERM");
                sql.Append("  ,SYS_REGIST_USER");
                sql.Append("  ,SYS_REGIST_TIME");
                sql.Append("  ,SYS_UPDATE_TERM");
                sql.Append("  ,SYS_UPDATE_USER");
                sql.Append("  ,SYS_UPDATE_TIME");
                sql.Append(" ) VALUES (");
                sql.Append("   :comId");
                sql.Append("  ,:com_key");
                sql.Append("  ,:com_index");
                sql.Append("  ,:com_name");
                sql.Append("  ,:com_value");
                sql.Append("  ,:com_locale");
                // The registration and update columns get the same host name and the same now
                // expression, so a new row starts with identical regist and update stamps.
                sql.Append("  ,'" + System.Environment.MachineName + "'");
                sql.Append("  ,:sys_regist_user");
                sql.Append("  , " + now);
                sql.Append("  ,'" + System.Environment.MachineName + "'");
                sql.Append("  ,:sys_update_user");
                sql.Append("  , " + now);
                sql.Append(" )");

                // The command still carries the sequence SELECT, which had no parameters. Clearing
                // leaves exactly the eight values named by the colon placeholders below, each
                // bound under its name without the colon.
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("comId", comId));
                command.Parameters.Add(DbFactory.CreateParameter("com_key", data.com_key));
                command.Parameters.Add(DbFactory.CreateParameter("com_index", data.com_index));
                command.Parameters.Add(DbFactory.CreateParameter("com_name", data.com_name));
                command.Parameters.Add(DbFactory.CreateParameter("com_value", data.com_value));
                command.Parameters.Add(DbFactory.CreateParameter("com_locale", data.com_locale));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));

                command.CommandText = sql.ToString();
                // The affected row count is not checked; success means only that no exception was
                // raised.
                command.ExecuteNonQuery();

                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                // Any failure, including a parse error on the sequence value or the locale check,
                // rolls back before the original exception is rethrown to the caller.
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>マスタ／システム メンテナンス：マスタメンテナンス／更新処理です。</summary>
        /// <param name="model">マスタメンテナンス画面のモデルです</param>
        /// <param name="userId">ユーザーIDです</param>
        public void UpdateCom(SystemComEditModel model, string userId)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // Same transaction pattern as InsertCom, but here the command is disposed by the using
            // block after the commit.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = this.cm.GetConnection();

                    // data and model.mst_common are the same object, so the locale and path
                    // rewrites below change the values that are bound later.
                    mst_common data = model.mst_common;
                    string now = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);

                    // '言語'項目が未選択の場合は空文字を格納
                    if (model.mst_common.com_locale.Equals("-1"))
                    {
                        model.mst_common.com_locale = String.Empty;
                    }

                    // Cloud クラウド版iReporterの場合の出力先フォルダ
                    if (ConMasUtility.GetIReporterPlatform()
                        == ConMasUtility.iReporterPlatform.Cloud
                        && data.com_key == "OUTPUT_SETTING"
                        && data.com_name == "BASE_FOLDER")
                    {
                        // Webdavディレクトリを格納
                        string webdavPath = Wellarix.BrilaTra.Util.ConMasUtility.GetCloudWebDavPath(this.cm);
                        // 先頭が\もしくは/の場合は削除
                        model.mst_common.com_value = new Regex(@"^[\\\/]+").Replace(model.mst_common.com_value ?? string.Empty, string.Empty);
                        // 出力先とバックスラッシュがある場合は、連結しない
                        model.mst_common.com_value = Path.Combine(webdavPath, model.mst_common.com_value);
                        // This ensures the stored path ends in a backslash. For example,
                        // webdavPath plus "out" becomes "...\out\", while a value already ending
                        // in "\" is left alone. A null or empty entry therefore stores webdavPath
                        // itself with a trailing backslash.
                        if (model.mst_common.com_value.Substring(model.mst_common.com_value.Length - 1, 1) != @"\") model.mst_common.com_value += @"\";
                    }
                    else
                    {
                        // For other keys whose model reports IsCloudOutputSetting, the value is
                        // prefixed with the model's fixed cloud path and given the same
                        // trailing-backslash rule.
                        if (model.mst_common.IsCloudOutputSetting)
                        {
                            // V7.17.03～クラウド時
                            model.mst_common.com_value = Path.Combine(model.mst_common.CloudOutputFixedPathSetting, model.mst_common.com_value);
                            if (model.mst_common.com_value.Substring(model.mst_common.com_value.Length - 1, 1) != @"\") model.mst_common.com_value += @"\";
                        }
                    }

                    // Only the editable columns and the update stamps are set; the SYS_REGIST_*
                    // columns keep their values from the insert.
                    StringBuilder sql = new StringBuilder();
                    sql.Clear();
                    sql.Append("");
                    sql.Append(" UPDATE MST_COMMON");
                    sql.Append("  SET   COM_KEY    = :com_key");
                    sql.Append("       ,COM_INDEX  = :com_index");
                    sql.Append("       ,COM_NAME   = :com_name");
                    sql.Append("       ,COM_VALUE  = :com_value");
                    sql.Append("       ,COM_LOCALE = :com_locale");
                    sql.Append("       ,SYS_UPDATE_TERM = '" + System.Environment.MachineName + "'");
                    sql.Append("       ,SYS_UPDATE_USER = :sys_update_user");
                    sql.Append("       ,SYS_UPDATE_TIME =  " + now);
                    sql.Append("  WHERE COM_ID = :com_id");

                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("com_key", data.com_key));
                    command.Parameters.Add(DbFactory.CreateParameter("com_index", data.com_index));
                    command.Parameters.Add(DbFactory.CreateParameter("com_name", data.com_name));
                    command.Parameters.Add(DbFactory.CreateParameter("com_value", data.com_value));
                    command.Parameters.Add(DbFactory.CreateParameter("com_locale", data.com_locale));
                    // The row is located by the com_id carried in the model. If no row matches,
                    // the UPDATE changes nothing and the transaction still commits.
                    command.Parameters.Add(DbFactory.CreateParameter("com_id", data.com_id));
                    command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));

                    command.CommandText = sql.ToString();
                    command.ExecuteNonQuery();

                    // The commit happens inside the using block, before the command is disposed.
                    tm.CommitTransaction(this.cm);
                }
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>System Special Repositoryクラス 基本情報更新バリデーション実行メソッドです。</summary>
        /// <param name="model">検証するマスタメンテナンス画面のモデルです。</param>
        /// <param name="errorKey">入力チェックにエラーが発生した場合の、対象項目名を格納します。</param>
        /// <param name="errorMessege">入力チェックにエラーが発生した場合の、エラー内容を格納します。</param>
        /// <returns>検証に問題がなかった場合は、trueを返します。</returns>
        public bool ValidSystemComEditModel(SystemComEditModel model, ref string errorKey, ref string errorMessege)
        {
            // A null model or a null mst_common skips every check and falls through to return
            // true.
            if (model != null && model.mst_common != null)
            {
                // バリデーションチェックを行います
                var result = new ComValueValidator().Validate(
                    model.mst_common.com_key,
                    model.mst_common.com_name,
                    model.mst_common.com_value);

                // NGだったらエラー内容を出力して、returnします
                if (result.IsFailed)
                {
                    // The errorKey names the form field the message belongs to; the
                    // ComValueValidator result message is passed through unchanged.
                    errorKey = "mst_common.com_value";
                    errorMessege = result.Message;
                    return false;
                }

                // 共通
                // Cloud かつ 出力先のパスの場合
                if (ConMasUtility.GetIReporterPlatform()
                    == ConMasUtility.iReporterPlatform.Cloud
                    && model.mst_common.com_key == "OUTPUT_SETTING"
                    && model.mst_common.com_name == "BASE_FOLDER")
                {
                    // 直接入力の際に ":" が含まれている場合はエラー
                    if (!String.IsNullOrEmpty(model.mst_common.com_value)
                        && model.mst_common.com_value.IndexOf(":") > -1)
                    {
                        // クラウド版の基本情報メンテナンスで出力先の入力値が不正です(\WebDAVフォルダ以降を記入してください)。
                        errorMessege = IRResource.ErrorEditCommonMasterCloludPath;
                        return false;
                    }
                }
                else
                {
                    // 値ありチェック
                    if (String.IsNullOrEmpty(model.mst_common.com_value))
                    {
                        errorKey = "mst_common.com_value";
                        errorMessege = String.Format(IRResource.MSG_REQUIRED, IRResource.com_value); // 入力必須項目です
                        return false;
                    }
                }
            }

            // Reached when all checks pass, and also when the model or its mst_common is null.
            return true;
        }

        /// <summary>マスタ／システム メンテナンス：マスタメンテナンス／削除処理です。</summary>
        /// <param name="comId">削除するmst_common.com_idです</param>
        /// <param name="isFreeDrawOnly">カスタマイズをフリードロー版にして削除する時はtrueです</param>
        public void DeleteCom(int comId, bool isFreeDrawOnly = false)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // Same transaction pattern as the other write methods.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                // フリードローのみならフリードローのみのマスタだけ削除
                string freeDrawOnlyKeys = String.Empty;
                // In free-draw-only mode the delete is narrowed to rows whose COM_KEY is in
                // SystemComIndexModel.FreeDrawOnlyKeys, so a com_id with any other key is left in
                // place. With two keys the clause reads " AND COM_KEY IN
                // (:FD_ONLY_KEY_0,:FD_ONLY_KEY_1)", and the matching parameters are added in the
                // same index order.
                if (isFreeDrawOnly)
                {
                    freeDrawOnlyKeys = " AND COM_KEY IN (" + String.Join(",", SystemComIndexModel.FreeDrawOnlyKeys.Select((key, index) => String.Format(":FD_ONLY_KEY_{0}", index))) + ")";
                    foreach (var item in SystemComIndexModel.FreeDrawOnlyKeys.Select((name, index) => new { name = name, index = index }))
                    {
                        // Unlike the other methods in this file, these parameter names are created
                        // with the leading colon included.
                        command.Parameters.Add(DbFactory.CreateParameter(String.Format(":FD_ONLY_KEY_{0}", item.index), item.name));
                    }
                }
                // comId is an int, so it is appended as digits; the optional key filter follows
                // it.
                command.CommandText = "DELETE FROM MST_COMMON WHERE COM_ID = " + comId.ToString() + freeDrawOnlyKeys;
                // Deleting zero rows, for example when the key is not free-draw-only, is not
                // treated as an error.
                command.ExecuteNonQuery();

                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>マスタ／システム メンテナンス：補助情報／登録処理です。</summary>
        /// <param name="model">補助情報画面のモデルです</param>
        /// <param name="userId">ユーザーIDです</param>
        public void InsertTask(SystemTaskEditModel model, string userId)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // Same transaction pattern as the other write methods.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                mst_task data = model.Task;

                // タスクIDを取得する
                command.CommandText = "SELECT NEXTVAL('mst_task_task_id_seq')";
                // The sequence value is written into model.Task before the insert, so the caller's
                // object carries the new task_id even if the insert fails.
                data.task_id = int.Parse(CommandUtility.GetDataSet(command).Tables[0].Rows[0][0].ToString());

                // 更新処理
                command.CommandText = new StringBuilder()
                    .Append(" INSERT INTO mst_task")
                    .Append(" (")
                    .Append("   task_id")
                    .Append("  ,task_name")
                    .Append("  ,task_remark")
                    .Append("  ,display_number")
                    .Append("  ,sys_regist_term")
                    .Append("  ,sys_regist_user")
                    .Append("  ,sys_update_term")
                    .Append("  ,sys_update_user")
                    .Append("  ,sys_regist_time")
                    .Append("  ,sys_update_time")
                    .Append(" ) VALUES (")
                    .Append("   :task_id")
                    .Append("  ,:task_name")
                    .Append("  ,:task_remark")
                    .Append("  ,:display_number")
                    .Append("  ,:sys_regist_term")
                    .Append("  ,:sys_regist_user")
                    .Append("  ,:sys_update_term")
                    .Append("  ,:sys_update_user")
                    .AppendFormat("  ,{0}", Common.GetNowSqlYYYYMMDDHHMISS(this.cm))
                    .AppendFormat("  ,{0}", Common.GetNowSqlYYYYMMDDHHMISS(this.cm))
                    .Append(" )")
                    .ToString();

                // Unlike InsertCom, the host name for both term columns is bound as a parameter
                // here. The two time columns each get their own GetNowSqlYYYYMMDDHHMISS expression
                // inserted into the SQL text.
                command.Parameters.Add(DbFactory.CreateParameter("task_id", data.task_id));
                command.Parameters.Add(DbFactory.CreateParameter("task_name", data.task_name));
                command.Parameters.Add(DbFactory.CreateParameter("task_remark", data.task_remark));
                // The model property is spelled diplay_number, but it is bound to the
                // display_number column.
                command.Parameters.Add(DbFactory.CreateParameter("display_number", data.diplay_number));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", System.Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", System.Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));

                command.ExecuteNonQuery();

                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>マスタ／システム メンテナンス：補助情報／更新処理です。</summary>
        /// <param name="model">補助情報画面のモデルです</param>
        /// <param name="userId">ユーザーIDです</param>
        public void UpdateTask(SystemTaskEditModel model, string userId)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // Same transaction pattern as the other write methods.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                mst_task data = model.Task;

                // The current-time expression is produced once and placed directly in the SQL text
                // as sys_update_time.
                string now = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);

                // 更新処理
                command.CommandText = new StringBuilder()
                    .Append(" UPDATE mst_task")
                    .Append("  SET   task_name       = :task_name")
                    .Append("       ,task_remark     = :task_remark")
                    .Append("       ,display_number  = :display_number")
                    .Append("       ,sys_update_term = :sys_update_term")
                    .Append("       ,sys_update_user = :sys_update_user")
                    .AppendFormat("       ,sys_update_time = {0}", now)
                    .Append("  WHERE ")
                    .Append("        task_id         = :task_id")
                    .ToString();

                // task_id appears only in the WHERE clause, so the key itself is never changed;
                // the registration columns are also untouched.
                command.Parameters.Add(DbFactory.CreateParameter("task_id", data.task_id));
                command.Parameters.Add(DbFactory.CreateParameter("task_name", data.task_name));
                command.Parameters.Add(DbFactory.CreateParameter("task_remark", data.task_remark));
                command.Parameters.Add(DbFactory.CreateParameter("display_number", data.diplay_number));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", System.Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));

                command.ExecuteNonQuery();

                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>マスタ／システム メンテナンス：補助情報／削除処理です。</summary>
        /// <param name="model">補助情報画面のモデルです</param>
        public void DeleteTask(SystemTaskIndexModel model)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // All ids in the list are deleted within this one transaction and committed together.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                // 削除SQL
                command.CommandText = "DELETE FROM mst_task WHERE task_id = :task_id";
                // The parameter is created once with a placeholder value of -1. Its value is then
                // replaced for each id, reusing one command object.
                command.Parameters.Add(DbFactory.CreateParameter("task_id", -1));

                // chkFiles is a comma-separated id list. For example, "3,7" deletes task 3 and
                // then task 7. Any element that long.Parse rejects, including an empty one from a
                // trailing comma, throws and aborts the whole batch.
                string[] taskIds = model.chkFiles.Split(',');
                foreach (string taskId in taskIds)
                {
                    command.Parameters["task_id"].Value = long.Parse(taskId);
                    command.ExecuteNonQuery();
                }

                // The commit is reached only after every id has been deleted without an exception.
                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>マスタ／システム メンテナンス：補助情報／削除処理です。</summary>
        /// <param name="task">補助情報のデータオブジェクトです</param>
        public void DeleteTask(mst_task task)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // This single-row variant deletes by the task_id of the given object, in its own
            // transaction.
            tm.BeginTransaction(this.cm);

            try
            {
                // SQLを設定します
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = this.cm.GetConnection();

                // 削除SQL
                command.CommandText = "DELETE FROM mst_task WHERE task_id = :task_id";
                command.Parameters.Add(DbFactory.CreateParameter("task_id", task.task_id));
                command.ExecuteNonQuery();

                tm.CommitTransaction(this.cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(this.cm);
                throw e;
            }
        }

        /// <summary>ロック解除一覧の取得</summary>
        /// <param name="serachLockData">検索条件のデータオブジェクト</param>
        /// <param name="pageInfo">ページングパラメータ</param>
        /// <param name="isSelect">ユーザ状態一覧データのチェックボックスがチェックされているかをしめすフラグ</param>
        /// <returns>ロック一覧の取得が成功した場合、ロック解除一覧データオブジェクトを返却。</returns>
        public PaginatedList<LockReportData> GetLockList(LockReportData serachLockData, PageIndexModel pageInfo, bool isSelect = false)
        {
            // DB接続用コマンドオブジェクトを作成
            DbCommand command = DbFactory.CreateCommand();
            // This read path uses no transaction; the command only borrows this.cm's connection.
            command.Connection = this.cm.GetConnection();

            // レポート種類はテーブル名の接頭辞として使用するため、識別子の形式であることを確認
            if (serachLockData != null
                && !Regex.IsMatch(serachLockData.DefRepType ?? string.Empty, @"^[A-Za-z0-9_]+\z"))
            {
                // DefRepType is concatenated into table and column names below, so only ASCII
                // letters, digits and underscores are accepted. A null value is tested as an empty
                // string, fails the match and throws.
                throw new ArgumentException("DefRepType", "serachLockData");
            }

            // 検索条件用Whare文を取得
            StringBuilder sbWhere = new StringBuilder();
            if (serachLockData != null)
            {
                // The From date is widened to 00:00:00 of its day by formatting it as yyyy/MM/dd
                // and parsing it back, so any time part the caller supplied is dropped.
                if (serachLockData.LockDateFrom != null) {
                    sbWhere.Append(" AND lok.sys_regist_time >= :lock_date_from");
                    command.Parameters.Add(DbFactory.CreateParameter("lock_date_from", DateTime.Parse(serachLockData.LockDateFrom.Value.ToString("yyyy/MM/dd") + " " + "00:00:00")));
                }
                // The To date is likewise moved to 23:59:59 of its day, so locks registered at any
                // time on that day are included.
                if (serachLockData.LockDateTo != null) {
                    sbWhere.Append(" AND lok.sys_regist_time <= :lock_date_to");
                    command.Parameters.Add(DbFactory.CreateParameter("lock_date_to", DateTime.Parse(serachLockData.LockDateTo.Value.ToString("yyyy/MM/dd") + " " + "23:59:59")));
                }
                // The trimmed text is wrapped in % and matched as a substring against either the
                // user id or the user name. The same value is bound twice under separate parameter
                // names.
                if (!string.IsNullOrEmpty(serachLockData.LockUser))
                {
                    sbWhere.Append(" AND (  usr.user_id LIKE :lock_user_id");
                    sbWhere.Append("     OR usr.user_name LIKE :lock_user_name)");
                    command.Parameters.Add(DbFactory.CreateParameter("lock_user_id", "%" + serachLockData.LockUser.Trim() + "%"));
                    command.Parameters.Add(DbFactory.CreateParameter("lock_user_name", "%" + serachLockData.LockUser.Trim() + "%"));
                }
                if (!string.IsNullOrEmpty(serachLockData.ReportName))
                {
                    // The report name column is named after the report type. For example, a
                    // DefRepType of "foo" gives top.foo_top_name.
                    sbWhere.Append(" AND top." + serachLockData.DefRepType + "_top_name LIKE :report_name");
                    command.Parameters.Add(DbFactory.CreateParameter("report_name", "%" + serachLockData.ReportName.Trim() + "%"));
                }
                // A public status of "-1" means no filter, the same as an empty one.
                if (!string.IsNullOrEmpty(serachLockData.ReportPublicStatus)
                    && serachLockData.ReportPublicStatus != "-1")
                {
                    sbWhere.Append(" AND top.public_status = :public_status");
                    command.Parameters.Add(DbFactory.CreateParameter("public_status", serachLockData.ReportPublicStatus));
                }
            }

            // Every {1} in the SQL below is replaced with this value, so the tables read are
            // DefRepType plus _top, _lock, _current and _role.
            string defRepType = serachLockData.DefRepType;

            // フォーマットSQLを作成
            StringBuilder sbFormatSql = new StringBuilder();
            // This composite format string is used twice: {0} is the select list, COUNT(1) for the
            // total or the column list for the page, and {1} is the report type. The inner join to
            // _lock keeps only locked reports. The left join to _current makes current_id null
            // when no current row exists.
            sbFormatSql.Append(" SELECT");
            sbFormatSql.Append(" {0}");
            sbFormatSql.Append(" FROM  {1}_top top INNER JOIN {1}_lock lok ON top.{1}_top_id = lok.{1}_top_id");
            sbFormatSql.Append("                    LEFT JOIN {1}_current cur ON top.{1}_top_id = cur.{1}_top_id");
            sbFormatSql.Append("                    LEFT JOIN mst_user usr ON lok.user_id = usr.user_id");
            // A lock's registering terminal is stored as text, so term_id is converted with TEXT()
            // for the join to mst_terminal.
            sbFormatSql.Append("                    LEFT JOIN mst_terminal trm ON lok.sys_regist_term = TEXT(trm.term_id)");
            sbFormatSql.Append(" WHERE 1 = 1");
            // The EXISTS clause keeps only reports for which some group the signed-in user belongs
            // to has a role_{1}_read value above zero.
            sbFormatSql.Append("  AND EXISTS (");
            sbFormatSql.Append("      SELECT 1 FROM");
            sbFormatSql.Append("               (");
            sbFormatSql.Append("               SELECT");
            sbFormatSql.Append("                 {1}_top_id");
            sbFormatSql.Append("               FROM {1}_role");
            sbFormatSql.Append("               WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
            sbFormatSql.Append("                 AND role_{1}_read > 0");
            sbFormatSql.Append("               ) rl");
            sbFormatSql.Append("     WHERE top.{1}_top_id = rl.{1}_top_id");
            sbFormatSql.Append("             ) ");
            // The base WHERE 1 = 1 lets every optional condition gathered in sbWhere start with
            // AND.
            sbFormatSql.Append(sbWhere.ToString());

            // SQLを設定(件数取得用)
            command.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
            // The user_id parameter comes from the current HTTP user. The parameter collection is
            // kept when CommandText is replaced later, so the count query and the page query share
            // all parameters.
            command.CommandText = string.Format(sbFormatSql.ToString(), " COUNT(1) AS RECORD_COUNT", defRepType);
            int count = 0;
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                //総件数を取得
                count = int.Parse(dt.Rows[0][0].ToString());
            }

            // ページングパラメータがNULLの場合は、初期化（ ※通常、ここまできません）
            if (pageInfo == null)
            {
                // Without paging input, a single page sized to the full count is used.
                pageInfo = new PageIndexModel();
                pageInfo.PageIndex = 0;
                pageInfo.PageSize = count;
            }

            // ページ番号、ページの大きさがセットされていない場合は初期値をセット
            if (string.IsNullOrEmpty(pageInfo.SortColumn) || string.IsNullOrEmpty(pageInfo.SortDirection)
                || !Regex.IsMatch(pageInfo.SortColumn, @"^[A-Za-z0-9_.{}]+$")
                || !Regex.IsMatch(pageInfo.SortDirection, @"^(?i:ASC|DESC)$"))
            {
                // Missing sort values, or values that fail the patterns, fall back to lock time
                // ascending; this also updates the caller's pageInfo. SortColumn may contain "{0}"
                // because it is formatted with the report type below.
                pageInfo.SortColumn = "lok.sys_regist_time";
                pageInfo.SortDirection = "ASC";
            }

            string prefix = "";
            // A column without a table qualifier is assumed to belong to the _top table.
            if(!pageInfo.SortColumn.Contains(".")){ 
                prefix = "top." ;
            }
            // The report id is added as a second key, so rows with equal sort values keep a fixed
            // order across pages. For example, "{0}_top_name" DESC with type "foo" becomes
            // "top.foo_top_name DESC, top.foo_top_id".
            string sortString = prefix + pageInfo.SortColumn + " " + pageInfo.SortDirection + ", top.{0}_top_id";
            sortString = string.Format(sortString, defRepType);
            
            // ページングデータソースオブジェクトを初期化
            PaginatedList<LockReportData> pdl = new PaginatedList<LockReportData>(count, pageInfo.PageIndex, pageInfo.PageSize);

            // ロック解除一覧フィールドフォーマットSQLを作成
            StringBuilder sbListFieldSql = new StringBuilder();
            // The field list uses {0} for the type prefix. It is formatted first and then inserted
            // as the {0} of the outer format.
            sbListFieldSql.Clear();
            sbListFieldSql.Append("  top.{0}_top_id");
            sbListFieldSql.Append(" ,top.{0}_top_name");
            sbListFieldSql.Append(" ,top.rev_no");
            sbListFieldSql.Append(" ,top.public_status");
            sbListFieldSql.Append(" ,lok.sys_regist_time");
            sbListFieldSql.Append(" ,lok.user_id");
            sbListFieldSql.Append(" ,lok.SYS_regist_term");
            sbListFieldSql.Append(" ,cur.{0}_top_id AS current_id");
            sbListFieldSql.Append(" ,usr.user_name");
            sbListFieldSql.Append(" ,trm.term_name");

            // ロック解除一覧一覧表示用データ検索SQLを設定
            command.CommandText = string.Format(sbFormatSql.ToString(), string.Format(sbListFieldSql.ToString(), defRepType), defRepType) + " ORDER BY " + sortString + " OFFSET " + pdl.FromIndex.ToString() + " limit " + pdl.ToIndex.ToString();
            List<LockReportData> list = new List<LockReportData>();
            using(DataTable dt = CommandUtility.GetDataSet(command).Tables[0]){
                SelectListData sl = new SelectListData(cm);
                // The public status options are loaded once per call, so each row's status code
                // can be shown as its option text.
                List<SelectListExItem> publicStatusList = sl.GetList(typeof(Wellarix.BrilaTra.API.Data.PublicStatusOptions), true);
                foreach (DataRow dr in dt.Rows)
                {
                    LockReportData l = new LockReportData();
                    // The id is unboxed directly, so the _top_id column must come back as a 32-bit
                    // integer or the cast throws.
                    l.ReportId = (int)dr[defRepType+"_top_id"];
                    l.ReportName = dr[defRepType+"_top_name"].ToString();
                    l.ReportPublicStatus = dr["public_status"].ToString();
                    // When a matching option exists, the raw status code is replaced by its Text;
                    // otherwise the code itself is kept.
                    if (publicStatusList != null && publicStatusList.Exists((child)=> child.Value == l.ReportPublicStatus))
                        l.ReportPublicStatus = publicStatusList.Where((child) => child.Value == l.ReportPublicStatus).First().Text;
                    l.ReportRevNo = dr["rev_no"].ToString();
                    // A DBNull current_id becomes an empty string, so IsReportCurrent is true only
                    // when the left join found a current row.
                    l.IsReportCurrent = String.IsNullOrEmpty(dr["current_id"].ToString())?false:true;
                    // A null lock time in the database becomes a null LockDate instead of throwing
                    // on the cast.
                    l.LockDate = dr["sys_regist_time"] != DBNull.Value ? (DateTime?)dr["sys_regist_time"] : null;
                    l.LockUser = dr["user_id"].ToString();
                    l.LockUserName = dr["user_name"].ToString();
                    l.LockTerm = dr["term_name"].ToString();
                    // Every row gets the same selection flag that the caller passed in.
                    l.IsSelect = isSelect;
                    list.Add(l);
                }
            }
            // The page rows are attached as the data source of the list that already holds the
            // total count and page position.
            pdl.SetDataSource(list.AsQueryable());

            return pdl;
        }

        /// <summary>
        /// ロックの解除処理。
        /// </summary>
        /// <param name="lockList">ロック一覧情報一覧表のチェックボックスがチェックされているデータ</param>
        /// <param name="defRep">レポート種類</param>
        public void ReleaseLock(List<LockReportData> lockList, string defRep)
        {
            // トランザクションを作成します
            TransactionManager tm = new TransactionManager();
            // All selected locks are released inside this one transaction.
            tm.BeginTransaction(this.cm);

            // The ConMasUtility instance shares this.cm, and ReleaseConMasLock is given the same
            // command for every target.
            ConMasUtility cu = new ConMasUtility(cm);

            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    // Only entries with IsSelect set are released, and all of them use the single
                    // report type in defRep.
                    command.Connection = this.cm.GetConnection();

                    // ロック一覧情報一覧表のチェックボックスがチェックされているものに限定
                    foreach (LockReportData lockTarget in lockList.Where(child => child.IsSelect))
                    {
                        // ロック解除処理
                        cu.ReleaseConMasLock(defRep, lockTarget.ReportId, command);
                    }
                }
                catch (Exception e)
                {
                    // A failure on any entry aborts the transaction and rethrows, so the commit
                    // below is never reached.
                    tm.AbortTransaction(this.cm);
                    throw e;
                }
                // The commit sits after the catch because the catch always rethrows; it runs only
                // when every release succeeded.
                tm.CommitTransaction(this.cm);
            }
        }

        /// <summary>
        /// Returns one page of operation log rows. OperationLog counts the matching rows first,
        /// then fetches the page with the ORDER BY from GetSortString plus OFFSET pdl.FromIndex and
        /// LIMIT pdl.ToIndex.
        /// </summary>
        public PaginatedList<OperationLogData> GetOperationLog(OperationLogData whereData, PageIndexModel pageModel)
        {
            // The connection is opened on demand, since no transaction here opens it.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            // DB接続用コマンドオブジェクトを作成
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                // ログデータ取得件数を取得
                OperationLog operationLog = new OperationLog();
                // The count must come first, because the PaginatedList built next needs it to work
                // out the page indexes.
                int count = operationLog.GetLogCount(command, whereData);

                // ページングデータオブジェクトを初期化
                PaginatedList<OperationLogData> pdl =
                    new PaginatedList<OperationLogData>(count, pageModel.PageIndex, pageModel.PageSize);
                // ORDER BY文for SQL
                string sortString = this.GetSortString(pageModel);
                // LIMIT OFFSET文for SQL
                sortString = sortString +  " OFFSET " + pdl.FromIndex.ToString() + " LIMIT " + pdl.ToIndex.ToString();
                // データソースを取得
                pdl.SetDataSource(operationLog.GetLog(command, whereData, sortString).AsQueryable());

                // The command is disposed when this return leaves the using block; the page data
                // has already been read by then.
                return pdl;
            }
        }

        /// <summary>
        /// ログ一覧のデータ表示条件を満たすデータをcsvファイルにして出力して、パスを返却。
        /// </summary>
        /// <param name="whereData">データ検索条件</param>
        /// <param name="pageModel">ソート情報を格納したオブジェクト</param>
        /// <returns>csvファイルのパス</returns>
        public string GetOperationLogCsvFilePath(OperationLogData whereData, PageIndexModel pageModel)
        {
            // As in GetOperationLog, the connection is opened when needed and no transaction is
            // used.
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            ConMasUtility cu = new ConMasUtility(cm);

            // DB接続用コマンドオブジェクトを作成
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                // ORDER BY文for SQL
                string sortString = this.GetSortString(pageModel);
                // A positive download limit adds a LIMIT one row above it, for example 1000
                // becomes LIMIT 1001. The limit itself is also passed to WriteCsv. A limit of zero
                // or less adds no LIMIT clause.
                int limitOfDownload = ConMasUtility.GetLimitOfDownloadCount(cm);
                if (limitOfDownload > 0)
                {
                    sortString = sortString + " LIMIT " + (limitOfDownload + 1).ToString();
                }

                // The CSV code page comes from the ENCODING master value for the current locale,
                // with 65001 as the fallback when it is empty. A non-numeric value makes int.Parse
                // throw.
                string encoding = cu.GetMstCommonValue("ENCODING", Common.GetLocale());
                if (string.IsNullOrEmpty(encoding)) encoding = "65001";
                // カラム名のリストを作成します
                List<string> columnNameList = new List<string>();
                // These fourteen localized headers are passed to WriteCsv in this order.
                columnNameList.Add(IRResource.ControlDateTime);// 処理日時
                columnNameList.Add(IRResource.OperationType);// 処理種別
                columnNameList.Add(IRResource.OperationContent);// 処理内容
                columnNameList.Add(IRResource.AppType);// アプリ種別
                columnNameList.Add(IRResource.DeviceType);// デバイス種別
                columnNameList.Add(IRResource.user_id);// ユーザーID
                columnNameList.Add(IRResource.user_name);// ユーザー名
                columnNameList.Add(IRResource.term_id);// 端末ID
                columnNameList.Add(IRResource.physical_id);// ユニークID
                columnNameList.Add(IRResource.term_name);// 端末名
                columnNameList.Add(IRResource.TerminalAppVersion);// "端末Appバージョン");
                columnNameList.Add(IRResource.ClientName);// "クライアントPC名"
                columnNameList.Add(IRResource.ClientAddress);//"クライアントIPアドレス"
                columnNameList.Add(IRResource.BrowserName);// "ブラウザ名"

                // ソートが効くようにデータソースを取得
                OperationLog operationLog = new OperationLog();
                // WriteCsv gets the filter, the sort and limit text, the code page, the headers
                // and the limit, and returns the path of the file it wrote.
                return operationLog.WriteCsv(whereData, sortString, int.Parse(encoding), columnNameList, limitOfDownload);
            }
        }


        /// <summary>
        /// 操作ログ一覧のデータ取得リストソート文字列を返却
        /// </summary>
        /// <param name="pageModel">ページングパラメータ</param>
        /// <returns>操作ログ一覧のデータ取得リストソート文字列</returns>
        private string GetSortString(PageIndexModel pageModel)
        {
            // A non-empty direction other than ASC or DESC, in any letter case, is reset to ASC.
            // An empty direction is left as is, so the column is emitted without one and the
            // database's default order applies.
            if (!string.IsNullOrEmpty(pageModel.SortDirection) && !Regex.IsMatch(pageModel.SortDirection, @"^(?i:ASC|DESC)$"))
            {
                pageModel.SortDirection = "ASC";
            }
            string sortString = " ORDER BY ";
            // Only the names listed here reach the SQL. Each maps to the same column on the log
            // alias, and all but log_id add log.log_id as a tie-breaker.
            switch (pageModel.SortColumn)
            {
                // log_id is itself the tie-breaker column, so no second key is added.
                case "log_id":
                    sortString += "log.log_id " + pageModel.SortDirection;
                    break; 
                case "log_type":
                    sortString += "log.log_type " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "operation_type":
                    sortString += "log.operation_type " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "operation_content":
                    sortString += "log.operation_content " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "log_time":
                    sortString += "log.log_time " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "app_type":
                    sortString += "log.app_type " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "device_type":
                    sortString += "log.device_type " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "browser_name":
                    sortString += "log.browser_name " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break; 
                case "user_id":
                    sortString += "log.user_id " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "user_name":
                    sortString += "log.user_name " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "term_id":
                    sortString += "log.term_id " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "physical_id":
                    sortString += "log.physical_id " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "term_name":
                    sortString += "log.term_name " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "client_ip_address":
                    sortString += "log.client_ip_address " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "client_host_name":
                    sortString += "log.client_host_name " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "app_version":
                    sortString += "log.app_version " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "log_remarks":
                    sortString += "log.log_remarks " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                case "session_id":
                    sortString += "log.session_id " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    break;
                // An unknown or null column sorts by log_time using the direction already in the
                // model. The model is then reset to log_time ASC. For example, column "x" with
                // DESC yields " ORDER BY log.log_time DESC,log.log_id " while the model afterwards
                // reports ASC.
                default:
                    sortString += "log.log_time " + pageModel.SortDirection;
                    sortString += ",log.log_id ";
                    pageModel.SortDirection = "ASC";
                    pageModel.SortColumn = "log_time";
                    break;
            }
            // The result begins with " ORDER BY ", so callers can append it directly to a query
            // and then add LIMIT or OFFSET after it.
            return sortString;
        }
        
    }
}

/*
 * Handles soft deletion and restoration, physical deletion, lock release and top-level saving of
 * form definitions held in def_top, and keeps def_current pointing at a suitable revision. Delete
 * and DeleteAllRevision set the deleted flag inside one transaction. When the common setting
 * LABEL_AUTO_DELETE_MODE is "1" they also remove attached labels, and they clear def_lock rows.
 * Delete then adjusts def_current through UpdateCurrent, AddCurrent or RemoveCurrent. Truncate
 * physically deletes definitions that no rep_top rows reference, giving each id its own
 * transaction. It retries passes until one removes nothing and returns the ids it could not
 * remove. Methods that take a DbCommand reuse the caller's command and overwrite its CommandText
 * and Parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {
        #region 編集

        /// <summary>
        /// Current登録テーブルを更新
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="defData"></param>
        /// <param name="nowDate"></param>
        /// <returns></returns>
        public void UpdateCurrent(DbCommand cmd, def_top defData, DateTime nowDate, string locale, List<def_top> defHistory = null)
        {

            // UpdateCurrent rebuilds def_current for a definition from its revision history.
            // Delete calls it, and so does Truncate, which passes the history it has already
            // loaded.
            try
            {
                // 帳票定義IDに関連する履歴情報を取得する
                if (defHistory == null)
                {
                    // The history is queried only when the caller did not pass one in.
                    defHistory = this.GetDefHistoryList(defData.def_top_id, string.Empty, locale, true);
                }

                // Currentに設定する帳票定義を取得する
                int publicDefTopId = this.GetPublicCurrent(defData.def_top_id, defData.def_top_org);

                // If there is no history, or every revision is deleted, def_current is left
                // exactly as it is; nothing is inserted or removed.
                if (defHistory.Count == 0 || defHistory.Where(child => child.deleted == 0).Count() == 0) // 削除データのみの場合は処理しない
                {
                    return;
                }


                // 履歴情報のうち「公開済み」のもので最もバージョンが高いものを取得
                defHistory = defHistory.Where(child => child.public_status == 2).OrderBy(child => child.rev_no).ToList();

                // No published revision may still be undeleted. The earlier check only ensures
                // that some revision, of any status, is not deleted.
                def_top topInfo = defHistory.Where(child => child.deleted == 0).LastOrDefault(); //　削除データ以外で最終データ
                // The list is sorted by rev_no in ascending order, so LastOrDefault picks the
                // highest one. For example, with published revisions 1, 2 and 3 where 3 is
                // deleted, revision 2 becomes current.
                if (topInfo == null)
                {
                    return;
                }

                // Current情報を登録する
                this.InsertCurrent(cmd, topInfo.def_top_id, topInfo.def_top_org);

            }
            catch (Exception err)
            {
                // Any failure goes back to the caller, whose catch block aborts the surrounding
                // transaction.
                throw err;
            }
        }

        /// <summary>
        /// Current情報テーブルから削除する
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="defTopId"></param>
        public void RemoveCurrent(DbCommand cmd, int defTopId)
        {
            // Only the def_current row for this exact revision id is removed. Rows for other
            // revisions of the same org remain.
            cmd.CommandText = "DELETE FROM def_current WHERE def_top_id = :def_top_id";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Current情報テーブルへデータがなければ登録する
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="defTopId"></param>
        public void AddCurrent(DbCommand cmd, int defTopId, int defTopOrg)
        {
            // The count check stops a second restore of the same revision from inserting a
            // duplicate def_current row.
            cmd.CommandText = "SELECT COUNT(1) FROM def_current WHERE def_top_id = :def_top_id";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            // The count comes from the first cell of the first row. A result of 0 means no row
            // exists yet, so one is inserted with the given id and org.
            if (int.Parse(CommandUtility.GetDataSet(cmd).Tables[0].Rows[0][0].ToString()) == 0)
            {
                cmd.CommandText = "INSERT INTO def_current (def_top_id, def_top_org) VALUES (:def_top_id, :def_top_org)";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 現在公開中の帳票定義IDを取得する
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="orgId"></param>
        /// <returns></returns>
        private int GetPublicCurrent(int topId, int orgId)
        {
            // -1 is returned when no other current row in the org belongs to a published revision.
            int publicDefTopId = -1;
            // This query uses a new command on the repository connection rather than a command
            // passed in by a caller.
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = this.cm.GetConnection();

            var sbSql = new StringBuilder();
            sbSql.Append(" SELECT ");
            sbSql.Append("    cur.def_top_id ");
            sbSql.Append("   ,top.public_status ");
            // Because of the LEFT JOIN, a def_current row without a matching def_top row gets a
            // null public_status, and the filter below drops it.
            sbSql.Append(" FROM def_current cur LEFT JOIN def_top top ON cur.def_top_id = top.def_top_id ");
            sbSql.Append(" WHERE cur.def_top_org = :def_top_org ");
            // The revision being processed is left out, so only other current rows of the same org
            // are considered.
            sbSql.Append("   AND cur.def_top_id <> :def_top_id ");

            cmd.CommandText = sbSql.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", orgId));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
            using (var data = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                // The first row with public_status 2 is used. The query has no ORDER BY, so if
                // several rows match, which one comes first depends on the row order returned.
                if (data.Rows.Count > 0 && data.Select(" public_status = 2").Count() > 0)
                {
                    publicDefTopId = int.Parse(data.Select(" public_status = 2").First()["def_top_id"].ToString());
                }
            }

            return publicDefTopId;
        }

        /// <summary>
        /// 削除データの処理
        /// </summary>
        /// <param name="defTopIds"></param>
        /// <param name="userId"></param>
        public void Delete(List<string> defTopIds, string userId, string locale, bool unDeleteFlg = false)
        {
            // All ids share one transaction. An exception for any id aborts the whole batch and is
            // rethrown.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    // The same timestamp is written to every row updated in this call.
                    DateTime nowDate = DateTime.Now;


                    // The flag is 1 for a delete and 0 for a restore. It is held as a string and
                    // parsed to an int when bound.
                    string deleted = "1";
                    if (unDeleteFlg)
                    {
                        deleted = "0";
                    }

                    string strSql = "" +
                                    "UPDATE DEF_TOP " +
                                    "SET   DELETED         = :deleted " +
                                    "      ,SYS_UPDATE_TERM = :sys_update_term " +
                                    "      ,SYS_UPDATE_USER = :sys_update_user " +
                                    "      ,SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user) " +
                                    "      ,SYS_UPDATE_TIME = :sys_update_time " +
                                    "WHERE DEF_TOP_ID = :def_top_id";

                    // 削除対象の帳票定義の添付ラベルを取得
                    DataTable attachLabels = null;
                    // An empty or missing setting counts as "1", which turns on automatic label
                    // deletion.
                    string strLabelAutoDeleteMode = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(this.cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", String.Empty);
                    if (String.IsNullOrEmpty(strLabelAutoDeleteMode)) strLabelAutoDeleteMode = "1";

                    foreach (string defTopId in defTopIds)
                    {
                        // The definition is read before the UPDATE, so its public_status below is
                        // the value from before this call.
                        var defData = this.FindTop(Int32.Parse(defTopId), userId, locale, false);

                        attachLabels = null;
                        // Labels are captured before the row is marked, and only when deleting in
                        // mode "1". A restore never touches labels.
                        if (deleted == "1" && strLabelAutoDeleteMode == "1")
                        {
                            attachLabels = Wellarix.BrilaTra.Util.ConMasUtility.GetAttachLabels(cmd, Int32.Parse(defTopId), "def");
                        }

                        cmd.CommandText = strSql;
                        cmd.Parameters.Clear();
                        // Parameters are cleared and added again on each pass because
                        // GetAttachLabels, UnLock and the Current methods reuse this same command.
                        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", Int32.Parse(defTopId)));
                        cmd.Parameters.Add(DbFactory.CreateParameter("deleted", Int32.Parse(deleted)));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));

                        cmd.ExecuteNonQuery();

                        if (deleted == "1" && strLabelAutoDeleteMode == "1")
                        {
                            // The labels captured before the UPDATE are passed in, and the table
                            // is disposed after use.
                            Wellarix.BrilaTra.Util.ConMasUtility.DeleteLabelAuto(cmd, attachLabels, "def");
                            if (attachLabels != null) attachLabels.Dispose();
                        }

                        // Removes the def_lock row for this revision, using the shared command.
                        this.UnLock(cmd, Int32.Parse(defTopId), userId);

                        // Current情報の更新
                        if (unDeleteFlg)
                        {
                            //  純粋な履歴データならCurrent情報を編集しない（公開中や隔離公開中のみ）
                            //  idをnullにするとAddCurrent処理が走らない。defdata(IDあり)渡したら動作する
                            if (defData.public_status == 2)
                            {
                                // When a published revision is restored, def_current is
                                // recalculated from the whole history.
                                this.UpdateCurrent(cmd, defData, nowDate, locale);
                            }
                            else
                            {
                                //  純粋な新規帳票を復元したときにCurrent情報が作られないので新規でデータ作成
                                this.AddCurrent(cmd, defData.def_top_id, defData.def_top_org);
                            }
                        }
                        else
                        {
                            // On delete, a published revision triggers a recalculation so another
                            // published, undeleted revision can become current. Any other revision
                            // just has its own def_current row dropped.
                            if (defData.public_status == 2)
                            {
                                this.UpdateCurrent(cmd, defData, nowDate, locale);
                            }
                            else
                            {
                                // A revision that is not published loses its def_current row. No
                                // other revision replaces it.
                                this.RemoveCurrent(cmd, defData.def_top_id);
                            }
                        }
                    }
                    // Changes are committed only after every id has been processed.
                    tm.CommitTransaction(this.cm);
                }

                // After the commit, the def_lock rows for all ids are deleted again, this time in
                // a separate transaction.
                this.UnLock(defTopIds, userId);
            }
            catch (Exception ex)
            {
                // Aborting undoes the flag, label and def_current changes for every id in this
                // call.
                tm.AbortTransaction(this.cm);
                throw ex;
            }            
        }
        
        /// <summary>
        /// 削除データの処理（すべてのリビジョン指定）
        /// </summary>
        /// <param name="defTopIds"></param>
        /// <param name="updateTerm"></param>
        /// <param name="userId"></param>
        public void DeleteAllRevision(List<string> defTopIds, string userId, string locale, bool unDeleteFlg = false)
        {
            // Each given id is expanded to its full revision history, and every revision is marked
            // deleted, all in one transaction.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                DateTime nowDate = DateTime.Now;

                string strSql = "" +
                                "UPDATE def_top " +
                                "SET   DELETED         = :deleted " +
                                "      ,SYS_UPDATE_TERM = :sys_update_term " +
                                "      ,SYS_UPDATE_USER = :sys_update_user " +
                                "      ,SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user) " +
                                "      ,SYS_UPDATE_TIME = :sys_update_time " +
                                "WHERE DEF_TOP_ID = :def_top_id";

                string strLabelAutoDeleteMode = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(this.cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", String.Empty);
                if (String.IsNullOrEmpty(strLabelAutoDeleteMode)) strLabelAutoDeleteMode = "1";
                
                foreach (string defTopId in defTopIds)
                {
                    // The history returned for each id supplies the revisions to mark. Several ids
                    // from the same history would mark the same rows more than once.
                    List<def_top> defList = this.GetDefHistoryList(Int32.Parse(defTopId), String.Empty, locale, true);

                    foreach (var topInfo in defList)
                    {
                        DataTable attachLabels = null;
                        // Labels for each revision are captured before that revision's row is
                        // updated.
                        if (strLabelAutoDeleteMode == "1") attachLabels = Wellarix.BrilaTra.Util.ConMasUtility.GetAttachLabels(cmd, topInfo.def_top_id, "def");

                        cmd.CommandText = strSql;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", topInfo.def_top_id));
                        // Every revision is set to deleted = 1 here.
                        cmd.Parameters.Add(DbFactory.CreateParameter("deleted", 1));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));

                        cmd.ExecuteNonQuery();

                        if (strLabelAutoDeleteMode == "1") Wellarix.BrilaTra.Util.ConMasUtility.DeleteLabelAuto(cmd, attachLabels, "def");
                        // The label table is disposed whichever mode is set.
                        if (attachLabels != null) attachLabels.Dispose();
                        this.UnLock(cmd, topInfo.def_top_id, userId);
                    }
                }
                // A single commit covers every revision of every id.
                tm.CommitTransaction(this.cm);
            }
            catch (Exception err)
            {
                tm.AbortTransaction(this.cm);
                throw err;
            }
        }
        
        /// <summary>
        /// 物理削除処理
        /// </summary>
        /// <param name="defTopIds"></param>
        /// <param name="userId"></param>
        /// <returns>アーカイブ等の帳票が削除できない検俵定義ID</returns>
        public List<string> Truncate(List<string> defTopIds, string userId, string locale)
        {
            // No transaction is opened here. Each id below begins and ends its own, so one id can
            // succeed while another fails.
            TransactionManager tm = new TransactionManager();

            try
            {
                DateTime nowDate = DateTime.Now;

                // The list starts as a copy of all input ids. Each id that is physically deleted
                // is taken out, so the ids left over are the ones returned as not deletable.
                var removeDefTopIdList = new List<string>();    //  削除できなかった帳票定義IDを保持しとく
                foreach (string item in defTopIds)
                {
                    removeDefTopIdList.Add(item);
                }
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                // Orgs are read before any row is deleted, so that afterwards it can be seen which
                // orgs have lost all their definitions.
                var defTopOrgsInRemovingDefTops = GetOrgsOf(defTopIds.Select(id => int.Parse(id)));

                // Locks for all ids are cleared and committed before any deletion starts.
                this.UnLock(defTopIds, userId);

                // Stamps the terminal, user and time on the row just before it is deleted in the
                // same transaction.
                string strSql = @"
                    UPDATE DEF_TOP
                    SET SYS_UPDATE_TERM = :sys_update_term
                        , SYS_UPDATE_USER = :sys_update_user
                        , SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)
                        , SYS_UPDATE_TIME = :sys_update_time
                    WHERE DEF_TOP_ID = :def_top_id";

                string strSqlDelete = "DELETE FROM DEF_TOP WHERE DEF_TOP_ID = :DefTopId";

                // A non-zero count means reports still reference the definition, so it is kept.
                StringBuilder sbCanDelete = new StringBuilder();
                sbCanDelete.Append(" SELECT");
                sbCanDelete.Append("  COUNT(1) AS CHILD_COUNT");
                sbCanDelete.Append(" FROM");
                sbCanDelete.Append("  REP_TOP");
                sbCanDelete.Append(" WHERE");
                sbCanDelete.Append("     DEF_TOP_ID = :DefTopId");
                sbCanDelete.Append(" AND edit_refer_status <> 4");        // 編集却下されたもの以外
                
                string strLabelAutoDeleteMode = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(this.cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", String.Empty);
                if (String.IsNullOrEmpty(strLabelAutoDeleteMode)) strLabelAutoDeleteMode = "1";

                // Starting at 1 forces the first pass. A pass that removes at least one row
                // triggers another pass. For example, pass 1 removes 2 rows, pass 2 removes 0, and
                // the loop ends.
                int removeCount = 1;
                while (removeCount > 0)
                {
                    removeCount = 0;
                    foreach (string id in defTopIds)
                    {
                        // 削除有無チェック
                        try
                        {
                            // Each id gets its own transaction. A failure is logged and aborted
                            // for that id only, and the id stays in the returned list.
                            tm.BeginTransaction(this.cm);
                            // -1 means no delete was attempted because reports still reference the
                            // id. Otherwise it holds the row count from the DELETE.
                            int removedRows = -1;

                            // 編集・却下分もIDをキーにして処理するため念のため取り直し
                            var defList = GetDefHistoryList(int.Parse(id), userId, locale, true);

                            // 取得した履歴からCurrent情報で指定されたリリースIDの情報を取得
                            var defData = defList.Where(child => child.def_top_id == int.Parse(id)).First();


                            // If the history no longer contains this id, First throws. The catch
                            // below then logs the error and aborts, and the id adds nothing to
                            // removeCount.
                            DataTable attachLabels = null;
                            if (strLabelAutoDeleteMode == "1") attachLabels = Wellarix.BrilaTra.Util.ConMasUtility.GetAttachLabels(cmd, defData.def_top_id, "def");

                            cmd.CommandText = sbCanDelete.ToString();
                            cmd.Parameters.Clear();
                            // The id is bound as the string given by the caller.
                            cmd.Parameters.Add(DbFactory.CreateParameter("DefTopId", id));

                            using (DataTable dtResult = CommandUtility.GetDataSet(cmd).Tables[0])
                            {
                                // 帳票が存在する場合は削除しない
                                if (!(Convert.ToInt32(dtResult.Rows[0][0].ToString()) > 0))
                                {
                                    // The update and delete run only when no referencing reports
                                    // were counted.
                                    cmd.CommandText = strSql;
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", nowDate));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", id));    // このパラメータだけ大文字でないので注意（と、なんかややこしいので書いておく）
                                    cmd.ExecuteNonQuery();

                                    cmd.CommandText = strSqlDelete;
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("DefTopId", id));
                                    // This is 1 when the row existed and 0 when it was already
                                    // gone.
                                    removedRows = cmd.ExecuteNonQuery();
                                }
                            }
                            // The labels are passed to DeleteLabelAuto whether or not the DELETE
                            // ran.
                            if (strLabelAutoDeleteMode == "1") Wellarix.BrilaTra.Util.ConMasUtility.DeleteLabelAuto(cmd, attachLabels, "def", false);
                            if (attachLabels != null) attachLabels.Dispose();

                            // Current情報の更新
                            if (defData != null && defData.CurrentFlg == "1")
                            {
                                // The history loaded above is passed in so UpdateCurrent does not
                                // query again. Only a revision with CurrentFlg "1" triggers a
                                // recalculation.
                                this.UpdateCurrent(cmd, defData, nowDate, locale, defList);
                            }

                            // Everything for this id is committed before the next id begins.
                            tm.CommitTransaction(this.cm);

                            // Taken out only after the delete is committed. On the next pass
                            // of the outer loop the same id is queried again, finds no row
                            // and is left out of the removal count.
                            if (removedRows >= 0)
                            {
                                // A removedRows of 0 adds nothing to the count but still takes the
                                // id out of the returned list. A value of -1 skips this block, so
                                // the id stays in the list.
                                removeCount += removedRows;
                                // List.Remove takes out only the first match, so an id passed
                                // twice is still in the result once.
                                if (removeDefTopIdList.Exists(child => child == id)) removeDefTopIdList.Remove(id);
                            }
                        }
                        catch (Exception err)
                        {
                            // The error is written to the application logger and not rethrown, so
                            // the outer loop continues with the next id.
                            MvcApplication.logger.Error(err);
                            tm.AbortTransaction(this.cm);
                        }
                    }
                }

                // These are the orgs from the input that no longer have any def_top row.
                var deletedOrgsInRemovingDefTops = GetDeletedOrgsIn(defTopOrgsInRemovingDefTops);
                if (deletedOrgsInRemovingDefTops.Any())
                {
                    // Output layouts are deleted only for orgs that have lost every definition.
                    DataOutputLayoutManager.Delete(cm, deletedOrgsInRemovingDefTops);
                }

                // An empty list means every input id was physically deleted.
                return removeDefTopIdList;
            }
            catch (Exception ex)
            {
                // Failures outside the per-id block, such as reading orgs or clearing locks, abort
                // and are rethrown to the caller.
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// Looks up only the def_top_org column for the given ids and skips rows whose org is null.
        /// Revisions of the same org give repeated values.
        /// </summary>
        private IEnumerable<int> GetOrgsOf(IEnumerable<int> defTopIds)
        {
            var defTops = DefTopManager.Select(cm, defTopIds, new[]
            {
                "def_top_org"
            });

            return defTops
                .Where(defTop => defTop.DefTopOrg != null)
                .Select(defTop => (int)defTop.DefTopOrg);
        }

        /// <summary>
        /// Returns the given orgs that no longer appear in def_top. For example, with input {5, 7}
        /// where only 7 still has rows, the result is {5}.
        /// </summary>
        private IEnumerable<int> GetDeletedOrgsIn(IEnumerable<int> defTopOrgs)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();

                string commandTextTemplate = @"
                    SELECT DISTINCT def_top_org
                      FROM def_top
                     WHERE def_top_org IN ({def_top_org})
                ";

                List<string> defTopOrgBindingSymbols = new List<string>();
                // Each org gets its own bind name, def_top_org_0, def_top_org_1 and so on, so the
                // values are never placed into the SQL text.
                for (int idx = 0; idx < defTopOrgs.Count(); idx++)
                {
                    string defTopOrgBindingSymbol = "def_top_org_" + idx;
                    int defTopOrg = defTopOrgs.ElementAt(idx);
                    cmd.Parameters.Add(DbFactory.CreateParameter(defTopOrgBindingSymbol, defTopOrg));
                    string defTopOrgBindingSymbols_idx = ":" + defTopOrgBindingSymbol;
                    defTopOrgBindingSymbols.Add(defTopOrgBindingSymbols_idx);
                }

                // With two orgs, the placeholder becomes ":def_top_org_0, :def_top_org_1".
                cmd.CommandText = commandTextTemplate.Replace("{def_top_org}", string.Join(", ", defTopOrgBindingSymbols));

                // The rows returned are mapped by DefTopManager, and the org of each row is cast
                // to int.
                var defs = DefTopManager.Select(cmd);
                var definedOrgs = defs.Select(record => (int)record.DefTopOrg);

                // Except returns the distinct input orgs that are not among those still defined,
                // which also removes repeats that came from GetOrgsOf.
                return defTopOrgs.Except(definedOrgs);
            }
        }

        /// <summary>
        /// 判定ダイアログ表示用に帳票定義リストを取得
        /// </summary>
        /// <param name="defTopIds">帳票定義データ先行htmlタグ付き</param>
        /// <returns></returns>
        public List<String> GetDefReportIdNames(List<string> defTopIds)
        {
            // Builds one "id:name" string for each matching definition, ordered by id, and adds a
            // resource message at the end for the confirmation dialog.
            try
            {
                List<string> result = new List<string>();

                // An empty input returns an empty list before any SQL is built.
                if (!(defTopIds.Count > 0))
                {
                    return result;
                }

                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                List<string> defTopIdBindingSymbols = new List<string>();
                for (int idx = 0; idx < defTopIds.Count; idx++)
                {
                    string defTopIdBindingSymbol = "def_top_id_" + idx;
                    // The ids are bound as strings, one parameter each, under names def_top_id_0,
                    // def_top_id_1 and so on.
                    cmd.Parameters.Add(DbFactory.CreateParameter(defTopIdBindingSymbol, defTopIds[idx]));
                    defTopIdBindingSymbols.Add(":" + defTopIdBindingSymbol);
                }

                string ids = string.Join(",", defTopIdBindingSymbols);

                // SQL || joins the id and the name, so each row becomes, for example, "12:<name>".
                cmd.CommandText = string.Format("SELECT def_top_id || ':' || def_top_name FROM def_top WHERE def_top_id IN ({0}) ORDER BY def_top_id", ids);

                using (DataTable defTable = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow data in defTable.Rows)
                    {
                        result.Add(data[0].ToString());
                    }
                }

                // The message is added only when at least one id matched, so a non-empty result
                // always ends with it.
                if (result.Count > 0)
                {
                    result.Add(IRResource.DefReportResource_WrongPhysicalDeleteMessage);
                }

                return result;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        
        /// <summary>
        /// 帳票定義格納領域のXMLを取得
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        public XElement GetDefXml(int topId)
        {
            // Returns null when no row matches, and also when reading or parsing fails.
            XElement returnData = null;

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" SELECT");
                sbSql.Append("  xml_data");
                sbSql.Append(" FROM def_top");
                sbSql.Append(" WHERE");
                sbSql.Append("     def_top_id = :top_id");

                cmd.CommandText = sbSql.ToString();
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));

                using (DataTable dtSource = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // XElement.Parse throws on text that is not well-formed XML. returnData is
                    // assigned only after a successful parse, so the catch then returns null.
                    if (dtSource.Rows.Count > 0) returnData = XElement.Parse(dtSource.Rows[0]["xml_data"].ToString());
                }

                return returnData;
            }
            catch
            {
                return returnData;
            }
        }

        /// <summary>
        /// 帳票定義をアンロックする（複数）
        /// </summary>
        /// <param name="defTopIds"></param>
        /// <param name="userId"></param>
        public void UnLock(List<string> defTopIds, string userId)
        {
            // Deletes the def_lock rows for every id in its own transaction. It commits on success
            // and aborts and rethrows on failure.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = this.cm.GetConnection();
                cmd.CommandText = "DELETE FROM DEF_LOCK WHERE DEF_TOP_ID = :DEF_TOP_ID ";
                string strNow = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);

                foreach (string id in defTopIds)
                {
                    // Lock rows are matched by definition id only. The id is bound as a string.
                    DbParameter dbp1 = DbFactory.CreateParameter("DEF_TOP_ID", id);

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(dbp1);

                    cmd.ExecuteNonQuery();
                }

                tm.CommitTransaction(this.cm);
            }
            catch (Exception err)
            {
                tm.AbortTransaction(this.cm);
                throw err;
            }
        }
        /// <summary>
        /// 帳票定義をアンロックする（１つ）
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="defTopId"></param>
        /// <param name="userId"></param>
        public void UnLock(DbCommand cmd, int defTopId, string userId)
        {
            try
            {
                // Runs on the caller's command and has no transaction handling of its own, so the
                // caller's TransactionManager decides whether to commit or abort.
                cmd.CommandText = "DELETE FROM DEF_LOCK WHERE DEF_TOP_ID = :DEF_TOP_ID ";
                string strNow = Common.GetNowSqlYYYYMMDDHHMISS(this.cm);

                DbParameter dbp1 = DbFactory.CreateParameter("DEF_TOP_ID", defTopId);

                cmd.Parameters.Clear();
                cmd.Parameters.Add(dbp1);

                cmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion

        #region 一覧
        #endregion

        #region エントリ
        /// <summary>
        /// 帳票定義メイン登録・編集処理
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public void SaveTop(DefReportEditTopModel model, string userId)
        {
            // Updates the top row, rewrites its stored XML and upserts its options, all inside one
            // transaction. Any exception aborts it and is rethrown.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    DateTime nowDate = DateTime.Now;

                    // 帳票定義TOPの更新
                    def_top topData = model.def_top;
                    // UpdateDefTop uses the shared command. UpdateXmlData and UpsertDefTopOption
                    // below are called without it.
                    this.UpdateDefTop(cmd, topData, userId);

                    // 格納領域XMLの更新
                    string strXml = this.EditTopXmlData(topData.def_top_id, userId, nowDate, model.def_top);
                    // The XML is built from the definition id, the user, the timestamp and the
                    // model's def_top data, and then written back for the same id.
                    this.UpdateXmlData(topData.def_top_id, strXml, userId, nowDate);

                    // 各定義IDをキーに情報登録
                    if (model.def_top_option.def_top_id == 0) model.def_top_option.def_top_id = model.def_top.def_top_id;
                    // An option id of 0 has already been replaced by the top's id, so the upsert
                    // targets the same definition.
                    this.UpsertDefTopOption(model.def_top_option, userId);
                    
                    // The commit runs only when all three steps have succeeded.
                    tm.CommitTransaction(this.cm);
                }
            }
            catch (Exception err)
            {
                // Aborting undoes the work of this call, and the error is then rethrown.
                tm.AbortTransaction(this.cm);
                throw err;
            }
        }
        #endregion
    }
}

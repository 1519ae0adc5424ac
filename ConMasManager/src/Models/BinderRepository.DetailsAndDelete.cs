/*
 * Fills a binder rule's detail model, checks a definition template for calculation clusters, and
 * deletes a report binder rule together with every revision of the report tops it links.
 * SetBinderDetailsData reads the binder rows, which store "org" identifiers, and resolves each one
 * to the current top, sheet or cluster. Rows that cannot be resolved are skipped. DeleteBinderRep
 * collects the current source and destination rep_top ids and stops if any of them blocks
 * deletion. Otherwise it removes the binder rows and hands the ids to DeleteAllRevision, which
 * uses GetRepHistoryList to find every revision sharing each org, marks them deleted and can also
 * remove their auto labels. Every method works on the connection held by cm and opens it when it
 * is not already open.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Ionic.Zip;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using static Wellarix.BrilaTra.Util.ConMasUtility;

namespace ConMasManager.Models
{
    /// <summary>
    /// 作業報告帳票用リポジトリ
    /// </summary>
    public partial class BinderRepository
    {

        /// <summary>
        /// 変換ルール明細情報を設定します。
        /// </summary>
        /// <param name="model">明細情報</param>
        public void SetBinderDetailsData(BinderDetailsModel model)
        {
            // ユーティリティ生成
            ConMasUtility conMasUtility = new ConMasUtility(cm);

            // SQLコマンド作成
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            // This one command is passed to every manager call below, in sequence, on the
            // connection opened just above.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();

                // 元定義帳票
                var binDefSrcList = BinderDefSrcManager.SelectByBinderDefId(cmd, model.BinderDefId);
                // Each definition-source row stores an org id. GetCurrentId maps it to the current
                // def_top id, and -1 means there is no current definition, so that source is left
                // out of the model.
                foreach (var binDefSrc in binDefSrcList)
                {
                    int? defTopId = conMasUtility.GetCurrentId(binDefSrc.DefTopOrg);
                    if (defTopId == -1) continue;
                    var defTop = DefTopManager.Select(cmd, (int)defTopId, new string[] { DefTopManager.FieldName.DefTopName });

                    if (defTop != null)
                    {
                        // def_top_org comes from the binder row rather than from the loaded
                        // def_top, so the model keeps the same org identifier that the binder
                        // stores.
                        model.SrcDefTops.Add(new def_top
                        {
                            def_top_id = defTop.DefTopId,
                            def_top_name = defTop.DefTopName,
                            def_top_org = binDefSrc.DefTopOrg
                        });
                    }
                }

                // 元集計帳票
                var binRepSrcList = BinderRepSrcManager.SelectByBinderRepId(cmd, model.BinderRepId);
                // Report sources are resolved through RepCurrentManager instead of GetCurrentId. A
                // missing current row drops that source silently.
                foreach (var binRepSrc in binRepSrcList)
                {
                    var repCrt = RepCurrentManager.SelectByRepTopOrg(cmd, binRepSrc.RepTopOrg);
                    if (repCrt == null) continue;
                    var repTop = RepTopManager.Select(cmd, repCrt.RepTopId, new string[] { RepTopManager.FieldName.RepTopName, RepTopManager.FieldName.DefTopOrg });

                    if (repTop != null)
                    {
                        model.SrcRepTops.Add(new rep_top
                        {
                            rep_top_id = repTop.RepTopId,
                            rep_top_name = repTop.RepTopName,
                            def_top_org = (int)repTop.DefTopOrg
                        });
                    }
                }

                // Only the first definition-destination row is used, and any further rows for the
                // same binder are ignored.
                var binDefDest = BinderDefDestManager.SelectByBinderDefId(cmd, model.BinderDefId).FirstOrDefault();
                if (binDefDest != null)
                {
                    int? defTopId = conMasUtility.GetCurrentId(binDefDest.DefTopOrg);
                    if (defTopId != -1)
                    {
                        var defTop = DefTopManager.Select(cmd, (int)defTopId, new string[] { DefTopManager.FieldName.DefTopName });

                        if (defTop != null)
                        {
                            model.DestDefTop = new def_top
                            {
                                def_top_id = defTop.DefTopId,
                                def_top_name = defTop.DefTopName,
                                def_top_org = binDefDest.DefTopOrg
                            };
                        }
                    }
                }

                // The report destination follows the same rule: the first row is resolved org to
                // current row to rep_top, and a miss at any step leaves DestRepTopTop unset.
                var binRepDst = BinderRepDestManager.SelectByBinderRepId(cmd, model.BinderRepId).FirstOrDefault();
                if (binRepDst != null)
                {
                    var destRepCrt = RepCurrentManager.SelectByRepTopOrg(cmd, binRepDst.RepTopOrg);
                    if (destRepCrt != null)
                    {
                        var destRepTop = RepTopManager.Select(cmd, destRepCrt.RepTopId, new string[] { RepTopManager.FieldName.RepTopName, RepTopManager.FieldName.DefTopOrg });
                        if (destRepTop != null)
                        {
                            model.DestRepTop = new rep_top
                            {
                                rep_top_id = destRepTop.RepTopId,
                                rep_top_name = destRepTop.RepTopName,
                                def_top_org = (int)destRepTop.DefTopOrg
                            };
                        }
                    }
                }

                // 元集計帳票枠
                var repClusterMappings = BinderRepMappingClusterManager.SelectByBinderRepId(cmd, model.BinderRepId);
                // A cluster mapping is added only when both ends resolve fully: the current top,
                // then the sheet with the stored sheet number, then the cluster on that sheet. A
                // failure at any of these six lookups skips the mapping without an error.
                foreach (var mapping in repClusterMappings)
                {
                    var repCrt = RepCurrentManager.SelectByRepTopOrg(cmd, mapping.SrcRepTopOrg);
                    if (repCrt == null) continue;
                    // The mapping stores a sheet number, not a sheet id, so all sheets of the
                    // current top are loaded and matched by number. For example, SrcRepSheetNo 2
                    // selects the sheet whose RepSheetNo is 2.
                    var srcRepSheets = RepSheetManager.SelectByTop(cmd, new int[] { repCrt.RepTopId }, new string[] { RepSheetManager.FieldName.RepSheetNo });
                    var srcRepSheet = srcRepSheets.Where(sheet => sheet.RepSheetNo == mapping.SrcRepSheetNo).FirstOrDefault();
                    if (srcRepSheet == null) continue;
                    var repCluster = RepClusterManager.Select(cmd, srcRepSheet.RepSheetId, mapping.SrcRepClusterId, new string[] { RepClusterManager.FieldName.ClusterName });
                    if (repCluster == null) continue;

                    var destRepCrt = RepCurrentManager.SelectByRepTopOrg(cmd, mapping.DestRepTopOrg);
                    if (destRepCrt == null) continue;
                    var destRepSheets = RepSheetManager.SelectByTop(cmd, new int[] { destRepCrt.RepTopId }, new string[] { RepSheetManager.FieldName.RepSheetNo });
                    var destRepSheet = destRepSheets.Where(sheet => sheet.RepSheetNo == mapping.DestRepSheetNo).FirstOrDefault();
                    if (destRepSheet == null) continue;
                    var destCluster = RepClusterManager.Select(cmd, destRepSheet.RepSheetId, mapping.DestRepClusterId, new string[] { RepClusterManager.FieldName.ClusterName });
                    if (destCluster == null) continue;

                    // The mapping records current rep_top ids, while the sheet numbers and cluster
                    // ids are copied unchanged from the binder row.
                    model.RepMappings.Add(new BinderRepMapping
                    {
                        SrcRepTopId = repCrt.RepTopId,
                        SrcRepSheetNo = mapping.SrcRepSheetNo,
                        SrcRepClusterId = mapping.SrcRepClusterId,
                        SrcRepClusterName = repCluster.ClusterName,
                        DestRepTopId = destRepCrt.RepTopId,
                        DestRepSheetNo = mapping.DestRepSheetNo,
                        DestRepClusterId = mapping.DestRepClusterId,
                        DestRepClusterName = destCluster.ClusterName,
                    });
                }

                // 元集計帳票表
                XElement elemTable = null;
                // The destination XML is parsed at most once, from the first table mapping whose
                // source and destination tops resolve. Every later table mapping is then matched
                // against that same parsed document.
                var repTableMappings = BinderRepMappingTableManager.SelectByBinderRepId(cmd, model.BinderRepId);
                foreach (var mapping in repTableMappings)
                {
                    var repCrt = RepCurrentManager.SelectByRepTopOrg(cmd, mapping.SrcRepTopOrg);
                    if (repCrt == null) continue;
                    var srcRepSheets = RepSheetManager.SelectByTop(cmd, new int[] { repCrt.RepTopId }, new string[] { RepSheetManager.FieldName.RepSheetNo });
                    var srcRepSheet = srcRepSheets.Where(sheet => sheet.RepSheetNo == mapping.SrcRepSheetNo).FirstOrDefault();
                    if (srcRepSheet == null) continue;
                    var repCluster = RepClusterManager.Select(cmd, srcRepSheet.RepSheetId, mapping.SrcRepClusterId, new string[] { RepClusterManager.FieldName.ClusterName });
                    if (repCluster == null) continue;

                    var destRepCrt = RepCurrentManager.SelectByRepTopOrg(cmd, mapping.DestRepTopOrg);
                    if (destRepCrt == null) continue;
                    if (elemTable == null) elemTable = XElement.Parse(RepTopManager.Select(cmd, destRepCrt.RepTopId, new string[] { RepTopManager.FieldName.XmlData }).XmlData);

                    // This finds the top/tables/table element whose no text equals DestTableNo as
                    // a string, then the column under it whose key equals DestColumnKey. For
                    // example, DestTableNo 3 with key "A" matches table <no>3</no>, column
                    // <key>A</key>.
                    var destTable = ((from x in elemTable
                            .Elements("top")
                            .Elements("tables")
                            .Elements("table")
                                      where x.Element("no").Value == mapping.DestTableNo.ToString()
                                      select x))
                                .Elements("columns")
                                .Elements("column")
                                .Where(x => x.Element("key").Value == mapping.DestColumnKey)
                                .FirstOrDefault();
                    // If no column matches the table number and key, the mapping is skipped, just
                    // as failed cluster lookups are.
                    if (destTable == null) continue;

                    // Table mappings go into the same RepMappings list as cluster mappings. They
                    // fill DestTableNo, DestColumnKey and DestColumnName instead of the
                    // destination sheet and cluster fields.
                    model.RepMappings.Add(new BinderRepMapping
                    {
                        SrcRepTopId = repCrt.RepTopId,
                        SrcRepSheetNo = mapping.SrcRepSheetNo,
                        SrcRepClusterId = mapping.SrcRepClusterId,
                        SrcRepClusterName = repCluster.ClusterName,
                        DestRepTopId = destRepCrt.RepTopId,
                        DestTableNo = mapping.DestTableNo,
                        DestColumnKey = mapping.DestColumnKey,
                        DestColumnName = destTable.Element("name").Value
                    });
                }
            }
        }

        /// <summary>
        /// 帳票変換機能のテンプレートにCalculateクラスターが存在するかを取得
        /// </summary>
        /// <param name="defTopId">定義帳票ID</param>
        /// <returns>存在するかどうか</returns>
        public bool ExistCalculateCluster(int defTopId)
        {
            // The flag starts false and becomes true only inside the loop below, so a template
            // with no sheets returns false.
            var isCalc = false;

            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                // Sheets are visited in DefSheetId order, and for each one its clusters are
                // filtered to the types Calculate and TimeCalculate. The loop does not stop at the
                // first hit, so every sheet is queried even after a match is found.
                DefSheetManager
                    .SelectByDefTopId(cm, defTopId, new string[] { DefSheetManager.FieldName.DefSheetId })
                    .OrderBy(s => s.DefSheetId)
                    .ToList()
                    .ForEach(s =>
                    {
                        var calcs = DefClusterManager
                            .Select(cm, s.DefSheetId, new string[] { DefClusterManager.FieldName.ClusterType })
                            .Where(c => c.ClusterType == "Calculate" || c.ClusterType == "TimeCalculate")
                            ;
                        // Any matching cluster sets the flag, and later sheets with no match never
                        // reset it.
                        if (calcs.Count() > 0)
                        {
                            isCalc = true;
                        }
                    });
            }

            return isCalc;
        }

        /// <summary>
        /// 変換ルール、及び紐付けデータの削除を行います。
        /// </summary>
        /// <param name="binderRepId">作業報告書帳票ID</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="locale">言語コード</param>
        public void DeleteBinderRep(int binderRepId, string userId, string locale)
        {
            // SQLコマンド作成
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            // Every deletion below happens inside this transaction. The early return further down
            // exits before Commit, so the transaction is never committed on that path.
            using (DbTransaction tran = cm.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();

                    // 対象の集計帳票のトップIDを取得する。
                    var binSrcList = BinderRepSrcManager.SelectByBinderRepId(command, binderRepId);
                    // Source org ids become current rep_top ids held as strings. An org with no
                    // current row maps to an empty string and is then filtered out.
                    var repTopIdList = binSrcList.Select(br =>
                    {
                        var repCrt = RepCurrentManager.SelectByRepTopOrg(command, br.RepTopOrg);
                        return repCrt == null ? string.Empty : repCrt.RepTopId.ToString();
                    }).Where(id => !string.IsNullOrEmpty(id)).ToList();
                    var binDestList = BinderRepDestManager.SelectByBinderRepId(command, binderRepId);
                    var destRepTopIdList = binDestList.Select(br =>
                    {
                        var repCrt = RepCurrentManager.SelectByRepTopOrg(command, br.RepTopOrg);
                        return repCrt == null ? string.Empty : repCrt.RepTopId.ToString();
                    }).Where(id => !string.IsNullOrEmpty(id)).ToList();
                    // A top used as both source and destination appears twice in the combined
                    // list. DeleteAllRevision then processes it twice.
                    repTopIdList.AddRange(destRepTopIdList);

                    // 削除できない集計帳票が含まれる場合は、処理をしない。
                    if (repTopIdList.Any(repTopId =>
                    {
                        // A report top that is missing or already deleted never blocks the
                        // deletion. Only live tops are checked.
                        var repTop = RepTopManager.Select(command, int.Parse(repTopId), new string[] { RepTopManager.FieldName.EditReferStatus, RepTopManager.FieldName.Deleted });
                        if (repTop == null || repTop.Deleted == 1) { return false; }

                        var repLock = RepLockManager.Select(command, int.Parse(repTopId));
                        // The user's affiliation ids come from SystemUtil, and the user counts as
                        // allowed if any matching role has RoleRepDelete greater than 0.
                        var isRepLockFlg = RepRoleManager.Select(command, int.Parse(repTopId), SystemUtil.GetAffiliationIds(cm, userId), new string[] { RepRoleManager.FieldName.RoleRepDelete })
                            .Any(role => role.RoleRepDelete > 0);

                        // A top blocks the deletion when it is under edit or reference (status not
                        // 0), or is locked, or the user lacks delete permission. For example,
                        // status 0, no lock and one role with RoleRepDelete 1 gives !(true) ||
                        // !true = false, so deletion goes ahead.
                        return !(repTop.EditReferStatus == 0 && repLock == null) || !isRepLockFlg;
                    }))
                    {
                        // 処理しない
                        return;
                    }

                    // The mapping, source and destination rows are deleted before the binder row
                    // itself, all keyed by binderRepId.
                    BinderRepMappingClusterManager.Delete(command, binderRepId);
                    BinderRepMappingTableManager.Delete(command, binderRepId);
                    BinderRepSrcManager.Delete(command, binderRepId);
                    BinderRepDestManager.Delete(command, binderRepId);
                    BinderRepManager.Delete(command, binderRepId);

                    // Report revisions are marked deleted only after every binder row is gone, and
                    // still within the same transaction.
                    DeleteAllRevision(command, repTopIdList, userId, locale);

                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// 変換ルール及び紐付けに紐づく全履歴データの削除、及びラベル設定機能で使用したラベルの削除を行います。
        /// </summary>
        /// <param name="cmd">SQLコマンド</param>
        /// <param name="repTopIds">作業報告書帳票ID</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="locale">言語ロケール</param>
        /// <param name="unDeleteFlg">削除取り消しフラグ</param>
        private void DeleteAllRevision(DbCommand cmd, List<string> repTopIds, string userId, string locale, bool unDeleteFlg = false)
        {
            // One timestamp is taken before the loop, so every row updated in this call gets the
            // same SYS_UPDATE_TIME.
            DateTime sysUpdateTime = DateTime.Now;
            // The updater name is looked up in mst_user with the same :sys_update_user parameter
            // that fills SYS_UPDATE_USER.
            string sqlUpd = "UPDATE rep_top SET   DELETED         = :deleted      ,SYS_UPDATE_TERM = :sys_update_term      ,SYS_UPDATE_USER = :sys_update_user      ,SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)      ,SYS_UPDATE_TIME = :sys_update_time WHERE REP_TOP_ID = :rep_top_id";

            // The label mode comes from the LABEL_SETTING common master. A missing or empty value
            // defaults to "1", and only "1" turns on the label steps below.
            string deleteMode = GetMstCommonValue(cm, "LABEL_SETTING", "LABEL_AUTO_DELETE_MODE", string.Empty);
            if (string.IsNullOrEmpty(deleteMode)) deleteMode = "1";

            foreach (var repTopId in repTopIds)
            {
                // userId is passed as empty and isDeleted as true, so GetRepHistoryList returns
                // every revision of the org with no role filter, including rows already deleted.
                List<rep_top> history = GetRepHistoryList(cmd, int.Parse(repTopId), string.Empty, locale, true);
                foreach (var top in history)
                {
                    DataTable dtLabelId = null;
                    try
                    {
                        // Attached labels are read before the row is marked deleted, and the same
                        // table is handed to DeleteLabelAuto after the update.
                        if (deleteMode == "1") dtLabelId = GetAttachLabels(cmd, top.rep_top_id, "rep");

                        // The parameters are cleared because the shared command still holds those
                        // of the last query run on it before this update.
                        cmd.CommandText = sqlUpd;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", top.rep_top_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("deleted", 1));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", sysUpdateTime));
                        cmd.ExecuteNonQuery();

                        if (deleteMode == "1") DeleteLabelAuto(cmd, dtLabelId, "rep", false);
                    }
                    catch (Exception)
                    {
                        // The exception is rethrown as is, and the finally block still disposes
                        // the label table, whether the update succeeds or fails.
                        throw;
                    }
                    finally
                    {
                        if (dtLabelId != null) dtLabelId.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// リビジョンの履歴情報を取得します。
        /// </summary>
        /// <param name="repTopId">トップID</param>
        /// <param name="userId">ユーザID</param>
        /// <param name="locale">ロケール</param>
        /// <param name="isDeleted">削除かどうか</param>
        /// <returns></returns>
        public List<rep_top> GetRepHistoryList(DbCommand cmd, int repTopId, string userId, string locale, bool isDeleted = false)
        {
            var List = new List<rep_top>();

            // The command is re-bound to cm's connection, so callers may pass any command and it
            // will run on cm's connection.
            cmd.Connection = cm.GetConnection();

            string role = string.Empty;
            // The role filter is added only when a userId is given. Group ids form an IN list:
            // groups 4 and 7 give " AND rl.group_id IN (4,7)", and no groups give IN (null), which
            // matches no role row.
            if (!string.IsNullOrEmpty(userId))
            {
                role = " AND rl.group_id IN ({0})";
                using (var dtRole = GetGroupAffiation(userId))
                {
                    if (dtRole.Rows.Count == 0) role = string.Format(role, "null");
                    else role = string.Format(role, string.Join(",", dtRole.Rows.OfType<DataRow>().Select(child => child[0].ToString()).ToList()));
                }
            }

            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT");
            sbSql.Append("  top.rep_top_id");
            sbSql.Append(" ,top.rep_top_name");
            sbSql.Append(" ,top.rep_top_org");
            sbSql.Append(" ,top.rev_no");
            // public_status is turned into a display name by a CASE expression built from the
            // PublicStatusReportOptions enum.
            sbSql.Append(" ," + GenerateCaseClauseFromEnum(typeof(PublicStatusReportOptions), "top.public_status", false) + " AS public_status_name");
            sbSql.Append(" ,top.sys_regist_time");
            sbSql.Append(" ,top.sys_regist_user");
            sbSql.Append(" ,top.sys_regist_user_name AS sys_regist_user_name_org");
            sbSql.Append(" ,userR.user_name AS sys_regist_user_name");
            sbSql.Append(" ,top.sys_update_time");
            sbSql.Append(" ,top.sys_update_user");
            sbSql.Append(" ,top.sys_update_user_name AS sys_update_user_name_org");
            sbSql.Append(" ,userU.user_name AS sys_update_user_name");
            sbSql.Append(" ,top.public_status");
            sbSql.Append(" ,top.deleted");
            sbSql.Append(" FROM");
            sbSql.Append("  rep_top top");
            sbSql.Append("          LEFT JOIN mst_user userR ON top.sys_regist_user = userR.user_id");
            sbSql.Append("          LEFT JOIN mst_user userU ON top.sys_update_user = userU.user_id");
            sbSql.Append(" WHERE");
            // Revisions are matched through the org of the given id, so the result includes the
            // given revision itself and every sibling revision.
            sbSql.Append("      top.rep_top_org IN (SELECT rep_top_org FROM rep_top WHERE rep_top_id = :rep_top_id)");
            if (!string.IsNullOrEmpty(userId))
            {
                sbSql.Append(" AND EXISTS (");
                sbSql.Append("              SELECT rep_top_id ");
                sbSql.Append("              FROM rep_role rl");
                sbSql.Append("              WHERE rl.role_rep_read > 0");
                sbSql.Append(role);
                sbSql.Append("                AND top.rep_top_id = rl.rep_top_id");
                sbSql.Append("            )");
            }

            // By default, rows already marked deleted are excluded. DeleteAllRevision passes true
            // to include them.
            if (!isDeleted)
            {
                // 削除されていないデータだけを取得
                sbSql.Append("  AND top.deleted = 0");
            }
            // Rows are ordered by revision number first, with rep_top_id breaking ties.
            sbSql.Append(" ORDER BY");
            sbSql.Append("  top.rev_no");
            sbSql.Append(" ,top.rep_top_id");

            cmd.CommandText = sbSql.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));

            // Only the first table of the returned data set is read, and it is disposed once all
            // its rows have been copied into the list.
            using (var dtResult = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                foreach (DataRow dr in dtResult.Rows)
                {
                    var rep_top = new rep_top();

                    rep_top.rep_top_id = int.Parse(dr["rep_top_id"].ToString());
                    rep_top.rep_top_name = dr["rep_top_name"].ToString();
                    // When org is null, the row's own id is used as its org, and when rev_no is
                    // null, it defaults to 1.
                    rep_top.rep_top_org = dr["rep_top_org"] != DBNull.Value ? int.Parse(dr["rep_top_org"].ToString()) : rep_top.rep_top_id;
                    rep_top.rev_no = dr["rev_no"] != DBNull.Value ? int.Parse(dr["rev_no"].ToString()) : 1;
                    rep_top.public_status_name = dr["public_status_name"].ToString();
                    rep_top.sys_regist_time = DateTime.Parse(dr["sys_regist_time"].ToString());
                    rep_top.sys_regist_user = dr["sys_regist_user"].ToString();
                    // GetUserNameDisplay is given the name stored on the row, the current mst_user
                    // name and the user id, and chooses the displayed name from these.
                    rep_top.sys_regist_user_name = GetUserNameDisplay(dr["sys_regist_user_name_org"].ToString(), dr["sys_regist_user_name"].ToString(), rep_top.sys_regist_user);
                    rep_top.sys_update_time = DateTime.Parse(dr["sys_update_time"].ToString());
                    rep_top.sys_update_user = dr["sys_update_user"].ToString();
                    rep_top.sys_update_user_name = GetUserNameDisplay(dr["sys_update_user_name_org"].ToString(), dr["sys_update_user_name"].ToString(), rep_top.sys_update_user);
                    rep_top.public_status = dr["public_status"] != null ? int.Parse(dr["public_status"].ToString()) : 0;
                    rep_top.deleted = dr["public_status"] != null ? int.Parse(dr["deleted"].ToString()) : 0;

                    List.Add(rep_top);
                }
            }

            return List;
        }
    }
}

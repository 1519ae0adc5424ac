/*
 * Loads and prepares data for binder (aggregation) master screens, all through one shared
 * ConnectionManager. The methods that take a command open that connection if it is closed, create
 * a command on it, and pass the command to the *Manager data classes. The list search builds a
 * dynamic WHERE clause with named parameters plus a count, so the result can be paged. Source and
 * destination definitions are resolved to their current ids, checked against the user's roles, and
 * then expanded into sheets, clusters, table columns and empty mapping rows on the edit model,
 * ready for the mapping editor.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    [Serializable()]
    public partial class BinderRepository
    {
        /// <summary>
        /// Every method here works through this shared connection manager, so all the queries run
        /// on the same connection as the caller.
        /// </summary>
        protected ConnectionManager cm;
        private List<DateTime> _holidays;
        private Dictionary<int, DefTop> defTopCache = new Dictionary<int, DefTop>();
        private Dictionary<int, RepTop> repTopCache = new Dictionary<int, RepTop>();

        public BinderRepository(ConnectionManager cm)
        {
            this.cm = cm; //トランザクション共有のため
        }

        /// <summary>
        /// 集計マスタ一覧を取得する。
        /// </summary>
        /// <returns>集計マスタ一覧</returns>
        public PaginatedList<BinderDef> GetBinderMasterList(BinderMasterIndexModel model, string userId, string locale)
        {
            // The connection is opened only when it is not already open, so a connection already
            // in use by the caller, for example inside a transaction, is reused and never
            // reopened.
            if (this.cm.GetConnection().State != System.Data.ConnectionState.Open)
            {
                this.cm.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                // Each filter below adds " AND " only when whereSql already holds a condition, so
                // the clauses join correctly in any combination, and whereSql stays empty when no
                // filter is set.
                string whereSql = string.Empty;
                var dictionary = new Dictionary<string, object>();

                int binderMasterId;
                // A non-numeric id is silently ignored by TryParse, so entering "abc" gives an
                // unfiltered search rather than an error.
                if (!string.IsNullOrEmpty(model.SearchBinderMasterId) && int.TryParse(model.SearchBinderMasterId.Trim(), out binderMasterId))
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.binder_def_id = :binder_def_id";
                    dictionary.Add("binder_def_id", binderMasterId);
                }
                if (!string.IsNullOrEmpty(model.SearchBinderMasterName))
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.binder_name ILIKE :binder_name";
                    // ILIKE makes the name match case-insensitive, and the search text is trimmed
                    // and passed through EscapeLikeString before it is bound.
                    dictionary.Add("binder_name", ConMasUtility.EscapeLikeString(model.SearchBinderMasterName.Trim(), false));
                }

                int binderType;
                if (!string.IsNullOrEmpty(model.SearchBinderType) && int.TryParse(model.SearchBinderType.Trim(), out binderType))
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.binder_type = :binder_type";
                    dictionary.Add("binder_type", binderType);
                }

                if (!string.IsNullOrWhiteSpace(model.SearchRegistUser))
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    // One parameter is matched against both the stored registering user value and
                    // the joined user's display name, so either form finds the row.
                    whereSql += " (b.sys_regist_user ILIKE :register_user"
                               + " OR ru.user_name ILIKE :register_user)";
                    dictionary.Add("register_user", ConMasUtility.EscapeLikeString(model.SearchRegistUser.Trim(), false));
                }
                if (model.SearchRegistTimeFrom.HasValue)
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    // The From bound uses midnight and the To bound uses 23:59:59, so each end of
                    // the range includes the whole day; setting From and To to the same day
                    // returns everything registered on that day.
                    whereSql += "b.sys_regist_time >= TO_TIMESTAMP('" + model.SearchRegistTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                }
                if (model.SearchRegistTimeTo.HasValue)
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.sys_regist_time <= TO_TIMESTAMP('" + model.SearchRegistTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                }

                if (!string.IsNullOrWhiteSpace(model.SearchUpdateUser))
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    // Mirrors the registering-user filter, but uses the update user columns and
                    // the uu join alias.
                    whereSql += " (b.sys_update_user ILIKE :update_user"
                               + " OR uu.user_name ILIKE :update_user)";
                    dictionary.Add("update_user", ConMasUtility.EscapeLikeString(model.SearchUpdateUser.Trim(), false));
                }
                if (model.SearchUpdateTimeFrom.HasValue)
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.sys_update_time >= TO_TIMESTAMP('" + model.SearchUpdateTimeFrom.Value.ToString("yyyy/MM/dd") + " 00:00:00', 'YYYY/MM/DD HH24:MI:SS')";
                }
                if (model.SearchUpdateTimeTo.HasValue)
                {
                    if (!string.IsNullOrEmpty(whereSql))
                    {
                        whereSql += " AND ";
                    }
                    whereSql += "b.sys_update_time <= TO_TIMESTAMP('" + model.SearchUpdateTimeTo.Value.ToString("yyyy/MM/dd") + " 23:59:59', 'YYYY/MM/DD HH24:MI:SS')";
                }

                // The total count uses the same WHERE and parameters as the page query, so the
                // pager's total matches the filtered rows.
                int count = BinderDefManager.Count(command, whereSql, dictionary);
                var binderMasters = new PaginatedList<BinderDef>(count, model.PageIndex, model.PageSize);

                // With no sort column, the list defaults to most recently updated first, and this
                // is written back into the model so the view can show the active sort.
                if (model.SortColumn == null)
                {
                    model.SortColumn = "sys_update_time";
                    model.SortDirection = "desc";
                }

                // Only identifier-like names such as "binder_name" pass through into ORDER BY; a
                // value like "binder_name desc" fails the pattern and falls back to
                // sys_update_time.
                string sortColumn = Regex.IsMatch(model.SortColumn, "^[A-Za-z_][A-Za-z0-9_]*$") ? model.SortColumn : "sys_update_time";
                // Any direction other than a case-insensitive "desc" becomes "asc".
                string sortDirection = string.Equals(model.SortDirection, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
                string orderBySql = string.Format("{0} {1}", "b." + sortColumn, sortDirection);
                // Only the rows between the paginated list's FromIndex and ToIndex are fetched,
                // and the sort is applied on the b table alias.
                var binderMaster = BinderDefManager.Select(command, whereSql, dictionary, orderBySql, binderMasters.FromIndex, binderMasters.ToIndex);

                binderMasters.SetDataSource(binderMaster.AsQueryable());
                return binderMasters;
            }
        }

        /// <summary>
        /// 対象の集計マスタのデータの取得元IDを取得する。
        /// </summary>
        /// <param name="binderMasterId">集計マスタID</param>
        /// <returns>データの取得元IDを保持するIEnumerable(defTopOrg)</returns>
        public IEnumerable<def_top> GetSrcDefTop(int binderMasterId)
        {
            // This method is an iterator, so the connection check, command creation and queries
            // run only when the result is enumerated, and the command is disposed when enumeration
            // finishes or stops early.
            if (this.cm.GetConnection().State != System.Data.ConnectionState.Open)
            {
                this.cm.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                var srcDefs = BinderDefSrcManager.SelectByBinderDefId(command, binderMasterId);
                foreach (var srcDef in srcDefs)
                {
                    // Source rows store the definition's org value; GetCurrentId turns it into the
                    // current def_top_id, and -1 means none was found, so that source is skipped
                    // and not yielded.
                    int defTopId = new ConMasUtility(this.cm).GetCurrentId(srcDef.DefTopOrg);
                    if (defTopId != -1)
                    {
                        DefTop dt = DefTopManager.Select(command, defTopId, DefTopManager.FieldName.DefTopName, DefTopManager.FieldName.WorkReportType);
                        // A missing work report type becomes 0.
                        def_top def = new def_top() { def_top_id = defTopId, def_top_org = srcDef.DefTopOrg, def_top_name = dt.DefTopName, work_report_type = (dt.WorkReportType != null) ? decimal.ToInt32(dt.WorkReportType.Value) : 0 };
                        yield return def;
                    }
                }
            }
        }

        /// <summary>
        /// 対象の集計マスタのデータの取得先IDを取得する。
        /// </summary>
        /// <param name="binderMasterId">集計マスタID</param>
        /// <returns>データの取得先IDを保持するIEnumerable(defTopOrg)</returns>
        public IEnumerable<def_top> GetDestDefTop(int binderMasterId)
        {
            // Same lazy iterator pattern as GetSrcDefTop, applied to the destination table.
            if (this.cm.GetConnection().State != System.Data.ConnectionState.Open)
            {
                this.cm.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                var destDefs = BinderDefDestManager.SelectByBinderDefId(command, binderMasterId);

                foreach (var destDef in destDefs)
                {
                    // Destinations whose org has no current definition (-1) are dropped from the
                    // result.
                    int defTopId = new ConMasUtility(this.cm).GetCurrentId(destDef.DefTopOrg);
                    if (defTopId != -1)
                    {
                        DefTop dt = DefTopManager.Select(command, defTopId, DefTopManager.FieldName.DefTopName, DefTopManager.FieldName.WorkReportType);
                        def_top def = new def_top() { def_top_id = defTopId, def_top_org = destDef.DefTopOrg, def_top_name = dt.DefTopName, work_report_type = (dt.WorkReportType != null) ? decimal.ToInt32(dt.WorkReportType.Value) : 0 };
                        yield return def;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the binder master has at least one cluster mapping or at least one
        /// table mapping, and false when both are empty.
        /// </summary>
        public bool HasDefMapping(int binderMasterId)
        {
            if (this.cm.GetConnection().State != System.Data.ConnectionState.Open)
            {
                this.cm.GetConnection().Open();
            }

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = this.cm.GetConnection();

                var clusters = BinderDefMappingClusterManager.SelectByBinderDefId(command, binderMasterId);
                var tables = BinderDefMappingTableManager.SelectByBinderDefId(command, binderMasterId);

                if (clusters.Any() || tables.Any())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// defTopOrgに対する現在のdefTopIdが権限チェック対象かどうかを検証する。
        /// </summary>
        public IEnumerable<ValidationResult> ValidateDefReport(BinderMasterEditModel model, string userId)
        {
            // Lazy iterator: it yields one error per definition that fails its check, so an empty
            // result means every source and destination passed.
            foreach (def_top srcDef in model.SrcDefTops)
            {
                // The user's affiliation ids are fetched again for every definition, and the roles
                // granted to those affiliations on the definition are then loaded.
                var roles = DefRoleManager.Select(this.cm, srcDef.def_top_id, SystemUtil.GetAffiliationIds(this.cm, userId));
                // A source passes only if at least one role has both definition read and report
                // update of 1 or more; for example, a single role with read 1 and update 0 fails
                // the check.
                if (roles.Count() == 0 || roles.All(r => (r.RoleDefRead < 1 || r.RoleRepUpdate < 1)))
                {
                    yield return new ValidationResult(Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError + " ID:" + srcDef.def_top_id, new string[] { "" });
                }
            }
            foreach (def_top destDef in model.DestDefTops)
            {
                var roles = DefRoleManager.Select(this.cm, destDef.def_top_id, SystemUtil.GetAffiliationIds(this.cm, userId));
                // Destinations need only definition read, so the same role with read 1 and update
                // 0 passes here.
                if (roles.Count() == 0 || roles.All(r => (r.RoleDefRead < 1)))
                {
                    yield return new ValidationResult(Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError + " ID:" + destDef.def_top_id, new string[] { "" });
                }
            }
        }

        /// <summary>
        /// Fills the name, org and work report type of each source and destination definition on
        /// the model, and appends to DefSheets, DefClusters, DefColumns and BinderMapping without
        /// clearing them, so calling this twice on one model duplicates those entries.
        /// </summary>
        public void MakeDefData(BinderMasterEditModel model)
        {
            model.SrcDefTops.ForEach(def =>
            {
                var top = DefTopManager.Select(this.cm, def.def_top_id, DefTopManager.FieldName.DefTopName, DefTopManager.FieldName.DefTopOrg, DefTopManager.FieldName.XmlData, DefTopManager.FieldName.WorkReportType);
                def.def_top_name = top.DefTopName;
                def.def_top_org = top.DefTopOrg.Value;
                if (top.WorkReportType.HasValue) def.work_report_type = decimal.ToInt32(top.WorkReportType.Value);
                // Sheets are added in sheet number order and the clusters of each sheet in cluster
                // id order, so the lists keep the definition's layout.
                DefSheetManager.SelectByDefTopId(this.cm, def.def_top_id, DefSheetManager.FieldName.DefSheetId, DefSheetManager.FieldName.DefSheetNo, DefSheetManager.FieldName.DefSheetName).OrderBy(s => s.DefSheetNo).ToList().ForEach(s =>
                {
                    model.DefSheets.Add(new def_sheet() { def_top_id = def.def_top_id, def_sheet_id = s.DefSheetId, def_sheet_no = s.DefSheetNo.Value, def_sheet_name = s.DefSheetName });
                    DefClusterManager.Select(this.cm, s.DefSheetId, DefClusterManager.FieldName.ClusterId, DefClusterManager.FieldName.ClusterName, DefClusterManager.FieldName.ClusterType, DefClusterManager.FieldName.InputParameter).OrderBy(c => c.ClusterId).ToList().ForEach(c =>
                    {
                        model.DefClusters.Add(new def_cluster() { def_sheet_id = s.DefSheetId, cluster_id = c.ClusterId, cluster_name = c.ClusterName, cluster_type = c.ClusterType, input_parameter = c.InputParameter });
                    });
                });

                // Only binder and work report types read the daily report cluster setting from the
                // definition XML.
                if (model.BinderType == (int)BinderTypeList.Binder || model.BinderType == (int)BinderTypeList.WorkReport)
                {
                    var doc = XElement.Parse(top.XmlData);
                    // 日報・月報には「日報集計用シート・クラスタ」が設定されているはず。
                    if (doc.Element("top").Element("dailyReportCluster") != null)
                    {
                        // The value is expected as "sheetNo,clusterId"; "2,15" gives SheetNo 2 and
                        // ClusterId 15. Any other number of parts is ignored, and a later source
                        // definition with a valid value overwrites an earlier one.
                        string[] splitValue = doc.Element("top").Element("dailyReportCluster").Value.Split(',');
                        if (splitValue.Length == 2)
                        {
                            model.DailyReportCluster = new WorkReportClusterInfo() { SheetNo = int.Parse(splitValue[0]), ClusterId = int.Parse(splitValue[1]) }; //SheetNo, ClusterId
                        }
                    }
                }


            });
            // Destinations are expanded differently by binder type: RealmProc maps at cluster
            // level, and binder or work report maps at table-column level.
            model.DestDefTops.ForEach(def =>
            {
                var top = DefTopManager.Select(this.cm, def.def_top_id, DefTopManager.FieldName.DefTopName, DefTopManager.FieldName.DefTopOrg, DefTopManager.FieldName.XmlData, DefTopManager.FieldName.WorkReportType);
                def.def_top_name = top.DefTopName;
                def.def_top_org = top.DefTopOrg.Value;
                if (top.WorkReportType.HasValue) def.work_report_type = decimal.ToInt32(top.WorkReportType.Value);

                // For RealmProc, every cluster of every destination sheet gets one mapping row
                // keyed by destination org, sheet number and cluster id, with ReadOnly set to -1.
                if (model.BinderType == (int)BinderTypeList.RealmProc)
                {
                    DefSheetManager.SelectByDefTopId(this.cm, def.def_top_id, DefSheetManager.FieldName.DefSheetId, DefSheetManager.FieldName.DefSheetNo, DefSheetManager.FieldName.DefSheetName).OrderBy(s => s.DefSheetNo).ToList().ForEach(s =>
                    {
                        model.DefSheets.Add(new def_sheet() { def_top_id = def.def_top_id, def_sheet_id = s.DefSheetId, def_sheet_no = s.DefSheetNo.Value, def_sheet_name = s.DefSheetName });
                        DefClusterManager.Select(this.cm, s.DefSheetId, DefClusterManager.FieldName.ClusterId, DefClusterManager.FieldName.ClusterName, DefClusterManager.FieldName.ClusterType, DefClusterManager.FieldName.InputParameter).OrderBy(c => c.ClusterId).ToList().ForEach(c =>
                        {
                            model.DefClusters.Add(new def_cluster() { def_sheet_id = s.DefSheetId, cluster_id = c.ClusterId, cluster_name = c.ClusterName, cluster_type = c.ClusterType, input_parameter = c.InputParameter });
                            model.BinderMapping.Add(new BinderDefMapping() { DestDefTopOrg = def.def_top_org, DestDefSheetNo = s.DefSheetNo.Value, DestDefClusterId = c.ClusterId, ReadOnly = -1 });
                        });
                    });
                }
                else if (model.BinderType == (int)BinderTypeList.Binder || model.BinderType == (int)BinderTypeList.WorkReport)
                {
                    // A missing, empty or non-numeric workReportTableNo ends the lambda early, so
                    // this destination adds no columns and the loop goes on to the next one.
                    int binder_table_no;
                    var doc = XElement.Parse(top.XmlData);
                    if (doc.Element("top").Element("workReportTableNo") == null ||
                        string.IsNullOrEmpty(doc.Element("top").Element("workReportTableNo").Value) ||
                        !int.TryParse(doc.Element("top").Element("workReportTableNo").Value, out binder_table_no)) return;
                    // Only the table whose number equals workReportTableNo is used; int.Parse
                    // throws if any table's no element is not numeric.
                    foreach (var xTable in doc.Elements("top").Elements("tables").Elements("table")
                                              .Where(x => int.Parse(x.Element("no").Value) == binder_table_no)
                                              .OrderBy(x => int.Parse(x.Element("no").Value)))
                    {
                        string tableNo = xTable.Element("no").Value;
                        string tableName = xTable.Element("name").Value;
                        // The table's sheet number is taken from its first cluster, so every
                        // column is looked up on that one sheet; a table with no clusters throws
                        // here.
                        string sheetNo = xTable.Elements("rows").Elements("row").Elements("clusters").Elements("cluster").First().Element("sheetNo").Value;
                        foreach (XElement xColumn in xTable.Elements("columns").Elements("column").OrderBy(x => int.Parse(x.Element("no").Value)))
                        {
                            // The destination's sheet list is queried again for each column, and
                            // the sheet whose number matches the table's sheet is used.
                            var sheet = DefSheetManager.SelectByDefTopId(this.cm, def.def_top_id, DefSheetManager.FieldName.DefSheetNo).FirstOrDefault(s => s.DefSheetNo.Value == int.Parse(sheetNo));
                            // Each column is linked to the table cluster whose columnKey equals
                            // the column's key; First throws if no cluster carries that key.
                            var cluster = xTable.Elements("rows").Elements("row").Elements("clusters").Elements("cluster").First(x => x.Element("columnKey").Value == xColumn.Element("key").Value);
                            var defCluster = DefClusterManager.Select(this.cm, sheet.DefSheetId, int.Parse(cluster.Element("clusterId").Value), DefClusterManager.FieldName.ClusterName, DefClusterManager.FieldName.ClusterType, DefClusterManager.FieldName.InputParameter);
                            model.DefColumns.Add(new DefColumn()
                            {
                                TableNo = int.Parse(tableNo),
                                TableName = tableName,
                                ColumnNo = int.Parse(xColumn.Element("no").Value),
                                ColumnKey = xColumn.Element("key").Value,
                                ColumnName = xColumn.Element("name").Value,
                                SheetNo = int.Parse(sheetNo),
                                Cluster = new def_cluster() { cluster_id = defCluster.ClusterId, cluster_name = defCluster.ClusterName, cluster_type = defCluster.ClusterType, input_parameter = defCluster.InputParameter }
                            });
                            // One mapping row is added per table column, keyed by destination org,
                            // table number and column key, with ReadOnly set to -1.
                            model.BinderMapping.Add(new BinderDefMapping() { DestDefTopOrg = def.def_top_org, DestTableNo = int.Parse(tableNo), DestColumnKey = xColumn.Element("key").Value, ReadOnly = -1 });
                        }
                    }
                }
            });
        }
    }
}

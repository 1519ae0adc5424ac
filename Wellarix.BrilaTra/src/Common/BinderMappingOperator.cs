using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// バインダーの転記(マッピング)
    /// バインダー定義のクラスター対応(binder_def_mapping_cluster)に従って、バインダー内の転記元の報告書
    /// (binder_rep_src)のクラスターの値を転記先の報告書(binder_rep_dest)のクラスターに写します。
    /// </summary>
    public class BinderMappingOperator
    {
        private readonly ConnectionManager connectionManager;
        private readonly string userId;
        private readonly string termId;

        /// <param name="connectionManager">接続管理クラス</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="termId">端末ID</param>
        /// <param name="locale">ロケール(転記する値は書式を変えないので使わない)</param>
        /// <param name="isAsync">非同期で実行するか(転記は呼出し元のトランザクション内で行うので使わない)</param>
        /// <param name="autoCalculateMode">自動計算モード(転記先の再計算は帳票を開いたときに行うので使わない)</param>
        public BinderMappingOperator(ConnectionManager connectionManager, string userId, string termId, object locale, bool isAsync, string autoCalculateMode)
        {
            this.connectionManager = connectionManager;
            this.userId = userId;
            this.termId = termId;
        }

        /// <summary>
        /// 報告書を転記元とするバインダーの転記を行います。
        /// </summary>
        /// <param name="repTopId">保存した報告書ID</param>
        /// <param name="isRegist">報告書の保存から呼ばれた</param>
        public void ExecRepMapping(int repTopId, bool isRegist = false)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                // 転記元の報告書のクラスター値と、同じバインダーの転記先の報告書のクラスターの組
                command.CommandText =
                    "SELECT dest_top.rep_top_id AS dest_rep_top_id, dest_sheet.rep_sheet_id AS dest_rep_sheet_id, m.dest_def_sheet_no, m.dest_def_cluster_id," +
                    "       src_cluster.input_value, src_cluster.display_value" +
                    "  FROM rep_top src_top" +
                    "  INNER JOIN def_top src_def ON src_def.def_top_id = src_top.def_top_id" +
                    "  INNER JOIN binder_rep_src brs ON brs.rep_top_org = src_top.rep_top_org" +
                    "  INNER JOIN binder_rep br ON br.binder_rep_id = brs.binder_rep_id" +
                    "  INNER JOIN binder_def_mapping_cluster m ON m.binder_def_id = br.binder_def_id AND m.src_def_top_org = src_def.def_top_org" +
                    "  INNER JOIN rep_sheet src_sheet ON src_sheet.rep_top_id = src_top.rep_top_id AND src_sheet.rep_sheet_no = m.src_def_sheet_no" +
                    "  INNER JOIN rep_cluster src_cluster ON src_cluster.rep_sheet_id = src_sheet.rep_sheet_id AND src_cluster.cluster_id = m.src_def_cluster_id" +
                    "  INNER JOIN binder_rep_dest brd ON brd.binder_rep_id = br.binder_rep_id" +
                    "  INNER JOIN rep_current dest_cur ON dest_cur.rep_top_org = brd.rep_top_org" +
                    "  INNER JOIN rep_top dest_top ON dest_top.rep_top_id = dest_cur.rep_top_id AND dest_top.deleted = 0" +
                    "  INNER JOIN def_top dest_def ON dest_def.def_top_id = dest_top.def_top_id AND dest_def.def_top_org = m.dest_def_top_org" +
                    "  INNER JOIN rep_sheet dest_sheet ON dest_sheet.rep_top_id = dest_top.rep_top_id AND dest_sheet.rep_sheet_no = m.dest_def_sheet_no" +
                    " WHERE src_top.rep_top_id = :rep_top_id" +
                    " ORDER BY dest_top.rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                DataTable mappings = CommandUtility.GetDataSet(command).Tables[0];
                if (mappings.Rows.Count == 0) return;

                DateTime now = DateTime.Now;
                foreach (var destReport in mappings.Rows.OfType<DataRow>().GroupBy(r => Convert.ToInt32(r["dest_rep_top_id"])))
                {
                    command.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", destReport.Key));
                    object xml = command.ExecuteScalar();
                    XElement xDest = xml == null || xml is DBNull || string.IsNullOrEmpty(xml.ToString()) ? null : XElement.Parse(xml.ToString());

                    foreach (DataRow row in destReport)
                    {
                        command.CommandText = "UPDATE rep_cluster SET input_value = :input_value, display_value = :display_value, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now"
                            + " WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("input_value", row["input_value"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("display_value", row["display_value"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("term", termId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("now", now));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", Convert.ToInt32(row["dest_rep_sheet_id"])));
                        command.Parameters.Add(DbFactory.CreateParameter("cluster_id", Convert.ToInt32(row["dest_def_cluster_id"])));
                        command.ExecuteNonQuery();

                        var xCluster = xDest == null ? null : xDest.Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                            .FirstOrDefault(c => (string)c.Element("sheetNo") == row["dest_def_sheet_no"].ToString() && (string)c.Element("clusterId") == row["dest_def_cluster_id"].ToString());
                        if (xCluster != null)
                        {
                            if (xCluster.Element("value") != null) xCluster.Element("value").Value = row["input_value"].ToString();
                            if (xCluster.Element("displayValue") != null) xCluster.Element("displayValue").Value = row["display_value"].ToString();
                        }
                    }
                    if (xDest != null)
                    {
                        command.CommandText = "UPDATE rep_top SET xml_data = :xml_data WHERE rep_top_id = :rep_top_id";
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("xml_data", xDest.ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", destReport.Key));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// 帳票定義の改訂後、新しい版にないクラスターを指すクラスター対応を削除します。
        /// 作業報告書のテーブル番号がなくなった定義では、テーブルへの対応も削除します。
        /// </summary>
        /// <param name="defTopId">新しい版の帳票定義ID</param>
        /// <param name="defTopOrg">帳票定義原版ID</param>
        /// <param name="workReportTableNo">作業報告書のテーブル番号</param>
        public void CheckDefMapping(int defTopId, int defTopOrg, int? workReportTableNo)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                object xml = command.ExecuteScalar();
                if (xml == null || xml is DBNull || string.IsNullOrEmpty(xml.ToString())) return;
                var clusters = XElement.Parse(xml.ToString()).Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                    .Select(c => (string)c.Element("sheetNo") + "," + (string)c.Element("clusterId")).ToList();

                foreach (var side in new[] { "src", "dest" })
                {
                    command.CommandText = string.Format("SELECT binder_def_id, {0}_def_sheet_no AS sheet_no, {0}_def_cluster_id AS cluster_id FROM binder_def_mapping_cluster WHERE {0}_def_top_org = :def_top_org", side);
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                    foreach (DataRow row in CommandUtility.GetDataSet(command).Tables[0].Rows)
                    {
                        if (clusters.Contains(row["sheet_no"] + "," + row["cluster_id"])) continue;
                        using (DbCommand delete = DbFactory.CreateCommand())
                        {
                            delete.Connection = command.Connection;
                            delete.CommandText = string.Format("DELETE FROM binder_def_mapping_cluster WHERE binder_def_id = :binder_def_id AND {0}_def_top_org = :def_top_org AND {0}_def_sheet_no = :sheet_no AND {0}_def_cluster_id = :cluster_id", side);
                            delete.Parameters.Add(DbFactory.CreateParameter("binder_def_id", Convert.ToInt32(row["binder_def_id"])));
                            delete.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                            delete.Parameters.Add(DbFactory.CreateParameter("sheet_no", Convert.ToInt32(row["sheet_no"])));
                            delete.Parameters.Add(DbFactory.CreateParameter("cluster_id", Convert.ToInt32(row["cluster_id"])));
                            delete.ExecuteNonQuery();
                        }
                    }
                }

                if (!workReportTableNo.HasValue)
                {
                    command.CommandText = "DELETE FROM binder_def_mapping_table WHERE dest_def_top_org = :def_top_org";
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}

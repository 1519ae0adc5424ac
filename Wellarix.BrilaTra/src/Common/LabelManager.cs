using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ラベル(mst_label_rep / mst_label_def)の管理クラス
    /// </summary>
    public partial class LabelManager : IDisposable
    {
        /// <summary>
        /// 上位ラベルをたどってラベルのID経路と名称経路を作成します(例: "1/5/9", "工事/棟/階")。
        /// </summary>
        /// <param name="labelId">ラベルID</param>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="labelTypeKey">ラベル区分("rep" / "def")</param>
        /// <param name="labelIdPath">ID経路</param>
        /// <param name="labelNamePath">名称経路</param>
        public void CreateLabelPath(int labelId, DbCommand command, string labelTypeKey, ref string labelIdPath, ref string labelNamePath)
        {
            labelIdPath = string.Empty;
            labelNamePath = string.Empty;
            int? currentId = labelId;
            while (currentId.HasValue)
            {
                command.Parameters.Clear();
                command.CommandText = "select upper_label_id, label_name from mst_label_" + labelTypeKey + " where mst_label_id = :mst_label_id";
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", currentId.Value));
                using (DataTable table = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (table.Rows.Count == 0) break;
                    labelIdPath = string.IsNullOrEmpty(labelIdPath) ? currentId.ToString() : currentId + "/" + labelIdPath;
                    string name = table.Rows[0]["label_name"].ToString();
                    labelNamePath = string.IsNullOrEmpty(labelNamePath) ? name : name + "/" + labelNamePath;
                    currentId = table.Rows[0]["upper_label_id"] == DBNull.Value ? (int?)null : Convert.ToInt32(table.Rows[0]["upper_label_id"]);
                }
            }
        }

        #region 自動ラベル
        // 自動ラベル: mst_label_rep.auto_creation = 1 のラベルの下に、auto_label_name の差し込み文字列
        // ({report:repTopName} 等)を帳票の値で置き換えた名称の子ラベルを作り、帳票を付けます。

        /// <summary>更新前の帳票名・備考値</summary>
        private Dictionary<string, string> previousTopValues = new Dictionary<string, string>();
        /// <summary>更新前のクラスター値(キー: シート番号/クラスターID)</summary>
        private Dictionary<string, XElement> previousClusters = new Dictionary<string, XElement>();

        /// <summary>
        /// 更新前の帳票名・備考値を保持します。
        /// </summary>
        public void SetPreviousTopNameAndRemarks(XElement xReport)
        {
            previousTopValues = TopValues(xReport);
        }

        /// <summary>
        /// 更新前のクラスター値を保持します。
        /// </summary>
        public void SetPreviousClusterValues(XElement xReport, ConnectionManager cm)
        {
            previousClusters = ClusterValues(xReport);
        }

        /// <summary>
        /// 新規帳票を自動ラベルに付けます。
        /// </summary>
        public void CreateAutoLabel(DbCommand command, XElement xReport, UserInfo userInfo, string termId, DateTime now)
        {
            int repTopId = int.Parse(xReport.Element("top").Element("repTopId").Value);
            foreach (DataRow autoLabel in GetAutoLabels(command))
            {
                string name = CreateAutoLabelName(command, autoLabel, xReport, TopValues(xReport), ClusterValues(xReport));
                AttachAutoLabel(command, autoLabel, name, repTopId, userInfo, termId, now);
            }
        }

        /// <summary>
        /// 更新した帳票の自動ラベルを付け替えます(名称が変わったものだけ)。
        /// </summary>
        /// <param name="deleteEmptyLabel">帳票が無くなった旧ラベル(自動作成分)を削除する</param>
        public void UpdateAutoLabel(DbCommand command, XElement xReport, UserInfo userInfo, string termId, DateTime now, bool deleteEmptyLabel)
        {
            int repTopId = int.Parse(xReport.Element("top").Element("repTopId").Value);
            foreach (DataRow autoLabel in GetAutoLabels(command))
            {
                string oldName = CreateAutoLabelName(command, autoLabel, xReport, previousTopValues, previousClusters);
                string newName = CreateAutoLabelName(command, autoLabel, xReport, TopValues(xReport), ClusterValues(xReport));
                if (oldName == newName) continue;

                int? oldLabelId = FindChildLabel(command, Convert.ToInt32(autoLabel["mst_label_id"]), oldName);
                if (oldLabelId.HasValue)
                {
                    command.Parameters.Clear();
                    command.CommandText = "delete from rep_label where rep_top_id = :rep_top_id and mst_label_id = :mst_label_id";
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", oldLabelId.Value));
                    command.ExecuteNonQuery();
                    if (deleteEmptyLabel)
                    {
                        command.Parameters.Clear();
                        command.CommandText = "delete from mst_label_rep where mst_label_id = :mst_label_id and auto_delete = 1"
                            + " and not exists (select 1 from rep_label where mst_label_id = :mst_label_id)"
                            + " and not exists (select 1 from mst_label_rep c where c.upper_label_id = :mst_label_id)";
                        command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", oldLabelId.Value));
                        command.ExecuteNonQuery();
                    }
                }
                AttachAutoLabel(command, autoLabel, newName, repTopId, userInfo, termId, now);
            }
        }

        /// <summary>
        /// 自動ラベル設定のあるラベル
        /// </summary>
        private List<DataRow> GetAutoLabels(DbCommand command)
        {
            command.Parameters.Clear();
            command.CommandText = "select mst_label_id, auto_label_name, auto_sheet_no, auto_cluster_index from mst_label_rep"
                + " where coalesce(auto_creation, 0) = 1 and coalesce(auto_label_name, '') <> ''";
            return CommandUtility.GetDataSet(command).Tables[0].Rows.Cast<DataRow>().ToList();
        }

        /// <summary>
        /// 差し込み文字列を置き換えて自動ラベル名を作成します。
        /// </summary>
        private string CreateAutoLabelName(DbCommand command, DataRow autoLabel, XElement xReport,
            Dictionary<string, string> topValues, Dictionary<string, XElement> clusters)
        {
            XElement top = xReport.Element("top");
            string name = autoLabel["auto_label_name"].ToString();
            if (name.Contains("{report:defTopName}"))
            {
                command.Parameters.Clear();
                command.CommandText = "select def_top_name from def_top where def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", int.Parse(top.Element("defTopId").Value)));
                name = name.Replace("{report:defTopName}", Convert.ToString(command.ExecuteScalar()));
            }
            foreach (var item in topValues) name = name.Replace("{report:" + item.Key + "}", item.Value);

            XElement cluster = null;
            if (autoLabel["auto_sheet_no"] != DBNull.Value && autoLabel["auto_cluster_index"] != DBNull.Value)
                clusters.TryGetValue(autoLabel["auto_sheet_no"] + "/" + autoLabel["auto_cluster_index"], out cluster);
            name = name.Replace("{report:clusterValue}", (string)cluster?.Element("value") ?? string.Empty)
                       .Replace("{report:clusterDisplayValue}", (string)cluster?.Element("displayValue") ?? (string)cluster?.Element("value") ?? string.Empty);

            DateTime registTime;
            if (top.Element("registTime") == null || !DateTime.TryParse(top.Element("registTime").Value, out registTime)) registTime = DateTime.Now;
            foreach (string format in new[] { "yyyy", "MM", "dd", "HH", "mm", "ss" })
                name = name.Replace("{regist:" + format + "}", registTime.ToString(format));
            return name.Replace("{regist:User}", (string)top.Element("registUser") ?? string.Empty)
                       .Replace("{regist:UserName}", (string)top.Element("registUserName") ?? string.Empty);
        }

        /// <summary>
        /// 自動ラベルの下に名称のラベルが無ければ作成し、帳票を付けます。
        /// </summary>
        private void AttachAutoLabel(DbCommand command, DataRow autoLabel, string name, int repTopId, UserInfo userInfo, string termId, DateTime now)
        {
            if (string.IsNullOrEmpty(name)) return;
            int upperLabelId = Convert.ToInt32(autoLabel["mst_label_id"]);
            int? labelId = FindChildLabel(command, upperLabelId, name);
            if (!labelId.HasValue)
            {
                command.Parameters.Clear();
                command.CommandText = "insert into mst_label_rep (upper_label_id, label_name, label_icon_id, diplay_number, auto_delete,"
                    + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " select :upper_label_id, :label_name, label_icon_id, 0, 1, :term, :user_id, :now, :term, :user_id, :now"
                    + " from mst_label_rep where mst_label_id = :upper_label_id returning mst_label_id";
                command.Parameters.Add(DbFactory.CreateParameter("upper_label_id", upperLabelId));
                command.Parameters.Add(DbFactory.CreateParameter("label_name", name));
                command.Parameters.Add(DbFactory.CreateParameter("term", termId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userInfo.UserId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                labelId = Convert.ToInt32(command.ExecuteScalar());

                string idPath = null, namePath = null;
                CreateLabelPath(labelId.Value, command, "rep", ref idPath, ref namePath);
                command.Parameters.Clear();
                command.CommandText = "update mst_label_rep set label_id_path = :label_id_path, label_name_path = :label_name_path where mst_label_id = :mst_label_id";
                command.Parameters.Add(DbFactory.CreateParameter("label_id_path", idPath));
                command.Parameters.Add(DbFactory.CreateParameter("label_name_path", namePath));
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId.Value));
                command.ExecuteNonQuery();
            }
            command.Parameters.Clear();
            command.CommandText = "insert into rep_label (rep_top_id, mst_label_id, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " select :rep_top_id, :mst_label_id, :term, :user_id, :now, :term, :user_id, :now"
                + " where not exists (select 1 from rep_label where rep_top_id = :rep_top_id and mst_label_id = :mst_label_id)";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId.Value));
            command.Parameters.Add(DbFactory.CreateParameter("term", termId));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userInfo.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
            command.ExecuteNonQuery();
        }

        private static int? FindChildLabel(DbCommand command, int upperLabelId, string name)
        {
            command.Parameters.Clear();
            command.CommandText = "select min(mst_label_id) from mst_label_rep where upper_label_id = :upper_label_id and label_name = :label_name";
            command.Parameters.Add(DbFactory.CreateParameter("upper_label_id", upperLabelId));
            command.Parameters.Add(DbFactory.CreateParameter("label_name", name));
            object id = command.ExecuteScalar();
            return id == null || id is DBNull ? (int?)null : Convert.ToInt32(id);
        }

        private static Dictionary<string, string> TopValues(XElement xReport)
        {
            XElement top = xReport.Element("top");
            var values = new Dictionary<string, string> { { "repTopName", (string)top.Element("repTopName") ?? string.Empty } };
            for (int i = 1; i <= 10; i++) values.Add("remarksValue" + i, (string)top.Element("remarksValue" + i) ?? string.Empty);
            return values;
        }

        private static Dictionary<string, XElement> ClusterValues(XElement xReport)
        {
            var clusters = new Dictionary<string, XElement>();
            foreach (XElement sheet in xReport.Element("top").Elements("sheets").Elements("sheet"))
                foreach (XElement cluster in sheet.Elements("clusters").Elements("cluster"))
                    clusters[(string)sheet.Element("sheetNo") + "/" + (string)cluster.Element("clusterId")] = new XElement(cluster);
            return clusters;
        }
        #endregion

        /// <summary>
        /// 保持しているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
        }
    }
}

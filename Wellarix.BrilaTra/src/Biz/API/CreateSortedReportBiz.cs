using System;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 仕分け(ソート帳票)作成Biz
    /// 報告書の指定シートのクラスター(ピン付き図面クラスターを含む)を、仕分け先帳票定義(journalizing_def_top_id)の新しい報告書に登録します。
    /// </summary>
    public class CreateSortedReportBiz
    {
        private ConnectionManager connectionManager;
        private readonly int srcRepTopId;
        private readonly string shiwakeDefTopId;
        private readonly string shiwakeSheetNo;
        private readonly string shiwakeClusterId;

        /// <summary>仕分け先帳票定義ID(最新リビジョン)。未設定は 0、存在しなければ -1</summary>
        public int DstDefTopId { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm">コネクション</param>
        /// <param name="repTopId">仕分け元報告書ID</param>
        /// <param name="defTopId">仕分け先帳票定義ID</param>
        /// <param name="sheetNo">仕分け元シート番号</param>
        /// <param name="clusterId">仕分け元(ピン付き図面)クラスターID</param>
        public CreateSortedReportBiz(ConnectionManager cm, int repTopId, string defTopId, string sheetNo, string clusterId)
        {
            connectionManager = cm;
            srcRepTopId = repTopId;
            shiwakeDefTopId = defTopId;
            shiwakeSheetNo = sheetNo;
            shiwakeClusterId = clusterId;
        }

        /// <summary>
        /// 仕分け先帳票定義IDを最新リビジョンに解決します。
        /// </summary>
        public void Initialize(ConnectionManager cm)
        {
            connectionManager = cm;
            int id;
            if (!int.TryParse(shiwakeDefTopId, out id) || id <= 0)
            {
                DstDefTopId = 0;
                return;
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT COALESCE((SELECT c.def_top_id FROM def_current c WHERE c.def_top_org = d.def_top_org), d.def_top_id) FROM def_top d WHERE d.def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", id));
                object current = command.ExecuteScalar();
                DstDefTopId = current == null || current is DBNull ? -1 : Convert.ToInt32(current);
            }
        }

        /// <summary>
        /// 帳票定義が仕分け先(ソート帳票)かどうか(def_top.is_sort_report = 1)
        /// </summary>
        public bool IsDefSortReport(int defTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT is_sort_report FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                object value = command.ExecuteScalar();
                return value != null && !(value is DBNull) && Convert.ToInt32(value) == 1;
            }
        }

        /// <summary>
        /// 仕分け元シートのクラスター値から登録要求XMLを作り、仕分け先帳票定義の報告書を作成します。
        /// </summary>
        /// <returns>登録結果XML</returns>
        public XElement CreateSortReport(ConMasHttpContext httpContext)
        {
            XElement xClusters = new XElement("clusters");
            XElement xTop = new XElement("top",
                new XElement("defTopId", DstDefTopId.ToString()),
                new XElement("repTopName", string.Empty),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), xClusters)));

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT rep_top_name FROM rep_top WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", srcRepTopId));
                xTop.Element("repTopName").Value = Convert.ToString(command.ExecuteScalar());

                // 仕分け先定義の1シート目にあるクラスターだけを同じクラスターIDで引き継ぐ
                command.Parameters.Clear();
                command.CommandText = "SELECT rc.cluster_id, rc.input_value, rc.display_value, rc.pin_value FROM rep_sheet rs"
                    + " JOIN rep_cluster rc ON rc.rep_sheet_id = rs.rep_sheet_id"
                    + " JOIN def_sheet ds ON ds.def_top_id = :def_top_id AND ds.def_sheet_no = 1"
                    + " JOIN def_cluster dc ON dc.def_sheet_id = ds.def_sheet_id AND dc.cluster_id = rc.cluster_id"
                    + " WHERE rs.rep_top_id = :rep_top_id AND rs.rep_sheet_no = :sheet_no ORDER BY rc.cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DstDefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", srcRepTopId));
                command.Parameters.Add(DbFactory.CreateParameter("sheet_no", int.Parse(shiwakeSheetNo)));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        XElement xCluster = new XElement("cluster",
                            new XElement("clusterId", row["cluster_id"].ToString()),
                            new XElement("value", row["input_value"].ToString()),
                            new XElement("displayValue", row["display_value"].ToString()));
                        if (row["cluster_id"].ToString() == shiwakeClusterId)
                        {
                            // 仕分け対象の図面クラスターはピンを引き継ぐ
                            xCluster.Add(new XElement("pin", row["pin_value"].ToString()));
                        }
                        else if (!string.IsNullOrEmpty(row["pin_value"].ToString()))
                        {
                            xCluster.SetAttributeValue("pinCluster", "1");
                        }
                        xClusters.Add(xCluster);
                    }
                }
            }

            XElement xInsert = new XElement("conmas", xTop);
            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            biz.ConnectionManager = connectionManager;
            biz._isSortReport = true;
            biz.xmlSortReportConMas = xInsert;
            return biz.Regist(xInsert);
        }
    }
}

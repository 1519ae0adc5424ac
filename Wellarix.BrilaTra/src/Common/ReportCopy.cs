using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 報告書のコピー
    /// コピー元の報告書と、コピー先を作る帳票定義(コピー方法で決まる)を読み、
    /// 定義から作った報告書XMLにコピー元のクラスターの値を写します。
    /// </summary>
    public partial class ReportCopy
    {
        /// <summary>コピー方法</summary>
        public enum CopyMode
        {
            /// <summary>定義の現在の版(def_current)で作る</summary>
            CurrentRevision,
            /// <summary>コピー元と同じ定義の版で作る</summary>
            SameRevision,
        }

        /// <summary>値を写さないクラスター(承認・登録者・日時など作成時に決まるもの)</summary>
        private static readonly string[] NotCopiedTypes =
        {
            "Create", "Inspect", "Approve", "Registration", "RegistrationDate", "LatestUpdate", "LatestUpdateDate",
        };

        /// <summary>コピー元報告書ID</summary>
        public int SourceRepTopId { get; private set; }
        /// <summary>コピー元報告書XML(なければ null)</summary>
        public XElement SourceXml { get; private set; }
        /// <summary>コピー先を作る帳票定義ID</summary>
        public int DefTopId { get; private set; }
        /// <summary>コピー先を作る帳票定義XML(なければ null)</summary>
        public XElement DefXml { get; private set; }

        /// <summary>"0"/"CurrentRevision" → CurrentRevision、"1"/"SameRevision" → SameRevision(それ以外は CurrentRevision)</summary>
        public static CopyMode ParseCopyModeString(string value)
        {
            return value == "1" || value == CopyMode.SameRevision.ToString() ? CopyMode.SameRevision : CopyMode.CurrentRevision;
        }

        public ReportCopy(ConnectionManager cm, CopyMode copyMode, int repTopId)
        {
            SourceRepTopId = repTopId;
            copyConnection = cm;
            using (DbCommand command = Command())
            {
                command.CommandText =
                    "SELECT r.xml_data AS rep_xml, d.def_top_id, d.xml_data AS def_xml, cur.def_top_id AS current_def_top_id" +
                    "  FROM rep_top r" +
                    "  LEFT JOIN def_top d ON d.def_top_id = r.def_top_id" +
                    "  LEFT JOIN def_current cur ON cur.def_top_org = d.def_top_org" +
                    " WHERE r.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return;
                    DataRow row = dt.Rows[0];
                    if (!string.IsNullOrEmpty(row["rep_xml"].ToString())) SourceXml = XElement.Parse(row["rep_xml"].ToString());
                    DefTopId = row["def_top_id"] is DBNull ? 0 : Convert.ToInt32(row["def_top_id"]);
                    if (copyMode == CopyMode.CurrentRevision && !(row["current_def_top_id"] is DBNull))
                    {
                        DefTopId = Convert.ToInt32(row["current_def_top_id"]);
                    }
                }
                command.CommandText = "SELECT xml_data FROM def_top WHERE def_top_id = :def_top_id AND deleted = 0";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
                object xml = command.ExecuteScalar();
                if (xml != null && !(xml is DBNull) && !string.IsNullOrEmpty(xml.ToString())) DefXml = XElement.Parse(xml.ToString());
            }
        }

        /// <summary>
        /// 定義から作った報告書XMLに、コピー元の同じシート番号・クラスターID・種類のクラスターの値を写します。
        /// </summary>
        public void CopyValues(XElement xReport)
        {
            if (SourceXml == null || xReport.Element("top") == null) return;
            var sourceClusters = SourceXml.Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster").ToList();
            foreach (var xCluster in xReport.Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster"))
            {
                string type = (string)xCluster.Element("type");
                if (NotCopiedTypes.Contains(type) || AutoNumbering.ClusterIs(type, (string)xCluster.Element("inputParameters"))) continue;
                var source = sourceClusters.FirstOrDefault(c => (string)c.Element("sheetNo") == (string)xCluster.Element("sheetNo")
                    && (string)c.Element("clusterId") == (string)xCluster.Element("clusterId") && (string)c.Element("type") == type);
                if (source == null) continue;
                foreach (var name in new[] { "value", "displayValue" })
                {
                    if (source.Element(name) == null) continue;
                    if (xCluster.Element(name) == null) xCluster.Add(new XElement(name));
                    xCluster.Element(name).Value = source.Element(name).Value;
                }
            }
        }
    }
}

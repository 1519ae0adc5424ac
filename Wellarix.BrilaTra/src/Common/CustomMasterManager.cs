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
    /// マスター参照クラスター(SelectMaster)の選択値から、カスタムマスターのレコードを引き、
    /// 子クラスター(userCustomMaster/targetCluster の fieldNo の列)に入れる値を集める
    /// </summary>
    public class CustomMasterManager
    {
        private readonly ConnectionManager connectionManager;

        /// <summary>値を入れる子クラスター(キー: [シート番号, クラスターID])と値</summary>
        public Dictionary<string[], object> ChildClusters { get; private set; }

        public CustomMasterManager(ConnectionManager connectionManager)
        {
            this.connectionManager = connectionManager;
            ChildClusters = new Dictionary<string[], object>();
        }

        /// <summary>
        /// 選択値(MasterFieldNo の列の値)が一致するレコードの列を子クラスターに割り当てる。
        /// レコードがなければ false(エラー番号 8、エラー内容はクラスターID)
        /// </summary>
        public bool GenerateMasterLinkage(XElement xCluster, string value, out int errorCode, out string errorMessage)
        {
            errorCode = 0;
            errorMessage = string.Empty;
            var parameters = new InputParametersDictionary((string)xCluster.Element("inputParameters") ?? string.Empty);
            int masterId, fieldNo;
            if (!int.TryParse(parameters.ValueOf("MasterTableId"), out masterId) || !int.TryParse(parameters.ValueOf("MasterFieldNo"), out fieldNo)) return true;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT v.field_no, v.field_value FROM custom_record r JOIN custom_record_field k ON k.record_id = r.record_id AND k.field_no = :field_no"
                    + " JOIN custom_record_field v ON v.record_id = r.record_id WHERE r.master_id = :master_id AND k.field_value = :value"
                    + " AND r.record_id = (SELECT MIN(r2.record_id) FROM custom_record r2 JOIN custom_record_field k2 ON k2.record_id = r2.record_id AND k2.field_no = :field_no WHERE r2.master_id = :master_id AND k2.field_value = :value)";
                command.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                command.Parameters.Add(DbFactory.CreateParameter("field_no", fieldNo));
                command.Parameters.Add(DbFactory.CreateParameter("value", value));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0)
                    {
                        errorCode = 8;
                        errorMessage = xCluster.Element("clusterId").Value;
                        return false;
                    }
                    if (xCluster.Element("userCustomMaster") == null) return true;
                    foreach (var xTarget in xCluster.Element("userCustomMaster").Elements("targetCluster"))
                    {
                        if (xTarget.Element("sheetNo") == null || xTarget.Element("clusterId") == null || xTarget.Element("fieldNo") == null) continue;
                        var row = dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["field_no"].ToString() == xTarget.Element("fieldNo").Value);
                        var key = ChildClusters.Keys.FirstOrDefault(k => k[0] == xTarget.Element("sheetNo").Value && k[1] == xTarget.Element("clusterId").Value)
                            ?? new[] { xTarget.Element("sheetNo").Value, xTarget.Element("clusterId").Value };
                        ChildClusters[key] = row == null ? string.Empty : row["field_value"].ToString();
                    }
                }
            }
            return true;
        }
    }
}

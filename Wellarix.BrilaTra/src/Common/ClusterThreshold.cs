using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 数値クラスターのしきい値(Minimum / Maximum、MinCluster / MaxCluster は他クラスターの値)の集計と検査
    /// </summary>
    public class ClusterThreshold
    {
        /// <summary>範囲外の数値</summary>
        public const int CODE_OUT_OF_RANGE = 11030;

        private bool thresholdSwitch;
        private List<XElement> clusters = new List<XElement>();

        /// <summary>帳票定義にしきい値を持つ数値クラスターがあるか調べる</summary>
        public void SetThresholdDefSwitch(ConnectionManager connectionManager, int defTopId)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT COUNT(*) FROM def_cluster c JOIN def_sheet s ON s.def_sheet_id = c.def_sheet_id WHERE s.def_top_id = :def_top_id"
                    + " AND c.cluster_type IN ('Numeric', 'InputNumeric') AND (c.input_parameter LIKE '%Minimum=%' OR c.input_parameter LIKE '%Maximum=%' OR c.input_parameter LIKE '%MinCluster=%' OR c.input_parameter LIKE '%MaxCluster=%')";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                thresholdSwitch = System.Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        public bool GetThresholdSwitch()
        {
            return thresholdSwitch;
        }

        /// <summary>報告書の数値クラスターを読み込む</summary>
        public void Load(XElement xReport)
        {
            clusters = xReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                .Where(c => c.Element("type").Value == "Numeric" || c.Element("type").Value == "InputNumeric").ToList();
        }

        /// <summary>MinCluster / MaxCluster のしきい値を参照先クラスターの値で入力パラメータの Minimum / Maximum に集計する</summary>
        public XElement EditThresholdClusterXml(XElement xReport)
        {
            foreach (var xCluster in clusters)
            {
                var parameters = new InputParametersDictionary(xCluster.Element("inputParameters").Value);
                foreach (var pair in new[] { new[] { "MinCluster", "Minimum" }, new[] { "MaxCluster", "Maximum" } })
                {
                    string reference = parameters.ValueOf(pair[0]);
                    if (string.IsNullOrEmpty(reference)) continue;
                    string[] ids = reference.Split(',');
                    var xRef = xReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                        .FirstOrDefault(c => ids.Length > 1 ? c.Element("sheetNo").Value == ids[0] && c.Element("clusterId").Value == ids[1]
                                                            : c.Element("sheetNo").Value == xCluster.Element("sheetNo").Value && c.Element("clusterId").Value == ids[0]);
                    if (xRef == null || string.IsNullOrEmpty(xRef.Element("value").Value)) continue;
                    var segments = xCluster.Element("inputParameters").Value.Split(';').Where(s => s.Length > 0 && !s.StartsWith(pair[1] + "=")).ToList();
                    segments.Add(pair[1] + "=" + xRef.Element("value").Value);
                    xCluster.Element("inputParameters").Value = string.Join(";", segments) + ";";
                }
            }
            return xReport;
        }

        /// <summary>値がしきい値の範囲内か。範囲外のクラスターがあれば false とそのシート番号・クラスターID</summary>
        public bool InValidData(ref int sheetNo, ref int clusterId, ref int errorCode, ref string errorMessage)
        {
            foreach (var xCluster in clusters)
            {
                decimal value, min, max;
                if (!decimal.TryParse(xCluster.Element("value").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value)) continue;
                var parameters = new InputParametersDictionary(xCluster.Element("inputParameters").Value);
                bool low = decimal.TryParse(parameters.ValueOf("Minimum"), NumberStyles.Number, CultureInfo.InvariantCulture, out min) && value < min;
                bool high = decimal.TryParse(parameters.ValueOf("Maximum"), NumberStyles.Number, CultureInfo.InvariantCulture, out max) && value > max;
                if (low || high)
                {
                    sheetNo = int.Parse(xCluster.Element("sheetNo").Value);
                    clusterId = int.Parse(xCluster.Element("clusterId").Value);
                    errorCode = CODE_OUT_OF_RANGE;
                    errorMessage = low ? "Minimum" : "Maximum";
                    return false;
                }
            }
            return true;
        }
    }
}

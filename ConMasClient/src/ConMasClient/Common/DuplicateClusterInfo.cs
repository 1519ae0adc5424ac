/*
 * Gathers cells that share a cluster ID within a sheet and turns them into one message for
 * display. AddClusters receives one pair of conflicting addresses at a time and finds or creates
 * the entry for that sheet name and cluster ID. It adds each address only if the entry lacks it,
 * so reporting A1–B2 and then B2–C3 yields one entry holding A1, B2 and C3 in first-seen order.
 * GetMessage formats one line per entry through ExcelMessageSub1 with the sheet name, cluster ID
 * and comma-joined addresses, or returns an empty string when nothing was added.
 */
using LibConMas;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ConMasClient.Common
{
    /// <summary>
    /// 重複してクラスタID情報
    /// </summary>
    public class DuplicateCluster
    {
        public string SheetName { get; set; }
        public int ClusterId { get; set; }
        public List<string> CellAddresses { get; set; }
        public DuplicateCluster()
        {
            CellAddresses = new List<string>();
        }
    }

    /// <summary>
    /// 重複してクラスタIDリスト 
    /// </summary>
    public class DuplicateClusterInfo
    {
        private LanguageFile La;
        //重複しないシート名、クラスターIDのリスト
        private List<DuplicateCluster> _clusters;
        public List<DuplicateCluster> Clusters { get { return _clusters; } }
        public DuplicateClusterInfo()
        {
            La = new LanguageFile();
            _clusters = new List<DuplicateCluster>();
        }
        public void AddClusters(string sheetName, int clusterId, string address1, string address2)
        {
            //クラスター情報を検索し、無ければ追加
            DuplicateCluster cluster = _clusters.FirstOrDefault(d => d.SheetName == sheetName && d.ClusterId == clusterId);
            if (cluster == null)
            {
                cluster = new DuplicateCluster() { SheetName = sheetName, ClusterId = clusterId };
                _clusters.Add(cluster);
            }
            //セル参照の追加
            if (!cluster.CellAddresses.Contains(address1))
            {
                cluster.CellAddresses.Add(address1);
            }
            if (!cluster.CellAddresses.Contains(address2))
            {
                cluster.CellAddresses.Add(address2);
            }
        }
        public string GetMessage()
        {
            if (_clusters.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder message = new StringBuilder();
            foreach (var cluster in _clusters)
            {
                string addresses = string.Empty;
                foreach (var cellAddress in cluster.CellAddresses)
                {
                    // A separator goes only before the second and later addresses, giving "A1, B2,
                    // C3" with no leading or trailing comma.
                    if (addresses.Length > 0)
                    {
                        addresses += ", ";
                    }
                    addresses += cellAddress;
                }
                message.AppendLine(string.Format(La.ExcelMessageSub1, cluster.SheetName, cluster.ClusterId, addresses));
            }
            return message.ToString();
        }
    }
}

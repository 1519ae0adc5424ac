using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 管理サイトの承認で使う工程(シート)連携と、ライセンス画面のストレージ情報
    /// 工程連携は報告書XMLの top/networks/network(prevSheetNo, prevClusterId → nextSheetNo, nextClusterId)です。
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>ストレージ情報の記録ファイル名(ClientSettings の下)</summary>
        private const string ServerStrageFileName = "ServerStrage.xml";

        /// <summary>
        /// 完了したクラスターから出る連携について、連携先クラスターに完了したクラスターの値を入力します(XMLとrep_cluster)。
        /// </summary>
        public void AutoInputNetwork(DbCommand cmd, XElement xConMas, int sheetNo, int clusterId, string termId, DateTime updateDate, string userId)
        {
            XElement xSource = FindNetworkCluster(xConMas, sheetNo.ToString(), clusterId.ToString());
            if (xSource == null) return;
            foreach (XElement xNetwork in Networks(xConMas, sheetNo, clusterId))
            {
                XElement xTarget = FindNetworkCluster(xConMas, (string)xNetwork.Element("nextSheetNo"), (string)xNetwork.Element("nextClusterId"));
                if (xTarget == null) continue;
                foreach (var name in new[] { "value", "displayValue" })
                {
                    if (xTarget.Element(name) == null) xTarget.Add(new XElement(name));
                    xTarget.Element(name).Value = (string)xSource.Element(name) ?? string.Empty;
                }
                cmd.CommandText = "UPDATE rep_cluster SET input_value = :input_value, display_value = :display_value,"
                    + " sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time"
                    + " WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("input_value", xTarget.Element("value").Value));
                cmd.Parameters.Add(DbFactory.CreateParameter("display_value", xTarget.Element("displayValue").Value));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", termId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateDate));
                cmd.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", int.Parse(xTarget.Parent.Parent.Element("repSheetId").Value)));
                cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(xTarget.Element("clusterId").Value)));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 承認したクラスターから出る連携の、まだ入力されていない連携先ごとに、通知(xApply の mail: repTopId, repSheetId, clusterId)を加えます。
        /// </summary>
        /// <param name="isNotNotice">true のときは通知を加えません</param>
        public void ApplyAutoNetwork(DbCommand cmd, XElement xConMas, int sheetNo, int clusterId, string termId, bool isNotNotice, XElement xApply)
        {
            if (isNotNotice || xApply == null) return;
            foreach (XElement xNetwork in Networks(xConMas, sheetNo, clusterId))
            {
                XElement xTarget = FindNetworkCluster(xConMas, (string)xNetwork.Element("nextSheetNo"), (string)xNetwork.Element("nextClusterId"));
                if (xTarget == null || !string.IsNullOrEmpty((string)xTarget.Element("value"))) continue;
                xApply.Add(new XElement("mail",
                    new XElement("repTopId", (string)xConMas.Element("top").Element("repTopId")),
                    new XElement("repSheetId", (string)xTarget.Parent.Parent.Element("repSheetId")),
                    new XElement("clusterId", (string)xTarget.Element("clusterId"))));
            }
        }

        private static System.Collections.Generic.IEnumerable<XElement> Networks(XElement xConMas, int sheetNo, int clusterId)
        {
            return xConMas.Element("top").Elements("networks").Elements("network")
                .Where(n => (string)n.Element("prevSheetNo") == sheetNo.ToString() && (string)n.Element("prevClusterId") == clusterId.ToString()).ToList();
        }

        private static XElement FindNetworkCluster(XElement xConMas, string sheetNo, string clusterId)
        {
            return xConMas.Element("top").Elements("sheets").Elements("sheet").Where(s => (string)s.Element("sheetNo") == sheetNo)
                .Elements("clusters").Elements("cluster").FirstOrDefault(c => (string)c.Element("clusterId") == clusterId);
        }

        /// <summary>
        /// サーバーのストレージ使用量(データベースの大きさ、ClientSettings の下のファイルの大きさ)を返します。
        /// </summary>
        public static XElement GetServerStrage(ConnectionManager cm)
        {
            long dbSize;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT pg_database_size(current_database())";
                dbSize = Convert.ToInt64(command.ExecuteScalar());
            }
            string settings = ConfigurationManager.AppSettings["ClientSettings"];
            long fileSize = !string.IsNullOrEmpty(settings) && Directory.Exists(settings)
                ? new DirectoryInfo(settings).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
            return new XElement("strage",
                new XElement("database", new XElement("size", dbSize), new XElement("prettySize", GetPrettySize(cm, dbSize))),
                new XElement("files", new XElement("size", fileSize), new XElement("prettySize", GetPrettySize(cm, fileSize))),
                new XElement("date", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
        }

        /// <summary>
        /// ストレージ情報を記録ファイルに保存します。
        /// </summary>
        public static void SaveServerStrage(XElement xStrage)
        {
            if (xStrage != null) xStrage.Save(Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], ServerStrageFileName));
        }

        /// <summary>
        /// 記録ファイルのストレージ情報を返します(無ければ null)。
        /// </summary>
        public static XElement LoadServerStrage()
        {
            string path = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], ServerStrageFileName);
            return File.Exists(path) ? XElement.Load(path) : null;
        }
    }
}

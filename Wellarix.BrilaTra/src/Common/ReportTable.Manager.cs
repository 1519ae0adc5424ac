using System.Data.Common;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票の連携テーブル処理(管理サイト: 報告書XML全体から作る形)
    /// </summary>
    public partial class ReportTable
    {
        /// <summary>作成元の報告書XML</summary>
        private readonly XElement xReport;

        /// <summary>
        /// 報告書XML(conmas)から定義ID・帳票ID・連携テーブル指定を読み、XMLのすべてのクラスタを対象にします。
        /// </summary>
        /// <param name="xReport">報告書XML</param>
        /// <param name="command">接続済みのコマンド</param>
        public ReportTable(XElement xReport, DbCommand command)
            : this((string)xReport.Element("top").Element("defTopId"),
                   int.TryParse((string)xReport.Element("top").Element("repTopId"), out int repTopId) ? repTopId : 0,
                   (string)xReport.Element("top").Element("cooperationTable") ?? "0", command)
        {
            this.xReport = xReport;
            foreach (XElement xCluster in xReport.Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster"))
            {
                AddCluster(xCluster);
            }
        }

        /// <summary>帳票の更新後処理(作成元の報告書XMLで行います)</summary>
        public void Update(DbCommand command)
        {
            Update(command, xReport);
        }
    }
}

using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 報表テンプレート管理画面制御クラス
    /// </summary>
    public partial class ReportBiz : ReportBase
    {
        #region メソッド　帳票シート行追加（未使用）
        /// <summary> 帳票シート行追加</summary>
        /// <param name="xConMas">XML文書</param>
        /// <param name="xAddSheet">追加シート</param>
        /// <returns>必要に応じてテーブルに行を追加したXML文書</returns>
        public XElement AddTableRow(XElement xConMas, XElement xAddSheet)
        {
            int lastRowNo = 0;

            // Each table is handled separately. The rows copied are those whose first cluster lies
            // on the source sheet (sheetNoOrg), in row "no" order, so the copies keep the source
            // order.
            foreach (var xTable in xAddSheet.Element("tables").Elements("table"))
            {
                // 追加元シートの行
                var rows = xTable.Element("rows").Elements("row").Where(x => x.Elements("clusters").Elements("cluster").
                    First().Element("sheetNo").Value == xAddSheet.Element("sheetNoOrg").Value).
                    OrderBy(x => (int)x.Element("no")).ToList();

                // テーブル
                lastRowNo = xTable.Element("rows").Elements("row").
                    OrderByDescending(rowNo => (int)rowNo.Element("no")).Select(rowNo => (int)rowNo.Element("no")).FirstOrDefault();

                // Numbering continues from the table's highest row "no". With rows 1 to 5 and two
                // source rows, the copies get 6 and 7. A table with no rows starts from 0.
                rows.ForEach(xRow =>
                {
                    var xRowtmp = new XElement("row");
                    xRowtmp.Add(new XElement("no", lastRowNo + 1));
                    xRowtmp.Add(new XElement("name", xRow.Element("name").Value));
                    var xClusters = new XElement("clusters");
                    foreach (XElement xCluster in xRow.Elements("clusters").Elements("cluster"))
                    {
                        var xClu = new XElement("cluster");
                        // Copied clusters point to the new sheet's sheetNo, and clusterId and
                        // columnKey are kept as they are.
                        xClu.Add(new XElement("sheetNo", xAddSheet.Element("sheetNo").Value));
                        xClu.Add(new XElement("clusterId", xCluster.Element("clusterId").Value));
                        xClu.Add(new XElement("columnKey", xCluster.Element("columnKey").Value));
                        xClusters.Add(xClu);
                    }
                    xRowtmp.Add(xClusters);
                    // Appending inside the loop leaves the iteration intact because rows was
                    // already materialised with ToList.
                    xTable.Element("rows").Add(xRowtmp);

                    lastRowNo++;
                });
            }
            // The sheet element passed in is changed in place and returned.
            return xAddSheet;
        }
        #endregion
    }
}

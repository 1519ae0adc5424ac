/*
 * Reads the column definitions and cell values of one table in a report XML. Load adds one
 * DetailField4Table to the inherited Fields list for each column of the table whose no equals
 * detailNo. LoadData calls Load first, then walks every cluster of every row of that table. It
 * reads each cell's value from the sheet clusters and attaches the field found by column key,
 * returning DetailValue4Table entries in document order.
 */
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// Table帳票の詳細フィールドを定義するクラスです。
    /// </summary>
    public class DetailFieldsTable: DetailFields
    {
        /// <summary>
        /// 詳細帳票データを読み込み、指定したXMLよりDetailValuesオブジェクトに変換する
        /// </summary>
        /// <param name="xConMas">コーストンのXMLオブジェクト</param>
        /// <param name="fieldSelect">ヘッダー項目か詳細項目か</param>
        /// <param name="detailNo">JSON詳細帳票データのNo</param>
        /// <returns>詳細を表すDetailValuesオブジェクト</returns>
        public override DetailValues LoadData(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1)
        {
            var details = new DetailValues();
            // Fields must be filled before the loop, because GetField searches them by column key
            // for every cell.
            Load(xConMas, fieldSelect, detailNo);
            // Row clusters carry only a sheetNo and clusterId pointing at a sheet cluster; the
            // value itself is looked up in the sheets below.
            foreach (var child in xConMas.Element("top").Element("tables").Elements("table").Where(xTable => xTable.Element("no").Value == detailNo.ToString()).Elements("rows").Elements("row").Elements("clusters").Elements("cluster"))
            {
                var sheetNo = child.Element("sheetNo").Value;
                var clusterId = child.Element("clusterId").Value;
                var value = xConMas.Element("top").Element("sheets").Elements("sheet")
                    .Elements("clusters").Elements("cluster")
                    .Where(xCluster => xCluster.Element("sheetNo").Value == sheetNo && xCluster.Element("clusterId").Value == clusterId)
                    .FirstOrDefault();
                // A reference with no matching sheet cluster yields an empty string rather than an
                // error.
                var strValue = value != null ? value.Element("value").Value : string.Empty;
                // child.Parent.Parent is the row element (cluster, clusters, row), so every cell
                // carries its row's no and name. The row no, sheetNo and clusterId must be integer
                // text, or int.Parse throws.
                DetailValue detail = new DetailValue4Table(GetField(child.Element("columnKey").Value),
                  int.Parse(child.Parent.Parent.Element("no").Value),
                  child.Parent.Parent.Element("name").Value,
                  int.Parse(sheetNo),
                  int.Parse(clusterId),
                  strValue);
                details.Values.Add(detail);
            }
            return details;
        }

        /// <summary>
        /// 指定したcolumnKeyにマッチしている詳細フィールドを返します
        /// </summary>
        /// <param name="columnKey">columnキー</param>
        /// <returns>詳細フィールド</returns>
        private DetailField4Table GetField(string columnKey)
        {
            // First throws InvalidOperationException when no loaded column has the key, and the
            // cast throws if Fields holds another field type. With duplicate keys the earliest
            // added field wins.
            return (DetailField4Table)Fields.Where(child => ((DetailField4Table)child).ColumnKey == columnKey).First();
        }

        /// <summary>
        /// 指定したXMLを解析し、DetailFieldsクラスに設定します。
        /// </summary>
        /// <param name="xConMas">コーストンのXMLオブジェクト</param>
        /// <param name="fieldSelect">ヘッダー項目か詳細項目か</param>
        /// <param name="detailNo">JSON詳細帳票データのNo</param>
        public override void Load(XElement xConMas, ReportTableManager.FieldTargetType fieldSelect, int detailNo = 1)
        {
            var xTable = xConMas.Element("top").Element("tables").Elements("table").Where(child => child.Element("no").Value == detailNo.ToString()).FirstOrDefault();
            // Table帳票は、「出来」列と「理由」列があるので単純に他帳票と同様のロジックで
            // 定義を取得するだけではダメ
            var xColumns = xTable.Element("columns").Elements("column");
            // tableの列挙して、、FieldTypeとcolumnNumからTypeと
            foreach (var xColumn in xColumns)
            {
                var no = int.Parse(xColumn.Element("no").Value);
                var key = xColumn.Element("key").Value;
                // Only the first letter of the column type is kept, upper-cased, so a type
                // starting with 'n' becomes "N"; an empty type makes Substring throw.
                var type = xColumn.Element("type").Value.Substring(0, 1).ToUpper();
                base.Fields.Add(new DetailField4Table(no, key, type));
            }
        }
    }
}

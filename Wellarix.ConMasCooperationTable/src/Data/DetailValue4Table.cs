/*
 * Holds one table cell read by DetailFieldsTable.LoadData: its column field, row number and name,
 * source sheet and cluster, and its text value.
 */
namespace Wellarix.ConMasCooperationTable.Data
{
    /// <summary>
    /// 詳細帳票の値を扱うオブジェクト
    /// </summary>
    public class DetailValue4Table : DetailValue
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public DetailValue4Table(DetailField4Table field, int rowNo, string rowName, int sheetNo, int clusterIndex, string value)
        {
            Field = field;
            RowNo = rowNo;
            RowName = rowName;
            SheetNo = sheetNo;
            ClusterIndex = clusterIndex;
            Value = value;
        }
    }
}

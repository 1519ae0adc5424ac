/*
 * Describes one column of a table report as a detail field. The constructor stores the column
 * number, column key and one-letter type, and GetFieldName joins key and type into the name that
 * ReportTableManagerTable writes into part-definition field elements.
 */
namespace Wellarix.ConMasCooperationTable.Data
{
        /// <summary>
        /// テーブル帳票の詳細フィールドを定義するクラスです。
        /// </summary>
        public class DetailField4Table : DetailField
        {
            /// <summary>
            /// columnKey属性
            /// </summary>
            public string ColumnKey { get; set; }

            /// <summary>
            /// コンストラクター
            /// </summary>
            /// <param name="colNo">列番号(ない場合は0)</param>
            /// <param name="columnKey">列キー</param>
            /// <param name="fieldType">数値かテキストの型</param>
            public DetailField4Table(int colNo, string columnKey, string fieldType)
            {
                ColNo = colNo;
                FieldType = fieldType;
                ColumnKey = columnKey;
            }

        /// <summary>
        /// 設定したカラムのフィールド名を取得します。
        /// </summary>
        public override string GetFieldName()
        {
            // The key and type are inserted as they stand, so key "5" with type "N" gives
            // "cluster_5_N".
            return string.Format("cluster_{0}_{1}", ColumnKey, FieldType);
        }
    }
}

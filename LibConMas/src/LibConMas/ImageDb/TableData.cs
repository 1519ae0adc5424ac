/*
 * Holds one form table: its number, name, a cooperation flag, and the column and row lists. Each
 * list is backed by a private field that the properties hand out and replace by reference.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// 表操作情報クラス
    /// </summary>
    public class TableData
    {
        /// <summary>
        /// Both lists are created here, so a new TableData starts with empty, non-null Columns and
        /// Rows.
        /// </summary>
        private System.Collections.Generic.List<TableColumn> columns = new System.Collections.Generic.List<TableColumn>();
        private System.Collections.Generic.List<TableRow> rows = new System.Collections.Generic.List<TableRow>();

        /// <summary>
        /// constructor
        /// </summary>
        public TableData()
        {
            if (this.Columns == null)
            {
                this.Columns = new System.Collections.Generic.List<TableColumn>();
            }

            if (this.Rows == null)
            {
                this.Rows = new System.Collections.Generic.List<TableRow>();
            }
        }

        /// <summary>
        /// 表番号情報
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 表名情報
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// データ連携表指示情報
        /// </summary>
        public int CooperationTable { get; set; }

        /// <summary>
        /// 列情報
        /// </summary>
        public System.Collections.Generic.List<TableColumn> Columns
        {
            get
            {
                return this.columns;
            }

            // Stores the given list as it is, including null, so the caller and this object then
            // share the same list.
            set
            {
                this.columns = value;
            }
        }

        /// <summary>
        /// 行情報
        /// </summary>
        public System.Collections.Generic.List<TableRow> Rows
        {
            get
            {
                return this.rows;
            }

            set
            {
                this.rows = value;
            }
        }
    }
}

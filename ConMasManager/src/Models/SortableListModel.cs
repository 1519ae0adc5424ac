/*
 * Holds the sort column and sort direction taken from a list query and checks each against an
 * allow-list. When a non-empty value is not allowed, the setter stores the current default
 * instead, so the defaults must be set before SortColumn and SortDirection are assigned. The
 * column allow-list starts with four system columns; SetSpecificSortableColumns replaces it and
 * AddSpecificSortableColumns extends it.
 */
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// リスト一覧クエリに含まれるソートパラメータのモデル
    /// </summary>
    [System.Serializable]
    public class SortableListModel
    {
        /// <summary>
        /// ソートカラムの設定
        /// </summary>
        public string DefaultSortColumn
        {
            set { this.defaultSortColumn = value; }
        }
        /// <summary>
        /// ソートカラム
        /// </summary>
        public string SortColumn
        {
            get { return this.sortColumn; }
            set
            {
                // Only the incoming value is upper-cased, so list entries must be upper case. For
                // example, "send_time" matches "SEND_TIME" but is stored as "send_time". Null or
                // empty input is stored as is, and an empty list accepts any column.
                if (!string.IsNullOrEmpty(value) && (sortableColumns != null) && (sortableColumns.Count > 0) && !sortableColumns.Contains(value.ToUpper()))
                {
                    // 入力許容以外のものを取り除く
                    this.sortColumn = this.defaultSortColumn;
                }
                else
                {
                    this.sortColumn = value;
                }
            }
        }
        private string sortColumn;
        private List<string> sortableColumns = new List<string>() { "SYS_REGIST_TIME", "SYS_REGIST_USER", "SYS_UPDATE_TIME", "SYS_UPDATE_USER" }; // ソート可能なカラム

        //------

        /// <summary>
        /// ソート方向の設定
        /// </summary>
        public string DefaultSortDirection
        {
            set { this.defaultSortDirection = value; }
        }
        /// <summary>
        /// ソート方向
        /// </summary>
        public string SortDirection
        {
            get { return this.sortDirection; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !validSortDirection.Contains(value.ToUpper()))
                {
                    // Example: "up" is rejected and becomes "DESC" unless DefaultSortDirection was
                    // changed first.
                    this.sortDirection = this.defaultSortDirection;
                }
                else
                {
                    this.sortDirection = value;
                }
            }
        }
        private string sortDirection;
        private readonly List<string> validSortDirection = new List<string>() { "ASC", "DESC" };

        //------
        private string defaultSortColumn = "SYS_UPDATE_TIME";
        private string defaultSortDirection = "DESC";

        /// <summary>
        /// ソート可能なカラムを追加
        /// </summary>
        /// <param name="columns"></param>
        public void AddSpecificSortableColumns(params string[] columns)
        {
            this.sortableColumns.AddRange(columns);
        }

        /// <summary>
        /// ソート可能なカラムをセット
        /// </summary>
        /// <param name="columns"></param>
        public void SetSpecificSortableColumns(params string[] columns)
        {
            // Clearing first leaves only the given columns, dropping the four system columns.
            this.sortableColumns.Clear();
            this.sortableColumns.AddRange(columns);
        }
    }
}

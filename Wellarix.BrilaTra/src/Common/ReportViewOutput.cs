using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.DataOutputReportViewField;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票ビュー(共同分析ビュー、物理名のビュー)のデータを一覧・CSV・モックアップ作成SQLにします。
    /// 出力するのは Fields のうち IsOutput のもの、絞込みは Filters(範囲の型は Value1 以上 Value2 以下、文字列は Value1 を含む)です。
    /// 項目名はビューの列にあるものだけを使います。
    /// </summary>
    public class ReportViewOutput
    {
        /// <summary>帳票の基本項目(これ以外の列はクラスター項目)</summary>
        private static readonly string[] basicColumns = { "rep_top_id", "rep_row_no", "rep_top_name", "sys_regist_user", "sys_regist_time", "sys_update_user", "sys_update_time" };

        private readonly ConnectionManager cm;
        private readonly string physicalName;
        /// <summary>ビューの列と型</summary>
        private readonly Dictionary<string, ReportViewDataType> columns = new Dictionary<string, ReportViewDataType>();

        /// <summary>項目(作成時はビューの全列)</summary>
        public List<DataOutputReportViewField> Fields { get; set; }
        /// <summary>絞込み</summary>
        public List<DataOutputReportViewFilter> Filters { get; set; } = new List<DataOutputReportViewFilter>();
        /// <summary>CSV・SQL の文字コード(既定 UTF-8)</summary>
        public Encoding Encord { get; set; } = Encoding.UTF8;

        /// <summary>
        /// ビューの列を読み、Fields をビューの全列にします。
        /// </summary>
        /// <param name="cm">コネクション</param>
        /// <param name="physicalName">ビューの物理名</param>
        public ReportViewOutput(ConnectionManager cm, string physicalName)
        {
            this.cm = cm;
            this.physicalName = physicalName;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT column_name, data_type FROM information_schema.columns WHERE table_name = :table_name ORDER BY ordinal_position";
                command.Parameters.Add(DbFactory.CreateParameter("table_name", physicalName));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        columns[row["column_name"].ToString()] = ToDataType(row["data_type"].ToString());
                    }
                }
            }
            Fields = columns.Select(column => new DataOutputReportViewField(column.Key, column.Key,
                basicColumns.Contains(column.Key) ? ReportViewItemType.Basic : ReportViewItemType.Cluster, column.Value)).ToList();
        }

        /// <summary>絞込みに合う行数</summary>
        public int GetReportViewDataCount()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT COUNT(1) FROM " + Quote(physicalName) + Where(command);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 絞込みに合う行(出力項目の値)を返します。
        /// </summary>
        /// <param name="offset">読み飛ばす行数</param>
        /// <param name="limit">読む行数</param>
        /// <param name="sortColumn">並び順の列(ビューに無ければ指定なし)</param>
        /// <param name="sortDirection">ASC/DESC</param>
        /// <param name="dateTimeFormat">日時の書式(空なら yyyy/MM/dd HH:mm:ss)</param>
        public List<List<string>> GetReportViewData(int offset, int limit, string sortColumn, string sortDirection, string dateTimeFormat)
        {
            string order = !string.IsNullOrEmpty(sortColumn) && columns.ContainsKey(sortColumn)
                ? " ORDER BY " + Quote(sortColumn) + (string.Equals(sortDirection, "DESC", StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC")
                : string.Empty;
            return Select(order + " OFFSET " + Math.Max(offset, 0) + " LIMIT " + Math.Max(limit, 0), dateTimeFormat);
        }

        /// <summary>
        /// 絞込みに合う行を、見出し(項目の表示名)付きのCSVにします。
        /// </summary>
        public byte[] GetReportViewCsv(string dateTimeFormat)
        {
            StringBuilder csv = new StringBuilder();
            csv.Append(ToCsvLine(OutputFields.Select(f => string.IsNullOrEmpty(f.FieldDisplayName) ? f.FieldPhysicalName : f.FieldDisplayName))).Append("\r\n");
            foreach (List<string> row in Select(string.Empty, dateTimeFormat))
            {
                csv.Append(ToCsvLine(row)).Append("\r\n");
            }
            return Encord.GetPreamble().Concat(Encord.GetBytes(csv.ToString())).ToArray();
        }

        /// <summary>
        /// 出力項目の表(ビューと同じ名前)を作り、絞込みに合う行を入れるSQL(モックアップ作成用)を返します。
        /// </summary>
        public byte[] GetReportViewSql()
        {
            var fields = OutputFields;
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("CREATE TABLE {0} (\r\n", Quote(physicalName));
            sql.Append(string.Join(",\r\n", fields.Select(f => "    " + Quote(f.FieldPhysicalName) + " " + ToSqlType(f.DataType))));
            sql.Append("\r\n);\r\n");
            foreach (List<string> row in Select(string.Empty, "yyyy-MM-dd HH:mm:ss"))
            {
                sql.AppendFormat("INSERT INTO {0} ({1}) VALUES ({2});\r\n", Quote(physicalName),
                    string.Join(", ", fields.Select(f => Quote(f.FieldPhysicalName))),
                    string.Join(", ", row.Select(v => v == null ? "NULL" : "'" + v.Replace("'", "''") + "'")));
            }
            return Encord.GetBytes(sql.ToString());
        }

        /// <summary>出力する項目(ビューにある列で IsOutput のもの)</summary>
        private List<DataOutputReportViewField> OutputFields
        {
            get { return (Fields ?? new List<DataOutputReportViewField>()).Where(f => f.IsOutput && f.FieldPhysicalName != null && columns.ContainsKey(f.FieldPhysicalName)).ToList(); }
        }

        /// <summary>出力項目の値を読みます(NULL は null、日時は書式で)。</summary>
        private List<List<string>> Select(string orderAndLimit, string dateTimeFormat)
        {
            var fields = OutputFields;
            List<List<string>> rows = new List<List<string>>();
            if (fields.Count == 0) return rows;
            string format = string.IsNullOrEmpty(dateTimeFormat) ? "yyyy/MM/dd HH:mm:ss" : dateTimeFormat;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT " + string.Join(", ", fields.Select(f => Quote(f.FieldPhysicalName))) + " FROM " + Quote(physicalName)
                    + Where(command) + orderAndLimit;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        rows.Add(row.ItemArray.Select(value => value is DBNull ? null
                            : value is DateTime ? ((DateTime)value).ToString(format) : value.ToString()).ToList());
                    }
                }
            }
            return rows;
        }

        /// <summary>絞込みの WHERE 文(ビューにある列のものだけ)</summary>
        private string Where(DbCommand command)
        {
            command.Parameters.Clear();
            StringBuilder where = new StringBuilder();
            int index = 0;
            foreach (var filter in (Filters ?? new List<DataOutputReportViewFilter>()).Where(f => f.ColumnName != null && columns.ContainsKey(f.ColumnName)))
            {
                string column = Quote(filter.ColumnName);
                if (columns[filter.ColumnName] == ReportViewDataType.Text)
                {
                    if (string.IsNullOrEmpty(filter.Value1)) continue;
                    where.AppendFormat(" AND {0} LIKE :filter{1}", column, index);
                    command.Parameters.Add(DbFactory.CreateParameter("filter" + index++, "%" + filter.Value1 + "%"));
                    continue;
                }
                if (!string.IsNullOrEmpty(filter.Value1))
                {
                    where.AppendFormat(" AND {0} >= :filter{1}", column, index);
                    command.Parameters.Add(DbFactory.CreateParameter("filter" + index++, filter.Value1));
                }
                if (!string.IsNullOrEmpty(filter.Value2))
                {
                    where.AppendFormat(" AND {0} <= :filter{1}", column, index);
                    command.Parameters.Add(DbFactory.CreateParameter("filter" + index++, filter.Value2));
                }
            }
            return where.Length == 0 ? string.Empty : " WHERE" + where.ToString().Substring(4);
        }

        /// <summary>列の型(information_schema の data_type)を項目の型にします。</summary>
        private static ReportViewDataType ToDataType(string dataType)
        {
            if (dataType == "integer" || dataType == "bigint" || dataType == "smallint" || dataType == "numeric" || dataType == "double precision" || dataType == "real")
                return ReportViewDataType.Decimal;
            if (dataType == "date" || dataType.StartsWith("timestamp")) return ReportViewDataType.Date;
            if (dataType.StartsWith("time")) return ReportViewDataType.Time;
            if (dataType == "interval") return ReportViewDataType.Interval;
            return ReportViewDataType.Text;
        }

        /// <summary>モックアップの列の型</summary>
        private static string ToSqlType(ReportViewDataType dataType)
        {
            switch (dataType)
            {
                case ReportViewDataType.Decimal:
                case ReportViewDataType.Numeric: return "numeric";
                case ReportViewDataType.Date: return "timestamp";
                case ReportViewDataType.Time: return "time";
                case ReportViewDataType.Interval: return "interval";
                default: return "text";
            }
        }

        /// <summary>識別子を「"」で囲みます。</summary>
        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>CSVの1行</summary>
        private static string ToCsvLine(IEnumerable<string> values)
        {
            return string.Join(",", values.Select(value => "\"" + ConMasUtility.EscapeCsvValue(value) + "\""));
        }
    }
}

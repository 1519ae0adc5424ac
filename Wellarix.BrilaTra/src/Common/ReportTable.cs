using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.ConMasCooperationTable;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票の連携テーブル(現場記録一覧・ピン貼り/テーブル帳票)処理
    /// 帳票の登録・更新で変わった行とクラスタを集め、登録後に定義の連動テーブルに書き込みます。
    /// </summary>
    public partial class ReportTable : IDisposable
    {
        /// <summary>現場記録一覧のヘッダ行クラスタ(remarksValue1)</summary>
        public const string IR_HEADER = "{ir_header}";
        /// <summary>現場記録一覧の明細行クラスタ(remarksValue1)</summary>
        public const string IR_DETAIL = "{ir_detail}";

        private readonly string defTopId;
        private readonly int repTopId;
        private readonly List<XElement> clusters = new List<XElement>();

        /// <summary>連携テーブル対象(帳票の cooperationTable が 0 以外)</summary>
        public bool Target { get; private set; }

        /// <summary>追加された明細行("表番号,行番号")</summary>
        public List<string> InsertRowNoList { get; } = new List<string>();

        /// <summary>削除された明細行("表番号,行番号")</summary>
        public List<string> DeleteRowNoList { get; } = new List<string>();

        public ReportTable()
        {
        }

        /// <param name="defTopId">定義ID</param>
        /// <param name="repTopId">帳票ID</param>
        /// <param name="cooperationTable">帳票XMLの cooperationTable(未指定は "0")</param>
        /// <param name="command">接続済みのコマンド</param>
        public ReportTable(string defTopId, int repTopId, string cooperationTable, DbCommand command)
        {
            this.defTopId = defTopId;
            this.repTopId = repTopId;
            Target = !string.IsNullOrEmpty(cooperationTable) && cooperationTable != "0";
        }

        /// <summary>
        /// 指定した帳票がピン貼り帳票(DrawingImage クラスタを持つ)か判定する
        /// </summary>
        public static bool IsPinReport(XElement xConMas)
        {
            if (xConMas == null || xConMas.Element("top") == null) return false;
            return xConMas.Element("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                .Any(child => (string)child.Element("type") == "DrawingImage");
        }

        /// <summary>
        /// 指定した帳票がテーブル帳票(top/tables/table を持つ)か判定する
        /// </summary>
        public static bool IsTableReport(XElement xConMas)
        {
            if (xConMas == null || xConMas.Element("top") == null) return false;
            return xConMas.Element("top").Elements("tables").Elements("table").Any();
        }

        /// <summary>
        /// テーブル帳票を即時登録するか(mst_common REPORT_TABLE/REGIST_IMMEDIATELY が "1")。
        /// 即時登録でないときはトリガーで連携ファイルを出力します。
        /// </summary>
        public static bool IsTableReportRegistImmediately(ConnectionManager cm)
        {
            return ConMasUtility.GetMstCommonValue(cm, "REPORT_TABLE", "REGIST_IMMEDIATELY") == "1";
        }

        /// <summary>
        /// 更新されたクラスタを追加する
        /// </summary>
        public void AddCluster(XElement xCluster)
        {
            var list = new List<string>();
            AddCluster(xCluster, ref list);
        }

        /// <summary>
        /// 更新されたクラスタを追加する。行番号が読めない明細クラスタは list にその旨を追加する。
        /// </summary>
        public void AddCluster(XElement xCluster, ref List<string> list)
        {
            if (!Target || xCluster == null) return;
            if ((string)xCluster.Element("remarksValue1") == IR_DETAIL && !decimal.TryParse((string)xCluster.Element("remarksValue4"), out _))
            {
                list.Add(string.Format("clusterId={0} : invalid row number '{1}'", (string)xCluster.Element("clusterId"), (string)xCluster.Element("remarksValue4")));
                return;
            }
            clusters.Add(new XElement(xCluster));
        }

        /// <summary>新規帳票の登録後処理(連動テーブルに帳票の値を書き込む)</summary>
        public void Insert(DbCommand command)
        {
            if (Target)
            {
                WriteTables(command);
            }
            // 即時登録のテーブル帳票は帳票の行を連動テーブルに登録する(テーブル帳票でなければ ExecuteReport は何もしない)。
            // 登録前の rep_top は呼出し元のトランザクションでしか見えないので、マネージャーは直接作る
            if (IsRegistImmediately(command))
            {
                using (ReportTableManager manager = new ReportTableManagerTable(new ReportTableConfig()))
                {
                    manager.ExecuteReport(repTopId, command);
                }
            }
        }

        /// <summary>帳票の更新後処理</summary>
        public void Update(DbCommand command, XElement xReport)
        {
            if (Target)
            {
                WriteTables(command);
            }
            if (xReport == null) return;
            // ピン貼り帳票と即時登録でないテーブル帳票は TriggerManager と同じ規則で連携ファイルを出力する
            if (IsPinReport(xReport) || (IsTableReport(xReport) && !IsRegistImmediately(command)))
            {
                ConMasUtility.SavePinInterfaceFile(repTopId, "rep");
            }
            else if (IsTableReport(xReport))
            {
                // 即時登録のテーブル帳票は帳票の行を連動テーブルに登録し直す
                using (ReportTableManager manager = ReportTableManagerFactory.CreateManager("rep", repTopId))
                {
                    if (manager != null) manager.ExecuteReport(repTopId, command);
                }
            }
        }

        /// <summary>
        /// 定義の連動テーブルに帳票の値を書き込む(呼出し元のコマンド・トランザクションで実行します)。
        /// 分割テーブル report_{定義ID}_s_{n} は帳票ごとに1行(cluster_{シート番号}_{クラスタID}_{型})、
        /// 明細テーブル report_{定義ID}_{明細グループ} は明細行ごとに1行(header_{列}_{型}、detail_{列}_{型})です。
        /// </summary>
        private void WriteTables(DbCommand command)
        {
            // テーブルごとの列
            var tables = new Dictionary<string, List<string>>();
            command.Parameters.Clear();
            command.CommandText = "SELECT table_name, column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name ~ :pattern";
            command.Parameters.Add(DbFactory.CreateParameter("pattern", string.Format("^report_{0}_(s_)?[0-9]+$", defTopId)));
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (!tables.ContainsKey(row["table_name"].ToString())) tables.Add(row["table_name"].ToString(), new List<string>());
                    tables[row["table_name"].ToString()].Add(row["column_name"].ToString());
                }
            }
            foreach (var table in tables)
            {
                if (table.Key.StartsWith(string.Format("report_{0}_s_", defTopId)))
                {
                    WriteRow(command, table.Key, table.Value, null, true,
                        clusters.Select(c => Tuple.Create(string.Format("cluster_{0}_{1}_", (string)c.Element("sheetNo"), (string)c.Element("clusterId")), (string)c.Element("value"))));
                    continue;
                }
                // 明細テーブル: 削除・追加された行、明細グループの行の値、すべての行のヘッダの値
                string group = table.Key.Substring(table.Key.LastIndexOf('_') + 1);
                Func<string, bool> isGroup = g => int.TryParse(g, out int n) && n.ToString() == group;
                foreach (var rowNo in DeleteRowNoList.Select(r => r.Split(',')).Where(r => isGroup(r[0])))
                {
                    command.Parameters.Clear();
                    command.CommandText = string.Format("DELETE FROM {0} WHERE rep_top_id = :rep_top_id AND rep_row_no = :rep_row_no", table.Key);
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_row_no", (int)decimal.Parse(rowNo[1])));
                    command.ExecuteNonQuery();
                }
                foreach (var rowNo in InsertRowNoList.Select(r => r.Split(',')).Where(r => isGroup(r[0])))
                {
                    WriteRow(command, table.Key, table.Value, (int)decimal.Parse(rowNo[1]), true, Enumerable.Empty<Tuple<string, string>>());
                }
                foreach (var row in clusters.Where(c => (string)c.Element("remarksValue1") == IR_DETAIL && isGroup((string)c.Element("remarksValue2")))
                    .GroupBy(c => (int)decimal.Parse((string)c.Element("remarksValue4"))))
                {
                    WriteRow(command, table.Key, table.Value, row.Key, true,
                        row.Select(c => Tuple.Create(string.Format("detail_{0}_", (string)c.Element("remarksValue3")), (string)c.Element("value"))));
                }
                WriteRow(command, table.Key, table.Value, null, false,
                    clusters.Where(c => (string)c.Element("remarksValue1") == IR_HEADER)
                        .Select(c => Tuple.Create(string.Format("header_{0}_", (string)c.Element("remarksValue3")), (string)c.Element("value"))));
            }
            command.Parameters.Clear();
            clusters.Clear();
            InsertRowNoList.Clear();
            DeleteRowNoList.Clear();
        }

        /// <summary>
        /// 帳票の行(rowNo が null なら帳票のすべての行)の列に値を書き込む。addRow なら行がなければ追加する。
        /// 値の列は名前の前半(型を除く)で探し、列名の末尾の型にして書き込みます(テーブルにない列は書き込まない)。
        /// </summary>
        private void WriteRow(DbCommand command, string table, List<string> columns, int? rowNo, bool addRow, IEnumerable<Tuple<string, string>> values)
        {
            string where = rowNo == null ? " WHERE rep_top_id = :rep_top_id" : " WHERE rep_top_id = :rep_top_id AND rep_row_no = :rep_row_no";
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            if (rowNo != null) command.Parameters.Add(DbFactory.CreateParameter("rep_row_no", rowNo.Value));
            if (addRow)
            {
                command.CommandText = rowNo == null
                    ? string.Format("INSERT INTO {0} (rep_top_id) SELECT :rep_top_id WHERE NOT EXISTS (SELECT 1 FROM {0}{1})", table, where)
                    : string.Format("INSERT INTO {0} (rep_top_id, rep_row_no) SELECT :rep_top_id, :rep_row_no WHERE NOT EXISTS (SELECT 1 FROM {0}{1})", table, where);
                command.ExecuteNonQuery();
            }
            var sets = new Dictionary<string, object>();
            foreach (var value in values)
            {
                string column = columns.FirstOrDefault(c => c.Length == value.Item1.Length + 1 && c.StartsWith(value.Item1));
                if (column != null) sets[column] = ReportTableManager.GetColumnValue(column.Substring(value.Item1.Length).ToUpper(), value.Item2);
            }
            if (sets.Count == 0) return;
            command.CommandText = string.Format("UPDATE {0} SET {1}{2}", table, string.Join(", ", sets.Keys.Select(c => c + " = :" + c)), where);
            foreach (var set in sets)
            {
                command.Parameters.Add(DbFactory.CreateParameter(set.Key, set.Value));
            }
            command.ExecuteNonQuery();
        }

        /// <summary>呼出し元のトランザクション上で即時登録設定を読む(呼出し元のコマンドは変更しない)</summary>
        private static bool IsRegistImmediately(DbCommand command)
        {
            using (DbCommand settingCommand = DbFactory.CreateCommand())
            {
                settingCommand.Connection = command.Connection;
                settingCommand.Transaction = command.Transaction;
                return ConMasUtility.GetMstCommonValue(settingCommand, "REPORT_TABLE", "REGIST_IMMEDIATELY") == "1";
            }
        }

        public void Dispose()
        {
            clusters.Clear();
        }
    }
}

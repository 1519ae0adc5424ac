using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.ConMasCooperationTable.Data;

namespace Wellarix.ConMasCooperationTable
{
    /// <summary>
    /// 連動テーブル作成の基底クラス。定義XMLから詳細テーブル(report_{定義ID}_{キー})と、
    /// 同じ元定義の定義をまとめたビュー(view_report_{元定義ID}_{キー})を作成する。
    /// </summary>
    public abstract class ReportTableManager : IDisposable
    {
        /// <summary>
        /// ヘッダー項目か詳細項目か
        /// </summary>
        public enum FieldTargetType
        {
            Header,
            Detail
        }

        public ReportTableConfig ConfigData { get; set; }

        protected ReportTableManager(ReportTableConfig configData)
        {
            this.ConfigData = configData;
        }

        #region 帳票種別ごとの処理
        protected abstract string CreateDetailTableSQL();

        protected abstract string CreateDetailViewSQL();

        protected abstract string CreateViewDeatilPartsSQL();

        protected abstract string CreateInsertDetailSQL();

        protected abstract ReportTables InitializeReportTables(XElement xDef, int defTopOrg = -1);

        protected abstract HeaderFields InitializeHeaderFields();

        protected abstract DetailFields InitializeDetailFields();

        protected abstract void AddCustomDetailsParameter(DbCommand command, DetailRow row);

        protected abstract bool IsCustomCheck(XElement xConMas);
        #endregion

        /// <summary>
        /// 呼び出し元のコマンド(トランザクション)で定義・帳票の1行を読む
        /// </summary>
        private static DataRow ReadRow(DbCommand command, string sql, string idName, int id)
        {
            command.CommandType = CommandType.Text;
            command.CommandText = sql;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter(idName, id));
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                return ds.Tables[0].Rows[0];
            }
        }

        /// <summary>
        /// 定義の連動テーブルとビューを作成する。呼び出し元のコマンド(トランザクション)で実行する
        /// </summary>
        /// <param name="defTopId">定義ID</param>
        /// <param name="command">コマンド</param>
        public void ExecuteDefinision(int defTopId, DbCommand command)
        {
            try
            {
                DataRow top = ReadRow(command, "SELECT def_top_org, xml_data FROM def_top WHERE def_top_id = :def_top_id", "def_top_id", defTopId);
                XElement xDef = XElement.Parse(top["xml_data"].ToString());
                int defTopOrg = top["def_top_org"] is DBNull ? -1 : Convert.ToInt32(top["def_top_org"]);
                // 対象の帳票種別でなければ何もしない
                if (!IsCustomCheck(xDef))
                {
                    return;
                }
                var tables = InitializeReportTables(xDef, defTopOrg);
                foreach (var detailNo in tables.DetailNos)
                {
                    var headerFields = InitializeHeaderFields();
                    headerFields.Load(xDef, FieldTargetType.Header, detailNo);
                    var detailFields = InitializeDetailFields();
                    detailFields.Load(xDef, FieldTargetType.Detail, detailNo);
                    var fields = headerFields.Fields.Concat(detailFields.Fields).ToList();

                    // ビューがテーブルを参照しているので、ビューを削除してからテーブルを作り直す
                    var viewName = tables.GetViewName(detailNo);
                    ExecuteNonQuery(command, string.Format("DROP VIEW IF EXISTS {0}", viewName));
                    ExecuteNonQuery(command, string.Format("DROP TABLE IF EXISTS {0}", tables.GetTableName(detailNo)));
                    ExecuteNonQuery(command, string.Format(CreateDetailTableSQL(), tables.GetTableName(detailNo),
                        string.Concat(fields.Select(f => string.Format(" , {0} {1}", f.GetFieldName(), GetColumnType(f.FieldType))))));

                    // ビューの定義一覧を今回の定義で置き換え、全定義のフィールドを重複なく並べる
                    var view = LoadView(viewName);
                    view.Element("definitions").Elements("definition").Where(child => child.Attribute("defTopId").Value == tables.DefTopId.ToString()).Remove();
                    view.Element("definitions").Add(new XElement("definition", new XAttribute("defTopId", tables.DefTopId), fields.Select(CreateDefField)));
                    view.Element("fields").ReplaceNodes(GetSortedDefFields(view.Element("definitions").Elements("definition").Elements("field"))
                        .GroupBy(f => f.Value).Select(g => new XElement(g.First())).ToList());

                    // 定義にないフィールドは型付きのnullにして union all でまとめる
                    var viewFields = view.Element("fields").Elements("field").Select(f => f.Value).ToList();
                    var parts = view.Element("definitions").Elements("definition").Select(def =>
                        string.Format(CreateViewDeatilPartsSQL(),
                            string.Concat(viewFields.Select(name => def.Elements("field").Any(f => f.Value == name)
                                ? ", " + name
                                : string.Format(", null::{0} as {1}", GetColumnType(name.Substring(name.Length - 1)), name))),
                            def.Attribute("defTopId").Value,
                            tables.GetTableKey(detailNo)));
                    ExecuteNonQuery(command, string.Format(CreateDetailViewSQL(), viewName,
                        string.Concat(viewFields.Select(name => ", " + name)), string.Join(" union all ", parts)));
                    SaveView(viewName, view);
                }
            }
            catch (Exception ex)
            {
                Global.logger.Error(command.CommandText, ex);
                throw;
            }
        }

        /// <summary>
        /// 帳票の詳細データを連動テーブルに登録する(帳票の以前の行は置き換える)。呼び出し元のコマンド(トランザクション)で実行する
        /// </summary>
        /// <param name="repTopId">帳票ID</param>
        /// <param name="command">コマンド</param>
        public void ExecuteReport(int repTopId, DbCommand command)
        {
            try
            {
                XElement xRep = XElement.Parse(ReadRow(command, "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id", "rep_top_id", repTopId)["xml_data"].ToString());
                // 対象の帳票種別でなければ何もしない
                if (!IsCustomCheck(xRep))
                {
                    return;
                }
                var tables = InitializeReportTables(xRep);
                foreach (var detailNo in tables.DetailNos)
                {
                    var headerValues = InitializeHeaderFields().LoadData(xRep, FieldTargetType.Header, detailNo).Values;
                    var detailValues = InitializeDetailFields().LoadData(xRep, FieldTargetType.Detail, detailNo).Values;
                    command.Parameters.Clear();
                    command.CommandText = string.Format("DELETE FROM {0} WHERE rep_top_id = :rep_top_id", tables.GetTableName(detailNo));
                    command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                    command.ExecuteNonQuery();

                    // 詳細の行ごとに、ヘッダー項目と行の項目を1行で登録する
                    foreach (var row in detailValues.GroupBy(v => v.RowNo))
                    {
                        var values = headerValues.Concat(row).ToList();
                        command.Parameters.Clear();
                        command.CommandText = string.Format(CreateInsertDetailSQL(), tables.GetTableName(detailNo),
                            string.Concat(values.Select(v => " , " + v.Field.GetFieldName())),
                            string.Concat(values.Select((v, i) => string.Format(" , :value{0}", i))));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_row_no", row.Key));
                        for (int i = 0; i < values.Count; i++)
                        {
                            command.Parameters.Add(DbFactory.CreateParameter("value" + i, GetColumnValue(values[i].Field.FieldType, values[i].Value)));
                        }
                        AddCustomDetailsParameter(command, new DetailRow { RowName = row.First().RowName });
                        command.ExecuteNonQuery();
                    }
                }
                command.Parameters.Clear();
            }
            catch (Exception ex)
            {
                Global.logger.Error(command.CommandText, ex);
                throw;
            }
        }

        /// <summary>
        /// パーツ定義のカラムを生成
        /// </summary>
        protected virtual XElement CreateDefField(DetailField field)
        {
            return new XElement("field", field.GetFieldName());
        }

        /// <summary>
        /// 指定したパーツ定義のフィールドのSort(cluster_{シート番号}_{クラスタID}_{型}の数値順)
        /// </summary>
        protected virtual IEnumerable<XElement> GetSortedDefFields(IEnumerable<XElement> fields)
        {
            return fields.OrderBy(f => int.Parse(f.Value.Split('_')[1])).ThenBy(f => int.Parse(f.Value.Split('_')[2]));
        }

        /// <summary>
        /// clusterの相関エレメントを比較する(シート番号・クラスタIDが一致する値)
        /// </summary>
        protected virtual Func<DetailValue, bool> GetDetailValueWhereClause(DetailField field)
        {
            return child => child.SheetNo == field.SheetNo && child.ClusterIndex == field.ClusterId;
        }

        /// <summary>
        /// 型(N:数値 D:日時 I:時間 それ以外:テキスト)からカラムの型を取得する
        /// </summary>
        private static string GetColumnType(string fieldType)
        {
            switch (fieldType)
            {
                case "N": return "numeric(19,10)";
                case "D": return "timestamp without time zone";
                case "I": return "interval";
                default: return "text";
            }
        }

        /// <summary>
        /// 値をカラムの型(N:数値 D:日時 I:時間 それ以外:テキスト)にする。変換できない値はnull
        /// </summary>
        public static object GetColumnValue(string fieldType, string value)
        {
            switch (fieldType)
            {
                case "N": return decimal.TryParse(value, out decimal number) ? (object)number : DBNull.Value;
                case "D": return DateTime.TryParse(value, out DateTime date) ? (object)date : DBNull.Value;
                case "I": return TimeSpan.TryParse(value, out TimeSpan time) ? (object)time : DBNull.Value;
                default: return value;
            }
        }

        private static void ExecuteNonQuery(DbCommand command, string sql)
        {
            command.Parameters.Clear();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// ビュー定義ファイル(フィールド一覧と定義ごとのフィールド)を読み込む。ない場合は空の定義
        /// </summary>
        private XElement LoadView(string viewName)
        {
            var path = Path.Combine(ConfigData.ReportTableDirectoryPath, viewName + ".xml");
            return File.Exists(path) ? XElement.Load(path) : new XElement("view", new XElement("fields"), new XElement("definitions"));
        }

        private void SaveView(string viewName, XElement view)
        {
            Directory.CreateDirectory(ConfigData.ReportTableDirectoryPath);
            view.Save(Path.Combine(ConfigData.ReportTableDirectoryPath, viewName + ".xml"));
        }

        public void Dispose()
        {
        }
    }
}

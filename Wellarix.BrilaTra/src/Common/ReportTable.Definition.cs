using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using InputParametersDictionary = Wellarix.ConMasCooperationTable.InputParametersDictionary;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票定義の登録で作る連動テーブル(report_{定義ID}_s_{n})とビュー(view_report_{基の定義ID})の設定。
    /// テーブル・ビューのレイアウトは mst_report_table (report_file_name, xml_data) に保存します。
    /// </summary>
    public partial class ReportTable
    {
        /// <summary>連動テーブルに列を作らないクラスタ種別</summary>
        public static readonly string[] EXCLUDE_CLUSTER_TYPE = { "FixedText", "FreeText", "FreeDraw", "Image", "AudioRecording", "Action", "DrawingImage" };

        /// <summary>分割テーブルごとの最大クラスタ数(PostgreSQL の最大列数 1600 から固定列を除いた数)</summary>
        public static readonly List<int> TABLE_CLUSTER_MAX_NUMBERS = Enumerable.Repeat(1000, 10).ToList();

        /// <summary>ビューの最大フィールド数</summary>
        public const int VIEW_CLUSTER_MAX_NUMBER = 1500;

        /// <summary>
        /// 基の帳票定義の連動テーブルが分割テーブルか判定する(保存済みのテーブルレイアウトに tableDivideNumber がある)
        /// </summary>
        public static bool IsDevideTableDef(string topIdOrg, DbCommand command)
        {
            XElement table = new ReportTable().GetSetting(topIdOrg + ".xml", command);
            return table != null && table.Attribute("tableDivideNumber") != null;
        }

        /// <summary>計算クラスタの変換項目(入力パラメータ DataType。1:日時、2:文字列、その他:数値)</summary>
        public static string GetCalcDataType(string inputParameters)
        {
            return new InputParametersDictionary(inputParameters ?? string.Empty).ValueOf("DataType");
        }

        /// <summary>クラスタ数から必要な分割テーブル数を求める</summary>
        public int GetDivideTableNum(int clusterCount)
        {
            int num = 1;
            while (num < TABLE_CLUSTER_MAX_NUMBERS.Count && TABLE_CLUSTER_MAX_NUMBERS.GetRange(0, num).Sum() < clusterCount)
            {
                num++;
            }
            return num;
        }

        /// <summary>帳票定義の既存の連動テーブル名(report_{定義ID} と report_{定義ID}_s_{n})</summary>
        public IEnumerable<string> GetSingleReportTableNames(DbCommand command, string defTopId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT relname FROM pg_class WHERE relkind = 'r' AND (relname = :relname OR relname LIKE :relname_divide) ORDER BY relname";
            command.Parameters.Add(DbFactory.CreateParameter("relname", "report_" + defTopId));
            command.Parameters.Add(DbFactory.CreateParameter("relname_divide", "report_" + defTopId + @"\_s\_%"));
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["relname"].ToString()).ToList();
            }
        }

        /// <summary>保存済みのレイアウトを読む(なければ null)</summary>
        public XElement GetSetting(string fileName, DbCommand command)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT xml_data FROM mst_report_table WHERE report_file_name = :report_file_name";
            command.Parameters.Add(DbFactory.CreateParameter("report_file_name", fileName));
            object xml = command.ExecuteScalar();
            command.Parameters.Clear();
            return xml == null || xml is System.DBNull ? null : XElement.Parse(xml.ToString());
        }

        /// <summary>レイアウトを保存する(同じ名前は置き換え)。呼出し元のトランザクションで実行します。</summary>
        public void SaveFile(DbTransaction tran, DbCommand command, string fileName, XElement xml, string termId, string userId, System.DateTime now)
        {
            command.Transaction = tran;
            command.Parameters.Clear();
            command.CommandText = "DELETE FROM mst_report_table WHERE report_file_name = :report_file_name";
            command.Parameters.Add(DbFactory.CreateParameter("report_file_name", fileName));
            command.ExecuteNonQuery();
            command.CommandText = "INSERT INTO mst_report_table (report_file_name, xml_data) VALUES (:report_file_name, :xml_data)";
            command.Parameters.Add(DbFactory.CreateParameter("xml_data", xml.ToString()));
            command.ExecuteNonQuery();
            command.Parameters.Clear();
        }
    }
}

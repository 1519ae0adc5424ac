using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable
{
    /// <summary>
    /// 定義1件分の連動テーブル(report_{定義ID}_{キー})とビュー(view_report_{元定義ID}_{キー})を表すクラスです。
    /// </summary>
    public abstract class ReportTables
    {
        /// <summary>
        /// 定義ID
        /// </summary>
        public int DefTopId { get; private set; }

        /// <summary>
        /// 元定義ID。同じ元定義IDの定義(リビジョン)は1つのビューにまとめる
        /// </summary>
        public int DefTopOrg { get; private set; }

        /// <summary>
        /// 詳細帳票データのNo一覧(1つのNoにテーブルを1つ作成する)
        /// </summary>
        public List<int> DetailNos { get; } = new List<int>();

        /// <param name="xDef">定義XML</param>
        /// <param name="defTopOrg">元定義ID(-1は定義ID自身)</param>
        protected ReportTables(XElement xDef, int defTopOrg)
        {
            DefTopId = int.Parse(xDef.Element("top").Element("defTopId").Value);
            DefTopOrg = defTopOrg < 0 ? DefTopId : defTopOrg;
        }

        /// <summary>
        /// テーブル名・ビュー名に付けるキー(VIEW_DETAIL_PARTSの report_{1}_{2} の{2})
        /// </summary>
        public abstract string GetTableKey(int detailNo);

        public string GetTableName(int detailNo)
        {
            return string.Format("report_{0}_{1}", DefTopId, GetTableKey(detailNo));
        }

        public string GetViewName(int detailNo)
        {
            return string.Format("view_report_{0}_{1}", DefTopOrg, GetTableKey(detailNo));
        }
    }

    /// <summary>
    /// テーブル帳票の連動テーブル。定義のtable要素ごとに1テーブル
    /// </summary>
    public class ReportTablesTable : ReportTables
    {
        public ReportTablesTable(XElement xDef, int defTopOrg) : base(xDef, defTopOrg)
        {
            DetailNos.AddRange(xDef.Element("top").Element("tables").Elements("table").Select(xTable => int.Parse(xTable.Element("no").Value)));
        }

        public override string GetTableKey(int detailNo)
        {
            return "table" + detailNo;
        }
    }

    /// <summary>
    /// ピン貼り帳票の連動テーブル。DrawingImageクラスタごとに1テーブル(並び順の1からの番号)
    /// </summary>
    public class ReportTablesPin : ReportTables
    {
        public ReportTablesPin(XElement xDef, int defTopOrg) : base(xDef, defTopOrg)
        {
            DetailNos.AddRange(Enumerable.Range(1, ReportTableUtility.GetDrawingImages(xDef).Count()));
        }

        public override string GetTableKey(int detailNo)
        {
            return "pin" + detailNo;
        }
    }
}

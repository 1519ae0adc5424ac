using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票の連携テーブル(現場記録一覧・ピン貼り/テーブル帳票)処理
    /// 帳票の登録・更新で変わった行とクラスタを集め、登録後に連携インターフェースへ渡します。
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
        /// 更新されたクラスタを追加する(現場記録一覧のヘッダ・明細クラスタのみ)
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
            string kind = (string)xCluster.Element("remarksValue1");
            if (kind == IR_DETAIL && !decimal.TryParse((string)xCluster.Element("remarksValue4"), out _))
            {
                list.Add(string.Format("clusterId={0} : invalid row number '{1}'", (string)xCluster.Element("clusterId"), (string)xCluster.Element("remarksValue4")));
                return;
            }
            if (kind == IR_HEADER || kind == IR_DETAIL)
            {
                clusters.Add(new XElement(xCluster));
            }
        }

        /// <summary>新規帳票の登録後処理</summary>
        public void Insert(DbCommand command)
        {
            if (!Target) return;
            SaveInterface(command, null);
        }

        /// <summary>帳票の更新後処理</summary>
        public void Update(DbCommand command, XElement xReport)
        {
            if (!Target && !IsPinReport(xReport) && !IsTableReport(xReport)) return;
            SaveInterface(command, xReport);
        }

        /// <summary>
        /// 変更内容を連携インターフェースに渡す(ピン貼り/テーブル帳票は連携ファイル、
        /// 現場記録一覧は行・クラスタの変更を連携ファイルに出力)
        /// </summary>
        private void SaveInterface(DbCommand command, XElement xReport)
        {
            // ピン貼り帳票と即時登録でないテーブル帳票は TriggerManager と同じ規則で連携ファイルを出力する
            if (xReport != null && (IsPinReport(xReport) || (IsTableReport(xReport) && !IsRegistImmediately(command))))
            {
                ConMasUtility.SavePinInterfaceFile(repTopId, "rep");
            }
            if (Target && (clusters.Count > 0 || InsertRowNoList.Count > 0 || DeleteRowNoList.Count > 0))
            {
                var xInterface = new XElement("reportTable",
                    new XAttribute("defTopId", defTopId ?? string.Empty),
                    new XAttribute("repTopId", repTopId),
                    new XElement("insertRows", InsertRowNoList.Select(r => new XElement("row", r))),
                    new XElement("deleteRows", DeleteRowNoList.Select(r => new XElement("row", r))),
                    new XElement("clusters", clusters));
                ConMasUtility.WriteOtherFolder(@"interface\reporttable\pool", repTopId + ".xml", xInterface.ToString());
            }
            clusters.Clear();
            InsertRowNoList.Clear();
            DeleteRowNoList.Clear();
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

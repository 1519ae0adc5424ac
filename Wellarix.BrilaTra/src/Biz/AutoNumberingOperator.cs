using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 報告書の保存時に使用する自動採番演算子(ReportBiz / UpdateReportBiz)
    /// 報告書XMLの top/autoNumbering の規則で番号を発行し、保存回数を数え、採番値表示クラスターに設定します。
    /// </summary>
    public class AutoNumberingOperator
    {
        protected readonly ConnectionManager connectionManager;
        protected readonly TopXmlData topXmlData;
        protected readonly AutoNumbering autoNumbering;
        private bool issued;
        private bool saveCountIncremented;

        /// <param name="connectionManager">接続管理クラス</param>
        /// <param name="xmlData">報告書XML(conmas)</param>
        /// <param name="isNewData">新規報告書(発行の要否は発行済みの番号の有無で決まるため、判定には使わない)</param>
        public AutoNumberingOperator(ConnectionManager connectionManager, XElement xmlData, bool isNewData = false)
        {
            this.connectionManager = connectionManager;
            this.topXmlData = new TopXmlData(xmlData.Element("top"));
            this.autoNumbering = new AutoNumbering(connectionManager, this.topXmlData);
        }

        /// <summary>自動採番の規則がある</summary>
        public bool IsEnabled
        {
            get { return topXmlData.AutoNumbering != null && topXmlData.AutoNumbering.NumberingTiming != AutoNumberingXmlData.NumberingTimingOption.NA; }
        }

        /// <summary>採番値を表示するクラスターがある</summary>
        public bool FindsAutoNumberingCluster
        {
            get { return autoNumbering.ClusterExists; }
        }

        /// <summary>
        /// この保存で番号を発行するか(初回保存時の規則は常に、完了保存時の規則は完了(編集状態 4)のとき)
        /// </summary>
        public virtual bool HasToIssue
        {
            get
            {
                if (!IsEnabled) return false;
                switch (topXmlData.AutoNumbering.NumberingTiming)
                {
                    case AutoNumberingXmlData.NumberingTimingOption.FirstSave:
                        return true;
                    case AutoNumberingXmlData.NumberingTimingOption.FinalSave:
                        return topXmlData.EditStatus == "4";
                    default:
                        return false;
                }
            }
        }

        /// <summary>保存回数を使う</summary>
        public bool UseSaveCount
        {
            get { return IsEnabled && topXmlData.AutoNumbering.UseSaveCount; }
        }

        /// <summary>採番値をクラスターに設定するか</summary>
        public bool HasToSetClusterValue
        {
            get { return IsEnabled && autoNumbering.ClusterExists; }
        }

        /// <summary>番号か保存回数が変わったので報告書名を作り直す</summary>
        public bool NeedsToNameRegenerate
        {
            get { return issued || saveCountIncremented; }
        }

        /// <summary>表示クラスターの値が変わったのでサムネイルを作り直す</summary>
        public bool NeedsToUpdateThumbnail
        {
            get { return HasToSetClusterValue && (issued || saveCountIncremented); }
        }

        /// <summary>保存済みの番号と保存回数を読み込みます。</summary>
        public void Load()
        {
            autoNumbering.Load();
        }

        /// <summary>
        /// リセットを確認してから番号を発行します(定義原版・採番改訂番号は定義から読む)。
        /// </summary>
        public void Issue(DateTime now, string userId)
        {
            int defTopOrg = topXmlData.DefTopOrg ?? topXmlData.DefTopId;
            int revNo = 0;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT def_top_org, auto_numbering_rev_no FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", topXmlData.DefTopId));
                using (var dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        if (!topXmlData.DefTopOrg.HasValue && !(dt.Rows[0]["def_top_org"] is DBNull)) defTopOrg = Convert.ToInt32(dt.Rows[0]["def_top_org"]);
                        if (!(dt.Rows[0]["auto_numbering_rev_no"] is DBNull)) revNo = Convert.ToInt32(dt.Rows[0]["auto_numbering_rev_no"]);
                    }
                }
            }
            autoNumbering.Reset(defTopOrg, revNo, now, userId);
            autoNumbering.Issue(defTopOrg, revNo, now);
            issued = true;
        }

        /// <summary>保存回数を1増やします。</summary>
        public void IncrementSaveCount()
        {
            autoNumbering.IncrementSaveCount();
            saveCountIncremented = true;
        }

        /// <summary>採番値を報告書XMLの表示クラスターに設定します。</summary>
        public void SetAutoNumberingClusterXml()
        {
            autoNumbering.SetClusterXml();
        }

        /// <summary>採番値を報告書XMLの表示クラスターに設定します。</summary>
        public void SetValueToCluster()
        {
            autoNumbering.SetClusterXml();
        }

        public string GetAutoNumberingValue() { return autoNumbering.Value; }
        public string GetAutoNumberingMessage() { return autoNumbering.Message; }
        public int GetAutoNumberingSaveCount() { return autoNumbering.SaveCount; }
        public string GetAutoNumberingDisplaySaveCount() { return autoNumbering.DisplaySaveCount; }
        public string GetAutoNumberingValueWithEmbeddedSaveCount() { return autoNumbering.ValueWithEmbeddedSaveCount; }

        /// <summary>採番値表示クラスター</summary>
        public IEnumerable<ClusterXmlData> GetClusterXmlDataCollection()
        {
            return autoNumbering.ClusterXmlDataCollection;
        }

        /// <summary>連携テーブルに渡す採番値表示クラスター要素</summary>
        public IEnumerable<XElement> GetUpdateCluster4ReportTable()
        {
            return autoNumbering.ClusterXmlDataCollection.Select(c => c.Element).ToList();
        }

        /// <summary>
        /// 保存済み帳票の採番値表示クラスター(rep_cluster)に保存回数付きの番号を書き込みます。
        /// </summary>
        public void UpdateDisplayCluster(string termId, string userId, DateTime now)
        {
            if (!autoNumbering.ClusterExists || string.IsNullOrEmpty(autoNumbering.Value)) return;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "UPDATE rep_cluster SET input_value = :value, display_value = :value, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                foreach (var sheet in autoNumbering.SheetXmlDataCollection)
                {
                    foreach (var cluster in AutoNumbering.GetClusterXmlData(sheet))
                    {
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("value", autoNumbering.ValueWithEmbeddedSaveCount));
                        command.Parameters.Add(DbFactory.CreateParameter("term", termId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                        command.Parameters.Add(DbFactory.CreateParameter("now", now));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", sheet.RepSheetId));
                        command.Parameters.Add(DbFactory.CreateParameter("cluster_id", cluster.ClusterId));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}

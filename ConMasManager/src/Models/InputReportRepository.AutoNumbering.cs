using System;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace ConMasManager.Models {
	public partial class InputReportRepository {

        /// <summary>
        /// 自動採番演算子 基本クラス(版管理で新しい版を作成する時に使用)
        /// </summary>
        private partial class AutoNumberingOperator {

            /// <summary>接続管理クラス</summary>
            protected readonly ConnectionManager connectionManager;
            /// <summary>報告書XMLのtop情報</summary>
            protected readonly TopXmlData topXmlData;
            /// <summary>自動採番</summary>
            protected readonly AutoNumbering autoNumbering;
            private bool issued;
            private bool saveCountIncremented;

            /// <summary>
            /// 自動採番演算子を生成します。
            /// </summary>
            /// <param name="connectionManager">接続管理クラス</param>
            /// <param name="xmlData">報告書XML</param>
            public AutoNumberingOperator(ConnectionManager connectionManager, XElement xmlData) {
                this.connectionManager = connectionManager;
                this.topXmlData = new TopXmlData(xmlData.Element("top"));
                this.autoNumbering = new AutoNumbering(connectionManager, this.topXmlData);
            }

            /// <summary>自動採番の設定がある</summary>
            public bool IsEnabled {
                get { return topXmlData.AutoNumbering != null && topXmlData.AutoNumbering.NumberingTiming != AutoNumberingXmlData.NumberingTimingOption.NA; }
            }

            /// <summary>新しい版で番号を発行するか(完了からの再編集時に採番し直す設定)</summary>
            public virtual bool HasToIssue {
                get { return IsEnabled && topXmlData.AutoNumbering.NumberingForReeditFromComplete == AutoNumberingXmlData.NumberingForReeditFromCompleteOption.Renumber; }
            }

            /// <summary>新しい版が完了時の番号を引き継ぐか</summary>
            public bool IsInheritingAutonumber {
                get { return IsEnabled && topXmlData.AutoNumbering.NumberingForReeditFromComplete == AutoNumberingXmlData.NumberingForReeditFromCompleteOption.InheritFromCompletedRep; }
            }

            /// <summary>保存回数を使う</summary>
            public bool UseSaveCount {
                get { return IsEnabled && topXmlData.AutoNumbering.UseSaveCount; }
            }

            /// <summary>採番値をクラスターに設定するか</summary>
            public bool HasToSetClusterValue {
                get { return IsEnabled && autoNumbering.ClusterExists; }
            }

            /// <summary>番号か保存回数が変わったので報告書名を作り直す</summary>
            public bool NeedsToNameRegenerate {
                get { return issued || saveCountIncremented; }
            }

            /// <summary>表示クラスターの値が変わったのでサムネイルを作り直す</summary>
            public bool NeedsToUpdateThumbnail {
                get { return HasToSetClusterValue && (issued || saveCountIncremented); }
            }

            /// <summary>
            /// リセットを確認してから番号を発行します(定義原版・採番改訂番号は定義から読む)。
            /// </summary>
            public void Issue(DateTime now, string userId) {
                int defTopOrg = topXmlData.DefTopOrg ?? topXmlData.DefTopId;
                int revNo = 0;
                using (DbCommand command = DbFactory.CreateCommand()) {
                    command.Connection = connectionManager.GetConnection();
                    command.CommandText = "SELECT def_top_org, auto_numbering_rev_no FROM def_top WHERE def_top_id = :def_top_id";
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", topXmlData.DefTopId));
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0]) {
                        if (dt.Rows.Count > 0) {
                            if (!topXmlData.DefTopOrg.HasValue && !(dt.Rows[0]["def_top_org"] is DBNull)) defTopOrg = Convert.ToInt32(dt.Rows[0]["def_top_org"]);
                            if (!(dt.Rows[0]["auto_numbering_rev_no"] is DBNull)) revNo = Convert.ToInt32(dt.Rows[0]["auto_numbering_rev_no"]);
                        }
                    }
                }
                autoNumbering.Reset(defTopOrg, revNo, now, userId);
                autoNumbering.Issue(defTopOrg, revNo, now);
                issued = true;
            }
        }
	}
}

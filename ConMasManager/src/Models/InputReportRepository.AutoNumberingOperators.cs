/*
 * Wraps an automatic-numbering object behind an operator class nested in InputReportRepository.
 * The base operator forwards Load, setting and clearing cluster values, and incrementing the save
 * count to that object. It also exposes the object's generated value, message and counts, and
 * filters its candidate sheets and clusters by sheet number. The edit variant reports whether
 * numbering is issued on save and copies generated values into a report XML string. It also writes
 * the numbering columns of the report top row and the target cluster rows. The getters return
 * whatever the wrapped object currently holds, so Load and any set or increment must run before
 * reading values that depend on them.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard;
using Wellarix.Standard.Util;
using Wellarix.Standard.Db;


namespace ConMasManager.Models {
	/// <summary>
	/// 
	/// InputReportRepository
	/// 
	/// </summary>
	public partial class InputReportRepository {


        #region メソッド( 自動採番 )


        /// <summary>
        /// 自動採番演算子 基本クラス
        /// </summary>
        private partial class AutoNumberingOperator {

            /// <summary>
            /// 自動採番を読み込みます。
            /// </summary>
            public void Load() {
                // Delegates entirely to the wrapped object. The getters below read nothing
                // meaningful until this has run.
                autoNumbering.Load();
            }

            /// <summary>
            /// クラスターにセットします。
            /// </summary>
            public void SetValueToCluster() {
                // Stores the generated values in the wrapped object's cluster data. The XML string
                // and the database are left unchanged; the edit variant's overload and
                // UpdateDisplayCluster do that.
                autoNumbering.SetClusterXml();
            }

            /// <summary>
            /// クラスターセットしようとした値を削除
            /// </summary>
            public void ClearValueToCluster() {
                // Undoes the cluster assignment in the wrapped object. It leaves the
                // saveCountIncremented flag unchanged.
                autoNumbering.ClearClusterXml();
            }

            /// <summary>
            /// 採番回数を1増やします。
            /// </summary>
            public void IncrementSaveCount() {
                // The flag is set only after the increment returns. If the increment throws,
                // saveCountIncremented stays false.
                autoNumbering.IncrementSaveCount();
                saveCountIncremented = true;
            }

            /// <summary>
            /// 生成した自動採番の値を取得します。
            /// </summary>
            /// <returns>自動採番</returns>
            public string GetAutoNumberingValue() {
                // Returns the value without the embedded save count. UpdateTop stores this form,
                // while UpdateDisplayCluster writes the embedded form.
                return autoNumbering.Value;
            }

            /// <summary>
            /// 自動採番メッセージを取得します。
            /// </summary>
            /// <returns>自動採番メッセージ</returns>
            public string GetAutoNumberingMessage() {
                return autoNumbering.Message;
            }

            /// <summary>
            /// 自動採番回数を取得します。
            /// </summary>
            /// <returns>自動採番回数</returns>
            public int GetAutoNumberingSaveCount() {
                return autoNumbering.SaveCount;
            }

            /// <summary>
            /// 報告書表示欄用自動採番回数文字列を取得します。
            /// </summary>
            /// <returns>報告書表示欄用自動採番回数文字列</returns>
            public string GetAutoNumberingDisplaySaveCount() {
                return autoNumbering.DisplaySaveCount;
            }

        /// <summary>
        /// あらかじめ生成しておいた自動採番回数付きの自動採番の値を取得します。
        /// </summary>
        /// <returns>自動採番回数付きの自動採番</returns>
        public string GetAutoNumberingValueWithEmbeddedSaveCount()
      {
            // Returns the form that carries the save count. UpdateDisplayCluster writes exactly
            // this into both InputValue and DisplayValue of each target cluster.
            return autoNumbering.ValueWithEmbeddedSaveCount;
        }

            /// <summary>
            /// セット候補の中に指定のシートがあることを確認します。
            /// </summary>
            /// <param name="xSheet">シート要素</param>
            /// <returns>true: シートあり; false: シートなし</returns>
            public bool DisplaySheetIs(XElement xSheet) {
                // The sheet element is wrapped only to read its SheetNo. The match uses the sheet
                // number alone, so any candidate with the same number counts.
                var sheetXmlData = new SheetXmlData(xSheet);
                return (
                    autoNumbering
                    .SheetXmlDataCollection
                    .Any(s => s.SheetNo == sheetXmlData.SheetNo)
                );
            }

            /// <summary>
            /// セット候補の中から指定のシートに該当するクラスターを取得します。
            /// </summary>
            /// <param name="xSheet">シート要素</param>
            /// <returns>指定のシートに該当するクラスター</returns>
            public IEnumerable<ClusterXmlData> GetDisplayCluster(XElement xSheet) {
                // Where is deferred in LINQ, so the filter runs when the caller enumerates the
                // result. It reflects the cluster collection as it is at that moment.
                var sheetXmlData = new SheetXmlData(xSheet);
                return (
                    autoNumbering
                    .ClusterXmlDataCollection
                    .Where(c => c.SheetNo == sheetXmlData.SheetNo)
                );
            }

        }

        /// <summary>
        /// 報告書の追加又は編集時に使用する自動採番演算子
        /// </summary>
        private class AutoNumberingOperator4Edit : AutoNumberingOperator {

            /// <summary>
            /// 自動採番演算子を生成します。
            /// </summary>
            /// <param name="connectionManager">接続管理クラス</param>
            /// <param name="xmlData">報告書定義XML</param>
            public AutoNumberingOperator4Edit(ConnectionManager connectionManager, XElement xmlData)
                : base(connectionManager, xmlData) {
            }

            /// <summary>
            /// 自動採番タイミングが登録時かどうか判定します
            /// </summary>
            public override bool HasToIssue {
                // True only when the definition's numbering timing is OnSave. Any other timing
                // returns false.
                get {
                    //報告書定義XMLの自動採番の採番タイミングと保存時のタイミングが一致しているかをチェック
                    return this.topXmlData.AutoNumbering.NumberingTiming == AutoNumberingXmlData.NumberingTimingOption.OnSave;
                }
            }

            /// <summary>
            /// クラスターに値をセットし、報告書XML文字列に反映します。
            /// </summary>
            public void SetValueToCluster(ref string xmlString) {
                // Runs the base SetValueToCluster first so that the cluster collection holds the
                // generated values before they are copied into the XML.
                SetValueToCluster();

                // XElement.Parse throws on malformed XML, so a bad xmlString fails here and leaves
                // the ref argument unchanged.
                XElement xReport = XElement.Parse(xmlString);
                foreach (var autoNumberingCluster in autoNumbering.ClusterXmlDataCollection) {
                    // Walks top/sheets/sheet/clusters/cluster and compares element text with the
                    // integers' ToString. For example, SheetNo 2 and ClusterId 15 match the text
                    // "2" and "15" exactly, but "02" would not match. A missing top, sheetNo or
                    // clusterId element throws a NullReferenceException.
                    var clusterElement = (
                        xReport.Element("top")
                        .Element("sheets")
                        .Elements("sheet")
                        .Elements("clusters")
                        .Elements("cluster")
                        .Where(c =>
                            c.Element("sheetNo").Value == autoNumberingCluster.SheetNo.ToString()
                            && c.Element("clusterId").Value == autoNumberingCluster.ClusterId.ToString()
                        )
                        .FirstOrDefault()
                    );

                    // A numbering cluster with no matching element is skipped silently. Only the
                    // first match is updated when there are several.
                    if (clusterElement != null) {
                        // Overwrites both value and displayValue. Each matched cluster element
                        // must contain both child elements, or this throws.
                        clusterElement.Element("value").Value = autoNumberingCluster.Value;
                        clusterElement.Element("displayValue").Value = autoNumberingCluster.DisplayValue;
                    }
                }
                    
                // The ref string is replaced with the re-serialized document. Formatting and
                // whitespace may differ from the input even where no cluster changed.
                xmlString = xReport.ToString();
            }

            /// <summary>
            /// トップ情報のうち、自動採番関連の項目を更新します。
            /// </summary>
            /// <param name="repTopId">報告書ID</param>
            /// <param name="userId">ユーザーID</param>
            /// <param name="updateDate">更新時刻</param>
            /// <remarks>この処理の後は必ずロールバックを行って下さい。</remarks>
            public void UpdateTop(int repTopId, string userId, DateTime updateDate) {

                // A save count of 0 is stored as null rather than 0. For example, SaveCount 0
                // gives null, while SaveCount 3 gives 3.
                var repTop =
                    new RepTop {
                        RepTopId = repTopId,
                        AutoNumberingValue = autoNumbering.Value,
                        AutoNumberingMessage = autoNumbering.Message,
                        AutoNumberingSaveCount = autoNumbering.SaveCount == 0 ? default(int?) : autoNumbering.SaveCount,
                        AutoNumberingDisplaySaveCount = autoNumbering.DisplaySaveCount,

                        SysUpdateTerm = Environment.MachineName,
                        SysUpdateUser = userId,
                        SysUpdateTime = updateDate
                    };

                // 報告作成用ユーザー
                repTop.SysUpdateUserName = SystemUtil.GetUserName(connectionManager, userId);

                // Names the four numbering columns that are passed to Update together with repTop.
                string[] fields = new[]{
                    RepTopManager.FieldName.AutoNumberingValue
                    , RepTopManager.FieldName.AutoNumberingMessage
                    , RepTopManager.FieldName.AutoNumberingSaveCount
                    , RepTopManager.FieldName.AutoNumberingDisplaySaveCount
                };

                // DB書込み
                RepTopManager.Update(connectionManager, repTop, fields);
            }

            /// <summary>
            /// 現在表記の自動採番情報
            /// </summary>
            public void UpdateDisplayCluster(string userId, DateTime updateDate) {

                // Nothing is written when there is no target cluster or when the generated value
                // is null or empty. Because the check uses Value, a non-empty embedded-count
                // string alone does not trigger a write.
                if (!autoNumbering.ClusterExists) {
                    return;
                }

                if (string.IsNullOrEmpty(autoNumbering.Value)) {
                    return;
                }

                // Issues one update per target cluster. For example, two sheets with three and one
                // target clusters give four RepClusterManager.Update calls.
                foreach (var sheetXmlData in autoNumbering.SheetXmlDataCollection) {
                    foreach (var clusterXmlData in Wellarix.BrilaTra.Common.AutoNumbering.GetClusterXmlData(sheetXmlData)) {

                        // Rows are keyed by the sheet's RepSheetId and the cluster's ClusterId.
                        // The sheet number is not part of the key.
                        var repCluster = new RepCluster {
                            RepSheetId = sheetXmlData.RepSheetId,
                            ClusterId = clusterXmlData.ClusterId,
                            InputValue = autoNumbering.ValueWithEmbeddedSaveCount,
                            DisplayValue = autoNumbering.ValueWithEmbeddedSaveCount,

                            SysUpdateTerm = Environment.MachineName,
                            SysUpdateUser = userId,
                            SysUpdateTime = updateDate
                        };

                        // Only the input and display value columns are named for the update.
                        string[] fields = new[] {
                            RepClusterManager.FieldName.InputValue
                            , RepClusterManager.FieldName.DisplayValue
                        };

                        RepClusterManager.Update(connectionManager, repCluster, fields);
                    }
                }
            }
        }
        #endregion


    }
}

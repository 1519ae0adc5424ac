/*
 * Extends the input field model with the OCR cluster settings of one field and with cluster tables
 * keyed by number. ScanConditions derives reading-condition rows from the cluster's areas. The
 * check method validates the table numbers in the cluster's mapping settings against the shared
 * MainContext and returns the first error text, or an empty string.
 */
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.Service;
using ConMasDesigner.Domain.ValueDefinitions;
using System.Collections.Generic;
using System.Linq;

namespace ConMasDesigner.Domain.Entities
{
    public class EdgeOCRInputParameterModel : InputParameterModel
    {
        public EdgeOCRCluster EdgeOCRClusterSetting { get; set; }

        /// <summary>
        ///     セルタイプの設定に必要なクラスター名のリスト
        /// </summary>
        public Dictionary<int, ClusterTable> ClusterTables { get; set; }

        /// <summary>
        ///     読み取り条件の設定行リスト
        ///     ReadingConditionのDivideInfoはデフォルト値で作成される
        /// </summary>
        public List<ReadingCondition> ScanConditions
        {
            get
            {
                // The list is rebuilt on every read, so adding or removing items in the returned
                // list does not change Areas. A null cluster setting is passed on as null areas.
                return EdgeOCRMethods.ToReadingConditionRows(EdgeOCRClusterSetting?.Areas)
                    .OfType<ReadingCondition>().ToList();
            }
        }

        /// <summary>
        ///     出力テーブル番号、マッチングテーブル番号の指定先が適切かチェック。
        /// </summary>
        /// <returns>エラーがあった場合はエラーメッセージ。問題なければは空文字列</returns>
        public string CheckClustersInTableUsedOtherFeatures(int[] outputTableNums = null,
            int? matchingTableNum = null, int[] unmatchedDataTableNums = null,
            int[] dateTimeValidationErrorsTableNums = null)
        {
            // EdgeOCRClusterSetting must be set. The groups are checked in the order output,
            // matching, unmatched data, date-time errors, and the first failure wins. Its text is
            // a format string whose placeholder gets the table label. An argument overrides the
            // stored value only when it is non-null, so an explicit empty array is checked as
            // empty instead of falling back.
            var set = EdgeOCRClusterSetting.MappingSettings;
            outputTableNums = outputTableNums ?? set.OutputTableNo ?? new int[] { };
            string checkResult = EdgeOCRMethods.CheckEdgeOCRTableNumbers(outputTableNums, MainContext);
            if (!string.IsNullOrEmpty(checkResult))
            {
                return string.Format(checkResult, CommonResource.OutputTable);
            }

            int? matchingNum = matchingTableNum ?? set.MatchingTableNo;
            // The matching table is optional: with neither an argument nor a stored number, no
            // check runs.
            if (matchingNum != null)
            {
                checkResult = EdgeOCRMethods.CheckEdgeOCRMatchingTableNumber(matchingNum.Value, MainContext);
                if (!string.IsNullOrEmpty(checkResult))
                {
                    return string.Format(checkResult, CommonResource.MatchingTable);
                }
            }

            unmatchedDataTableNums = unmatchedDataTableNums ?? set.UnmatchedDataTableNo ?? new int[] { };
            checkResult = EdgeOCRMethods.CheckEdgeOCRTableNumbers(unmatchedDataTableNums, MainContext);
            if (!string.IsNullOrEmpty(checkResult))
            {
                return string.Format(checkResult, CommonResource.UnmatchedDataTable);
            }

            dateTimeValidationErrorsTableNums =
                dateTimeValidationErrorsTableNums ?? set.DateTimeValidationErrorsTableNo ?? new int[] { };
            checkResult = EdgeOCRMethods.CheckEdgeOCRTableNumbers(dateTimeValidationErrorsTableNums, MainContext);
            if (!string.IsNullOrEmpty(checkResult))
            {
                return string.Format(checkResult, CommonResource.DateTimeValidationErrorsTable);
            }

            return string.Empty;
        }

        /// <summary>
        ///     テーブル設定のデータを取得するためのサービス
        /// </summary>
        public MasterInfoService MasterInfoService { get; set; }
    }
}

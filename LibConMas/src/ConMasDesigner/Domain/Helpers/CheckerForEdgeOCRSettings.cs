/*
 * Checks one EdgeOCR cluster's reading areas and output mappings against the designer's sheets,
 * clusters, tables and master data, and stops at the first failure. Check and
 * Check_MappingSettings each build a list that pairs a check method with a message, and _check
 * runs that list in order. Each check method writes its verdict to the shared Result property
 * instead of returning it. _check reads Result right after each call, so a check must assign
 * Result on every path. Sheets and clusters are read through a context delegate, while the
 * resolved cluster, the cluster dictionary and the table map are cached on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas.ImageDb;

namespace ConMasDesigner.Domain.Helpers
{
    /// <summary>
    /// Holds one EdgeOCR cluster, a context provider and master data. The cached lookups are built
    /// once per instance, so a new instance is needed to see sheet or table changes made after they
    /// were first built.
    /// </summary>
    public class CheckerForEdgeOCRSettings
    {
        /// <summary>
        /// Cache for EdgeOCRClusterAsCluster; it is filled on first read and never cleared.
        /// </summary>
        private BlankCluster _edgeOCRClusterAsCluster;
        /// <summary>
        /// Invoked on every read of _context, so _sheets, _clusters and _tableDataList always
        /// reflect the current context.
        /// </summary>
        internal Func<MainContextReference> _getContext;
        /// <summary>
        /// Cache for ClusterDictionary, keyed by sheet number and then by cluster index.
        /// </summary>
        private Dictionary<int, Dictionary<int, BlankCluster>> _clusterDictionary;
        /// <summary>
        /// Cache for ClusterTables, keyed by table number.
        /// </summary>
        private Dictionary<int, ClusterTable> _clusterTables;

        public CheckerForEdgeOCRSettings(EdgeOCRCluster edgeOcrCluster, Func<MainContextReference> getContext,
            MasterInfoData masterInfoData = null)
        {
            EdgeOCRCluster = edgeOcrCluster;
            _getContext = getContext;
            _masterInfoData = masterInfoData;
        }



        public EdgeOCRCluster EdgeOCRCluster { get; set; }


        /// <summary>
        /// The design cluster that matches the EdgeOCR cluster, searched for among all clusters of
        /// all sheets. Its location is placed in the failure messages.
        /// </summary>
        public BlankCluster EdgeOCRClusterAsCluster
        {
            get
            {
                return _edgeOCRClusterAsCluster ?? (_edgeOCRClusterAsCluster =
                    EdgeOCRMethods.GetClusterThatIsEdgeOCRCluster(_clusters, EdgeOCRCluster));
            }
        }

        MainContextReference _context => _getContext.Invoke();
        MasterInfoData _masterInfoData { get; set; }


        public ResultOfChecking Result { get; private set; }
        /// <summary>
        /// All reading areas, including AreaNo 31. Checks that must see every area use it, such as
        /// the output destination and date rule checks.
        /// </summary>
        Area[] Areas => EdgeOCRCluster.Areas;

        /// <summary>
        /// Areas other than AreaNo 31, used by the condition-count checks. The filter runs again on
        /// every access.
        /// </summary>
        IEnumerable<Area> AreasWithoutEvidenceImage => EdgeOCRCluster.Areas.Where(a => a.AreaNo != 31);

        /// <summary>
        /// The scan-setting checks run before the mapping checks, so a mapping problem is reported
        /// only once the scan settings pass. Messages are formatted while the lists are built,
        /// before any check runs, so EdgeOCRClusterAsCluster is resolved up front.
        /// </summary>
        public ResultOfChecking Check()
        {
            var checkerActionAndMessageList = new List<CheckerActionAndMessage>();
            checkerActionAndMessageList.AddRange(_getItmesToCheckForScanSetting(this));
            checkerActionAndMessageList.AddRange(_getItmesToCheckForMappings(this));
            return _check(checkerActionAndMessageList);
        }


        /// <summary>
        /// Runs each action in list order. Each action sets Result, which is read immediately, so
        /// the first failing item's message becomes the returned message and later items never run.
        /// An empty list returns OK.
        /// </summary>
        ResultOfChecking _check(List<CheckerActionAndMessage> listOfChecker)
        {
            foreach (var item in listOfChecker)
            {
                item.CheckerAction();
                if (!Result.IsOK)
                {
                    Result.Message = item.Message;
                    return Result;
                }
            }

            return ResultOfChecking.OK;
        }

        /// <summary>
        /// The outcome of a check. OK and NG are shared static instances that the checks assign to
        /// Result.
        /// </summary>
        public class ResultOfChecking
        {
            public static ResultOfChecking OK = new ResultOfChecking()
            {
                IsOK = true
            };

            public static ResultOfChecking NG = new ResultOfChecking()
            {
                IsOK = false
            };

            public bool IsOK { get; set; }
            public Dictionary<string, object> Information { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Pairs a check that sets Result with the message to report when that check leaves Result
        /// not OK.
        /// </summary>
        public class CheckerActionAndMessage
        {
            public Action CheckerAction { get; set; }
            public string Message { get; set; }
        }


        #region ForEdgeOCRScanSettings

        /// <summary>
        /// Scan-setting checks in run order: at least one condition, the single-scan count, the
        /// upper limit, the master table, then the date rules.
        /// </summary>
        static List<CheckerActionAndMessage> _getItmesToCheckForScanSetting(CheckerForEdgeOCRSettings checker)
        {
            return new List<CheckerActionAndMessage>()
            {
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkSettingHasCondition,
                    Message = _formatMessage(CommonResource.EdgeOCRScanSettingOneOrMoreReadingCondition,
                        checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOnlyOneAreaInSingleScanMode,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRScanSettingOnlyOneReadingConditionInSingleScanMode,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMaxOfNumberOfAreasInModeFixedAreaMode,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRScanSettingUpTo30ReadingConditionInFixedAreaMode,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkDictionaryCustomMasterStatus,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRScanSettingAvailableCustomMaster,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkDateDeterminations,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRScanSettingAvailableDateDetermination,
                            checker.EdgeOCRClusterAsCluster)
                },
            };
        }

        /// <summary>
        /// Builds two lines: the resource text with "EdgeOCR" in its first placeholder, then the
        /// cluster location. Sheet numbers are shown one-based, so a cluster with SheetNo 0 and
        /// Index 5 gives 1 and 5 to the second line.
        /// </summary>
        static string _formatMessage(string originalMessage, BlankCluster cluster)
        {
            var edgeOCRClusterForm = string.Format(originalMessage, "EdgeOCR");
            var edgeOCRCluster = string.Format(ConMasDesigner.Domain.ValueDefinitions.CommonResource.EdgeOCRClusterWithIssue,
                cluster.SheetNo + 1, cluster.Index, cluster.Name);
            return edgeOCRClusterForm + Environment.NewLine + edgeOCRCluster;
        }

        /// <summary>
        /// NG when there are no areas at all or every area is AreaNo 31.
        /// </summary>
        void _checkSettingHasCondition()
        {
            Result = AreasWithoutEvidenceImage.Any()
                ? ResultOfChecking.OK
                : ResultOfChecking.NG;
        }

        /// <summary>
        /// In single-scan mode, exactly one area other than AreaNo 31 is required. With two such
        /// areas the count is 2 and the result is NG. Other modes always pass here.
        /// </summary>
        void _checkOnlyOneAreaInSingleScanMode()
        {
            Result = EdgeOCRCluster.ReadingMode == ReadingMode.SingleScan &&
                     Areas.Count(a => a.AreaNo != 31) != 1
                ? ResultOfChecking.NG
                : ResultOfChecking.OK;
        }

        /// <summary>
        /// Applies in every reading mode: 30 qualifying areas pass and 31 fail.
        /// </summary>
        void _checkMaxOfNumberOfAreasInModeFixedAreaMode()
        {
            Result = AreasWithoutEvidenceImage.Count() <= 30
                ? ResultOfChecking.OK
                : ResultOfChecking.NG;
        }

        /// <summary>
        /// A cluster without a master table id passes. With an id, that id must name a master that
        /// exists and is available.
        /// </summary>
        void _checkDictionaryCustomMasterStatus()
        {
            var masterId = EdgeOCRCluster.MasterTableId;
            if (masterId != null && !IsAvailableMaster(masterId.Value))
            {
                Result = ResultOfChecking.NG;
                return;
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// An id that is not in _masterInfoData.Masters counts as unavailable.
        /// </summary>
        bool IsAvailableMaster(int masterId)
        {
            var master = _masterInfoData.Masters.FirstOrDefault(m =>m.MasterId == masterId);
            return master != null && MasterInfoRow.IsAvailable(master);
        }

        /// <summary>
        /// Gathers date rules from the areas and from the divided target data of areas that have
        /// it. It then looks for the first rule that fails its mode's test, and any such rule makes
        /// the result NG.
        /// </summary>
        void _checkDateDeterminations()
        {
            //Check all DateDeterminations for each Areas and TargetDatas
            var dateDeterminationForAreas = Areas.Where(a => HasDateDetermination(a)).Select(a => a.DateDetermination);
            var targetDatas = Areas.Where(a => HasTargetData(a)).SelectMany(a => a.DivideValue.TargetData);
            var dateDeterminationForTargetDatas = targetDatas.Where(t => HasDateDetermination(t)).Select(t => t.DateDetermination);
            // The test is chosen per rule: SpeciFyingTimeRange rules check their range clusters,
            // and every other mode checks Earliest and Latest.
            var dateDeterminations =
                dateDeterminationForAreas.Concat(dateDeterminationForTargetDatas).FirstOrDefault(dd =>
                    dd.JudgmentMode == TimeJudgmentMode.SpeciFyingTimeRange
                        ? !IsDateDeterminationValidInSpecifyingTimeRangeMode(dd)
                        : !IsDateDeterminationValidInBasedOnTimeOfReading(dd));
            Result = dateDeterminations == null
                ? ResultOfChecking.OK
                : ResultOfChecking.NG;
        }

        /// <summary>
        /// Both range ends must pass; an empty end passes on its own.
        /// </summary>
        bool IsDateDeterminationValidInSpecifyingTimeRangeMode(DateDetermination dd)
        {
            if (dd == null)
            {
                return true;
            }
            return IsDateDeterminationValidInSpecifyingTimeRangeMode(dd.RangeEarliestCluster)
                   && IsDateDeterminationValidInSpecifyingTimeRangeMode(dd.RangeLatestCluster);
        }

        /// <summary>
        /// A non-empty address must resolve to a cluster in this report whose type outputs a date
        /// and time. An address that does not resolve fails.
        /// </summary>
        bool IsDateDeterminationValidInSpecifyingTimeRangeMode(string s1c1)
        {
            if (string.IsNullOrEmpty(s1c1))
            {
                return true;
            }
            var cluster = getclusterInThisReport(s1c1);
            if (cluster == null)
            {
                return false;
            }
            return EdgeOCRMethods.IsEdgeOCRClusterOutputDateTime(cluster.ClusterType);
        }

        bool IsDateDeterminationValidInBasedOnTimeOfReading(DateDetermination dd)
        {
            if (dd == null)
            {
                return true;
            }
            return IsDateDeterminationValidInBasedOnTimeOfReading(dd.Earliest)
                   && IsDateDeterminationValidInBasedOnTimeOfReading(dd.Latest);
        }

        /// <summary>
        /// A value is either a whole number of seconds or a cluster address. "120" passes and "-5"
        /// fails without any cluster lookup. Text that does not parse as an int is resolved as an
        /// address, and an address that does not resolve fails.
        /// </summary>
        bool IsDateDeterminationValidInBasedOnTimeOfReading(string s1c1)
        {
            if (string.IsNullOrEmpty(s1c1))
            {
                return true;
            }
            int seconds;
            if (int.TryParse(s1c1, out seconds))
            {
                return seconds >= 0;
            }
            var cluster = getclusterInThisReport(s1c1);
            if (cluster == null)
            {
                return false;
            }
            return EdgeOCRMethods.IsEdgeOCRClusterOfDateDeterminationInBasedOnTimeOfReading(cluster.ClusterType);
        }

        /// <summary>
        /// Turns an address into a sheet number and a cluster index, passing the EdgeOCR cluster's
        /// SheetNo as the second argument. Returns null when the address cannot be parsed or no
        /// cluster matches.
        /// </summary>
        BlankCluster getclusterInThisReport(string address)
        {
            var values = CommonHelperMethods.GetSheetNoClusterIndexFromS1C1(address, EdgeOCRCluster.SheetNo);
            if (values == null)
            {
                return null;
            }
            int sheetNo = values.Value.Item1;
            int clusterIndex = values.Value.Item2;
            // The parsed sheet number is compared one-based, while BlankCluster.SheetNo is
            // zero-based, hence the + 1. For example, sheet 1 matches clusters with SheetNo 0.
            return _clusters
                .FirstOrDefault(c => c.SheetNo + 1 == sheetNo && c.Index == clusterIndex);
        }

        public static bool HasDateDetermination(Area area) => area.DateDetermination != null;

        public static bool HasDateDetermination(TargetData targetData) => targetData.DateDetermination != null;

        #endregion ForEdgeOCRScanSettings


        #region ForEdgeOCRMappingSettings

        MappingSettings MappingSettings => EdgeOCRCluster.MappingSettings;

        /// <summary>
        /// Fetched through EdgeOCRMethods on every access rather than stored.
        /// </summary>
        IEnumerable<Mapping> Mappings => EdgeOCRMethods.GetMappings(EdgeOCRCluster);

        /// <summary>
        /// True only when the area has a divided value with at least one target data entry. A null
        /// at either level yields false.
        /// </summary>
        public static bool HasTargetData(Area area) => area.DivideValue?.TargetData?.Any() == true;

        /// <summary>
        /// The column checks reuse the messages for invalid and duplicated output clusters, so both
        /// destination modes report the same text for these faults.
        /// </summary>
        static List<CheckerActionAndMessage> _getItmesToCheckForMappings(CheckerForEdgeOCRSettings checker)
        {
            return new List<CheckerActionAndMessage>()
            {
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOutputDestination,
                    Message = _formatMessage(CommonResource.EdgeOCRMappingSettingOutputClusterDoesNotSpecify,
                        checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOutputClusterIsValid,
                    Message = _formatMessage(CommonResource.EdgeOCRMappingSettingOutputClusterIsInvalid,
                        checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOutputClusterDuplicated,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingOutputClusterDuplicated,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOutputColumnIsValid,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingOutputClusterIsInvalid,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkOutputColumnDuplicated,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingOutputClusterDuplicated,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMultipleTableFormatsAreMatchOrNot,
                    Message = _formatMessage(CommonResource.EdgeOCRMappingSettingMultipleTableFormatsAreMismatch,
                        checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkScanDataTableHasInvalidClusterTypeColumn,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumn,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkTableConfigurationsAreMismatch,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingTableConfigurationsAreMismatch,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkNonExistentMatchingColumn,
                    Message = _formatMessage(CommonResource.EdgeOCRMappingSettingNonExistentMatchingColumn,
                        checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMatchTableHasInvalidClusterTypeColumn,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumn,
                            checker.EdgeOCRClusterAsCluster)
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMatchingColumnNumberSpecifiedButMatchingTableIsNotSpecified,
                    Message =
                        _formatMessage(CommonResource.EdgeOCRMappingSettingMatchingColumnNumberSpecifiedButMatchingTableIsNotSpecified,
                            checker.EdgeOCRClusterAsCluster)
                },
            };
        }

        /// <summary>
        /// Every area, including AreaNo 31, needs a mapping. That mapping must carry the field the
        /// output mode uses: a cluster index in Cluster mode, or a column number plus at least one
        /// output table in Table mode.
        /// </summary>
        void _checkOutputDestination()
        {
            foreach (var area in Areas)
            {
                Mapping mapping = null;
                // For a barcode area split into target data, only a mapping for one of its divided
                // parts that names a column or a cluster counts. Other areas accept any mapping
                // with their AreaNo.
                if (EdgeOCRMethods.IsBarcode(area.ReadingCategory) && HasTargetData(area))
                {
                    var targetDataList= area.DivideValue.TargetData;
                    mapping = Mappings.FirstOrDefault(m =>
                        m.AreaNo == area.AreaNo
                        && (m.OutputColumnNo != null || m.ClusterIndex != null)
                        && targetDataList.Any(td => m.DividedNo == td.DividedNo));
                }
                else
                {
                    mapping = Mappings.FirstOrDefault(m => m.AreaNo == area.AreaNo);
                }
                if (mapping == null)
                {
                    Result=ResultOfChecking.NG;
                    return;
                }
                // Any other output mode needs only the mapping itself.
                if (MappingSettings.OutputMode == ScanDataDestination.Cluster)
                {
                    if (mapping.ClusterIndex == null)
                    {
                        Result = ResultOfChecking.NG;
                        return;
                    }
                }
                else if (MappingSettings.OutputMode == ScanDataDestination.Table)
                {
                    if (MappingSettings.OutputTableNo.Any() && mapping.OutputColumnNo != null)
                    {

                    }
                    else
                    {
                        Result = ResultOfChecking.NG;
                        return;
                    }
                }
            }

            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// These three are read again through the context on every access, unlike the cached
        /// dictionaries below.
        /// </summary>
        IEnumerable<BlankReport> _sheets => _context.Sheets;
        IEnumerable<BlankCluster> _clusters => _sheets.SelectMany(s => s.Clusters);
        IEnumerable<TableData> _tableDataList => _context.TableDataList;

        /// <summary>
        /// Built once from the sheets on first use. ToDictionary throws if two sheets share a
        /// SheetNo or two clusters on one sheet share an Index.
        /// </summary>
        Dictionary<int, Dictionary<int, BlankCluster>> ClusterDictionary =>
            _clusterDictionary ?? (_clusterDictionary = _sheets.ToDictionary(sheet => sheet.SheetNo,
                sheet => sheet.Clusters.ToDictionary(cl => cl.Index, cl => cl)));

        /// <summary>
        /// Built once from the table data and ClusterDictionary, so the cluster dictionary is
        /// filled first.
        /// </summary>
        Dictionary<int, ClusterTable> ClusterTables =>
            _clusterTables ?? (_clusterTables = EdgeOCRMethods.ConvertClusterTables(_tableDataList.ToList(), ClusterDictionary));

        /// <summary>
        /// Applies in Cluster mode only. Each whole-area mapping, and each divided mapping that
        /// names a cluster, must point at an existing cluster whose type accepts that area's
        /// reading category. A mapping that does not makes the result NG.
        /// </summary>
        void _checkOutputClusterIsValid()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Cluster &&
                Mappings.Where(m => m.DividedNo == null || m.ClusterIndex!=null)
                    .Any(m => !_clusters.Any(c => c.SheetNo + 1 == m.SheetNo && c.Index == m.ClusterIndex
                          && IsValidCombinationOfCategoryTypes(m, c.ClusterType, Areas))))
            {
                Result = ResultOfChecking.NG;
                return;
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Looks up the mapping's area by AreaNo and returns false when none exists. Non-barcode
        /// areas are matched by reading category and cluster type in the pattern table. Barcode
        /// areas use the date-time format of the target data with the mapping's DividedNo, or else
        /// the area's own format, split into a date part and a time part. Only whether each part is
        /// non-empty is compared, so a format with a date part and no time part needs a pattern
        /// with HasDateFormat true and HasTimeFormat false.
        /// </summary>
        public static bool IsValidCombinationOfCategoryTypes(Mapping mapping, ClusterType clusterType, Area[] areas)
        {
            Area area = areas.FirstOrDefault(a => a.AreaNo == mapping.AreaNo);
            if (area == null)
            {
                return false;
            }
            var category = area.ReadingCategory;
            if (!EdgeOCRMethods.IsBarcode(category))
            {
                return ValidTableOfCategoryOutputClusterType.Patterns.Any(p =>
                    p.ReadingCategory == category && p.ClusterType == clusterType);
            }
            else
            {
                TargetData targetData = null;
                if(HasTargetData(area))
                {
                    targetData = area.DivideValue.TargetData?
                        .FirstOrDefault(td => td.DividedNo == mapping.DividedNo);
                }
                var result = CommonHelperMethods.SplitDateTime(targetData == null? area.DateTimeFormat : targetData.DateTimeFormat);
                bool hasDateFormat = !string.IsNullOrEmpty(result.Item1);
                bool hasTimeFormat = !string.IsNullOrEmpty(result.Item2);
                return ValidTableOfCategoryOutputClusterType.BarcodeCategoryPatterns.Any(p =>
                    p.HasDateFormat == hasDateFormat
                    && p.HasTimeFormat == hasTimeFormat
                    && p.ClusterType == clusterType);
            }
        }

        /// <summary>
        /// Compares two EdgeOCR clusters by their sheet number and cluster index, passed as pairs
        /// to CommonHelperMethods.Compare.
        /// </summary>
        public static int CompareIndex(EdgeOCRCluster ecl1, EdgeOCRCluster ecl2)
        {
            var arr1 = new[] { ecl1.SheetNo, ecl1.ClusterIndex };
            var arr2 = new[] { ecl2.SheetNo, ecl2.ClusterIndex };
            return CommonHelperMethods.Compare(arr1, arr2);
        }

        /// <summary>
        /// Considers every EdgeOCR cluster in the context that outputs to clusters, not only this
        /// one.
        /// </summary>
        void _checkOutputClusterDuplicated()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Cluster)
            {
                var edgeOCRClusters = _context.EdgeOCRClusters
                    .Where(cl => cl.MappingSettings != null && cl.MappingSettings.OutputMode == ScanDataDestination.Cluster);
                // When several such clusters exist, only the first one in the context's order runs
                // the duplicate test. The others pass here, so a shared target is reported once.
                if (edgeOCRClusters.Count() > 1)
                {
                    var clusterMinIndex = edgeOCRClusters.First();
                    if (clusterMinIndex.SheetNo != EdgeOCRCluster.SheetNo ||
                        clusterMinIndex.ClusterIndex != EdgeOCRCluster.ClusterIndex
                    )
                    {
                        Result = ResultOfChecking.OK;
                        return;
                    }
                }
                // Resolves every mapping of those clusters to its design cluster and drops
                // mappings that do not resolve. The same cluster reached twice, from one EdgeOCR
                // cluster or from several, gives NG.
                var clusterList = edgeOCRClusters
                    .SelectMany(cl => EdgeOCRMethods.GetMappings(cl))
                    .Select(m => _clusters.FirstOrDefault(c => c.SheetNo + 1 == m.SheetNo && c.Index == m.ClusterIndex))
                    .Where(c => c != null)
                    .Select(c => c);
                if (clusterList.GroupBy(c => c).Any(g => g.Count() > 1))
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// In Table mode, checks the mappings against the first output table number only.
        /// </summary>
        void _checkOutputColumnIsValid()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Table)
            {
                var tableNumber = MappingSettings.OutputTableNo.FirstOrDefault();
                ClusterTable clusterTable;
                if (!ClusterTables.TryGetValue(tableNumber, out clusterTable))
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
                foreach (var mapping in Mappings)
                {
                    // A divided mapping without a column number is skipped. Every other mapping
                    // needs an existing column whose type fits its area.
                    if (mapping.DividedNo != null && mapping.OutputColumnNo == null)
                    {
                        continue;
                    }
                    var column = clusterTable.Columns.FirstOrDefault(c => c.Index == mapping.OutputColumnNo);
                    if (column == null)
                    {
                        Result = ResultOfChecking.NG;
                        return;
                    }
                    var type = ConvertClusterTypeFromName(column.ClusterType);
                    if (!IsValidCombinationOfCategoryTypes(mapping, type, Areas))
                    {
                        Result = ResultOfChecking.NG;
                        return;
                    }
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Returns the enum member whose name equals the text. An unknown or null name yields
        /// default(ClusterType).
        /// </summary>
        public static ClusterType ConvertClusterTypeFromName(string typeName) =>
            ((ClusterType[])Enum.GetValues(typeof(ClusterType))).FirstOrDefault(v => v.ToString() == typeName);

        void _checkOutputColumnDuplicated()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Table)
            {
                // Two mappings that name the same column, as in columns 2, 3 and 2, give NG.
                // Mappings without a column are ignored.
                if (Mappings.Where(m => m.OutputColumnNo != null).Select(m => m.OutputColumnNo).GroupBy(no => no)
                    .Any(g => g.Count() > 1))
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Applies only in Table mode and only when more than one selected output table exists,
        /// since a single table has nothing to compare with.
        /// </summary>
        void _checkMultipleTableFormatsAreMatchOrNot()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Table)
            {
                var tableNumbers = MappingSettings.OutputTableNo.ToList();
                var tables = ClusterTables.Values.Where(t => tableNumbers.Contains(t.TableIndex.Value));
                if (tables.Count() > 1)
                {
                    // This call sets Result itself, so Result must be read after it.
                    _areMatchColumnClusterTypes(tables);
                    if (!Result.IsOK)
                    {
                        return;
                    }
                }
            }
            Result = ResultOfChecking.OK;
        }

        
        /// <summary>
        /// Tables must have equal column counts and, column by column, the same cluster type name.
        /// Tables with 3 and 4 columns fail on the count, and two 3-column tables whose second
        /// columns differ fail at index 1. The verdict is left in Result.
        /// </summary>
        void _areMatchColumnClusterTypes(IEnumerable<ClusterTable> tables)
        {
            var allCounts = tables.Select(t => t.Columns.Count);
            if(allCounts.GroupBy(c=>c).Count() != 1)
            {
                Result = ResultOfChecking.NG;
                return;
            }
            int columnCount = allCounts.First();
            for (int i = 0; i < columnCount; i++)
            {
                if (tables.Select(t => t.Columns[i].ClusterType).GroupBy(t => t).Count() != 1)
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Every column of every selected output table must have a type allowed in tables. An
        /// unknown type name is checked as default(ClusterType).
        /// </summary>
        void _checkScanDataTableHasInvalidClusterTypeColumn()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Table)
            {
                var tableNumbers = MappingSettings.OutputTableNo.ToList();
                foreach (var table in ClusterTables.Values.Where(t => tableNumbers.Contains(t.TableIndex.Value)))
                {
                    foreach (var column in table.Columns)
                    {
                        if (!EdgeOCRMethods.IsClusterTypeThatCanBeUsedWithTable(ConvertClusterTypeFromName(column.ClusterType)))
                        {
                            Result = ResultOfChecking.NG;
                            return;
                        }
                    }
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Same comparison as the output-table check, but over the table numbers returned by
        /// ConcatTableNumbers.
        /// </summary>
        void _checkTableConfigurationsAreMismatch()
        {
            if (MappingSettings.OutputMode == ScanDataDestination.Table)
            {
                var tableNumbers= EdgeOCRMethods.ConcatTableNumbers(MappingSettings);
                var tables = ClusterTables.Values.Where(t =>tableNumbers.Contains(t.TableIndex.Value));
                if (tables.Count() > 1)
                {
                    _areMatchColumnClusterTypes(tables);
                    if (!Result.IsOK)
                    {
                        return;
                    }
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Runs only when a matching table is set and exists. Every matching column number in the
        /// mappings must then be a column index of that table. A missing table is left to the last
        /// mapping check.
        /// </summary>
        void _checkNonExistentMatchingColumn()
        {
            if (MappingSettings.MatchingTableNo != null && ClusterTables.ContainsKey(MappingSettings.MatchingTableNo.Value))
            {
                var table = ClusterTables[MappingSettings.MatchingTableNo.Value];
                if(Mappings.Select(m=>m.MatchingColumnNo).Where(no => no != null).Where(no => !table.Columns.Select(c=>c.Index).Contains(no.Value)).Any())
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Every column of the matching table must have a type allowed in collation data tables.
        /// </summary>
        void _checkMatchTableHasInvalidClusterTypeColumn()
        {
            if (MappingSettings.MatchingTableNo != null && ClusterTables.ContainsKey(MappingSettings.MatchingTableNo.Value))
            {
                var table = ClusterTables[MappingSettings.MatchingTableNo.Value];
                foreach (var column in table.Columns)
                {
                    if (!EdgeOCRMethods.IsClusterTypeThatCanBeUsedWithCollationDataTable(ConvertClusterTypeFromName(column.ClusterType)))
                    {
                        Result = ResultOfChecking.NG;
                        return;
                    }
                }
            }
            Result = ResultOfChecking.OK;
        }

        /// <summary>
        /// Any mapping that names a matching column requires a matching table number that is
        /// present in ClusterTables.
        /// </summary>
        void _checkMatchingColumnNumberSpecifiedButMatchingTableIsNotSpecified()
        {
            if(Mappings.Any(m=>m.MatchingColumnNo != null))
            {
                if(MappingSettings.MatchingTableNo == null || ! ClusterTables.ContainsKey(MappingSettings.MatchingTableNo.Value))
                {
                    Result = ResultOfChecking.NG;
                    return;
                }
            }
            Result = ResultOfChecking.OK;
        }

        #endregion ForEdgeOCRMappingSettings


        #region for Check_MappingSettings()

        /// <summary>
        /// Check_MappingSettings()
        /// </summary>
        public ResultOfChecking Check_MappingSettings()
        {
            // Runs only four table checks, with messages that carry no sheet or cluster location,
            // so EdgeOCRClusterAsCluster is not resolved here.
            var checkerActionAndMessageList = new List<CheckerActionAndMessage>();
            checkerActionAndMessageList.AddRange(_getItmesToCheckForMappingSettings(this));
            return _check(checkerActionAndMessageList);
        }

        /// <summary>
        /// Uses the same check methods as the full run, paired with the WithinCluster messages
        /// instead of formatted ones.
        /// </summary>
        static List<CheckerActionAndMessage> _getItmesToCheckForMappingSettings(CheckerForEdgeOCRSettings checker)
        {
            return new List<CheckerActionAndMessage>()
            {
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMultipleTableFormatsAreMatchOrNot,
                    Message = CommonResource.EdgeOCRMappingSettingMultipleTableFormatsAreMismatchWithinCluster
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkScanDataTableHasInvalidClusterTypeColumn,
                    Message =
                        CommonResource.EdgeOCRMappingSettingScanDataTableHasInvalidClusterTypeColumnWithinCluster
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkTableConfigurationsAreMismatch,
                    Message =
                        CommonResource.EdgeOCRMappingSettingTableConfigurationsAreMismatchWithinCluster
                },
                new CheckerActionAndMessage()
                {
                    CheckerAction = checker._checkMatchTableHasInvalidClusterTypeColumn,
                    Message =
                        CommonResource.EdgeOCRMappingSettingMatchTableHasInvalidClusterTypeColumnWithinCluster
                }
            };
        }

        #endregion for Check_MappingSettings()
    }
}

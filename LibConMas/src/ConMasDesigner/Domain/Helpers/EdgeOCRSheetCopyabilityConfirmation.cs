/*
 * Decides which sheets must be marked as not copyable because an OCR cluster's scan output leaves
 * its own sheet, and then applies that decision. A cluster counts as self-contained only when it
 * outputs to its own sheet, has no matching table, and every mapping with a sheet number points at
 * that sheet. MakeSheetNoToCopyDisableList must run first to fill SheetNumbersThatToBeCopyDisable.
 * ExecuteChangeSheetCopyNotAvailableAtTargetSheet then sets CopyDisable on those sheets, and
 * OmitSheetNumbersAtTargetMappings clears sheet numbers from the mappings of self-contained
 * clusters whose sheets remain copyable.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using ConMasDesigner.Domain.ValueDefinitions;
using LibConMas;
using LibConMas.ImageDb;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConMasDesigner.Domain.Helpers
{
    public class EdgeOCRSheetCopyabilityConfirmation
    {
        /// <summary>
        /// Invoked on every access of _context, so each read sees whatever context the delegate
        /// returns at that time.
        /// </summary>
        internal Func<MainContextReference> _getContext;

        private MainContextReference _context => _getContext();
        private IEnumerable<BlankReport> _sheets => _context.Sheets;

        private IEnumerable<BlankCluster> _clusters => _sheets.SelectMany(s => s.Clusters);
        private IEnumerable<TableData> _tableDataList => _context.TableDataList;
        private Dictionary<int, Dictionary<int, BlankCluster>> _clusterDictionary;
        /// <summary>
        /// Built once on first use and never reset, so later sheet or cluster changes are not seen;
        /// ToDictionary throws if two sheets share a SheetNo or two clusters on one sheet share an
        /// Index.
        /// </summary>
        private Dictionary<int, Dictionary<int, BlankCluster>> ClusterDictionary
            => _clusterDictionary ?? (_clusterDictionary = _sheets.ToDictionary(sheet => sheet.SheetNo, sheet => sheet.Clusters.ToDictionary(cl => cl.Index, cl => cl)));

        private Dictionary<int, ClusterTable> _clusterTables;
        private Dictionary<int, ClusterTable> ClusterTables
            => _clusterTables ??
             (_clusterTables = EdgeOCRMethods.ConvertClusterTables(_tableDataList.ToList(), ClusterDictionary));
        /// <summary>
        /// The doubled braces leave a literal {0} placeholder for string.Format to fill with the
        /// target sheet numbers.
        /// </summary>
        public static readonly string MessageOfCofirmation
            = $"{CommonResource.ConfirmWhetherToChangeSheetCopyNotAvailableAtTargetSheets}\r\n\r\n\t{CommonResource.TargetSheetNo} {{0}}";
        public IEnumerable<int> SheetNumbersThatToBeCopyDisable;

        public EdgeOCRSheetCopyabilityConfirmation(Func<MainContextReference> getContext)
        {
            _getContext = getContext;
        }

        private bool _areOutputClustersOnTheSheet(int edgeOCRClusterSheetNo, IEnumerable<Mapping> mappings)
            => mappings.Where(m => m.SheetNo.HasValue && m.SheetNo.Value != edgeOCRClusterSheetNo).Any() == false;

        public void MakeSheetNoToCopyDisableList()
        {
            // A SortedSet drops duplicates and yields sheet numbers in ascending order.
            var set = new SortedSet<int>();

            foreach (var edgeOCRCluster in _context.EdgeOCRClusters)
            {
                var msettings = edgeOCRCluster.MappingSettings;
                var mappings = edgeOCRCluster.GetMappings();

                if (_isAvailableSheetCopy(edgeOCRCluster, msettings, mappings) == false)
                {
                    AddSheetNoToCopyDisableList(edgeOCRCluster, set);
                }
            }

            // The query is deferred and re-checks CopyDisable on every enumeration, so once those
            // sheets are set to 1, enumerating it again yields nothing; sheet numbers are 1-based,
            // hence n - 1.
            SheetNumbersThatToBeCopyDisable
                = set.Where(n => n > 0 && _context.Sheets[n - 1].CopyDisable == 0);
        }

        public void ExecuteChangeSheetCopyNotAvailableAtTargetSheet()
        {
            if (SheetNumbersThatToBeCopyDisable == null)
            {
                return;
            }

            foreach (var sheetNo in SheetNumbersThatToBeCopyDisable)
            {
                _context.Sheets[sheetNo - 1].CopyDisable = 1;
            }
        }

        public void OmitSheetNumbersAtTargetMappings()
        {
            foreach (var edgeOCRCluster in _context.EdgeOCRClusters)
            {
                var msettings = edgeOCRCluster.MappingSettings;
                var mappings = edgeOCRCluster.GetMappings();

                if (_isAvailableSheetCopy(edgeOCRCluster, msettings, mappings))
                {
                    foreach (var m in mappings)
                    {
                        if (m.SheetNo != null)
                        {
                            // Example: for a cluster on sheet 2 with a mapping to sheet 2, if
                            // sheet 2 has CopyDisable 0 the mapping's SheetNo becomes null, and if
                            // it has 1 the number is kept.
                            if (_context.Sheets[m.SheetNo.Value - 1].CopyDisable == 0)
                            {
                                m.SheetNo = null;
                            }
                        }
                    }
                }
            }
        }

        private bool _isAvailableSheetCopy(EdgeOCRCluster edgeOCRCluster, MappingSettings msettings, IEnumerable<Mapping> mappings)
            => msettings.OutputMode == ScanDataDestination.Cluster
            && msettings.MatchingTableNo == null
            && _areOutputClustersOnTheSheet(edgeOCRCluster.SheetNo, mappings);

        private void AddSheetNoToCopyDisableList(EdgeOCRCluster edgeOCRCluster, ISet<int> setOfSheetNumber)
        {
            var msettings = edgeOCRCluster.MappingSettings;

            // Example: a cluster on sheet 3 whose matching table 5 has its first cluster on sheet
            // 7 adds both 3 and 7.
            setOfSheetNumber.Add(edgeOCRCluster.SheetNo);

            if (msettings.MatchingTableNo != null)
            {
                setOfSheetNumber.Add(GetSheetNo((int)msettings.MatchingTableNo, _tableDataList));
            }

            if (msettings.OutputMode == ScanDataDestination.Table)
            {
                var sheetNoList = msettings.ConcatTableNumbers().Select(tno => GetSheetNo(tno, _tableDataList));
                AddNumbers(setOfSheetNumber, sheetNoList);
            }

            if (msettings.OutputMode == ScanDataDestination.Cluster)
            {
                // Only sheets other than the cluster's own are taken here, since its own sheet was
                // already added above.
                var sheetNoList = edgeOCRCluster.GetMappings().Where(m => m.SheetNo.HasValue && m.SheetNo.Value != edgeOCRCluster.SheetNo).Select(m => (int)m.SheetNo);
                AddNumbers(setOfSheetNumber, sheetNoList);
            }
        }

        private static void AddNumbers(ISet<int> setOfInt, IEnumerable<int> numbers)
        {
            foreach (var no in numbers)
            {
                setOfInt.Add(no);
            }
        }

        public static int GetSheetNo(int tableNo, IEnumerable<TableData> tables)
            => GetSheetNo(tables.FirstOrDefault(t => t.No == tableNo));

        public static int GetSheetNo(TableData table)
        {
            var cluster
                = table.Rows.SelectMany(r => r.Clusters).FirstOrDefault();

            // Takes the sheet of the first cluster found when scanning rows in order; a table with
            // no clusters gives -1.
            return (cluster == null) ? -1 : cluster.SheetNo;
        }
    }
}

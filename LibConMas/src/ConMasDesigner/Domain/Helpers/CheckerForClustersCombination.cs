/*
 * Checks whether chosen clusters are still referenced by other form settings and turns any hits
 * into warning text. A caller adds target clusters, registers check patterns with their messages
 * through Add, and then calls Check. Each Add attaches its patterns to every cluster already in
 * the target list and records one message entry. Check looks up each cluster through the shared
 * context, tests its patterns against the context's networks, copies, tables, numbering, OCR and
 * cluster settings, and fills ResultPatterns. Message joins the texts of entries whose patterns
 * were all found.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using LibConMas.ImageDb;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConMasDesigner.Domain.Helpers {
    /// <summary>
    /// Fluent builder: AddTargetCluster, AddTargetClusters and Add return the same instance so
    /// calls can be chained before Check. The order matters because Add only registers patterns for
    /// clusters already present.
    /// </summary>
    public class CheckerForClustersCombination {
        /// <summary>
        /// Pairs the patterns from one Add call with the message shown when every one of those
        /// patterns is found by Check.
        /// </summary>
        private class PatternsMessageEntry {
            public HashSet<ClustersCheckPattern> Patterns { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Source of the clusters, sheets and settings that Check searches; set once in Initialize.
        /// </summary>
        MainContextReference Context;

        /// <summary>
        /// Clusters to check; duplicates are not filtered, so a cluster added twice is checked
        /// twice and can add its hits twice.
        /// </summary>
        public List<ClusterIdentification> ClusterIds;

        /// <summary>
        /// Patterns registered per cluster. A cluster without an entry here is skipped by Check.
        /// </summary>
        Dictionary<ClusterIdentification, List<ClustersCheckPattern>> _checkPatternsDictionary;

        /// <summary>
        /// Patterns that matched in the last Check, in evaluation order; the same pattern may
        /// appear once per matching cluster.
        /// </summary>
        public List<ClustersCheckPattern> ResultPatterns;

        /// <summary>
        /// Left at the enum's default value unless the caller sets it; only CheckOnlyOne changes
        /// how Check loops.
        /// </summary>
        public MultiplePatternHandling MultiplePatternHandling;

        /// <summary>
        /// One entry per successful Add call, in call order, which is also the order of lines in
        /// Message.
        /// </summary>
        List<PatternsMessageEntry> MessageTable;

        public CheckerForClustersCombination(MainContextReference _context) {
            Initialize(_context);
        }

        /// <summary>
        /// Shared by both constructors so every collection exists before any Add or Check call.
        /// </summary>
        private void Initialize(MainContextReference _context) {
            Context = _context;
            ClusterIds = new List<ClusterIdentification>();
            _checkPatternsDictionary = new Dictionary<ClusterIdentification, List<ClustersCheckPattern>>();
            ResultPatterns = new List<ClustersCheckPattern>();
            MessageTable = new List<PatternsMessageEntry>();
        }

        public CheckerForClustersCombination(ClusterIdentification clusterIdentification, MainContextReference _context) {
            Initialize(_context);
            ClusterIds.Add(clusterIdentification);
        }

        public CheckerForClustersCombination AddTargetCluster(ClusterIdentification clusterIdentification) {
            ClusterIds.Add(clusterIdentification);
            return this;
        }

        public CheckerForClustersCombination AddTargetClusters(IEnumerable<ClusterIdentification> clusterIdentifications) {
            foreach (var clusterIdentification in clusterIdentifications) {
                ClusterIds.Add(clusterIdentification);
            }
            return this;
        }

        /// <summary>
        /// When valid is false nothing is recorded, which lets callers pass a condition instead of
        /// wrapping the call in an if. Clusters added after this call get no copy of the pattern.
        /// </summary>
        public CheckerForClustersCombination Add(ClustersCheckPattern pattern, string messeage, bool valid = true) {
            if (valid) {
                foreach (var clusterId in ClusterIds) {
                    if (!_checkPatternsDictionary.ContainsKey(clusterId)) {
                        _checkPatternsDictionary[clusterId] = new List<ClustersCheckPattern>();
                    }
                    _checkPatternsDictionary[clusterId].Add(pattern);
                }
                // A single-pattern entry, so its message appears as soon as this one pattern
                // matches.
                MessageTable.Add(new PatternsMessageEntry() { Patterns = new HashSet<ClustersCheckPattern> { pattern }, Message = messeage });
            }
            return this;
        }

        /// <summary>
        /// All the given patterns share one message, shown only when every one of them matches; for
        /// example, an entry for Network and CarbonCopy stays hidden if only Network matched.
        /// </summary>
        public CheckerForClustersCombination Add(IList<ClustersCheckPattern> patterns, string message, bool valid = true) {
            if (valid) {
                foreach (var clusterId in ClusterIds) {
                    if (!_checkPatternsDictionary.ContainsKey(clusterId)) {
                        _checkPatternsDictionary[clusterId] = new List<ClustersCheckPattern>();
                    }
                    _checkPatternsDictionary[clusterId].AddRange(patterns);
                }
                MessageTable.Add(new PatternsMessageEntry() { Patterns = new HashSet<ClustersCheckPattern>(patterns), Message = message });
            }
            return this;
        }

        /// <summary>
        /// Only the lists of clusters currently in ClusterIds are emptied, and ResultPatterns from
        /// an earlier Check is kept. The target clusters themselves stay in place.
        /// </summary>
        public void ClearPatterns() {
            foreach (var clusterId in ClusterIds) {
                if (_checkPatternsDictionary.ContainsKey(clusterId)) {
                    _checkPatternsDictionary[clusterId].Clear();
                }
            }
            MessageTable.Clear();
        }

        /// <summary>
        /// Returns true when no registered pattern matched any target cluster, so callers can go
        /// ahead; false means ResultPatterns and Message describe the conflicts.
        /// </summary>
        public bool Check() {
            // Cleared first so repeated calls report only the current state.
            ResultPatterns.Clear();

            foreach (var ClusterIdTuple in ClusterIds) {
                List<ClustersCheckPattern> value;
                if (!_checkPatternsDictionary.TryGetValue(ClusterIdTuple, out value)) {
                    continue;
                }
                // Clusters the context cannot resolve are passed over without error, so their
                // patterns never match.
                var cluster = Context.GetCluster(ClusterIdTuple);

                if (cluster != null) {
                    foreach (var pattern in value) {
                        bool isError = false;

                        switch (pattern) {
                            case ClustersCheckPattern.Network:
                                isError = CommonHelperMethods.GetNetworksUsesCluster(ClusterIdTuple, Context.ClusterNetworks, Context.Sheets).Any();
                                break;
                            case ClustersCheckPattern.NetworkPior:
                                isError = CommonHelperMethods.GetNetworksPriorUsesCluster(ClusterIdTuple, Context.ClusterNetworks, Context.Sheets).Any();
                                break;
                            case ClustersCheckPattern.CarbonCopy:
                                isError = CommonHelperMethods.GetCarbonCopiesUsesCluster(ClusterIdTuple, Context.CarbonCopies).Any();
                                break;
                            case ClustersCheckPattern.CarbonCopyTo:
                                isError = CommonHelperMethods.GetCarbonCopiesToUsesCluster(ClusterIdTuple, Context.CarbonCopies).Any();
                                break;
                            case ClustersCheckPattern.MoveCopy:
                                isError = CommonHelperMethods.GetMoveCopiesUsesCluster(ClusterIdTuple, Context.MoveCopies).Any();
                                break;
                            case ClustersCheckPattern.MoveCopyTo:
                                isError = CommonHelperMethods.GetMoveCopiesToUsesCluster(ClusterIdTuple, Context.MoveCopies).Any();
                                break;
                            case ClustersCheckPattern.DeviceCodeDecomposition:
                                isError = CommonHelperMethods.GetDeviceCodesUsesCluster(ClusterIdTuple, Context.DeviceCodes).Any();
                                break;
                            case ClustersCheckPattern.BarcodeDecomposition:
                                isError = CommonHelperMethods.GetBarcodeDecompositionsUsesCluster(ClusterIdTuple, Context.Sheets).Any();
                                break;
                            case ClustersCheckPattern.Table:
                                isError = CommonHelperMethods.GetTablesUsesUsesCluster(ClusterIdTuple, Context.TableDataList).Any();
                                break;
                            case ClustersCheckPattern.ReferenceOfStringReplacement:
                                // The doubled braces write literal braces; SheetNo 2 and Index 5
                                // give "{2,5}", the reference form searched for in action
                                // parameters.
                                var maybeTargetCaption = string.Format("{{{0},{1}}}", ClusterIdTuple.SheetNo, ClusterIdTuple.Index);
                                // The same cluster written as JSON key pairs, e.g.
                                // "sheetNo":"2","clusterId":"5", compared with the decoded
                                // ActionPost text.
                                var maybeTargetCaptionAtTableSetting = string.Format("\"sheetNo\":\"{0}\",\"clusterId\":\"{1}\"", ClusterIdTuple.SheetNo, ClusterIdTuple.Index);
                                // Scans every Action cluster on every sheet; the first hit ends
                                // the scan because one reference is enough.
                                foreach (var actionCluster in Context.Sheets.SelectMany(s => s.Clusters).Where(c => c.ClusterType == ClusterType.Action)) {

                                    var inputParam = actionCluster.InputParameter;

                                    if (GetValueFromParamText(inputParam, ActionClusterParameter.ItemURLToOpen).Contains(maybeTargetCaption)) {
                                        isError = true;
                                        break;
                                    }
                                    if (GetValueFromParamText(inputParam, "Text").Contains(maybeTargetCaption)) {
                                        isError = true;
                                        break;
                                    }

                                    // ActionPost is URL-decoded first so the quotes and colons in
                                    // the JSON pattern can be found.
                                    if (Uri.UnescapeDataString(actionCluster.ActionPost).Contains(maybeTargetCaptionAtTableSetting)) {
                                        isError = true;
                                        break;
                                    }
                                }
                                break;
                            case ClustersCheckPattern.ReferenceOfAutoCreationReportName:
                                // Auto titles of the two listed types store a cluster reference as
                                // "sheetNo,index", e.g. "2,5", so an exact string match finds this
                                // cluster.
                                isError = Context.AutoTitles.Where(at => at.Type == CommonObjects.LanguageFile.AutoTitleType6 || at.Type == CommonObjects.LanguageFile.AutoTitleType7)
                                                .Where(n => n.Value == string.Format("{0},{1}", ClusterIdTuple.SheetNo, ClusterIdTuple.Index))
                                                .Any();
                                break;
                            case ClustersCheckPattern.ReferenceOfAutomaticallyNumbering:
                                // Same "sheetNo,index" comparison as for auto titles, applied to
                                // the auto-numbering settings.
                                isError = Context.AutoNumberings.Where(an => an.Type == CommonObjects.LanguageFile.AutoTitleType6 || an.Type == CommonObjects.LanguageFile.AutoTitleType7)
                                                .Where(an => an.Value == string.Format("{0},{1}", ClusterIdTuple.SheetNo, ClusterIdTuple.Index))
                                                .Any();
                                break;
                            case ClustersCheckPattern.VoiceRecognitionDictionary:
                                isError = Context.VoiceRecognitionDictionaryClusters.Where(c => c == ClusterIdTuple).Any();
                                break;

                            case ClustersCheckPattern.MasterParentChild:
                                isError = CommonHelperMethods.GetMastersUsesCluster(ClusterIdTuple, Context.CustomMasters).Any();
                                break;

                            case ClustersCheckPattern.PinningSetting:
                                isError = cluster != null && !string.IsNullOrWhiteSpace(cluster.PinNo);
                                break;

                            case ClustersCheckPattern.IsScandit:
                                isError = cluster.ClusterType == ClusterType.Scandit;
                                break;

                            case ClustersCheckPattern.IsEdgeOCR:
                                isError = cluster.ClusterType == ClusterType.EdgeOCR;
                                break;

                            case ClustersCheckPattern.EdgeOCROutputTable:
                                isError = CommonHelperMethods.GetEdgeOCRClusterUsesClusterAtOutputTable(ClusterIdTuple, Context.EdgeOCRClusters, Context.Sheets).Any();
                                break;

                            case ClustersCheckPattern.EdgeOCROutputCluster:
                                isError = CommonHelperMethods.GetEdgeOCRClusterUsesClusterAsOutputCluster(ClusterIdTuple, Context.EdgeOCRClusters).Any();
                                break;

                            case ClustersCheckPattern.NetworkWithNonRequiredMark:
                                // Narrower than the Network pattern: only networks whose
                                // NoNeedToFillOut is non-zero count.
                                isError = CommonHelperMethods.GetNetworksUsesCluster(ClusterIdTuple, Context.ClusterNetworks, Context.Sheets).Any(nw => nw.NoNeedToFillOut != 0);
                                break;

                            case ClustersCheckPattern.EdgeOCRMatchingTable:
                                isError = CommonHelperMethods.GetEdgeOCRClusterUsesClusterAtMatchingTable(ClusterIdTuple, Context.EdgeOCRClusters, Context.Sheets).Any();
                                break;

                            case ClustersCheckPattern.AutomaticallyNumbering:
                                // Only keyboard text clusters are inspected; an empty or "0"
                                // auto-number value counts as off.
                                if (cluster.ClusterType == ClusterType.KeyboardText) {
                                    var paramText1 = GetValueFromParamText(cluster.InputParameter, KeyboardClusterParameter.ItemAutoNumber);
                                    isError = !string.IsNullOrEmpty(paramText1) && paramText1 != "0";
                                }
                                break;

                            case ClustersCheckPattern.AutomaticallyInputSetting:
                                // Applies to date, calendar date and time clusters; other types
                                // never match this pattern.
                                if (IsDateTimeClusterType(cluster)) {
                                    var paramText1 = GetValueFromParamText(cluster.InputParameter, DateClusterParameter.ItemAutoInput);
                                    isError = !string.IsNullOrEmpty(paramText1) && paramText1 != "0";
                                }
                                break;

                            case ClustersCheckPattern.InputRestrictionSetting:
                                if (cluster.ClusterType == ClusterType.KeyboardText) {
                                    var paramText1 = GetValueFromParamText(cluster.InputParameter, KeyboardClusterParameter.ItemInputRestriction);
                                    // A missing value or "None" means no restriction is set.
                                    isError = !string.IsNullOrEmpty(paramText1) && paramText1 != "None";
                                }
                                break;

                            case ClustersCheckPattern.ExternalSystemCoordination:
                                isError = cluster.External != 0;
                                break;


                            case ClustersCheckPattern.None:
                                break;
                        }
                        if (isError) {
                            ResultPatterns.Add(pattern);
                        }

                        // Once any pattern has matched, the inner loop stops after the current
                        // pattern. ResultPatterns is not reset per cluster, so each later cluster
                        // still evaluates its first pattern before stopping.
                        if (MultiplePatternHandling == MultiplePatternHandling.Any && ResultPatterns.Any()) {
                            break;
                        }
                    }
                }
            }

            return !ResultPatterns.Any();
        }

        private static bool IsDateTimeClusterType(BlankCluster cluster) {
            return cluster.ClusterType == ClusterType.Date || cluster.ClusterType == ClusterType.CalendarDate || cluster.ClusterType == ClusterType.Time;
        }

        /// <summary>
        /// Reads one value from a "key=value;key=value" parameter string. A doubled ";;" stays
        /// inside the value, and a single ";" or the end of text ends it. For example, "A=x;;y;B=1"
        /// with key "A" gives "x;;y". The key is inserted into the pattern unchanged.
        /// </summary>
        public static string GetValueFromParamText(string text, string key) {
            var m = System.Text.RegularExpressions.Regex.Match(text, key + @"=(([^;]|;;)*?(?=;(?!;)|$))");

            // When the key is absent the match fails and group 1's value is an empty string, so
            // callers still get an empty result.
            if (m.Groups.Count <= 1) {
                return string.Empty;
            } else {
                return m.Groups[1].Value;
            }
        }

        /// <summary>
        /// Computed on each read from the last Check result, so it is empty before Check runs or
        /// when nothing matched.
        /// </summary>
        public string Message {
            get {
                return GetMessage();
            }
        }

        string GetMessage() {
            // Each line is an entry whose patterns all appear in ResultPatterns, in the order the
            // entries were added, separated by Environment.NewLine.
            var message = MessageTable.Where(entry => ResultIncludes(entry.Patterns)).Select(entry => entry.Message);
            return string.Join(Environment.NewLine, message);
        }

        /// <summary>
        /// All returns true for an empty set; every entry built by Add has at least one pattern
        /// unless an empty list was passed.
        /// </summary>
        bool ResultIncludes(IEnumerable<ClustersCheckPattern> patterns) {
            return patterns.All(p => ResultPatterns.Contains(p));
        }
    }
}

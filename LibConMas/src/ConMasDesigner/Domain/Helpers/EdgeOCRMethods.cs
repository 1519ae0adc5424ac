/*
 * Connects the designer's EdgeOCR reading areas with the form's fields and stored template.
 * Cluster settings are looked up by sheet number and cluster index, display settings are converted
 * to and from the editor model, and the whole setting is read from and written to the
 * top/edgeOcrSetting element. Settings are normalized on read and get per-category regular
 * expressions and pruned divide settings on write. The Check methods run a context-supplied
 * checker and return its first conflict message or an empty string. AddEdgeOCRLockedParameter
 * strips and then re-adds the EdgeOCRLocked=1 marker on output fields, and FollowUpWhenRenumbering
 * rewrites references after sheets or fields are renumbered; blank clusters hold 0-based sheet
 * numbers while EdgeOCR data holds 1-based ones, hence the recurring +1.
 */
namespace ConMasDesigner.Domain.Helpers
{
    using global::ConMasDesigner.Domain.Entities;
    using global::ConMasDesigner.Domain.Entities.EdgeOCRSettings;
    using global::ConMasDesigner.Domain.Enums;
    using global::ConMasDesigner.Domain.ValueDefinitions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// EdgeOCRの関連処理のヘルパークラス
    /// </summary>
    public static class EdgeOCRMethods
    {
        /// <summary>
        /// Cache mapping each reading category to its regular expression, filled from the resource
        /// table on the first GetRegExStringByCategory call and kept for the rest of the process;
        /// null means not loaded yet.
        /// </summary>
        private static Dictionary<ReadingCategory, string> _regExStringByCategories = null;
        /// <summary>
        /// Position of the regular expression inside each resource entry's value array; entries
        /// with no more than two values are skipped.
        /// </summary>
        private const int regexStringColumnIndex = 2;
        /// <summary>
        /// Marker kept in a blank cluster's InputParameter. It is appended as literal text and also
        /// used as a regex pattern, which works because it contains no regex metacharacters.
        /// </summary>
        private const string EdgeOCRLockedPattern = "EdgeOCRLocked=1";

        /// <summary>
        /// Format template whose placeholder receives the name of the conflicting feature. Static
        /// initializers run in textual order, so this field must stay above the fields that format
        /// it, or string.Format would receive null and throw during type initialization.
        /// </summary>
        private static string _msgLimEdgeOCROutputCluster = CommonResource.LimitationsForEdgeOCROutputClusterOnOtherFeature;

        /// <summary>
        /// Each message below is built once, at type initialization, and is paired with its
        /// ClustersCheckPattern in CheckEdgeOCROutputClusterIsUsedByOtherFeature.
        /// </summary>
        private static string _msgLimEdgeOCROutputClusterDCD = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.DeviceCodeDecomposition);

        private static string _msgLimEdgeOCROutputClusterCMPC = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.MasterParentChild);

        private static string _msgLimEdgeOCROutputClusterPTS = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.PinningSetting);

        private static string _msgLimEdgeOCROutputClusterCCD = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.CarbonCopyTo);

        private static string _msgLimEdgeOCROutputClusterMCD = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.MoveCopyTo);

        private static string _msgLimEdgeOCROutputClusterPCN = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.NetworkPior);

        private static string _msgLimEdgeOCROutputClusterAutoNum = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.AutoNumbering);

        private static string _msgLimEdgeOCROutputClusterInputRes = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.InputRestrictionSetting);

        private static string _msgLimEdgeOCROutputClusterExt = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.ExternalSystemCoordination);

        private static string _msgLimEdgeOCROutputClusterAutoInput = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.AutomaticallyInputSetting);

        private static string _msgLimEdgeOCROutputClusterVoiceRecogDict = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.VoiceRecognitionDictionary);

        private static string _msgLimEdgeOCROutputClusterTableSetting = string.Format(EdgeOCRMethods._msgLimEdgeOCROutputCluster, CommonResource.TableSetting);

        /// <summary>
        /// Get the Edge OCR cluster; create and add it if not found
        /// </summary>
        /// <param name="edgeOcrClusters">Edge OCR array list</param>
        /// <param name="sheetNo">Cluster sheet number</param>
        /// <param name="clusterIndex">Cluster Index</param>
        /// <returns>Edge OCR cluster</returns>
        public static EdgeOCRCluster GetEdgeOCRClusterData(IList<EdgeOCRCluster> edgeOcrClusters, int sheetNo, int clusterIndex)
        {
            // Looks the cluster up first. Only when nothing matches both keys is a new cluster
            // created, with just SheetNo and ClusterIndex set, and appended to the caller's list.
            // A later call with the same keys then returns that same instance instead of adding a
            // second one.
            EdgeOCRCluster clData = GetEdgeOCRCluster(edgeOcrClusters, sheetNo, clusterIndex);

            EdgeOCRCluster retClustelrData = null;

            ////clData が見つからない場合は、自分でインスタンスを作る。
            if (clData != null)
            {
                retClustelrData = clData;
            }
            else
            {
                ////変数にインスタンスをセット
                retClustelrData = new EdgeOCRCluster
                {
                    SheetNo = sheetNo,
                    ClusterIndex = clusterIndex
                };

                ////arrayに入れる
                edgeOcrClusters.Add(retClustelrData);
            }

            // Never null: either the existing match or the newly added cluster.
            return retClustelrData;
        }

        /// <summary>
        /// Find the Edge OCR cluster
        /// </summary>
        /// <param name="edgeOcrClusters">Edge OCR array list</param>
        /// <param name="sheetNo">Cluster sheet number</param>
        /// <param name="clusterIndex">Cluster Index</param>
        /// <returns>Edge OCR cluster or null</returns>
        public static EdgeOCRCluster GetEdgeOCRCluster(IList<EdgeOCRCluster> edgeOcrClusters, int sheetNo, int clusterIndex)
        {
            // The first match wins, so a later duplicate with the same sheet and index is never
            // returned. Null means no match.
            return edgeOcrClusters.FirstOrDefault(cd => cd.SheetNo == sheetNo && cd.ClusterIndex == clusterIndex);
        }

        /// <summary>
        /// Remove the Edge OCR cluster
        /// </summary>
        /// <param name="edgeOcrClusters">Edge OCR array list</param>
        /// <param name="sheetNo">Cluster sheet number</param>
        /// <param name="clusterIndex">Cluster Index</param>
        /// <returns>Removed Edge OCR cluster</returns>
        public static EdgeOCRCluster RemoveEdgeOCRCluster(IList<EdgeOCRCluster> edgeOcrClusters, int sheetNo, int clusterIndex)
        {
            ////Get retrun value
            EdgeOCRCluster removedItem = GetEdgeOCRCluster(edgeOcrClusters, sheetNo, clusterIndex);

            ////Remove from list
            edgeOcrClusters.Remove(removedItem);

            // If nothing matched, removedItem is null and null is returned; the caller must handle
            // that case.
            return removedItem;
        }

        /// <summary>
        /// Update Edge OCR clusters from editor settings
        /// </summary>
        /// <param name="inputParams">Editor settings</param>
        /// <param name="edgeOcrClusters">Edge OCR clusters</param>
        /// <param name="sheetNo">Cluster sheet number</param>
        /// <param name="clusterId">Cluster Index</param>
        public static void UpdateEdgeOcrCluster(EdgeOCRInputParameterModel inputParams, List<EdgeOCRCluster> edgeOcrClusters, int sheetNo, int clusterId)
        {
            ////settingsにマッチしているものを見つけて値を入れる
            for (int i = 0; i < edgeOcrClusters.Count; i++)
            {
                // Every element matching the old keys is replaced, duplicates included, with the
                // same settings instance. The replacement's own SheetNo and ClusterIndex are not
                // checked, and nothing is added when no element matches, unlike
                // GetEdgeOCRClusterData.
                EdgeOCRCluster edgeOcrCluster = edgeOcrClusters[i];
                if (edgeOcrCluster.SheetNo == sheetNo && edgeOcrCluster.ClusterIndex == clusterId)
                {
                    ////設定で置き換える
                    edgeOcrClusters[i] = inputParams.EdgeOCRClusterSetting;
                }
            }
        }

        /// <summary>
        /// Get editor style information from cluster parameters
        /// </summary>
        /// <param name="clusterParameter">Cluster parameters</param>
        /// <returns>Editor style information</returns>
        public static EdgeOCRInputParameterModel ConvertToInputParametersFrom(LibConMas.ImageDb.EdgeOCRClusterParameter clusterParameter)
        {
            // Flag fields become enums. Required == 1 means Required and any other value
            // NotRequired. TextMode0 takes precedence over TextMode1, and when neither is 1 the
            // result is SpecifyNumOfLines whatever TextMode2 holds. String comparisons are
            // case-sensitive: unknown alignment falls back to Left, vertical alignment to Center,
            // and weight to Normal. FontSetting = { ... } has no new, so it sets properties on
            // the FontSetting object the model already holds, and that object must exist.
            return new EdgeOCRInputParameterModel
            {
                NeedForInput = clusterParameter.Required == 1 ? NeedForInput.Required : NeedForInput.AllowNoInput,
                DisplayString = clusterParameter.DisplayStringValue,
                BackgroundColor = CommonHelperMethods.GetColorDefinitionFromName(clusterParameter.BackColorValue, InputParamerterValuesDefinition.Color_NoFill), // Default is No Fill.
                TextMode =
                    clusterParameter.TextMode0 == 1
                        ? TextDisplayPattern.WrapText
                        : clusterParameter.TextMode1 == 1
                            ? TextDisplayPattern.ReduceFontSize
                            : TextDisplayPattern.SpecifyNumOfLines,
                Lines = clusterParameter.ButtonLines,
                FontSetting =
                {
                    TextAlign = clusterParameter.AlignValue == "Right"
                                ? TextAlignment.Right
                                : clusterParameter.AlignValue == "Center"
                                    ? TextAlignment.Center
                                    : TextAlignment.Left,
                    TextVerticalAlign = clusterParameter.VerticalAlignValue == "Top" ? TextVerticalAlignment.Top : clusterParameter.VerticalAlignValue == "Bottom" ? TextVerticalAlignment.Bottom : TextVerticalAlignment.Center,
                    Font = clusterParameter.FontValue,
                    FontSize = clusterParameter.FontSizeValue,
                    FontWeight = clusterParameter.WeightValue == "Bold" ? FontWeight.Bold : clusterParameter.WeightValue == "Italic" ? FontWeight.Italic : FontWeight.Normal,
                    Color = CommonHelperMethods.GetColorDefinitionFromName(clusterParameter.ColorValue, InputParamerterValuesDefinition.Color_Black), // Default is black.
                    AutoFontSizeAdjustment = clusterParameter.EnableAutoFontSize == 1 ? AutomaticFontSizeAdjustment.Adjust : AutomaticFontSizeAdjustment.DonotAdjust,
                },
            };
        }

        /// <summary>
        /// Generate cluster parameters from editor settings
        /// </summary>
        /// <param name="inputParams">Editor settings</param>
        /// <returns>Cluster parameters</returns>
        public static LibConMas.ImageDb.EdgeOCRClusterParameter ConvertClusterParametersFrom(EdgeOCRInputParameterModel inputParams)
        {
            // Output to cluster parameters.
            LibConMas.ImageDb.EdgeOCRClusterParameter edgeOcrClusterParameter =
                new LibConMas.ImageDb.EdgeOCRClusterParameter(string.Empty)
                {
                    Required = inputParams.NeedForInput == NeedForInput.Required ? 1 : 0,
                    DisplayStringValue = inputParams.DisplayString,
                    BackColorValue = inputParams.BackgroundColor.Name,

                    TextMode0 = 0,
                    TextMode1 = 0,
                    TextMode2 = 0
                };

            // All three flags start at 0, so at most one ends up as 1. A TextMode outside these
            // cases leaves all three at 0, which ConvertToInputParametersFrom reads back as
            // SpecifyNumOfLines. Example: ReduceFontSize sets TextMode1 = 1, and reading it back
            // gives ReduceFontSize again.
            switch (inputParams.TextMode)
            {
                case TextDisplayPattern.WrapText:
                    edgeOcrClusterParameter.TextMode0 = 1;
                    break;

                case TextDisplayPattern.ReduceFontSize:
                    edgeOcrClusterParameter.TextMode1 = 1;
                    break;

                case TextDisplayPattern.SpecifyNumOfLines:
                    edgeOcrClusterParameter.TextMode2 = 1;
                    break;
            }

            edgeOcrClusterParameter.ButtonLines = inputParams.Lines;
            // Enum names are stored as text ("Right", "Center", "Top", "Bold" and so on), and
            // ConvertToInputParametersFrom compares against those same literals. The round trip
            // holds only while the enum member names keep that spelling.
            edgeOcrClusterParameter.AlignValue = inputParams.FontSetting.TextAlign.ToString();
            edgeOcrClusterParameter.VerticalAlignValue = inputParams.FontSetting.TextVerticalAlign.ToString();
            edgeOcrClusterParameter.FontValue = inputParams.FontSetting.Font;
            edgeOcrClusterParameter.FontSizeValue = inputParams.FontSetting.FontSize;
            edgeOcrClusterParameter.WeightValue = inputParams.FontSetting.FontWeight.ToString();
            // The color is stored by name and resolved back by name in
            // ConvertToInputParametersFrom, with black as the fallback there.
            edgeOcrClusterParameter.ColorValue = inputParams.FontSetting.Color.Name;
            edgeOcrClusterParameter.EnableAutoFontSize = inputParams.FontSetting.AutoFontSizeAdjustment == AutomaticFontSizeAdjustment.Adjust ? 1 : 0;

            return edgeOcrClusterParameter;
        }

        /// <summary>
        /// convert to rows
        /// </summary>
        /// <param name="areas"></param>
        /// <returns></returns>
        public static IEnumerable<ReadingConditionRow> ToReadingConditionRows(this IEnumerable<Area> areas)
        {
            // Lazily yields one flat row list for a grid. Each area's row is followed directly by
            // its component rows when the area is a barcode with target data. Example: barcode
            // area A with two TargetData and text area B yield Parent(A), Component(A,td1),
            // Component(A,td2), Normal(B). Each enumeration creates new row objects, and
            // AddComponentRow runs only as the enumeration reaches each component row.
            foreach (var area in areas)
            {
                bool hasTargetData = HasTargetData(area);
                // The row type is chosen by HasTargetData, so a barcode area without target data
                // becomes a plain row.
                ReadingCondition row = hasTargetData ? new BarcodeParentRow() : new ReadingCondition();
                row.Area = area;
                yield return row;

                if (hasTargetData)
                {
                    var parent = row as BarcodeParentRow;
                    foreach (var td in area.DivideValue.TargetData)
                    {
                        // Component rows share the parent's Area and hold the TargetData object
                        // from that area's DivideValue, so edits to a component row reach the area
                        // without copying.
                        var sub = CreateSubRow(row as BarcodeParentRow, td);
                        parent.AddComponentRow(sub);
                        yield return sub;
                    }
                }
            }
        }

        /// <summary>
        /// create sub row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="td"></param>
        /// <returns></returns>
        public static BarcodeComponentRow CreateSubRow(this BarcodeParentRow row, TargetData td)
        {
            return new BarcodeComponentRow
            {
                Area = row.Area,
                TargetData = td,
            };
        }

        // use conditon
        private static bool HasTargetData(Area area)
        {
            // Both conditions are needed: the category must be a barcode category and TargetData
            // must be non-empty. A non-barcode area that carries TargetData is therefore shown as
            // a single normal row.
            return IsBarcode(area.ReadingCategory) && area.DivideValue != null && area.DivideValue.TargetData != null && area.DivideValue.TargetData.Any();
        }

        private static ReadingCondition.Rectangle RectFromArea(Area area)
        {
            return new ReadingCondition.Rectangle(area);
        }

        /// <summary>
        /// Convert rows to areas
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static IEnumerable<Area> ToAreas(this IEnumerable<ReadingConditionRow> rows)
        {
            // Reverses ToReadingConditionRows. Only Normal and Parent rows carry their own area.
            // Component rows point at their parent's Area, so keeping them would repeat that area
            // once per target-data entry.
            return rows.Where(row => row.RowType == ReadingConditionRowType.Normal || row.RowType == ReadingConditionRowType.Parent)
                       .Select(row => row.Area);
        }

        /// <summary>
        /// ConMasImageData.xml に EdgeOCRSetting を書き込む
        /// </summary>
        /// <param name="doc">ConMasImageData.xml が読み込まれた XDocument</param>
        /// <param name="setting">EdgeOCRSetting</param>
        public static void WriteEdgeOCRSettingElements(XDocument doc, EdgeOCRSetting setting)
        {
            // Here the path starts from the document node, so it names the root element.
            // ReadEdgeOCRSetting gets the root element itself and starts one level lower.
            XElement newSettingElements = doc.XPathSelectElement(@"conmas/top/edgeOcrSetting");

            // Steps run in this order: regular expressions are filled from the categories, empty
            // divide settings are pruned, and then the setting is serialized. The first two change
            // the caller's setting object in place, so the caller's object still shows those
            // changes after saving.
            PreWriteProccess(setting);
            RemoveEmptyDivideSetting(setting);
            XElementMapper.ToXElement(setting, newSettingElements);
        }

        private static void PreWriteProccess(EdgeOCRSetting setting)
        {
            // Every area's Regexp is overwritten on each save, so the stored expression always
            // follows the resource table for the area's category. A category missing from the
            // table gets an empty string. EdgeOcrClusters must not be null.
            foreach (var cluster in setting.EdgeOcrClusters)
            {
                if (cluster.Areas != null)
                {
                    foreach (var area in cluster.Areas)
                    {
                        area.Regexp = EdgeOCRMethods.GetRegExStringByCategory(area.ReadingCategory);
                    }
                }
            }
        }

        /// <summary>
        /// ConMasImageData.xml から EdgeOCRSetting を読み込む
        /// </summary>
        /// <param name="root">ConMasImageData.xml のルートノード</param>
        public static EdgeOCRSetting ReadEdgeOCRSetting(XNode root)
        {
            // A missing element returns null rather than an empty setting, so callers can tell "no
            // EdgeOCR setting" apart from "no clusters".
            XElement savedSettingElement = root.XPathSelectElement(@"top/edgeOcrSetting");
            if (savedSettingElement == null)
            {
                return null;
            }

            var setting = new EdgeOCRSetting();
            XElementMapper.ToObject(setting, savedSettingElement);
            // ToList forces the lazy Normalize to run now, exactly once. The normalized objects
            // are the same instances the mapper created.
            setting.EdgeOcrClusters = EdgeOCRMethods.Normalize(setting.EdgeOcrClusters).ToList();
            return setting;
        }

        /// <summary>
        /// convert from TableData to ClusterTable
        /// </summary>
        /// <param name="tableDataList"></param>
        /// <param name="blankClustersDict"></param>
        /// <returns></returns>
        public static Dictionary<int, ClusterTable> ConvertClusterTables(List<LibConMas.ImageDb.TableData> tableDataList, Dictionary<int, Dictionary<int, LibConMas.ImageDb.BlankCluster>> blankClustersDict)
        {
            // Builds one ClusterTable per table, keyed by table No. Columns get 1-based indexes in
            // their listed order. The nth cluster of each row is attached to the nth column.
            // Example: columns [A, B] and a row holding clusters 5 and 6 put cluster 5 under
            // column A (Index 1) and cluster 6 under column B (Index 2).
            var tableDictionary = new Dictionary<int, ClusterTable>();
            foreach (var tableData in tableDataList)
            {
                var clusterTable = new ClusterTable { };
                clusterTable.TableName = tableData.Name;
                clusterTable.TableIndex = tableData.No;
                clusterTable.Columns = new List<ClusterTable.Column>();
                int colIndex = 0;
                foreach (var column in tableData.Columns)
                {
                    var c = new ClusterTable.Column
                    {
                        Name = column.Name,
                        Key = column.Key,
                        ColumnType = column.Type,
                        Index = colIndex + 1,
                    };
                    clusterTable.Columns.Add(c);
                    ++colIndex;
                }
                clusterTable.Rows = new List<ClusterTable.Row>();
                foreach (var tableRow in tableData.Rows)
                {
                    var r = new ClusterTable.Row { };
                    r.Name = tableRow.Name;
                    r.Index = tableRow.No;
                    r.Cells = new List<ClusterTable.Cell>();
                    colIndex = 0;
                    foreach (var tableCluster in tableRow.Clusters)
                    {
                        var c = new ClusterTable.Cell { };
                        c.SheetNo = tableCluster.SheetNo;
                        c.Index = tableCluster.ClusterId;
                        // GetCluster shifts the 1-based table sheet number to the dictionary's
                        // 0-based key. The first cluster it cannot find ends that row: the rest of
                        // the row's clusters are not added, but the row itself still is.
                        var cluster = GetCluster(tableCluster.SheetNo, tableCluster.ClusterId, blankClustersDict);
                        if (cluster == null)
                        {
                            break;
                        }
                        c.Name = cluster.Name;
                        r.Cells.Add(c);
                        // Columns are matched by position, so a row must not hold more clusters
                        // than the table has columns. Each row overwrites the column's
                        // ClusterType, so the last row processed sets it.
                        var col = clusterTable.Columns[colIndex];
                        col.ClusterType = cluster.ClusterType.ToString();
                        if (col.Cells == null) col.Cells = new List<ClusterTable.Cell>();
                        col.Cells.Add(c);
                        ++colIndex;
                    }
                    clusterTable.Rows.Add(r);
                }
                // TableIndex is nullable and read with .Value. Dictionary.Add throws if two tables
                // share a No.
                tableDictionary.Add(clusterTable.TableIndex.Value, clusterTable);
            }

            return tableDictionary;
        }

        /// <summary>
        /// get from value
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <param name="clIndex"></param>
        /// <param name="clusterDictionary"></param>
        /// <returns></returns>
        public static LibConMas.ImageDb.BlankCluster GetCluster(int sheetNo, int clIndex, Dictionary<int, Dictionary<int, LibConMas.ImageDb.BlankCluster>> clusterDictionary)
        {
            LibConMas.ImageDb.BlankCluster cluster = null;
            // The outer dictionary is keyed by 0-based sheet, while sheetNo arrives 1-based:
            // sheetNo 2 reads key 1. The inner dictionary is keyed by cluster index unchanged.
            // Null means either key is missing.
            if (clusterDictionary.ContainsKey(sheetNo - 1))
            {
                var clDictionary = clusterDictionary[sheetNo - 1];
                if (clDictionary.ContainsKey(clIndex))
                {
                    cluster = clDictionary[clIndex];
                }
            }

            return cluster;
        }

        /// <summary>
        /// convert to mapping
        /// </summary>
        /// <param name="number"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Mapping ToMapping(int number, MappingRow row)
        {
            // The caller's running number becomes No, and DuplicationJudgment is stored as Unique.
            return new Mapping
            {
                No = number,
                AreaNo = row.AreaNo,
                DividedNo = row.DividedNo,
                SheetNo = row.SheetNo,
                ClusterIndex = row.ClusterIndex,
                OutputColumnNo = row.OutputColumnNo,
                MatchingColumnNo = row.MatchingColumnNo,
                Unique = row.DuplicationJudgment,
            };
        }

        /// <summary>
        /// convert to view models
        /// </summary>
        /// <param name="mapping"></param>
        /// <param name="idDict"></param>
        /// <returns></returns>
        public static MappingRow FromMapping(Mapping mapping, Dictionary<int, Guid> idDict)
        {
            // A mapping whose AreaNo is in idDict reuses that Guid, so all rows of one area share
            // an id. Otherwise a fresh Guid is made on every call and not stored back, so two
            // unknown mappings with the same AreaNo get different ids. No is not carried into the
            // row.
            var id = Guid.NewGuid();
            if (idDict.ContainsKey(mapping.AreaNo))
            {
                id = idDict[mapping.AreaNo];
            }

            return new MappingRow(id)
            {
                AreaNo = mapping.AreaNo,
                DividedNo = mapping.DividedNo,
                SheetNo = mapping.SheetNo,
                ClusterIndex = mapping.ClusterIndex,
                OutputColumnNo = mapping.OutputColumnNo,
                MatchingColumnNo = mapping.MatchingColumnNo,
                DuplicationJudgment = mapping.Unique,
            };
        }

        /// <summary>
        /// generate mapping rows
        /// </summary>
        /// <param name="mappings"></param>
        /// <param name="idDict"></param>
        /// <returns></returns>
        public static IEnumerable<MappingRow> GenerateMappingRow(this IEnumerable<Mapping> mappings, Dictionary<int, Guid> idDict)
        {
            // Lazy: every enumeration builds new MappingRow objects and new Guids for areas
            // missing from idDict.
            return mappings.Select(m => FromMapping(m, idDict));
        }

        /// <summary>
        /// Normalize
        /// </summary>
        /// <param name="clusters"></param>
        /// <returns></returns>
        public static IEnumerable<EdgeOCRCluster> Normalize(IEnumerable<EdgeOCRCluster> clusters)
        {
            // Lazy; each cluster is changed in place and the same instance is returned.
            return clusters.Select(cluster => Normalize(cluster));
        }

        /// <summary>
        /// normalize
        /// </summary>
        /// <param name="cluster"></param>
        /// <returns></returns>
        public static EdgeOCRCluster Normalize(EdgeOCRCluster cluster)
        {
            // Step one drops a DivideValue whose TargetData is null or empty. This is looser than
            // RemoveEmptyDivideSetting, which also drops lists where no entry has a DividedNo.
            if (cluster.Areas != null && cluster.Areas.Count() > 0)
            {
                foreach (var area in cluster.Areas)
                {
                    if (area.DivideValue != null)
                    {
                        if (area.DivideValue.TargetData == null || area.DivideValue.TargetData.Count == 0)
                        {
                            area.DivideValue = null;
                        }
                    }
                }
            }

            var mappings = GetMappings(cluster);
            // Step two applies only when output goes to clusters. A mapping with a ClusterIndex
            // but no SheetNo is given the EdgeOCR cluster's own sheet. Example: cluster on sheet 2
            // and mapping {SheetNo null, ClusterIndex 7} gives SheetNo 2. Mappings without a
            // ClusterIndex keep a null SheetNo, and a null MappingSettings makes the comparison
            // false.
            if (cluster.MappingSettings?.OutputMode == ScanDataDestination.Cluster && mappings.Any())
            {
                foreach (var mapping in mappings)
                {
                    if (!mapping.SheetNo.HasValue)
                    {
                        if (mapping.ClusterIndex.HasValue)
                        {
                            mapping.SheetNo = cluster.SheetNo;
                        }
                    }
                }
            }

            return cluster;
        }

        /// <summary>
        /// 日付判定有効確認
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool IsVaildDateDetermination(this DateDetermination d)
        {
            // False for null. True as soon as any one of the four range or bound strings is
            // non-empty, so a single filled bound is enough.
            return d != null
                && (!string.IsNullOrEmpty(d.RangeEarliestCluster)
                 || !string.IsNullOrEmpty(d.RangeLatestCluster)
                 || !string.IsNullOrEmpty(d.Earliest)
                 || !string.IsNullOrEmpty(d.Latest));
        }

        /// <summary>
        /// Load regular expressions by category
        /// </summary>
        /// <returns>list</returns>
        private static Dictionary<ReadingCategory, string> LoadRegExStrings()
        {
            ////List取得
            Dictionary<string, string[]> dic = CommonHelperMethods.ResourceTSVtoKeyValueArray("RegExStringByReadingCategory.txt");

            // Each enum name is looked up as a key in the resource table. Only names whose entry
            // has more than two values get an expression, taken from position 2. Categories
            // without a usable entry are left out of the result, not stored as empty.
            var reCategories = (ReadingCategory[])Enum.GetValues(typeof(ReadingCategory));

            var result = new Dictionary<ReadingCategory, string>();
            foreach (var readingCategory in reCategories)
            {
                string strKey = readingCategory.ToString(); // Get ReadingCategory name.

                // Check if keys exist
                if (dic.ContainsKey(strKey) && dic[strKey].Count() > regexStringColumnIndex)
                {
                    result.Add(readingCategory, dic[strKey][regexStringColumnIndex]);
                }
            }

            return result;
        }

        /// <summary>
        /// Get regular expression from reading category
        /// </summary>
        /// <param name="readingCategory">reading category</param>
        /// <returns>regular expression</returns>
        public static string GetRegExStringByCategory(ReadingCategory readingCategory)
        {
            // Loaded once, on first use. Categories missing from the table stay missing, and later
            // calls return an empty string for them without reloading.
            if (EdgeOCRMethods._regExStringByCategories == null)
            {
                ////リソースからロードする
                _regExStringByCategories = LoadRegExStrings();
            }

            if (_regExStringByCategories.ContainsKey(readingCategory))
            {
                return _regExStringByCategories[readingCategory];
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns if category mapping is default mapping
        /// </summary>
        /// <param name="category">reading category</param>
        /// <returns>true: default</returns>
        public static bool IsMappingDefault(ReadingCategory category)
        {
            // This and the checks below are membership tests against fixed category or
            // cluster-type sets, so one value can belong to several sets at once.
            return EdgeOCRValueDefinition.MappingTextCategory.Contains(category);
        }

        /// <summary>
        /// Returns barcode or not
        /// </summary>
        /// <param name="category">reading category</param>
        /// <returns>true: barcode category</returns>
        public static bool IsBarcode(this ReadingCategory category)
        {
            return EdgeOCRValueDefinition.BarcodeCategory.Contains(category);
        }

        /// <summary>
        /// Returns if category uses dictionary target
        /// </summary>
        /// <param name="category">reading category</param>
        /// <returns>true: use dictionary target category</returns>
        public static bool IsUseDictionaryTarget(ReadingCategory category)
        {
            return EdgeOCRValueDefinition.UseDictionaryTargetCategory.Contains(category);
        }

        /// <summary>
        /// Tells whether the category is in the set that takes part in matching-table lookups.
        /// </summary>
        public static bool IsMatchingTableTarget(ReadingCategory category)
        {
            return EdgeOCRValueDefinition.MatchingTableCategory.Contains(category);
        }

        /// <summary>
        /// Returns if clusters type is Edge OCR Cluster and use all output.
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: all output category</returns>
        public static bool IsEdgeOCRClusterAllOutput(LibConMas.ImageDb.ClusterType type)
        {
            // These cluster-type checks work the same way, testing the type against one set each.
            return EdgeOCRValueDefinition.EdgeOCRClusterAllOutputCategory.Contains(type);
        }

        /// <summary>
        /// Returns if clusters type is Edge OCR Cluster and use default output.
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: default output category</returns>
        public static bool IsEdgeOCRClusterOutputDefault(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.EdgeOCRClusterOutputCategoryDefault.Contains(type);
        }

        /// <summary>
        /// Returns if clusters type is Edge OCR Cluster and dateTime output.
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: dateTime output category</returns>
        public static bool IsEdgeOCRClusterOutputDateTime(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.EdgeOCRClusterOutputCategoryDateTime.Contains(type);
        }

        /// <summary>
        /// Returns if clusters type is Edge OCR Cluster and time output.
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: time output category</returns>
        public static bool IsEdgeOCRClusterOutputTime(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.EdgeOCRClusterOutputCategoryTime.Contains(type);
        }

        /// <summary>
        /// Returns if clusters type is Edge OCR Cluster and use image picture.
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: use image output category</returns>
        public static bool IsEdgeOCRClusterOutputImage(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.EdgeOCRClusterOutputCategoryImage.Contains(type);
        }

        /// <summary>
        /// Returns if can be used with table
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: can be used with table</returns>
        public static bool IsClusterTypeThatCanBeUsedWithTable(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.ClusterTypesThatCanBeUsedWithTable.Contains(type);
        }

        /// <summary>
        /// Returns if can be used with collation data table
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: can be used with table</returns>
        public static bool IsClusterTypeThatCanBeUsedWithCollationDataTable(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.ClusterTypesThatCanBeUsedWithCollationDataTable.Contains(type);
        }

        /// <summary>
        /// Returns if can be used with date determination in function of time of reading
        /// </summary>
        /// <param name="type">blank cluster type</param>
        /// <returns>true: can be used with date determination in function of time of reading</returns>
        public static bool IsEdgeOCRClusterOfDateDeterminationInBasedOnTimeOfReading(LibConMas.ImageDb.ClusterType type)
        {
            return EdgeOCRValueDefinition.EdgeOCRClusterOfDateDeterminationInBasedOnTimeOfReading.Contains(type);
        }

        /// <summary>
        /// covert from condition
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CanvasChild FromCondition(this ReadingCondition condition)
        {
            // Null when the condition has no rectangle, so callers must skip such conditions when
            // building the canvas.
            var canvasRect = condition.Rect;
            if (canvasRect == null)
            {
                return null;
            }
            // A rectangle with equal left and right or equal top and bottom has no area, so it is
            // moved to its default position before being copied.
            if (canvasRect.Right == canvasRect.Left || canvasRect.Bottom == canvasRect.Top)
            {
                condition.SetRectToDefaultPosition();
            }
            // The canvas keeps width and height while the condition keeps right and bottom edges.
            // Example: Left 10, Right 60 gives Width 50. ReadingConditionId is the link
            // SetRectsToConditions uses to find the condition again.
            var canvasChild = new CanvasChild.Rect(canvasRect)
            {
                ReadingConditionId = condition.ID,
                Left = canvasRect.Left,
                Top = canvasRect.Top,
                Width = canvasRect.Right - canvasRect.Left,
                Height = canvasRect.Bottom - canvasRect.Top,
                Index = canvasRect.No
            };

            return canvasChild;
        }

        /// <summary>
        /// set CanvasRect to Condition
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="rect"></param>
        public static void SetRectToCondition(ReadingCondition condition, CanvasChild.Rect rect)
        {
            var canvasRect = condition.Rect;
            if (canvasRect != null)
            {
                // Reverses FromCondition: Left 10 and Width 50 give Right 60. Nothing changes when
                // the condition has no rectangle.
                canvasRect.Left = rect.Left;
                canvasRect.Top = rect.Top;
                canvasRect.Right = rect.Left + rect.Width;
                canvasRect.Bottom = rect.Top + rect.Height;
            }
        }

        /// <summary>
        /// set CanvasRects to Conditions
        /// </summary>
        /// <param name="conditions"></param>
        /// <param name="rects"></param>
        public static void SetRectsToConditions(this IEnumerable<ReadingCondition> conditions, IEnumerable<CanvasChild.Rect> rects)
        {
            foreach (var rect in rects)
            {
                // Each rect goes to the first condition with its ID, and rects with no matching
                // condition are ignored. The conditions sequence is searched again for every rect.
                var target = conditions.FirstOrDefault(c => c.ID == rect.ReadingConditionId);
                if (target != null)
                {
                    EdgeOCRMethods.SetRectToCondition(target, rect);
                }
            }
        }

        /// <summary>
        /// Extracts an edge ocr sheet id and cluster id.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="currentSheetId">The current sheet id.</param>
        /// <returns>Result (sheetId, clusterId) if parse succeed. </returns>
        public static (int, int)? ExtractSheetIdAndClusterId(string value, int currentSheetId)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            try
            {
                // Only whole-string matches count: "S<sheet>C<cluster>" or "C<cluster>", with
                // capital letters and no spaces. The returned sheet is 0-based. Example: "S2C15"
                // gives (1, 15), and "C7" with currentSheetId 3 gives (2, 7). Any other text
                // returns null.
                Match matcheForConcatenateSheetNoAndIndex = Regex.Match(value, @"^S(\d+)C(\d+)$");
                Match matcheForIndexOnly = Regex.Match(value, @"^C(\d+)$");
                if (matcheForConcatenateSheetNoAndIndex.Success)
                {
                    // TryParse leaves 0 when the digits overflow int, so "S99999999999C1" gives
                    // sheet -1.
                    int.TryParse(matcheForConcatenateSheetNoAndIndex.Groups[1].Value, out var sheetId);
                    int.TryParse(matcheForConcatenateSheetNoAndIndex.Groups[2].Value, out var clusterId);

                    return (sheetId - 1, clusterId);
                }
                else if (matcheForIndexOnly.Success)
                {
                    int.TryParse(matcheForIndexOnly.Groups[1].Value, out var clusterId);

                    return (currentSheetId - 1, clusterId);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return null;
        }

        /// <summary>
        /// Edge OCR の出力先 Cluster が他の機能で使われているかチェックする。
        /// </summary>
        /// <param name="clusterIdTuple">対象 Cluster</param>
        /// <param name="context">MainContext</param>
        /// <returns>エラーメッセージ</returns>
        public static string CheckEdgeOCROutputClusterIsUsedByOtherFeature(ClusterIdentification clusterIdTuple, MainContextReference context)
        {
            // One checker covers one cluster and twelve feature patterns, each paired with its own
            // message. An empty return means no conflict; otherwise the message is whatever the
            // checker reports after a failed Check.
            var checker = context.CreateChecker();
            checker.AddTargetCluster(clusterIdTuple)
                .Add(ClustersCheckPattern.DeviceCodeDecomposition, _msgLimEdgeOCROutputClusterDCD, true)
                .Add(ClustersCheckPattern.MasterParentChild, _msgLimEdgeOCROutputClusterCMPC, true)
                .Add(ClustersCheckPattern.PinningSetting, _msgLimEdgeOCROutputClusterPTS, true)
                .Add(ClustersCheckPattern.CarbonCopyTo, _msgLimEdgeOCROutputClusterCCD, true)
                .Add(ClustersCheckPattern.MoveCopyTo, _msgLimEdgeOCROutputClusterMCD, true)
                .Add(ClustersCheckPattern.NetworkPior, _msgLimEdgeOCROutputClusterPCN, true)
                .Add(ClustersCheckPattern.AutomaticallyNumbering, _msgLimEdgeOCROutputClusterAutoNum, true)
                .Add(ClustersCheckPattern.ExternalSystemCoordination, _msgLimEdgeOCROutputClusterExt, true)
                .Add(ClustersCheckPattern.InputRestrictionSetting, _msgLimEdgeOCROutputClusterInputRes, true)
                .Add(ClustersCheckPattern.AutomaticallyInputSetting, _msgLimEdgeOCROutputClusterAutoInput, true)
                .Add(ClustersCheckPattern.VoiceRecognitionDictionary, _msgLimEdgeOCROutputClusterVoiceRecogDict, true)
                .Add(ClustersCheckPattern.Table, _msgLimEdgeOCROutputClusterTableSetting, true);
            if (!checker.Check())
            {
                return checker.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// The check edge o c r output table cluster is used by other feature.
        /// </summary>
        /// <param name="clusterIdTuple">The cluster id.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CheckEdgeOCROutputTableClusterIsUsedByOtherFeature(ClusterIdentification clusterIdTuple, MainContextReference context)
        {
            // For clusters inside an output table. The pattern set differs from the single-cluster
            // check: Network, CarbonCopy and MoveCopy are checked instead of the "To" variants,
            // and there are no voice-dictionary or table patterns.
            var checker = context.CreateChecker();
            checker.AddTargetCluster(clusterIdTuple)
                .Add(ClustersCheckPattern.Network, CommonResource.NetworkCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.CarbonCopy, CommonResource.CarbonCopyCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.MoveCopy, CommonResource.MoveSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.DeviceCodeDecomposition, CommonResource.DeviceCodeDecompositionCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.MasterParentChild, CommonResource.CustomMaterParentChildSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.PinningSetting, CommonResource.PinningTableSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.AutomaticallyNumbering, CommonResource.AutoNumberSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.ExternalSystemCoordination, CommonResource.ExternalSystemCoordinationSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.InputRestrictionSetting, CommonResource.InputRestrictionSettingCannotBeUsedInEdgeOCRsTable, true)
                .Add(ClustersCheckPattern.AutomaticallyInputSetting, CommonResource.AutomaticallyInputSettingCannotBeUsedInEdgeOCRsTable, true);
            if (!checker.Check())
            {
                return checker.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// The check edge o c r matching table cluster is used by other feature.
        /// </summary>
        /// <param name="clusterIdTuple">The cluster id.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CheckEdgeOCRMatchingTableClusterIsUsedByOtherFeature(ClusterIdentification clusterIdTuple, MainContextReference context)
        {
            // Matching-table clusters are checked against the pinning pattern only.
            var checker = context.CreateChecker();
            checker.AddTargetCluster(clusterIdTuple)
                .Add(ClustersCheckPattern.PinningSetting, CommonResource.PinningTableSettingCannotBeUsedInEdgeOCRsTable, true);
            if (!checker.Check())
            {
                return checker.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// The check edge o c r output table is used by other feature.
        /// </summary>
        /// <param name="tableNo">The table no.</param>
        /// <param name="context">The context.</param>
        /// <param name="getMessageMethod">The check method for each cluster.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CheckEdgeOCROutputTableIsUsedByOtherFeature(int tableNo, MainContextReference context, Func<ClusterIdentification, MainContextReference, string> getMessageMethod)
        {
            // Empty string when the context has no tables or tableNo is not among them.
            if (context.TableDataList == null || !context.TableDataList.Any())
            {
                return string.Empty;
            }

            var tableData = context.TableDataList.FirstOrDefault(td => td.No == tableNo);
            if (tableData != null)
            {
                // Get every cluster id from table
                var searchResult = tableData.Rows
                                            .SelectMany(row => row.Clusters)
                                            .Select(tc => new ClusterIdentification { Index = tc.ClusterId, SheetNo = tc.SheetNo })
                                            .Select(clId => getMessageMethod(clId, context))
                                            .Where(m => !string.IsNullOrEmpty(m));

                if (searchResult.Any())
                {
                    return searchResult.First();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The check edge o c r table numbers.
        /// </summary>
        /// <param name="tableNumbers">The table numbers.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CheckEdgeOCRTableNumbers(IEnumerable<int> tableNumbers, MainContextReference context)
        {
            // Lazy, so FirstOrDefault stops at the first table that reports a conflict and later
            // tables are not checked. The ?? covers only the case where no table reports one.
            var searchResult = tableNumbers.Select(no => CheckEdgeOCROutputTableIsUsedByOtherFeature(no, context, CheckEdgeOCROutputTableClusterIsUsedByOtherFeature))
                            .Where(m => !string.IsNullOrEmpty(m));
            return searchResult.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// The check edge o c r matching table number.
        /// </summary>
        /// <param name="tableNumber">The table number.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string CheckEdgeOCRMatchingTableNumber(int tableNumber, MainContextReference context)
        {
            // The same table walk, but each cluster gets only the pinning check.
            return CheckEdgeOCROutputTableIsUsedByOtherFeature(tableNumber, context, CheckEdgeOCRMatchingTableClusterIsUsedByOtherFeature);
        }

        /// <summary>
        /// Get cluster from table column
        /// </summary>
        /// <param name="table">The cluster table.</param>
        /// <param name="colNo">The column number.</param>
        /// <returns>The list of cluster.</returns>
        public static IEnumerable<ClusterIdentification> GetOfClusterIdsFromTableColumn(ClusterTable table, int colNo)
        {
            // Get every cluster id from column
            var column = table.Columns.FirstOrDefault(col => col.Index == colNo);
            // colNo is compared with the 1-based Column.Index, not the list position. An unknown
            // column yields nothing. Nothing runs until the result is enumerated.
            if (column == null)
            {
                yield break;
            }

            var clIds = column.Cells ?? Enumerable.Empty<ClusterTable.Cell>();

            foreach (var clId in clIds)
            {
                yield return GetClusterIdentification(clId.SheetNo, clId.Index);
            }
        }

        /// <summary>
        /// Get Cluster id
        /// </summary>
        /// <param name="sheetNo">The sheet number.</param>
        /// <param name="clusterIndex">The cluster index.</param>
        /// <returns>The Cluster id.</returns>
        public static ClusterIdentification GetClusterIdentification(int sheetNo, int clusterIndex)
        {
            return new ClusterIdentification
            {
                SheetNo = sheetNo,
                Index = clusterIndex,
            };
        }

        /// <summary>
        /// Get every cluster id from table
        /// </summary>
        /// <param name="table">The cluster table</param>
        /// <returns>The cluster id</returns>
        public static IEnumerable<ClusterIdentification> GetClusterIdsFromTable(this ClusterTable table)
        {
            // A null table yields an empty sequence. Ids come out row by row, with sheet numbers
            // as stored in the cells.
            if (table != null)
            {
                foreach (var row in table.Rows)
                {
                    foreach (var clId in row.Cells)
                    {
                        yield return GetClusterIdentification(clId.SheetNo, clId.Index);
                    }
                }
            }
        }

        /// <summary>
        /// The is there cluster used by voice recognition dictionary.
        /// </summary>
        /// <param name="clusters">The clusters.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string IsThereClusterUsedByVoiceRecognitionDictionary(this IEnumerable<ClusterIdentification> clusters, MainContextReference context)
        {
            // All given clusters share one checker and one voice-recognition-dictionary pattern.
            // The first failing cluster's message is returned, or an empty string.
            var checker = context.CreateChecker();
            checker.AddTargetClusters(clusters);
            checker.Add(ClustersCheckPattern.VoiceRecognitionDictionary, CommonResource.DeleteTheVoiceRecognitionDictionaryFirst, true);

            if (!checker.Check())
            {
                return checker.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// The add edge o c r locked pattern to. After this use by User locked cluster.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string AddEdgeOCRLockedPatternTo(string text)
        {
            // Calling this twice changes nothing the second time. text must not be null, because
            // Regex.IsMatch throws on null input.
            if (IsMatchEdgeOCRLockedPattern(text))
            {
                return text;
            }

            StringBuilder strBuilder = new StringBuilder(text);
            // The ';' separator is added only between existing text and the marker. Examples: ""
            // gives "EdgeOCRLocked=1", and both "A=1" and "A=1;" give "A=1;EdgeOCRLocked=1".
            if (text.Length > 0 && text.Last() != ';')
            {
                strBuilder.Append(";");
            }

            strBuilder.Append(EdgeOCRLockedPattern);
            return strBuilder.ToString();
        }

        /// <summary>
        /// This is for delete EdgeOCRLocked pattern.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The string.</returns>
        public static string GetTextEdgeOCRLockedPatternRemoved(string text)
        {
            // Two passes. The first removes the marker together with its following ';'. The second
            // removes one trailing ';' only when a non-';' character comes before it. Example:
            // "A=1;EdgeOCRLocked=1" becomes "A=1;" and then "A=1". "EdgeOCRLocked=1;B=2" becomes
            // "B=2". A text that was "A=1;" before locking comes back as "A=1".
            return Regex.Replace(ReplaceEdgeOCRLockedPattern(text, string.Empty), @"(?<=[^;]);$", string.Empty);
        }

        /// <summary>
        /// The replace edge ocrlocked pattern.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="newWord">The new word.</param>
        /// <returns>The replaced text.</returns>
        public static string ReplaceEdgeOCRLockedPattern(string text, string newWord)
        {
            // Every occurrence is replaced, each together with one ';' directly after it if
            // present.
            return Regex.Replace(text, EdgeOCRLockedPattern + ";?", newWord);
        }

        /// <summary>
        /// The is match edge ocrlocked pattern.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The true when pattern found.</returns>
        public static bool IsMatchEdgeOCRLockedPattern(string text)
        {
            // True whenever the marker appears anywhere in the text; the optional ';' does not
            // affect the result.
            return Regex.IsMatch(text, EdgeOCRLockedPattern + ";?");
        }

        /// <summary>
        /// The has mapping.
        /// </summary>
        /// <param name="edgeOCRCluster">The edge o c r cluster.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool HasMapping(EdgeOCRCluster edgeOCRCluster)
        {
            // True only when every link down to Mappings exists and at least one mapping is
            // present.
            return edgeOCRCluster.MappingSettings != null
                && edgeOCRCluster.MappingSettings.MappingData != null
                && edgeOCRCluster.MappingSettings.MappingData.Mappings != null
                && edgeOCRCluster.MappingSettings.MappingData.Mappings.Any();
        }

        /// <summary>
        /// The add edge o c r locked parameter.
        /// EdgeOCRLockedという文字列が画像の入力値設定１に書いてあると、すでにロックして居る事になり、保存ができないようになります。ロックは向こう側で上げ下げしてます。
        /// </summary>
        /// <param name="context">The context.</param>
        public static void AddEdgeOCRLockedParameter(MainContextReference context)
        {
            // 全クラスタを取得
            var clusters = GetAllClusters(context);

            // Every marker on every sheet is cleared first and then re-added from the current
            // settings. A field that is no longer an output of a locked cluster therefore loses
            // its lock.
            RemoveEdgeOCRLockedPattern(clusters);

            foreach (var edgeOCRCluster in context.EdgeOCRClusters)
            {
                var setting = edgeOCRCluster.MappingSettings;
                if (HasMapping(edgeOCRCluster))
                {
                    // Output fields are marked only for the Uneditable lock state. The AreaNo 31
                    // mapping below is marked whatever the lock state.
                    if (setting.IsLocked == ScanDataLocked.Uneditable)
                    {
                        if (setting.OutputMode == ScanDataDestination.Cluster)
                        {
                            var mappings = setting.MappingData.Mappings;
                            foreach (var mapping in mappings)
                            {
                                if (mapping.ClusterIndex != null)
                                {
                                    // A mapping without its own sheet uses the EdgeOCR cluster's
                                    // sheet. Blank clusters count sheets from 0, hence SheetNo +
                                    // 1. Example: EdgeOCR cluster on sheet 2 and mapping {SheetNo
                                    // null, ClusterIndex 4} mark the blank cluster with SheetNo 1
                                    // and Index 4.
                                    int sheetNo = mapping.SheetNo ?? edgeOCRCluster.SheetNo;

                                    // AreaNo 31 is excluded here because the block after the lock
                                    // check handles it for every mapped cluster.
                                    if (mapping.ClusterIndex != null && mapping.AreaNo != 31)
                                    {
                                        int index = mapping.ClusterIndex.Value;
                                        var bClust = clusters.FirstOrDefault(c => c.SheetNo + 1 == sheetNo && c.Index == index);

                                        if (bClust != null)
                                        {
                                            bClust.InputParameter = AddEdgeOCRLockedPatternTo(bClust.InputParameter);
                                        }
                                    }
                                }
                            }
                        }
                        else if (setting.OutputMode == ScanDataDestination.Table)
                        {
                            // 使われているTableのインデックスをまず取得
                            var tableNumbers = new List<int>();
                            // Output, unmatched-data and date-time-error tables are locked, but
                            // the matching table is not. A null array contributes nothing.
                            tableNumbers.AddRange(setting.OutputTableNo ?? EdgeOCRMethods.emptyIntegers);
                            tableNumbers.AddRange(setting.UnmatchedDataTableNo ?? EdgeOCRMethods.emptyIntegers);
                            tableNumbers.AddRange(setting.DateTimeValidationErrorsTableNo ?? EdgeOCRMethods.emptyIntegers);
                            var clustersInTargetTable = GetClustersInTables(tableNumbers, context);

                            // GetClustersInTables returns null, not an empty sequence, when the
                            // context has no tables.
                            if (clustersInTargetTable != null)
                            {
                                foreach (var tableCluster in clustersInTargetTable)
                                {
                                    tableCluster.InputParameter = AddEdgeOCRLockedPatternTo(tableCluster.InputParameter);
                                }
                            }
                        }
                    }

                    // Runs for every cluster with mappings, locked or not and in either output
                    // mode. Its target sheet falls back to the EdgeOCR cluster's sheet, as above.
                    var evidenceMapping = setting.MappingData.Mappings.FirstOrDefault(m => m.AreaNo == 31);
                    if (evidenceMapping != null)
                    {
                        // ClusterIndex is nullable, and a null never equals an int index, so a
                        // mapping without an index marks nothing.
                        var aClust = clusters.FirstOrDefault(c =>
                            c.SheetNo + 1 == (evidenceMapping.SheetNo ?? edgeOCRCluster.SheetNo)
                            && c.Index == evidenceMapping.ClusterIndex);

                        if (aClust != null && !IsMatchEdgeOCRLockedPattern(aClust.InputParameter))
                        {
                            aClust.InputParameter = AddEdgeOCRLockedPatternTo(aClust.InputParameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove edge o c r locked pattern
        /// </summary>
        /// <param name="sheets">sheets</param>
        public static void RemoveEdgeOCRLockedPattern(IEnumerable<LibConMas.ImageDb.BlankReport> sheets)
        {
            // Flattens all sheets' clusters and strips the marker from each.
            RemoveEdgeOCRLockedPattern(sheets.SelectMany(sheet => sheet.Clusters));
        }

        /// <summary>
        /// Remove edge o c r locked pattern
        /// </summary>
        /// <param name="clusters">IEnumerable<LibConMas.ImageDb.BlankCluster></param>
        public static void RemoveEdgeOCRLockedPattern(IEnumerable<LibConMas.ImageDb.BlankCluster> clusters)
        {
            foreach (var cluster in clusters)
            {
                // Only texts that contain the marker are rewritten, so other clusters keep their
                // InputParameter exactly as it was.
                if (IsMatchEdgeOCRLockedPattern(cluster.InputParameter))
                {
                    var text = GetTextEdgeOCRLockedPatternRemoved(cluster.InputParameter);

                    // 保存した場合は入室値設定１にEdgeOCRLocked=1;を保存しないのでviewにある値も変更する。
                    cluster.InputParameter = text;
                }
            }
        }

        /// <summary>
        /// Lazy; it reads context.Sheets again on every enumeration, so it always reflects the
        /// current sheets.
        /// </summary>
        private static IEnumerable<LibConMas.ImageDb.BlankCluster> GetAllClusters(MainContextReference context)
        {
            return context.Sheets.SelectMany(s => s.Clusters);
        }

        /// <summary>
        /// get all clusters from table
        /// </summary>
        /// <param name="tableNumbers"></param>
        /// <param name="mainContextReference"></param>
        /// <returns></returns>
        public static IEnumerable<LibConMas.ImageDb.BlankCluster> GetClustersInTables(IEnumerable<int> tableNumbers, MainContextReference mainContextReference)
        {
            // Null rather than empty when there are no tables; callers check for it. Table numbers
            // that match no table are ignored.
            var tableDataList = mainContextReference.TableDataList;
            if (tableDataList == null || !tableDataList.Any())
            {
                return null;
            }

            var targetTables = tableDataList.Where(t => tableNumbers.Contains(t.No));
            // Table data sheets are 1-based and blank cluster sheets 0-based, hence c.SheetNo + 1.
            // Contains depends on ClusterIdentification comparing equal by SheetNo and Index. The
            // lazy id list is rebuilt for each blank cluster tested.
            var targetTableClusters
                = targetTables.SelectMany(t => t.Rows.SelectMany(r => r.Clusters))
                              .Select(tc => new ClusterIdentification() { SheetNo = tc.SheetNo, Index = tc.ClusterId });
            return GetAllClusters(mainContextReference).Where(c => targetTableClusters.Contains(new ClusterIdentification() { SheetNo = c.SheetNo + 1, Index = c.Index }));
        }

        /// <summary>
        /// Get all maaings in cluster
        /// </summary>
        /// <param name="edgeOCRCluster">The cluster</param>
        /// <returns>The mappings</returns>
        public static IEnumerable<Mapping> GetMappings(this EdgeOCRCluster edgeOCRCluster)
        {
            // Yields nothing if any link is null. The live Mapping objects are yielded, so
            // changing one changes the settings, which Normalize and the renumbering code rely on.
            var mappingSettings = edgeOCRCluster.MappingSettings;
            if (mappingSettings != null && mappingSettings.MappingData != null && mappingSettings.MappingData.Mappings != null)
            {
                foreach (var mapping in mappingSettings.MappingData.Mappings)
                {
                    yield return mapping;
                }
            }
        }

        public static LibConMas.ImageDb.BlankCluster GetClusterThatIsEdgeOCRCluster(IEnumerable<LibConMas.ImageDb.BlankCluster> blankClusters, EdgeOCRCluster edgeOCRCluster)
        {
            // First throws InvalidOperationException when no blank cluster on the EdgeOCR
            // cluster's sheet (0-based, hence + 1) has its index.
            return blankClusters.First(c => (c.SheetNo + 1) == edgeOCRCluster.SheetNo && c.Index == edgeOCRCluster.ClusterIndex);
        }

        /// <summary>
        /// The concat table numbers.
        /// </summary>
        /// <param name="mappingSettings">The mapping settings.</param>
        /// <returns>The <see cref="IEnumerable{int}"/>.</returns>
        public static IEnumerable<int> ConcatTableNumbers(this MappingSettings mappingSettings)
        {
            // Order is output, unmatched, then date-time-error tables. Duplicates are kept and the
            // matching table is left out.
            var outputTableNumbers = mappingSettings.OutputTableNo ?? new int[] { };
            var unmatchedDataTableNumbers = mappingSettings.UnmatchedDataTableNo ?? new int[] { };
            var dateTimeValidtionErrorTableNumbers = mappingSettings.DateTimeValidationErrorsTableNo ?? new int[] { };
            return outputTableNumbers.Concat(unmatchedDataTableNumbers).Concat(dateTimeValidtionErrorTableNumbers);
        }

        /// <summary>
        /// The get table numbers that are used as edge o c r table.
        /// </summary>
        /// <param name="edgeOCRClusters">The edge o c r clusters.</param>
        /// <param name="wantToMatchingTableNo">The want to matching table no.</param>
        /// <returns>The <see cref="IEnumerable{int}"/>.</returns>
        public static IEnumerable<int> GetTableNumbersThatAreUsedAsEdgeOCRTable(IEnumerable<EdgeOCRCluster> edgeOCRClusters, bool wantToMatchingTableNo = true)
        {
            // Distinct removes tables shared by several clusters or listed twice in one cluster.
            return edgeOCRClusters.SelectMany(edgeOCRCluster => GetTableNumbersThatAreUsedAsEdgeOCRTable(edgeOCRCluster, wantToMatchingTableNo)).Distinct();
        }

        /// <summary>
        /// The get table numbers that are used as edge o c r table.
        /// </summary>
        /// <param name="edgeOCRCluster">The edge o c r cluster.</param>
        /// <param name="wantToMatchingTableNo">The want to matching table no.</param>
        /// <returns>The <see cref="IEnumerable{int}"/>.</returns>
        public static IEnumerable<int> GetTableNumbersThatAreUsedAsEdgeOCRTable(EdgeOCRCluster edgeOCRCluster, bool wantToMatchingTableNo = true)
        {
            // Same order as ConcatTableNumbers, plus the matching table when requested and set.
            // The result is lazy and may repeat numbers. Example: output [1, 2], unmatched null,
            // date-time [2], matching 5 give 1, 2, 2, 5; the plural overload reduces this to 1, 2,
            // 5.
            var mappingSettings = edgeOCRCluster.MappingSettings;
            if (mappingSettings == null)
            {
                return EdgeOCRMethods.EmptyIntArray;
            }
            var outputTableNumbers = mappingSettings.OutputTableNo;
            if (outputTableNumbers == null)
            {
                outputTableNumbers = EdgeOCRMethods.EmptyIntArray;
            }
            var unmatchedDataTableNumbers = mappingSettings.UnmatchedDataTableNo ?? EdgeOCRMethods.EmptyIntArray;
            var dateTimeValidtionErrorTableNumbers = mappingSettings.DateTimeValidationErrorsTableNo ?? EdgeOCRMethods.EmptyIntArray;
            var result = outputTableNumbers.Concat(unmatchedDataTableNumbers).Concat(dateTimeValidtionErrorTableNumbers);
            if (wantToMatchingTableNo)
            {
                if (mappingSettings.MatchingTableNo.HasValue)
                {
                    result = result.Append(mappingSettings.MatchingTableNo.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Remove null TargetData from both Area.DivideValue.TargetData and Area.DivideValue.
        /// </summary>
        /// <param name="setting">EdgeOCRSetting object.</param>
        public static void RemoveEmptyDivideSetting(this EdgeOCRSetting setting)
        {
            // Called on save. A DivideValue is kept only if at least one TargetData entry has a
            // DividedNo, and then it is kept whole, entries without DividedNo included. Example:
            // TargetData [{DividedNo null}] survives Normalize on read but is cleared here.
            foreach (var cluster in setting.EdgeOcrClusters)
            {
                if (cluster.Areas != null)
                {
                    if (cluster.Areas.Any())
                    {
                        foreach (var area in cluster.Areas)
                        {
                            if (area.DivideValue != null)
                            {
                                if (area.DivideValue.TargetData != null && area.DivideValue.TargetData.Any(td => td.DividedNo.HasValue))
                                {
                                    continue;
                                }

                                area.DivideValue = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A lazy iterator: nothing changes until the result is enumerated. Only clusters whose
        /// sheet is a key in sheetNumUpdateDictionary are updated and yielded, so sheets that keep
        /// their number must be mapped to themselves, or their clusters are left out of the result.
        /// </summary>
        public static IEnumerable<EdgeOCRCluster> FollowUpWhenRenumbering(IEnumerable<EdgeOCRCluster> edgeOCRClusters, Dictionary<int, int> sheetNumUpdateDictionary, Dictionary<ClusterIdentification, int> clusterIndexUpdateDictionary)
        {
            foreach (var eCl in edgeOCRClusters)
            {
                if (sheetNumUpdateDictionary.ContainsKey(eCl.SheetNo))
                {
                    var s = sheetNumUpdateDictionary[eCl.SheetNo];
                    // The index lookup key combines the new sheet with the old index.
                    ClusterIdentification clId = new ClusterIdentification { SheetNo = s, Index = eCl.ClusterIndex };
                    var i = eCl.ClusterIndex;
                    // When any index changes are given, a cluster whose new-sheet/old-index key is
                    // missing is skipped and not yielded. Example: sheets {2 → 3} and indexes {(3,
                    // 5) → 4} turn sheet-2 cluster 5 into sheet 3, index 4, while sheet-2 cluster
                    // 6 is dropped. With no index changes, indexes stay.
                    if (clusterIndexUpdateDictionary.Any())
                    {
                        if (!clusterIndexUpdateDictionary.ContainsKey(clId))
                        {
                            continue;
                        }
                        i = clusterIndexUpdateDictionary[clId];
                    }

                    eCl.SheetNo = s;
                    eCl.ClusterIndex = i;
                    // Both follow-ups run after SheetNo is updated, so where a reference has no
                    // sheet of its own they use the cluster's new sheet.
                    _followUpWhenRenumberingClustersUsedByDateDeterminnation(eCl, sheetNumUpdateDictionary, clusterIndexUpdateDictionary);
                    _followUpWhenRenumberingClustersUsedByOutput(eCl, sheetNumUpdateDictionary, clusterIndexUpdateDictionary);
                    yield return eCl;
                }
            }
        }

        private static void _followUpWhenRenumberingClustersUsedByDateDeterminnation(EdgeOCRCluster edgeOCRCluster, Dictionary<int, int> sheetNumUpdateDictionary,  Dictionary<ClusterIdentification, int> clusterIndexUpdateDictionary)
        {
            // Collects date determinations from each area and from barcode target data; target
            // data of non-barcode areas is not included. Each address field is then rewritten
            // through its own setter.
            int defaultSheetNo = edgeOCRCluster.SheetNo;
            var areas = edgeOCRCluster.Areas;
            if (areas == null || !areas.Any())
            {
                return;
            }

            var dateDeterminations = areas.Where(area => area.DateDetermination != null).Select(area => area.DateDetermination)
                                     .Concat(areas.Where(area => HasTargetData(area))
                                                  .SelectMany(area => area.DivideValue.TargetData)
                                                  .Where(td => td.DateDetermination != null)
                                                  .Select(td => td.DateDetermination));
            foreach (var dd in dateDeterminations)
            {
                EdgeOCRMethods.ConvertNewClusterAddress(dd.RangeEarliestCluster, str => dd.RangeEarliestCluster = str, sheetNumUpdateDictionary, clusterIndexUpdateDictionary, defaultSheetNo);
                EdgeOCRMethods.ConvertNewClusterAddress(dd.RangeLatestCluster, str => dd.RangeLatestCluster = str, sheetNumUpdateDictionary, clusterIndexUpdateDictionary, defaultSheetNo);
                EdgeOCRMethods.ConvertNewClusterAddress(dd.Earliest, str => dd.Earliest = str, sheetNumUpdateDictionary, clusterIndexUpdateDictionary, defaultSheetNo);
                EdgeOCRMethods.ConvertNewClusterAddress(dd.Latest, str => dd.Latest = str, sheetNumUpdateDictionary, clusterIndexUpdateDictionary, defaultSheetNo);
            }
        }

        /// <summary>
        /// convert from old value to new value and set new value by using action
        /// </summary>
        /// <param name="oldValue">EdgeOCR value</param>
        /// <param name="setAction">new value setter</param>
        /// <param name="sheetNumUpdateDictionary">key: old sheetNumber; value : new sheetNumber</param>
        /// <param name="clusterIndexUpdateDictionary">key: ClusterIdentification; value: new cluster Index</param>
        /// <param name="defaultSheetNo">this parameter use oldValue is without sheetNumber</param>
        private static void ConvertNewClusterAddress(string oldValue, Action<string> setAction, Dictionary<int, int> sheetNumUpdateDictionary, Dictionary<ClusterIdentification, int> clusterIndexUpdateDictionary, int defaultSheetNo)
        {
            // Empty addresses are left as they are.
            if (string.IsNullOrEmpty(oldValue))
            {
                return;
            }

            // A sheetless address takes defaultSheetNo. A result equal to DefaultValue means the
            // text could not be read as an address, and it is left untouched.
            var clId = CommonHelperMethods.FromS1C1(oldValue, defaultSheetNo);
            if (clId == ClusterIdentification.DefaultValue)
            {
                return;
            }

            var oldSheetNo = clId.SheetNo;
            var oldIndex = clId.Index;
            // An address on an unmapped sheet, or on one mapped to -1, is cleared to an empty
            // string.
            if (sheetNumUpdateDictionary.ContainsKey(oldSheetNo) && sheetNumUpdateDictionary[oldSheetNo] != -1 /* deleted sheet */)
            {
                var s = sheetNumUpdateDictionary[oldSheetNo];
                ClusterIdentification newClId = new ClusterIdentification { SheetNo = s, Index = oldIndex };
                var i = oldIndex;
                // Index changes are looked up by new sheet and old index. If the key is missing
                // while other index changes exist, the reference is cleared. With no index changes
                // and the same sheet, the original text is kept as written. Example: "S2C5" with
                // sheets {2 → 3} and no index changes is rewritten through ToS1C1 as sheet 3,
                // index 5.
                if (clusterIndexUpdateDictionary.ContainsKey(newClId))
                {
                    i = clusterIndexUpdateDictionary[newClId];
                }
                else
                {
                    if (clusterIndexUpdateDictionary.Any())
                    {
                        setAction(string.Empty);
                        return;
                    }
                    else if (s == oldSheetNo)
                    {
                        return;
                    }
                }

                setAction(CommonHelperMethods.ToS1C1(new ClusterIdentification { SheetNo = s, Index = i }));
            }
            else
            {
                setAction(string.Empty);
            }
        }

        private static void _followUpWhenRenumberingClustersUsedByOutput(EdgeOCRCluster edgeOCRCluster, Dictionary<int, int> sheetNumUpdateDictionary, Dictionary<ClusterIdentification, int> clusterIndexUpdateDictionary)
        {
            // Only cluster-output mappings point at fields; in table output mode nothing is
            // rewritten.
            if (edgeOCRCluster.MappingSettings == null || edgeOCRCluster.MappingSettings.OutputMode != ScanDataDestination.Cluster)
            {
                return;
            }

            foreach (var map in GetMappings(edgeOCRCluster))
            {
                // A mapping without its own sheet uses the cluster's sheet, and mappings without
                // an index are skipped.
                int oldSheetNo = map.SheetNo ?? edgeOCRCluster.SheetNo;
                var oldIndex = map.ClusterIndex;
                if (oldIndex == null)
                {
                    continue;
                }

                // An unmapped or deleted sheet clears both SheetNo and ClusterIndex.
                if (sheetNumUpdateDictionary.ContainsKey(oldSheetNo) && sheetNumUpdateDictionary[oldSheetNo] != -1 /* deleted sheet */)
                {
                    var s = sheetNumUpdateDictionary[oldSheetNo];
                    ClusterIdentification newClId = new ClusterIdentification { SheetNo = s, Index = oldIndex.Value };
                    // Nothing changes when the sheet keeps its number and no index changes are
                    // given. A listed key sets both values. A sheet change without a listed key
                    // moves only the sheet and keeps the index, unlike ConvertNewClusterAddress,
                    // which clears it. Same sheet with an unlisted key clears only the index.
                    // Example: {2 → 3} with no index changes turns (2, 7) into (3, 7).
                    if (s != oldSheetNo || clusterIndexUpdateDictionary.Any())
                    {
                        if (clusterIndexUpdateDictionary.ContainsKey(newClId))
                        {
                            map.SheetNo = s;
                            map.ClusterIndex = clusterIndexUpdateDictionary[newClId];
                        }
                        else if (s != oldSheetNo)
                        {
                            map.SheetNo = s;
                        }
                        else
                        {
                            map.ClusterIndex = default(int?);
                        }
                    }
                }
                else
                {
                    map.SheetNo = default(int?);
                    map.ClusterIndex = default(int?);
                }
            }
        }

        /// <summary>
        /// remove invalid edge ocr clusters
        /// </summary>
        /// <param name="sheets"></param>
        /// <param name="edgeOcrSetting"></param>
        public static void RemoveInvalidEdgeOCRClusters(IEnumerable<LibConMas.ImageDb.BlankReport> sheets, EdgeOCRSetting edgeOcrSetting)
        {
            // A missing setting is a no-op.
            if (edgeOcrSetting == null)
            {
                return;
            }

            // Lazy; this is evaluated again for every EdgeOCR cluster tested below.
            var edgeOcrInReports = sheets.SelectMany(sheet => sheet.Clusters).Where(c => c.ClusterType == LibConMas.ImageDb.ClusterType.EdgeOCR);

            // Keeps only settings whose sheet (1-based, hence + 1) and index still belong to an
            // EdgeOCR-type blank cluster. ToList takes a snapshot first, because removing from the
            // list while the Where is still enumerating it would throw InvalidOperationException.
            foreach (var ec in edgeOcrSetting.EdgeOcrClusters.Where(ec => !edgeOcrInReports.Any(edgeOcr => (edgeOcr.SheetNo + 1) == ec.SheetNo && edgeOcr.Index == ec.ClusterIndex)).ToList())
            {
                edgeOcrSetting.EdgeOcrClusters.Remove(ec);
            }
        }

        /// <summary>
        /// Used instead of a null table-number array in AddEdgeOCRLockedParameter. A zero-length
        /// array has no elements to change, so one shared instance can stand in everywhere.
        /// </summary>
        private static int[] emptyIntegers = new int[] { };

        /// <summary>
        /// empty array
        /// </summary>
        public static readonly int[] EmptyIntArray = new int[] { };
    }
}

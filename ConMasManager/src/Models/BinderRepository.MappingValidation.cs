/*
 * Checks binder mapping rows on a BinderMasterEditModel against definition data, and copies saved
 * mappings from the database back onto the model's rows. ValidateMapping resolves each row's
 * source sheet and cluster from the model's lists. It resolves the destination either from those
 * same lists (BinderType 0) or from the first destination top's XML definition and sheet records
 * (types 1 and 2). It yields a ValidationResult for the first broken link in each row, or when
 * IsValidMapping rejects the cluster_type pairing. MergeSavedMapping reads stored cluster and
 * table mappings through the connection from cm and writes their source settings and ReadOnly flag
 * onto matching rows.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Ionic.Zip;
using log4net;
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web;
using Newtonsoft.Json;
using Wellarix.BrilaTra.Properties.IRResources;
using Google.Apis.Logging;
using System.Data.Common;
using System.Web.Routing;

namespace ConMasManager.Models
{
    public partial class BinderRepository
    {

        #region - Binder mapping validation -

        /// <summary>
        /// This is an iterator, so nothing is checked until the caller enumerates it. The checks
        /// are nested, so each mapping row yields at most one result and stops at its first missing
        /// sheet, cluster or column. A BinderType other than 0, 1 or 2 yields nothing.
        /// </summary>
        public IEnumerable<ValidationResult> ValidateMapping(BinderMasterEditModel model)
        {
            if (model.BinderType == 0) // Edit Binder
            {
                // Rows without a source top org or a destination sheet number are unmapped and are
                // skipped rather than reported.
                foreach (var mapping in model.BinderMapping.Where(m => m.SrcDefTopOrg > 0 && m.DestDefSheetNo > 0))
                {
                    // There must be a source top with this org; if none matches, FirstOrDefault
                    // returns null and reading def_top_id throws NullReferenceException instead of
                    // yielding a result.
                    int srcDefTopId = model.SrcDefTops.Where(def => def.def_top_org == mapping.SrcDefTopOrg).FirstOrDefault().def_top_id;
                    // Sheet numbers are matched together with the resolved top id, because the
                    // same number can appear under different tops in model.DefSheets.
                    def_sheet srcSheet = model.DefSheets.Where(s => s.def_top_id == srcDefTopId && s.def_sheet_no == mapping.SrcDefSheetNo).FirstOrDefault();
                    if (srcSheet == null)
                    {
                        yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Sheet) + $"{IRResource.def_top_id}:{srcDefTopId} {IRResource.Sheet}:{mapping.SrcDefSheetNo}",new[] { "" });

                    }
                    else {
                        // Cluster ids are looked up only within the resolved sheet, through
                        // def_sheet_id.
                        def_cluster srcCluster = model.DefClusters.Where(c => c.def_sheet_id == srcSheet.def_sheet_id && c.cluster_id == mapping.SrcDefClusterId).FirstOrDefault();

                        if (srcCluster == null)
                        {
                            yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Cluster) + $"{IRResource.def_top_id}:{srcDefTopId} {IRResource.Sheet}:{mapping.SrcDefSheetNo} {IRResource.cluster_id}:{mapping.SrcDefClusterId}",new[] { "" });

                        }
                        else {
                            // The destination side uses the same shared DefSheets and DefClusters
                            // lists, so the model must load sheets and clusters for both source
                            // and destination tops. A missing destination top org throws here just
                            // as on the source side.
                            int destDefTopId = model.DestDefTops.Where(def => def.def_top_org == mapping.DestDefTopOrg).FirstOrDefault().def_top_id;
                            def_sheet destSheet = model.DefSheets.Where(s => s.def_top_id == destDefTopId && s.def_sheet_no == mapping.DestDefSheetNo).FirstOrDefault();

                            if (destSheet == null)
                            {
                                yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Sheet) + $"{IRResource.def_top_id}:{destDefTopId} {IRResource.Sheet}:{mapping.DestDefSheetNo}",new[] { "" });

                            }
                            else {
                                // Only once both clusters exist does the type check in
                                // IsValidMapping run.
                                def_cluster destCluster = model.DefClusters.Where(c => c.def_sheet_id == destSheet.def_sheet_id && c.cluster_id == mapping.DestDefClusterId).FirstOrDefault();

                                if (destCluster == null)
                                {
                                    yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Cluster) + $"{IRResource.def_top_id}:{destDefTopId} {IRResource.Sheet}:{mapping.DestDefSheetNo} {IRResource.cluster_id}:{mapping.DestDefClusterId}",new[] { "" });

                                }
                                else if (IsValidMapping(srcCluster, destCluster) == false)
                                {
                                    // The message names only the destination sheet and cluster,
                                    // since the source has already been shown to exist.
                                    yield return new ValidationResult($"{IRResource.MessageNotAllowedSetting} {IRResource.DestSheet}:{mapping.DestDefSheetNo} {IRResource.DestCluster}:{destCluster.cluster_id}",new[] { "" });
                                }
                            }
                        }
                    }
                }
            }
            else if (model.BinderType == 1 || model.BinderType == 2) //DailyReport or PropertyEditor
            {
                // Types 1 and 2 only ever use DestDefTops[0], so an empty list throws. This read
                // and the sheet read below go to the database through cm on every call. Only the
                // id and number fields of the sheets are requested.
                XElement xConMas = XElement.Parse(DefTopManager.Select(cm, model.DestDefTops[0].def_top_id, new string[] { DefTopManager.FieldName.XmlData }).XmlData);
                IEnumerable<DefSheet> destSheets = DefSheetManager.SelectByDefTopId(cm, model.DestDefTops[0].def_top_id, new string[] { DefSheetManager.FieldName.DefSheetId, DefSheetManager.FieldName.DefSheetNo });

                // This is a whole-binder rule: at least one row must map the DailyReportCluster's
                // sheet and cluster to a table. A miss yields one result, but the per-row checks
                // still run.
                if (model.BinderMapping.Any(
                      m => m.SrcDefSheetNo == model.DailyReportCluster.SheetNo
                        && m.SrcDefClusterId == model.DailyReportCluster.ClusterId
                        && m.DestTableNo > 0) == false)
                {
                    yield return new ValidationResult(IRResource.MessageNotExistMappingForDailyReportCluster + $"{IRResource.SheetNo}:{model.DailyReportCluster.SheetNo} {IRResource.cluster_id}:{model.DailyReportCluster.ClusterId}",new[] { "" });
                }

                // Here the destination is a table column rather than a sheet cluster, so rows are
                // filtered on DestTableNo instead of DestDefSheetNo.
                foreach (var mapping in model.BinderMapping.Where(m => m.SrcDefTopOrg > 0 && m.DestTableNo > 0))
                {
                    int srcDefTopId = model.SrcDefTops.Where(def => def.def_top_org == mapping.SrcDefTopOrg).FirstOrDefault().def_top_id;
                    def_sheet srcSheet = model.DefSheets.Where(s => s.def_top_id == srcDefTopId && s.def_sheet_no == mapping.SrcDefSheetNo).FirstOrDefault();
                    if (srcSheet == null)
                    {
                        yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Sheet) + $"{IRResource.def_top_id}:{srcDefTopId} {IRResource.Sheet}:{mapping.SrcDefSheetNo}",new[] { "" });
                    }
                    else {
                        def_cluster srcCluster = model.DefClusters.Where(c => c.def_sheet_id == srcSheet.def_sheet_id && c.cluster_id == mapping.SrcDefClusterId).FirstOrDefault();

                        if (srcCluster == null)
                        {
                            yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Cluster) + $"{IRResource.def_top_id}:{srcDefTopId} {IRResource.Sheet}:{mapping.SrcDefSheetNo} {IRResource.cluster_id}:{mapping.SrcDefClusterId}",new[] { "" });
                        }
                        else {
                            // The query walks top/tables/table/rows/row/clusters/cluster. It picks
                            // the table whose no text equals the table number as a string, then
                            // the cluster whose columnKey equals the row's key. For example,
                            // DestTableNo 3 matches a no element of "3" but not "03". A table
                            // without a no element throws.
                            var xDestCluster = (from x in xConMas.Elements("top").Elements("tables").Elements("table").Where(x => x.Element("no").Value == mapping.DestTableNo.ToString())
                                                 .Elements("rows")
                                                 .Elements("row")
                                                 .Elements("clusters")
                                                 .Elements("cluster")
                                                .Where(x => x.Element("columnKey").Value == mapping.DestColumnKey)
                                                select x).FirstOrDefault();

                            if (xDestCluster == null)
                            {
                                // The column name is used only for the message, and DefColumns
                                // must contain this key. Otherwise the dereference throws.
                                var columnName = model.DefColumns.Where(c => c.ColumnKey == mapping.DestColumnKey).FirstOrDefault().ColumnName;
                                yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.ColumnDef) + $"{IRResource.Column}:{columnName}",new[] { "" });

                            }
                            else {
                                // The XML cluster's sheetNo text is parsed with int.Parse, which
                                // throws FormatException on non-numeric text. The result is
                                // matched against the sheets loaded from the database, not against
                                // model.DefSheets.
                                DefSheet destSheet = destSheets.Where(s => s.DefSheetNo == int.Parse(xDestCluster.Element("sheetNo").Value)).FirstOrDefault();

                                if (destSheet == null)
                                {
                                    yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Sheet) + $"{IRResource.def_top_id}:{model.DestDefTops[0].def_top_id} {IRResource.Sheet}:{ xDestCluster.Element("sheetNo").Value}",new[] { "" });

                                }
                                else {
                                    // The cluster used for the type check comes from the
                                    // DefColumns entry, not from the XML. The XML only proves the
                                    // column is placed and supplies the sheet number and clusterId
                                    // shown in messages.
                                    DefColumn destColumn = model.DefColumns.Where(c => c.ColumnKey == mapping.DestColumnKey).FirstOrDefault();
                                    def_cluster destCluster = destColumn?.Cluster;
                                    if (destCluster == null)
                                    {
                                        yield return new ValidationResult(string.Format(IRResource.MessageNotExistFor, IRResource.Cluster) + $"{IRResource.def_top_id}:{model.DestDefTops[0].def_top_id} {IRResource.Sheet}:{ xDestCluster.Element("sheetNo").Value} {IRResource.cluster_id}:{ xDestCluster.Element("clusterId").Value}",new[] { "" });

                                    }
                                    else {
                                        if (IsValidMapping(srcCluster, destCluster) == false)
                                        {
                                            // The null-conditional on destColumn cannot matter
                                            // here, because destCluster was non-null and so
                                            // destColumn was found.
                                            yield return new ValidationResult($"{IRResource.MessageNotAllowedSetting} {IRResource.Table}:{mapping.DestTableNo} {IRResource.Column}:{destColumn?.ColumnName}",new[] { "" });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// cluster_typeをもとにバインダーマスターのマッピングを対象外とするか判定する
        /// </summary>
        /// <param name="srcCluster"></param>
        /// <param name="destCluster"></param>
        /// <returns></returns>
        private bool IsValidMapping(def_cluster srcCluster, def_cluster destCluster)
        {
            // isValid is only changed in the final branch; every other branch returns directly.
            bool isValid = true;

            // A Calculate source may feed a KeyboardText or InputNumeric destination even though
            // the types differ. It is rejected only when the destination's AutoNumber parameter is
            // "1". For example, Calculate to InputNumeric with AutoNumber "0" returns true.
            if (srcCluster.cluster_type != destCluster.cluster_type &&
                (srcCluster.cluster_type == "Calculate" && destCluster.cluster_type == "KeyboardText" ||
                srcCluster.cluster_type == "Calculate" && destCluster.cluster_type == "InputNumeric"))
            {
                var destDictInputParam = new InputParametersDictionary(destCluster.input_parameter);
                if (destDictInputParam.ValueOf("AutoNumber") == "1")
                {
                    return false;
                } else
                {
                    return true;
                }
            }
            else if (srcCluster.cluster_type != destCluster.cluster_type)
            {
                // Any other type mismatch is rejected outright.
                return false;
            }
            else if (BinderConstants.MAPPING_EXCLUDE_CLUSTER_TYPE.Contains(destCluster.cluster_type))
            {
                // Matching types are still rejected when the destination type is listed in
                // BinderConstants.MAPPING_EXCLUDE_CLUSTER_TYPE.
                return false;
            }
            else
            {
                // A KeyboardText-to-KeyboardText mapping is allowed only when the destination's
                // AutoNumber is not "1". Other matching, non-excluded types always pass.
                if (destCluster.cluster_type == "KeyboardText")
                {
                    var dictInputParam = new InputParametersDictionary(destCluster.input_parameter);
                    if (dictInputParam.ValueOf("AutoNumber") == "1")
                    {
                        isValid = false;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// 保存済みのマッピング情報を編集画面のマッピングマスターと照らし合わせて、
        /// 一致するRowに転送元の設定を反映する
        /// </summary>
        public void MergeSavedMapping(BinderMasterEditModel model)
        {
            // A binder id below 1 has no stored mappings, so the model rows keep their defaults
            // and the database is not touched.
            if (model.BinderDefId < 1)
                return;

            // The connection is opened only if needed and is not closed here, so it stays open
            // after the method returns.
            if (cm.GetConnection().State != ConnectionState.Open)
                cm.GetConnection().Open();

            // A single command on that connection serves both selects. Disposing it at the end of
            // the using block does not close the connection.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();

                //cluster
                foreach (BinderDefMappingCluster mapping in BinderDefMappingClusterManager.SelectByBinderDefId(cmd, model.BinderDefId))
                {
                    // Saved mappings whose source or destination top is no longer among the
                    // model's tops are ignored.
                    if (model.SrcDefTops.Any(s => s.def_top_org == mapping.SrcDefTopOrg) &&
                        model.DestDefTops.Any(d => d.def_top_org == mapping.DestDefTopOrg))
                    {
                        // Saved cluster mappings are matched to rows by destination top org, sheet
                        // number and cluster id. Only the first matching row is updated, and a
                        // saved mapping with no matching row is dropped.
                        BinderDefMapping target = model.BinderMapping.Where(
                                                    m => m.DestDefTopOrg == mapping.DestDefTopOrg
                                                    && m.DestDefSheetNo == mapping.DestDefSheetNo
                                                    && m.DestDefClusterId == mapping.DestDefClusterId
                                                ).FirstOrDefault();

                        if (target != null)
                        {
                            // The saved source top, sheet and cluster must all still exist in the
                            // model's lists. If any step fails, the row keeps its unmapped
                            // defaults instead of pointing at a missing source.
                            def_top srcDefTop = model.SrcDefTops.Where(top => top.def_top_org == mapping.SrcDefTopOrg).FirstOrDefault();
                            if (srcDefTop != null)
                            {
                                def_sheet srcDefSheet = model.DefSheets.Where(s =>
                                                s.def_top_id == srcDefTop.def_top_id
                                                && s.def_sheet_no == mapping.SrcDefSheetNo)
                                                .FirstOrDefault();
                                if (srcDefSheet != null)
                                {
                                    def_cluster srcDefCluster = model.DefClusters.Where(c => c.def_sheet_id == srcDefSheet.def_sheet_id
                                                                                    && c.cluster_id == mapping.SrcDefClusterId)
                                                                                    .FirstOrDefault();
                                    if (srcDefCluster != null)
                                    {
                                        // Only the source fields and ReadOnly are copied; the
                                        // destination identity already matches by construction.
                                        target.SrcDefTopOrg = mapping.SrcDefTopOrg;
                                        target.SrcDefSheetNo = mapping.SrcDefSheetNo;
                                        target.SrcDefClusterId = mapping.SrcDefClusterId;
                                        target.ReadOnly = mapping.ReadOnly;
                                    }
                                }
                            }
                        }
                    }
                }

                //table
                foreach (BinderDefMappingTable mapping in BinderDefMappingTableManager.SelectByBinderDefId(cmd, model.BinderDefId))
                {
                    // Table mappings pass the same top filter and source checks as cluster
                    // mappings.
                    if (model.SrcDefTops.Any(s => s.def_top_org == mapping.SrcDefTopOrg) &&
                        model.DestDefTops.Any(d => d.def_top_org == mapping.DestDefTopOrg))
                    {
                        // Table mappings are matched by destination top org, table number and
                        // column key instead of sheet and cluster.
                        BinderDefMapping target = model.BinderMapping.Where(
                                                    m => m.DestDefTopOrg == mapping.DestDefTopOrg
                                                    && m.DestTableNo == mapping.DestTableNo
                                                    && m.DestColumnKey == mapping.DestColumnKey
                                                ).FirstOrDefault();

                        if (target != null)
                        {
                            def_top srcDefTop = model.SrcDefTops.Where(top => top.def_top_org == mapping.SrcDefTopOrg).FirstOrDefault();
                            if (srcDefTop != null)
                            {
                                def_sheet srcDefSheet = model.DefSheets.Where(s =>
                                                    s.def_top_id == srcDefTop.def_top_id
                                                    && s.def_sheet_no == mapping.SrcDefSheetNo)
                                                    .FirstOrDefault();
                                if (srcDefSheet != null)
                                {
                                    def_cluster srcDefCluster = model.DefClusters.Where(c => c.def_sheet_id == srcDefSheet.def_sheet_id
                                                                                    && c.cluster_id == mapping.SrcDefClusterId)
                                                                                    .FirstOrDefault();
                                    if (srcDefCluster != null)
                                    {
                                        // The same four fields are copied as for cluster mappings,
                                        // so a row matched by both loops keeps the table mapping's
                                        // values.
                                        target.SrcDefTopOrg = mapping.SrcDefTopOrg;
                                        target.SrcDefSheetNo = mapping.SrcDefSheetNo;
                                        target.SrcDefClusterId = mapping.SrcDefClusterId;
                                        target.ReadOnly = mapping.ReadOnly;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion - Binder mapping validation -
    }
}

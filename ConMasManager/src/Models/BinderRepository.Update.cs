/*
 * Saves a binder creation request in one database transaction. For each entry in
 * model.ReportBinders it inserts a binder record and its source form rows. When a destination form
 * is given, it also inserts a destination row and cluster and table mappings copied from the
 * binder definition, then rewrites readOnly flags in the destination form's XML. For types FIRST
 * and SECOND, each source form's XML first gets one fixed cluster marked read-only, and when
 * IsLabelCreate is true a label is created per binder and attached to its forms. After the loop,
 * the definition's creation condition is replaced with XML built by GetBinderCreateCondition, and
 * the transaction commits only after all of this succeeds.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票バインダー管理リポジトリクラス
    /// </summary>
    public partial class BinderRepository
    {
        /// <summary>
        /// 帳票バインダー管理のデータの保存を行う
        /// </summary>
        /// <param name="httpContext">コンテキスト</param>
        /// <param name="model">帳票バインダー管理のデータ作成モデルクラス</param>
        public void Update(ConMasHttpContext httpContext, BinderReportCreateModel model)
        {
            // コネクションが閉じている場合は開く
            if (cm.GetConnection().State != System.Data.ConnectionState.Open)
                cm.GetConnection().Open();

            // データ登録トランザクション開始
            using (DbTransaction trans = cm.GetConnection().BeginTransaction())
            {
                // One command object serves every manager call in the save, including the sequence
                // lookup for new binder ids, so all work runs on the same open connection.
                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = cm.GetConnection();

                    // The time is captured once so every row and XML update written in this save
                    // carries the same registration and update timestamp.
                    var now = DateTime.Now;

                    var labelRep = new LabelRepository(cm);

                    var csvDir = new Wellarix.BrilaTra.Common.BinderMappingOperator(cm, httpContext.UserInfo.UserId, httpContext.Request.UserHostAddress, Common.GetLocale(), false, "1");

                    // 帳票バインダー作成資格ごとのデータ登録
                    var index = 0;
                    // Each pass creates one binder; index counts the passes and drives both
                    // GetBinderDisplayName and the _FromDates lookup below.
                    foreach (var orgBinder in model.ReportBinders)
                    {
                        // The work reports that have dates (as PrepareGenerate takes them) are read
                        // by the binder's position in model.ReportBinders, so for binder types other
                        // than 0 the list must hold at least index + 1 entries or the initializer throws.
                        var _FromDates = model.WorkReports.Where(x => x.Dates != null).ToList();

                        // 該当する帳票バインダー作成資格のデータを出力帳票として登録
                        var binderRep = new BinderRep()
                        {
                            BinderRepId = BinderRepManager.GetNextBinderRepIdSeq(cmd),
                            BinderName = model.BinderName,
                            BinderDisplayName = GetBinderDisplayName(model, index),
                            BinderType = model.BinderType,
                            ReportYear = (model.BinderType != (int)BinderRep.BinderRepType.GENERAL) ? (int?)model.ReportYear : null,
                            ReportMonth = (model.BinderType != (int)BinderRep.BinderRepType.GENERAL) ? (int?)model.ReportMonth : null,
                            ReportFromDate = (model.BinderType != (int)BinderRep.BinderRepType.GENERAL) ? _FromDates[index].FromDate : null,
                            ReportToDate = (model.BinderType != (int)BinderRep.BinderRepType.GENERAL) ? _FromDates[index].ToDate : null,
                            ReportWeekNum = (model.BinderType == (int)BinderRep.BinderRepType.FIRST) ? _FromDates[index].WeekNum : null,
                            BinderDefId = model.BinderDefId,
                            EditStatusType = model.EditStatusType,
                            SysRegistTerm = httpContext.Request.UserHostAddress,
                            SysRegistUser = httpContext.UserInfo.UserId,
                            SysRegistTime = now,
                            SysUpdateTerm = httpContext.Request.UserHostAddress,
                            SysUpdateUser = httpContext.UserInfo.UserId,
                            SysUpdateTime = now,
                        };
                        // The binder row is inserted before its children, because every source,
                        // destination and mapping row below references binderRep.BinderRepId.
                        BinderRepManager.Insert(cmd, binderRep);

                        // Source rows are collected here and inserted in one call after the loop;
                        // an empty SrcRepTops passes an empty list.
                        var repSrc = new List<BinderRepSrc>();
                        foreach (var srcRepTop in orgBinder.SrcRepTops)
                        {
                            repSrc.Add(new BinderRepSrc()
                            {
                                BinderRepId = binderRep.BinderRepId,
                                RepTopOrg = srcRepTop.rep_top_org,
                                SysRegistTerm = httpContext.Request.UserHostAddress,
                                SysRegistUser = httpContext.UserInfo.UserId,
                                SysRegistTime = now,
                                SysUpdateTerm = httpContext.Request.UserHostAddress,
                                SysUpdateUser = httpContext.UserInfo.UserId,
                                SysUpdateTime = now,
                            });

                            // 期中・期末作成の場合、編集済みにしたいのは本社のみ
                            if (model.BinderType == (int)BinderRep.BinderRepType.FIRST || model.BinderType == (int)BinderRep.BinderRepType.SECOND)
                            {
                                // Only the XmlData field of the source form is read and later
                                // written back.
                                var xmlRepTop = RepTopManager.Select(cmd, srcRepTop.rep_top_id, new[] { RepTopManager.FieldName.XmlData });
                                var xTop = XElement.Parse(xmlRepTop.XmlData);
                                // Finds clusters with clusterDefId "1" on sheets with defId "501";
                                // every sheet and cluster visited must carry these attributes,
                                // since .Value is read directly.
                                var xCluster = xTop
                                    .Elements("top").Elements("sheets").Elements("sheet")
                                    .Where(x => x.Attribute("defId").Value == "501")
                                    .Elements("clusters").Elements("cluster").Where(x => x.Attribute("clusterDefId").Value == "1");
                                // Only the first match is changed; when none is found the source
                                // form is left as it was and no update is issued for it.
                                var cluster = xCluster.FirstOrDefault();
                                if (cluster != null)
                                {
                                    // The matched cluster must have a readOnly child element,
                                    // otherwise Element returns null and setting Value throws.
                                    cluster.Element("readOnly").Value = "1";
                                    xmlRepTop.XmlData = xTop.ToString();

                                    xmlRepTop.SysUpdateTerm = httpContext.Request.UserHostAddress;
                                    xmlRepTop.SysUpdateUser = httpContext.UserInfo.UserId;
                                    xmlRepTop.SysUpdateTime = now;
                                    xmlRepTop.SysUpdateUserName = httpContext.UserInfo.UserName;
                                    // The changed XML is written back with the audit fields set
                                    // above; the field list names only XmlData.
                                    RepTopManager.Update(cmd, xmlRepTop, new[] { RepTopManager.FieldName.XmlData });
                                }
                            }
                        }
                        BinderRepSrcManager.Insert(cmd, repSrc);


                        // Destination work runs only when at least one destination form is given,
                        // and only DestRepTops[0] is mapped; further entries still receive the
                        // label below.
                        if (orgBinder.DestRepTops != null && orgBinder.DestRepTops.Count > 0)
                        {
                            var repDest = new BinderRepDest()
                            {
                                BinderRepId = binderRep.BinderRepId,
                                RepTopOrg = orgBinder.DestRepTops[0].rep_top_org,
                                SysRegistTerm = httpContext.Request.UserHostAddress,
                                SysRegistUser = httpContext.UserInfo.UserId,
                                SysRegistTime = now,
                                SysUpdateTerm = httpContext.Request.UserHostAddress,
                                SysUpdateUser = httpContext.UserInfo.UserId,
                                SysUpdateTime = now,
                            };
                            BinderRepDestManager.Insert(cmd, repDest);

                            var mappingClusters = new List<BinderRepMappingCluster>();
                            // The binder definition's cluster mappings are copied once per source
                            // form whose def_top_org matches SrcDefTopOrg, so a definition shared by
                            // two source forms yields two sets of rows.
                            var defMappingClusters = BinderDefMappingClusterManager.SelectByBinderDefId(cmd, model.BinderDefId);
                            foreach (var srcRepTop in orgBinder.SrcRepTops)
                            {
                                // Sheet and cluster numbers come straight from the definition row,
                                // while the source side points at this form's rep_top_org and the
                                // destination side at the first destination form.
                                foreach (var defMappingCluster in defMappingClusters.Where(x => x.SrcDefTopOrg == srcRepTop.def_top_org))
                                {
                                    mappingClusters.Add(new BinderRepMappingCluster()
                                    {
                                        BinderRepId = binderRep.BinderRepId,
                                        SrcRepTopOrg = srcRepTop.rep_top_org,
                                        SrcRepSheetNo = defMappingCluster.SrcDefSheetNo,
                                        SrcRepClusterId = defMappingCluster.SrcDefClusterId,
                                        DestRepTopOrg = orgBinder.DestRepTops[0].rep_top_org,
                                        DestRepSheetNo = defMappingCluster.DestDefSheetNo,
                                        DestRepClusterId = defMappingCluster.DestDefClusterId,
                                        ReadOnly = defMappingCluster.ReadOnly,
                                        SysRegistTerm = httpContext.Request.UserHostAddress,
                                        SysRegistUser = httpContext.UserInfo.UserId,
                                        SysRegistTime = now,
                                        SysUpdateTerm = httpContext.Request.UserHostAddress,
                                        SysUpdateUser = httpContext.UserInfo.UserId,
                                        SysUpdateTime = now
                                    });
                                }
                            }
                            // Cluster mappings are stored first and kept in memory, because the
                            // loop below applies their ReadOnly values to the destination XML.
                            BinderRepMappingClusterManager.Insert(cmd, mappingClusters);

                            var mappingTables = new List<BinderRepMappingTable>();
                            var defMappingTables = BinderDefMappingTableManager.SelectByBinderDefId(cmd, model.BinderDefId);
                            // rowNo gives each source form its own destination table row, counted
                            // from 1 in SrcRepTops order. It advances even when a form has no
                            // matching table mapping, so with three forms where the second has
                            // none, rows 1 and 3 are used.
                            var rowNo = 1;
                            foreach (var srcRepTop in orgBinder.SrcRepTops)
                            {
                                foreach (var defMappingTable in defMappingTables.Where(x => x.SrcDefTopOrg == srcRepTop.def_top_org))
                                {
                                    mappingTables.Add(new BinderRepMappingTable()
                                    {
                                        BinderRepId = binderRep.BinderRepId,
                                        SrcRepTopOrg = srcRepTop.rep_top_org,
                                        SrcRepSheetNo = defMappingTable.SrcDefSheetNo,
                                        SrcRepClusterId = defMappingTable.SrcDefClusterId,
                                        DestRepTopOrg = orgBinder.DestRepTops[0].rep_top_org,
                                        DestTableNo = defMappingTable.DestTableNo,
                                        DestColumnKey = defMappingTable.DestColumnKey,
                                        DestRowNo = rowNo,
                                        ReadOnly = defMappingTable.ReadOnly,
                                        SysRegistTerm = httpContext.Request.UserHostAddress,
                                        SysRegistUser = httpContext.UserInfo.UserId,
                                        SysRegistTime = now,
                                        SysUpdateTerm = httpContext.Request.UserHostAddress,
                                        SysUpdateUser = httpContext.UserInfo.UserId,
                                        SysUpdateTime = now
                                    });
                                }
                                rowNo++;
                            }
                            BinderRepMappingTableManager.Insert(cmd, mappingTables);

                            // The destination XML is loaded once, every readOnly change is applied
                            // in memory, and a single update writes it back.
                            var xmlDestRepTop = RepTopManager.Select(cmd, orgBinder.DestRepTops[0].rep_top_id, new[] { RepTopManager.FieldName.XmlData });
                            var xDestTop = XElement.Parse(xmlDestRepTop.XmlData);

                            // For each cluster mapping, the sheet with defId equal to
                            // DestRepSheetNo and its cluster with clusterDefId equal to
                            // DestRepClusterId are looked up; a missing sheet or cluster is
                            // skipped.
                            foreach (var repMappingCluster in mappingClusters)
                            {
                                var xCluster = xDestTop.Elements("top").Elements("sheets").Elements("sheet")
                                                .Where(x => x.Attribute("defId").Value == repMappingCluster.DestRepSheetNo.ToString())
                                                .Elements("clusters").Elements("cluster").FirstOrDefault(x => x.Attribute("clusterDefId").Value == repMappingCluster.DestRepClusterId.ToString());
                                if (xCluster != null)
                                {
                                    // The mapping's ReadOnly value is written as its text form
                                    // into the cluster's readOnly element, which must exist.
                                    xCluster.Element("readOnly").Value = repMappingCluster.ReadOnly.ToString();
                                }
                            }

                            // Table mappings are applied after cluster mappings, so when both
                            // reach the same sheet cluster the table mapping's value is the one
                            // kept.
                            foreach (var repMappingTable in mappingTables)
                            {
                                // Collects every cluster in every row of the table whose defId
                                // equals DestTableNo, so all rows of that table are searched, not
                                // only the row given by DestRowNo.
                                var xTables = xDestTop.Elements("top").Elements("tables").Elements("table")
                                                .Where(x => x.Attribute("defId").Value == repMappingTable.DestTableNo.ToString())
                                                .Elements("rows").Elements("row").Elements("clusters").Elements("cluster");
                                // DestColumnKey is read as two parts joined by an underscore: for
                                // "3_12" a table cluster matches when sheetDefId is "3" and
                                // clusterDefId is "12". A key without an underscore makes the [1]
                                // index throw.
                                foreach (var xTableCluster in xTables.Where(x =>
                                        x.Attribute("sheetDefId").Value == repMappingTable.DestColumnKey.Split('_')[0] &&
                                        x.Attribute("clusterDefId").Value == repMappingTable.DestColumnKey.Split('_')[1]))
                                {
                                    // The flag is set on the sheet cluster that the table cluster
                                    // refers to, not on the table cluster element itself; several
                                    // rows referring to the same sheet cluster set it repeatedly
                                    // with the same value.
                                    var xCluster = xDestTop.Elements("top").Elements("sheets").Elements("sheet")
                                                    .Where(x => x.Attribute("defId").Value == xTableCluster.Attribute("sheetDefId").Value)
                                                    .Elements("clusters").Elements("cluster").FirstOrDefault(x => x.Attribute("clusterDefId").Value == xTableCluster.Attribute("clusterDefId").Value);
                                    if (xCluster != null)
                                    {
                                        xCluster.Element("readOnly").Value = repMappingTable.ReadOnly.ToString();
                                    }
                                }
                            }

                            // The edited tree is serialized back into XmlData before the audit
                            // fields and the single update below.
                            xmlDestRepTop.XmlData = xDestTop.ToString();
                            xmlDestRepTop.SysUpdateTerm = httpContext.Request.UserHostAddress;
                            xmlDestRepTop.SysUpdateUser = httpContext.UserInfo.UserId;
                            xmlDestRepTop.SysUpdateTime = now;
                            xmlDestRepTop.SysUpdateUserName = httpContext.UserInfo.UserName;
                            RepTopManager.Update(cmd, xmlDestRepTop, new[] { RepTopManager.FieldName.XmlData });
                        }

                        // Label creation is chosen once for the whole request, so every binder in
                        // model.ReportBinders gets its own label.
                        if (model.IsLabelCreate == true)
                        {
                            // The label is named after the binder's display name, with "…" used
                            // when that name is null or empty.
                            var label = new mst_label_def()
                            {
                                binder_rep_id = binderRep.BinderRepId,
                                label_name = string.IsNullOrEmpty(binderRep.BinderDisplayName) ? "…" : binderRep.BinderDisplayName,
                                label_icon_id = model.LabelIconId
                            };
                            // A null UpperLabelId is passed as -1; the returned id links the forms
                            // to the new label below.
                            var labelId = labelRep.CreateLabel(
                                cmd,
                                label,
                                LabelList.ReportMode.Rep,
                                "1",
                                httpContext.UserInfo.UserId,
                                model.UpperLabelId == null ? -1 : (int)model.UpperLabelId);
                            // The label is attached to every source form and every destination
                            // form, not only DestRepTops[0]; a null DestRepTops is treated as
                            // empty. This call is given cm rather than cmd.
                            RepLabelManager.Insert(cm, orgBinder.SrcRepTops.Concat(orgBinder.DestRepTops ?? Enumerable.Empty<rep_top>()).Select(x => new RepLabel()
                            {
                                rep_top_id = x.rep_top_id,
                                label_id = labelId
                            }));
                        }

                        // Incremented last so the next binder reads the next display name and the
                        // next date-bearing work report.
                        index++;
                    }

                    // After all binders are saved, the binder definition gets one update holding
                    // the creation condition XML and the same audit values.
                    BinderDefManager.Update(
                        cmd,
                        model.BinderDefId,
                        new Dictionary<string, object>()
                        {
                            { BinderDefManager.FieldName.BinderCreateCondition, GetBinderCreateCondition(model) },
                            { BinderDefManager.FieldName.SysUpdateTerm, httpContext.Request.UserHostAddress},
                            { BinderDefManager.FieldName.SysUpdateUser, httpContext.UserInfo.UserId},
                            { BinderDefManager.FieldName.SysUpdateTime, now},
                        });

                    // Nothing is committed before this point; an exception earlier leaves the
                    // transaction uncommitted when the using block disposes it.
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Builds the creation condition as a string of the form conmas/binder, holding the
        /// creation type, binder name, label settings and, for half-year types, report and
        /// exclusion settings.
        /// </summary>
        private string GetBinderCreateCondition(BinderReportCreateModel model)
        {
            var bindercreateConditionXml = new XElement("conmas");
            var binderCreateConditionBinderXml = new XElement("binder");

            // 作成種類（資格一覧）
            if (model.BinderType == (int)BinderRep.BinderRepType.GENERAL)
            {
                // createType is recorded only for GENERAL binders, and binderSetCount only when
                // the creation type is LIST.
                binderCreateConditionBinderXml.Add(new XElement("createType", model.CreateType));
                if (model.CreateType == (int)BinderRep.BinderCreateType.LIST)
                {
                    binderCreateConditionBinderXml.Add(new XElement("binderSetCount", model.BinderSetCount));
                }
            }

            // バインダー名
            binderCreateConditionBinderXml.Add(new XElement("binderName", model.BinderName));

            // The label element is always present with isLabelCreate as "1" or "0"; a null
            // UpperLabelId produces an empty upperLabelId element.
            var binderCreateConditionLabelXml = new XElement("label");
            {
                // ラベル作成有無
                binderCreateConditionLabelXml.Add(new XElement("isLabelCreate", model.IsLabelCreate ? "1" : "0"));

                // Parent label and icon are stored only when a label is created, matching when
                // Update uses them.
                if (model.IsLabelCreate == true)
                {
                    // 親ラベル
                    binderCreateConditionLabelXml.Add(new XElement("upperLabelId", model.UpperLabelId));

                    // ラベル文字色
                    binderCreateConditionLabelXml.Add(new XElement("labelIconId", model.LabelIconId));
                }
            }
            binderCreateConditionBinderXml.Add(binderCreateConditionLabelXml);


            // The report and excludes elements are written only for FIRST and SECOND, and
            // startWeek only for FIRST, which matches ReportWeekNum being set only for FIRST in
            // Update.
            if (model.BinderType == (int)BinderRep.BinderRepType.FIRST || model.BinderType == (int)BinderRep.BinderRepType.SECOND)
            {
                // 半期タイプ
                var binderCreateConditionReportXml = new XElement("report");
                {
                    // 年度
                    binderCreateConditionReportXml.Add(new XElement("year", model.ReportYear));
                    // 期末月
                    binderCreateConditionReportXml.Add(new XElement("month", model.ReportMonth));
                    // 作成週
                    if (model.BinderType == (int)BinderRep.BinderRepType.FIRST)
                    {
                        binderCreateConditionReportXml.Add(new XElement("startWeek", model.ReportStartWeek));
                    }
                }
                binderCreateConditionBinderXml.Add(binderCreateConditionReportXml);

                // 作成除外の設定
                var binderCreateConditionExcludeXml = new XElement("excludes");
                {
                    // Each exclusion kind adds its own exclude element with a type code; when none
                    // applies, an empty excludes element is still added.
                    if (model.IsExcludeWeeks == true)
                    {
                        var exclude = new XElement("exclude");
                        exclude.Add(new XElement("type", "1"));  // 除外週
                        // ExcludeWeeks is read as a list of flags, and the zero-based positions of
                        // the true entries are joined with commas: false, true, false, true gives
                        // "1,3".
                        var weekString = string.Join(",", model.ExcludeWeeks
                                            .Select((b, i) => new { IsExclude = b, Index = i })
                                            .Where(w => w.IsExclude == true).Select(w => w.Index));
                        exclude.Add(new XElement("week", weekString));
                        binderCreateConditionExcludeXml.Add(exclude);
                    }

                    if (model.IsExcludeDates == true)
                    {
                        var exclude = new XElement("exclude");
                        exclude.Add(new XElement("type", "2"));  // 除外日
                        // ExcludeDates is stored as given, with no parsing or validation here.
                        exclude.Add(new XElement("date", model.ExcludeDates));
                        binderCreateConditionExcludeXml.Add(exclude);
                    }

                    // The holiday exclusion carries only its type code and no further data.
                    if (model.IsExcludeHoliday == true)
                    {
                        var exclude = new XElement("exclude");
                        exclude.Add(new XElement("type", "3"));  // 祝日
                        binderCreateConditionExcludeXml.Add(exclude);
                    }
                }
                binderCreateConditionBinderXml.Add(binderCreateConditionExcludeXml);
            }
            // The binder element, with all children added in the order above, becomes the single
            // child of the conmas root.
            bindercreateConditionXml.Add(binderCreateConditionBinderXml);

            // The XML is returned as a string using XElement's default formatting, which indents
            // the elements.
            return bindercreateConditionXml.ToString();
        }
    }
}

/*
 * Turns a validation result XML into readable error messages, and runs generation input files
 * through AutoGenerateBiz so that each produced rep_top is attached to a ReportBinder as a source
 * or destination report. Each public GenerateSrcReport or GenerateDestReport overload opens the
 * connection of cm if needed and builds an AutoGenerateBiz. Some overloads first write dates into
 * placeholders in a file, and all then pass a read stream to the private GenerateReport.
 * GenerateReport runs the generation, throws on the first error it finds, and lazily yields one
 * rep_top per produced top id. Callers force that sequence with ToList and append the results.
 * GetValidateErrors stands apart from this path and only reads the XML and the model.
 */
namespace ConMasManager.Models
{
    using Wellarix.BrilaTra;
    using Wellarix.BrilaTra.API.Data;
    using Wellarix.BrilaTra.Biz.API;
    using Wellarix.BrilaTra.Properties.IRResources;
    using Wellarix.BrilaTra.WebPage;
    using Wellarix.Standard.Db;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    public partial class BinderRepository
    {
        /// <summary>
        /// バリデートエラーを取得
        /// </summary>
        /// <param name="xValidateResult">バリデート用XML</param>
        /// <param name="model">自動生成取込画面のデータ</param>
        /// <param name="clusterDateList">世代が日付業務版の場合のクラスター日付の配列を返却するパラメタ</param>
        /// <returns>バリデートエラーリスト</returns>
        private List<string> GetValidateErrors(XElement xValidateResult, BinderReportCreateModel model, out List<DateTime> clusterDateList)
        {
            // Messages are collected in a fixed order: prohibited templates, then sheet counts,
            // then cluster dates, then the errors of each top, sheet and cluster.
            var errorMessages = new List<string>();
            // Assigned up front so the out parameter holds an empty list after the early return
            // and for binder type 0, where no dates are gathered.
            clusterDateList = new List<DateTime>();

            // 一般エラー
            if (xValidateResult.Element("message") != null)
            {
                // The arg attribute fills {0} of the resource text, and a remark is appended after
                // one space; when a general message exists, it is returned alone and no other
                // check runs.
                var errorMessageArg = xValidateResult.Element("message").Attribute("arg") != null ? xValidateResult.Element("message").Attribute("arg").Value : string.Empty;
                var errorMessageRemark = xValidateResult.Element("message").Attribute("remark") != null ? " " + xValidateResult.Element("message").Attribute("remark").Value : string.Empty;
                errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xValidateResult.Element("message").Value), errorMessageArg) + errorMessageRemark);
                return errorMessages;
            }

            // Flags the file when any top's defTopId is not among model.SrcDefTops; int.Parse
            // expects every top to carry a numeric defTopId element.
            if (xValidateResult.Elements("top").Any(x => !model.SrcDefTops.Select(d => d.def_top_id).Contains(int.Parse(x.Element("defTopId").Value))))
            {
                // Added once, however many tops fail the check.
                errorMessages.Add(IRResource.MessageInvalidAutoGenerateFileByProhibitRep);
            }

            // 帳票IDごとの必要シート数
            foreach (var defTop in model.SrcDefTops)
            {
                // シート数
                int count = xValidateResult.Elements("top").Elements("defTopId").Select(x => int.Parse(x.Value)).Count(id => id == defTop.def_top_id);

                // 必要なシート数
                int sheetCount;
                // Each definition must appear exactly the required number of times. Type 0 takes
                // BinderSetCount. Other types take the total number of work report dates, so
                // reports with 3 and 2 dates require 5 tops per definition, and 4 tops with
                // defTopId 10 yield one message ending " ID:10".
                if (model.BinderType == 0)
                {
                    // BinderSetCount is a string here and must parse as an integer.
                    sheetCount = int.Parse(model.BinderSetCount);
                }
                else
                {
                    // Work reports whose Dates is null add nothing to the sum.
                    sheetCount = model.WorkReports.Where(wr => wr.Dates != null).Sum(wr => wr.Dates.Count());
                }

                // Too many and too few tops both raise the same message, which carries the
                // required count.
                if (count != sheetCount)
                {
                    errorMessages.Add(string.Format(IRResource.MessageRequiredInAutoGenerateFile, sheetCount) + " ID:" + defTop.def_top_id);
                }
            }

            // Binder types 1 and 2 are date based. The date cluster is chosen by comparing the XML
            // sheetNo and clusterId text with the ToString form of DailyReportCluster, so the text
            // must match exactly.
            if (model.BinderType == 1 || model.BinderType == 2)
            {
                // 対象クラスタ
                List<XElement> clusters = xValidateResult.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(x => x.Element("sheetNo").Value == model.DailyReportCluster.SheetNo.ToString() && x.Element("clusterId").Value == model.DailyReportCluster.ClusterId.ToString()).ToList();

                // Flattens all work report dates, in order and with any repeats, into the expected
                // set.
                var reportDates = model.WorkReports.Where(x => x.Dates != null).SelectMany(x => x.Dates).ToList();
                // Cluster values that do not parse as DateTime under the current culture are
                // dropped rather than reported; those kept are parsed a second time in Select.
                var clusterDates = clusters.Where(x =>
                {
                    DateTime date;
                    return DateTime.TryParse(x.Element("value").Value, out date);
                }).Select(x => DateTime.Parse(x.Element("value").Value)).ToList();

                // 存在しない日付
                var noneDates = reportDates.Where(d => !clusterDates.Contains(d)).Select(d => d.ToString("yyyy/MM/dd")).ToList();
                // Contains compares whole DateTime values, so a time part makes two values differ
                // even though both print the same yyyy/MM/dd.
                if (noneDates.Count() > 0)
                {
                    // Lists every missing expected date, comma separated inside parentheses after
                    // the resource message.
                    errorMessages.Add(string.Format("{0} ({1})", IRResource.MessageNotExistTargetDateInAutoGenerateFile, string.Join(",", noneDates)));
                }

                // 指定外の日付
                var invalidDates = clusterDates.Where(d => !reportDates.Contains(d)).Select(d => d.ToString("yyyy/MM/dd")).ToList();
                // Reports cluster dates that no work report asked for.
                if (invalidDates.Count() > 0)
                {
                    errorMessages.Add(string.Format("{0} ({1})", IRResource.MessageExistInvalidDateInAutoGenerateFile, string.Join(",", invalidDates)));
                }

                // 二重に指定された日付
                var duplicateDates = clusterDates.GroupBy(d => d).Where(d => d.Count() > 1).Select(g => g.Key.ToString("yyyy/MM/dd")).ToList();
                // Each date that occurs more than once in the clusters is listed only once.
                if (duplicateDates.Count() > 0)
                {
                    errorMessages.Add(string.Format("{0} ({1})", IRResource.MessageDuplicateTargetDateInAutoGenerateFile, string.Join(",", duplicateDates)));
                }

                // Hands back the parsed cluster dates in XML order, duplicates included.
                clusterDateList = clusterDates;
            }

            // 項目・クラスタコンストレインエラー
            foreach (var xTop in xValidateResult.Elements("top"))
            {
                // 一括生成ファイルエラー
                if (xTop.Attribute("errorMessage") != null)
                {
                    // Top level errors carry a resource key that Common.ReplaceAutoGenerateResouce
                    // turns into text; errorMessageArg, or an empty string, fills {0}.
                    var errorMessageArg = xTop.Attribute("errorMessageArg") != null ? xTop.Attribute("errorMessageArg").Value : string.Empty;
                    errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xTop.Attribute("errorMessage").Value), errorMessageArg));
                }

                #region 書類エラー
                // Checking for a first document element skips tops whose documents element is
                // empty.
                if (xTop.Element("documents") != null && xTop.Element("documents").Element("document") != null)
                {
                    foreach (var xDocument in xTop.Element("documents").Elements("document").Where(x => x.Attribute("errorMessage") != null))
                    {
                        // Two fixed codes map to spelling and required-field messages; any other
                        // code is resolved as a resource with an empty argument.
                        if (xDocument.Attribute("errorMessage").Value == "NONE_DOCUMENT")
                        {
                            errorMessages.Add(string.Format(IRResource.MSG_SPELL_MISS, IRResource.document_name));
                        }
                        else if (xDocument.Attribute("errorMessage").Value == "NONE_URL")
                        {
                            errorMessages.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.document_name_org));
                        }
                        else
                        {
                            errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xDocument.Attribute("errorMessage").Value), string.Empty));
                        }
                    }
                }
                #endregion

                #region スケジュールエラー
                if (xTop.Element("schedules") != null && xTop.Element("schedules").Element("schedule") != null)
                {
                    foreach (var xSchedule in xTop.Element("schedules").Elements("schedule").Where(x => x.Attribute("errorMessage") != null))
                    {
                        // Missing task and missing user codes use their own resources; other codes
                        // take their argument from errorMessageArg.
                        if (xSchedule.Attribute("errorMessage").Value == "NONE_EXSIST_TASK")
                        {
                            errorMessages.Add(IRResource.NONE_EXSIST_TASK);
                        }
                        else if (xSchedule.Attribute("errorMessage").Value == "NONE_EXSIST_USER")
                        {
                            errorMessages.Add(IRResource.NONE_EXSIST_USER);
                        }
                        else
                        {
                            var errorMessageArg = xSchedule.Attribute("errorMessageArg") != null ? xSchedule.Attribute("errorMessageArg").Value : string.Empty;
                            errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xSchedule.Attribute("errorMessage").Value), errorMessageArg));
                        }
                    }
                }
                #endregion

                #region 提出先版エラー
                // The notice element holds at most one error, read from its own attributes.
                if (xTop.Element("notice") != null)
                {
                    var xErrorElement = xTop.Element("notice");
                    if (xErrorElement.Attribute("errorMessage") != null)
                    {
                        var errorMessageArg = xErrorElement.Attribute("errorMessageArg") != null ? xErrorElement.Attribute("errorMessageArg").Value : string.Empty;
                        errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xErrorElement.Attribute("errorMessage").Value), errorMessageArg));
                    }
                }
                #endregion

                // Every top is expected to have a sheets element, because Elements is called on
                // the result of Element without a null check.
                foreach (var xSheet in xTop.Element("sheets").Elements("sheet"))
                {
                    if (xSheet.Attribute("errorMessage") != null)
                    {
                        var errorMessageArg = xSheet.Attribute("errorMessageArg") != null ? xSheet.Attribute("errorMessageArg").Value : string.Empty;
                        // The sheetNo suffix lets the user locate the failing sheet.
                        errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xSheet.Attribute("errorMessage").Value), errorMessageArg) + string.Format(" sheetNo:{0}", xSheet.Element("sheetNo").Value));
                    }

                    // Each sheet is likewise expected to have a clusters element.
                    foreach (var xCluster in xSheet.Element("clusters").Elements("cluster"))
                    {
                        if (xCluster.Attribute("errorMessage") != null)
                        {
                            var errorMessageArg = xCluster.Attribute("errorMessageArg") != null ? xCluster.Attribute("errorMessageArg").Value : string.Empty;
                            // Cluster errors add both the sheet number and the cluster id to the
                            // message.
                            errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xCluster.Attribute("errorMessage").Value), errorMessageArg) + string.Format(" sheetNo:{0} clusterId:{1}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                        }
                    }

                    #region 文法チェックエラー
                    // Grammar results are optional, unlike clusters, and only entries that carry
                    // errorMessage are reported.
                    if (xSheet.Element("grammars") != null)
                    {
                        foreach (var xCluster in xSheet.Element("grammars").Elements("cluster").Where(x => x.Attribute("errorMessage") != null))
                        {
                            var errorMessageArg = xCluster.Attribute("errorMessageArg") != null ? xCluster.Attribute("errorMessageArg").Value : string.Empty;
                            errorMessages.Add(string.Format(Common.ReplaceAutoGenerateResouce(xCluster.Attribute("errorMessage").Value), errorMessageArg) + string.Format(" sheetNo:{0} clusterId:{1}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                        }
                    }
                    #endregion
                }
            }

            // An empty list means the file passed every check.
            return errorMessages;
        }

        /// <summary>
        /// Generates from one divided file and spreads the results over several binders.
        /// </summary>
        public void GenerateSrcReport(ConMasHttpContext httpContext, List<ReportBinder> reportBinders, AutoGenerateData autoGenerateData, int fileIndex)
        {
            // Opened only when not already open; the connection is left open afterwards.
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            biz.Initialize(cm);
            biz.IsUserMode = autoGenerateData.IsUserMode;
            biz.IsBottomLayer = autoGenerateData.IsBottomLayer;
            biz.defaultMode = autoGenerateData.DefaultMode;
            biz.HasToUpdateThumbnail = autoGenerateData.HasToUpdateThumbnail;
            biz.IsCalculateEnable = autoGenerateData.IsCalculateEnable;
            biz.IsClusterThreshold = autoGenerateData.IsClusterThreshold;

            // fileIndex selects one divided file; ElementAt throws when the index is out of range.
            var file = autoGenerateData.FileManager.DividedFilePaths.ElementAt(fileIndex);
            // ToList drains the lazy GenerateReport inside the using block, so reading the stream
            // and looking up each top finish before the reader is disposed.
            using (StreamReader sr = new StreamReader(file))
            {
                // 世代の取り込み
                GenerateReport(biz, autoGenerateData.Type, sr.BaseStream, autoGenerateData.PageCode).ToList().ForEach(r =>
                {
                    // Each top goes to the first binder that has no top of the same definition
                    // yet. For binders A and B and results with definitions 10, 10 and 20, these
                    // go to A, B and A. When every binder already holds that definition, the top
                    // is not attached.
                    ReportBinder reportBinder = reportBinders.FirstOrDefault(rb => rb.SrcRepTops.Any(rep => rep.def_top_id == r.def_top_id) == false);
                    if (reportBinder != null)
                    {
                        reportBinder.SrcRepTops.Add(r);
                    }

                    // Counts every generated top, whether or not it found a binder.
                    autoGenerateData.GeneratedCount++;
                });
            }
        }

        /// <summary>
        /// Single binder form of the overload above: every generated top is appended to
        /// reportBinder, and each one is counted.
        /// </summary>
        public void GenerateSrcReport(ConMasHttpContext httpContext, ReportBinder reportBinder, AutoGenerateData autoGenerateData, int fileIndex)
        {
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            biz.Initialize(cm);
            biz.IsUserMode = autoGenerateData.IsUserMode;
            biz.IsBottomLayer = autoGenerateData.IsBottomLayer;
            biz.defaultMode = autoGenerateData.DefaultMode;
            biz.HasToUpdateThumbnail = autoGenerateData.HasToUpdateThumbnail;
            biz.IsCalculateEnable = autoGenerateData.IsCalculateEnable;
            biz.IsClusterThreshold = autoGenerateData.IsClusterThreshold;

            var file = autoGenerateData.FileManager.DividedFilePaths.ElementAt(fileIndex);
            using (StreamReader sr = new StreamReader(file))
            {
                // 世代の取り込み
                GenerateReport(biz, autoGenerateData.Type, sr.BaseStream, autoGenerateData.PageCode).ToList().ForEach(r =>
                {
                    reportBinder.SrcRepTops.Add(r);

                    autoGenerateData.GeneratedCount++;
                });
            }
        }

        /// <summary>
        /// Generates source reports from an XML file, optionally stamping one date into it first.
        /// </summary>
        public void GenerateSrcReport(ConMasHttpContext httpContext, ReportBinder reportBinder, string filePath, DateTime? dailyReportClusterValue = null)
        {
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            // Only Initialize is called, so biz keeps its own defaults for the flags that the
            // other overloads set.
            biz.Initialize(cm);

            // 業務版の場合はクラスタ日付を置換し一時ファイルを作成する
            if (dailyReportClusterValue.HasValue)
            {
                // The whole file is read so the placeholder can be replaced as text.
                string sourceData;
                using (StreamReader sr = new StreamReader(filePath))
                {
                    sourceData = sr.ReadToEnd();
                }

                // 世代の取込みプレースホルダを置換
                sourceData = sourceData.Replace("{dailyReportClusterValue}", dailyReportClusterValue.Value.ToString("yyyy/MM/dd"));

                // Writes to a new path, such as "in.xml" becoming "in.xml_" followed by yyyyMMdd,
                // so the original file stays unchanged and the dated copy is the one read below.
                filePath = filePath + "_" + dailyReportClusterValue.Value.ToString("yyyyMMdd");
                using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    sw.Write(sourceData);
                    sw.Close();
                }
            }

            // Type is fixed to XML and the UTF-8 code page, matching the encoding of the rewritten
            // copy.
            using (StreamReader sr = new StreamReader(filePath))
            {
                //世代の取り込み
                GenerateReport(biz, APIBiz.FileType.XML.ToString(), sr.BaseStream, Encoding.UTF8.CodePage).ToList().ForEach(r =>
                {
                    reportBinder.SrcRepTops.Add(r);
                });
            }
        }

        /// <summary>
        /// Generates destination reports from an XML file with no date substitution;
        /// isClusterThreshold is the only flag passed on.
        /// </summary>
        public void GenerateDestReport(ConMasHttpContext httpContext, ReportBinder reportBinder, string filePath, bool isClusterThreshold = false)
        {
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            biz.Initialize(cm);
            biz.IsClusterThreshold = isClusterThreshold;

            using (StreamReader sr = new StreamReader(filePath))
            {
                // 世代の取り込み
                GenerateReport(biz, APIBiz.FileType.XML.ToString(), sr.BaseStream, Encoding.UTF8.CodePage).ToList().ForEach(r =>
                {
                    reportBinder.DestRepTops.Add(r);
                });
            }
        }
        /// <summary>
        /// Fills indexed date placeholders and then generates destination reports.
        /// </summary>
        public void GenerateDestReport(ConMasHttpContext httpContext, ReportBinder reportBinder, string filePath, List<DateTime> dateList, bool isClusterThreshold = false)
        {
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            AutoGenerateBiz biz = new AutoGenerateBiz(httpContext);
            biz.Initialize(cm);
            biz.IsClusterThreshold = isClusterThreshold;

            // ファイル内の日付プレースホルダを置換
            string sourceData;
            using (StreamReader sr = new StreamReader(filePath))
            {
                sourceData = sr.ReadToEnd();

                // Placeholder i takes dateList[i]: with two dates, {dailyReportClusterValue0} and
                // {dailyReportClusterValue1} are replaced, and any higher index stays as literal
                // text.
                for (int i = 0; i < dateList.Count; i++)
                {
                    sourceData = sourceData.Replace("{dailyReportClusterValue" + i.ToString() + "}", dateList[i].ToString("yyyy/MM/dd"));
                }
            }

            // Overwrites the file at filePath itself; the reader's using block has already closed,
            // which frees the same path for writing.
            using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                sw.Write(sourceData);
                sw.Close();
            }

            // 世代取り込み
            using (StreamReader sr = new StreamReader(filePath))
            {
                GenerateReport(biz, APIBiz.FileType.XML.ToString(), sr.BaseStream, Encoding.UTF8.CodePage).ToList().ForEach(r =>
                {
                    reportBinder.DestRepTops.Add(r);
                });
            }
        }

        /// <summary>
        /// Iterator method: its body runs only when enumerated, so its exceptions surface at the
        /// callers' ToList.
        /// </summary>
        private IEnumerable<rep_top> GenerateReport(AutoGenerateBiz biz, string type, Stream inputStream, int pageCode)
        {
            // Rewinds so the generation reads the stream from its start.
            inputStream.Position = 0;

            var xConMasResult = biz.Generate(type, inputStream, pageCode, "top");

            var generateResult = new GenerateResult(xConMasResult, string.Empty);
            // General errors are checked first; null ErrorRemarks is replaced by one empty string
            // for the join.
            if (generateResult.HasGeneralError)
            {
                throw new System.Exception(string.Format("AutoGenerate Error. {0}:{1}", generateResult.ErrorCode, string.Join(",", generateResult.ErrorRemarks ?? new[] { string.Empty })));
            }

            // Only the first conmas error whose code is not "0" is reported. Code "-1" gets a
            // fixed remark, and other codes join their remark elements with ", ".
            if (xConMasResult.Elements("results").Elements("conmas").Elements("error").Any(x => x.Element("code").Value != "0"))
            {
                var errorResult = xConMasResult.Elements("results").Elements("conmas").Elements("error").Where(x => x.Element("code").Value != "0").First();
                var errorCode = errorResult.Element("code").Value;
                var remarks = string.Empty;
                if (errorCode == "-1")
                {
                    remarks = "server error.";
                }
                else if (errorResult.Element("remarks") != null)
                    remarks = string.Join(", ", errorResult.Element("remarks").Elements("remark").Select(x => x.Value).ToArray());

                throw new System.Exception(string.Format("AutoGenerate Error. code:{0}:{1}", errorCode, remarks));
            }

            // Result elements are checked the same way after the conmas errors.
            if (xConMasResult.Elements("results").Elements("result").Any(x => x.Element("code").Value != "0"))
            {
                var errorResult = xConMasResult.Elements("results").Elements("result").Where(x => x.Element("code").Value != "0").First();
                var errorCode = errorResult.Element("code").Value;
                var remarks = string.Empty;
                if (errorCode == "-1")
                {
                    remarks = "server error.";
                }
                else if (errorResult.Element("remarks") != null)
                    remarks = string.Join(", ", errorResult.Element("remarks").Elements("remark").Select(x => x.Value).ToArray());

                throw new System.Exception(string.Format("AutoGenerate Error. code:{0}:{1}", errorCode, remarks));
            }

            // At least one topId must be present; an empty result throws rather than yielding
            // nothing.
            if (xConMasResult.Elements("results").Elements("result").Elements("topId").Count() == 0)
                throw new System.Exception("AutoGenerate Error.");

            foreach (var xTopId in xConMasResult.Elements("results").Elements("result").Elements("topId"))
            {
                int topId;
                // A topId that does not parse as an integer is skipped without an error.
                if (int.TryParse(xTopId.Value, out topId))
                {
                    // 世代情報を取得
                    RepTop repTop = RepTopManager.Select(cm, topId, new string[] { RepTopManager.FieldName.DefTopId, RepTopManager.FieldName.DefTopOrg, RepTopManager.FieldName.RepTopOrg });

                    // Only the three selected fields are read back; each is read with .Value, so
                    // every one of them must be set on the stored top.
                    yield return new rep_top { rep_top_id = topId, def_top_id = repTop.DefTopId.Value, def_top_org = repTop.DefTopOrg.Value, rep_top_org = repTop.RepTopOrg.Value };
                }
            }
        }
    }
}

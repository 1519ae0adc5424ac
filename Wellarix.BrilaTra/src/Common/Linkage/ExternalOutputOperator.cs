/*
 * Decides whether a report's files should go to external storage services and uploads them,
 * turning folder-name templates into concrete names. The constructor loads the report header row,
 * its definition row, the definition's external-output settings and two common on/off switches,
 * and keeps them in fields that later calls read. UploadFiles checks the finish or edit switch,
 * then handles each enabled system type in a fixed order (IWpro, Google Drive, Box, BIM360). For
 * each one it creates an operator through the factory and passes ReplaceFolderName as the naming
 * callback. The static checks open their own connection and read only the definition's settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// One instance is bound to one report id, user, terminal and timestamp, and all of its uploads
    /// and folder names use those values.
    /// </summary>
    public class ExternalOutputOperator
    {
        public static readonly string ERROR_CODE_FOLDER_NOT_FOUND = "80001";
        public static readonly string ERROR_CODE_ANY = "80002";

        /// <summary>
        /// Held but never disposed here; every operator created in UploadFiles and the utility
        /// built in ReplaceFolderName reuse this connection.
        /// </summary>
        ConnectionManager cm;
        int repTopId;
        string userId;
        string termId;
        /// <summary>
        /// Source of the {date}, {dateTime} and {time} folder tokens, and passed to each operator,
        /// so every name built from one instance shares the same instant.
        /// </summary>
        DateTime now;
        bool isRepFinishOutput;
        bool isRepEditOutput;
        DefExternalOutput defExternalOutput;
        bool isCommonFinishOutput;
        bool isCommonEditOutput;
        /// <summary>
        /// Stays at the enum's default of zero when the settings row is absent or parsing fails, so
        /// HasFlag is false for every nonzero system flag and UploadFiles skips all systems.
        /// </summary>
        ExternalOutputConstants.ExternalSystemType enabledSystemTypes;
        RepTop repTop;
        DefTop defTop;

        public ExternalOutputOperator(ConnectionManager cm, int repTopId, string userId, string termId, DateTime now)
        {
            this.cm = cm;
            this.repTopId = repTopId;
            this.userId = userId;
            this.termId = termId;
            this.now = now;

            // Single throws when the id matches no row or several rows, so construction fails for
            // an unknown report; fields that ReplaceFolderName reads, such as the remarks and
            // XmlData, come from this column list.
            repTop = RepTopManager.Select(cm, new List<int>() { repTopId }, new string[] {
                RepTopManager.FieldName.DefTopId,
                RepTopManager.FieldName.FinishOutput,
                RepTopManager.FieldName.EditOutput,
                RepTopManager.FieldName.RepTopName,
                RepTopManager.FieldName.XmlData,
                RepTopManager.FieldName.PublicStatus,
                RepTopManager.FieldName.EditReferStatus,
                RepTopManager.FieldName.TopRemarks1,
                RepTopManager.FieldName.TopRemarks2,
                RepTopManager.FieldName.TopRemarks3,
                RepTopManager.FieldName.TopRemarks4,
                RepTopManager.FieldName.TopRemarks5,
                RepTopManager.FieldName.TopRemarks6,
                RepTopManager.FieldName.TopRemarks7,
                RepTopManager.FieldName.TopRemarks8,
                RepTopManager.FieldName.TopRemarks9,
                RepTopManager.FieldName.TopRemarks10,
                RepTopManager.FieldName.SysRegistTime,
                RepTopManager.FieldName.SysUpdateTime }).Single();

            // DefTopId.Value throws if the report has no definition id; as above, Single needs
            // exactly one definition row.
            defTop = DefTopManager.Select(cm, new List<int>() { repTop.DefTopId.Value },
                new string[] { DefTopManager.FieldName.DefTopName }).Single();

            // Only the values 1 and 2 count as on; null, 0 or any other number turns the
            // report-level switch off.
            isRepFinishOutput = repTop.FinishOutput.HasValue &&
                (repTop.FinishOutput.Value == 1 || repTop.FinishOutput.Value == 2);
            isRepEditOutput = repTop.EditOutput.HasValue &&
                (repTop.EditOutput.Value == 1 || repTop.EditOutput.Value == 2);

            defExternalOutput = DefExternalOutputManager.SelectByDefTopId(cm, repTop.DefTopId.Value);
            ExternalOutputConstants.ExternalSystemType enabledSystemTypes;
            // The flags are parsed from the value's text, so a stored number holding several bits
            // becomes the matching flag combination. A null settings row turns this into
            // TryParse(null), which returns false.
            if (Enum.TryParse(defExternalOutput?.EnabledSystemTypes.ToString(), out enabledSystemTypes))
            {
                this.enabledSystemTypes = enabledSystemTypes;
            }
            // The comparison is exact and case-sensitive: only the text "true" switches output on,
            // and any other value, including the fallback, leaves it off.
            isCommonFinishOutput = ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", "FINISH", string.Empty) == "true";
            isCommonEditOutput = ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", "EDIT", string.Empty) == "true";
        }

        /// <summary>
        /// Output needs both the common setting and the report's own flag; either one being off
        /// disables it.
        /// </summary>
        public bool IsFinishOutput => isCommonFinishOutput && isRepFinishOutput;
        public bool IsEditOutput => isCommonEditOutput && isRepEditOutput;
        /// <summary>
        /// True only when a settings row exists and its value is exactly 1.
        /// </summary>
        public bool DeleteServerFiles => defExternalOutput != null && defExternalOutput.DeleteServerFiles == 1;

        /// <summary>
        /// IWpro is not counted here: true only when Google Drive, Box or BIM360 is flagged. A
        /// missing settings row, a failed parse or any exception (logged) gives false.
        /// </summary>
        public static bool IsOutputEnabledAny(int defTopId)
        {
            try
            {
                using (var cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
                {
                    var defExternalOutput = DefExternalOutputManager.SelectByDefTopId(cm, defTopId);
                    ExternalOutputConstants.ExternalSystemType enabledSystemTypes;
                    if (Enum.TryParse(defExternalOutput?.EnabledSystemTypes.ToString(), out enabledSystemTypes))
                    {
                        return enabledSystemTypes.HasFlag(
                            ExternalOutputConstants.ExternalSystemType.GoogleDrive) ||
                            enabledSystemTypes.HasFlag(
                            ExternalOutputConstants.ExternalSystemType.Box) ||
                            enabledSystemTypes.HasFlag(
                            ExternalOutputConstants.ExternalSystemType.Bim360);
                    }
                }
            }
            catch (Exception e)
            {
                Global.logger.Error(e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// HasFlag needs every bit of systemType, so passing a combined flag is true only when all
        /// of its systems are enabled; any failure is logged and returns false.
        /// </summary>
        public static bool IsOutputEnabled(ExternalOutputConstants.ExternalSystemType systemType, int defTopId)
        {
            try
            {
                using (var cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
                {
                    var defExternalOutput = DefExternalOutputManager.SelectByDefTopId(cm, defTopId);
                    ExternalOutputConstants.ExternalSystemType enabledSystemTypes;
                    if (Enum.TryParse(defExternalOutput?.EnabledSystemTypes.ToString(), out enabledSystemTypes))
                    {
                        return enabledSystemTypes.HasFlag(systemType);
                    }
                }
            }
            catch (Exception e)
            {
                Global.logger.Error(e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// isComplete selects the finish switch (true) or the edit switch (false). The method
        /// returns true only if at least one Google Drive, Box or BIM360 upload reports success;
        /// the IWpro output never changes the result.
        /// </summary>
        public bool UploadFiles(ReportWriter reportWriter, bool isComplete)
        {
            try
            {
                // The list is fetched before the switch checks, so an exception here is handled by
                // the catch even when output turns out to be off.
                var downloadPathList = reportWriter.GetDownloadPathList();
                if (isComplete && !IsFinishOutput) return false;
                if (!isComplete && !IsEditOutput) return false;
                // An empty or null list returns false before any system, IWpro included, is
                // touched.
                if (downloadPathList == null || downloadPathList.Count() == 0) return false;

                bool result = false;

                if (enabledSystemTypes.HasFlag(
                    ExternalOutputConstants.ExternalSystemType.IWpro))
                {
                    // IWpro receives only the PDF path and the loaded report and definition rows,
                    // not the folder-name callback, and it is skipped when no PDF path exists.
                    if (!string.IsNullOrEmpty(reportWriter.PdfDownLoadPath))
                    {
                        Global.logger.Debug("IWpro Interface output.");
                        var pdfDownLoadPath = new List<string>() { reportWriter.PdfDownLoadPath };
                        var iWproOutputOperator = OutputOperatorFactory.CreateOperator(ExternalOutputConstants.ExternalSystemType.IWpro,
                            cm, repTopId, repTop.DefTopId.Value, userId, termId, now);
                        // Each operator also checks its own enabled state, so a set flag alone
                        // does not force output.
                        if (iWproOutputOperator.IsOutputEnabled())
                        {
                            iWproOutputOperator.OutputIntfaceFile(pdfDownLoadPath, repTop, defTop);
                        }
                    }
                }

                if (enabledSystemTypes.HasFlag(
                    ExternalOutputConstants.ExternalSystemType.GoogleDrive))
                {
                    // Reading the session id needs a live request with session state; outside one,
                    // the null reference is thrown and handled by the catch below.
                    Global.logger.Debug("Googleドライブ___Start" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                    var googleOutputOperator = OutputOperatorFactory.CreateOperator(ExternalOutputConstants.ExternalSystemType.GoogleDrive,
                        cm, repTopId, repTop.DefTopId.Value, userId, termId, now);
                    if (googleOutputOperator.IsOutputEnabled())
                    {
                        var isResult = googleOutputOperator.UploadFiles(downloadPathList,
                            ReplaceFolderName);
                        // When continue-on-error is not 1, a failed upload throws, the catch
                        // rethrows it, and the later systems are never tried. When it is 1, the
                        // failure leaves result unchanged and the next system still runs.
                        if (!isResult && defExternalOutput.IsContinueIfError != 1)
                            throw new ExternalOutputException("Google API file upload failed.");
                        if (isResult) result = true;
                    }
                    Global.logger.Debug("Googleドライブ___End" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                }
                if (enabledSystemTypes.HasFlag(
                    ExternalOutputConstants.ExternalSystemType.Box))
                {
                    Global.logger.Debug("Box___Start" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                    var boxOutputOperator = OutputOperatorFactory.CreateOperator(ExternalOutputConstants.ExternalSystemType.Box,
                        cm, repTopId, repTop.DefTopId.Value, userId, termId, now);
                    if (boxOutputOperator.IsOutputEnabled())
                    {
                        var isResult = boxOutputOperator.UploadFiles(downloadPathList,
                            ReplaceFolderName);
                        if (!isResult && defExternalOutput.IsContinueIfError != 1)
                            throw new ExternalOutputException("Box API file upload failed.");
                        if (isResult) result = true;
                    }
                    Global.logger.Debug("Box___End" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                }
                if (enabledSystemTypes.HasFlag(
                    ExternalOutputConstants.ExternalSystemType.Bim360))
                {
                    Global.logger.Debug("BIM360___Start" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                    var bim360OutputOperator = OutputOperatorFactory.CreateOperator(ExternalOutputConstants.ExternalSystemType.Bim360,
                        cm, repTopId, repTop.DefTopId.Value, userId, termId, now);
                    if (bim360OutputOperator.IsOutputEnabled())
                    {
                        var isResult = bim360OutputOperator.UploadFiles(downloadPathList,
                            ReplaceFolderName);
                        if (!isResult && defExternalOutput.IsContinueIfError != 1)
                            throw new ExternalOutputException("BIM360 API file upload failed.");
                        if (isResult) result = true;
                    }
                    Global.logger.Debug("BIM360___End" + string.Format("(SessionID : {0})", HttpContext.Current.Session.SessionID));
                }

                // Example: Google Drive fails and Box succeeds with continue-on-error set to 1,
                // giving true; if every attempt fails, the result is false.
                return result;
            }
            catch (Exception e)
            {
                Global.logger.Error("external file upload failed.", e);
                // The same setting governs exceptions from the factory and operators: logged and
                // swallowed as false only when it equals 1.
                if (defExternalOutput.IsContinueIfError != 1)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Called by the operators to expand tokens in folder names; null or empty input returns
        /// empty.
        /// </summary>
        private string ReplaceFolderName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            // Gives 8, 14 and 6 digits with a 24-hour clock. "{date}" is replaced first, but it
            // cannot eat the start of "{dateTime}" because its closing brace does not match the
            // "T" that follows.
            string date = now.ToString(@"yyyyMMdd");
            string dateTime = now.ToString(@"yyyyMMddHHmmss");
            string time = now.ToString(@"HHmmss");

            var conMasUtil = new ConMasUtility(cm);
            var serverLocale = conMasUtil.GetServerLocale();
            // Value throws if either status is null; both are cast to their option enums and shown
            // as their Text().
            var publicStatusValue = ((PublicStatusOptions)repTop.PublicStatus.Value).Text();
            var editStatusValue = ((EditReferStatusOptions)repTop.EditReferStatus.Value).Text();

            // Replacements run in this order and are case-sensitive, so text inserted by an
            // earlier step is searched by later ones. For example, a report name containing
            // "{publicStatus}" is itself expanded.
            name = name.Replace("{date}", date).Replace("{dateTime}", dateTime).Replace("{time}", time)
                .Replace("{defTopId}", defTop.DefTopId.ToString()).Replace("{defTopName}", defTop.DefTopName)
                .Replace("{repTopId}", repTop.RepTopId.ToString()).Replace("{repTopName}", repTop.RepTopName)
                .Replace("{publicStatus}", publicStatusValue).Replace("{editStatus}", editStatusValue);

            // Remarks 1 to 10 are read by reflection; Single throws if a numbered property is
            // missing. A null remark removes its token, because string.Replace treats a null
            // replacement as empty.
            var props = typeof(RepTop).GetProperties();
            for (int i = 1; i <= 10; i++)
            {
                // "{remarks1}" does not match inside "{remarks10}", because the closing brace is
                // part of the searched token.
                var prop = props.Single(p => p.Name == "TopRemarks" + i.ToString());
                name = name.Replace("{remarks" + i.ToString() + "}", (string)prop.GetValue(repTop));
            }

            // {cluster_sheetNo_clusterId}様式の文字列をクラスタ値で置換する
            var xData = XElement.Parse(repTop.XmlData);
            // Both numbers are compared as text against the XML, so "{cluster_01_5}" does not find
            // sheetNo "1". A token whose sheet or cluster is absent stays in the name unchanged.
            // Matches are taken from the name as it was when Match ran, and a repeated token is
            // replaced in full at its first match.
            var regex = new System.Text.RegularExpressions.Regex(@"(?<cluster>{cluster_(?<sheetNo>\d+)_(?<clusterId>\d+)})");
            for (var m = regex.Match(name); m.Success; m = m.NextMatch())
            {
                var s = m.Groups["cluster"].Value;
                var sheetNo = m.Groups["sheetNo"].Value;
                var clusterId = m.Groups["clusterId"].Value;
                var x1 = xData.Element("top").Element("sheets").Elements("sheet")
                  .Where(x => x.Element("sheetNo").Value == sheetNo).FirstOrDefault();
                if (x1 == null)
                    continue;
                var x2 = x1.Element("clusters").Elements("cluster")
                    .Where(x => x.Element("clusterId").Value == clusterId).FirstOrDefault();
                if (x2 == null)
                    continue;
                var r = x2.Element("value").Value;
                name = name.Replace(s, r);
            }
            // {clusterDisplay_sheetNo_clusterId}様式の文字列をクラスタ表示値で置換する
            regex = new System.Text.RegularExpressions.Regex(@"(?<clusterDisplay>{clusterDisplay_(?<sheetNo>\d+)_(?<clusterId>\d+)})");
            // Runs on the name after the value pass, reading displayValue instead of value, with
            // the same missing-element and text-comparison rules.
            for (var m = regex.Match(name); m.Success; m = m.NextMatch())
            {
                var s = m.Groups["clusterDisplay"].Value;
                var sheetNo = m.Groups["sheetNo"].Value;
                var clusterId = m.Groups["clusterId"].Value;
                var x1 = xData.Element("top").Element("sheets").Elements("sheet")
                    .Where(x => x.Element("sheetNo").Value == sheetNo).FirstOrDefault();
                if (x1 == null)
                    continue;
                var x2 = x1.Element("clusters").Elements("cluster")
                    .Where(x => x.Element("clusterId").Value == clusterId).FirstOrDefault();
                if (x2 == null)
                    continue;
                var r = x2.Element("displayValue").Value;
                name = name.Replace(s, r);
            }

            return name;
        }
    }
    /// <summary>
    /// Thrown by UploadFiles when an upload reports failure, then caught in the same method and
    /// rethrown unless continue-on-error is 1.
    /// </summary>
    public class ExternalOutputException : Exception
    {
        public ExternalOutputException(string message) : base(message)
        { }
    }

    public partial class MbCloudConstants
    {
        public static readonly string MB_CLOUD_SETTING_KEY = "mbcloud";
    }
}

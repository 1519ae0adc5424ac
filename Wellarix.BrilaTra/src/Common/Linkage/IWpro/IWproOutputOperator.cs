/*
 * Sends report files to the IWpro document store in one of two ways: OutputIntfaceFile writes an
 * upload request as XML to a pool folder, and UploadFiles uploads directly through
 * ConMasIWproApiManager. Both ways build an UploadInfo from the DefExternalOutputFolder setting
 * loaded by the constructor that takes defTopId, using its BaseFolderId, OutputFolderPath and
 * optional XML attribute settings. Placeholders in folder paths and attribute values are filled
 * from the report and definition headers, the report remarks, cluster values in the report XML and
 * the operator's fixed timestamp. Uploading walks the folder chain, creating missing levels, then
 * adds or checks in each file. Successes and failures are written to the upload log table, along
 * with a failure count that decides between NG and Error.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Attribute = Wellarix.BrilaTra.Common.Linkage.IWpro.Entity.Attribute;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    public class IWproOutputOperator : IOutputOperator
    {
        /// <summary>
        /// Values formatted with this are first converted with ToUniversalTime, so the literal
        /// trailing Z matches the UTC time they hold.
        /// </summary>
        private static readonly string dateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
        private static readonly List<string> clusterDateTypes = new List<string>
            {
                "Date",
                "CalendarDate",
                "RegistrationDate",
                "LatestUpdateDate",
            };

        private ConnectionManager cm;
        private int repTopId;
        private string userId;
        private string termId;
        /// <summary>
        /// Fixed timestamp used for folder-name tokens, {dateTime} attribute values and all log
        /// times, so every row written by one operator shares it.
        /// </summary>
        private DateTime now;
        /// <summary>
        /// Loaded only by the constructor that takes defTopId. The other constructor leaves it
        /// null, and IsOutputEnabled then returns false.
        /// </summary>
        private DefExternalOutputFolder defExternalOutputFolder;

        public IWproOutputOperator(ConnectionManager cm, int repTopId, int defTopId, string userId, string termId, DateTime now)
        {
            this.cm = cm;
            this.repTopId = repTopId;
            this.userId = userId;
            this.termId = termId;
            this.now = now;
            this.defExternalOutputFolder = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(cm, defTopId, 8);
        }

        /// <summary>
        /// Leaves defExternalOutputFolder unset. The list overload of UploadFiles and
        /// OutputIntfaceFile both read that setting, while UploadFiles(UploadInfo, int) takes
        /// everything from the UploadInfo it is given.
        /// </summary>
        public IWproOutputOperator(ConnectionManager cm, int repTopId, string userId, string termId, DateTime now)
        {
            this.cm = cm;
            this.repTopId = repTopId;
            this.userId = userId;
            this.termId = termId;
            this.now = now;
        }

        public static bool IsEnabled(ConnectionManager cm)
        {
            // Builds a manager with no user, terminal or culture only to read its enabled flag.
            var api = new ConMasIWproApiManager(cm, null, null, null, true);
            return api.IsEnabled;
        }

        /// <summary>
        /// Builds the upload request without contacting IWpro. It resolves the folder path and
        /// custom attributes, then saves the request as XML named after repTopId in the pool
        /// folder, replacing any earlier file for the same report.
        /// </summary>
        public void OutputIntfaceFile(List<string> filePathList, RepTop repTop, DefTop defTop)
        {
            var parameterizedStrings = GetParameterizedStrings(repTop, defTop);

            // Parsed once, so that cluster placeholders in the path and in every attribute can be
            // resolved against it.
            var xmlData = XElement.Parse(repTop.XmlData);
            // The output path gets parameter and cluster substitution but no type check, because
            // no attribute type is passed.
            var uploadInfo = new UploadInfo
            {
                BaseFolderId = defExternalOutputFolder.BaseFolderId,
                OutputFolderPath = ReplaceParameterizedStrings(defExternalOutputFolder.OutputFolderPath, parameterizedStrings, xmlData),
            };
            foreach (var filePath in filePathList)
            {
                uploadInfo.Files.Add(filePath);
            }

            // OptionalSetting is XML with an optional attributeTemplateId and an attributes list
            // of id, type and value elements. When it is empty, the request carries no template
            // and no attributes.
            if (!string.IsNullOrEmpty(defExternalOutputFolder.OptionalSetting))
            {
                var optionalSetting = XElement.Parse(defExternalOutputFolder.OptionalSetting);
                uploadInfo.AttributeTemplateId = optionalSetting.Element("attributeTemplateId")?.Value;
                foreach (var attribute in optionalSetting.Element("attributes")?.Elements("attribute") ?? Enumerable.Empty<XElement>())
                {
                    // Only a value that fails its type check is logged and skipped, so the
                    // remaining attributes still go out. Any other error, such as a missing id,
                    // type or value element, leaves this method.
                    try
                    {
                        uploadInfo.Attributes.Add(
                            new UploadAttribute
                            {
                                Id = attribute.Element("id").Value,
                                Type = attribute.Element("type").Value,
                                Value = ReplaceParameterizedStrings(
                                    attribute.Element("value").Value,
                                    parameterizedStrings,
                                    xmlData,
                                    attribute.Element("type").Value),
                            });
                    }
                    catch (IWproAttributeInvalidValueException ex)
                    {
                        Global.logger.Error("Invalid custom attribute value. ID:" + attribute.Element("id").Value, ex);
                    }
                }
            }
            uploadInfo.IReporterUserId = userId;

            var iwproInterfaceXml = ConMasUtility.Model2Xml<UploadInfo>(uploadInfo);
            // The ClientSettings app setting is concatenated directly, so it must end with its own
            // backslash.
            var interfaceFileFolder = ConfigurationManager.AppSettings["ClientSettings"] + @"interface\report\IWpro\pool";
            if (!Directory.Exists(interfaceFileFolder)) Directory.CreateDirectory(interfaceFileFolder);
            var interfaceFilePath = string.Format(@"{0}\{1}.xml", interfaceFileFolder, repTopId);
            iwproInterfaceXml.Save(interfaceFilePath);
        }

        /// <summary>
        /// Fills placeholders in a folder path or attribute value. When attributeType is given, it
        /// then checks or normalizes the result for that type.
        /// </summary>
        private string ReplaceParameterizedStrings(string str, Dictionary<string, string> parameterizedStrings, XElement xmlData, string attributeType = null)
        {
            // Null or empty input is returned unchanged and also skips the type check.
            if(string.IsNullOrEmpty(str)) return str;

            var result = str;
            var replaced = str;

            // Every parameter key is replaced wherever it occurs. A null value, such as an unset
            // name, removes the key, as string.Replace does with a null replacement.
            foreach (var p in parameterizedStrings)
            {
                if (result.IndexOf(p.Key) < 0) continue;
                replaced = replaced.Replace(p.Key, p.Value);
            }

            // Cluster tokens look like {cluster_1_5}: sheetNo 1 and clusterId 5 are compared as
            // text against top/sheets/sheet and its clusters/cluster, so 01 does not match 1.
            // Matching runs on the original string, so tokens that arrive inside parameter values
            // are left as they are.
            var clusterRegex = new Regex(@"(?<cluster>{cluster_(?<sheetNo>\d+)_(?<clusterId>\d+)})");
            for (var m = clusterRegex.Match(result); m.Success; m = m.NextMatch())
            {
                var s = m.Groups["cluster"].Value;
                var sheetNo = m.Groups["sheetNo"].Value;
                var clusterId = m.Groups["clusterId"].Value;

                var sheet = xmlData.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(x => x.Element("sheetNo").Value == sheetNo);
                // An unknown sheet or cluster leaves the token in place instead of failing.
                if (sheet == null) continue;

                var cluster = sheet.Element("clusters").Elements("cluster").FirstOrDefault(x => x.Element("clusterId").Value == clusterId);
                if (cluster == null) continue;
                
                var clusterValue = cluster.Element("value").Value;

                replaced = replaced.Replace(s, clusterValue);
            }
            // Same lookup as above, but the token is replaced with the cluster's displayValue
            // instead of its value.
            var clusterDisplayRegex = new Regex(@"(?<clusterDisplay>{clusterDisplay_(?<sheetNo>\d+)_(?<clusterId>\d+)})");
            for (var m = clusterDisplayRegex.Match(result); m.Success; m = m.NextMatch())
            {
                var s = m.Groups["clusterDisplay"].Value;
                var sheetNo = m.Groups["sheetNo"].Value;
                var clusterId = m.Groups["clusterId"].Value;

                var sheet = xmlData.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(x => x.Element("sheetNo").Value == sheetNo);
                if (sheet == null) continue;

                var cluster = sheet.Element("clusters").Elements("cluster").FirstOrDefault(x => x.Element("clusterId").Value == clusterId);
                if (cluster == null) continue;

                var displayValue = cluster.Element("displayValue").Value;

                replaced = replaced.Replace(s, displayValue);
            }

            // Folder paths pass no type and stop here.
            if(attributeType == null) return replaced;

            // An empty result after substitution skips validation for every type.
            if (!string.IsNullOrEmpty(replaced) )
            {
                switch (attributeType)
                {
                    // A date is parsed with the current culture and rewritten as UTC in
                    // dateTimeFormat. The bare {dateTime} token is kept as is, so that
                    // ReplaceAttributeDateTime can fill it at upload time.
                    case "date":
                        if (replaced != "{dateTime}")
                        {
                            if (DateTime.TryParse(replaced, out var date))
                            {
                                replaced = date.ToUniversalTime().ToString(dateTimeFormat);
                            }
                            else
                            {
                                throw new IWproAttributeInvalidValueException("date parse error. " + replaced);
                            }
                        }
                        break;
                    // Numeric and boolean types are only validated and the text is passed on
                    // unchanged. Types not listed here are not checked at all.
                    case "double":
                        if(!double.TryParse(replaced, out var _)) throw new IWproAttributeInvalidValueException("double parse error. " + replaced);
                        break;
                    case "integer":
                        if (!int.TryParse(replaced, out var _)) throw new IWproAttributeInvalidValueException("int parse error. " + replaced);
                        break;
                    case "long":
                        if (!long.TryParse(replaced, out var _)) throw new IWproAttributeInvalidValueException("long parse error. " + replaced);
                        break;
                    case "boolean":
                        if (!bool.TryParse(replaced, out var _)) throw new IWproAttributeInvalidValueException("boolean parse error. " + replaced);
                        break;
                    default:
                        break;
                }
            }

            return replaced;
        }

        /// <summary>
        /// Builds the placeholder map from the report and definition headers: ids, names, status
        /// texts, registration and update times in UTC, and remarks1 to remarks10.
        /// </summary>
        private Dictionary<string, string> GetParameterizedStrings(RepTop repTop, DefTop defTop)
        {
            // Both statuses are read through .Value, so they must be set on the report.
            var publicStatus = ((PublicStatusOptions)(int)repTop.PublicStatus.Value).Text();
            var editStatus = ((EditReferStatusOptions)(int)repTop.EditReferStatus.Value).Text();

            var result = new Dictionary<string, string>
            {
                {"{defTopId}", defTop.DefTopId.ToString() },
                {"{defTopName}", defTop.DefTopName },
                {"{repTopId}", repTop.RepTopId.ToString() },
                {"{repTopName}", repTop.RepTopName },
                {"{publicStatus}", publicStatus },
                {"{editStatus}", editStatus },
                {"{sysRegistTime}", repTop.SysRegistTime.Value.ToUniversalTime().ToString(dateTimeFormat) },
                {"{sysUpdateTime}", repTop.SysUpdateTime.Value.ToUniversalTime().ToString(dateTimeFormat) },
            };
            // Remarks come from the properties TopRemarks1 to TopRemarks10, found by reflection.
            // Single throws if any one of these names is missing.
            var repTopProperties = typeof(RepTop).GetProperties();
            for (var i = 1; i <= 10; i++)
            {
                var p = repTopProperties.Single(x => x.Name == "TopRemarks" + i);
                result.Add("{remarks" + i + "}", (string)p.GetValue(repTop));
            }

            return result;
        }

        /// <summary>
        /// Returns false, with an info log, when no folder setting was loaded or the setting has no
        /// BaseFolderId.
        /// </summary>
        public bool IsOutputEnabled()
        {
            if (defExternalOutputFolder == null || string.IsNullOrEmpty(defExternalOutputFolder.BaseFolderId))
            {
                Global.logger.Info("IWpro output folder setting not exists.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 出力先フォルダの設定でその場でアップロードします(失敗は再送しません)。
        /// </summary>
        public bool UploadFiles(List<string> filePathList, Func<string, string> replaceFolderNameFunc)
        {
            // replaceFolderNameFunc, when given, rewrites the configured path before it is split.
            // A maxFailures of 1 makes the first failure an Error, and true means every file
            // succeeded.
            var uploadInfo = new UploadInfo
            {
                BaseFolderId = defExternalOutputFolder.BaseFolderId,
                OutputFolderPath = replaceFolderNameFunc == null ? defExternalOutputFolder.OutputFolderPath : replaceFolderNameFunc(defExternalOutputFolder.OutputFolderPath),
                Files = filePathList,
                IReporterUserId = userId,
            };
            return UploadFiles(uploadInfo, 1) == IWproLinkStatus.Success;
        }

        /// <summary>
        /// Resolves the target folder, creating missing levels, then stores each file as a new
        /// document or as a check-in of an existing one and logs each file. It stops at the first
        /// failure and returns that status.
        /// </summary>
        public IWproLinkStatus UploadFiles(UploadInfo uploadInfo, int maxFailures)
        {
            // Stays Success unless a failure returns early through ErrorLogOutput.
            var linkStatus = IWproLinkStatus.Success;
            // These start unset and are filled step by step, so a failure log shows how far setup
            // got, for example office and cabinet ids but no folder id.
            var officeId = -1;
            var cabinetId = -1;
            string baseFolderId = null;
            string outputFolderPath = null;
            string outputFolderId = null;

            ConMasIWproApiManager apiManager;
            try
            {
                // The culture is read from the app setting under the exact key DefaultCulcure.
                var culture = ConfigurationManager.AppSettings["DefaultCulcure"];
                apiManager = new ConMasIWproApiManager(cm, userId, termId, culture, true);

                // BaseFolderId holds the office id, cabinet id and folder id joined by '|', so
                // "12|34|abc" gives 12, 34 and abc. A null value or fewer than three parts throws,
                // and the catch below logs the failure for all files.
                var baseFolderIds = uploadInfo.BaseFolderId?.Split('|');
                officeId = int.Parse(baseFolderIds[0]);
                cabinetId = int.Parse(baseFolderIds[1]);
                baseFolderId = baseFolderIds[2];

                // The path is split on either slash, each part is trimmed and given its date
                // tokens, and empty parts are dropped. For example, "Reports\{date}// x " becomes
                // Reports, the yyyyMMdd date of now, and x.
                var outputFolderPathList = string.IsNullOrEmpty(uploadInfo.OutputFolderPath)
                    ? new List<string>()
                    : Regex.Split(uploadInfo.OutputFolderPath, @"\\|/")
                        .Select(f => ReplaceFolderNameDateTime(f.Trim()))
                        .Where(f => !string.IsNullOrEmpty(f))
                        .ToList();
                // Stays null when there are no levels, which makes the logs record OutputFolderId
                // as null too.
                if (outputFolderPathList.Count > 0)
                    outputFolderPath = string.Join("/", outputFolderPathList);

                // Each level is looked up by name under its parent and created if missing, so
                // later uploads reuse the same chain. With no levels, files go straight into the
                // base folder.
                var parentFolderId = baseFolderId;
                foreach (var folderName in outputFolderPathList)
                {
                    var folder = apiManager.GetFolderByName(officeId, cabinetId, parentFolderId, folderName);
                    if (folder == null)
                    {
                        folder = apiManager.CreateFolder(officeId, cabinetId, parentFolderId, folderName);
                    }
                    parentFolderId = folder.Id;
                }
                outputFolderId = parentFolderId;
            }
            catch (IWproApiFailureException ex)
            {
                // A setup failure is logged for every file, because none of them can be uploaded.
                return ErrorLogOutput(ex, uploadInfo, maxFailures, uploadInfo.Files, officeId, cabinetId, baseFolderId, outputFolderPath, outputFolderId, null);
            }
            catch (Exception ex)
            {
                return ErrorLogOutput(ex, uploadInfo, maxFailures, uploadInfo.Files, officeId, cabinetId, baseFolderId, outputFolderPath, outputFolderId, null);
            }

            // Files are handled in order, and a failure returns at once. Earlier files stay
            // uploaded and logged, while later ones are neither tried nor logged.
            foreach (var file in uploadInfo.Files)
            {
                string uploadedFileId = null;
                string fileName = null;

                try
                {
                    fileName = Path.GetFileName(file);
                    var content = File.ReadAllBytes(file);
                    // ConvertAttributes is lazy; ToList runs it here, so {dateTime} is filled from
                    // the operator's fixed time.
                    var attributes = ConvertAttributes(uploadInfo.Attributes).ToList();

                    // An existing document with the same name in the target folder is updated in
                    // place instead of being uploaded again.
                    var outputFileInfo = apiManager.GetDocumentByFilename(officeId, cabinetId, outputFolderId, fileName);
                    if (outputFileInfo == null)
                    {
                        // New documents get the template and attributes in the same upload call.
                        outputFileInfo = apiManager.UploadDocument(officeId, cabinetId, outputFolderId, fileName, content, uploadInfo.AttributeTemplateId, attributes);
                        uploadedFileId = outputFileInfo["id"].ToString();
                    }
                    else
                    {
                        uploadedFileId = outputFileInfo["id"].ToString();

                        // The document is locked before check-in. If check-in throws, it is
                        // unlocked before the error is rethrown.
                        apiManager.LockDocument(officeId, cabinetId, uploadedFileId);

                        try
                        {
                            apiManager.CheckInDocument(officeId, cabinetId, uploadedFileId, fileName, content);
                        }
                        catch (Exception)
                        {
                            apiManager.UnLockDocument(officeId, cabinetId, uploadedFileId);
                            throw;
                        }

                        // Attributes of an existing document are set only when there are any, so
                        // an empty list makes no attribute call.
                        if (attributes != null && attributes.Count() > 0)
                        {
                            apiManager.SetAttributes(officeId, cabinetId, uploadedFileId, uploadInfo.AttributeTemplateId, attributes);
                        }
                    }

                    // Writes one success row per file, with the full request XML and the current
                    // failure count.
                    LogIWproUploadManager.Insert(cm, new LogIWproUpload
                    {
                        Status = (decimal)linkStatus,
                        RepTopId = repTopId,
                        OfficeId = officeId,
                        CabinetId = cabinetId,
                        BaseFolderId = baseFolderId,
                        OutputFolderId = string.IsNullOrEmpty(outputFolderPath) ? null : outputFolderId,
                        OutputFolderPath = outputFolderPath,
                        FileId = uploadedFileId,
                        FileName = fileName,
                        ErrorMessage = null,
                        FailureCount = uploadInfo.FailureCount,
                        IRUserId = uploadInfo.IReporterUserId,
                        InterfaceXml = ConMasUtility.Model2Xml<UploadInfo>(uploadInfo).ToString(),
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now,
                    });
                }
                catch (IWproApiFailureException ex)
                {
                    // Only the failing file is logged, together with its document id if that
                    // document was already found or created.
                    return ErrorLogOutput(ex, uploadInfo, maxFailures, new List<string> { file }, officeId, cabinetId, baseFolderId, outputFolderPath, outputFolderId, uploadedFileId);
                }
                catch (Exception ex)
                {
                    return ErrorLogOutput(ex, uploadInfo, maxFailures, new List<string> { file }, officeId, cabinetId, baseFolderId, outputFolderPath, outputFolderId, uploadedFileId);
                }
            }

            return linkStatus;
        }

        /// <summary>
        /// Counts one more failure on the request, picks the status from the new count and writes
        /// one log row per given file.
        /// </summary>
        private IWproLinkStatus ErrorLogOutput<T>(T ex, UploadInfo uploadInfo, int maxFailures, IList<string> filePathList,
            int officeId, int cabinetId, string baseFolderId, string outputFolderPath, string outputFolderId, string fileId) where T : Exception
        {
            uploadInfo.FailureCount++;
            // With maxFailures 3, counts 1 and 2 give NG and count 3 gives Error. With maxFailures
            // 1, the first failure is already Error.
            var linkStatus = uploadInfo.FailureCount >= maxFailures ? IWproLinkStatus.Error : IWproLinkStatus.NG;

            var errMsg = string.Empty;
            // T is the static type at the call site, so only the calls from the
            // IWproApiFailureException catches produce the endpoint, status and body message.
            if (typeof(T) == typeof(IWproApiFailureException))
            {
                var apiEx = ex as IWproApiFailureException;
                errMsg = string.Format(
                    "IWpro API failed. endPoint:{0} statusCode:{1} content:{2}",
                    apiEx.EndPoint, (int)apiEx.StatusCode, apiEx.Content);
            }
            else
            {
                errMsg = "UploadFiles failed. " + ex.Message;
            }
            // Only the first path is named in the log message.
            Global.logger.Error(errMsg + " file:" + filePathList[0], ex);

            foreach (var filePath in filePathList)
            {
                LogIWproUploadManager.Insert(cm, new LogIWproUpload
                {
                    Status = (int)linkStatus,
                    RepTopId = repTopId,
                    OfficeId = officeId,
                    CabinetId = cabinetId,
                    BaseFolderId = baseFolderId,
                    OutputFolderId = string.IsNullOrEmpty(outputFolderPath) ? null : outputFolderId,
                    OutputFolderPath = outputFolderPath,
                    FileId = fileId,
                    FileName = Path.GetFileName(filePath),
                    ErrorMessage = errMsg,
                    FailureCount = uploadInfo.FailureCount,
                    IRUserId = uploadInfo.IReporterUserId,
                    InterfaceXml = ConMasUtility.Model2Xml<UploadInfo>(uploadInfo).ToString(),
                    SysRegistTerm = termId,
                    SysRegistUser = userId,
                    SysRegistTime = now,
                    SysUpdateTerm = termId,
                    SysUpdateUser = userId,
                    SysUpdateTime = now,
                });
            }

            return linkStatus;
        }

        /// <summary>
        /// Replaces {date}, {dateTime} and {time} in a folder name with the local time of now as
        /// yyyyMMdd, yyyyMMddHHmmss and HHmmss. Empty input becomes empty, so the caller can drop
        /// it.
        /// </summary>
        private string ReplaceFolderNameDateTime(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;

            var date = now.ToString("yyyyMMdd");
            var dateTime = now.ToString("yyyyMMddHHmmss");
            var time = now.ToString("HHmmss");

            name = name.Replace("{date}", date).Replace("{dateTime}", dateTime).Replace("{time}", time);

            return name;
        }

        /// <summary>
        /// Unlike in folder names, {dateTime} in an attribute value becomes a UTC time in
        /// dateTimeFormat.
        /// </summary>
        private string ReplaceAttributeDateTime(string value)
        {
            if (value.IndexOf("{dateTime}") == -1) return value;

            var dateTime = now.ToUniversalTime().ToString(dateTimeFormat);
            return value.Replace("{dateTime}", dateTime);
        }

        /// <summary>
        /// Each attribute becomes an IWproAttribute whose value list holds a single entry.
        /// </summary>
        private IEnumerable<IWproAttribute> ConvertAttributes(IEnumerable<UploadAttribute> attributes)
        {
            foreach (var attribute in attributes)
            {
                yield return new IWproAttribute
                {
                    Id = attribute.Id,
                    Type = attribute.Type,
                    Value = new List<object> { ReplaceAttributeDateTime(attribute.Value) },
                };
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Biz.API
{
    public partial class AutoGenerateBiz : AutoGenerateBase
    {
        /// <summary>CSVのヘッダー(H)レコード: レコード種別 → 項目名</summary>
        private Dictionary<string, List<string>> csvHeaders = new Dictionary<string, List<string>>();

        /// <summary>
        /// アップロードされたファイル(xml / csv / csvSimple と各zip)から報告書を作成します。
        /// 報告書ごとの結果を results に(成功は result、失敗は登録のエラー conmas)返します。
        /// </summary>
        public XElement Generate(string type, Stream inputStream, int pageCode, string transaction)
        {
            XElement xConmas;
            try
            {
                xConmas = ReadUpload(type, inputStream, pageCode);
            }
            catch (Exception ex)
            {
                Global.logger.Error("AutoGenerate read error.", ex);
                return CommonErrorGenerator.GenerateError(-1, ex.Message);
            }
            var xResults = new XElement("results");
            foreach (var xTop in xConmas.Elements("top").ToList())
            {
                XElement xRet = Regist(new XElement("conmas", xTop), transaction);
                XElement xError = xRet.Element("error");
                if (xError != null && xError.Element("code").Value == "0")
                    xResults.Add(new XElement("result", new XElement("code", 0), new XElement("topId", (string)xError.Element("topId")), new XElement("remarks")));
                else
                    xResults.Add(xRet);
            }
            return new XElement("conmas", xResults);
        }

        /// <summary>
        /// 作成前の確認: ファイルを読み、報告書ごとの top を返します。読めなければ message(リソースキー)を返します。
        /// </summary>
        public XElement ValidGenerate(string type, Stream inputStream, int pageCode, string defaultMode)
        {
            this.defaultMode = defaultMode;
            try
            {
                XElement xConmas = ReadUpload(type, inputStream, pageCode);
                if (!xConmas.Elements("top").Any()) return new XElement("conmas", new XElement("message", "MSG_NO_DATA"));
                return xConmas;
            }
            catch (Exception ex)
            {
                Global.logger.Error("AutoGenerate valid error.", ex);
                return new XElement("conmas", new XElement("message", new XAttribute("remark", ex.Message), "MSG_FILE_FORMAT_ERROR"));
            }
        }

        /// <summary>ファイルを報告書XML(conmas/top…)にします。</summary>
        protected XElement ReadUpload(string type, Stream inputStream, int pageCode)
        {
            // 管理サイトの種別名(Xml, CsvZip …)は同じ並びの小文字名(xml, csvZip …)と同じ
            type = ((FileType)((int)(FileType)Enum.Parse(typeof(FileType), type) % 6)).ToString();
            _type = type;
            if (type.EndsWith("Zip") || type == FileType.csvZipSimple.ToString()) ExtractZip(ref inputStream, ref type);
            Encoding encoding = GetEncoding(pageCode);
            var reader = new StreamReader(inputStream, encoding);
            if (type == "xml") return XElement.Load(reader);

            XElement xConmas = new XElement("conmas");
            XElement xTop = new XElement("top");
            csvHeaders.Clear();
            if (type == "csvSimple")
            {
                string folderNo = null;
                string fileName = null;
                List<ClusterData> clusters = null;
                while (reader.Peek() > -1)
                {
                    ConvertCsvSimpleToXml(null, ref xConmas, ref xTop, reader, ref folderNo, ref fileName, ref clusters);
                }
                if (xTop.HasElements) xConmas.Add(xTop);
                return xConmas;
            }
            XElement xDocument = new XElement("document");
            XElement xSchedule = new XElement("schedule");
            XElement xSheet = new XElement("sheet");
            XElement xCluster = new XElement("cluster");
            XElement xNotice = new XElement("notice");
            XElement xGrammar = new XElement("cluster");
            while (reader.Peek() > -1)
            {
                ConvertCsvToXml(null, ref xConmas, ref xTop, ref xDocument, ref xSchedule, ref xSheet, ref xCluster, ref xNotice, ref xGrammar, reader);
            }
            AddCsvTop(xConmas, xTop, xDocument, xSchedule, xSheet, xCluster, xNotice, xGrammar);
            return xConmas;
        }

        /// <summary>CSVの各レコード(T:報告書 D:資料 P:予定 M:通知 S:シート C:クラスター V:音声)の列の要素名(管理サイトのCSV雛形の列の並び)</summary>
        private static readonly Dictionary<string, string[]> csvColumns = new Dictionary<string, string[]>
        {
            { "T", new[] { "defTopId", "defTopName", "repTopName" }.Concat(Numbered("remarksValue", 10))
                .Concat(new[] { "addLabels", "createRoleMode", "createUserId", "pdfReplacePage", "pdfFileName" }).Concat(Numbered("systemKey", 5)).ToArray() },
            { "D", new[] { "documentName", "documentDisplayName", "documentIcon", "documentSaveType", "documentMobileSave", "useEndTime", "addLabels", "referRole" } },
            { "P", new[] { "taskId", "user", "startDate", "endDate", "comment1", "comment2", "autoDownload" } },
            { "M", new[] { "icon", "messageHeader", "messageBody", "imageHeader", "url", "useStartDate", "useEndDate", "imageFileName" } },
            { "S", new[] { "sheetNo", "defSheetName", "sheetName" }.Concat(Numbered("remarksValue", 10))
                .Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "referenceType" + i, "referenceName" + i, "referenceValue" + i })).ToArray() },
            { "C", new[] { "clusterId", "clusterName", "value" }.Concat(Numbered("remarksValue", 10)).Concat(new[] { "comment", "clusterNameChange", "mobileListDisplayNo",
                "mobileDisplay", "maximum", "minimum", "allowMaxValue", "allowMinValue", "editUser", "editUserName", "editTime", "gps/lat", "gps/lon", "gps/alt" }).ToArray() },
            { "V", new[] { "clusterId", "clusterName", "words", "answerBack", "inputAnswerback" } },
        };

        private static IEnumerable<string> Numbered(string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => name + i);
        }

        /// <summary>
        /// CSVを1レコード読み、報告書XMLに反映します。
        /// H(見出し)は読み飛ばし、ほかのレコードは種別ごとの列の並び(csvColumns)で要素にします。C・V はシート番号を持ちます。
        /// 次の T で前の報告書を conmas に加えます。
        /// </summary>
        public void ConvertCsvToXml(string line, ref XElement xConmas, ref XElement xTop, ref XElement xDocument, ref XElement xSchedule
            , ref XElement xSheet, ref XElement xCluster, ref XElement xNotice, ref XElement xGrammar, StreamReader reader)
        {
            List<string> fields = ConvertCsvToXml(line, reader);
            if (fields.Count == 0 || string.IsNullOrEmpty(fields[0])) return;
            string recordType = fields[0];
            if (recordType == "H") return;
            XElement xRecord;
            switch (recordType)
            {
                case "T":
                    AddCsvTop(xConmas, xTop, xDocument, xSchedule, xSheet, xCluster, xNotice, xGrammar);
                    xTop = new XElement("top", new XElement("sheets"));
                    xDocument = new XElement("document");
                    xSchedule = new XElement("schedule");
                    xSheet = new XElement("sheet");
                    xCluster = new XElement("cluster");
                    xNotice = new XElement("notice");
                    xGrammar = new XElement("cluster");
                    xRecord = xTop;
                    break;
                case "S":
                    AddCsvSheet(xTop, xSheet, xCluster, xGrammar);
                    xSheet = xRecord = new XElement("sheet", new XElement("clusters"), new XElement("grammars"));
                    xCluster = new XElement("cluster");
                    xGrammar = new XElement("cluster");
                    break;
                case "C":
                    if (xCluster.Element("sheetNo") != null) xSheet.Element("clusters").Add(xCluster);
                    xCluster = xRecord = new XElement("cluster", xSheet.Element("sheetNo") == null ? null : new XElement("sheetNo", xSheet.Element("sheetNo").Value));
                    break;
                case "V":
                    if (xGrammar.Element("sheetNo") != null) xSheet.Element("grammars").Add(xGrammar);
                    xGrammar = xRecord = new XElement("cluster", xSheet.Element("sheetNo") == null ? null : new XElement("sheetNo", xSheet.Element("sheetNo").Value));
                    break;
                case "D":
                    AddCsvChild(xTop, "documents", xDocument, "documentName");
                    xDocument = xRecord = new XElement("document");
                    break;
                case "P":
                    AddCsvChild(xTop, "schedules", xSchedule, "taskId");
                    xSchedule = xRecord = new XElement("schedule");
                    break;
                case "M":
                    xRecord = xNotice;
                    break;
                default:
                    throw new InvalidDataException("unknown record: " + recordType);
            }
            string[] names = csvColumns[recordType];
            for (int i = 0; i < names.Length && i + 1 < fields.Count; i++)
            {
                string value = fields[i + 1];
                if (names[i] == "addLabels")
                {
                    if (!string.IsNullOrEmpty(value)) xRecord.Add(new XElement("addLabels", new XElement("label", new XElement("name", value))));
                    continue;
                }
                XElement xParent = xRecord;
                string name = names[i];
                if (name.Contains("/"))
                {
                    // gps/lat → <gps><lat>
                    string parentName = name.Split('/')[0];
                    if (xRecord.Element(parentName) == null) xRecord.Add(new XElement(parentName));
                    xParent = xRecord.Element(parentName);
                    name = name.Split('/')[1];
                }
                xParent.SetElementValue(name, value);
            }
        }

        /// <summary>
        /// 簡易CSVを1レコード読み、報告書XMLに反映します。
        /// H,項目名… のヘッダーの項目名は報告書の要素名か「S シート番号 C クラスターID」(S1C0 …、クラスター値。管理サイトの簡易CSV雛形の列名)、R,値… がその値です。
        /// folderNo・fileName 列は画像ファイルの場所として控えます。
        /// </summary>
        public void ConvertCsvSimpleToXml(string line, ref XElement xConmas, ref XElement xTop, StreamReader reader, ref string folderNo, ref string fileName, ref List<ClusterData> clusters)
        {
            List<string> fields = ConvertCsvToXml(line, reader);
            if (fields.Count == 0 || string.IsNullOrEmpty(fields[0])) return;
            if (fields[0] == "H")
            {
                csvHeaders["H"] = fields.Skip(1).ToList();
                clusters = new List<ClusterData>();
                foreach (string name in csvHeaders["H"])
                {
                    var ids = System.Text.RegularExpressions.Regex.Match(name, @"^S(\d+)C(\d+)$");
                    if (ids.Success)
                        clusters.Add(new ClusterData { SheetNo = int.Parse(ids.Groups[1].Value), ClusterId = int.Parse(ids.Groups[2].Value), Name = name });
                }
                return;
            }
            if (fields[0] != "R") throw new InvalidDataException("unknown record: " + fields[0]);
            if (!csvHeaders.ContainsKey("H") || clusters == null) throw new InvalidDataException("no header");
            if (xTop.HasElements) xConmas.Add(xTop);
            // 報告書名の列が無ければ空(登録で定義名になる)
            xTop = new XElement("top", new XElement("repTopName"), new XElement("sheets"));
            List<string> names = csvHeaders["H"];
            for (int i = 0; i < names.Count && i + 1 < fields.Count; i++)
            {
                string value = fields[i + 1];
                ClusterData cluster = clusters.FirstOrDefault(c => c.Name == names[i]);
                if (cluster == null)
                {
                    if (names[i] == "folderNo") folderNo = value;
                    else if (names[i] == "fileName") fileName = value;
                    else xTop.SetElementValue(names[i], value);
                    continue;
                }
                XElement xSheet = xTop.Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == cluster.SheetNo.ToString());
                if (xSheet == null)
                {
                    xSheet = new XElement("sheet", new XElement("sheetNo", cluster.SheetNo), new XElement("clusters"));
                    xTop.Element("sheets").Add(xSheet);
                }
                xSheet.Element("clusters").Add(new XElement("cluster", new XElement("sheetNo", cluster.SheetNo), new XElement("clusterId", cluster.ClusterId), new XElement("value", value)));
            }
        }

        /// <summary>読み終えた報告書(クラスター・シート・資料・予定・通知)を conmas に加えます。</summary>
        private void AddCsvTop(XElement xConmas, XElement xTop, XElement xDocument, XElement xSchedule, XElement xSheet, XElement xCluster, XElement xNotice, XElement xGrammar)
        {
            if (xTop.Element("defTopId") == null) return;
            AddCsvSheet(xTop, xSheet, xCluster, xGrammar);
            AddCsvChild(xTop, "documents", xDocument, "documentName");
            AddCsvChild(xTop, "schedules", xSchedule, "taskId");
            if (xNotice.HasElements) xTop.Add(xNotice);
            xConmas.Add(xTop);
        }

        private void AddCsvSheet(XElement xTop, XElement xSheet, XElement xCluster, XElement xGrammar)
        {
            if (xSheet.Element("sheetNo") == null) return;
            if (xCluster.Element("sheetNo") != null) xSheet.Element("clusters").Add(xCluster);
            if (xGrammar.Element("sheetNo") != null) xSheet.Element("grammars").Add(xGrammar);
            xTop.Element("sheets").Add(xSheet);
        }

        private void AddCsvChild(XElement xTop, string listName, XElement xChild, string keyName)
        {
            if (xChild.Element(keyName) == null) return;
            if (xTop.Element(listName) == null) xTop.Add(new XElement(listName));
            xTop.Element(listName).Add(xChild);
        }
    }
}

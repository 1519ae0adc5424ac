/*
 * Builds and stores a new report from a request XML by cloning the stored definition XML and
 * overlaying the request's header, sheet and cluster data onto that clone. Regist resolves the
 * locale and definition id, checks the license and any background PDF data, then copies
 * xDefinition into xInputReport, adds copies for repeated sheet numbers, and assigns fresh report
 * and sheet ids. Cluster values then pass in turn through default filling, optional type
 * replacement, per-type parsing, master linkage, carbon copy, calculation, auto numbering and
 * threshold editing; system clusters and the report name come last. RegistTop writes the result.
 * Validation failures found here return an error XElement from CommonErrorGenerator instead of
 * throwing. Work is shared through instance fields such as xSrcReport, xInputReport, xDefinition,
 * zipFiles and the temporary image file list, so each later step reads what the earlier ones
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Wellarix.Standard.Db;
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using Ionic.Zip;
using System.IO;
using System.Data;
using System.Xml.Linq;
using System.Drawing;
using Wellarix.BrilaTra.Biz.API.ClusterReplace;

namespace Wellarix.BrilaTra.Biz.API
{
    public partial class AutoGenerateBiz : AutoGenerateBase
    {
        /// <summary>
        /// 帳票データをDBに登録します。
        /// </summary>
        /// <param name="xInsertReport">入力XML</param>
        /// <param name="transaction">トランザクション区分</param>
        /// <returns>登録結果をXML形式で返します。</returns>
        public XElement Regist(XElement xInsertReport, string transaction = "top")
        {
            Global.logger.Info("START");
            // resultCode starts at 0 and no step below changes it, so a successful "top" call
            // reports 0 and any other transaction value reaches the final else with
            // GenerateError(0).
            int resultCode = 0;

            // The locale falls back in three steps: the current culture name, then the
            // DefaultCulcure app setting, then "en-US". For example, the invariant culture has an
            // empty Name, so with no setting configured the locale becomes "en-US".
            var locale = System.Globalization.CultureInfo.CurrentCulture.Name;
            if (string.IsNullOrEmpty(locale)) locale = System.Configuration.ConfigurationManager.AppSettings["DefaultCulcure"];
            if (string.IsNullOrEmpty(locale)) locale = "en-US";
            var util = new ConMasUtility(this.ConnectionManager);
            var locales = util.GetBaseLocales();
            // A candidate missing from GetBaseLocales is replaced by the DefaultCulcure setting as
            // read, and that value is neither checked against the list nor given the "en-US"
            // fallback again. With base locales "ja-JP" and "en-US" and a current culture of
            // "fr-FR", the setting's value is used whatever it holds.
            if (!locales.Exists(child => child == locale))
            {
                locale = System.Configuration.ConfigurationManager.AppSettings["DefaultCulcure"];
            }
            // The resolved locale is kept in the _locale instance field so other members of the
            // class can read it from here on.
            _locale = locale;

            // The grammar list is rebuilt on every call, so entries from an earlier registration
            // on the same instance do not carry over. The sheet loop fills it from each request
            // sheet's grammars, and the copied-sheet check after that loop reads it.
            AmiVoiceMoveGrammarList = null;
            AmiVoiceMoveGrammarList = new List<AmiVoiceMoveData>();
            // xSrcReport holds a reference to the caller's element, not a copy. The edits made to
            // it below are therefore visible to the caller afterwards: the replaced defTopId,
            // sheetNoOrg and renumbered sheetNo on repeated sheets, filled notice children,
            // cleared verified values and trimmed numeric values.
            xSrcReport = xInsertReport;
            // The id returned by GetTargetDefTopId replaces the request's defTopId in place, and
            // every later step reads the replaced value. It must parse as an integer for the
            // int.Parse calls that follow.
            xSrcReport.Element("top").Element("defTopId").Value = this.GetTargetDefTopId(xSrcReport.Element("top").Element("defTopId").Value);

            DefinitionBiz defintionBiz = new DefinitionBiz();
            defintionBiz.ConnectionManager = this.ConnectionManager;
            // When GetReserveDef reports the definition id as reserved, it is swapped for the id
            // from GetOperationDef. If that call returns the same id, for example 12 in and 12
            // out, error 8 is returned with that id in the message. If it returns 30, defTopId
            // becomes "30" and the rest of the method works with definition 30.
            if (defintionBiz.GetReserveDef(int.Parse(xSrcReport.Element("top").Element("defTopId").Value)))
            {
                var examTopId = int.Parse(xSrcReport.Element("top").Element("defTopId").Value);
                var operationId = defintionBiz.GetOperationDef(examTopId);
                if (examTopId == operationId)
                {
                    Global.logger.Error("CODE_DATA_NOTFOUND");
                    return CommonErrorGenerator.GenerateError(8, string.Format("ID={0} Operation definition does not exist.", operationId));
                }
                xSrcReport.Element("top").Element("defTopId").Value = operationId.ToString();
            }
            var defTopName = xSrcReport.Element("top").Element("repTopName").Value;

            #region Dynamic APIのロールモード・作成ユーザーID確認のみ

            // Absent createRoleMode and createUserId elements default to "0" and the empty string.
            // Both values go into instance fields, and createUserId is read again when the
            // register and update users are set.
            if (xSrcReport.Element("top").Element("createRoleMode") == null)
                createRoleMode = "0";
            else
                createRoleMode = xSrcReport.Element("top").Element("createRoleMode").Value;
            if (xSrcReport.Element("top").Element("createUserId") == null)
                createUserId = "";
            else
                createUserId = xSrcReport.Element("top").Element("createUserId").Value;

            #endregion

            // Registration stops before any definition loading or id allocation when
            // License.IsNumbersLicense rejects the "rep" check for this connection.
            if (!License.IsNumbersLicense(this.ConnectionManager, "rep"))
            {
                Global.logger.Error("Report License Error");
                return CommonErrorGenerator.GenerateError(-1, 11050, new List<string> { "report license error." });
            }

            backgroundPdfReplace = new PdfReplace();
            // The background PDF check runs only when the request carries a non-empty
            // pdfReplacePage or pdfFileName. A fresh PdfReplace is created on each call either
            // way, so backgroundPdfReplace keeps no PDF state from a previous call.
            if ((xSrcReport.Element("top").Element("pdfReplacePage") != null && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("pdfReplacePage").Value)) || (xSrcReport.Element("top").Element("pdfFileName") != null && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("pdfFileName").Value)))
            {
                // CheckData receives the uploaded zip entries and the current definition id with
                // the "def" kind. A false result returns error 6 with an empty remark list.
                if (!backgroundPdfReplace.CheckData(xSrcReport, zipFiles, this.ConnectionManager, int.Parse(xSrcReport.Element("top").Element("defTopId").Value), "def"))
                {
                    Global.logger.Error("CODE_INVALID_PDF");
                    return CommonErrorGenerator.GenerateError(-1, 6, new List<string> { });
                }
            }

            // The report id is taken before the definition is loaded. It becomes repTopId, is
            // passed to RegistTop, and also appears in the error results from the min/max
            // customizer and the uploaded-cluster validation.
            int topId = this.GetNextTopId();
            // xDefinition works as a cache held in an instance field. It is reloaded only when
            // empty, when it holds an error element, or when its defTopId differs from the
            // request's, so repeated registrations for one definition on the same instance reuse
            // the loaded XML. An error element from GetDefinitionData is returned to the caller
            // unchanged.
            if (xDefinition == null || xDefinition.Element("error") != null || xDefinition.Element("top").Element("defTopId").Value != xSrcReport.Element("top").Element("defTopId").Value)
            {
                xDefinition = this.GetDefinitionData(int.Parse(xSrcReport.Element("top").Element("defTopId").Value), false);
                if (xDefinition.Element("error") != null)
                {
                    return xDefinition;
                }
            }

            // The temporary image directory is prepared before the definition's sheet images are
            // saved into it. Cluster images from the zip, master linkage and carbon copy are later
            // written to the same area under names built from tempClusterValueImage, and the
            // re-edit lock step reads them back.
            this.InitTemporaryImageDirectory();
            this.SaveTemporarySheetsImage(int.Parse(xDefinition.Element("top").Element("defTopId").Value));
            // Serializing and reparsing makes xInputReport an independent tree, so every edit
            // below leaves the cached xDefinition untouched for the next call.
            xInputReport = XElement.Parse(xDefinition.ToString());//入力側帳票を定義ベースで準備
            Boolean isSheetCopy = false;
            // New sheet numbers for repeated sheets continue from the definition's sheet count.
            // With three definition sheets and a request listing sheetNo 1, 2, 1, 1, the third
            // request sheet becomes 4 and the fourth becomes 5, and each keeps "1" in sheetNoOrg.
            int nextSheetNo = xInputReport.Element("top").Element("sheets").Elements("sheet").Count(); //シート最大値から開始連番が必要になるので退避
            // The keys of sheetNos decide whether a sheetNo has already appeared in the request,
            // and each list collects the numbers given to that sheet's copies.
            Dictionary<String, List<String>> sheetNos = new Dictionary<string, List<string>>();

            string displaySheetNumber = String.Empty;
            string spell = String.Empty;
            // calculateNotReqSheet is passed by reference to every AddCopySheetSHEET call, so it
            // accumulates across all copies. The full list is then handed to each
            // AddCopySheetCabon call.
            List<int> calculateNotReqSheet = new List<int>();

            foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
            {//シート
                // The first request sheet with a given sheetNo keeps its number and is treated as
                // the original; each later one with the same number is handled as a copy.
                if (sheetNos.ContainsKey(xSrcSheet.Element("sheetNo").Value))
                {
                    isSheetCopy = true;
                    sheetNos[xSrcSheet.Element("sheetNo").Value].Add((++nextSheetNo).ToString());

                    // The original number is saved on the request sheet before sheetNo is
                    // overwritten. Later steps match request sheets to report sheets by the new
                    // number and read sheetNoOrg to find the source.
                    xSrcSheet.Add(new XElement("sheetNoOrg", xSrcSheet.Element("sheetNo").Value));
                    xSrcSheet.Element("sheetNo").Value = nextSheetNo.ToString();

                    // A copy is refused when the definition's sheet with the original number has
                    // copyDisable set to "1", and error 16000 names that sheetNo. An original
                    // number that matches no definition sheet skips this check.
                    if (xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == xSrcSheet.Element("sheetNoOrg").Value).Count() > 0)
                    {
                        var inputSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == xSrcSheet.Element("sheetNoOrg").Value).First();
                        if (inputSheet.Element("copyDisable") != null && inputSheet.Element("copyDisable").Value == "1")
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 16000));
                            return CommonErrorGenerator.GenerateError(-1, 16000, new List<string>() { string.Format("sheetNo={0}", inputSheet.Element("sheetNo").Value) });
                        }
                    }
                    // The shared connection is opened if needed and attached to a new command.
                    // AddCopySheetSHEET receives it together with the renumbered request sheet and
                    // xInputReport, and the sheet recount below is taken from xInputReport after
                    // these calls.
                    using (DbCommand cmd = DbFactory.CreateCommand())
                    {
                        if (this.ConnectionManager.GetConnection().State != ConnectionState.Open)
                            this.ConnectionManager.GetConnection().Open();
                        cmd.Connection = this.ConnectionManager.GetConnection();
                        util.AddCopySheetSHEET(cmd, xSrcSheet, xInputReport, ref calculateNotReqSheet);
                    }
                }
                else
                {
                    // This is the first time this sheetNo appears, and the empty list marks it as
                    // seen.
                    sheetNos.Add(xSrcSheet.Element("sheetNo").Value, new List<string>());
                }
            }

            // Once all copies are in place, AddCopySheetCabon is called with the collected list
            // for four kinds in turn: carbonCopy, reportCopy, dividedCopy and userCustomMaster.
            if (isSheetCopy)
            {
                util.AddCopySheetCabon(xInputReport, calculateNotReqSheet, null, "carbonCopy");
                util.AddCopySheetCabon(xInputReport, calculateNotReqSheet, null, "reportCopy");
                util.AddCopySheetCabon(xInputReport, calculateNotReqSheet, null, "dividedCopy");
                util.AddCopySheetCabon(xInputReport, calculateNotReqSheet, null, "userCustomMaster");
            }

            // If the definition clone has no top element, error 3 is returned.
            if (xInputReport.Element("top") == null)
            {
                Global.logger.Error("CODE_PRIVILEGE");
                return CommonErrorGenerator.GenerateError(3);
            }

            // onlyUpDateData is true and nothing in this method changes it. The report-name step
            // further down therefore builds the name from nameParts whenever any part exists,
            // whatever nameRegenerate holds.
            bool onlyUpDateData = true;

            if (isSheetCopy)
            {
                // After copying, sheetCount is set to the number of sheet elements now in
                // xInputReport, and displaySheetNumber lists the sheet numbers in display order.
                xInputReport.Element("top").Element("sheetCount").Value = xInputReport.Element("top").Element("sheets").Elements("sheet").Count().ToString(); // シート数を再カウント
                displaySheetNumber = String.Empty;
                spell = String.Empty;
                foreach (var node in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    // Every sheet without a sheetNoOrg gets its own number there, so the ordering
                    // below can parse sheetNoOrg on all sheets.
                    if (node.Element("sheetNoOrg") == null || String.IsNullOrEmpty(node.Element("sheetNoOrg").Value))
                        node.Add(new XElement("sheetNoOrg", node.Element("sheetNo").Value));
                }

                // Sorting by origin and then by number places each copy right after its source.
                // With originals 1, 2, 3 and copies 4 and 5 of sheet 1, the order is 1, 4, 5, 2, 3
                // and displaySheetNumber becomes "1,4,5,2,3". Originals lose the helper sheetNoOrg
                // again, while copies keep it for the copy checks further down.
                foreach (var node in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => int.Parse(sht.Element("sheetNoOrg").Value)).ThenBy(sht => int.Parse(sht.Element("sheetNo").Value)))
                {
                    if (node.Element("sheetNoOrg").Value == node.Element("sheetNo").Value)
                        node.Element("sheetNoOrg").Remove();
                    displaySheetNumber = displaySheetNumber + spell + node.Element("sheetNo").Value;
                    spell = ",";
                }
                // displaySheetNumber is added to the report only when at least one sheet was
                // copied.
                xInputReport.Element("top").Add(new XElement("displaySheetNumber", displaySheetNumber));
            }

            // 基本部分の上書き
            xInputReport.Element("top").Element("repTopId").Value = topId.ToString();
            // Registration and update times both take the same now value in yyyy/MM/dd HH:mm:ss
            // form, so a new report starts with equal times. The repTopId just above takes the id
            // reserved earlier.
            xInputReport.Element("top").Element("registTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
            // The logged-in user from httpContext becomes both register and update user. The name
            // elements are added when the definition lacks them and overwritten otherwise.
            xInputReport.Element("top").Element("registUser").Value = httpContext.UserInfo.UserId;

            if (xInputReport.Element("top").Element("registUserName") == null)
                xInputReport.Element("top").Add(new XElement("registUserName", httpContext.UserInfo.UserName));
            else
                xInputReport.Element("top").Element("registUserName").Value = httpContext.UserInfo.UserName;

            xInputReport.Element("top").Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
            xInputReport.Element("top").Element("updateUser").Value = httpContext.UserInfo.UserId;

            if (xInputReport.Element("top").Element("updateUserName") == null)
                xInputReport.Element("top").Add(new XElement("updateUserName", httpContext.UserInfo.UserName));
            else
                xInputReport.Element("top").Element("updateUserName").Value = httpContext.UserInfo.UserName;

            // In user mode a non-empty createUserId replaces all four user fields. The name comes
            // from the first row of GetUser; with no row, for example for an unknown id "u100",
            // both the user id and the user name become "u100".
            if (IsUserMode && !string.IsNullOrEmpty(createUserId))
            {
                using (var dt = util.GetUser(createUserId, true))
                {
                    var userName = createUserId;
                    if (dt.Rows.Count > 0) userName = dt.Rows[0]["user_name"].ToString();
                    xInputReport.Element("top").Element("registUser").Value = createUserId;
                    xInputReport.Element("top").Element("registUserName").Value = userName;
                    xInputReport.Element("top").Element("updateUser").Value = createUserId;
                    xInputReport.Element("top").Element("updateUserName").Value = userName;
                }
            }

            // Each sheet gets a fresh repSheetId from GetNextSheetId. The ordering compares
            // sheetNo as text, so sheets 1, 2 and 10 receive their ids in the order 1, 10, 2.
            foreach (var node in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
            {
                XElement sheetNo = node.Element("repSheetId");
                int sheetNoId = this.GetNextSheetId();
                sheetNo.Value = sheetNoId.ToString();
            }

            // The CustomMasterManager is created before the cluster loop. SelectMaster clusters
            // call its GenerateMasterLinkage inside that loop, and the linkage overwrite step
            // after the loop reads its ChildClusters.
            Wellarix.BrilaTra.Common.CustomMasterManager cm = new Wellarix.BrilaTra.Common.CustomMasterManager(this.ConnectionManager);

            // The request's report name is copied, and editStatus always starts at "0" for a new
            // report.
            xInputReport.Element("top").Element("repTopName").Value = xSrcReport.Element("top").Element("repTopName").Value;
            xInputReport.Element("top").Element("editStatus").Value = "0";
            // Report remarks are copied only when the request value is non-empty, so a blank
            // request value keeps the definition's remark. Each of remarksValue1 to remarksValue10
            // must exist in the request top element.
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue1").Value)) xInputReport.Element("top").Element("remarksValue1").Value = xSrcReport.Element("top").Element("remarksValue1").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue2").Value)) xInputReport.Element("top").Element("remarksValue2").Value = xSrcReport.Element("top").Element("remarksValue2").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue3").Value)) xInputReport.Element("top").Element("remarksValue3").Value = xSrcReport.Element("top").Element("remarksValue3").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue4").Value)) xInputReport.Element("top").Element("remarksValue4").Value = xSrcReport.Element("top").Element("remarksValue4").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue5").Value)) xInputReport.Element("top").Element("remarksValue5").Value = xSrcReport.Element("top").Element("remarksValue5").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue6").Value)) xInputReport.Element("top").Element("remarksValue6").Value = xSrcReport.Element("top").Element("remarksValue6").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue7").Value)) xInputReport.Element("top").Element("remarksValue7").Value = xSrcReport.Element("top").Element("remarksValue7").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue8").Value)) xInputReport.Element("top").Element("remarksValue8").Value = xSrcReport.Element("top").Element("remarksValue8").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue9").Value)) xInputReport.Element("top").Element("remarksValue9").Value = xSrcReport.Element("top").Element("remarksValue9").Value;
            if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("remarksValue10").Value)) xInputReport.Element("top").Element("remarksValue10").Value = xSrcReport.Element("top").Element("remarksValue10").Value;
            // The definition's system keys are removed, and then all five are added again from the
            // request or as empty elements. The new report therefore never inherits system key
            // values from the definition, and it always has systemKey1 to systemKey5 appended at
            // the end of top.
            if (xInputReport.Element("top").Element("systemKey1") != null) xInputReport.Element("top").Element("systemKey1").Remove();
            if (xInputReport.Element("top").Element("systemKey2") != null) xInputReport.Element("top").Element("systemKey2").Remove();
            if (xInputReport.Element("top").Element("systemKey3") != null) xInputReport.Element("top").Element("systemKey3").Remove();
            if (xInputReport.Element("top").Element("systemKey4") != null) xInputReport.Element("top").Element("systemKey4").Remove();
            if (xInputReport.Element("top").Element("systemKey5") != null) xInputReport.Element("top").Element("systemKey5").Remove();
            if (xSrcReport.Element("top").Element("systemKey1") != null)
            {
                xInputReport.Element("top").Add(new XElement("systemKey1", xSrcReport.Element("top").Element("systemKey1").Value));
            }
            else
            {
                xInputReport.Element("top").Add(new XElement("systemKey1", string.Empty));
            }
            if (xSrcReport.Element("top").Element("systemKey2") != null)
            {
                xInputReport.Element("top").Add(new XElement("systemKey2", xSrcReport.Element("top").Element("systemKey2").Value));
            }
            else
            {
                xInputReport.Element("top").Add(new XElement("systemKey2", string.Empty));
            }
            if (xSrcReport.Element("top").Element("systemKey3") != null)
            {
                xInputReport.Element("top").Add(new XElement("systemKey3", xSrcReport.Element("top").Element("systemKey3").Value));
            }
            else
            {
                xInputReport.Element("top").Add(new XElement("systemKey3", string.Empty));
            }
            if (xSrcReport.Element("top").Element("systemKey4") != null)
            {
                xInputReport.Element("top").Add(new XElement("systemKey4", xSrcReport.Element("top").Element("systemKey4").Value));
            }
            else
            {
                xInputReport.Element("top").Add(new XElement("systemKey4", string.Empty));
            }
            if (xSrcReport.Element("top").Element("systemKey5") != null)
            {
                xInputReport.Element("top").Add(new XElement("systemKey5", xSrcReport.Element("top").Element("systemKey5").Value));
            }
            else
            {
                xInputReport.Element("top").Add(new XElement("systemKey5", string.Empty));
            }

            // The notice is taken over only when it has a non-empty messageHeader. Missing
            // children are first added as empty elements, so the checks below can read them
            // without null tests.
            if (xSrcReport.Element("top").Element("notice") != null)
            {
                if (xSrcReport.Element("top").Element("notice").Element("messageHeader") != null && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("messageHeader").Value))
                {
                    if (xSrcReport.Element("top").Element("notice").Element("icon") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("icon", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("messageHeader") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("messageHeader", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("messageBody") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("messageBody", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("imageHeader") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("imageHeader", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("url") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("url", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("useStartDate") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("useStartDate", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("useEndDate") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("useEndDate", string.Empty));
                    if (xSrcReport.Element("top").Element("notice").Element("imageFileName") == null) xSrcReport.Element("top").Element("notice").Add(new XElement("imageFileName", string.Empty));
                    // Any icon other than "0", "1" or "2" is reset to "0"; for example, both "3"
                    // and an empty icon become "0".
                    if (xSrcReport.Element("top").Element("notice").Element("icon").Value != "0" && xSrcReport.Element("top").Element("notice").Element("icon").Value != "1" && xSrcReport.Element("top").Element("notice").Element("icon").Value != "2") xSrcReport.Element("top").Element("notice").Element("icon").Value = "0";
                    DateTime dResult;
                    // A start or end date that is present but fails DateTime.TryParse is cleared
                    // rather than rejecting the request; an empty value is left empty.
                    if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("useStartDate").Value) && !DateTime.TryParse(xSrcReport.Element("top").Element("notice").Element("useStartDate").Value, out dResult))
                    {
                        // 強制的にクリア
                        xSrcReport.Element("top").Element("notice").Element("useStartDate").Value = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("useEndDate").Value) && !DateTime.TryParse(xSrcReport.Element("top").Element("notice").Element("useEndDate").Value, out dResult))
                    {
                        // 強制的にクリア
                        xSrcReport.Element("top").Element("notice").Element("useEndDate").Value = string.Empty;
                    }
                    // When imageFileName names an entry in the uploaded zip, its bytes are
                    // embedded as base64 in a new imageFile element. Otherwise imageFile is added
                    // empty, so the notice always carries an imageFile child.
                    if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("imageFileName").Value) && zipFiles != null && zipFiles.Where(child => child.FileName == xSrcReport.Element("top").Element("notice").Element("imageFileName").Value).Count() > 0)
                    {
                        using (MemoryStream memStream = new MemoryStream())
                        {
                            zipFiles.Where(child => child.FileName == xSrcReport.Element("top").Element("notice").Element("imageFileName").Value).First().Extract(memStream);
                            memStream.Position = 0;
                            // MemoryStream.ToArray returns the whole buffer regardless of
                            // Position.
                            xSrcReport.Element("top").Element("notice").Add(new XElement("imageFile", Convert.ToBase64String(memStream.ToArray())));
                        }
                    }
                    else
                    {
                        xSrcReport.Element("top").Element("notice").Add(new XElement("imageFile", string.Empty));
                    }
                    // Adding an element that already has a parent makes LINQ to XML attach a copy.
                    // The notice therefore stays in xSrcReport as well, and later edits to one
                    // tree do not reach the other.
                    xInputReport.Element("top").Add(xSrcReport.Element("top").Element("notice"));
                }
            }

            // The request's addLabels block is carried over as is, again as a copy because it
            // already has a parent.
            if (xSrcReport.Element("top").Element("addLabels") != null)
            {
                xInputReport.Element("top").Add(xSrcReport.Element("top").Element("addLabels"));
            }

            // A first pass applies default values according to defaultMode. An empty mode fills
            // unset Numeric, Select and MultiSelect clusters; "0" clears those three types and
            // KeyboardText; "1" and "2" fill clusters the request does not supply; any other value
            // changes nothing here. The cluster loop further down reads, and may override, what
            // this pass writes.
            ClusterParameter parameter = new ClusterParameter();
            if (string.IsNullOrEmpty(defaultMode))
            {
                if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
                {
                    foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                    {
                        if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                        {
                            // Only empty values are filled, and only when the cluster's
                            // inputParameters give Default "1" with a non-empty Selected.
                            foreach (var xCluster in xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Numeric" || child.Element("type").Value == "Select" || child.Element("type").Value == "MultiSelect"))
                            {
                                if (string.IsNullOrEmpty(xCluster.Element("value").Value))
                                {
                                    parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                    if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                    {
                                        // A Numeric default is stored as Selected directly and
                                        // formatted for display. Select and MultiSelect defaults
                                        // go through GetSelectValue for the stored value and
                                        // GetDisplaySelectValue for the display text, and the last
                                        // argument tells it whether several choices are allowed.
                                        if (xCluster.Element("type").Value == "Numeric")
                                        {
                                            xCluster.Element("value").Value = parameter.Selected;
                                            xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                        }
                                        else if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect")
                                        {
                                            xCluster.Element("value").Value = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                            xCluster.Element("displayValue").Value = parameter.GetDisplaySelectValue(parameter.Selected, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // Mode "0" clears the Numeric, Select, MultiSelect and KeyboardText values and
                // display values taken from the definition, so clusters the request does not
                // supply end empty.
                if (defaultMode == "0")
                {
                    if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
                    {
                        foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                        {
                            if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                            {
                                foreach (var xCluster in xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Numeric" || child.Element("type").Value == "Select" || child.Element("type").Value == "MultiSelect" || child.Element("type").Value == "KeyboardText"))
                                {
                                    xCluster.Element("value").Value = string.Empty;
                                    xCluster.Element("displayValue").Value = string.Empty;
                                }
                            }
                        }
                    }
                }
                else if (defaultMode == "1" || defaultMode == "2")
                {
                    // Modes "1" and "2" fill defaults, including KeyboardText through DefaultText,
                    // only where the request gives no value for a cluster.
                    if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
                    {
                        //未入力クラスタに初期値セットする
                        foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                        {
                            // Request sheets are matched by sheetNo after copies were renumbered,
                            // so each copy matches its own request sheet. A report sheet with no
                            // request sheet gets defaults on all its value clusters.
                            var xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSheet.Element("sheetNo").Value).FirstOrDefault();
                            if (xSrcSheet == null)
                            {
                                foreach (var xCluster in xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Numeric" || child.Element("type").Value == "Select" || child.Element("type").Value == "MultiSelect" || child.Element("type").Value == "KeyboardText"))
                                {
                                    parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                    if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                    {
                                        if (xCluster.Element("type").Value == "Numeric")
                                        {
                                            xCluster.Element("value").Value = parameter.Selected;
                                            xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                        }
                                        else if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect")
                                        {
                                            xCluster.Element("value").Value = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                            xCluster.Element("displayValue").Value = parameter.GetDisplaySelectValue(parameter.Selected, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                        }
                                    }
                                    // KeyboardText uses DefaultText rather than Default and
                                    // Selected, and a DefaultText on any other type is ignored.
                                    if (!string.IsNullOrEmpty(parameter.DefaultText))
                                    {
                                        if (xCluster.Element("type").Value == "KeyboardText")
                                        {
                                            xCluster.Element("value").Value = parameter.DefaultText;
                                            xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (var xCluster in xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Numeric" || child.Element("type").Value == "Select" || child.Element("type").Value == "MultiSelect" || child.Element("type").Value == "KeyboardText"))
                                {
                                    var xSrcCluster = xSrcSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xCluster.Element("clusterId").Value).FirstOrDefault();
                                    // A cluster gets its default when the request sheet does not
                                    // list it, or lists it with a noneValueNode marker. A listed
                                    // cluster without that marker is left to the mode "2" pass and
                                    // the cluster loop.
                                    if (xSrcCluster == null || (xSrcCluster != null && xSrcCluster.Element("noneValueNode") != null))
                                    {
                                        parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                        if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                        {
                                            if (xCluster.Element("type").Value == "Numeric")
                                            {
                                                xCluster.Element("value").Value = parameter.Selected;
                                                xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                            }
                                            else if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect")
                                            {
                                                xCluster.Element("value").Value = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                                xCluster.Element("displayValue").Value = parameter.GetDisplaySelectValue(parameter.Selected, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(parameter.DefaultText))
                                        {
                                            if (xCluster.Element("type").Value == "KeyboardText")
                                            {
                                                xCluster.Element("value").Value = parameter.DefaultText;
                                                xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Mode "2" also fills clusters that the request lists with an empty value
                        // and no noneValueNode. This pass uses First for both lookups, so every
                        // request sheet and cluster must exist in the report, or an
                        // InvalidOperationException is thrown. It does not filter by cluster type,
                        // but only the four value types can receive a value.
                        if (defaultMode == "2")
                        {
                            foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
                            {
                                var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();
                                foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                                {
                                    var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();
                                    // Example: a Numeric cluster listed with value "" whose
                                    // parameters give Default "1" and Selected "5" gets the value
                                    // 5 here. The same cluster with a noneValueNode child is
                                    // skipped, because the earlier pass already handled it.
                                    if (string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xSrcCluster.Element("noneValueNode") == null)
                                    {
                                        parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                        if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                        {
                                            if (xCluster.Element("type").Value == "Numeric")
                                            {
                                                xCluster.Element("value").Value = parameter.Selected;
                                                xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                            }
                                            else if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect")
                                            {
                                                xCluster.Element("value").Value = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                                xCluster.Element("displayValue").Value = parameter.GetDisplaySelectValue(parameter.Selected, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(parameter.DefaultText))
                                        {
                                            if (xCluster.Element("type").Value == "KeyboardText")
                                            {
                                                xCluster.Element("value").Value = parameter.DefaultText;
                                                xCluster.Element("displayValue").Value = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //ピンNO列挙クラスタ値を未設定にします
            if (!_isSortReport)
            {
                // Outside sort reports, every value cluster with a non-empty pinNo loses its value
                // and display value, including any default just filled. The cluster loop skips
                // such clusters in the same way.
                if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
                {
                    foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                    {
                        if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                        {
                            foreach (var xCluster in xSheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Numeric" || child.Element("type").Value == "Select" || child.Element("type").Value == "MultiSelect" || child.Element("type").Value == "KeyboardText"))
                            {
                                if (xCluster.Element("pinNo") != null && !string.IsNullOrEmpty(xCluster.Element("pinNo").Value))
                                {
                                    xCluster.Element("value").Value = "";
                                    xCluster.Element("displayValue").Value = "";
                                }
                            }
                        }
                    }
                }
            }

            // A report with a non-empty networks element never allows cluster replacement.
            if (xInputReport.Element("top").Element("networks") != null && xInputReport.Element("top").Element("networks").HasElements)
            {
                isReplaceCluster = false;
            }

            // ユーザーカスタムマスタ時はクラスタ置き換え不可
            foreach (var xInputSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
            {
                // Replacement is also turned off when any cluster on any sheet carries a
                // userCustomMaster with a non-empty masterTableId. The lookup finds the same sheet
                // and cluster the loop is already on. The break leaves only the current sheet, but
                // the flag cannot turn true again.
                var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xInputSheet.Element("sheetNo").Value).First();

                foreach (var xSrcCluster in xInputSheet.Element("clusters").Elements("cluster"))
                {
                    var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();
                    if (xCluster.Element("userCustomMaster") != null && xCluster.Element("userCustomMaster").Element("masterTableId") != null && !string.IsNullOrEmpty(xCluster.Element("userCustomMaster").Element("masterTableId").Value))
                    {
                        isReplaceCluster = false;
                        break;
                    }
                }
            }

            // sheetDictionary maps a sheet number to the cluster ids that take part in carbon
            // copy, both sources and targets, and is filled only while replacement is still
            // allowed. For cluster 5 on sheet 1 copying into cluster 7 on sheet 2, it maps "1" to
            // [5] and "2" to [7]. The replacement step refuses type changes and item edits on
            // those ids.
            Dictionary<String, List<String>> sheetDictionary = new Dictionary<string, List<string>>();
            if (isReplaceCluster)
            {
                if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
                {
                    foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                    {
                        if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                        {
                            List<String> clusterIds = new List<string>();
                            foreach (var xCluster in xSheet.Element("clusters").Elements("cluster"))
                            {
                                if (xCluster.Element("carbonCopy") != null && xCluster.Element("carbonCopy").Element("targetCluster") != null)
                                {
                                    if (sheetDictionary.ContainsKey(xSheet.Element("sheetNo").Value))
                                    {
                                        sheetDictionary[xSheet.Element("sheetNo").Value].Add(xCluster.Element("clusterId").Value);
                                    }
                                    else
                                    {
                                        clusterIds = new List<string>();
                                        clusterIds.Add(xCluster.Element("clusterId").Value);
                                        sheetDictionary[xSheet.Element("sheetNo").Value] = clusterIds;
                                    }

                                    // Targets with an empty clusterId are ignored. A target must
                                    // carry its own sheetNo element, because that value is used
                                    // directly as the key.
                                    foreach (var xTarget in xCluster.Element("carbonCopy").Elements("targetCluster"))
                                    {
                                        if (xTarget.Element("clusterId") != null && !string.IsNullOrEmpty(xTarget.Element("clusterId").Value))
                                        {
                                            if (sheetDictionary.ContainsKey(xTarget.Element("sheetNo").Value))
                                            {
                                                sheetDictionary[xTarget.Element("sheetNo").Value].Add(xTarget.Element("clusterId").Value);
                                            }
                                            else
                                            {
                                                clusterIds = new List<string>();
                                                clusterIds.Add(xTarget.Element("clusterId").Value);
                                                sheetDictionary[xTarget.Element("sheetNo").Value] = clusterIds;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every report sheet name is first reset to its definition sheet name, so sheets the
            // request does not list keep the definition names.
            foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                xSheet.Element("repSheetName").Value = xSheet.Element("defSheetName").Value;

            // Each request sheet is processed against the report sheet with the same number, and
            // First throws when none matches.
            foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
            {
                // シート単位
                var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();

                //帳票シート名に登録要求XML値を更新
                if (xSrcSheet.Element("sheetName") != null && !string.IsNullOrEmpty(xSrcSheet.Element("sheetName").Value.Trim()))
                {
                    // A sheetName that is blank after trimming falls back to the definition sheet
                    // name; a non-blank one is stored untrimmed.
                    xSheet.Element("repSheetName").Value = xSrcSheet.Element("sheetName").Value;
                }
                else
                {
                    xSheet.Element("repSheetName").Value = xSheet.Element("defSheetName").Value;
                }

                // Sheet remarks follow the same rule as report remarks: only non-empty request
                // values replace the definition's. Each request sheet must carry remarksValue1 to
                // remarksValue10.
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue1").Value)) xSheet.Element("remarksValue1").Value = xSrcSheet.Element("remarksValue1").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue2").Value)) xSheet.Element("remarksValue2").Value = xSrcSheet.Element("remarksValue2").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue3").Value)) xSheet.Element("remarksValue3").Value = xSrcSheet.Element("remarksValue3").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue4").Value)) xSheet.Element("remarksValue4").Value = xSrcSheet.Element("remarksValue4").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue5").Value)) xSheet.Element("remarksValue5").Value = xSrcSheet.Element("remarksValue5").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue6").Value)) xSheet.Element("remarksValue6").Value = xSrcSheet.Element("remarksValue6").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue7").Value)) xSheet.Element("remarksValue7").Value = xSrcSheet.Element("remarksValue7").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue8").Value)) xSheet.Element("remarksValue8").Value = xSrcSheet.Element("remarksValue8").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue9").Value)) xSheet.Element("remarksValue9").Value = xSrcSheet.Element("remarksValue9").Value;
                if (!string.IsNullOrEmpty(xSrcSheet.Element("remarksValue10").Value)) xSheet.Element("remarksValue10").Value = xSrcSheet.Element("remarksValue10").Value;

                // Each report sheet ends with at least ten reference entries, each with type, name
                // and value children. A sheet with three references gets seven more and one with
                // none gets ten. One with twelve keeps all twelve, and the loop below then also
                // looks for referenceType11 and referenceType12 in the request.
                if (xSheet.Element("references") == null)
                    xSheet.Add(new XElement("references"));

                int referenceIndex = 0;
                if (xSheet.Element("references").Element("reference") == null)
                {
                    for (int incReference = 1; incReference <= 10; incReference++)
                    {
                        xSheet.Element("references").Add(new XElement("reference",
                                                                    new XElement("type"),
                                                                    new XElement("name"),
                                                                    new XElement("value")));
                    }
                }

                if (xSheet.Element("references").Elements("reference").Count() < 10)
                {
                    for (int incReference = xSheet.Element("references").Elements("reference").Count(); incReference < 10; incReference++)
                    {
                        xSheet.Element("references").Add(new XElement("reference",
                                                                    new XElement("type"),
                                                                    new XElement("name"),
                                                                    new XElement("value")));
                    }
                }

                // referenceIndex is one-based and pairs the Nth reference with referenceTypeN,
                // referenceNameN and referenceValueN on the request sheet, so the first reference
                // reads referenceType1.
                foreach (var reference in xSheet.Element("references").Elements("reference"))
                {
                    referenceIndex++;
                    // A type is accepted only when it matches the string form of one of the
                    // referenceTypes entries. An unknown type leaves the existing type unchanged
                    // without an error.
                    if (xSrcSheet.Element("referenceType" + referenceIndex.ToString()) != null && !string.IsNullOrEmpty(xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value) && referenceTypes.Where(child => child.ToString() == xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value).Count() > 0)
                    {
                        reference.Element("type").Value = xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value;
                    }
                    if (xSrcSheet.Element("referenceName" + referenceIndex.ToString()) != null && !string.IsNullOrEmpty(xSrcSheet.Element("referenceName" + referenceIndex.ToString()).Value)) reference.Element("name").Value = xSrcSheet.Element("referenceName" + referenceIndex.ToString()).Value;
                    // Setting a new reference value clears document_id when that child exists, so
                    // the reference stops carrying the document id it held before.
                    if (xSrcSheet.Element("referenceValue" + referenceIndex.ToString()) != null && !string.IsNullOrEmpty(xSrcSheet.Element("referenceValue" + referenceIndex.ToString()).Value))
                    {
                        reference.Element("value").Value = xSrcSheet.Element("referenceValue" + referenceIndex.ToString()).Value;
                        if (reference.Element("document_id") != null) reference.Element("document_id").Value = string.Empty;
                    }
                }

                string stringCheckTmp = string.Empty;
                string displayStringTmp = string.Empty;
                // Cluster replacement runs before the value loop, so a cluster whose type changes
                // here has its value parsed and formatted by the new type below.
                if (isReplaceCluster)
                {
                    foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                    {
                        // クラスタ単位
                        var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();

                        // クラスタ置き換え
                        if (xSrcCluster.Element("replaceConfig") != null && xSrcCluster.Element("replaceConfig").Element("replaceType") != null && !string.IsNullOrEmpty(xSrcCluster.Element("replaceConfig").Element("replaceType").Value))
                        {
                            // The requested replaceType must be one of these ten types, or error 2
                            // names the sheet, cluster and type. The cluster's current type must
                            // also be one of the ten; a cluster of any other type is left alone
                            // without an error.
                            if (
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "KeyboardText" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Numeric" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "InputNumeric" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "NumberHours" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Time" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Check" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Select" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "MultiSelect" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Image" ||
                                       xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "FreeDraw"
                                )
                            {
                                if (
                                       xCluster.Element("type").Value == "KeyboardText" ||
                                       xCluster.Element("type").Value == "Numeric" ||
                                       xCluster.Element("type").Value == "InputNumeric" ||
                                       xCluster.Element("type").Value == "NumberHours" ||
                                       xCluster.Element("type").Value == "Time" ||
                                       xCluster.Element("type").Value == "Check" ||
                                       xCluster.Element("type").Value == "Select" ||
                                       xCluster.Element("type").Value == "MultiSelect" ||
                                       xCluster.Element("type").Value == "Image" ||
                                       xCluster.Element("type").Value == "FreeDraw"
                                    )
                                {
                                    // A type change on a cluster listed in sheetDictionary,
                                    // meaning it takes part in carbon copy, is refused with error
                                    // 2. The sheet number for this lookup comes from the request
                                    // cluster's own sheetNo element.
                                    if (xSrcCluster.Element("replaceConfig").Element("replaceType").Value != xCluster.Element("type").Value)
                                    {
                                        if (sheetDictionary.ContainsKey(xSrcCluster.Element("sheetNo").Value))
                                        {
                                            if (sheetDictionary[xSrcCluster.Element("sheetNo").Value].Contains(xSrcCluster.Element("clusterId").Value))
                                            {
                                                string errorMessage = Wellarix.BrilaTra.Biz.API.APIResources.BrilaTraResouces.MessageReplaceClusterFailedByCarbonCopy;
                                                Global.logger.Error(errorMessage);
                                                return CommonErrorGenerator.GenerateError(2, errorMessage);
                                            }
                                        }
                                    }
                                    // Parameters are collected as a flat list of alternating names
                                    // and values, and a pair with an empty name or empty value is
                                    // dropped. For example, a filled Items pair and a Selected
                                    // pair with an empty value give a list holding only Items and
                                    // its value.
                                    var inputParameters = new List<string>();
                                    if (xSrcCluster.Element("replaceConfig").Element("inputParameters") != null && xSrcCluster.Element("replaceConfig").Element("inputParameters").Elements("inputParameter") != null)
                                    {
                                        foreach (var p in xSrcCluster.Element("replaceConfig").Element("inputParameters").Elements("inputParameter"))
                                        {
                                            if (p.Element("replaceParam") != null && !string.IsNullOrEmpty(p.Element("replaceParam").Value) && p.Element("replaceValue") != null &&
                                                !string.IsNullOrEmpty(p.Element("replaceValue").Value))
                                            {
                                                // When the type stays the same, Select and
                                                // MultiSelect clusters in carbon copy may not have
                                                // Items, Labels or Selected replaced; any other
                                                // parameter can still change.
                                                if (xSrcCluster.Element("replaceConfig").Element("replaceType").Value == xCluster.Element("type").Value)
                                                {
                                                    if (xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "Select" || xSrcCluster.Element("replaceConfig").Element("replaceType").Value == "MultiSelect")
                                                    {
                                                        if (sheetDictionary.ContainsKey(xSrcCluster.Element("sheetNo").Value))
                                                        {
                                                            if (sheetDictionary[xSrcCluster.Element("sheetNo").Value].Contains(xSrcCluster.Element("clusterId").Value))
                                                            {
                                                                if (p.Element("replaceParam").Value == "Items" || p.Element("replaceParam").Value == "Labels" || p.Element("replaceParam").Value == "Selected")
                                                                {
                                                                    string errorMessage = Wellarix.BrilaTra.Biz.API.APIResources.BrilaTraResouces.MessageModifySelectorFailedByCarbonCopy;
                                                                    Global.logger.Error(string.Format("ResultCode:{0} {1}", 2, errorMessage));
                                                                    return CommonErrorGenerator.GenerateError(2, errorMessage);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                inputParameters.Add(p.Element("replaceParam").Value);
                                                inputParameters.Add(p.Element("replaceValue").Value);
                                            }
                                        }
                                    }

                                    // Only when the type stays the same does the replacement start
                                    // from the cluster's current inputParameters; a type change
                                    // starts from an empty parameter text.
                                    string originalParameter = string.Empty;
                                    if (xSrcCluster.Element("replaceConfig").Element("replaceType").Value == xCluster.Element("type").Value)
                                    {
                                        originalParameter = xCluster.Element("inputParameters").Value;
                                    }
                                    // ToClusterParameter decides the outcome. A null result
                                    // changes nothing. A non-empty errorList returns error 2 with
                                    // the location inserted as the first entry, and a
                                    // ParameterText of "false" returns the invalid-input error.
                                    // Anything else replaces the type and the inputParameters.
                                    ClusterParameterBase cpa = ClusterParameterBase.ToClusterParameter(xSrcCluster.Element("replaceConfig").Element("replaceType").Value, originalParameter, inputParameters);
                                    if (cpa != null)
                                    {
                                        if (cpa.errorList != null && cpa.errorList.Count() > 0)
                                        {
                                            cpa.errorList.Insert(0, "sheetNo : " + xSheet.Element("sheetNo").Value + " , clusterId : " + xSrcCluster.Element("clusterId").Value);
                                            string errorMessage = String.Empty;
                                            foreach (var innerMessage in cpa.errorList)
                                            {
                                                errorMessage += innerMessage;
                                            }
                                            Global.logger.Error(string.Format("ResultCode:{0} {1}", 2, errorMessage));
                                            return CommonErrorGenerator.GenerateError(2, cpa.errorList);
                                        }
                                        if (cpa.ParameterText != "false")
                                        {
                                            // A successful replacement sets isReportCopy to "0" on
                                            // the report and copyDisable to "1" on the sheet. A
                                            // copied sheet marked this way is rejected by the copy
                                            // check after the cluster loop.
                                            xCluster.Element("type").Value = xSrcCluster.Element("replaceConfig").Element("replaceType").Value;
                                            xCluster.Element("inputParameters").Value = cpa.ParameterText;
                                            if (xInputReport.Element("top").Element("isReportCopy") == null)
                                            {
                                                xInputReport.Element("top").Add(new XElement("isReportCopy", "0"));
                                            }
                                            else
                                            {
                                                xInputReport.Element("top").Element("isReportCopy").Value = "0";
                                            }

                                            if (xSheet.Element("copyDisable") == null)
                                            {
                                                xSheet.Add(new XElement("copyDisable", "1"));
                                            }
                                            else
                                            {
                                                xSheet.Element("copyDisable").Value = "1";
                                            }
                                        }
                                        else
                                        {
                                            Global.logger.Error(string.Format("ResultCode:{0} {1}", 2, "invalid input data."));
                                            return CommonErrorGenerator.GenerateError(2, Wellarix.BrilaTra.Biz.API.APIResources.BrilaTraResouces.MessageInvalidInputData);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string errorMessage = "invalid value : sheetNo : " + xSheet.Element("sheetNo").Value + " : clusterId : " + xSrcCluster.Element("clusterId").Value + " : replaceType : " + xSrcCluster.Element("replaceConfig").Element("replaceType").Value;
                                Global.logger.Error(string.Format("ResultCode:{0} {1}", 2, errorMessage));
                                return CommonErrorGenerator.GenerateError(2, errorMessage);
                            }
                        }
                    }
                }

                // The value loop visits only clusters the request lists, so clusters absent from
                // the request keep the definition value or the default filled earlier.
                foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                {
                    // クラスタ単位
                    var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();

                    // Auto-numbering clusters are skipped entirely here, including remarks and
                    // edit data; the auto-numbering operator sets their value near the end.
                    if (AutoNumbering.ClusterIs(new Wellarix.BrilaTra.API.Xml.ReportXmlData.ClusterXmlData(xCluster)))
                    {
                        continue;
                    }

                    // Outside sort reports, a cluster with a pinNo is cleared and skipped, so
                    // nothing else from the request reaches it.
                    if (!_isSortReport)
                    {
                        if (xCluster.Element("pinNo") != null && !string.IsNullOrEmpty(xCluster.Element("pinNo").Value))
                        {
                            xCluster.Element("value").Value = "";
                            xCluster.Element("displayValue").Value = "";
                            continue;
                        }
                    }

                    // For clusterNameChange, mobileListDisplayNo and mobileDisplay, an empty value
                    // or IGNORE_VALUE leaves the definition setting. A different value replaces it
                    // and calls SetSheetCopyDisable and SetReporttCopyDisable; an equal value
                    // calls neither.
                    if (xSrcCluster.Element("clusterNameChange") != null && !string.IsNullOrEmpty(xSrcCluster.Element("clusterNameChange").Value) && xSrcCluster.Element("clusterNameChange").Value != IGNORE_VALUE)
                    {
                        if (xCluster.Element("name").Value != xSrcCluster.Element("clusterNameChange").Value)
                        {
                            xCluster.Element("name").Value = xSrcCluster.Element("clusterNameChange").Value;
                            SetSheetCopyDisable(xSheet);
                            SetReporttCopyDisable(xInputReport);
                        }
                    }
                    // mobileListDisplayNo must parse as Int32, or error 11020 names the element.
                    // It is compared and stored as text, so "07" parses but differs from a stored
                    // "7" and counts as a change.
                    if (xSrcCluster.Element("mobileListDisplayNo") != null && !string.IsNullOrEmpty(xSrcCluster.Element("mobileListDisplayNo").Value) && xSrcCluster.Element("mobileListDisplayNo").Value != IGNORE_VALUE)
                    {
                        int val = 0;
                        if (Int32.TryParse(xSrcCluster.Element("mobileListDisplayNo").Value, out val))
                        {
                            if (xCluster.Element("mobileListDisplayNo").Value != xSrcCluster.Element("mobileListDisplayNo").Value)
                            {
                                xCluster.Element("mobileListDisplayNo").Value = xSrcCluster.Element("mobileListDisplayNo").Value;
                                SetSheetCopyDisable(xSheet);
                                SetReporttCopyDisable(xInputReport);
                            }
                        }
                        else
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 11020));
                            return CommonErrorGenerator.GenerateError(string.Empty, 11020, new List<string>() { "mobileListDisplayNo" });
                        }
                    }
                    if (xSrcCluster.Element("mobileDisplay") != null && !string.IsNullOrEmpty(xSrcCluster.Element("mobileDisplay").Value) && xSrcCluster.Element("mobileDisplay").Value != IGNORE_VALUE)
                    {
                        if (xSrcCluster.Element("mobileDisplay").Value == "0" || xSrcCluster.Element("mobileDisplay").Value == "1")
                        {
                            if (xCluster.Element("mobileDisplay").Value != xSrcCluster.Element("mobileDisplay").Value)
                            {
                                xCluster.Element("mobileDisplay").Value = xSrcCluster.Element("mobileDisplay").Value;
                                SetSheetCopyDisable(xSheet);
                                SetReporttCopyDisable(xInputReport);
                            }
                        }
                        else
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 11020));
                            return CommonErrorGenerator.GenerateError(string.Empty, 11020, new List<string>() { "mobileDisplay" });
                        }
                    }

                    // A value equal to VERIFIED_VALUE is replaced by an empty string in the
                    // request, so the cluster ends without a value. A verified element set to "1"
                    // is added unless the type is Calculate, MCNCalculate or Action. Mode "2"
                    // defaults are refused with error 17006 on clusters carrying this flag.
                    if (xSrcCluster.Element("value") != null && xSrcCluster.Element("value").Value == VERIFIED_VALUE)
                    {
                        xSrcCluster.Element("value").Value = string.Empty; // 未チェック
                        if (xCluster.Element("type").Value != "Calculate" && xCluster.Element("type").Value != "MCNCalculate" && xCluster.Element("type").Value != "Action")
                        {
                            xCluster.Add(new XElement("verified"));
                            xCluster.Element("verified").Value = "1"; // 検証済み
                        }
                    }

                    // Both temporaries are reset for each cluster; a branch that leaves them empty
                    // writes an empty value and display value at the end of the loop.
                    stringCheckTmp = string.Empty;
                    displayStringTmp = string.Empty;

                    // 入力情報を書き換える
                    if (xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "DrawingImage" || xCluster.Element("type").Value == "FreeDraw")
                    {
                        // For image-like types the value names a zip entry. The decoded image is
                        // saved as a temporary file keyed by sheet number and cluster id. The
                        // cluster's value and display value stay empty, so the picture travels
                        // only through that file.
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && zipFiles != null && zipFiles.Where(child => child.FileName == xSrcCluster.Element("value").Value).Count() > 0)
                        {
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                zipFiles.Where(child => child.FileName == xSrcCluster.Element("value").Value).First().Extract(memStream);
                                memStream.Position = 0;
                                // Decoding from the in-memory copy of the zip entry leaves no file
                                // held open while the image is saved to the temporary path.
                                using (Image image = Image.FromStream(memStream, false, false)) // ファイルロック対応
                                {
                                    image.Save(GetTemporaryImageFilePath(string.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value)));
                                    AddTemporaryFileList(string.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                }
                                stringCheckTmp = string.Empty;
                                displayStringTmp = string.Empty;
                            }
                        }

                        // In a sort report a DrawingImage takes the request's pin element in place
                        // of its own. When the request has no pin, the old pin is still removed,
                        // and adding null adds nothing.
                        if (this._isSortReport && xCluster.Element("type").Value == "DrawingImage")
                        {
                            if (xCluster.Element("pin") != null) xCluster.Element("pin").Remove();
                            xCluster.Add(xSrcCluster.Element("pin"));
                        }
                    }
                    else if (xCluster.Element("type").Value == "AudioRecording")
                    {
                        // 要求ファイルで処理
                    }
                    else if (xCluster.Element("type").Value == "Select" || xCluster.Element("type").Value == "MultiSelect")
                    {
                        // In modes "1" and "2", Select values follow three cases. An empty value
                        // in mode "2" takes the default. An empty value in mode "1" takes it only
                        // for xml input with a noneValueNode. A non-empty value is stored as sent.
                        // Any other empty-value case writes an empty value, replacing a default
                        // filled by the first pass.
                        if (!string.IsNullOrEmpty(defaultMode) && (defaultMode == "1" || defaultMode == "2"))
                        {
                            if (defaultMode == "2" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                {
                                    // Filling a default into a cluster flagged as verified is
                                    // refused with error 17006.
                                    if (xCluster.Element("verified") != null && xCluster.Element("verified").Value == "1")
                                    {
                                        Global.logger.Error(string.Format("ResultCode:{0},sheetNo:{1},clusterId:{2}", 17006, xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        return CommonErrorGenerator.GenerateError(17006, new List<string>() { string.Format("sheetNo:{0},clusterId:{1}", xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value) });
                                    }

                                    stringCheckTmp = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                    // The display text is built from the report cluster's current
                                    // value, which the mode "2" pass above already set to the
                                    // default, not from stringCheckTmp.
                                    displayStringTmp = parameter.GetDisplaySelectValue(xCluster.Element("value").Value, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                }
                            }
                            else if (defaultMode == "1" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                if (_type == APIBiz.FileType.xml.ToString() && xSrcCluster.Element("noneValueNode") != null)
                                {
                                    parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                    if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                    {
                                        stringCheckTmp = ClusterParameter.GetSelectValue(parameter.Selected, xCluster.Element("type").Value);
                                        displayStringTmp = parameter.GetDisplaySelectValue(xCluster.Element("value").Value, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                // A non-empty request value is stored as sent, without
                                // GetSelectValue. When the parameters allow keyboard input and the
                                // value matches no choice, the raw value also becomes the display
                                // text.
                                parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                stringCheckTmp = xSrcCluster.Element("value").Value;
                                displayStringTmp = parameter.GetDisplaySelectValue(stringCheckTmp, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                if (parameter.IsUseKeyboard && string.IsNullOrEmpty(displayStringTmp))
                                {
                                    stringCheckTmp = xSrcCluster.Element("value").Value;
                                    displayStringTmp = stringCheckTmp;
                                }
                            }
                        }
                        else
                        {
                            // Without a default mode, the request value goes through
                            // GetSelectValue; a missing inputParameters leaves the cluster empty.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                stringCheckTmp = ClusterParameter.GetSelectValue(xSrcCluster.Element("value").Value, xCluster.Element("type").Value);
                                displayStringTmp = parameter.GetDisplaySelectValue(xSrcCluster.Element("value").Value, xCluster.Element("inputParameters").Value, xCluster.Element("type").Value == "MultiSelect");
                                if (parameter.IsUseKeyboard && string.IsNullOrEmpty(displayStringTmp))
                                {
                                    stringCheckTmp = xSrcCluster.Element("value").Value;
                                    displayStringTmp = stringCheckTmp;
                                }
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "MultipleChoiceNumber")
                    {
                        if (xCluster.Element("inputParameters") != null)
                        {
                            parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                            // The trimmed value is looked up among the numeric choices. When
                            // keyboard input is allowed and nothing matches, the untrimmed request
                            // value is stored and shown.
                            stringCheckTmp = xSrcCluster.Element("value").Value.Trim();
                            displayStringTmp = parameter.GetDisplayMultiNumberSelectValue(stringCheckTmp, xCluster.Element("inputParameters").Value);
                            if (parameter.IsUseKeyboard && string.IsNullOrEmpty(displayStringTmp))
                            {
                                stringCheckTmp = xSrcCluster.Element("value").Value;
                                displayStringTmp = stringCheckTmp;
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "CalendarDate" || xCluster.Element("type").Value == "Date")
                    {
                        parameter = new ClusterParameter();
                        DateTime targetValue;
                        // Any text that DateTime.TryParse accepts is normalized to yyyy/MM/dd;
                        // unparsable or empty text leaves the cluster empty. Without
                        // inputParameters the display equals the stored date.
                        if (DateTime.TryParse(xSrcCluster.Element("value").Value.Trim(), out targetValue))
                        {
                            stringCheckTmp = targetValue.ToString("yyyy/MM/dd");
                            displayStringTmp = stringCheckTmp;
                            if (xCluster.Element("inputParameters") != null)
                            {
                                parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                displayStringTmp = parameter.getDisplayValue(stringCheckTmp, false);
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "Time")
                    {
                        DateTime timeTemp;
                        // The value is prefixed with today's date from DateTime.Now, so TryParse
                        // accepts a bare time such as 14:30; TimeClusterFormatter then gives the
                        // stored and display forms. The prefix comes from DateTime.Now, not from
                        // the now field used for registration.
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value.Trim()) && DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + xSrcCluster.Element("value").Value.Trim(), out timeTemp))
                        {
                            var timeClass = new TimeClusterFormatter(xCluster.Element("inputParameters").Value);
                            stringCheckTmp = timeClass.InputValue(timeTemp);
                            displayStringTmp = timeClass.DisplayValue(timeTemp);
                        }
                    }
                    else if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw")
                    {
                        // FixedText clusters never take a value from the request.
                        stringCheckTmp = string.Empty;
                        displayStringTmp = string.Empty;
                    }
                    else if (xCluster.Element("type").Value == "Action")
                    {
                        // An Action value must parse as an integer. For a document action it
                        // rewrites inputParameters through GetDocumentIdAction, and the cluster
                        // itself stores no value.
                        int value = -1;
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value.Trim()) && Int32.TryParse(xSrcCluster.Element("value").Value, out value))
                        {
                            parameter = new ClusterParameter();
                            parameter.ParseActionParameter(xCluster.Element("inputParameters").Value);
                            if (parameter.ActionType == "document")
                            {
                                xCluster.Element("inputParameters").Value = parameter.GetDocumentIdAction(value.ToString(), xCluster.Element("inputParameters").Value);
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "InputNumeric" || xCluster.Element("type").Value == "Numeric" || xCluster.Element("type").Value == "NumberHours")
                    {
                        // Any non-empty value on a numeric cluster whose parameters contain
                        // KeypadMode=2, in any letter case, fails the whole request with error
                        // 17005.
                        if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && new System.Text.RegularExpressions.Regex("KeypadMode=2", System.Text.RegularExpressions.RegexOptions.IgnoreCase).IsMatch(xCluster.Element("inputParameters").Value))
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 17005));
                            return CommonErrorGenerator.GenerateError(17005);
                        }

                        // Default handling applies only to Numeric; InputNumeric and NumberHours
                        // always take the plain parsing path in the else branch.
                        if (!string.IsNullOrEmpty(defaultMode) && (defaultMode == "1" || defaultMode == "2") && xCluster.Element("type").Value == "Numeric")
                        {
                            if (defaultMode == "2" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                {
                                    if (xCluster.Element("verified") != null && xCluster.Element("verified").Value == "1")
                                    {
                                        Global.logger.Error(string.Format("ResultCode:{0},sheetNo:{1},clusterId:{2}", 17006, xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        return CommonErrorGenerator.GenerateError(17006, new List<string>() { string.Format("sheetNo:{0},clusterId:{1}", xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value) });
                                    }
                                    // As with Select, the display text is built from the report
                                    // cluster's value, which the mode "2" pass set.
                                    stringCheckTmp = parameter.Selected;
                                    displayStringTmp = parameter.GetDisplayValueForNumeric(xCluster.Element("value").Value);
                                }
                            }
                            else if (defaultMode == "1" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                if (_type == APIBiz.FileType.xml.ToString() && xSrcCluster.Element("noneValueNode") != null)
                                {
                                    parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                    if (parameter.Default == "1" && !string.IsNullOrEmpty(parameter.Selected))
                                    {
                                        stringCheckTmp = parameter.Selected;
                                        displayStringTmp = parameter.GetDisplayValueForNumeric(xCluster.Element("value").Value);
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter();
                                // The trimmed text is written back into the request before
                                // parsing. A value that decimal.TryParse rejects, such as "12a",
                                // leaves the cluster empty. " 12.5 " becomes "12.5" and is then
                                // formatted by FormatNumber from the cluster's parameters.
                                xSrcCluster.Element("value").Value = xSrcCluster.Element("value").Value.Trim();
                                decimal value = 0;
                                if (decimal.TryParse(xSrcCluster.Element("value").Value, out value))
                                {
                                    stringCheckTmp = xSrcCluster.Element("value").Value;
                                    displayStringTmp = stringCheckTmp;
                                    if (xCluster.Element("inputParameters") != null)
                                    {
                                        parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);

                                        stringCheckTmp = parameter.FormatNumber(xSrcCluster.Element("value").Value, false);
                                        displayStringTmp = parameter.GetDisplayValueForNumeric(stringCheckTmp);
                                    }
                                }
                            }
                        }
                        else
                        {
                            parameter = new ClusterParameter();
                            xSrcCluster.Element("value").Value = xSrcCluster.Element("value").Value.Trim();
                            decimal value = 0;
                            if (decimal.TryParse(xSrcCluster.Element("value").Value, out value))
                            {
                                stringCheckTmp = xSrcCluster.Element("value").Value;
                                displayStringTmp = stringCheckTmp;
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);

                                    stringCheckTmp = parameter.FormatNumber(xSrcCluster.Element("value").Value, false);
                                    // NumberHours uses the hours form of getDisplayValue and the
                                    // other two numeric types use GetDisplayValueForNumeric; both
                                    // read the value already passed through FormatNumber.
                                    if (xCluster.Element("type").Value == "NumberHours")
                                    {
                                        displayStringTmp = parameter.getDisplayValue(stringCheckTmp, true);
                                    }
                                    else
                                    {
                                        displayStringTmp = parameter.GetDisplayValueForNumeric(stringCheckTmp);
                                    }
                                }
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "LoginUser")
                    {
                        // 登録値なし
                    }
                    else if (xCluster.Element("type").Value == "KeyboardText")
                    {
                        // KeyboardText follows the same mode rules as Select, with DefaultText as
                        // the default. A non-empty value is stored as sent and formatted only for
                        // display.
                        if (!string.IsNullOrEmpty(defaultMode) && (defaultMode == "1" || defaultMode == "2"))
                        {
                            if (defaultMode == "2" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                if (!string.IsNullOrEmpty(parameter.DefaultText))
                                {
                                    if (xCluster.Element("verified") != null && xCluster.Element("verified").Value == "1")
                                    {
                                        Global.logger.Error(string.Format("ResultCode:{0},sheetNo:{1},clusterId:{2}", 17006, xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        return CommonErrorGenerator.GenerateError(17006, new List<string>() { string.Format("sheetNo:{0},clusterId:{1}", xSrcSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value) });
                                    }
                                    stringCheckTmp = parameter.DefaultText;
                                    displayStringTmp = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                }
                            }
                            else if (defaultMode == "1" && string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                if (_type == APIBiz.FileType.xml.ToString() && xSrcCluster.Element("noneValueNode") != null)
                                {
                                    parameter = new ClusterParameter(xCluster.Element("inputParameters").Value);
                                    if (!string.IsNullOrEmpty(parameter.DefaultText))
                                    {
                                        stringCheckTmp = parameter.DefaultText;
                                        displayStringTmp = parameter.getDisplayValue(xCluster.Element("value").Value, false);
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value) && xCluster.Element("inputParameters") != null)
                            {
                                parameter = new ClusterParameter();
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                    stringCheckTmp = xSrcCluster.Element("value").Value;
                                    displayStringTmp = parameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                                }
                            }
                        }
                        else
                        {
                            // Without a default mode, a KeyboardText cluster stores the request
                            // text as sent; with no inputParameters it ends empty.
                            parameter = new ClusterParameter();
                            if (xCluster.Element("inputParameters") != null)
                            {
                                parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                stringCheckTmp = xSrcCluster.Element("value").Value;
                                displayStringTmp = parameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                            }
                        }
                    }
                    else if (xCluster.Element("type").Value == "SelectMaster")
                    {
                        parameter = new ClusterParameter();
                        if (xCluster.Element("inputParameters") != null)
                        {
                            parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                            stringCheckTmp = xSrcCluster.Element("value").Value;
                            displayStringTmp = parameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                            // With master linkage on, a non-empty SelectMaster value is resolved
                            // by GenerateMasterLinkage, and a failure returns its result code and
                            // message. The linked child values it gathers are written after the
                            // cluster loop.
                            if (this.IsCustomMasterLinkage && !string.IsNullOrEmpty(stringCheckTmp))
                            {
                                int linkageResultCode;
                                string errorMessage;
                                if (!cm.GenerateMasterLinkage(xCluster, stringCheckTmp, out linkageResultCode, out errorMessage))
                                {
                                    return CommonErrorGenerator.GenerateError(linkageResultCode, errorMessage);
                                }
                            }
                        }
                        // When ChildEditable is "1", each target listed under userCustomMaster is
                        // unlocked by replacing ";Locked=1" with ";Locked=0" in its
                        // inputParameters. The plain text replace matches only that exact
                        // substring, so a Locked=1 at the very start of the text, with no leading
                        // semicolon, stays as it is. Targets are found through the sheetNo child
                        // on cluster elements.
                        if (parameter.ChildEditable == "1")
                        {
                            if (xCluster.Element("userCustomMaster") != null)
                            {
                                foreach (var xtarget in xCluster.Element("userCustomMaster").Elements("targetCluster"))
                                {
                                    if (xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => child.Element("sheetNo").Value == xtarget.Element("sheetNo").Value && child.Element("clusterId").Value == xtarget.Element("clusterId").Value).Count() > 0)
                                    {
                                        var xTargetCluster = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => child.Element("sheetNo").Value == xtarget.Element("sheetNo").Value && child.Element("clusterId").Value == xtarget.Element("clusterId").Value).First();
                                        xTargetCluster.Element("inputParameters").Value = xTargetCluster.Element("inputParameters").Value.Replace(";Locked=1", ";Locked=0");
                                    }
                                }
                            }
                        }
                    }
                    else if (!_isSortReport && xCluster.Element("type").Value == "DrawingPinNo")
                    {
                        // Outside sort reports a DrawingPinNo stores nothing; in a sort report it
                        // falls through to the general branch below.
                        stringCheckTmp = string.Empty;
                        displayStringTmp = string.Empty;
                    }
                    else if (xCluster.Element("type").Value == "Scandit")
                    {
                        // 値の処理を行わない
                    }
                    else
                    {
                        // All other types store the request value as sent and format it for
                        // display; without inputParameters they end empty.
                        parameter = new ClusterParameter();
                        if (xCluster.Element("inputParameters") != null)
                        {
                            parameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                            stringCheckTmp = xSrcCluster.Element("value").Value;
                            displayStringTmp = parameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                            if (this._isSortReport)
                            {
                                // ピン属性クラスタ用
                                // ソート帳票なら登録要求XMLのピン番から、inputParameters復元
                                if (xCluster.Element("type").Value == "DrawingPinNo")
                                {
                                    // In a sort report, a DrawingPinNo with a non-empty request
                                    // displayValue takes the request's inputParameters and is
                                    // displayed from that displayValue.
                                    if (xSrcCluster.Element("displayValue") != null && !string.IsNullOrEmpty(xSrcCluster.Element("displayValue").Value))
                                    {
                                        xCluster.Element("inputParameters").Value = xSrcCluster.Element("inputParameters").Value;
                                        displayStringTmp = parameter.getDisplayValue(xSrcCluster.Element("displayValue").Value, false);
                                    }
                                }
                            }
                        }
                    }

                    // The min/max customizer compares the report cluster with the request cluster.
                    // A valid result replaces inputParameters and disables copying. An invalid one
                    // returns error 17004 with the report id and remarks, and a result that is
                    // neither changes nothing.
                    ClusterMinMaxCustomizer.Result customized = new ClusterMinMaxCustomizer(xCluster, xSrcCluster).Execute();
                    if (customized.IsValid)
                    {
                        xCluster.Element("inputParameters").Value = customized.InputParameters;
                        SetSheetCopyDisable(xSheet);
                        SetReporttCopyDisable(xInputReport);
                    }
                    else if (customized.IsInvalid)
                    {
                        Global.logger.Error(string.Format("ResultCode:{0}", 17004));
                        return CommonErrorGenerator.GenerateError(topId, 17004, customized.Remarks);
                    }
                    // In a sort report, a request cluster with pinCluster="1" has its parameters
                    // locked through AddLockedToParameter, unless it is a DrawingPinNo.
                    if (this._isSortReport && xSrcCluster.Attribute("pinCluster") != null && xSrcCluster.Attribute("pinCluster").Value == "1")
                    {
                        // ピン属性クラスタ用
                        if (xCluster.Element("type").Value != "DrawingPinNo") xCluster.Element("inputParameters").Value = util.AddLockedToParameter(xCluster);
                    }

                    // The per-type results land here, so the value and display text are
                    // overwritten for every listed cluster that reaches this point.
                    xCluster.Element("value").Value = stringCheckTmp;
                    xCluster.Element("displayValue").Value = displayStringTmp;

                    #region 説明文,コメントなど
                    // After this block all ten cluster remarks exist. Request remarks replace them
                    // only when non-empty, and the request cluster must carry each remarksValue
                    // element.
                    if (xCluster.Element("remarksValue1") == null) xCluster.Add(new XElement("remarksValue1"));
                    if (xCluster.Element("remarksValue2") == null) xCluster.Add(new XElement("remarksValue2"));
                    if (xCluster.Element("remarksValue3") == null) xCluster.Add(new XElement("remarksValue3"));
                    if (xCluster.Element("remarksValue4") == null) xCluster.Add(new XElement("remarksValue4"));
                    if (xCluster.Element("remarksValue5") == null) xCluster.Add(new XElement("remarksValue5"));
                    if (xCluster.Element("remarksValue6") == null) xCluster.Add(new XElement("remarksValue6"));
                    if (xCluster.Element("remarksValue7") == null) xCluster.Add(new XElement("remarksValue7"));
                    if (xCluster.Element("remarksValue8") == null) xCluster.Add(new XElement("remarksValue8"));
                    if (xCluster.Element("remarksValue9") == null) xCluster.Add(new XElement("remarksValue9"));
                    if (xCluster.Element("remarksValue10") == null) xCluster.Add(new XElement("remarksValue10"));
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue1").Value)) xCluster.Element("remarksValue1").Value = xSrcCluster.Element("remarksValue1").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue2").Value)) xCluster.Element("remarksValue2").Value = xSrcCluster.Element("remarksValue2").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue3").Value)) xCluster.Element("remarksValue3").Value = xSrcCluster.Element("remarksValue3").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue4").Value)) xCluster.Element("remarksValue4").Value = xSrcCluster.Element("remarksValue4").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue5").Value)) xCluster.Element("remarksValue5").Value = xSrcCluster.Element("remarksValue5").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue6").Value)) xCluster.Element("remarksValue6").Value = xSrcCluster.Element("remarksValue6").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue7").Value)) xCluster.Element("remarksValue7").Value = xSrcCluster.Element("remarksValue7").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue8").Value)) xCluster.Element("remarksValue8").Value = xSrcCluster.Element("remarksValue8").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue9").Value)) xCluster.Element("remarksValue9").Value = xSrcCluster.Element("remarksValue9").Value;
                    if (!string.IsNullOrEmpty(xSrcCluster.Element("remarksValue10").Value)) xCluster.Element("remarksValue10").Value = xSrcCluster.Element("remarksValue10").Value;
                    #endregion

                    // Create, Inspect and Approve clusters receive empty approver, name, date,
                    // comment and sign image elements when these are missing. Approve clusters
                    // also receive the applicant elements, so the stored XML has a fixed shape for
                    // these types.
                    if (xCluster.Element("type").Value == "Create" || xCluster.Element("type").Value == "Inspect" || xCluster.Element("type").Value == "Approve")
                    {
                        if (xCluster.Element("approver") == null)
                        {
                            xCluster.Add(new XElement("approver"));
                        }
                        if (xCluster.Element("approverName") == null)
                        {
                            xCluster.Add(new XElement("approverName"));
                        }
                        if (xCluster.Element("approvalDate") == null)
                        {
                            xCluster.Add(new XElement("approvalDate"));
                        }
                        if (xCluster.Element("approverComment") == null)
                        {
                            xCluster.Add(new XElement("approverComment"));
                        }
                        if (xCluster.Element("approvalSignImage") == null)
                        {
                            xCluster.Add(new XElement("approvalSignImage"));
                        }

                        if (xCluster.Element("type").Value == "Approve")
                        {
                            if (xCluster.Element("applicant") == null)
                            {
                                xCluster.Add(new XElement("applicant"));
                            }
                            if (xCluster.Element("applicantName") == null)
                            {
                                xCluster.Add(new XElement("applicantName"));
                            }
                            if (xCluster.Element("applicationDate") == null)
                            {
                                xCluster.Add(new XElement("applicationDate"));
                            }
                            if (xCluster.Element("applicantComment") == null)
                            {
                                xCluster.Add(new XElement("applicantComment"));
                            }
                        }
                    }

                    // A non-empty comment on a MultipleChoiceNumber or Check cluster is stored
                    // under comment/value, and comment, value and inputParameters are created as
                    // needed. An empty comment keeps the definition's comment.
                    if (xCluster.Element("type").Value == "MultipleChoiceNumber" || xCluster.Element("type").Value == "Check")
                    {
                        if (xSrcCluster.Element("comment") != null && !string.IsNullOrEmpty(xSrcCluster.Element("comment").Value))
                        {
                            if (xCluster.Element("comment") == null) xCluster.Add(new XElement("comment"));
                            if (xCluster.Element("comment").Element("value") == null) xCluster.Element("comment").Add(new XElement("value"));
                            if (xCluster.Element("comment").Element("inputParameters") == null) xCluster.Element("comment").Add(new XElement("inputParameters"));
                            xCluster.Element("comment").Element("value").Value = xSrcCluster.Element("comment").Value;
                        }
                    }

                    // UploadedCluster validates edit data from the request, and an invalid result
                    // returns error 2 with the report id. Each part that is present (edit user,
                    // user name, edit time, GPS) is then imported into the report cluster.
                    var uploadedCluster = new AutoGenerateBase.UploadedCluster(xSrcCluster);
                    if (uploadedCluster.IsInvalid)
                    {
                        Global.logger.Error(string.Format("ResultCode:{0}", 2));
                        return CommonErrorGenerator.GenerateError(topId, 2, uploadedCluster.ErrorRemarks.ToList());
                    }
                    var reportCluster = new AutoGenerateBase.ReportCluster(xCluster);
                    if (uploadedCluster.EditUser != null) reportCluster.Import(uploadedCluster.EditUser);
                    if (uploadedCluster.EditUserName != null) reportCluster.Import(uploadedCluster.EditUserName);
                    if (uploadedCluster.EditTime != null) reportCluster.Import(uploadedCluster.EditTime);
                    if (uploadedCluster.Gps != null) reportCluster.Import(uploadedCluster.Gps);
                }

                // Grammar entries attach voice words to clusters. Only entries with a sheetNo
                // child are read. An entry whose words, answerBack and inputAnswerback are all
                // IGNORE_VALUE is skipped.
                if (xSrcSheet.Element("grammars") != null && xSrcSheet.Element("grammars").Element("cluster") != null)
                {
                    var tmpType = string.Empty;

                    foreach (var xGrammar in xSrcSheet.Element("grammars").Elements("cluster").Where(child => child.Element("sheetNo") != null))
                    {
                        if (xGrammar.Element("words") != null && xGrammar.Element("words").Value == IGNORE_VALUE && xGrammar.Element("answerBack") != null && xGrammar.Element("answerBack").Value == IGNORE_VALUE && xGrammar.Element("inputAnswerback") != null && xGrammar.Element("inputAnswerback").Value == IGNORE_VALUE)
                        {
                            continue;
                        }

                        // A missing or empty clusterId or sheetNo returns error 11010.
                        if ((xGrammar.Element("clusterId") == null || string.IsNullOrEmpty(xGrammar.Element("clusterId").Value)) || xGrammar.Element("sheetNo") == null || string.IsNullOrEmpty(xGrammar.Element("sheetNo").Value))
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 11010));
                            return CommonErrorGenerator.GenerateError(string.Empty, 11010, new List<string>() { });
                        }

                        // A copied sheet may not carry grammars. If the current report sheet's
                        // sheetNoOrg differs from its sheetNo, error 17002 is returned.
                        if (xSheet.Element("sheetNoOrg") != null && xSheet.Element("sheetNoOrg").Value != xSheet.Element("sheetNo").Value)
                        {
                            Global.logger.Error(string.Format("ResultCode:{0}", 17002));
                            return CommonErrorGenerator.GenerateError(string.Empty, 17002, new List<string>() { });
                        }

                        AmiVoice amiVoice = new AmiVoice();
                        // A grammar whose cluster does not exist in the report is skipped without
                        // an error. One whose cluster type or parameters fail
                        // IsAmiVoiceClusterType returns error 17001.
                        if (xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => child.Element("sheetNo").Value == xGrammar.Element("sheetNo").Value && child.Element("clusterId").Value == xGrammar.Element("clusterId").Value).Count() > 0)
                        {
                            var xClusterTmp = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => child.Element("sheetNo").Value == xGrammar.Element("sheetNo").Value && child.Element("clusterId").Value == xGrammar.Element("clusterId").Value).First();
                            tmpType = xClusterTmp.Element("type").Value;
                            if (!amiVoice.IsAmiVoiceClusterType(tmpType, xClusterTmp.Element("inputParameters").Value))
                            {
                                Global.logger.Error(string.Format("ResultCode:{0}", 17001));
                                return CommonErrorGenerator.GenerateError(string.Empty, 17001, new List<string>() { });
                            }
                        }
                        else
                        {
                            continue;
                        }

                        // A non-empty inputAnswerback must be "0", "1" or IGNORE_VALUE; anything
                        // else returns error 17003.
                        if (xGrammar.Element("inputAnswerback") != null && !string.IsNullOrEmpty(xGrammar.Element("inputAnswerback").Value))
                        {
                            if (xGrammar.Element("inputAnswerback").Value != "0" && xGrammar.Element("inputAnswerback").Value != "1" && xGrammar.Element("inputAnswerback").Value != IGNORE_VALUE)
                            {
                                Global.logger.Error(string.Format("ResultCode:{0}", 17003));
                                return CommonErrorGenerator.GenerateError(string.Empty, 17003, new List<string>() { });
                            }
                        }
                        // Each accepted grammar disables copying of the sheet and the report
                        // before its entry is recorded.
                        SetSheetCopyDisable(xSheet);
                        SetReporttCopyDisable(xInputReport);
                        var dt = new AmiVoiceMoveData();
                        dt.SheetNo = int.Parse(xGrammar.Element("sheetNo").Value);
                        dt.ClusterIndex = int.Parse(xGrammar.Element("clusterId").Value);
                        dt.AnswerBack = xGrammar.Element("answerBack").Value;
                        dt.ClusterVoiceValue = xGrammar.Element("words").Value;
                        // The words are split on both the ASCII comma and the ideographic comma,
                        // so "a,b、c" yields three entries, and empty words still yield one empty
                        // entry. The answerBack and words elements must exist, or the reads above
                        // throw.
                        foreach (var word in dt.ClusterVoiceValue.Split(new char[] { ',', '、' }))
                        {
                            dt.ClusterVoiceValues.Add(word);
                        }
                        if (xGrammar.Element("inputAnswerback") != null && xGrammar.Element("inputAnswerback").Value == IGNORE_VALUE) dt.IsAnswerBackInputValueIGNORE = true;
                        // Only "1" turns answer-back input on; IGNORE_VALUE sets the separate
                        // ignore flag and leaves it off.
                        dt.IsAnswerBackInputValue = (xGrammar.Element("inputAnswerback") != null && xGrammar.Element("inputAnswerback").Value == "1" ? true : false);
                        dt.AnswerBackSuffix = string.Empty;

                        this.AmiVoiceMoveGrammarList.Add(dt);
                    }
                }
            }

            // 複写シートの音声設定チェック
            if (AmiVoiceMoveGrammarList != null && AmiVoiceMoveGrammarList.Count > 0)
            {
                // After all sheets are processed, a copied sheet whose source sheet has any
                // grammar entry is refused with error 17002. This also catches grammars sent for
                // the source sheet rather than for the copy.
                foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    if (xSheet.Element("sheetNoOrg") != null && xSheet.Element("sheetNoOrg").Value != xSheet.Element("sheetNo").Value && AmiVoiceMoveGrammarList.Exists(child => child.SheetNo == int.Parse(xSheet.Element("sheetNoOrg").Value)))
                    {
                        Global.logger.Error(string.Format("ResultCode:{0}", 17002));
                        return CommonErrorGenerator.GenerateError(string.Empty, 17002, new List<string>() { });
                    }
                }
            }

            //帳票側シート複写禁止チェック
            foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
            {
                // A copy that ends with copyDisable "1", for example after a cluster replacement
                // on it, is rejected with error 16000.
                if (
                   xSheet.Element("sheetNoOrg") != null
                   && xSheet.Element("sheetNoOrg").Value != xSheet.Element("sheetNo").Value
                   && xSheet.Element("copyDisable") != null
                   && xSheet.Element("copyDisable").Value == "1"
                   )
                {
                    Global.logger.Error(string.Format("ResultCode:{0}", 16000));
                    return CommonErrorGenerator.GenerateError(string.Empty, 16000, new List<string>() { });
                }
            }

            // マスタ連動データの上書き処理
            if (this.IsCustomMasterLinkage)
            {
                // Master linkage results overwrite clusters after the cluster loop, so they win
                // over values from the request. Each key holds the sheet number and cluster id as
                // text, and a key that matches no cluster is skipped.
                foreach (KeyValuePair<String[], Object> child in cm.ChildClusters)
                {
                    var xChild = xInputReport.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster").FirstOrDefault(x => x.Element("sheetNo").Value == child.Key[0] && x.Element("clusterId").Value == child.Key[1]);
                    if (xChild == null) continue;
                    if (xChild.Element("type").Value == "FreeText" || xChild.Element("type").Value == "Image" || xChild.Element("type").Value == "FreeDraw" || xChild.Element("type").Value == "DrawingImage")
                    {
                        // For image types the stored value must be a byte array. Non-empty bytes
                        // are decoded and saved as the cluster's temporary image, and the value
                        // and display value are cleared either way.
                        if (((byte[])child.Value).Length != 0)
                        {
                            using (MemoryStream memStream = new MemoryStream((byte[])child.Value, false))
                            {
                                using (Image image = Image.FromStream(memStream, false, false)) // ファイルロック対応
                                {
                                    string tmpStr = string.Format(tempClusterValueImage, child.Key[0], child.Key[1]);
                                    image.Save(GetTemporaryImageFilePath(tmpStr));
                                    AddTemporaryFileList(tmpStr);
                                }
                            }
                        }
                        xChild.Element("value").Value = string.Empty;
                        xChild.Element("displayValue").Value = string.Empty;
                    }
                    else
                    {
                        ClusterParameter fmt = new ClusterParameter();
                        fmt.SetFormatParameter(xChild.Element("inputParameters").Value);
                        // Other types store the text form of the value and format the display text
                        // according to the cluster type.
                        xChild.Element("value").Value = child.Value.ToString();

                        if (xChild.Element("type").Value == "Numeric" || xChild.Element("type").Value == "InputNumeric")
                        {
                            // 表示値
                            xChild.Element("displayValue").Value = fmt.GetDisplayValueForNumeric(xChild.Element("value").Value);
                        }
                        else if (xChild.Element("type").Value == "NumberHours")
                        {
                            // 表示値
                            xChild.Element("displayValue").Value = fmt.getDisplayValue(xChild.Element("value").Value, true);
                        }
                        else if (xChild.Element("type").Value == "CalendarDate" || xChild.Element("type").Value == "Date")
                        {
                            DateTime typedDate;
                            // Dates are normalized to yyyy/MM/dd, and unparsable text clears the
                            // cluster.
                            if (DateTime.TryParse(child.Value.ToString(), out typedDate))
                            {
                                xChild.Element("value").Value = typedDate.ToString("yyyy/MM/dd");
                                xChild.Element("displayValue").Value = fmt.getDisplayValue(xChild.Element("value").Value, false);
                            }
                            else
                            {
                                xChild.Element("value").Value = string.Empty;
                                xChild.Element("displayValue").Value = string.Empty;
                            }
                        }
                        else if (xChild.Element("type").Value == "Time")
                        {
                            DateTime targetTime;
                            // A time is tried first as full date-time text and then with today's
                            // date prefixed. If both fail, or the value is empty, the cluster is
                            // cleared.
                            if (!string.IsNullOrEmpty(child.Value.ToString()) && (DateTime.TryParse(child.Value.ToString(), out targetTime) || DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + child.Value.ToString(), out targetTime)))
                            {
                                var timeClass = new TimeClusterFormatter(xChild.Element("inputParameters").Value);
                                xChild.Element("value").Value = timeClass.InputValue(targetTime);
                                xChild.Element("displayValue").Value = timeClass.DisplayValue(targetTime);
                            }
                            else
                            {
                                xChild.Element("value").Value = string.Empty;
                                xChild.Element("displayValue").Value = string.Empty;
                            }
                        }
                        else
                        {
                            xChild.Element("displayValue").Value = fmt.getDisplayValue(xChild.Element("value").Value, false);
                        }
                    }
                }
            }

            //カーボンコピー
            if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Element("sheet") != null)
            {
                // Carbon copy runs after master linkage, so linked values propagate too. Sources
                // are visited in document order, so a target that is also a source passes on
                // whatever value it holds when its own turn comes.
                foreach (var xSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    if (xSheet.Element("clusters") != null && xSheet.Element("clusters").Element("cluster") != null)
                    {
                        foreach (var xCluster in xSheet.Element("clusters").Elements("cluster"))
                        {
                            if (xCluster.Element("carbonCopy") != null && xCluster.Element("carbonCopy").Element("targetCluster") != null)
                            {
                                var number = xSheet.Element("sheetNo").Value;
                                foreach (var xTarget in xCluster.Element("carbonCopy").Elements("targetCluster"))
                                {
                                    #region 複写シート番号の取得
                                    // A target without a sheetNo copies within the source's sheet.
                                    // number is reset for each target, so one target's sheet does
                                    // not carry over to the next.
                                    if (xTarget.Element("sheetNo") == null || string.IsNullOrEmpty(xTarget.Element("sheetNo").Value))
                                    {
                                        number = xSheet.Element("sheetNo").Value;
                                    }
                                    else
                                    {
                                        number = xTarget.Element("sheetNo").Value;
                                    }
                                    #endregion
                                    #region 複写の実体
                                    // Targets with an empty clusterId, or whose sheet or cluster
                                    // does not exist, are skipped.
                                    if (xTarget.Element("clusterId") != null && !string.IsNullOrEmpty(xTarget.Element("clusterId").Value))
                                    {
                                        if (xInputReport.Element("top").Element("sheets") != null && xInputReport.Element("top").Element("sheets").Elements("sheet") != null && xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == number).Count() > 0)
                                        {
                                            var xSheetTarget = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == number).First();
                                            if (xSheetTarget.Element("clusters") != null && xSheetTarget.Element("clusters").Element("cluster") != null && xSheetTarget.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == xTarget.Element("clusterId").Value).Count() > 0)
                                            {
                                                var xClusterTarget = xSheetTarget.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == xTarget.Element("clusterId").Value).First();
                                                // The raw value is always copied first. A target
                                                // with empty inputParameters also takes the source's
                                                // display text unchanged; for other targets the
                                                // display text is recomputed by type below.
                                                xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                if (string.IsNullOrEmpty(xClusterTarget.Element("inputParameters").Value))
                                                {
                                                    xClusterTarget.Element("displayValue").Value = xCluster.Element("displayValue").Value;
                                                }
                                                else
                                                {
                                                    ClusterParameter cp = null;
                                                    // For image targets, the source's temporary image
                                                    // file is copied under the target's sheet and
                                                    // cluster name, but only if TemporaryFileList
                                                    // recorded it. The first two branch conditions test
                                                    // the target type, and the later ones test the
                                                    // source type.
                                                    if (xClusterTarget.Element("type").Value == "FreeText" || xClusterTarget.Element("type").Value == "Image" || xClusterTarget.Element("type").Value == "FreeDraw" || xClusterTarget.Element("type").Value == "DrawingImage")
                                                    {
                                                        // イメージの場合はファイルを複写する
                                                        string tmple = GetTemporaryImageFilePath(string.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));

                                                        if (TemporaryFileList != null && TemporaryFileList.Contains(string.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value)))
                                                        {
                                                            this.CopyTemporaryFile(tmple, GetTemporaryImageFilePath(string.Format(tempClusterValueImage, xSheetTarget.Element("sheetNo").Value, xClusterTarget.Element("clusterId").Value)));
                                                            this.AddTemporaryFileList(string.Format(tempClusterValueImage, xSheetTarget.Element("sheetNo").Value, xClusterTarget.Element("clusterId").Value));
                                                        }
                                                    }
                                                    else if ((xClusterTarget.Element("type").Value == "Select" || xClusterTarget.Element("type").Value == "MultiSelect") && !string.IsNullOrEmpty(xCluster.Element("value").Value))
                                                    {
                                                        // Select and MultiSelect targets format the value
                                                        // against their own choices. With keyboard input
                                                        // allowed and no match, the value is shown raw.
                                                        cp = new ClusterParameter(xClusterTarget.Element("inputParameters").Value);
                                                        xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                        xClusterTarget.Element("displayValue").Value = cp.GetDisplaySelectValue(xClusterTarget.Element("value").Value, xClusterTarget.Element("inputParameters").Value, xClusterTarget.Element("type").Value == "MultiSelect");
                                                        if (cp.IsUseKeyboard && string.IsNullOrEmpty(xClusterTarget.Element("displayValue").Value)) xClusterTarget.Element("displayValue").Value = xClusterTarget.Element("value").Value;
                                                    }
                                                    else if (xCluster.Element("type").Value == "MultipleChoiceNumber" && !string.IsNullOrEmpty(xCluster.Element("value").Value))
                                                    {
                                                        // For a MultipleChoiceNumber source the target
                                                        // stores the trimmed value. When keyboard input is
                                                        // allowed and no choice matches, it falls back to
                                                        // the untrimmed value for both fields.
                                                        cp = new ClusterParameter(xClusterTarget.Element("inputParameters").Value);
                                                        xClusterTarget.Element("value").Value = xCluster.Element("value").Value.Trim();
                                                        xClusterTarget.Element("displayValue").Value = cp.GetDisplayMultiNumberSelectValue(xClusterTarget.Element("value").Value, xClusterTarget.Element("inputParameters").Value);
                                                        if (cp.IsUseKeyboard && string.IsNullOrEmpty(xClusterTarget.Element("displayValue").Value))
                                                        {
                                                            xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                            xClusterTarget.Element("displayValue").Value = xCluster.Element("value").Value;
                                                        }
                                                    }
                                                    else if ((xCluster.Element("type").Value == "CalendarDate" || xCluster.Element("type").Value == "Date") && !string.IsNullOrEmpty(xCluster.Element("value").Value))
                                                    {
                                                        cp = new ClusterParameter(xClusterTarget.Element("inputParameters").Value);
                                                        xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                        xClusterTarget.Element("displayValue").Value = cp.getDisplayValue(xClusterTarget.Element("value").Value, false);
                                                    }
                                                    else if (xCluster.Element("type").Value == "Time" && !string.IsNullOrEmpty(xCluster.Element("value").Value))
                                                    {
                                                        cp = new ClusterParameter();
                                                        cp.SetFormatParameter(xClusterTarget.Element("inputParameters").Value);
                                                        xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                        xClusterTarget.Element("displayValue").Value = cp.getDisplayValue(xClusterTarget.Element("value").Value, false);
                                                    }
                                                    else if (xCluster.Element("type").Value == "Numeric" || xCluster.Element("type").Value == "InputNumeric")
                                                    {
                                                        cp = new ClusterParameter();
                                                        cp.SetFormatParameter(xClusterTarget.Element("inputParameters").Value);
                                                        xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                        xClusterTarget.Element("displayValue").Value = cp.GetDisplayValueForNumeric(xClusterTarget.Element("value").Value);
                                                    }
                                                    else if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw")
                                                    {
                                                        // A FixedText or FreeDraw source moves on to the
                                                        // next target; its raw value was already copied
                                                        // above.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // For other source types only non-empty values are
                                                        // copied and formatted. An empty source leaves the
                                                        // copied empty value next to the target's old
                                                        // display text.
                                                        cp = new ClusterParameter();
                                                        if (!string.IsNullOrEmpty(xCluster.Element("value").Value))
                                                        {
                                                            cp.SetFormatParameter(xClusterTarget.Element("inputParameters").Value);
                                                            xClusterTarget.Element("value").Value = xCluster.Element("value").Value;
                                                            xClusterTarget.Element("displayValue").Value = cp.getDisplayValue(xClusterTarget.Element("value").Value, false);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }

            // 計算
            Wellarix.BrilaTra.Common.Calculate.CalculateManager calcMng = null;
            // Calculation runs only when IsCalculateEnable is set, and after all other value
            // sources, so formulas see request, default, linkage and carbon copy values. The
            // shared CalculateManager.Instance is set up for Calculate and MCNCalculate clusters
            // with the four operations and SUM before Initialize reads xInputReport.
            if (this.IsCalculateEnable)
            {
                calcMng = Wellarix.BrilaTra.Common.Calculate.CalculateManager.Instance;
                calcMng.EnabledClusterType = Wellarix.BrilaTra.Common.Calculate.CalculateManager.ClusterType.CalculateCluster
                                                 | Wellarix.BrilaTra.Common.Calculate.CalculateManager.ClusterType.MCNCalculateCluster;
                calcMng.EnabledFunctionType = Wellarix.BrilaTra.Common.Calculate.CalculateManager.FunctionType.FOUR_OPERATIONS
                                                | Wellarix.BrilaTra.Common.Calculate.CalculateManager.FunctionType.SUM;
                calcMng.Initialize(xInputReport, this.AutoCalculateType);
                // Results of Calculate clusters with no result, or with a calculation or
                // conversion error, are skipped, and the cluster keeps its value; other result
                // kinds are always written. Clusters are found by parsing sheetNo and clusterId as
                // integers, so every cluster needs numeric ids here.
                foreach (var cInfo in calcMng.CalculateAll())
                {
                    var calcClusterInfo = cInfo as Wellarix.BrilaTra.Common.Calculate.ClusterInfo.CalculateClusterInfo;
                    if (calcClusterInfo != null)
                    {// 計算エラー・変換エラー時は反映しない
                        if (calcClusterInfo.CalculateResult == null || calcClusterInfo.CalculateResult.OccuredCalculateError || calcClusterInfo.CalculateResult.OccuredConvertError)
                        {
                            continue;
                        }
                    }
                    var xTarget = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").FirstOrDefault(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo && int.Parse(c.Element("clusterId").Value) == cInfo.Index);
                    if (xTarget != null)
                    {
                        xTarget.Element("value").Value = cInfo.Value;
                        xTarget.Element("displayValue").Value = cInfo.DisplayValue;
                    }
                }
            }
            // The auto-numbering operator reads xInputReport after calculation. When enabled it
            // issues a number with the registration time and user, updates the save count, and
            // writes the number into its clusters, each step only when the operator's matching
            // flag is set.
            autoNumberingOperator = new AutoNumberingOperator(this.ConnectionManager, xInputReport);
            if (this.autoNumberingOperator.IsEnabled)
            {
                // 採番
                if (this.autoNumberingOperator.HasToIssue)
                {
                    this.autoNumberingOperator.Issue(now, httpContext.UserInfo.UserId);
                }
                // 保存回数更新
                if (this.autoNumberingOperator.UseSaveCount)
                {
                    this.autoNumberingOperator.IncrementSaveCount();
                }
                // 採番値のクラスタへの設定
                if (this.autoNumberingOperator.HasToSetClusterValue)
                {
                    this.autoNumberingOperator.SetValueToCluster();
                    // Numbers are written after CalculateAll, so formulas that depend on a
                    // numbered cluster are recomputed with CalculateRelatedCluster under the same
                    // error filter. This needs calcMng, which exists only when calculation is
                    // enabled.
                    if (this.IsCalculateEnable && calcMng != null)
                    {
                        foreach (var cluster in this.autoNumberingOperator.GetClusterXmlDataCollection())
                        {
                            foreach (var cInfo in calcMng.CalculateRelatedCluster(cluster.SheetNo, cluster.ClusterId, cluster.Value))
                            {
                                var calcClusterInfo = cInfo as Wellarix.BrilaTra.Common.Calculate.ClusterInfo.CalculateClusterInfo;
                                if (calcClusterInfo != null)
                                {// 計算エラー・変換エラー時は反映しない
                                    if (calcClusterInfo.CalculateResult == null || calcClusterInfo.CalculateResult.OccuredCalculateError || calcClusterInfo.CalculateResult.OccuredConvertError)
                                    {
                                        continue;
                                    }
                                }
                                var xTarget = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").FirstOrDefault(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo && int.Parse(c.Element("clusterId").Value) == cInfo.Index);
                                if (xTarget != null)
                                {
                                    xTarget.Element("value").Value = cInfo.Value;
                                    xTarget.Element("displayValue").Value = cInfo.DisplayValue;
                                }
                            }
                        }
                    }
                }
            }

            #region クラスタの閾値指定を更新
            // Thresholds are applied only when enabled and the report has a defTopId;
            // SetThresholdDefSwitch reads that definition's switch through the connection.
            if (this.IsClusterThreshold)
            {
                ClusterThreshold clusterThreshold = new ClusterThreshold();
                if (!string.IsNullOrEmpty(xInputReport.Element("top").Element("defTopId").Value))
                {
                    clusterThreshold.SetThresholdDefSwitch(this.ConnectionManager, int.Parse(xInputReport.Element("top").Element("defTopId").Value));
                    if (clusterThreshold.GetThresholdSwitch())
                    {
                        clusterThreshold.Load(xInputReport);
                        // EditThresholdClusterXml returns the tree that replaces xInputReport, and
                        // later steps work on that result. InValidData fills the error code, sheet
                        // and cluster through ref arguments, and a false result returns that code.
                        xInputReport = clusterThreshold.EditThresholdClusterXml(xInputReport);

                        int errorSheetNo = -1;
                        int errorClusterId = -1;
                        int errorCode = -1;
                        string errorDescription = string.Empty;
                        if (!clusterThreshold.InValidData(ref errorSheetNo, ref errorClusterId, ref errorCode, ref errorDescription))
                        {
                            Global.logger.Error(string.Format("ResultCode:{0},sheetNo:{1},clusterId:{2}", errorCode, errorSheetNo, errorClusterId));
                            return CommonErrorGenerator.GenerateError(errorCode, new List<string>() { string.Format("sheetNo:{0},clusterId:{1}", errorSheetNo, errorClusterId) });
                        }
                    }
                }
            }
            #endregion

            // ClusterValueToRemarks also returns a tree, and that tree is the one used from here
            // on.
            xInputReport = util.ClusterValueToRemarks(xInputReport);

            #region システム項目は最後に置き換える
            // System clusters are filled last, after the register and update users and times are
            // final, including the createUserId override. User clusters show the stored value
            // unchanged. Date clusters store GetReportRegistUpdateTimeInfo of the time alone and
            // display the variant that also receives their parameters.
            foreach (var node in xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => (child.Element("type").Value == "Registration" || child.Element("type").Value == "LatestUpdate" || child.Element("type").Value == "RegistrationDate" || child.Element("type").Value == "LatestUpdateDate")))
            {
                switch (node.Element("type").Value.ToString())
                {
                    case "Registration":
                        node.Element("value").Value = util.GetReportRegistUpdateUserInfo(node.Element("inputParameters").Value, xInputReport.Element("top").Element("registUser").Value, xInputReport.Element("top").Element("registUserName").Value);
                        node.Element("displayValue").Value = node.Element("value").Value;
                        break;
                    case "LatestUpdate":
                        node.Element("value").Value = util.GetReportRegistUpdateUserInfo(node.Element("inputParameters").Value, xInputReport.Element("top").Element("updateUser").Value, xInputReport.Element("top").Element("updateUserName").Value);
                        node.Element("displayValue").Value = node.Element("value").Value;
                        break;
                    case "RegistrationDate":
                        node.Element("value").Value = util.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("registTime").Value);
                        node.Element("displayValue").Value = util.GetReportRegistUpdateTimeInfo(node.Element("inputParameters").Value, xInputReport.Element("top").Element("registTime").Value);
                        break;
                    case "LatestUpdateDate":
                        node.Element("value").Value = util.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("updateTime").Value);
                        node.Element("displayValue").Value = util.GetReportRegistUpdateTimeInfo(node.Element("inputParameters").Value, xInputReport.Element("top").Element("updateTime").Value);
                        break;
                    default:
                        break;
                }
            }
            #endregion

            // レポート名の作成
            if (xInputReport.Element("top").Element("nameParts") != null && xInputReport.Element("top").Element("nameParts").Elements("part").Count() > 0 && (onlyUpDateData || (xInputReport.Element("top").Element("nameRegenerate") != null && xInputReport.Element("top").Element("nameRegenerate").Value == "1")))
            {
                // The report name is built from the name parts in partId order, compared as
                // integers so part 10 follows part 9. Date types format now with the part's value
                // as the format string. user appends the register user id or name. report appends
                // a top element named by the value. value appends literal text. Example: "INS-"
                // followed by inputValue "1,3" holding "A12" gives "INS-A12".
                var strTmp = new StringBuilder();
                foreach (var node in xInputReport.Element("top").Element("nameParts").Elements("part").OrderBy(pt => int.Parse(pt.Element("partId").Value)).ToList())
                {
                    List<string> inputValueId;
                    List<string> displayValueId;
                    switch (node.Element("type").Value)
                    {
                        case "date":
                        case "dateTime":
                        case "time":
                            strTmp.Append(now.ToString(node.Element("value").Value));
                            break;
                        case "user":
                            if (node.Element("value").Value == "id")
                            {
                                strTmp.Append(xInputReport.Element("top").Element("registUser").Value);
                            }
                            else
                            {
                                strTmp.Append(xInputReport.Element("top").Element("registUserName").Value);
                            }
                            break;
                        case "report":
                            strTmp.Append(xInputReport.Element("top").Element(node.Element("value").Value).Value);
                            break;
                        case "inputValue":
                            // inputValue and displayValue parts hold "sheetNo,clusterId". The
                            // named sheet and cluster must exist, because First throws when either
                            // is missing.
                            inputValueId = node.Element("value").Value.Split(',').ToList();
                            strTmp.Append(xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sht => sht.Element("sheetNo").Value == inputValueId[0]).First().Element("clusters").Elements("cluster").Where(clst => clst.Element("clusterId").Value == inputValueId[1]).First().Element("value").Value);
                            break;
                        case "displayValue":
                            displayValueId = node.Element("value").Value.Split(',').ToList();
                            strTmp.Append(xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sht => sht.Element("sheetNo").Value == displayValueId[0]).First().Element("clusters").Elements("cluster").Where(clst => clst.Element("clusterId").Value == displayValueId[1]).First().Element("displayValue").Value);
                            break;
                        case "value":
                            strTmp.Append(node.Element("value").Value);
                            break;
                        default:
                            break;
                    }
                }
                xInputReport.Element("top").Element("repTopName").Value = strTmp.ToString();
            }
            else if (xSrcReport.Element("top").Element("repTopName").Value.Length > 0)
            {
                // Without name parts, the request's non-empty repTopName is kept; otherwise the
                // definition name is used.
                xInputReport.Element("top").Element("repTopName").Value = xSrcReport.Element("top").Element("repTopName").Value;
            }
            else
            {
                xInputReport.Element("top").Element("repTopName").Value = xInputReport.Element("top").Element("defTopName").Value;
            }

            // 再編集不可の場合、入力済みクラスタをロックする
            if (xInputReport.Element("top").Element("reEditDisable") != null && !string.IsNullOrEmpty(xInputReport.Element("top").Element("reEditDisable").Value) && xInputReport.Element("top").Element("reEditDisable").Value == "1")
            {
                // With reEditDisable "1", every cluster that has content is locked through
                // AddLockedToParameter. Image-like and FixedText types count as filled when their
                // temporary image file exists with bytes; other types count as filled when the
                // value is non-empty. Each sheet and cluster is looked up again in the same tree,
                // so it pairs with itself.
                foreach (var xSrcSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    // シート単位
                    var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();
                    foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                    {
                        // クラスタ単位
                        var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();
                        bool isUpdateOption = false;
                        if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "DrawingImage" || xCluster.Element("type").Value == "FreeText")
                        {
                            byte[] datas = null;
                            bool exists = false;
                            exists = ExistsTemporaryImageFile(string.Format(tempClusterValueImage, xSrcCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                            if (exists)
                            {
                                datas = GetTemporaryImageFile(string.Format(tempClusterValueImage, xSrcCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                            }

                            if (datas != null && datas.Length > 0)
                            {
                                isUpdateOption = true;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(xCluster.Element("value").Value))
                            {
                                isUpdateOption = true;
                            }
                        }
                        if (isUpdateOption)
                        {
                            xCluster.Element("inputParameters").Value = util.AddLockedToParameter(xCluster); // locked on
                        }
                    }
                }
            }

            // All XML edits are finished before RegistTop writes the report under the reserved id.
            Global.logger.Debug("Regist___DB_Start");
            RegistTop(topId);

            // Only transaction "top" returns the success result with repTopId and resultCode. Any
            // other value returns GenerateError with resultCode, after RegistTop has already run.
            if (transaction == "top")
            {
                XElement okResult = CommonErrorGenerator.GenerateError(xInputReport.Element("top").Element("repTopId").Value, resultCode, new List<string>());
                // The urlSchemeMode request parameter decides whether an urlScheme element is
                // added. "1" adds the report link alone, "2" adds it with an authentication
                // parameter for the current user, and any other value adds nothing.
                if (httpContext.Request.Params["urlSchemeMode"] == "1")
                {
                    okResult.Add(new XElement("urlScheme", Wellarix.BrilaTra.Util.ConMasUtility.GetUrlSchemeReport(xInputReport.Element("top").Element("repTopId").Value)));
                }
                else if (httpContext.Request.Params["urlSchemeMode"] == "2")
                {
                    okResult.Add(new XElement("urlScheme", Wellarix.BrilaTra.Util.ConMasUtility.GetUrlSchemeReport(xInputReport.Element("top").Element("repTopId").Value, Wellarix.BrilaTra.Util.ConMasUtility.GetUrlSchemeAuthParam(this.ConnectionManager, httpContext.UserInfo, true))));
                }
                Global.logger.Info("END");
                return okResult;
            }
            else
            {
                Global.logger.Error(string.Format("ResultCode:{0}", resultCode));
                return CommonErrorGenerator.GenerateError(resultCode);
            }
        }
    }
}

/*
 * Applies a partial report sent as XML onto the stored report with the same top id, then saves it.
 * Update loads the current report through GetReportData and checks that it exists and is still
 * editable. It copies header, notice, label, sheet and reference fields from the request, then
 * walks each incoming cluster, converting its value by cluster type into value and displayValue
 * and queuing mail, Direct and Webhook notifications. After that it applies custom master linkage,
 * CopyCabon, recalculation, auto numbering, threshold checks, derived user and date clusters, name
 * regeneration and locking, and finally calls UpdateTop; every failed check returns an error XML
 * before UpdateTop runs.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Calculate;
using Wellarix.BrilaTra.Common.Calculate.ClusterInfo;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz.API
{
    public partial class UpdateReportBiz : AutoGenerateBase
    {
        /// <summary>
        /// Takes the request XML, whose top/repTopId names the report to change, and returns an XML
        /// built by CommonErrorGenerator.GenerateError: the stored report id with resultCode on
        /// success, or an error code from whichever check failed. The request is kept in the shared
        /// field xSrcReport and is changed along the way, for example with notice defaults, trimmed
        /// numbers and stub sheet and cluster entries. The stored report lives in xInputReport.
        /// Members of this partial class such as SaveTemporarySheetsImage, CopyCabon and UpdateTop
        /// are called with this shared state already prepared.
        /// </summary>
        public System.Xml.Linq.XElement Update(System.Xml.Linq.XElement xInsertReport)
        {
            #region 処理開始宣言
            Global.logger.Debug("Regist___Start");
            #endregion
            #region ローカル変数定義
            // resultCode is not reassigned anywhere in this method, so the final response carries
            // 0. Each failing check builds and returns its own error response directly instead of
            // setting this variable.
            int resultCode = 0;
            
            // The locale falls back in order: the current culture name, then the DefaultCulcure
            // app setting, then en-US. For example, under the invariant culture Name is an empty
            // string, so the setting is used, and if that is missing too the result is en-US.
            string locale = CultureInfo.CurrentCulture.Name;
            if (String.IsNullOrEmpty(locale)) locale = ConfigurationManager.AppSettings["DefaultCulcure"];
            if (String.IsNullOrEmpty(locale)) locale = "en-US";

            bool autoGenerateNameFlag = false;
            Util.ConMasUtility conmasUtil = new Util.ConMasUtility(ConnectionManager);
            // A locale that is not among the base locales from GetBaseLocales is replaced by the
            // DefaultCulcure setting. The en-US fallback is not reapplied here, so the outcome
            // depends on that setting being present.
            if (!conmasUtil.GetBaseLocales().Exists(child => child == locale))
            {
                // DBに未登録のロケールに接続していた場合の対応
                locale = ConfigurationManager.AppSettings["DefaultCulcure"];
            }
            // The resolved locale is stored in the class field _locale, where other members of
            // this partial class can read it.
            _locale = locale;
            // LabelManager is given the stored report's top name, remarks and cluster values
            // below, before any of them are overwritten, so it holds the values from before this
            // update. The same instance is passed to UpdateTop at the end.
            LabelManager labelManager = new LabelManager();
            // xSrcReport keeps the request as sent. xInputReport is a fresh parse of the stored
            // report's string form, so edits made to it never alter the object that GetReportData
            // returned.
            xSrcReport = xInsertReport;
            // repTopId must be present and numeric. A missing element or non-numeric text throws
            // here instead of producing an error response.
            int topId = Int32.Parse(xSrcReport.Element("top").Element("repTopId").Value);
            xInputReport = System.Xml.Linq.XElement.Parse(GetReportData(topId, false).ToString());
            #endregion
            #region 登録データチェック
            //報告データ項目取得結果チェック
            if (xInputReport.Element("top") == null)
            {
                // When the loaded report has no top element, no further work is done and
                // CODE_DATA_NOTHING is returned for the requested id.
                return CommonErrorGenerator.GenerateError(topId, CODE_DATA_NOTHING, new List<string>());
            }

            //前回値のトップ名と備考をセット
            labelManager.SetPreviousTopNameAndRemarks(xInputReport);
            //前回値のクラスタ値をセット
            labelManager.SetPreviousClusterValues(xInputReport, ConnectionManager);

            // The PDF check runs only when the request carries a non-empty pdfReplacePage or
            // pdfFileName. CheckData receives the uploaded zip entries, the connection, the top id
            // and the kind "rep". A false result returns error code 6 with the id taken from the
            // stored report.
            backgroundPdfReplace = new PdfReplace();
            //差し込みページとPDF差し替えがあるかどうかチェック
            if ((xSrcReport.Element("top").Element("pdfReplacePage") != null
                && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("pdfReplacePage").Value))
                || (xSrcReport.Element("top").Element("pdfFileName") != null
                && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("pdfFileName").Value)))
            {
                // データチェック
                if (!backgroundPdfReplace.CheckData(xSrcReport, zipFiles, ConnectionManager, topId, "rep"))
                {
                    return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), 6, new List<string>());
                }
            }
            #endregion

            #region 更新
            // The temporary image directory is prepared and the current drawing and photo images
            // are saved into it before any cluster is edited. The image branches below can then
            // overwrite or blank single files named after a sheet number and a cluster id.
            InitTemporaryImageDirectory();
            //現在の作図、写真の値を一時ディレクトリにセーブ
            SaveTemporarySheetsImage(topId);

            //報告データ
            xInputReport.Element("top").Element("repTopId").Value = topId.ToString();
            // now is a field shared across this method. The same value later issues the auto
            // number and fills the date parts of a regenerated name, so the update time, the issue
            // time and those name parts all agree.
            xInputReport.Element("top").Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
            xInputReport.Element("top").Element("updateUser").Value = httpContext.UserInfo.UserId;
            // updateUserName may be missing from the stored XML, so it is added when absent and
            // assigned otherwise. updateUser is assigned directly and must already exist in the
            // stored top element.
            if (xInputReport.Element("top").Element("updateUserName") == null)
            {
                xInputReport.Element("top").Add(new System.Xml.Linq.XElement("updateUserName", httpContext.UserInfo.UserName));
            }
            else
            {
                xInputReport.Element("top").Element("updateUserName").Value = httpContext.UserInfo.UserName;
            }

            // 利用モード「利用者モード」の場合に登録者を、報告の作成者に置き換える
            createUserId = xSrcReport.Element("top").Element("createUserId") == null ? string.Empty : xSrcReport.Element("top").Element("createUserId").Value;
            // In user mode with a non-empty createUserId in the request, both the registering user
            // and the updating user are set to that id and its name. Without user mode, or with an
            // empty id, the current user stays as the updater.
            if (IsUserMode)
            {
                if (!string.IsNullOrEmpty(createUserId))
                {
                    // The name starts as the id itself, so a user id that GetUser cannot find is
                    // still written, with the id standing in for the name.
                    string createUserName = createUserId;
                    // The user lookup result is disposed when the block ends. registUser,
                    // registUserName, updateUser and updateUserName must all exist in the stored
                    // top element, because they are assigned without checks; updateUserName was
                    // ensured above.
                    using (var usr = conmasUtil.GetUser(createUserId, true))
                    {
                        if (usr.Rows.Count > 0) createUserName = usr.Rows[0]["user_name"].ToString();
                        xInputReport.Element("top").Element("registUser").Value = createUserId;
                        xInputReport.Element("top").Element("registUserName").Value = createUserName;
                        xInputReport.Element("top").Element("updateUser").Value = createUserId;
                        xInputReport.Element("top").Element("updateUserName").Value = createUserName;
                    }
                }
            }

            // Mail notifications are always collected. Direct and Webhook senders and their lists
            // are created only when linked; otherwise they stay null, and each later use of them
            // first checks whether the matching list is null.
            List<MailSendData> mailSendDatas = new List<MailSendData>();
            ClusterMailFilter templeteMailDatas = new ClusterMailFilter();
            // The mail filter is prepared once with GetDefaultTemplete before any
            // AppendMailSendData call. Every cluster change, linked master value and calculated
            // result below goes through this same instance.
            templeteMailDatas.GetDefaultTemplete();
            // When a link is active, httpContext.Session must hold a termId, because ToString is
            // called on it directly.
            Direct direct = Direct.isLinked() ? new Direct(ConnectionManager, httpContext.UserInfo.UserId, httpContext.Session["termId"].ToString()) : null;
            List<DirectSendData> directSendDatas = Direct.isLinked() ? new List<DirectSendData>() : null;
            Webhook webhook = Webhook.isLinked() ? new Webhook(ConnectionManager, httpContext.UserInfo.UserId, httpContext.Session["termId"].ToString()) : null;
            List<WebhookSendData> webhookSendDatas = Webhook.isLinked() ? new List<WebhookSendData>() : null;

            // A single CustomMasterManager is shared by every SelectMaster cluster in the loop.
            // Its ChildClusters are read after the loop to apply the linked values.
            CustomMasterManager customMasterManager = new CustomMasterManager(ConnectionManager);


            // A stored edit status of 4 blocks the update unless isCompulsive is set. The check
            // reads the stored status before the request's status is copied, so sending a
            // different status in the same request does not get past it.
            if (xInputReport.Element("top").Element("editStatus").Value == "4" && !isCompulsive)
            {
                // 編集ステータスが完了状態での更新は禁止
                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), CODE_DATA_COMPLETE, new List<string>());
            }
            // トップ名
            if (GetInputData(xSrcReport.Element("top").Element("repTopName"), true) != IGNORE_VALUE)
                xInputReport.Element("top").Element("repTopName").Value = xSrcReport.Element("top").Element("repTopName").Value;
            // 編集ステータス
            if (GetInputData(xSrcReport.Element("top").Element("editStatus"), true) != IGNORE_VALUE
                && (xSrcReport.Element("top").Element("editStatus").Value == "0"
                || xSrcReport.Element("top").Element("editStatus").Value == "1"
                || xSrcReport.Element("top").Element("editStatus").Value == "2"
                || xSrcReport.Element("top").Element("editStatus").Value == "3"
                || xSrcReport.Element("top").Element("editStatus").Value == "4"))
            {
                // Reached only for a requested status of 0 through 4. Any other value, including
                // an unexpected number, leaves the stored status as it was.
                xInputReport.Element("top").Element("editStatus").Value = xSrcReport.Element("top").Element("editStatus").Value;
            }
            // 備考1
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue1"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue1").Value = xSrcReport.Element("top").Element("remarksValue1").Value;
            // 備考2
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue2"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue2").Value = xSrcReport.Element("top").Element("remarksValue2").Value;
            // 備考3
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue3"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue3").Value = xSrcReport.Element("top").Element("remarksValue3").Value;
            // 備考4
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue4"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue4").Value = xSrcReport.Element("top").Element("remarksValue4").Value;
            // 備考5
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue5"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue5").Value = xSrcReport.Element("top").Element("remarksValue5").Value;
            // 備考6
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue6"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue6").Value = xSrcReport.Element("top").Element("remarksValue6").Value;
            // 備考7
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue7"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue7").Value = xSrcReport.Element("top").Element("remarksValue7").Value;
            // 備考8
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue8"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue8").Value = xSrcReport.Element("top").Element("remarksValue8").Value;
            // 備考9
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue9"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue9").Value = xSrcReport.Element("top").Element("remarksValue9").Value;
            // 備考10
            if (GetInputData(xSrcReport.Element("top").Element("remarksValue10"), false) != IGNORE_VALUE)
                xInputReport.Element("top").Element("remarksValue10").Value = xSrcReport.Element("top").Element("remarksValue10").Value;
            // システムキー1
            if (GetInputData(xSrcReport.Element("top").Element("systemKey1"), false) != IGNORE_VALUE)
            {
                // System keys follow the same rule as the remarks: a value is copied only when
                // GetInputData does not return IGNORE_VALUE. The target element must already exist
                // in the stored top element.
                xInputReport.Element("top").Element("systemKey1").Value = xSrcReport.Element("top").Element("systemKey1").Value;
            }
            // システムキー2
            if (GetInputData(xSrcReport.Element("top").Element("systemKey2"), false) != IGNORE_VALUE)
            {
                xInputReport.Element("top").Element("systemKey2").Value = xSrcReport.Element("top").Element("systemKey2").Value;
            }
            // システムキー3
            if (GetInputData(xSrcReport.Element("top").Element("systemKey3"), false) != IGNORE_VALUE)
            {
                xInputReport.Element("top").Element("systemKey3").Value = xSrcReport.Element("top").Element("systemKey3").Value;
            }
            // システムキー4
            if (GetInputData(xSrcReport.Element("top").Element("systemKey4"), false) != IGNORE_VALUE)
            {
                xInputReport.Element("top").Element("systemKey4").Value = xSrcReport.Element("top").Element("systemKey4").Value;
            }
            // システムキー5
            if (GetInputData(xSrcReport.Element("top").Element("systemKey5"), false) != IGNORE_VALUE)
            {
                xInputReport.Element("top").Element("systemKey5").Value = xSrcReport.Element("top").Element("systemKey5").Value;
            }

            // 通知
            if (xSrcReport.Element("top").Element("notice") != null)
            {
                // Notice fields are handled only when the request has a notice with a non-empty
                // messageHeader. Without one, the stored notice is left untouched even if other
                // notice fields were sent.
                if (xSrcReport.Element("top").Element("notice").Element("messageHeader") != null
                    && !string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("messageHeader").Value))
                {
                    // Missing notice children in the request are added as empty elements so that
                    // each lookup below finds an element. The stored notice must already have
                    // every matching child, since values are assigned to it without checks.
                    if (xSrcReport.Element("top").Element("notice").Element("icon") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("icon", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("messageHeader") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("messageHeader", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("messageBody") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("messageBody", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("imageHeader") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("imageHeader", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("url") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("url", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("useStartDate") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("useStartDate", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("useEndDate") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("useEndDate", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("imageFileName") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("imageFileName", string.Empty));
                    }
                    if (xSrcReport.Element("top").Element("notice").Element("imageFile") == null)
                    {
                        xSrcReport.Element("top").Element("notice").Add(new System.Xml.Linq.XElement("imageFile", string.Empty));
                    }

                    //アイコン
                    if ((GetInputData(xSrcReport.Element("top").Element("notice").Element("icon"), false) != IGNORE_VALUE)
                        && (xSrcReport.Element("top").Element("notice").Element("icon").Value == "0"
                            || xSrcReport.Element("top").Element("notice").Element("icon").Value == "1"
                            || xSrcReport.Element("top").Element("notice").Element("icon").Value == "2"))
                    {
                        // Only icon values 0, 1 and 2 are copied. Any other value keeps the stored
                        // icon.
                        xInputReport.Element("top").Element("notice").Element("icon").Value = xSrcReport.Element("top").Element("notice").Element("icon").Value;
                    }
                    //メッセージヘッダ
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("messageHeader"), false) != IGNORE_VALUE)
                    {
                        xInputReport.Element("top").Element("notice").Element("messageHeader").Value = xSrcReport.Element("top").Element("notice").Element("messageHeader").Value;
                    }
                    //メッセージ本文
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("messageBody"), false) != IGNORE_VALUE)
                    {
                        xInputReport.Element("top").Element("notice").Element("messageBody").Value = xSrcReport.Element("top").Element("notice").Element("messageBody").Value;
                    }
                    //画像ヘッダ
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("imageHeader"), false) != IGNORE_VALUE)
                    {
                        xInputReport.Element("top").Element("notice").Element("imageHeader").Value = xSrcReport.Element("top").Element("notice").Element("imageHeader").Value;
                    }
                    //URL
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("url"), false) != IGNORE_VALUE)
                    {
                        xInputReport.Element("top").Element("notice").Element("url").Value = xSrcReport.Element("top").Element("notice").Element("url").Value;
                    }
                    //利用開始日
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("useStartDate"), false) != IGNORE_VALUE)
                    {
                        // A start date is copied only when it is non-empty and DateTime.TryParse
                        // accepts it under the current culture. The original text is stored, not a
                        // reformatted date. An empty or unparsable value keeps the stored date, so
                        // this path cannot clear it.
                        if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("useStartDate").Value)
                            && DateTime.TryParse(xSrcReport.Element("top").Element("notice").Element("useStartDate").Value, out DateTime tmpDate))
                        {
                            xInputReport.Element("top").Element("notice").Element("useStartDate").Value = xSrcReport.Element("top").Element("notice").Element("useStartDate").Value;
                        }
                    }
                    //利用終了日
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("useEndDate"), false) != IGNORE_VALUE)
                    {
                        // The end date follows the same rule as the start date: it must be
                        // non-empty and parsable, the text is stored as sent, and an empty value
                        // cannot clear it.
                        if (!string.IsNullOrEmpty(xSrcReport.Element("top").Element("notice").Element("useEndDate").Value)
                            && DateTime.TryParse(xSrcReport.Element("top").Element("notice").Element("useEndDate").Value, out DateTime tmpDate))
                        {
                            xInputReport.Element("top").Element("notice").Element("useEndDate").Value = xSrcReport.Element("top").Element("notice").Element("useEndDate").Value;
                        }
                    }
                    //画像ファエル名
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("imageFileName"), true) != IGNORE_VALUE)
                    {
                        // The image file name is copied whenever GetInputData does not return
                        // IGNORE_VALUE. This happens independently of whether a matching zip entry
                        // exists below.
                        xInputReport.Element("top").Element("notice").Element("imageFileName").Value = xSrcReport.Element("top").Element("notice").Element("imageFileName").Value;
                    }
                    //画像ファイル
                    if (GetInputData(xSrcReport.Element("top").Element("notice").Element("imageFileName"), true) != IGNORE_VALUE)
                    {
                        // The image is looked up by exact file name among the uploaded zip entries
                        // and stored Base64-encoded in imageFile. If no entry matches, imageFile
                        // keeps its stored content, while imageFileName has already taken the new
                        // name.
                        if (zipFiles != null && zipFiles.Where(child => child.FileName == xSrcReport.Element("top").Element("notice").Element("imageFileName").Value).Count() > 0)
                        {
                            using (MemoryStream zipStream = new MemoryStream())
                            {
                                // Extract writes the entry's uncompressed bytes into the memory
                                // stream, and ToArray then returns the whole buffer for encoding.
                                zipFiles.Where(child => child.FileName == xSrcReport.Element("top").Element("notice").Element("imageFileName").Value).First().Extract(zipStream);
                                zipStream.Position = 0;
                                xInputReport.Element("top").Element("notice").Element("imageFile").Value = Convert.ToBase64String(zipStream.ToArray());
                            }
                        }
                    }
                }
            }

            // ラベルモード
            if (xSrcReport.Element("top").Element("labelMode") != null && xSrcReport.Element("top").Element("labelMode").Value == "1") isLabelTruncate = true;
            // 続けて名前を付ける場合
            if (isLabelTruncate && xInputReport.Element("top").Element("addLabels") != null) xInputReport.Element("top").Element("addLabels").Remove();

            // With labelMode 1 the stored addLabels element was just removed, so the request's
            // labels replace the existing ones. Otherwise the incoming label elements are appended
            // after the stored ones, and an addLabels container is created if the stored report
            // had none.
            if (xSrcReport.Element("top").Element("addLabels") != null
                && xSrcReport.Element("top").Element("addLabels").Element("label") != null)
            {
                if (xInputReport.Element("top").Element("addLabels") == null) xInputReport.Element("top").Add(new System.Xml.Linq.XElement("addLabels"));
                // The request's label elements already have a parent in xSrcReport, so LINQ to XML
                // adds copies here and the request tree keeps its own labels.
                xInputReport.Element("top").Element("addLabels").Add(xSrcReport.Element("top").Element("addLabels").Elements("label"));
            }

            //作図
            if (xSrcReport.Element("top").Element("sheets") != null)
            {
                // Each incoming sheet is matched to a stored sheet by sheetNo text. Sheet numbers
                // not found in the stored report are skipped, so a request cannot add sheets. The
                // stored report must have a sheets element, because it is read without a check.
                foreach (var xSrcSheet in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    // When the stored report has duplicate sheetNo values, the first match in
                    // document order receives the changes.
                    if (xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).Count() == 0) continue;
                    var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();
                    if (xSheet == null) continue;
                    // If the stored sheet has a definition name but no report name, the definition
                    // name is copied in first. An empty sheetName in the request is never copied,
                    // so the sheet keeps a usable name either way.
                    if (!string.IsNullOrWhiteSpace(xSheet.Element("defSheetName").Value) && string.IsNullOrWhiteSpace(xSheet.Element("repSheetName").Value))
                    {
                        // 元のシート名全体が存在、参照していたシート名が存在しない場合
                        xSheet.Element("repSheetName").Value = xSheet.Element("defSheetName").Value;
                    }
                    //シート名称
                    if (GetInputData(xSrcSheet.Element("sheetName"), true) != IGNORE_VALUE && !string.IsNullOrEmpty(xSrcSheet.Element("sheetName").Value)) xSheet.Element("repSheetName").Value = xSrcSheet.Element("sheetName").Value;
                    //備考1
                    if (GetInputData(xSrcSheet.Element("remarksValue1"), false) != IGNORE_VALUE) xSheet.Element("remarksValue1").Value = xSrcSheet.Element("remarksValue1").Value;
                    //備考2
                    if (GetInputData(xSrcSheet.Element("remarksValue2"), false) != IGNORE_VALUE) xSheet.Element("remarksValue2").Value = xSrcSheet.Element("remarksValue2").Value;
                    //備考3
                    if (GetInputData(xSrcSheet.Element("remarksValue3"), false) != IGNORE_VALUE) xSheet.Element("remarksValue3").Value = xSrcSheet.Element("remarksValue3").Value;
                    //備考4
                    if (GetInputData(xSrcSheet.Element("remarksValue4"), false) != IGNORE_VALUE) xSheet.Element("remarksValue4").Value = xSrcSheet.Element("remarksValue4").Value;
                    //備考5
                    if (GetInputData(xSrcSheet.Element("remarksValue5"), false) != IGNORE_VALUE) xSheet.Element("remarksValue5").Value = xSrcSheet.Element("remarksValue5").Value;
                    //備考6
                    if (GetInputData(xSrcSheet.Element("remarksValue6"), false) != IGNORE_VALUE) xSheet.Element("remarksValue6").Value = xSrcSheet.Element("remarksValue6").Value;
                    //備考7
                    if (GetInputData(xSrcSheet.Element("remarksValue7"), false) != IGNORE_VALUE) xSheet.Element("remarksValue7").Value = xSrcSheet.Element("remarksValue7").Value;
                    //備考8
                    if (GetInputData(xSrcSheet.Element("remarksValue8"), false) != IGNORE_VALUE) xSheet.Element("remarksValue8").Value = xSrcSheet.Element("remarksValue8").Value;
                    //備考9
                    if (GetInputData(xSrcSheet.Element("remarksValue9"), false) != IGNORE_VALUE) xSheet.Element("remarksValue9").Value = xSrcSheet.Element("remarksValue9").Value;
                    //備考10
                    if (GetInputData(xSrcSheet.Element("remarksValue10"), false) != IGNORE_VALUE) xSheet.Element("remarksValue10").Value = xSrcSheet.Element("remarksValue10").Value;

                    // Reference rows are padded so that at least ten rows exist, each with type,
                    // name and value children. The loop below pairs referenceType1,
                    // referenceName1, referenceValue1 and so on with rows by position.
                    if (xSheet.Element("references") == null) xSheet.Add(new System.Xml.Linq.XElement("references"));
                    if (xSheet.Element("references").Element("reference") == null)
                    {
                        //存在しない場合は10列ぶん作成する
                        for (int refNo = 1; refNo <= 10; refNo++)
                        {
                            xSheet.Element("references").Add(new System.Xml.Linq.XElement("reference",
                                new System.Xml.Linq.XElement("type"),
                                new System.Xml.Linq.XElement("name"),
                                new System.Xml.Linq.XElement("value")));
                        }
                    }
                    // Example: with 3 stored rows the loop starts at 3 and adds 7, giving ten
                    // rows, and referenceName4 then lands on the first added row. When ten rows
                    // were just created above, or more than ten exist, nothing is added.
                    if (xSheet.Element("references").Elements("reference").Count() < 10)
                    {
                        //列定義が10個ないときは10個になるまで列を追加する
                        for (int cnt = xSheet.Element("references").Elements("reference").Count(); cnt < 10; cnt++)
                        {
                            xSheet.Element("references").Add(new System.Xml.Linq.XElement("reference",
                                new System.Xml.Linq.XElement("type"),
                                new System.Xml.Linq.XElement("name"),
                                new System.Xml.Linq.XElement("value")));
                        }
                    }
                    int referenceIndex = 0;

                    // referenceIndex counts from 1 in document order, so referenceType3 in the
                    // request belongs to the third reference row. Rows beyond ten are visited too
                    // and use suffixes 11 and up.
                    foreach (var xRef in xSheet.Element("references").Elements("reference"))
                    {
                        referenceIndex++;
                        //参照説明のタイプ
                        if (xSrcSheet.Element("referenceType" + referenceIndex.ToString()) != null
                            && !string.IsNullOrEmpty(xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value)
                            && xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value != IGNORE_VALUE
                            && referenceTypes.Where(child => child == xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value).Count() > 0)
                        {
                            // The type is set only when the incoming value is one of
                            // referenceTypes. Empty values, IGNORE_VALUE and unknown types keep
                            // the stored type.
                            xRef.Element("type").Value = xSrcSheet.Element("referenceType" + referenceIndex.ToString()).Value;
                        }
                        //参照説明の名前
                        if (xSrcSheet.Element("referenceName" + referenceIndex.ToString()) != null
                            && !string.IsNullOrEmpty(xSrcSheet.Element("referenceName" + referenceIndex.ToString()).Value)
                            && xSrcSheet.Element("referenceName" + referenceIndex.ToString()).Value != IGNORE_VALUE)
                            xRef.Element("name").Value = xSrcSheet.Element("referenceName" + referenceIndex.ToString()).Value;
                        //参照説明の値
                        if (xSrcSheet.Element("referenceValue" + referenceIndex.ToString()) != null
                            && !string.IsNullOrEmpty(xSrcSheet.Element("referenceValue" + referenceIndex.ToString()).Value)
                            && xSrcSheet.Element("referenceValue" + referenceIndex.ToString()).Value != IGNORE_VALUE)
                        {
                            // A reference value is replaced only when the incoming one is
                            // non-empty and not IGNORE_VALUE, so this path cannot clear a value.
                            // When the value does change, any document_id on the row is emptied as
                            // well.
                            xRef.Element("value").Value = xSrcSheet.Element("referenceValue" + referenceIndex.ToString()).Value;
                            if (xRef.Element("document_id") != null) xRef.Element("document_id").Value = string.Empty;
                        }
                    }

                    // Incoming clusters are matched by clusterId within the same stored sheet,
                    // taking the first match. Unknown ids, drawing pins, auto-numbered clusters
                    // and Scandit clusters are skipped whole: their values, remarks and edit
                    // metadata stay as they are, and nothing is queued for them.
                    foreach (var xSrcCluster in xSrcSheet.Elements("clusters").Elements("cluster"))
                    {
                        var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).FirstOrDefault();
                        if (xCluster == null) continue;

                        // A cluster with a non-empty pinNo is skipped here, ahead of the type
                        // checks, so a pin is never processed as its underlying type.
                        if (xCluster.Element("pinNo") != null && !string.IsNullOrEmpty(xCluster.Element("pinNo").Value))
                        {
                            // 図面ピンは参照フラグのみ更新可能
                            continue;
                        }
                        else if (AutoNumbering.ClusterIs(new Wellarix.BrilaTra.API.Xml.ReportXmlData.ClusterXmlData(xCluster)))
                        {
                            // 採番系の場合、自動でしか登録することはできない
                            continue;
                        }
                        else if (xCluster.Element("type").Value == "Scandit")
                        {
                            // スキャンヒットはの場合、データのコントロールができないので
                            // 手動で更新できない
                            continue;
                        }

                        // 変更したかが必要なのは入力値と、メール送信のみ
                        int mailSendCount = mailSendDatas.Count;
                        // The queue lengths before this cluster are recorded so that the Select
                        // branch can remove exactly the entries the Append calls below add for
                        // this cluster when its value is rejected.
                        int directSendCount = directSendDatas != null ? directSendDatas.Count : 0;
                        int webhookSendCount = webhookSendDatas != null ? webhookSendDatas.Count : 0;
                        // Notifications are queued with the raw incoming value against the stored
                        // value, before any conversion and while xCluster still holds the old
                        // value. Rejected Select values are the only case that removes these
                        // entries again; other unchanged outcomes keep them.
                        templeteMailDatas.AppendMailSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, topId, Int32.Parse(xSheet.Element("repSheetId").Value), xCluster, ref mailSendDatas);
                        if (directSendDatas != null)
                        {
                            direct.AppendSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, topId, Int32.Parse(xSheet.Element("repSheetId").Value), xCluster, ref directSendDatas);
                        }
                        if (webhookSendDatas != null)
                        {
                            webhook.AppendSendData(xSrcCluster.Element("value").Value, xCluster.Element("value").Value, topId, Int32.Parse(xSheet.Element("repSheetId").Value), xCluster, ref webhookSendDatas);
                        }

                        //入力値
                        string clusterValue = xCluster.Element("value").Value;
                        // clusterValue and clusterDisplay start as the stored values, so any
                        // branch that does not assign them writes the old values back unchanged.
                        // Most branches also require the incoming value to differ from
                        // IGNORE_VALUE. The image-type, audio, fixed text, Create, Inspect and
                        // Approve branches do not test for it.
                        string clusterDisplay = xCluster.Element("displayValue").Value;

                        // For free text, image and freehand clusters, value holds no image. A zip
                        // entry named by the incoming value is decoded into this cluster's
                        // temporary image file, and value and displayValue are cleared. An empty
                        // incoming value clears the cluster and empties all three temporary files.
                        // A non-empty name with no matching entry changes nothing.
                        if (xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "FreeDraw")
                        {
                            //自由記入(画像)
                            if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value)
                                && zipFiles != null
                                && zipFiles.Where(child => child.FileName == xSrcCluster.Element("value").Value).Count() > 0)
                            {
                                using (MemoryStream zipStream = new MemoryStream())
                                {
                                    zipFiles.Where(child => child.FileName == xSrcCluster.Element("value").Value).First().Extract(zipStream);
                                    zipStream.Position = 0;
                                    // Image.FromStream throws when the entry is not a readable
                                    // image, and that exception ends the whole update.
                                    using (Image image = Image.FromStream(zipStream, false, false))
                                    {
                                        // The temporary file name comes from tempClusterValueImage
                                        // filled with sheetNo and clusterId. AddTemporaryFileList
                                        // records it alongside the files saved earlier by
                                        // SaveTemporarySheetsImage.
                                        image.Save(GetTemporaryImageFilePath(String.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value)));
                                        AddTemporaryFileList(String.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        // For any image with a positive height, the binary and Win
                                        // binary temporary files for this cluster are deleted and
                                        // written again as empty arrays, so only the image file
                                        // carries new content.
                                        if (image.Size.Height > 0)
                                        {
                                            string tempPath = GetTemporaryImageFilePath(String.Format(tempClusterValueBinary, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                            if (System.IO.File.Exists(tempPath)) System.IO.File.Delete(tempPath);
                                            byte[] binary = new byte[0];
                                            AddTemporaryImageFile(binary, String.Format(tempClusterValueBinary, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));

                                            string tempWinPath = GetTemporaryImageFilePath(String.Format(tempClusterValueBinaryWin, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                            if (System.IO.File.Exists(tempWinPath)) System.IO.File.Delete(tempWinPath);
                                            AddTemporaryImageFile(binary, String.Format(tempClusterValueBinaryWin, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                        }
                                    }
                                }
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;
                            }
                            else if (string.IsNullOrEmpty(xSrcCluster.Element("value").Value))
                            {
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;

                                // Clearing deletes and then writes empty arrays for all three
                                // temporary files, the image, the binary and the Win binary, so
                                // every file for this cluster ends up empty.
                                string tempPath = GetTemporaryImageFilePath(String.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                if (System.IO.File.Exists(tempPath)) System.IO.File.Delete(tempPath);
                                byte[] binary = new byte[0];
                                AddTemporaryImageFile(binary, String.Format(tempClusterValueImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));

                                string tempBinaryPath = GetTemporaryImageFilePath(String.Format(tempClusterValueBinary, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                if (System.IO.File.Exists(tempBinaryPath)) System.IO.File.Delete(tempBinaryPath);
                                byte[] temp = new byte[0];
                                AddTemporaryImageFile(temp, String.Format(tempClusterValueBinary, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));

                                string tempWinPath = GetTemporaryImageFilePath(String.Format(tempClusterValueBinaryWin, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                                if (System.IO.File.Exists(tempWinPath)) System.IO.File.Delete(tempWinPath);
                                AddTemporaryImageFile(temp, String.Format(tempClusterValueBinaryWin, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                            }

                        }
                        else if (xCluster.Element("type").Value == "AudioRecording")
                        {
                            //音声
                            clusterValue = String.Empty;
                            // Audio recording and fixed text clusters are always written back
                            // empty, whatever the request sends, even IGNORE_VALUE, while their
                            // remarks still follow the normal rule below.
                            clusterDisplay = String.Empty;
                        }
                        else if (xCluster.Element("type").Value == "FixedText")
                        {
                            //固定テキスト
                            clusterValue = String.Empty;
                            clusterDisplay = String.Empty;
                        }
                        else if (xCluster.Element("type").Value == "Check" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //チェックボックス
                            var clusterParameter = new ClusterParameter();
                            // A check value is accepted as TRUE or FALSE in any letter case and
                            // stored in lower case, so "True" becomes "true". The display is
                            // rebuilt only when inputParameters exist; otherwise the stored
                            // display is kept. Other non-empty text returns error 1101 when
                            // isValueCheck is on and is ignored when it is off. An empty value
                            // keeps the stored value.
                            if (xSrcCluster.Element("value").Value.ToUpper() == "TRUE" || xSrcCluster.Element("value").Value.ToUpper() == "FALSE")
                            {
                                clusterValue = xSrcCluster.Element("value").Value.ToLower();
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                    clusterDisplay = clusterParameter.getDisplayValue(clusterValue, false);
                                }
                            }
                            else if (isValueCheck && xSrcCluster.Element("value").Value.Length > 0)
                            {
                                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                            }
                        }
                        else if ((xCluster.Element("type").Value == "CalendarDate" || xCluster.Element("type").Value == "Date") && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //年月日
                            var clusterParameter = new ClusterParameter();
                            // An all-whitespace date clears the cluster only when ClearMode is
                            // "1". With any other ClearMode it falls through: under isValueCheck a
                            // value such as a single space fails parsing and, having non-zero
                            // length, returns error 1101, while an empty string keeps the stored
                            // date.
                            if (string.IsNullOrWhiteSpace(xSrcCluster.Element("value").Value) && ClearMode == "1")
                            {
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;
                            }
                            else if (DateTime.TryParse(xSrcCluster.Element("value").Value.Trim(), out DateTime senddate))
                            {
                                // 日付型変換できる場合
                                clusterValue = senddate.ToString("yyyy/MM/dd");
                                // Parsed dates use the current culture and are stored as
                                // yyyy/MM/dd, so single-digit months and days are zero-padded. The
                                // display equals that value unless inputParameters exist, in which
                                // case getDisplayValue formats it.
                                clusterDisplay = clusterValue;
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                    clusterDisplay = clusterParameter.getDisplayValue(clusterValue, false);
                                }
                            }
                            else if (isValueCheck && xSrcCluster.Element("value").Value.Length > 0)
                            {
                                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                            }
                        }
                        else if (xCluster.Element("type").Value == "Select" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //セレクト
                            var clusterParameter = new ClusterParameter();
                            // Without inputParameters nothing changes. An empty value clears the
                            // cluster. A listed item is stored with its display text. An unlisted
                            // value is stored as is when keyboard input is allowed; otherwise the
                            // whole cluster is skipped after its queued notifications are removed.
                            // When no items are defined, a non-empty value leaves the stored
                            // value.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value))
                                {
                                    if (clusterParameter.SelectItems != null && clusterParameter.SelectItems.Count > 0)
                                    {
                                        //存在しない場合
                                        if (clusterParameter.SelectItems.Where(child => child == xSrcCluster.Element("value").Value).Count() == 0)
                                        {
                                            if (clusterParameter.IsUseKeyboard)
                                            {
                                                clusterValue = xSrcCluster.Element("value").Value;
                                                clusterDisplay = clusterValue;
                                            }
                                            else
                                            {
                                                //保存しない
                                                mailSendDatas.RemoveRange(mailSendCount, mailSendDatas.Count - mailSendCount);
                                                // RemoveRange from the recorded count drops only
                                                // what this cluster added. For example, with a count
                                                // of 3 before and 5 now, indices 3 and 4 are
                                                // removed. The continue below also skips remarks,
                                                // edit metadata import and the UploadedCluster check
                                                // for this cluster.
                                                if (directSendDatas != null) directSendDatas.RemoveRange(directSendCount, directSendDatas.Count - directSendCount);
                                                if (webhookSendDatas != null) webhookSendDatas.RemoveRange(webhookSendCount, webhookSendDatas.Count - webhookSendCount);
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            //入力値と表示値
                                            clusterValue = xSrcCluster.Element("value").Value;
                                            // GetDisplaySelectValue is called with false here for
                                            // a single selection; the MultiSelect branch passes
                                            // true for comma-separated values.
                                            clusterDisplay = clusterParameter.GetDisplaySelectValue(clusterValue, xCluster.Element("inputParameters").Value, false);
                                        }
                                    }
                                }
                                else
                                {
                                    clusterValue = String.Empty;
                                    clusterDisplay = String.Empty;
                                }
                            }
                        }
                        else if (xCluster.Element("type").Value == "MultiSelect" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //複数選択 ※複数選択は選択する項目が必要なので、保存する変更がされていない場合は保存を飛ばします。
                            var clusterParameter = new ClusterParameter();
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                if (!string.IsNullOrEmpty(xSrcCluster.Element("value").Value))
                                {
                                    // Each part from SplitConma must appear in SelectItems. For
                                    // items A and B, the value "A,C" fails on C. A failing value
                                    // is stored as typed only when keyboard input is allowed;
                                    // otherwise the stored value is kept and notifications already
                                    // queued stay in place. With no items defined every part
                                    // passes.
                                    bool isLogicalCheck = true;
                                    foreach (var val in clusterParameter.SplitConma(xSrcCluster.Element("value").Value))
                                    {
                                        if (clusterParameter.SelectItems != null && clusterParameter.SelectItems.Count > 0)
                                        {
                                            //存在しない場合
                                            if (clusterParameter.SelectItems.Where(child => child == val).Count() == 0)
                                            {
                                                isLogicalCheck = false;
                                            }
                                        }
                                    }
                                    if (isLogicalCheck)
                                    {
                                        clusterValue = xSrcCluster.Element("value").Value;
                                        clusterDisplay = clusterParameter.GetDisplaySelectValue(clusterValue, xCluster.Element("inputParameters").Value, true);
                                    }
                                    else if (clusterParameter.IsUseKeyboard)
                                    {
                                        clusterValue = xSrcCluster.Element("value").Value;
                                        clusterDisplay = clusterValue;
                                    }
                                }
                                else
                                {
                                    clusterValue = String.Empty;
                                    clusterDisplay = String.Empty;
                                }
                            }
                        }
                        else if (xCluster.Element("type").Value == "MultipleChoiceNumber" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            // 数値複数選択
                            if (string.IsNullOrEmpty(xSrcCluster.Element("value").Value))
                            {
                                // 数値複数選択
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;
                            }
                            else
                            {
                                //数値複数選択
                                var clusterParameter = new ClusterParameter();
                                // A non-empty value is stored trimmed only when
                                // GetDisplayMultiNumberSelectValue returns a non-empty display for
                                // it. An empty display, or a missing inputParameters element,
                                // leaves the stored value and display.
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    //表示値
                                    string displayValue = clusterParameter.GetDisplayMultiNumberSelectValue(xSrcCluster.Element("value").Value.Trim(), xCluster.Element("inputParameters").Value);
                                    if (!string.IsNullOrEmpty(displayValue))
                                    {
                                        clusterValue = xSrcCluster.Element("value").Value.Trim();
                                        clusterDisplay = displayValue;
                                    }
                                }
                            }
                        }
                        else if (xCluster.Element("type").Value == "Time" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //時刻
                            var clusterParameter = new ClusterParameter();
                            // Whitespace clears the time only when ClearMode is "1". Otherwise the
                            // text is parsed after today's date from DateTime.Now, not the shared
                            // now, so "9:05" becomes today at 9:05, and invalid non-empty text
                            // returns error 1101 under isValueCheck.
                            if (string.IsNullOrWhiteSpace(xSrcCluster.Element("value").Value) && ClearMode == "1")
                            {
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;
                            }
                            else if (DateTime.TryParse($"{DateTime.Now.ToString("yyyy/MM/dd")} {xSrcCluster.Element("value").Value.Trim()}", out DateTime senddate))
                            {
                                // TimeClusterFormatter reads inputParameters without a check, so a
                                // Time cluster with a parsable value must have that element. The
                                // same DateTime yields both the stored form and the display form.
                                var timeClusterformatter = new TimeClusterFormatter(xCluster.Element("inputParameters").Value);
                                clusterValue = timeClusterformatter.InputValue(senddate);
                                clusterDisplay = timeClusterformatter.DisplayValue(senddate);
                            }
                            else if (isValueCheck && xSrcCluster.Element("value").Value.Length > 0)
                            {
                                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                            }
                        }
                        else if (xCluster.Element("type").Value == "Create" || xCluster.Element("type").Value == "Inspect")
                        {
                            //作成・点検
                            var clusterParameter = new ClusterParameter();
                            // Missing signature fields are added empty so that SetApprove has
                            // elements to fill. Its return value is not used here: value becomes
                            // whatever SetApprove left in xCluster, and the display equals that
                            // value.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                clusterParameter.GetSignTypeParameter(xCluster.Element("inputParameters").Value);
                            }
                            if (xCluster.Element("approver") == null) xCluster.Add(new System.Xml.Linq.XElement("approver"));
                            if (xCluster.Element("approverName") == null) xCluster.Add(new System.Xml.Linq.XElement("approverName"));
                            if (xCluster.Element("approvalDate") == null) xCluster.Add(new System.Xml.Linq.XElement("approvalDate"));
                            if (xCluster.Element("approverComment") == null) xCluster.Add(new System.Xml.Linq.XElement("approverComment"));
                            if (xCluster.Element("approvalSignImage") == null) xCluster.Add(new System.Xml.Linq.XElement("approvalSignImage"));

                            // 電子署名確認
                            SetApprove(xSrcCluster, xCluster, clusterParameter);

                            clusterValue = xCluster.Element("value").Value;
                            clusterDisplay = clusterValue;
                        }
                        else if (xCluster.Element("type").Value == "Approve")
                        {
                            //承認
                            var clusterParameter = new ClusterParameter();
                            // Approve clusters additionally get the applicant fields. When
                            // SetApprove returns true its value is taken over. On false,
                            // clusterValue still holds the value captured before the call, so the
                            // write-back below restores it if SetApprove had altered it, and
                            // non-empty input returns error 1101 under isValueCheck.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                clusterParameter.GetSignTypeParameter(xCluster.Element("inputParameters").Value);
                            }
                            if (xCluster.Element("approver") == null) xCluster.Add(new System.Xml.Linq.XElement("approver"));
                            if (xCluster.Element("approverName") == null) xCluster.Add(new System.Xml.Linq.XElement("approverName"));
                            if (xCluster.Element("approvalDate") == null) xCluster.Add(new System.Xml.Linq.XElement("approvalDate"));
                            if (xCluster.Element("approverComment") == null) xCluster.Add(new System.Xml.Linq.XElement("approverComment"));
                            if (xCluster.Element("approvalSignImage") == null) xCluster.Add(new System.Xml.Linq.XElement("approvalSignImage"));

                            if (xCluster.Element("applicant") == null) xCluster.Add(new System.Xml.Linq.XElement("applicant"));
                            if (xCluster.Element("applicantName") == null) xCluster.Add(new System.Xml.Linq.XElement("applicantName"));
                            if (xCluster.Element("applicationDate") == null) xCluster.Add(new System.Xml.Linq.XElement("applicationDate"));
                            if (xCluster.Element("applicantComment") == null) xCluster.Add(new System.Xml.Linq.XElement("applicantComment"));

                            if (SetApprove(xSrcCluster, xCluster, clusterParameter))
                            {
                                clusterValue = xCluster.Element("value").Value;
                                clusterDisplay = clusterValue;
                            }
                            else if (isValueCheck && xSrcCluster.Element("value").Value.Length > 0)
                            {
                                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                            }
                        }
                        else if ((xCluster.Element("type").Value == "InputNumeric" || xCluster.Element("type").Value == "Numeric" || xCluster.Element("type").Value == "NumberHours") && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //数値(入力、非入力計算)、時間
                            var clusterParameter = new ClusterParameter();
                            // The incoming text is trimmed in place in the request XML, so any
                            // later reader of xSrcReport sees the trimmed form. After trimming, a
                            // whitespace-only value is empty and keeps the stored number unless
                            // ClearMode is "1".
                            xSrcCluster.Element("value").Value = xSrcCluster.Element("value").Value.Trim();
                            if (string.IsNullOrWhiteSpace(xSrcCluster.Element("value").Value) && ClearMode == "1")
                            {
                                clusterValue = String.Empty;
                                clusterDisplay = String.Empty;
                            }
                            else if (decimal.TryParse(xSrcCluster.Element("value").Value, out decimal sendDecimal))
                            {
                                // 数値変換できる場合
                                clusterValue = xSrcCluster.Element("value").Value;
                                // The stored value is the incoming text as sent, not a reformatted
                                // decimal. Parsing uses the current culture, while the digit check
                                // below uses the invariant form.
                                clusterDisplay = clusterValue;
                                if (xCluster.Element("inputParameters") != null)
                                {
                                    clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                    clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                    if (isValueCheck)
                                    {
                                        //小数点以下の桁数のチェック
                                        string valueString = sendDecimal.ToString(CultureInfo.InvariantCulture);
                                        // The decimal keeps its scale, so "12.340" prints
                                        // invariantly as "12.340" and counts 3 decimal places,
                                        // while "12" has no dot and counts 0.
                                        string[] decimalsArraySendData = valueString.Split('.');
                                        int sendDataDecimalLength = 0;
                                        if (decimalsArraySendData.Length > 1)
                                        {
                                            sendDataDecimalLength = decimalsArraySendData[1].Length;
                                        }

                                        // Example with MinimumDec 0, MaximumDec 100 and
                                        // DecimalParam 1: "100.5" fails the upper bound, "5.25"
                                        // fails with 2 places against 1, and "5.2" passes. Each
                                        // failure returns error 1101 naming the sheet and cluster.
                                        if (clusterParameter.MinimumDec > sendDecimal
                                            || clusterParameter.MaximumDec < sendDecimal
                                            || sendDataDecimalLength > clusterParameter.DecimalParam)
                                        {
                                            return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                                        }
                                    }
                                    // NumberHours is displayed through getDisplayValue with true,
                                    // and the other numeric types through
                                    // GetDisplayValueForNumeric. Without inputParameters the
                                    // display is the raw value.
                                    if (xCluster.Element("type").Value == "NumberHours")
                                    {
                                        clusterDisplay = clusterParameter.getDisplayValue(clusterValue, true);
                                    }
                                    else
                                    {
                                        clusterDisplay = clusterParameter.GetDisplayValueForNumeric(clusterValue);
                                    }
                                }
                            }
                            else if (isValueCheck && xSrcCluster.Element("value").Value.Length > 0)
                            {
                                return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                            }
                        }
                        else if (xCluster.Element("type").Value == "LoginUser"
                            || xCluster.Element("type").Value == "DrawingPinNo")
                        {
                            // 変更ができない要素
                        }
                        else if (xCluster.Element("type").Value == "KeyboardText" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //キーボード入力
                            var clusterParameter = new ClusterParameter();
                            // Without inputParameters the stored value is kept. Otherwise the
                            // incoming text is stored, and the display comes from getDisplayValue.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterValue = xSrcCluster.Element("value").Value;
                                clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                if (isValueCheck)
                                {
                                    // A MaxLength of 0 or less means no length limit. Only when it
                                    // is positive does a longer value return error 1101.
                                    if (clusterParameter.MaxLength > 0 && clusterValue.Length > clusterParameter.MaxLength)
                                    {
                                        return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                                    }

                                    if (clusterParameter.ProhibitedCharacters != null
                                        && clusterParameter.ProhibitedCharacters.Length > 0)
                                    {
                                        // ProhibitedCharacters is wrapped in brackets and used as
                                        // a character class. For "<>" the pattern is "[<>]", and
                                        // any value containing either character returns error
                                        // 1101.
                                        if (Regex.IsMatch(clusterValue, string.Format("[{0}]", clusterParameter.ProhibitedCharacters)))
                                        {
                                            // 入力禁止文字の確認（正規表現）
                                            return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, 1101, new List<string>());
                                        }
                                    }

                                }
                                clusterValue = xSrcCluster.Element("value").Value;
                                clusterDisplay = clusterParameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                            }
                        }
                        else if (xCluster.Element("type").Value == "SelectMaster" && xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //セレクトマスタ参照
                            var clusterParameter = new ClusterParameter();
                            // With master linkage on, GenerateMasterLinkage receives the new
                            // value. On failure it supplies a sheet number and cluster id, and the
                            // error is returned for the stored report id with that cluster id as
                            // its only detail. The linked clusters it collects are applied after
                            // the loop from ChildClusters.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                clusterValue = xSrcCluster.Element("value").Value;
                                clusterDisplay = clusterParameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                                if (IsCustomMasterLinkage)
                                {
                                    if (!customMasterManager.GenerateMasterLinkage(xCluster, clusterValue, out int errSheetNo, out string errClusterID))
                                    {
                                        return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), errSheetNo, new List<string> { errClusterID });
                                    }
                                }
                            }
                        }
                        else if (xSrcCluster.Element("value").Value != IGNORE_VALUE)
                        {
                            //警告テキストとテキスト
                            var clusterParameter = new ClusterParameter();
                            // Any remaining type, such as warning text and plain text, takes the
                            // incoming value as is, with the display from getDisplayValue, but
                            // only when inputParameters exist.
                            if (xCluster.Element("inputParameters") != null)
                            {
                                clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                                clusterParameter.getParameterValid(xCluster.Element("inputParameters").Value);
                                clusterValue = xSrcCluster.Element("value").Value;
                                clusterDisplay = clusterParameter.getDisplayValue(xSrcCluster.Element("value").Value, false);
                            }
                        }

                        // Every cluster that reaches this point is written, even when unchanged,
                        // so the stored cluster must have value and displayValue elements.
                        xCluster.Element("value").Value = clusterValue;
                        xCluster.Element("displayValue").Value = clusterDisplay;

                        //各種備考
                        if (xCluster.Element("remarksValue1") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue1"));
                        if (xCluster.Element("remarksValue2") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue2"));
                        if (xCluster.Element("remarksValue3") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue3"));
                        if (xCluster.Element("remarksValue4") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue4"));
                        if (xCluster.Element("remarksValue5") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue5"));
                        if (xCluster.Element("remarksValue6") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue6"));
                        if (xCluster.Element("remarksValue7") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue7"));
                        if (xCluster.Element("remarksValue8") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue8"));
                        if (xCluster.Element("remarksValue9") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue9"));
                        if (xCluster.Element("remarksValue10") == null) xCluster.Add(new System.Xml.Linq.XElement("remarksValue10"));

                        // Remarks use the same IGNORE_VALUE rule as the top and sheet remarks. The
                        // ten elements were just ensured, so the assignment never meets a missing
                        // element.
                        if (GetInputData(xSrcCluster.Element("remarksValue1"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue1").Value = xSrcCluster.Element("remarksValue1").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue2"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue2").Value = xSrcCluster.Element("remarksValue2").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue3"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue3").Value = xSrcCluster.Element("remarksValue3").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue4"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue4").Value = xSrcCluster.Element("remarksValue4").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue5"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue5").Value = xSrcCluster.Element("remarksValue5").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue6"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue6").Value = xSrcCluster.Element("remarksValue6").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue7"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue7").Value = xSrcCluster.Element("remarksValue7").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue8"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue8").Value = xSrcCluster.Element("remarksValue8").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue9"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue9").Value = xSrcCluster.Element("remarksValue9").Value;
                        if (GetInputData(xSrcCluster.Element("remarksValue10"), false) != IGNORE_VALUE)
                            xCluster.Element("remarksValue10").Value = xSrcCluster.Element("remarksValue10").Value;

                        // UploadedCluster reads the request cluster. If it is invalid, error 2 is
                        // returned with its ErrorRemarks. This runs after the value and remarks
                        // were applied to xInputReport but before anything reaches UpdateTop.
                        UploadedCluster ucluster = new UploadedCluster(xSrcCluster);
                        if (ucluster.IsInvalid)
                        {
                            Global.logger.Error(String.Format("ResultCode:{0}", 2));
                            return CommonErrorGenerator.GenerateError(topId, 2, ucluster.ErrorRemarks.ToList());
                        }

                        // Edit user, edit user name, edit time and GPS are each imported into the
                        // stored cluster only when the request supplied them. Absent pieces keep
                        // the stored data.
                        ReportCluster report = new ReportCluster(xCluster);
                        if (ucluster.EditUser != null) report.Import(ucluster.EditUser);
                        if (ucluster.EditUserName != null) report.Import(ucluster.EditUserName);
                        if (ucluster.EditTime != null) report.Import(ucluster.EditTime);
                        if (ucluster.Gps != null) report.Import(ucluster.Gps);
                    }
                }
            }
            //マスタ連携で更新されたクラスタ
            if (IsCustomMasterLinkage)
            {
                // Each child key holds a sheet number and a cluster id as strings, and the child
                // value is the linked master value. Sheets or clusters that cannot be found in the
                // stored report are skipped.
                foreach (var child in customMasterManager.ChildClusters)
                {
                    var xSheet = xInputReport.Elements("top").Elements("sheets").Elements("sheet").FirstOrDefault(x => x.Element("sheetNo").Value == child.Key[0]);
                    if (xSheet == null)
                        continue;

                    // repSheetId is the database sheet id. It keys the draw deletion and the
                    // notification lookups, while the sheet number from the key is used only for
                    // XML lookups.
                    int repSheetId = int.Parse(xSheet.Element("repSheetId").Value);
                    var xCluster = xInputReport.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster").FirstOrDefault(x => x.Element("sheetNo").Value == child.Key[0] && x.Element("clusterId").Value == child.Key[1]);
                    if (xCluster == null)
                        continue;

                    int clusterId = int.Parse(child.Key[1]);
                    // For image-like types, DrawingImage included, a byte array becomes the new
                    // temporary image. A null, non-array or empty value instead deletes the image
                    // file and removes it from TemporaryFileList. In both cases the binary files
                    // are reset to empty, the stored draw rows are deleted and value and
                    // displayValue are cleared.
                    if (xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "FreeDraw" || xCluster.Element("type").Value == "DrawingImage")
                    {
                        string binaryTempFileName = string.Format(tempClusterValueImage, child.Key[0], child.Key[1]);
                        if (child.Value == null || !(child.Value is byte[]) || ((byte[])child.Value).Length == 0)
                        {
                            string tempPath = GetTemporaryImageFilePath(binaryTempFileName);
                            if (System.IO.File.Exists(tempPath)) System.IO.File.Delete(tempPath);
                            TemporaryFileList.Remove(binaryTempFileName);
                        }
                        else
                        {
                            using (MemoryStream zipStream = new MemoryStream(child.Value as byte[], false))
                            {
                                using (Image image = Image.FromStream(zipStream, false, false))
                                {
                                    image.Save(GetTemporaryImageFilePath(binaryTempFileName));
                                    AddTemporaryFileList(binaryTempFileName);
                                }
                            }
                        }

                        string temporaryBinaryTempFileName = GetTemporaryImageFilePath(String.Format(tempClusterValueBinary, child.Key[0], child.Key[1]));
                        if (System.IO.File.Exists(temporaryBinaryTempFileName)) System.IO.File.Delete(temporaryBinaryTempFileName);
                        AddTemporaryImageFile(new byte[0], String.Format(tempClusterValueBinary, child.Key[0], child.Key[1]));

                        string tempWinPathd = GetTemporaryImageFilePath(String.Format(tempClusterValueBinaryWin, child.Key[0], child.Key[1]));
                        if (System.IO.File.Exists(tempWinPathd)) System.IO.File.Delete(tempWinPathd);
                        AddTemporaryImageFile(new byte[0], String.Format(tempClusterValueBinaryWin, child.Key[0], child.Key[1]));
                        // RepClusterDrawManager.Delete is called here with the connection, before
                        // UpdateTop runs, for the sheet id and cluster id of this linked cluster.
                        RepClusterDrawManager.Delete(ConnectionManager, repSheetId, Int32.Parse(child.Key[1]));

                        //FreeText/Image/DrawingImageと値が同期できないので強制的にクリア
                        xCluster.Element("value").Value = string.Empty;
                        xCluster.Element("displayValue").Value = string.Empty;
                    }
                    else
                    {
                        // If the loop already queued a mail for this cluster, that entry is
                        // replaced and the old value is re-read from the database with
                        // RepClusterManager.Select, since xCluster may already hold the value
                        // written by the loop. AppendMailSendData then compares the linked value
                        // with that old value.
                        string value = xCluster.Element("value").Value;
                        var foundMailSendData = mailSendDatas.FirstOrDefault(m => m.TopId == topId && m.SheetId == repSheetId && m.ClusterId == clusterId);
                        if (foundMailSendData != null)
                        {
                            mailSendDatas.Remove(foundMailSendData);
                            value = RepClusterManager.Select(ConnectionManager, repSheetId, clusterId, RepClusterManager.FieldName.InputValue).InputValue;
                        }
                        templeteMailDatas.AppendMailSendData(child.Value.ToString(), value, topId, repSheetId, xCluster, ref mailSendDatas);

                        if (directSendDatas != null)
                        {
                            var foundDirectSendData = directSendDatas.FirstOrDefault(d => d.TopId == topId && d.SheetId == repSheetId && d.ClusterId == clusterId);
                            if (foundDirectSendData != null)
                            {
                                directSendDatas.Remove(foundDirectSendData);
                                // The Direct entry is replaced the same way. The database value is
                                // read again only if no mail entry was found; otherwise the value
                                // already read is reused.
                                if (foundMailSendData == null)
                                {
                                    value = RepClusterManager.Select(ConnectionManager, repSheetId, clusterId, RepClusterManager.FieldName.InputValue).InputValue;
                                }
                            }
                            direct.AppendSendData(child.Value.ToString(), value, topId, repSheetId, xCluster, ref directSendDatas);
                        }

                        // inputParameters is read without a check, so every non-image linked
                        // cluster must have it. An empty linked value clears both fields.
                        // Otherwise value is set and the display is formatted according to the
                        // type.
                        ClusterParameter clusterParameter = new ClusterParameter();
                        clusterParameter.SetFormatParameter(xCluster.Element("inputParameters").Value);
                        if (string.IsNullOrEmpty(child.Value.ToString()))
                        {
                            xCluster.Element("value").Value = string.Empty;
                            xCluster.Element("displayValue").Value = string.Empty;
                        }
                        else
                        {
                            xCluster.Element("value").Value = child.Value.ToString();

                            if (xCluster.Element("type").Value == "Numeric" || xCluster.Element("type").Value == "InputNumeric")
                            {
                                xCluster.Element("displayValue").Value = clusterParameter.GetDisplayValueForNumeric(xCluster.Element("value").Value);
                            }
                            else if (xCluster.Element("type").Value == "NumberHours")
                            {
                                xCluster.Element("displayValue").Value = clusterParameter.getDisplayValue(xCluster.Element("value").Value, true);
                            }
                            else if (xCluster.Element("type").Value == "CalendarDate" || xCluster.Element("type").Value == "Date")
                            {
                                // Linked dates are stored as yyyy/MM/dd and formatted for display.
                                // An unparsable date clears both fields instead of storing the raw
                                // text.
                                if (DateTime.TryParse(child.Value.ToString(), out DateTime datevalue))
                                {
                                    xCluster.Element("value").Value = datevalue.ToString("yyyy/MM/dd");
                                    xCluster.Element("displayValue").Value = clusterParameter.getDisplayValue(xCluster.Element("value").Value, false);
                                }
                                else
                                {
                                    xCluster.Element("value").Value = string.Empty;
                                    xCluster.Element("displayValue").Value = string.Empty;
                                }
                            }
                            else if (xCluster.Element("type").Value == "Time")
                            {
                                // Linked times are parsed first on their own, then prefixed with
                                // today's date, so both a full date-time and a bare "14:30" are
                                // accepted. Text that fails both attempts clears the cluster.
                                if (DateTime.TryParse(child.Value.ToString(), out DateTime tmpDateTimeValue) || DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + child.Value.ToString(), out tmpDateTimeValue))
                                {
                                    TimeClusterFormatter tmFormatter = new TimeClusterFormatter(xCluster.Element("inputParameters").Value);
                                    xCluster.Element("value").Value = tmFormatter.InputValue(tmpDateTimeValue);
                                    xCluster.Element("displayValue").Value = tmFormatter.DisplayValue(tmpDateTimeValue);
                                }
                                else
                                {
                                    xCluster.Element("value").Value = string.Empty;
                                    xCluster.Element("displayValue").Value = string.Empty;
                                }
                            }
                            else
                            {
                                xCluster.Element("displayValue").Value = clusterParameter.getDisplayValue(xCluster.Element("value").Value, false);
                            }
                        }
                    }

                    //XMLにクラスタを追加する
                    if (xSrcReport.Element("top").Element("sheets") == null) xSrcReport.Element("top").Add(new System.Xml.Linq.XElement("sheets"));
                    // Each linked cluster is also recorded in the request XML, with a sheet stub
                    // and a cluster stub added when absent, so later consumers of xSrcReport
                    // include clusters changed by linkage and not only those the client sent.
                    var xSheetData = xSrcReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == child.Key[0]);
                    if (xSheetData == null)
                    {
                        xSrcReport.Element("top").Element("sheets").Add(
                            new System.Xml.Linq.XElement("sheet",
                            new System.Xml.Linq.XElement("sheetNo", child.Key[0]),
                            new System.Xml.Linq.XElement("clusters")
                            ));
                        xSheetData = xSrcReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("sheetNo").Value == child.Key[0]);
                    }
                    var xClusterData = xSheetData.Elements("clusters").Elements("cluster").FirstOrDefault(c => c.Element("sheetNo").Value == child.Key[0] && c.Element("clusterId").Value == child.Key[1]);
                    if (xClusterData == null)
                    {
                        //新規追加分だけ更新
                        xSheetData.Element("clusters").Add(
                            new System.Xml.Linq.XElement("cluster",
                            new System.Xml.Linq.XElement("sheetNo", child.Key[0]),
                            new System.Xml.Linq.XElement("clusterId", child.Key[1])
                            ));
                    }
                }
            }

            // CopyCabon runs after the request and linked master values are applied and before
            // recalculation, so the copied values take part in the calculations below.
            if (IsCabonCopy)
            {
                // 複写されたクラスタを報告グループにコピーする
                CopyCabon(xInputReport, xSrcReport);
            }

            // calculateManager stays null when calculation is disabled. The auto numbering step
            // checks both IsCalculateEnable and this null before recalculating.
            CalculateManager calculateManager = null;
            // Only calculate clusters and MCN calculate clusters, limited to the four basic
            // operations and SUM, are enabled. They are set before Initialize loads the current
            // xInputReport with AutoCalculateType.
            if (IsCalculateEnable)
            {
                calculateManager = CalculateManager.Instance;
                calculateManager.EnabledClusterType = CalculateManager.ClusterType.CalculateCluster | CalculateManager.ClusterType.MCNCalculateCluster;
                calculateManager.EnabledFunctionType = CalculateManager.FunctionType.FOUR_OPERATIONS | CalculateManager.FunctionType.SUM;
                calculateManager.Initialize(xInputReport, AutoCalculateType);


                // 上書きされたデータをキーにしてXMLを計算する
                foreach (var cInfo in calculateManager.CalculateAll())
                {
                    // Calculate results that are null or report a calculation or conversion error
                    // are skipped, leaving the cluster's current value. Results of any other info
                    // type are always merged.
                    CalculateClusterInfo calculateClusterInfo = cInfo as CalculateClusterInfo;
                    if (calculateClusterInfo != null)
                    {
                        if (calculateClusterInfo.CalculateResult == null
                            || calculateClusterInfo.CalculateResult.OccuredCalculateError
                            || calculateClusterInfo.CalculateResult.OccuredConvertError)
                        {
                            continue;
                        }
                    }


                    //結果をマージ
                    var xCluster = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                    .Where(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo
                                                && int.Parse(c.Element("clusterId").Value) == cInfo.Index).FirstOrDefault();
                    // A result is merged only when its value or display differs. Before
                    // overwriting, mail and Direct notifications are queued, comparing the
                    // calculated value with the current one.
                    if (xCluster != null)
                    {
                        if (xCluster.Element("value").Value == cInfo.Value && xCluster.Element("displayValue").Value == cInfo.DisplayValue)
                        {
                            //差分なし
                            continue;
                        }

                        //差分あり
                        var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xCluster.Element("sheetNo").Value).First();
                        templeteMailDatas.AppendMailSendData(cInfo.Value, xCluster.Element("value").Value, topId, Int32.Parse(xSheet.Element("repSheetId").Value), xCluster, ref mailSendDatas);
                        if (directSendDatas != null)
                        {
                            direct.AppendSendData(cInfo.Value, xCluster.Element("value").Value, topId, Int32.Parse(xSheet.Element("repSheetId").Value), xCluster, ref directSendDatas);
                        }
                        xCluster.Element("value").Value = cInfo.Value;
                        xCluster.Element("displayValue").Value = cInfo.DisplayValue;


                        // 最終的にデータ修正するクラスタであれば、メール送信チェックに足りないクラスタを
                        // 通カウントする
                        if (xSrcReport.Element("top").Element("sheets") == null) xSrcReport.Element("top").Add(new System.Xml.Linq.XElement("sheets"));

                        // The changed cluster is recorded in the request XML as a stub, with its
                        // sheet created if needed, matching how linked clusters are recorded.
                        // Sheet numbers are compared as integers here, so "01" and "1" match.
                        var xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(s => int.Parse(s.Element("sheetNo").Value) == cInfo.SheetNo).FirstOrDefault();
                        if (xSrcSheet == null)
                        {
                            xSrcReport.Element("top").Element("sheets").Add(
                                new System.Xml.Linq.XElement("sheet",
                                new System.Xml.Linq.XElement("sheetNo", cInfo.SheetNo),
                                new System.Xml.Linq.XElement("clusters")
                                ));
                            xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(s => int.Parse(s.Element("sheetNo").Value) == cInfo.SheetNo).FirstOrDefault();
                        }
                        if (xSrcSheet.Element("clusters") == null) xSrcSheet.Add(new System.Xml.Linq.XElement("clusters"));

                        var xSrcCluster = xSrcSheet.Element("clusters").Elements("cluster")
                            .Where(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo
                                        && int.Parse(c.Element("clusterId").Value) == cInfo.Index).FirstOrDefault();

                        if (xSrcCluster == null)
                        {
                            xSrcSheet.Element("clusters").Add(
                                new System.Xml.Linq.XElement("cluster",
                                new System.Xml.Linq.XElement("sheetNo", cInfo.SheetNo),
                                new System.Xml.Linq.XElement("clusterId", cInfo.Index)
                                ));
                        }
                    }
                }
            }

            // 文字列自動採番
            autoNumberingOperator = new AutoNumberingOperator(ConnectionManager, xInputReport);
            // The operator is created even when disabled, because NeedsToNameRegenerate is read
            // later. Only an enabled operator loads its state and may issue, count or set values.
            if (autoNumberingOperator.IsEnabled)
            {
                autoNumberingOperator.Load();
                // A number is issued only when one is needed and none is assigned yet, using the
                // shared now and the current user, so later saves keep the number already issued.
                if (autoNumberingOperator.HasToIssue && string.IsNullOrEmpty(autoNumberingOperator.GetAutoNumberingValue()))
                {
                    // 未発行なら発行
                    autoNumberingOperator.Issue(now, httpContext.UserInfo.UserId);
                }

                // When save counting is in use, every successful pass through here adds one,
                // including updates that change nothing else.
                if (autoNumberingOperator.UseSaveCount)
                {
                    //保存回数を1加算
                    autoNumberingOperator.IncrementSaveCount();
                }

                // After the number is written into its clusters, only calculations related to each
                // numbered cluster are rerun. They use the same skip and merge rules as the full
                // pass but queue no notifications.
                if (autoNumberingOperator.HasToSetClusterValue)
                {
                    // 番号の関係する情報のセット
                    autoNumberingOperator.SetValueToCluster();
                    if (IsCalculateEnable && calculateManager != null)
                    {
                        // 全て再計算する
                        foreach (var xCluster in autoNumberingOperator.GetClusterXmlDataCollection())
                        {
                            foreach (var cInfo in calculateManager.CalculateRelatedCluster(xCluster.SheetNo, xCluster.ClusterId, xCluster.Value))
                            {
                                CalculateClusterInfo calculateClusterInfo = cInfo as CalculateClusterInfo;
                                if (calculateClusterInfo != null)
                                {
                                    if (calculateClusterInfo.CalculateResult == null
                                        || calculateClusterInfo.CalculateResult.OccuredCalculateError
                                        || calculateClusterInfo.CalculateResult.OccuredConvertError)
                                    {
                                        continue;
                                    }
                                }

                                //結果をマージ
                                var foundXCluster = xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                                .Where(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo
                                                            && int.Parse(c.Element("clusterId").Value) == cInfo.Index).FirstOrDefault();
                                if (foundXCluster != null)
                                {
                                    if (foundXCluster.Element("value").Value == cInfo.Value && foundXCluster.Element("displayValue").Value == cInfo.DisplayValue)
                                    {
                                        //差分なし
                                        continue;
                                    }

                                    //差分あり
                                    foundXCluster.Element("value").Value = cInfo.Value;
                                    foundXCluster.Element("displayValue").Value = cInfo.DisplayValue;

                                    // 最終的にデータ修正するクラスタであれば、メール送信チェックに足りないクラスタを
                                    // 通カウントする
                                    if (xSrcReport.Element("top").Element("sheets") == null) xSrcReport.Element("top").Add(new System.Xml.Linq.XElement("sheets"));

                                    var xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(s => int.Parse(s.Element("sheetNo").Value) == cInfo.SheetNo).FirstOrDefault();
                                    if (xSrcSheet == null)
                                    {
                                        xSrcReport.Element("top").Element("sheets").Add(
                                            new System.Xml.Linq.XElement("sheet",
                                            new System.Xml.Linq.XElement("sheetNo", cInfo.SheetNo),
                                            new System.Xml.Linq.XElement("clusters")
                                            ));
                                        xSrcSheet = xSrcReport.Element("top").Element("sheets").Elements("sheet").Where(s => int.Parse(s.Element("sheetNo").Value) == cInfo.SheetNo).FirstOrDefault();
                                    }
                                    if (xSrcSheet.Element("clusters") == null) xSrcSheet.Add(new System.Xml.Linq.XElement("clusters"));

                                    var xSrcCluster = xSrcSheet.Element("clusters").Elements("cluster")
                                        .Where(c => int.Parse(c.Element("sheetNo").Value) == cInfo.SheetNo
                                                    && int.Parse(c.Element("clusterId").Value) == cInfo.Index).FirstOrDefault();

                                    if (xSrcCluster == null)
                                    {
                                        xSrcSheet.Element("clusters").Add(
                                            new System.Xml.Linq.XElement("cluster",
                                            new System.Xml.Linq.XElement("sheetNo", cInfo.SheetNo),
                                            new System.Xml.Linq.XElement("clusterId", cInfo.Index)
                                            ));
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // しきい値集計
            if (IsClusterThreshold)
            {
                // Threshold handling runs only when the stored report has a defTopId and that
                // definition's switch is on. The report is loaded, the threshold values are
                // written into a returned XML that replaces xInputReport, and that result is then
                // validated.
                ClusterThreshold clusterThreshold = new ClusterThreshold();
                if (!string.IsNullOrEmpty(xInputReport.Element("top").Element("defTopId").Value))
                {
                    //1.1.2 クラスタのしきい値集計チェック
                    clusterThreshold.SetThresholdDefSwitch(ConnectionManager, Int32.Parse(xInputReport.Element("top").Element("defTopId").Value));
                    if (clusterThreshold.GetThresholdSwitch())
                    {
                        //1.1.3 報告シートデータの読み込み
                        clusterThreshold.Load(xInputReport);

                        //1.1.5しきい値のデータを報告内容に更新して返却する
                        xInputReport = clusterThreshold.EditThresholdClusterXml(xInputReport);

                        // These start values are passed by reference to InValidData, which reports
                        // the failing sheet, cluster and error code through them.
                        int validSheetId = -1;
                        int validClusterId = -1;
                        int errorCode = -1;
                        string clusterThresholdErrorMessage = string.Empty;

                        //1.1.4 しきい値集計チェック
                        if (!clusterThreshold.InValidData(ref validSheetId, ref validClusterId, ref errorCode, ref clusterThresholdErrorMessage))
                        {
                            // A failed threshold check logs and returns the reported error code
                            // with a sheetNo and clusterId detail. This uses the GenerateError
                            // overload that takes no top id.
                            Global.logger.Error(String.Format("ResultCode:{0},sheetNo:{1},clusterId:{2}", errorCode, validSheetId, validClusterId));
                            return CommonErrorGenerator.GenerateError(errorCode, (new List<string> { string.Format("sheetNo:{0},clusterId:{1}", validSheetId, validClusterId) }));
                        }
                    }
                }
            }

            //既存報告XMLに複写選択された値クラスタ、計算クラスタ、採番したクラスタ、作図用に追加したクラスタの値を保存する
            xInputReport = this.conmasUtil.ClusterValueToRemarks(xInputReport);

            //【備考化対象クラスタ（登録者/最終更新者/登録日時/最終更新日時）】
            foreach (var xCluster in xInputReport.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
            .Where(child => child.Element("type").Value == "Registration"
                    || child.Element("type").Value == "LatestUpdate"
                    || child.Element("type").Value == "RegistrationDate"
                    || child.Element("type").Value == "LatestUpdateDate"))
            {
                // Registration and LatestUpdate are filled from the top element's regist and
                // update user fields as formatted by inputParameters, so in user mode they show
                // the create user set earlier. The date types store one format of registTime or
                // updateTime as value and an inputParameters-driven format as display, so
                // LatestUpdateDate reflects the shared now.
                switch (xCluster.Element("type").Value.ToString())
                {
                    case "Registration":
                        xCluster.Element("value").Value = conmasUtil.GetReportRegistUpdateUserInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("registUser").Value, xInputReport.Element("top").Element("registUserName").Value);
                        xCluster.Element("displayValue").Value = xCluster.Element("value").Value;
                        break;
                    case "LatestUpdate":
                        xCluster.Element("value").Value = conmasUtil.GetReportRegistUpdateUserInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("updateUser").Value, xInputReport.Element("top").Element("updateUserName").Value);
                        xCluster.Element("displayValue").Value = xCluster.Element("value").Value;
                        break;
                    case "RegistrationDate":
                        xCluster.Element("value").Value = conmasUtil.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("registTime").Value);
                        xCluster.Element("displayValue").Value = conmasUtil.GetReportRegistUpdateTimeInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("registTime").Value);
                        break;
                    case "LatestUpdateDate":
                        xCluster.Element("value").Value = conmasUtil.GetReportRegistUpdateTimeInfo(xInputReport.Element("top").Element("updateTime").Value);
                        xCluster.Element("displayValue").Value = conmasUtil.GetReportRegistUpdateTimeInfo(xCluster.Element("inputParameters").Value, xInputReport.Element("top").Element("updateTime").Value);
                        break;
                }
            }
            // The name is rebuilt only when nameParts has parts and either nameRegenerate is "1"
            // or the auto numbering operator asks for it. A rebuilt name replaces any repTopName
            // copied from the request.
            if (xInputReport.Element("top").Element("nameParts") != null
                && xInputReport.Element("top").Element("nameParts").Elements("part").Count() > 0
                && (autoGenerateNameFlag || (xInputReport.Element("top").Element("nameRegenerate") != null && xInputReport.Element("top").Element("nameRegenerate").Value == "1")
                || autoNumberingOperator.NeedsToNameRegenerate)  //自動採番機能を使った時は常にタイトル更新
                )
            {
                StringBuilder sb = new StringBuilder();
                // Parts are concatenated in ascending numeric partId order, so partIds 10, 2 and 1
                // are used as 1, 2 and then 10. A non-numeric partId throws.
                foreach (var xPart in xInputReport.Element("top").Element("nameParts").Elements("part").OrderBy(pt => Int32.Parse(pt.Element("partId").Value)).ToList())
                {
                    switch (xPart.Element("type").Value)
                    {
                        // The part's value is used as a DateTime format string applied to the
                        // shared now; for example "yyyyMMdd" yields eight digits.
                        case "date":
                        case "dateTime":
                        case "time":
                            sb.Append(now.ToString(xPart.Element("value").Value));
                            break;

                        case "user":
                            // A user part with value "id" appends the registering user's id; any
                            // other value appends that user's name.
                            if (xPart.Element("value").Value == "id")
                            {
                                sb.Append(xInputReport.Element("top").Element("registUser").Value);
                            }
                            else
                            {
                                sb.Append(xInputReport.Element("top").Element("registUserName").Value);
                            }
                            break;

                        // The part's value names a child element of top, whose text is appended. A
                        // name that does not exist throws.
                        case "report":
                            sb.Append(xInputReport.Element("top").Element(xPart.Element("value").Value).Value);
                            break;

                        case "inputValue":
                            // The value is "sheetNo,clusterId". For example, "1,5" appends the
                            // value of cluster 5 on sheet 1. A missing sheet or cluster makes
                            // First throw.
                            List<string> inputValueId = xPart.Element("value").Value.Split(',').ToList();
                            sb.Append(
                                xInputReport.Element("top").Element("sheets").Elements("sheet")
                                .Where(sht => sht.Element("sheetNo").Value == inputValueId[0]).First()
                                .Element("clusters").Elements("cluster").Where(clst => clst.Element("clusterId").Value == inputValueId[1]).First()
                                .Element("value").Value
                            );
                            break;

                        case "displayValue":
                            List<string> displayValueId = xPart.Element("value").Value.Split(',').ToList();
                            sb.Append(
                                xInputReport.Element("top").Element("sheets").Elements("sheet")
                                .Where(sht => sht.Element("sheetNo").Value == displayValueId[0]).First()
                                .Element("clusters").Elements("cluster").Where(clst => clst.Element("clusterId").Value == displayValueId[1]).First()
                                .Element("displayValue").Value
                            );
                            break;

                        // A value part appends its text literally, for fixed separators or
                        // prefixes.
                        case "value":
                            sb.Append(xPart.Element("value").Value);
                            break;
                    }
                }
                xInputReport.Element("top").Element("repTopName").Value = sb.ToString();
            }

            // 参照モード
            if (xInputReport.Element("top").Element("reEditDisable") != null
                && !string.IsNullOrEmpty(xInputReport.Element("top").Element("reEditDisable").Value)
                && xInputReport.Element("top").Element("reEditDisable").Value == "1")
            {
                //ロック情報を書き込むタグが存在することが前提
                foreach (var xSrcSheet in xInputReport.Element("top").Element("sheets").Elements("sheet"))
                {
                    // When the stored report has reEditDisable "1", every cluster on every stored
                    // sheet is visited, and those with content get a lock added to
                    // inputParameters.
                    var xSheet = xInputReport.Element("top").Element("sheets").Elements("sheet").Where(sheet => sheet.Element("sheetNo").Value == xSrcSheet.Element("sheetNo").Value).First();

                    foreach (var xSrcCluster in xSrcSheet.Element("clusters").Elements("cluster"))
                    {
                        var xCluster = xSheet.Element("clusters").Elements("cluster").Where(cluster => cluster.Element("clusterId").Value == xSrcCluster.Element("clusterId").Value).First();

                        bool lockTarget = false;
                        // Fixed text, freehand, image and free text clusters count as having
                        // content only when their temporary image file exists and is non-empty.
                        // Every other type counts when its value is non-empty.
                        if (xCluster.Element("type").Value == "FixedText"
                            || xCluster.Element("type").Value == "FreeDraw"
                            || xCluster.Element("type").Value == "Image"
                            || xCluster.Element("type").Value == "FreeText")
                        {
                            // 一時ファイルが存在する場合はチェックOK
                            byte[] binary = null;
                            bool ret = false;
                            // The file name is built from the cluster's own sheetNo element, so
                            // each cluster must carry one.
                            ret = ExistsTemporaryImageFile(String.Format(tempClusterValueImage, xSrcCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                            if (ret)
                            {
                                binary = GetTemporaryImageFile(String.Format(tempClusterValueImage, xSrcCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value));
                            }

                            if (binary != null && binary.Length > 0)
                                lockTarget = true;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(xCluster.Element("value").Value))
                                lockTarget = true;
                        }

                        // AddLockedToParameter builds the new parameter text from the whole
                        // cluster, and each locked cluster must have an inputParameters element to
                        // receive it.
                        if (lockTarget)
                        {
                            // 入力値が存在するならロック対象
                            xCluster.Element("inputParameters").Value = conmasUtil.AddLockedToParameter(xCluster);
                        }
                    }
                }
            }

            #endregion

            #region DB更新処理
            Global.logger.Debug("Regist___DB_Start");
            // UpdateTop receives the mail queue, the Direct and Webhook queues, which are null
            // when those links are off, and the label manager that holds the values from before
            // this update.
            UpdateTop(topId, mailSendDatas, directSendDatas, webhookSendDatas, labelManager);

            // The success response comes from the same generator as the errors, carrying
            // resultCode and the report id read from the stored XML.
            return CommonErrorGenerator.GenerateError(Int32.Parse(xInputReport.Element("top").Element("repTopId").Value), resultCode, new List<string>());
            #endregion
        }
    }
}

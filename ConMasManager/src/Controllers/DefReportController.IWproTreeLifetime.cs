/*
 * Serves the AJAX folder tree on the IWpro edit page and validates a report's usage period.
 * EditIWproTree fetches the whole tree through ConMasIWproApiManager, loads the target node's
 * children on demand, marks that node open and stores the list in Session["IWproFolderList"].
 * SetStateIWproFolder later reads that same session list to record each open or close. Both
 * actions find nodes with the recursive GetIWproFileData, which descends office, then cabinet,
 * then item or sheet levels. LifetimeValidator parses the usage start and end dates and times,
 * needs TryParseFields called before its other checks, and records failures in ModelState.
 */
using Wellarix.Standard.Util;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Net;
using Ionic.Zip;
using Wellarix.BrilaTra.Properties.IRResources;
using System.Globalization;
using System.Reflection.Emit;
using static ConMasManager.Models.LabelValueModel;
using static Wellarix.BrilaTra.Common.AmiVoiceMoveData;
using Wellarix.BrilaTra.Util;
using Google.Apis.Auth;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        /// <summary>
        /// 図面オブジェクトかの判定
        /// </summary>
        /// <param name="officeId"></param>
        /// <param name="cabinetId"></param>
        /// <param name="targetId"></param>
        /// <param name="dataList"></param>
        /// <returns></returns>
        private bool? IsDrawer(int officeId, int cabinetId, string targetId, List<IWproOutputFileData> dataList)
        {
            // A search with type Item also matches nodes whose Type is Sheet, because
            // GetIWproFileData treats the two alike. So the result is null when nothing matches,
            // true for an Item node and false for a Sheet node with that id.
            var itemTypeData = GetIWproFileData(officeId, cabinetId, targetId, IWproItemType.Item, dataList);
            if (itemTypeData == null) return null;

            return itemTypeData.Type == IWproItemType.Item;
        }

        #region IWpro Treeページ処理
        /// <summary>
        /// EditIWproページのツリー更新処理
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditIWproTree(int officeId, int cabinetId, string targetId, IWproItemType type)
        {
            // Only AJAX calls are served. A plain browser request gets an empty response and
            // leaves the session tree unchanged.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            // The list is created before the try so the catch blocks can still render it. It stays
            // an empty list if the failure happens before or during retrieval.
            List<IWproOutputFileData> IWproDataList = new List<IWproOutputFileData>();
            try
            {
                // One API manager serves both the full fetch and the child lookup below. It is
                // built from the current user's id, the client host name and a value read from the
                // session.
                var iWproApiManager = new ConMasIWproApiManager(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName, Common.getLocal(Session), true);

                // １．全体取得
                IWproDataList = GetIWproDataList(iWproApiManager);

                // ２．ターゲットの図面オブジェクト位置を判定して追加処理
                var resultData = GetIWproFileData(officeId, cabinetId, targetId, type, IWproDataList);
                // A missing target is not an error: the fetched tree is still stored and rendered,
                // just with no node opened.
                if (resultData != null)
                {
                    // Children are fetched from the API only when the node has none yet. A node
                    // that already holds children keeps them, and no API call is made for it.
                    if (resultData.Children == null || resultData.Children.Count() == 0)
                    {
                        // 子フォルダを検索を追加
                        iWproApiManager.AddChildren(resultData);
                    }

                    // Openにする
                    resultData.Closed = false;
                }

                // session保存
                Session["IWproFolderList"] = IWproDataList;

                // The session write happens only on this success path. On any exception the
                // previously stored session list stays as it was.
                return PartialView("EditIWproOutput_TreeMain", IWproDataList);
            }
            catch (IWproApiFailureException ex)
            {
                // The API failure is logged with its endpoint, its numeric HTTP status and its
                // response body, and the user sees only the generic server error.
                string message = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}",
                    ex.EndPoint, (int)ex.StatusCode, ex.Content);
                MvcApplication.logger.Error(Request.UserHostName + message, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // Without a view name this renders the view resolved from the action name, whereas
                // the general catch below renders the tree partial.
                return PartialView(IWproDataList);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // 400だとフロント側で処理されてしまうため、200で返す
                return PartialView("EditIWproOutput_TreeMain", IWproDataList);
            }
        }

        /// <summary>
        /// EditIWproページのツリー開閉するごとにSessionに保持しているデータのOpen/Closeを切り替え
        /// </summary>
        /// <param name="officeId"></param>
        /// <param name="cabinetId"></param>
        /// <param name="targetId"></param>
        /// <param name="type"></param>
        /// <param name="isClosed"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SetStateIWproFolder(int officeId, int cabinetId, string targetId, IWproItemType type, bool isClosed)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            try
            {
                // If EditIWproTree has not stored a tree in the session yet, nothing is changed
                // and the call still returns an empty JSON result.
                if (Session["IWproFolderList"] != null)
                {
                    // The node's Closed flag is changed on the list taken from the session, and
                    // the list is written back under the same key afterwards.
                    var iWproDataList = (List<IWproOutputFileData>)Session["IWproFolderList"];

                    // ターゲットの図面オブジェクト位置を判定
                    var resultData = GetIWproFileData(officeId, cabinetId, targetId, type, iWproDataList);
                    // An id that matches no node is ignored, and the client is not told.
                    if (resultData != null)
                    {
                        // Open/Closeを設定
                        resultData.Closed = isClosed;
                    }

                    // session保存
                    Session["IWproFolderList"] = iWproDataList;
                }
            }
            catch (IWproApiFailureException ex)
            {
                string message = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}",
                    ex.EndPoint, (int)ex.StatusCode, ex.Content);
                MvcApplication.logger.Error(Request.UserHostName + message, ex);
                // Jsonを返すためにmodelStateは使わない
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // Jsonを返すためにmodelStateは使わない
            }

            // Errors are only logged, so the response is the same empty JSON whether the call
            // succeeded or failed.
            return new JsonResult();
        }
    
        /// <summary>
        /// 再起でのターゲットオブジェクト取得
        /// </summary>
        /// <param name="officeId"></param>
        /// <param name="cabinetId"></param>
        /// <param name="targetId"></param>
        /// <param name="type"></param>
        /// <param name="dataList"></param>
        /// <returns></returns>
        private IWproOutputFileData GetIWproFileData(int officeId, int cabinetId, string targetId, IWproItemType type, List<IWproOutputFileData> dataList)
        {
            // This is a depth-first search. Example: for type Sheet, officeId 1 and cabinetId 2,
            // an office node with Id "1" and children is entered first, then a cabinet with
            // OfficeId 1 and Id "2". Inside it, item and sheet nodes with OfficeId 1 and CabinetId
            // 2 are compared by Id, and the search descends into each node's children in order.
            foreach (var item in dataList)
            {
                if (item.Type == IWproItemType.Office)
                {
                    if (type == IWproItemType.Office)
                    {
                        if (item.Id == targetId) return item;
                    }
                    else
                    {
                        // Office and cabinet ids are read with int.Parse, so a non-numeric Id
                        // throws FormatException. The calling actions catch it and log it.
                        if (int.Parse(item.Id) == officeId
                            && item.Children != null
                            && item.Children.Count > 0)
                        {
                            // The result of the descent is returned as it is, even when it is
                            // null, so offices after the first matching one are never searched. An
                            // office with that id but no children is passed over, and the loop
                            // goes on.
                            return GetIWproFileData(officeId, cabinetId, targetId, type, item.Children);
                        }
                    }
                }
                else if (item.Type == IWproItemType.Cabinet)
                {
                    if (type == IWproItemType.Cabinet)
                    {
                        // Cabinets are matched by their Id string within the requested office.
                        // cabinetId is used only when the search goes deeper than cabinet level.
                        if (item.OfficeId == officeId
                            && item.Id == targetId) return item;
                    }
                    else
                    {
                        if (item.OfficeId == officeId
                            && int.Parse(item.Id) == cabinetId
                            && item.Children != null
                            && item.Children.Count > 0)
                        {
                            // As with offices, the first cabinet that matches and has children
                            // ends the loop with its own result.
                            return GetIWproFileData(officeId, cabinetId, targetId, type, item.Children);
                        }
                    }
                }
                else if (item.Type == IWproItemType.Item || item.Type == IWproItemType.Sheet)
                {
                    // Item and Sheet are interchangeable on both sides: a request for either type
                    // matches a node of either type.
                    if (type == IWproItemType.Item || type == IWproItemType.Sheet)
                    {
                        // A node outside the requested office and cabinet is skipped together with
                        // its whole subtree.
                        if (item.OfficeId == officeId
                            && item.CabinetId == cabinetId)
                        {
                            if (item.Id == targetId)
                            {
                                return item;
                            }
                            else if (item.Children != null && item.Children.Count > 0)
                            {
                                // When the target is not under this sibling, the later siblings
                                // are still searched.
                                var found = GetIWproFileData(officeId, cabinetId, targetId, type, item.Children);
                                if (found != null) return found;
                            }
                        }
                    }
                }
            }

            // Null means no match at this level. The actions treat it as nothing to open or close.
            return null;
        }
        #endregion
        #region クラス
        #region 図面の使用期間のバリデーション処理を提供するクラス
        /// <summary>
        /// 図面の使用期間のバリデーション処理を提供します。
        /// </summary>
        private class LifetimeValidator
        {
            /// <summary>
            /// Both formats are exact and use the invariant culture. The slash in the date pattern
            /// is the culture's date separator, which for the invariant culture is a slash, so
            /// parsing does not depend on the server's regional settings.
            /// </summary>
            private const string DATE_FORMAT = "yyyy/MM/dd";
            /// <summary>
            /// In TimeSpan formats the colon must be escaped to count as a literal. hh is the hours
            /// part, 0 to 23, so a value such as 24:00 does not parse.
            /// </summary>
            private const string TIME_FORMAT = @"hh\:mm";

            /// <summary>
            /// These messages are built once, when the class is first used, and are shared by every
            /// instance.
            /// </summary>
            private static readonly string dateFormatErrorMessage = IRResource.ErrorDate;
            private static readonly string timeFormatErrorMessage = IRResource.ErrorTime;
            private static readonly string solidarityErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.Date);
            private static readonly string comparisonErrorMessage = string.Format(IRResource.MSG_COMPARE, IRResource.use_start_time, IRResource.use_end_time);
            private static readonly string requiredEitherErrorMessage = 
                string.Format(IRResource.MSG_REQUIRED_EITHER, IRResource.UseStartDate, IRResource.UseEndDate);

            /// <summary>「使用開始日」の入力値が格納されているフィールドの名前を取得します。</summary>
            private readonly string useStartDateName;

            /// <summary>「使用終了日」の入力値が格納されているフィールドの名前を取得します。</summary>
            private readonly string useEndDateName;

            /// <summary>「使用開始時刻」の入力値が格納されているフィールドの名前を取得します。</summary>
            private readonly string useStartTimeName;
            
            /// <summary>「使用終了時刻」の入力値が格納されているフィールドの名前を取得します。</summary>
            private readonly string useEndTimeName;

            /// <summary>「使用開始日」と「使用開始時刻」が整合しているかを確かめるために用いるフィールドの名前を取得します。</summary>
            private readonly string useStartDateTimeName;

            /// <summary>「使用終了日」と「使用終了時刻」が整合しているかを確かめるために用いるフィールドの名前を取得します。</summary>
            private readonly string useEndDateTimeName;

            /// <summary>「使用開始日」の入力値を取得します。</summary>
            private readonly string useStartDateValue;

            /// <summary>「使用終了日」の入力値を取得します。</summary>
            private readonly string useEndDateValue;

            /// <summary>「使用開始時刻」の入力値を取得します。</summary>
            private readonly string useStartTimeValue;
            
            /// <summary>「使用終了時刻」の入力値を取得します。</summary>
            private readonly string useEndTimeValue;

            /// <summary>モデルの状態を取得します。</summary>
            private readonly ModelStateDictionary modelState;

            /// <summary>パースした「使用開始日」を取得します。</summary>
            private DateTime? useStartDate;

            /// <summary>パースした「使用終了日」を取得します。</summary>
            private DateTime? useEndDate;

            /// <summary>パースした「使用開始時刻」を取得します。</summary>
            private TimeSpan? useStartTime;

            /// <summary>パースした「使用終了時刻」を取得します。</summary>
            private TimeSpan? useEndTime;

            /// <summary>
            /// 指定された図面一覧入力値を持つ新しいインスタンスを作成します。
            /// </summary>
            public LifetimeValidator(DefReportEditTopModel model, ModelStateDictionary modelState)
            {
                // These names become the ModelState keys under which every error from this
                // validator is recorded.
                this.useStartDateName = "UseStartDate";
                this.useEndDateName = "UseEndDate";
                this.useStartTimeName = "UseStartTime";
                this.useEndTimeName = "UseEndTime";
                this.useStartDateTimeName = "UseStartDateTime";
                this.useEndDateTimeName = "UseEndDateTime";

                // Only the raw strings are kept here. Nothing is parsed until TryParseFields runs.
                this.useStartDateValue = model.UseStartDate;
                this.useEndDateValue = model.UseEndDate;
                this.useStartTimeValue = model.UseStartTime;
                this.useEndTimeValue = model.UseEndTime;

                this.modelState = modelState;
            }

            /// <summary>
            /// 指定された図面承認入力値を持つ新しいインスタンスを作成します。
            /// </summary>
            public LifetimeValidator(DefReportIndexModel model, ModelStateDictionary modelState)
            {
                // Act selects either the approve inputs or the multi-edit inputs, together with
                // their field names. Any other value, including null, throws ArgumentException.
                switch (model.Act)
                {
                    case "APPROVE":
                        this.useStartDateName = "UseStartDateApprove";
                        this.useEndDateName = "UseEndDateApprove";
                        this.useStartTimeName = "UseStartTimeApprove";
                        this.useEndTimeName = "UseEndTimeApprove";
                        this.useStartDateTimeName = "UseStartDateTimeApprove";
                        this.useEndDateTimeName = "UseEndDateTimeApprove";

                        this.useStartDateValue = model.UseStartDateApprove;
                        this.useEndDateValue = model.UseEndDateApprove;
                        this.useStartTimeValue = model.UseStartTimeApprove;
                        this.useEndTimeValue = model.UseEndTimeApprove;

                        break;

                    case "MULTI_EDIT":
                        this.useStartDateName = "UseStartDateMultiEdit";
                        this.useEndDateName = "UseEndDateMultiEdit";
                        this.useStartTimeName = "UseStartTimeMultiEdit";
                        this.useEndTimeName = "UseEndTimeMultiEdit";
                        this.useStartDateTimeName = "UseStartDateTimeMultiEdit";
                        this.useEndDateTimeName = "UseEndDateTimeMultiEdit";

                        this.useStartDateValue = model.UseStartDateMultiEdit;
                        this.useEndDateValue = model.UseEndDateMultiEdit;
                        this.useStartTimeValue = model.UseStartTimeMultiEdit;
                        this.useEndTimeValue = model.UseEndTimeMultiEdit;

                        break;

                    default:
                        throw new System.ArgumentException();
                }

                this.modelState = modelState;
            }

            /// <summary>
            /// 図面の使用期間の各入力値のパースを試みます。
            /// </summary>
            public bool TryParseFields()
            {
                // All four parses run, with no short-circuit, so every bad field gets its own
                // error in one pass. A field that fails is left null, and the later checks then
                // treat it as not entered.
                var useStartDateParsed = this.TryParseUseStartDate();
                var useEndDateParsed = this.TryParseUseEndDate();
                var useStartTimeParsed = this.TryParseUseStartTime();
                var useEndTimeParsed = this.TryParseUseEndTime();

                return (useStartDateParsed && useEndDateParsed && useStartTimeParsed && useEndTimeParsed);
            }

            /// <summary>
            /// 「使用開始日」と「使用終了日」のどちらかの入力を強制します。
            /// </summary>
            public bool IsFilledInEitherDates()
            {
                // Times do not count here. If both dates are empty the check fails even when a
                // time was entered, and the error is added to both date fields.
                if (this.useStartDate.HasValue || this.useEndDate.HasValue) return true;
                
                this.modelState.AddModelError(this.useStartDateName, requiredEitherErrorMessage);
                this.modelState.AddModelError(this.useEndDateName, requiredEitherErrorMessage);
                return false;
            }

            /// <summary>
            /// 「使用開始時刻」を指定する場合は「使用開始日」を指定するよう強制し、
            /// 「使用終了時刻」を指定する場合は「使用終了日」を指定するよう強制します。
            /// </summary>
            public bool TimesHaveDates()
            {
                // Example: a start time of 09:30 with no start date sets invalidRelation1 and
                // marks the start date field. An end date with no end time is allowed.
                var invalidRelation1 = (this.useStartTime.HasValue && !this.useStartDate.HasValue);
                var invalidRelation2 = (this.useEndTime.HasValue && !this.useEndDate.HasValue);
                if (!invalidRelation1 && !invalidRelation2) return true;

                if (invalidRelation1) modelState.AddModelError(this.useStartDateName, solidarityErrorMessage);
                if (invalidRelation2) modelState.AddModelError(this.useEndDateName, solidarityErrorMessage);
                return false;
            }

            /// <summary>
            /// 「使用終了日時」が「使用開始日時」より過去になることを禁止します。
            /// </summary>
            public bool IsCorrectDateTimesRelation()
            {
                // If either date is missing there is nothing to compare, so the check passes. A
                // time entered without its date is left to TimesHaveDates.
                if (!this.useStartDate.HasValue || !this.useEndDate.HasValue) return true;

                // A missing time counts as midnight. Example: with the same date on both sides, a
                // start of 10:00 and an end of 09:00 put the start after the end, so both DateTime
                // keys get the error; equal values pass.
                var useStartDateTime = AddTimeToDate(this.useStartDate.Value, this.useStartTime);
                var useEndDateTime = AddTimeToDate(this.useEndDate.Value, this.useEndTime);

                if (useStartDateTime <= useEndDateTime) return true;
                
                this.modelState.AddModelError(this.useStartDateTimeName, comparisonErrorMessage);
                this.modelState.AddModelError(this.useEndDateTimeName, comparisonErrorMessage);
                return false;
            }

            /// <summary>
            /// パースした図面の使用期間の値から図面データオブジェクトを作成します。
            /// </summary>
            public Models.def_top CreateLifetimeData()
            {
                // Only the four period values are set. They are whatever the last TryParseFields
                // produced, and null for fields that were empty or failed to parse.
                return new Models.def_top
                {
                    UseStartDate = this.useStartDate,
                    UseEndDate = this.useEndDate,
                    UseStartTime = this.useStartTime,
                    UseEndTime = this.useEndTime
                };
            }

            /// <summary>
            /// 「使用開始日」の入力値のパースを試みます。
            /// </summary>
            private bool TryParseUseStartDate()
            {
                // On failure the out argument has already set useStartDate to null.
                if (TryParseAsDate(this.useStartDateValue, out this.useStartDate)) return true;
                
                this.modelState.AddModelError(this.useStartDateName, dateFormatErrorMessage);
                return false;
            }

            /// <summary>
            /// 「使用終了日」の入力値のパースを試みます。
            /// </summary>
            private bool TryParseUseEndDate()
            {
                if (TryParseAsDate(this.useEndDateValue, out this.useEndDate)) return true;

                this.modelState.AddModelError(this.useEndDateName, dateFormatErrorMessage);
                return false;
            }

            /// <summary>
            /// 「使用開始時刻」の入力値のパースを試みます。
            /// </summary>
            private bool TryParseUseStartTime()
            {
                if (TryParseAsTime(this.useStartTimeValue, out this.useStartTime)) return true;

                this.modelState.AddModelError(this.useStartTimeName, timeFormatErrorMessage);
                return false;
            }
            
            /// <summary>
            /// 「使用終了時刻」の入力値のパースを試みます。
            /// </summary>
            private bool TryParseUseEndTime()
            {
                if (TryParseAsTime(this.useEndTimeValue, out this.useEndTime)) return true;

                this.modelState.AddModelError(this.useEndTimeName, timeFormatErrorMessage);
                return false;
            }

            /// <summary>
            /// 指定された文字列を日付の形式としてパースを試みます。
            /// 入力値が空の場合は null をセットして true を返します。
            /// </summary>
            private static bool TryParseAsDate(string value, out DateTime? date)
            {
                // Null or empty means not entered and counts as success. A string of spaces is not
                // empty, fails the exact parse and is reported as a format error.
                if (string.IsNullOrEmpty(value))
                {
                    date = null;
                    return true;
                }

                DateTime result;
                if (DateTime.TryParseExact(value, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    date = result;
                    return true;
                }

                date = null;
                return false;
            }

            /// <summary>
            /// 指定された文字列を時刻の形式としてパースを試みます。
            /// 入力値が空の場合は null をセットして true を返します。
            /// </summary>
            private static bool TryParseAsTime(string value, out TimeSpan? time)
            {
                if (string.IsNullOrEmpty(value))
                {
                    time = null;
                    return true;
                }

                TimeSpan result;
                if (TimeSpan.TryParseExact(value, TIME_FORMAT, CultureInfo.InvariantCulture, out result))
                {
                    time = result;
                    return true;
                }

                time = null;
                return false;
            }

            /// <summary>
            /// 日付に時刻をくっつけたインスタンスを返します。
            /// </summary>
            private static DateTime AddTimeToDate(DateTime date, TimeSpan? time)
            {
                // A parsed time is below 24 hours, so the result stays on the same calendar day. A
                // null time leaves the date at midnight.
                return (time.HasValue ? date.AddTicks(time.Value.Ticks) : date);
            }
        }
        #endregion
        #endregion


    }
}

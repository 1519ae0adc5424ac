/*
 * Handles the input report actions for copying one or several reports, deleting, unlocking,
 * copying a report top, showing details, and editing the reference library. Most actions first
 * check a GroupRoleManager flag and the per-report row from GetReportRole, where a column value of
 * "1" grants that right. They then call the irr repository or a ReportCopy object and redirect to
 * Details or Index. Most actions dispose the shared cm field in their finally block. The library
 * editor carries its model between requests in Session["SESSION_EditLibrary"], and its POST
 * handler passes the model to EditLibraryReferenceSubmit, which branches on model.Act.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.Web.Routing;
using System.Xml.Linq;
using static ConMasManager.Models.LabelList;
using System.Text;
using static ConMasManager.Models.Common;
using static Wellarix.BrilaTra.Common.Linkage.ExternalOutputConstants;

namespace ConMasManager.Controllers
{
    public partial class InputReportController : Controller
    {
        /// <summary>
        /// 入力帳票をコピーする。
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CopyInputReport()
        {
            // Holds the id of the last report copied successfully and stays -1 until one succeeds.
            // In single-id mode the loop has one item and every failure returns early, so at the
            // final Details redirect it holds the new copy's id.
            int newRepTopId = -1;
            try
            {
                // 帳票更新用のロールチェック
                GroupRoleManager roleManager = new GroupRoleManager();
                // The global update role is checked before anything else, so a user without it
                // gets the RoleError view and TempData is left untouched.
                if (!roleManager.role_rep_update_manager)
                {
                    return View("RoleError");
                }
                // TempData is replaced with a fresh dictionary, so the popup errors added below
                // hold only this request's messages.
                TempData = new TempDataDictionary();
                // The request needs a copy mode and either a single id or an id list. If any of
                // these is missing, the action logs the problem and shows the Error view without
                // copying anything.
                if (HttpContext.Request.Params["conmasCopyReportMode"] == null || (HttpContext.Request.Params["conmasCopyReportId"] == null && HttpContext.Request.Params["conmasCopyReportIdList"] == null))
                {
                    MvcApplication.logger.Error(Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                    ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                    return View("Error");
                }

                // コピーモードを取得する。
                Wellarix.BrilaTra.Common.ReportCopy.CopyMode copyMode = Wellarix.BrilaTra.Common.ReportCopy.ParseCopyModeString(HttpContext.Request.Params["conmasCopyReportMode"]);

                // コピータイプを取得する。
                bool CopyDefType = false;
                if (HttpContext.Request.Params["conmasCopyReportType"] != null)
                {
                    // bool.Parse accepts only "true" or "false", ignoring case and surrounding
                    // spaces. Any other value throws, and the catch block then redirects as if the
                    // copy had failed.
                    CopyDefType = bool.Parse(HttpContext.Request.Params["conmasCopyReportType"]);
                }

                // Only the presence of isReportDocumentCopy counts, not its value, so "false"
                // still gives 1. The flag is saved to a cookie and passed to each ReportCopy as
                // DocumentCopyType.
                int isReportDocumentCopySet = 0;
                if (HttpContext.Request.Params["isReportDocumentCopy"] != null)
                {
                    isReportDocumentCopySet = 1;
                }

                // Writes "0" or "1" under the cookie name "testCookies".
                Common.SaveCookieValue("testCookies", isReportDocumentCopySet.ToString());


                // コピーする帳票一覧を取得する。
                List<int> copyRepTopIdList = new List<int>();
                // A single id takes precedence over the list, and whether it is null selects the
                // mode for every later branch. For example, a list "12,15,20" gives [12, 15, 20].
                // A trailing comma such as "12," yields an empty item, and int.Parse throws on it
                // before any copy starts.
                if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                {
                    string[] list = HttpContext.Request.Params["conmasCopyReportIdList"].Split(',');
                    foreach (string repTopIdString in list)
                    {
                        copyRepTopIdList.Add(int.Parse(repTopIdString));
                    }
                }
                else
                {
                    copyRepTopIdList.Add(int.Parse(HttpContext.Request.Params["conmasCopyReportId"]));
                }
                ConMasUtility conmasUtility = new ConMasUtility(cm);
                // In list mode a report that fails a per-report check is skipped with continue. An
                // error returned by the copy itself ends the whole loop.
                foreach (int copyFromRepTopId in copyRepTopIdList)
                {
                    // このコピー画面を表示した時点から時間が経っているため、表示権限だけではなく更新権限のロールチェックも行う。
                    using (DataTable reportRoleDT = conmasUtility.GetReportRole(copyFromRepTopId, ConMasUtility.DefRepType.Input, Common.GetUserID(User.Identity.Name)))
                    {
                        // The row must exist and grant either read or update. The role is checked
                        // again here because it may have changed since the copy screen was shown.
                        if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || (reportRoleDT.Rows[0]["role_read"].ToString() != "1" && reportRoleDT.Rows[0]["role_update"].ToString() != "1"))
                        {
                            // In list mode an unauthorised report is skipped without a popup. In
                            // single mode the user goes back to that report's Details page.
                            if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                            {
                                continue;
                            }
                            return RedirectToAction("Details", new { repTopId = copyFromRepTopId });
                        }
                    }
                    // A new ReportCopy is built for each source report. A null DefXml means no
                    // definition was loaded, and that report gets the CopyReportErrorNoneDef
                    // popup.
                    Wellarix.BrilaTra.Common.ReportCopy reportCopy = new Wellarix.BrilaTra.Common.ReportCopy(cm, copyMode, copyFromRepTopId);
                    reportCopy.DocumentCopyType = isReportDocumentCopySet;
                    if (reportCopy.DefXml == null)
                    {
                        MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.CopyReportErrorNoneDef);
                        if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                        {
                            continue;
                        }
                        return RedirectToAction("Details", new { repTopId = copyFromRepTopId });
                    }
                    // Copying also needs role_rep_create on the report's definition, checked for
                    // the current user.
                    if (!reportCopy.IsDefRole(GetUserID(User.Identity.Name), "role_rep_create"))
                    {
                        MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.CopyReportErrorRole);
                        if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                        {
                            continue;
                        }
                        return RedirectToAction("Details", new { repTopId = copyFromRepTopId });
                    }
                    // The result is an XElement whose error/code element is "0" on success. If the
                    // error or code element is absent, the chained Element calls throw and the
                    // catch block handles it.
                    XElement result = reportCopy.CopyInputReport(copyFromRepTopId, CopyDefType, GetUserID(User.Identity.Name), DateTime.Now, GetLocale(), true);
                    if (result.Element("error").Element("code").Value != "0")
                    {
                        // Each listed code selects its own resource message, prefixed with "ID="
                        // and the source id. A nonzero code not in this chain sets no popup but
                        // still takes the redirect below.
                        if (result.Element("error").Element("code").Value == "11050")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseReportError);

                        else if (result.Element("error").Element("code").Value == "3")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.RoleError);

                        else if (result.Element("error").Element("code").Value == "8")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.CopyReportErrorNoneDef);

                        else if (result.Element("error").Element("code").Value == "18001")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.ReportCopyDisableError);

                        else if (result.Element("error").Element("code").Value == "11101")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11101);

                        else if (result.Element("error").Element("code").Value == "11102")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11102);

                        else if (result.Element("error").Element("code").Value == "11103")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11103);

                        else if (result.Element("error").Element("code").Value == "11104")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11104);

                        else if (result.Element("error").Element("code").Value == "11105")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11105);

                        else if (result.Element("error").Element("code").Value == "11106")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11106);

                        else if (result.Element("error").Element("code").Value == "11107")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11107);

                        else if (result.Element("error").Element("code").Value == "11108")
                            MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, "ID=" + copyFromRepTopId + " " + Wellarix.BrilaTra.Properties.IRResources.IRResource.Code11108);

                        // A copy error stops list mode at once. Reports copied earlier in the loop
                        // stay copied, and the remaining ids are not attempted.
                        if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                        {
                            return RedirectToAction("Index", new { conmasBackRequest = "BACK_INDEX" });
                        }
                        return RedirectToAction("Details", new { repTopId = copyFromRepTopId });

                    }
                    // Reached only when the code is "0". The new report's id is taken from the
                    // ReportCopy object, not from the XML result.
                    newRepTopId = (int)reportCopy.NewRepTopId;
                }
                // List mode always returns to Index with BACK_INDEX, even when every report was
                // skipped. Any skipped reports that set popups show their messages there.
                if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                {
                    return RedirectToAction("Index", new { conmasBackRequest = "BACK_INDEX" });
                }
                return RedirectToAction("Details", new { repTopId = newRepTopId });

            }
            catch (Exception ex)
            {
                // Any exception, including parse errors on the request values, is logged with the
                // client host name and shown as a serverError popup.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                MyHelper.SetPopUpError(TempData, MyHelper.PopupAlertType.ConMasReportCopy, Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                if (HttpContext.Request.Params["conmasCopyReportId"] == null)
                {
                    return RedirectToAction("Index", new { conmasBackRequest = "BACK_INDEX" });
                }
                // Passes the raw string id from the request, so in single mode the user returns to
                // the source report rather than a copy.
                return RedirectToAction("Details", new { repTopId = HttpContext.Request.Params["conmasCopyReportId"] });

            }
            finally
            {
                // Runs on every return path after the result object is built but before MVC
                // executes it, so no returned view can rely on cm afterwards.
                if (cm != null)
                    cm.Dispose();
            }
        }

        #region Delete
        /// <summary>
        /// 帳票削除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Delete(InputReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // ロック状態かどうかを判定する。
                if (model.actMode != "REVIVAL")
                {
                    // Except in REVIVAL mode, a true result from GetLock sends the user back to
                    // Details without deleting anything.
                    if (irr.GetLock(model.rep_top.rep_top_id, GetUserID(User.Identity.Name)))
                    {
                        return RedirectToAction("Details", new { repTopId = model.rep_top.rep_top_id.ToString() });
                    }
                }
                // 帳票削除
                GroupRoleManager roleManager = new GroupRoleManager();
                // Deletion needs both role_delete = "1" on this report and the global
                // role_rep_delete_manager flag. A missing row also leads to RoleError.
                using (DataTable reportRoleDT = new ConMasUtility(cm).GetReportRole(model.rep_top.rep_top_id, ConMasUtility.DefRepType.Input, GetUserID(User.Identity.Name)))
                {
                    if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || reportRoleDT.Rows[0]["role_delete"].ToString() != "1" || !roleManager.role_rep_delete_manager)
                    {
                        return View("RoleError");
                    }
                }
                // The session locale is passed to each repository delete call.
                string local = Common.getLocal(Session);
                // ALL deletes every revision, and REVIVAL calls Delete with its extra flag set to
                // true and returns to Details. Any other actMode performs a plain Delete and falls
                // through to the Index redirect.
                if (model.actMode == "ALL")
                {
                    irr.DeleteAllRevision(new List<string>() { model.rep_top.rep_top_id.ToString() }, GetUserID(User.Identity.Name), local);
                }
                else if (model.actMode == "REVIVAL")
                {
                    irr.Delete(new List<string>() { model.rep_top.rep_top_id.ToString() }, GetUserID(User.Identity.Name), local, true);
                    return RedirectToAction("Details", new { repTopId = model.rep_top.rep_top_id.ToString() });
                }
                else
                {
                    irr.Delete(new List<string>() { model.rep_top.rep_top_id.ToString() }, GetUserID(User.Identity.Name), local);
                }
            }
            catch (Exception ex)
            {
                // A failed delete is logged and control still reaches the Index redirect below, so
                // the user sees the list rather than an error view.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.notDeleteReport);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
            // Reached after an ALL delete, a plain delete or any exception. The REVIVAL branch has
            // already returned.
            return RedirectToAction("Index");
        }

        #endregion

        #region UnLock
        /// <summary>
        /// 帳票ロックを解除する。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult UnLock(InputReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // 帳票ロック解除
                irr.UnLock(new List<string>() { model.rep_top.rep_top_id.ToString() }, GetUserID(User.Identity.Name));
            }
            catch (Exception ex)
            {
                // The exception is logged, and the redirect below still runs, so a failed unlock
                // returns the user to Details as a successful one does.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.notLockedReport);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }

            // Always returns to the same report's Details page, whether the unlock succeeded or
            // threw.
            return RedirectToAction("Details", new { repTopId = model.rep_top.rep_top_id });
        }
        #endregion

        /// <summary>
        /// 帳票コピー
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CopyTop(int repTopId)
        {
            // Starts as the source id, so if the copy throws, the final redirect returns to the
            // source report's Details page.
            int newTopId = repTopId;
            try
            {
                // 帳票更新用のロールチェック
                GroupRoleManager roleManager = new GroupRoleManager();
                // Needs the global update role, then read or update on this report.
                if (!roleManager.role_rep_update_manager)
                {
                    return View("RoleError");
                }
                using (DataTable reportRoleDT = new ConMasUtility(cm).GetReportRole(repTopId, ConMasUtility.DefRepType.Input, GetUserID(User.Identity.Name)))
                {
                    if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || (reportRoleDT.Rows[0]["role_read"].ToString() != "1" && reportRoleDT.Rows[0]["role_update"].ToString() != "1"))
                    {
                        return View("RoleError");
                    }
                }
                // A report without a definition top is not copied. The redirect passes
                // copyError=true, which Details stores in model.CopyError.
                if (!irr.ExsistDefTop(repTopId))
                {
                    return RedirectToAction("Details", new { repTopId = repTopId, copyError = true });
                }
                MvcApplication.logger.Debug("Start");
                // 帳票コピー
                newTopId = irr.CopyTop(new List<string>() { repTopId.ToString() }, GetUserID(User.Identity.Name));

            }
            catch (Exception ex)
            {
                // On failure the action logs and still redirects, so newTopId keeps the source id.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.notCopyReport);
                ViewBag.ErrorMessage = Wellarix.BrilaTra.Properties.IRResources.IRResource.notCopyReport;
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
            return RedirectToAction("Details", new { repTopId = newTopId });
        }

        #region Details
        /// <summary>
        /// 入力帳票情報詳細
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        public ActionResult Details(int repTopId, int? pageIndex = null, string errorViewName = null, bool copyError = false, string initDetailsFunction = "", string backController = null, string backAction = null, string backRequestParam = null, string errorCode = "")
        {
            // The model is created before the try block, so the catch block can render it even
            // when only partly filled.
            InputReportEditModel model = new InputReportEditModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                ConMasUtility conmasUtility = new ConMasUtility(cm);
                using (DataTable reportRoleDT = conmasUtility.GetReportRole(repTopId, ConMasUtility.DefRepType.Input, GetUserID(User.Identity.Name)))
                {
                    // Besides read or update on this report, the user needs the IsReferRep flag
                    // from the model's RoleManager.
                    if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || (reportRoleDT.Rows[0]["role_read"].ToString() != "1" && reportRoleDT.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                    {
                        return View("RoleError");
                    }
                }
                // Loads the report top using the user id and session locale. The locale is used
                // for localised fields such as names.
                model.rep_top = irr.FindTop(repTopId, GetUserID(User.Identity.Name), getLocal(Session));
                model.rep_sheets = irr.FindSheet(repTopId);
                // The sheet list from FindSheet is replaced by the merged list that MargeFdSheet
                // returns for the same report.
                model.rep_sheets = irr.MargeFdSheet(repTopId, model.rep_sheets);
                model.initPageIndex = pageIndex;
                model.initDetailsFunction = initDetailsFunction;

                model.BackController = backController;
                model.BackAction = backAction;
                // Rebuilds the back-navigation route values from a query-style string. For
                // example, "page=2&sort=name" gives {page: "2", sort: "name"}. A pair without
                // exactly one '=', such as "x" or "a=1=2", is dropped. A repeated key such as
                // "a=1&a=2" makes Add throw, and the view is then shown with serverError.
                if (!String.IsNullOrEmpty(backRequestParam))
                {
                    model.BackRequestParam = new RouteValueDictionary();
                    foreach (string backRequestParamSplit in backRequestParam.Split('&'))
                    {
                        string[] backRequestParamSplit2 = backRequestParamSplit.Split('=');
                        if (backRequestParamSplit2 != null && backRequestParamSplit2.Length == 2)
                            model.BackRequestParam.Add(backRequestParamSplit2[0], backRequestParamSplit2[1]);
                    }


                }
                // A null or empty errorViewName is stored as an empty string, so the view never
                // sees null here.
                if (!String.IsNullOrEmpty(errorViewName))
                {
                    model.errorViewName = errorViewName;
                }
                else
                {
                    model.errorViewName = string.Empty;
                }
                model.CopyError = copyError;

                model.ErrorCode = errorCode;

                // The flag is only ever set to true here and otherwise keeps the model's default.
                if (ConMasUtility.IsInitInputJudge(cm, repTopId))
                    model.IsInitInputJudge = true;

                // The external output settings are looked up by the report's definition id. When
                // no row exists, EnabledExternalOutputSystemTypes keeps its default.
                DefExternalOutput defExternalOutput = DefExternalOutputManager.SelectByDefTopId(cm, model.rep_top.def_top_id);
                if (defExternalOutput != null)
                {
                    ExternalSystemType ext;
                    // The value is converted by its string form. Enum.TryParse also accepts a
                    // numeric string that matches no named member, and on failure the model value
                    // is left unchanged.
                    if (Enum.TryParse(defExternalOutput.EnabledSystemTypes.ToString(), out ext))
                    {
                        model.EnabledExternalOutputSystemTypes = ext;
                    }
                }

                return View(model);
            }
            catch (Exception ex)
            {
                // Errors are logged and the same view is returned with whatever the model already
                // holds, plus a serverError message.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        #endregion
        /// <summary>
        /// Returns only the report top's name as plain text content. It makes no role check and
        /// does not dispose cm.
        /// </summary>
        public ActionResult GetRepTopName(int repTopId)
        {
            return Content(irr.FindTop(repTopId, GetUserID(User.Identity.Name), getLocal(Session)).rep_top_name);
        }

        #region EditLibrary
        /// <summary>
        /// 入力帳票情報詳細 ライブラリ画面
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="pageIndex"></param>
        /// <param name="stEdit"></param>
        /// <returns></returns>
        public ActionResult EditLibrary(int topId, int pageIndex, string stEdit = "")
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // 画面項目の値を取得する
                DefReportEditReferenceModel model = new DefReportEditReferenceModel();
                // This model exists only to reach RoleManager for the update-role check. The
                // repository's result replaces it below.
                if (!model.RoleManager.role_rep_update_manager)
                    return PartialView("RoleError");
                // This local irr is a DefReportRepository and hides the controller's irr field
                // within this method.
                DefReportRepository irr = new DefReportRepository(cm);
                // The session is passed in, so the repository call may use the model that
                // EditLibraryReferenceSubmit stored there.
                model = irr.EditLibraryReferenceControl(topId, pageIndex, ReportMode.Rep, Session, GetUserID(User.Identity.Name), stEdit);


                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);

                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                // On error the view is rendered without a model.
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }

        }
        #endregion

        #region EditLibrary
        /// <summary>
        /// 入力帳票情報詳細 ライブラリ画面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditLibrary(DefReportEditReferenceModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Checks read or update, plus IsReferRep, for the report named in the posted model
                // before any Act is processed.
                using (DataTable reportRoleDT = new ConMasUtility(cm).GetReportRole(model.repTop.rep_top_id, ConMasUtility.DefRepType.Input, GetUserID(User.Identity.Name)))
                {
                    if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || (reportRoleDT.Rows[0]["role_read"].ToString() != "1" && reportRoleDT.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                    {
                        return View("RoleError");
                    }
                }
                // EditLibraryReferenceSubmit runs inside this try block, so its exceptions give an
                // EmptyResult. The finally block disposes cm only after the submit returns.
                return EditLibraryReferenceSubmit(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);

                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return (new EmptyResult());
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }

        }

        /// <summary>
        /// Marked NonAction so it cannot be called by URL. It makes no role check, so it relies on
        /// its caller having done one.
        /// </summary>
        [NonAction]
        public ActionResult EditLibraryReferenceSubmit(DefReportEditReferenceModel model)
        {
            if (model.Act == "SELECT")
            {

                // The model is kept in the session while the user picks a file in the Library
                // screen. That screen receives InputReport/EditLibrary as its way back and a
                // filePath of "repTopId,rownum" from the first sheet, for example "42,3".
                // rep_sheets needs at least one item.
                Session["SESSION_EditLibrary"] = model;
               string filePath = model.rep_sheets[0].rep_top_id.ToString() + "," + model.rep_sheets[0].rownum.ToString();

                return RedirectToAction("Index", "Library", new { mode = ReportMode.RepLIb, backController = "InputReport", backAction = "EditLibrary", filePath = filePath });
            }

            if (model.Act == "CLEAR")
            {
                // When ConMasObjectType is "1", updateReferenceIndex is matched against cluster_id
                // rather than used as a list position.
                if (model.ConMasObjectType == "1")
                {


                    // If no cluster matches, this branch returns nothing. The method then falls
                    // through to the final Details redirect without saving or clearing the
                    // session.
                    if (model.DefClusters != null && model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).Count() > 0)
                    {
                        def_cluster def_repCluster = model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).First();

                        // Only the document fields of the matched cluster are blanked. The change
                        // is kept only in the session model until a COMMIT saves it.
                        def_repCluster.DocumentId = string.Empty;
                        def_repCluster.DocumentName = string.Empty;
                        def_repCluster.DocumentFileName = string.Empty;
                        Session["SESSION_EditLibrary"] = model;
                        return RedirectToAction("EditLibrary", new { topId = model.repTop.rep_top_id, pageIndex = model.sheet_rownum });
                    }
                }
                else
                {
                    // Otherwise updateReferenceIndex is a position in rep_references, and that
                    // slot becomes a blank URL entry. For example, index 2 gets display number 3
                    // and the text "3".
                    model.rep_references[model.updateReferenceIndex].diplay_number = model.updateReferenceIndex + 1;
                    model.rep_references[model.updateReferenceIndex].diplay_number_text = model.rep_references[model.updateReferenceIndex].diplay_number.ToString();
                    model.rep_references[model.updateReferenceIndex].reference_name = "";
                    model.rep_references[model.updateReferenceIndex].reference_type = "URL";
                    model.rep_references[model.updateReferenceIndex].reference_value = "";
                    model.rep_references[model.updateReferenceIndex].document_id = null;
                    model.rep_references[model.updateReferenceIndex].rep_sheet_id = model.sheet_id;
                    model.rep_references[model.updateReferenceIndex].rep_sheet_no = model.rep_sheets[0].rep_sheet_no;

                    // The reference type list is rebuilt before the model is stored, so the
                    // redisplayed editor has its choices.
                    SelectListData SlistData = new SelectListData(cm);
                    model.ReferenceTypeList = SlistData.GetList(typeof(ReferenceTypeOptions));

                    Session["SESSION_EditLibrary"] = model;
                    return RedirectToAction("EditLibrary", new { topId = model.repTop.rep_top_id, pageIndex = model.sheet_rownum });
                }
            }

            if (model.Act == "ALL_CLEAR")
            {
                // Resets the first ten slots whatever their current content. rep_references must
                // hold at least ten items, or the loop throws an index out of range exception.
                for (int i = 0; i < 10; i++)
                {
                    model.rep_references[i].diplay_number = i + 1;
                    model.rep_references[i].diplay_number_text = model.rep_references[i].diplay_number.ToString();
                    model.rep_references[i].reference_name = "";
                    model.rep_references[i].reference_type = "URL";
                    model.rep_references[i].reference_value = "";
                    model.rep_references[i].document_id = null;
                    model.rep_references[i].rep_sheet_id = model.sheet_id;
                    // Every slot takes the sheet number from the first sheet, so rep_sheets must
                    // not be empty.
                    model.rep_references[i].rep_sheet_no = model.rep_sheets[0].rep_sheet_no;
                }
                SelectListData SlistData = new SelectListData(cm);
                model.ReferenceTypeList = SlistData.GetList(typeof(ReferenceTypeOptions));

                Session["SESSION_EditLibrary"] = model;
                return RedirectToAction("EditLibrary", new { topId = model.repTop.rep_top_id, pageIndex = model.sheet_rownum });

            }

            // Only COMMIT writes to the database. Both COMMIT and CANCEL clear the session copy,
            // so the next EditLibrary request starts from stored data.
            if (model.Act == "COMMIT")
            {
                DefReportRepository irr = new DefReportRepository(cm);
                irr.SaveReferenceController(model, GetUserID(User.Identity.Name));
                Session["SESSION_EditLibrary"] = null;
            }
            else if (model.Act == "CANCEL")
            {
                Session["SESSION_EditLibrary"] = null;
            }
            // COMMIT, CANCEL, an unmatched Act and an unmatched cluster all end on the report's
            // Details page at the sheet's row number.
            return RedirectToAction("Details", new { repTopId = model.repTop.rep_top_id, pageIndex = model.sheet_rownum });
        }

        #endregion

        #region DetailsTop
        /// <summary>
        /// 入力帳票情報詳細
        /// </summary>
        /// <param name="repTopId"></param>
        /// <returns></returns>
        [UnLockFilter]
        public ActionResult DetailsTop(int repTopId, int pageIndex = 0, bool isLayer = false, bool isInitJudgeDisplay = false, bool isForciblyFontSize = false, string errorCode = "")
        {
            // Only AJAX requests get content. Any other request gets an EmptyResult without
            // touching cm, so this path does not dispose it.
            if (Request.IsAjaxRequest())
            {
                InputReportEditTopModel model = new InputReportEditTopModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility conmasUtility = new ConMasUtility(cm);
                    using (DataTable reportRoleDT = conmasUtility.GetReportRole(repTopId, ConMasUtility.DefRepType.Input, GetUserID(User.Identity.Name)))
                    {
                        if (reportRoleDT == null || reportRoleDT.Rows.Count == 0 || (reportRoleDT.Rows[0]["role_read"].ToString() != "1" && reportRoleDT.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferRep)
                        {
                            return PartialView("RoleError");
                        }
                    }
                    // Fills the model in place, including ErrorCode, from the report id and the
                    // display options.
                    MakeInputReportEditTopModel(model, repTopId, pageIndex, isLayer, isInitJudgeDisplay, isForciblyFontSize, errorCode);

                    // The error code string is used directly as a resource key, and
                    // ResourceManager.GetString returns null for a key it does not have. A code
                    // equal to the name of ErrorCode.Success adds no error.
                    if (!string.IsNullOrEmpty(model.ErrorCode) && model.ErrorCode != ErrorCode.Success.ToString())
                    {
                        ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString(model.ErrorCode));
                    }
                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    // Errors are logged and the partial view is returned with the model as far as
                    // it was filled.
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            return new EmptyResult();
        }
        #endregion
    }
}

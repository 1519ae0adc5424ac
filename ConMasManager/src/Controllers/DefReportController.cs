/*
 * Serves the definition report screens: a paged list of definitions with label management, bulk
 * actions on selected definitions (logical, all-revision and physical delete, label linking,
 * approval, lifetime editing), a details page with its Ajax top panel, single delete and unlock,
 * and editing of a sheet's reference library. The field cm is created in the constructor and
 * shared by drr, the label and select-list helpers; most actions dispose it in a finally block.
 * GET Index renders the page shell, and IndexList, called by Ajax, runs the chosen action, loads
 * the list and saves the model under "DefReportModel". Redirects with act "BACK_INDEX" read that
 * saved model back, and the reference editor carries its unsaved model between redirects under
 * "SESSION_EditLibrary".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Newtonsoft.Json;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Controllers
{
    [SessionExpireFilter]
    [UnavailableFreeDrawOnlyFilter]
    public partial class DefReportController : Controller
    {
        private const string LABEL_MANTENANCE_SESSION = "LABEL_MANTENANCE_SESSION";
        //
        // GET: /DefReport/

        protected Wellarix.Standard.Db.ConnectionManager cm;
        /// <summary>
        /// Repository for definition data; the constructor either takes the caller's instance or
        /// builds one on cm.
        /// </summary>
        DefReportRepository drr;

        /// <summary>
        /// Only the request of sessions is cleared, and the session bean keep information on the other request
        /// </summary>
        private const string SESSION_GROUP_ROLE_SETTING_INFO_KEY = "SESSION_GROUP_ROLE_SETTING_INFO_KEY";

        /// <summary>
        /// DefReportControllerフォルトコンストラクタ
        /// </summary>
        public DefReportController()
            :this(null)
        {
        }

        /// <summary>
        /// DefReportControllerコンストラクタ
        /// </summary>
        /// <param name="drr"></param>
        public DefReportController(DefReportRepository drr)
        {
            // A new instance has no manager yet, so this builds one from the connection string
            // configured under Common.DB_CONNECTION_NAME and calls GetConnection before any
            // repository receives it.
            if (cm == null)
            {
                cm = new Wellarix.Standard.Db.ConnectionManager(System.Configuration.ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }

            // The parameterless constructor passes null, which falls back to a repository built on
            // cm; a non-null argument is used as given.
            this.drr = drr ?? new DefReportRepository(cm);
        }

        /// <summary>
        /// Index
        /// </summary>
        /// <param name="act">アクション値</param>
        /// <param name="model">indexModel</param>
        /// <param name="publicStatus">公開状態</param>
        /// <param name="labelId">ラベルID</param>
        /// <returns></returns>
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(string act, DefReportIndexModel model, string publicStatus = "", string labelId = "")
        {
            // The finally block disposes cm on every exit, including the early RoleError return
            // and the exception path.
            try
            {
                MvcApplication.logger.Debug("Start");
                // Runs before the role check, so the locale is set in session even when the
                // RoleError view is shown.
                Common.setLocaleSession(Session, cm);
                // if there is no role of viewing report management, display RoleError screen
                if (!model.RoleManager.IsReferDef)
                    return View("RoleError");

                // When binding fails, the model last saved by IndexList is shown instead of the
                // bound one.
                if (ModelState.IsValid)
                {
                    // When you run the pager, Act has an empty character.
                    if (!string.IsNullOrEmpty(act))
                    {
                        // Otherwise model.Act keeps whatever value was bound from the request.
                        model.Act = act;
                    }

                    // Both always overwrite the bound values, so an absent parameter resets them
                    // to empty; MakeIndexData then replaces an empty status with the
                    // DEFAULT_PUBLIC_STATUS setting.
                    model.PublicStatus = publicStatus;
                    model.LabelID = labelId;

                    switch (model.Act)
                    {
                        // BACK_INDEX is what the POST Index and Delete redirects send; it swaps in
                        // the model IndexList saved, so the publicStatus and labelId just assigned
                        // are discarded. Label and select-list data are rebuilt because
                        // MakeIndexData overwrites them.
                        case "BACK_INDEX":
                            if (Session["DefReportModel"] != null)
                            {
                                model = (DefReportIndexModel)Session["DefReportModel"];
                                MakeIndexData(ref model);
                                return View(model);
                            }
                            // With nothing saved in session, execution falls through and builds
                            // the page from the bound model.
                            break;
                    }

                    // During the first request
                    MakeIndexData(ref model);
                }
                else
                {
                    model = (DefReportIndexModel)Session["DefReportModel"];
                }

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                // The view gets the bound model together with the server error message.
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Post of Index
        /// *Since no action exists in url, it can not be called by Get method
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(DefReportIndexModel model)
        {
            try
            {
                // Model validation is enforced only for label creation; delete and mode switches
                // run even with invalid model state.
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    if (!ModelState.IsValid)
                    {
                        // Keeps the selected label current and sets IsLabelError to "1" so the
                        // page is rendered again with the validation errors instead of
                        // redirecting.
                        model.LabelID = model.LabelSelectID;
                        MakeIndexData(ref model);
                        model.IsLabelError = "1";
                        return View(model);
                    }
                }

                // Built on the same cm as drr, so it is disposed by the same finally block.
                LabelRepository labelRepository = new LabelRepository(cm);
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // An empty or non-numeric LabelSelectID becomes -1 before being passed as
                    // CreateLabel's last argument; for example "" gives -1 and "12" gives 12.
                    int intLabelID = -1;
                    if (!int.TryParse(model.LabelSelectID, out intLabelID))
                    {
                        intLabelID = -1;
                    }
                    labelRepository.CreateLabel(model.mst_label, LabelList.ReportMode.Def, model.LabelCreateMode, Common.GetUserID(User.Identity.Name), intLabelID);
                    // Creating a label also sets the session label mode to "0", the same value
                    // LABEL_MODE_CHANGE_NORMAL sets.
                    SetSessionReportLabelMode("0");
                }
                else if (model.LabelAct == "LABEL_MANAGEMENT_DELETE")
                {
                    int intLabelID = -1;
                    // Delete runs only when the id parses; an unparsable id is ignored and the
                    // redirect below still happens.
                    if (int.TryParse(model.LabelSelectID, out intLabelID))
                    {
                        labelRepository.Delete(LabelList.ReportMode.Def, intLabelID);
                    }
                }else if(model.LabelAct== "LABEL_MODE_CHANGE_NORMAL")
                {
                    SetSessionReportLabelMode("0");
                }
                else if(model.LabelAct == "LABEL_MODE_CHANGE_HIDDEN")
                {
                    SetSessionReportLabelMode("1");
                }
                // Every branch, including an unrecognised LabelAct, ends in this redirect, so GET
                // Index rebuilds the page from the session model rather than the posted one.
                return RedirectToAction("Index", new { act = "BACK_INDEX" });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", string.Format(IRResource.serverError));
                // Fills the label and select lists on the posted model so the view can render with
                // the error.
                MakeIndexData(ref model);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Stores "0" (normal) or "1" (hidden), as passed by the callers, under
        /// SESSION_DEF_LABEL_MODE, adding the entry first when it is absent.
        /// </summary>
        private void SetSessionReportLabelMode(string value)
        {
            if (Session["SESSION_DEF_LABEL_MODE"] == null) Session.Add("SESSION_DEF_LABEL_MODE","");
            Session["SESSION_DEF_LABEL_MODE"] = value;
        }
        /// <summary>
        /// Build data *This is a series of processing that was in the console application, to reduce screen transition, It has been incorporated here.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public void MakeIndexData(ref DefReportIndexModel model)
        {
            try
            {
                // Runs before the default status is applied below, so an empty PublicStatus
                // reaches GetLabelDefLevel as empty.
                model.Labels = drr.GetLabelDefLevel(model.SearchLabelName, model.PublicStatus);
                SelectListData dataList = new SelectListData(cm);
                List<SelectListExItem> lsPublicStatus = dataList.GetList(typeof(PublicStatusOptions), true);
                if (string.IsNullOrEmpty(model.PublicStatus))
                {
                    // Takes the first DEFAULT_PUBLIC_STATUS row; First throws when the setting has
                    // no rows, and that exception reaches the calling action's catch.
                    model.PublicStatus = Common.GetMstCommon("DEFAULT_PUBLIC_STATUS").First().com_value;
                }
                model.PublicStatusList = new SelectListEx(lsPublicStatus, "Value", "Text", model.PublicStatus);

                // The CSV search block is recreated each time, with its edit/refer status list
                // preselected on "-1".
                model.CsvSearch = new searchData();
                List<SelectListExItem> selectListExItem = dataList.GetList(typeof(EditReferStatusOptions), true);
                model.CsvSearch.EditReferStatusList = new SelectListEx(selectListExItem, "Value", "Text", "-1");
                model.LinkLabels = drr.GetLabelNavi(model.SearchLabelName);
                // Blank label for the add-label form: display number DEFAULT_DISPLAY_NUMBER, icon
                // id 1 because the later assignment replaces LABEL_NOT_ICON, and IsRepCopy true.
                model.mst_label = new mst_label_def();
                model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;
                model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;
                model.mst_label.label_icon_id = 1;
                model.mst_label.IsRepCopy = true;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Indexの部分ListView
        /// </summary>
        /// <param name="model">DefReportIndexModel</param>
        /// <returns></returns>
        [ValidateAntiForgeryToken]
        public ActionResult IndexList(DefReportIndexModel model)
        {
            // Only Ajax calls get the list; a direct request receives an empty response.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            try
            {
                MvcApplication.logger.Debug("Start");
                ConMasUtility conMasUtil = new ConMasUtility(cm);
                var userId = Common.GetUserID(User.Identity.Name); //get user ID
                                                                   //gets a list of target document_IDs, including multiple II
                var topIdList = new List<string>();

                // Each bulk action selects the role column every chosen definition must have:
                // deletes need role_delete, label linking and approval role_read, multi-edit
                // role_update. Other Acts such as PAGE or BACK_INDEX leave topIdList empty, so the
                // check below passes.
                string defRoleColumn = string.Empty;
                switch (model.Act)
                {
                    case "DELETE_REPORT":
                    case "DELETE_RETURN_REPORT":
                    case "DELETE_PHYSICAL":
                        topIdList = model.ChkDefTopID.Split(',').ToList();
                        defRoleColumn = "role_delete";
                        break;
                    case "LINK_LABEL":
                    case "APPROVE":
                        topIdList = model.ChkDefTopID.Split(',').ToList();
                        defRoleColumn = "role_read";
                        break;
                    case "MULTI_EDIT":
                        topIdList = model.MultiDefTopIds.Split(',').ToList();
                        defRoleColumn = "role_update";
                        break;
                }

                // Power check
                if (!topIdList.All(topId =>
                    {
                        // int.Parse throws on an empty or non-numeric id, sending the request to
                        // the catch below. All stops at the first id that fails, so one definition
                        // without the role blocks the whole batch.
                        using (var dt = conMasUtil.GetReportRole(int.Parse(topId), ConMasUtility.DefRepType.DEFINITION, userId))
                        {
                            // A null table, no row, or any column value other than "1" counts as
                            // no permission.
                            if (dt == null || dt.Rows.Count == 0 || dt.Rows[0][defRoleColumn].ToString() != "1")
                            {
                                return false;
                            }
                        }
                        return true;
                    }))
                {
                    return PartialView("RoleError");
                }

                //used to delete multiple II as well
                ClearSessionDetailsTopList();

                // Removes the report-side detail list as well as the definition-side one cleared
                // above.
                if (Session["DETAILES_REPORT_TOP_LIST"] != null)
                    Session.Remove("DETAILES_REPORT_TOP_LIST");
                string locale = Common.getLocal(Session);
                switch (model.Act)
                {
                    case "DELETE_REPORT":
                        List<string> ids = model.ChkDefTopID.Split(',').ToList();
                        bool isDeleteOnly = true;
                        // ActMode empty or "REV" deletes only; "ALL" deletes every revision; any
                        // other value deletes nothing. For example "ALL" sets isDeleteOnly false
                        // and takes the DeleteAllRevision branch.
                        if (!string.IsNullOrEmpty(model.ActMode))
                        {
                            isDeleteOnly = (model.ActMode == "REV");
                        }
                        if (isDeleteOnly)
                        {
                            // Same call as DELETE_RETURN_REPORT except the final flag is false
                            // here.
                            drr.Delete(ids, Common.GetUserID(User.Identity.Name), locale, false);
                        }
                        else if (model.ActMode == "ALL")
                        {
                            drr.DeleteAllRevision(ids, Common.GetUserID(User.Identity.Name), locale);
                        }
                        break;

                    case "DELETE_RETURN_REPORT":
                        List<string> returnReportIds = model.ChkDefTopID.Split(',').ToList();
                        drr.Delete(returnReportIds, Common.GetUserID(User.Identity.Name), locale, true);
                        break;

                    case "DELETE_PHYSICAL":
                        List<string> truncateIds = model.ChkDefTopID.Split(',').ToList();
                        // The ids Truncate returns are turned into id/name pairs and stored as
                        // WrongIdList for the view.
                        List<string> deletedIdList = drr.Truncate(truncateIds, Common.GetUserID(User.Identity.Name), locale);
                        model.WrongIdList = drr.GetDefReportIdNames(deletedIdList);
                        break;

                    case "LINK_LABEL":
                        // def_topid coming from config object
                        List<string> defTopids = model.ChkDefTopID.Split(',').ToList();
                        // labelid coming from screen selection
                        List<string> labelIds = model.ChkLinkLabelID.Split(',').ToList();
                        // All selected definitions and all selected labels go to LinkLabel
                        // together with LinkLabelStatus unchanged.
                        drr.LinkLabel(defTopids,labelIds,model.LinkLabelStatus, Common.GetUserID(User.Identity.Name));
                        break;

                    case "APPROVE":
                        // With a term in use, an invalid lifetime stops the whole batch before any
                        // definition is touched.
                        if (model.UseDefTerm && !ValidateLifetime(model))
                        {
                            model.IsInValidDefTerm = "1";
                            break;
                        }

                        UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(User.Identity.Name), locale);
                        var errList = new List<string>(); 
                        // Each id is handled on its own: lifetime update first when UseDefTerm is
                        // set, then approval timed with DateTime.Now at that iteration. Failures
                        // are collected and the loop continues.
                        foreach (string defTopId in model.ChkDefTopID.Split(','))
                        {
                            if (model.UseDefTerm)
                            {
                                model.LifeTime.def_top_id = Int32.Parse(defTopId);
                                // The result of UpdateLifetime is not checked here; only
                                // ApproveDefinition's result puts an id into errList.
                                drr.UpdateLifetime(model.LifeTime);
                            }
                            var isValid = ApproveDefinition(Int32.Parse(defTopId), model.approveEditStatus, model.approveComment, System.DateTime.Now, userInfo);
                            if (!isValid) { errList.Add(defTopId); }
                        }

                        if (errList.Any())
                        {
                            // For example ids "3,5,8" where 5 and 8 fail give "Error ID.5,8".
                            var message = "Error ID." + string.Join(",", errList);
                            ModelState.AddModelError("", message);
                            model.IsInValidDefTerm = "1";
                        }

                        break;
                    case "MULTI_EDIT":
                        // Unlike APPROVE, the lifetime is validated here regardless of any term
                        // switch.
                        if (!ValidateLifetime(model))
                        {
                            model.IsInValidMultiDefTop = "1";
                            break;
                        }

                        var editErrList = new List<string>();
                        foreach (string topId in model.MultiDefTopIds.Split(','))
                        {
                            // The same LifeTime object is reused with only def_top_id changed, so
                            // every selected definition receives identical term values.
                            model.LifeTime.def_top_id = Int32.Parse(topId);
                            if (!drr.UpdateLifetime(model.LifeTime))
                                editErrList.Add(topId);
                        }

                        if (editErrList.Any())
                        {
                            var message = "Error ID." + string.Join(",", editErrList);
                            ModelState.AddModelError("", message);
                            model.IsInValidMultiDefTop = "1";
                        }

                        break;
                }
                // PAGE and LINK_LABEL keep the posted PageIndex; BACK_INDEX takes it from session
                // below.
                if (!new string[] { "PAGE", "LINK_LABEL", "BACK_INDEX" }.Contains(model.Act))
                {
                    // page 1 is displayed after processing execution.
                    model.PageIndex = 0;
                }else if(model.Act=="BACK_INDEX")
                {
                    // Only paging and sorting come from the saved model; the posted filters are
                    // kept.
                    if (Session["DefReportModel"] != null)
                    {
                        model.PageIndex = ((DefReportIndexModel)Session["DefReportModel"]).PageIndex;
                        model.PageSize = ((DefReportIndexModel)Session["DefReportModel"]).PageSize;
                        model.SortColumn = ((DefReportIndexModel)Session["DefReportModel"]).SortColumn;
                        model.SortDirection = ((DefReportIndexModel)Session["DefReportModel"]).SortDirection;
                    }
                }

                // A PageSize of 0 means unset and falls back to DEFAULT_PAGE_SIZE; for example
                // posted 0 with a setting of "20" gives 20.
                model.PageSize = (model.PageSize != 0) ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                SelectListData dataList = new SelectListData(cm);
                List<SelectListExItem> selectListExItem = dataList.GetList(SelectListData.Target.PAGE_SIZE, true);
                model.PageSizeList = new SelectListEx(selectListExItem, "Value", "Text", model.PageSize);

                // Display of list to partial view
                model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                // With no posted sort, rows come ordered by SYS_UPDATE_TIME descending, newest
                // first.
                model.SortDirection = model.SortDirection ?? "DESC";
                // GetReport receives the whole model, so paging, sorting and filters all come from
                // it.
                model.defTops = drr.GetReport(model, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                // Save model to session (call after the next form transfer)
                Session.Add("DefReportModel", model);

                // The Session.Add above replaces any earlier "DefReportModel", which later
                // BACK_INDEX requests here and in GET Index read back.
                return PartialView(model);
            }

            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                // The partial view gets the model as it stands when the exception occurred, plus
                // the server error message.
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Removes DETAILES_DEFINISION_TOP_LIST when present; IndexList calls it after the role
        /// check and before running any action.
        /// </summary>
        private void ClearSessionDetailsTopList()
        {
            if (Session["DETAILES_DEFINISION_TOP_LIST"] != null)
                Session.Remove("DETAILES_DEFINISION_TOP_LIST");
        }

        /// <summary>
        /// Delete definition from details
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(DefReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // Permission comes from GroupRoleManager's role_def_delete_manager flag, not from
                // the per-definition role table that IndexList checks.
                GroupRoleManager roleManager = new GroupRoleManager();
                if (!roleManager.role_def_delete_manager)
                    return PartialView("RoleError");

                string locale = Common.getLocal(Session);
                // "ALL" deletes every revision; any other actMode, including null, takes the
                // delete-only path with the final flag false.
                if (model.actMode == "ALL")
                {
                    drr.DeleteAllRevision(new List<string>() { model.def_top.def_top_id.ToString() }, Common.GetUserID(User.Identity.Name), locale);
                }
                else
                {
                    drr.Delete(new List<string>(){model.def_top.def_top_id.ToString()}, Common.GetUserID(User.Identity.Name), locale, false);
                }
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.noDeleteDefReportMessage);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

            // Runs after the finally block, so the redirect happens whether the delete succeeded
            // or not. A named backController is sent to its own Index with BACK_INDEX to restore
            // its saved list.
            if (string.IsNullOrEmpty(model.backController))
            {
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", model.backController, new { act = "BACK_INDEX" });
            }
        }

        /// <summary>
        /// Release lock from details to Index screen.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UnLock(DefReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // The single definition is wrapped in a one-element list for the repository call.
                drr.UnLock(new List<string>() { model.def_top.def_top_id.ToString() }, Common.GetUserID(User.Identity.Name));
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.notUnLockedMessage);
            }

            // Both paths return to Details for the same definition; with a backController its name
            // is carried along and initDetailsFunction is set to "GENERATE".
            if (string.IsNullOrEmpty(model.backController))
            {
                return RedirectToAction("Details", new { defTopId = model.def_top.def_top_id });
            }
            else
            {
                return RedirectToAction("Details", new { defTopId = model.def_top.def_top_id, backControllerName = model.backController, initDetailsFunction = "GENERATE" });
            }
        }

        /// <summary>
        /// Details
        /// </summary>
        /// <param name="defTopId">def_top_id</param>
        /// <returns></returns>
        public ActionResult Details(int defTopId, int? pageIndex, string backControllerName = "", string titleKey = "", string initDetailsFunction = "")
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                DefReportEditModel model = new DefReportEditModel();

                // Access needs read or update role on this definition plus RoleManager.IsReferDef;
                // a null table or no row denies.
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(defTopId, ConMasUtility.DefRepType.DEFINITION, Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferDef)
                    {
                        return View("RoleError");
                    }
                }
                model.def_top = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));
                model.def_sheets = drr.FindSheet(defTopId, Common.getLocal(Session), -1);
                // pageIndex is not used to load data; it is only passed to the view as
                // initPageIndex.
                model.initPageIndex = pageIndex;
                model.BackControllerName = backControllerName;
                model.TitleKey = titleKey;
                model.initDetailsFunction = initDetailsFunction;
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                // On error the view receives no model.
                return View();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// def_top getting the name
        /// </summary>
        /// <param name="defTopId"></param>
        /// <returns>ファイル名</returns>
        public ActionResult GetDefTopName(int defTopId)
        {
            try
            {
                // Any exception from the lookup produces the plain-text body "error" instead of
                // the name.
                return Content(drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session)).def_top_name);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return Content("error");
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }


        /// <summary>
        /// Details
        /// </summary>
        /// <param name="topId">def_top_id</param>
        /// <returns></returns>
        public ActionResult EditLibrary(int topId, int pageIndex, string stEdit = "", string backControllerName = "", string titleKey = "")
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                DefReportEditReferenceModel model = new DefReportEditReferenceModel();
                // The role is checked on a fresh model before the repository builds the real one,
                // which replaces it.
                if (!model.RoleManager.role_def_update_manager)
                    return PartialView("RoleError");

                // Session is passed in; the POST branches store the edited model under
                // SESSION_EditLibrary before redirecting back here.
                model = drr.EditLibraryReferenceControl(topId, pageIndex, LabelList.ReportMode.Def, Session, Common.GetUserID(User.Identity.Name), stEdit);
                model.BackControllerName = backControllerName;
                model.TitleKey = titleKey;
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Post register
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
                // Same role check as the GET action, made on a throwaway model because only its
                // RoleManager is needed.
                if (!new DefReportEditReferenceModel().RoleManager.role_def_update_manager)
                    return PartialView("RoleError");

                // The submit's repository calls run inside this try, before the finally block
                // disposes cm.
                return EditLibraryReferenceSubmit(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Handles the actions of the reference library edit screen
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [NonAction]
        public ActionResult EditLibraryReferenceSubmit(DefReportEditReferenceModel model)
        {
            // SELECT saves the model in session and goes to Library's Index in RepLIb mode, naming
            // DefReport and EditLibrary as the way back; backParam holds the first sheet's
            // def_top_id and rownum, for example "42,3".
            if (model.Act == "SELECT")
            {
                Session["SESSION_EditLibrary"] = model;
                string backParam = model.def_sheets[0].def_top_id.ToString() + "," + model.def_sheets[0].rownum.ToString();
                return RedirectToAction("Index", "Library", new { reportMode = LabelList.ReportMode.RepLIb, backController = "DefReport", backAction = "EditLibrary", backParam = backParam });
            }

            if (model.Act == "CLEAR")
            {
                // Type "1" clears the document fields of the cluster whose cluster_id equals
                // updateReferenceIndex. If no cluster matches, nothing is cleared or saved and
                // control reaches the Details redirect at the end.
                if (model.ConMasObjectType == "1")
                {
                    if (model.DefClusters != null && model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).Count() > 0)
                    {
                        def_cluster cluster = model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).First();
                        cluster.DocumentId = string.Empty;
                        cluster.DocumentName = string.Empty;
                        cluster.DocumentFileName = string.Empty;
                        Session["SESSION_EditLibrary"] = model;
                        return RedirectToAction("EditLibrary", new { topId = model.defTop.def_top_id, pageIndex = model.sheet_rownum });
                    }
                }
                else
                {
                    // Here updateReferenceIndex is a zero-based position, so index 2 resets the
                    // third row and gives it display number 3, type URL and empty name and value.
                    int index = model.updateReferenceIndex;
                    var reference = model.def_references[index];
                    reference.diplay_number = index + 1;
                    reference.diplay_number_text = reference.diplay_number.ToString();
                    reference.reference_name = "";
                    reference.reference_type = "URL";
                    reference.reference_value = "";
                    reference.document_id = null;
                    reference.def_sheet_id = model.sheet_id;
                    reference.def_sheet_no = model.def_sheets[0].def_sheet_no;
                    SelectListData dataList = new SelectListData(cm);
                    model.ReferenceTypeList = dataList.GetList(typeof(ReferenceTypeOptions), true);
                    Session["SESSION_EditLibrary"] = model;
                    return RedirectToAction("EditLibrary", new { topId = model.defTop.def_top_id, pageIndex = model.sheet_rownum });
                }
            }
            else if (model.Act == "ALL_CLEAR")
            {
                // Resets exactly ten slots, 0 to 9, numbered 1 to 10; with fewer than ten
                // references the indexing throws and the POST action's catch handles it.
                for (int i = 0; i < 10; i++)
                {
                    var reference = model.def_references[i];
                    reference.diplay_number = i + 1;
                    reference.diplay_number_text = reference.diplay_number.ToString();
                    reference.reference_name = "";
                    reference.reference_type = "URL";
                    reference.reference_value = "";
                    reference.document_id = null;
                    reference.def_sheet_id = model.sheet_id;
                    reference.def_sheet_no = model.def_sheets[0].def_sheet_no;
                }
                SelectListData dataList = new SelectListData(cm);
                model.ReferenceTypeList = dataList.GetList(typeof(ReferenceTypeOptions), true);
                Session["SESSION_EditLibrary"] = model;
                return RedirectToAction("EditLibrary", new { topId = model.defTop.def_top_id, pageIndex = model.sheet_rownum });
            }
            else if (model.Act == "COMMIT")
            {
                // COMMIT saves the references and drops the session copy; CANCEL only drops it.
                // Both, like any unrecognised Act, end at Details on the sheet's rownum page.
                drr.SaveReferenceController(model, Common.GetUserID(User.Identity.Name));
                Session["SESSION_EditLibrary"] = null;
            }
            else if (model.Act == "CANCEL")
            {
                Session["SESSION_EditLibrary"] = null;
            }

            return RedirectToAction("Details", new { defTopId = model.defTop.def_top_id, pageIndex = model.sheet_rownum });
        }

        /// <summary>
        /// Partial view of the definition's top information
        /// </summary>
        /// <param name="defTopId">def_top_id</param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public ActionResult DetailsTop(int defTopId, int pageIndex = 0)
        {
            // Only Ajax calls get the panel; a direct request receives an empty response.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            // Created before the try so the catch can still render it.
            DefReportEditTopModel model = new DefReportEditTopModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                using (DataTable dt = new ConMasUtility(cm).GetReportRole(defTopId, ConMasUtility.DefRepType.DEFINITION, Common.GetUserID(User.Identity.Name)))
                {
                    // Same access rule as Details: read or update role on the definition plus
                    // IsReferDef.
                    if (dt == null || dt.Rows.Count == 0 || (dt.Rows[0]["role_read"].ToString() != "1" && dt.Rows[0]["role_update"].ToString() != "1") || !model.RoleManager.IsReferDef)
                    {
                        return PartialView("RoleError");
                    }
                }
                SetTopData(model, defTopId, pageIndex);
                // IsExistPrintLayout returns the model that is rendered, replacing the local
                // reference.
                model = drr.IsExistPrintLayout(model);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // System error, display message
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
        }

        private void SetTopData(DefReportEditTopModel model, int defTopId, int pageIndex)
        {
            string userId = Common.GetUserID(User.Identity.Name);
            string locale = Common.getLocal(Session);
            model.def_top = drr.FindTop(defTopId, userId, locale, true);
            model.def_top_option = drr.FindTopOption(defTopId);
            // The sheet list is wrapped in a PaginatedList built with the requested pageIndex and
            // a size argument of 1.
            model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, locale, -1, false).AsQueryable(), pageIndex, 1);
            model.DefTops = drr.GetDefHistoryList(defTopId, userId, locale, false);
            model.CsvSearch = new searchData();
            SelectListData dataList = new SelectListData(cm);
            List<SelectListExItem> selectListExItem = dataList.GetList(typeof(EditReferStatusOptions), true);
            model.CsvSearch.EditReferStatusList = new SelectListEx(selectListExItem, "Value", "Text");
            // The mail template name is looked up only when the stored value is non-empty; a null
            // def_top skips both lookups.
            if (model.def_top != null && !string.IsNullOrEmpty(model.def_top.complete_mail))
            {
                model.def_top.complete_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_COMPLETE, model.def_top.complete_mail, locale);
            }
            if (model.def_top != null && !string.IsNullOrEmpty(model.def_top.edit_mail))
            {
                model.def_top.edit_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_EDIT, model.def_top.edit_mail, locale);
            }
            // Read through cm at each call, so the flag reflects the current setting when the
            // panel loads.
            model.IsDefinitionMode = ConMasUtility.IsDefinitionApproveMode(cm);
            model.RepAutoNumberingResetStatus = drr.GetRepAutoNumberingResetStatus(userId, defTopId);
            model.HasCooperationTable = drr.HasCooperationTable(defTopId);
            // Runs last, after every field above is filled, and also receives the Session.
            drr.DetailsTopPage(Session, model);
        }
    }
}

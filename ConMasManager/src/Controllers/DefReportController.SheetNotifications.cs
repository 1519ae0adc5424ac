/*
 * Serves the AJAX partial views for editing a report definition's sheet settings and the
 * per-cluster notification settings for mail, direct chat and webhooks, plus thumbnail and PDF
 * downloads and the label pages. GET actions check the user's rights, build a model from drr
 * lookups for the sheet that pageIndex picks, and return a partial view. POST cluster actions
 * check rights according to a Mode string on the posted cluster's filter, then use EDIT, CANCEL or
 * REGIST to show the edit form, show the read-only form, or validate and save. Most actions
 * dispose the shared cm in a finally block, and that block runs before the returned view result
 * executes.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using log4net;
using Wellarix.BrilaTra.API.Data;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using static ConMasManager.Models.LabelList;
using System.Data.SqlClient;
using static Wellarix.BrilaTra.Common.PdfEditor;
using static Wellarix.BrilaTra.ConMasException;
using System.IO;
using Wellarix.BrilaTra.Properties;
using Google.Apis.Auth.OAuth2;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        #region SHEET

        /// <summary>
        /// GET handler for the sheet edit form. It works only for AJAX requests; any other request
        /// gets an EmptyResult. It checks only the group-level definition update flag, not the
        /// per-definition role table that the cluster actions query through GetReportRole.
        /// </summary>
        public ActionResult EditSheet(int defTopId, int pageIndex)
        {
            if (Request.IsAjaxRequest())
            {
                DefReportEditSheetModel model = new DefReportEditSheetModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    if (!model.RoleManager.role_def_update_manager) return PartialView("RoleError");

                    // The sheet list goes into a PaginatedList with a page size argument of 1, so
                    // def_sheets[0] is the single sheet chosen by pageIndex. The -1 sits where
                    // GetThumbnail passes a specific sheet id.
                    model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, true).AsQueryable(), pageIndex, 1);
                    // References and clusters are keyed by the chosen sheet's def_sheet_id. If the
                    // page holds no sheet, indexing [0] throws, and the catch block renders the
                    // serverError message.
                    model.def_references = drr.FindReference(model.def_sheets[0].def_sheet_id);
                    model.def_clusters = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);

                    // Must run after def_sheets and def_clusters are set, because
                    // MakeEditSheetData reads def_sheets[0] and passes def_clusters on to drr.
                    this.MakeEditSheetData(ref model);

                    return PartialView(model);
                }
                catch(Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);

                    // The partial view still renders on failure, using whatever model fields were
                    // filled before the exception.
                    return PartialView(model);
                }
                finally
                {
                    // The finally block runs before MVC executes the returned PartialViewResult,
                    // so the view cannot depend on cm.
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }

        /// <summary>
        /// Fills the parts of the sheet edit model that the form does not post back. It builds the
        /// auto-select-gen dropdown from the AutoSelectGenOptions enum, with the sheet's
        /// auto_select_gen preselected. It also builds the copy-disable dropdown from the
        /// SELECTED_UNAVAILABLE system list, with copy_disable preselected, and attaches mail info
        /// to the clusters. Exceptions are logged here and rethrown, so the caller logs them a
        /// second time.
        /// </summary>
        private void MakeEditSheetData(ref DefReportEditSheetModel model)
        {
            try
            {
                SelectListData data = new SelectListData(cm);

                var list = data.GetList(typeof(AutoSelectGenOptions), true);
                // SelectListEx binds the "Value" and "Text" properties of each item and marks the
                // entry that equals the sheet's current value.
                model.AutoSelectGenList = new SelectListEx(list, "Value", "Text", model.def_sheets[0].auto_select_gen);

                // Passes true here, where the cluster mail GET builder passes false for the same
                // flag.
                drr.SetClustersMailInfo(model.def_clusters, Common.getLocal(Session), true);

                var copyDisableOptions = data.GetList(SelectListData.TargetOfSystem.SELECTED_UNAVAILABLE, false);

                model.CopyDisableList = new SelectListEx(copyDisableOptions, "Value", "Text", model.def_sheets[0].copy_disable);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(e);
                throw e;
            }
        }

        /// <summary>
        /// POST handler for the sheet edit form. A non-empty isCanceled skips the rights check and
        /// the save and goes straight back to the details page. A valid model is then saved once
        /// both rights checks pass. An invalid model, or a failed save, re-renders the form with
        /// its dropdowns rebuilt.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditSheet(DefReportEditSheetModel model)
        {
            if (String.IsNullOrEmpty(model.isCanceled) == false)
            {
                // rownum is passed as pageIndex so the details page reopens on the same sheet the
                // user was editing.
                return RedirectToAction("DetailsSheet", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
            }

            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    // GetReportRole returns the user's per-definition rights as a DataTable, which
                    // the using block disposes. Only the first row is read.
                    using (DataTable defRole = util.GetReportRole(model.def_sheets[0].def_top_id, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        // Both checks must pass: the first row's role_update must be the string
                        // "1", and a fresh GroupRoleManager must report def update rights. A null
                        // or empty table counts as no rights.
                        if (defRole == null || defRole.Rows.Count == 0 || defRole.Rows[0]["role_update"].ToString() != "1" || !new GroupRoleManager().role_def_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }
                    drr.SaveSheet(model, Common.GetUserID(User.Identity.Name));

                    ViewBag.Message = string.Format(IRResources.IRResource.updateDefSheetMessage, model.def_sheets[0].def_sheet_id + ":" + model.def_sheets[0].def_sheet_name);

                    return RedirectToAction("DetailsSheet", new { defTopId = model.def_sheets[0].def_top_id, pageIndex = model.def_sheets[0].rownum });
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    // The failure message identifies the sheet as id and name joined by a colon.
                    // For example, def_sheet_id 12 and name "Front" produce "12:Front".
                    ModelState.AddModelError("", string.Format(IRResources.IRResource.notUpdateDefSheetMessage, model.def_sheets[0].def_sheet_id + ":" + model.def_sheets[0].def_sheet_name));

                    // The dropdown lists are not part of the posted model, so they are rebuilt
                    // before the form is shown again.
                    MakeEditSheetData(ref model);

                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                // For an invalid model, the form is re-rendered with its validation errors after
                // the lists are rebuilt. This path has no finally block around it.
                MakeEditSheetData(ref model);

                return PartialView(model);
            }
        }

        #endregion

        #region Cluster Mail
        /// <summary>
        /// GET handler for the cluster mail settings. Read access requires two things. First,
        /// role_read or role_update must equal "1" in the per-definition role row. Second, the
        /// model's RoleManager must report IsReferDef.
        /// </summary>
        public ActionResult EditClusterMail(int defTopId, int pageIndex)
        {
            if (Request.IsAjaxRequest())
            {
                DefReportEditClusterMailModel model = new DefReportEditClusterMailModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(defTopId, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        // For example, role_read "0" with role_update "1" passes the role part,
                        // while "0" and "0" fails. The table is null-checked and row-counted
                        // before Rows[0] is read.
                        if (defRole == null || defRole.Rows.Count == 0 ||
                            (defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") ||
                            model.RoleManager.IsReferDef == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    MakeEditClusterMailModel(ref model, defTopId, pageIndex);

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError); ;

                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }

        /// <summary>
        /// Loads the sheet chosen by pageIndex and its clusters. It stamps every cluster with
        /// defTopId and the sheet's def_sheet_no, so each cluster carries the definition and sheet
        /// it belongs to; the POST cluster actions read def_top_id from the posted cluster. Then it
        /// attaches mail info in read-only form (false).
        /// </summary>
        private void MakeEditClusterMailModel(ref DefReportEditClusterMailModel model, int defTopId, int pageIndex)
        {
            model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
            int defSheetNo = model.def_sheets[0].def_sheet_no;
            model.def_clusters = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);
            model.def_clusters.ForEach(c => { c.def_top_id = defTopId; c.def_sheet_no = defSheetNo; });

            drr.SetClustersMailInfo(model.def_clusters, Common.getLocal(Session), false);
        }

        /// <summary>
        /// POST handler for one cluster's mail settings; the mode is read from MailFileter.Mode.
        /// EDIT and REGIST need update rights, and every other mode needs read rights. EDIT opens
        /// the edit partial, CANCEL returns to the read-only partial, and REGIST validates and
        /// saves. Any other mode returns an EmptyResult once the rights check has passed.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditClusterMail(def_cluster model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(model.def_top_id, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        // This check comes before any Rows[0] access, so an empty role table never
                        // reaches the mode-specific checks.
                        if (defRole == null || defRole.Rows.Count == 0)
                        {
                            return PartialView("RoleError");
                        }

                        GroupRoleManager roleManager = new GroupRoleManager();
                        if (model.MailFileter.Mode == "EDIT" || model.MailFileter.Mode == "REGIST")
                        {
                            // Update modes require role_update "1" and the group definition update
                            // flag together; role_read alone is not enough here.
                            if (defRole.Rows[0]["role_update"].ToString() != "1" || !roleManager.role_def_update_manager)
                            {
                                return PartialView("RoleError");
                            }
                        }
                        else
                        {
                            if ((defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") || roleManager.IsReferDef == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                    }

                    if (model.MailFileter.Mode == "EDIT")
                    {
                        // A definition whose FindTop row has locked "1" cannot enter edit mode.
                        // The error is added, and the read-only partial is shown instead of the
                        // edit partial.
                        if (drr.FindTop(model.def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false).locked == "1")
                        { // lock
                            ModelState.AddModelError("", IRResources.IRResource.ErrorMessageEditLockedDefinition);
                            drr.SetMailFilter(model);
                            drr.SetClusterMailInfo(model, Common.getLocal(Session), false);
                            return PartialView("EditClusterMail_Partial", model);
                        }

                        drr.SetMailFilter(model);
                        // The true flag goes with the edit partial and false with the read-only
                        // partial, which matches the pairing used in every branch of this action.
                        drr.SetClusterMailInfo(model, Common.getLocal(Session), true);

                        return PartialView("EditClusterMail_PartialEdit", model);
                    }
                    else if (model.MailFileter.Mode == "CANCEL")
                    {
                        // ModelState is cleared so that posted values and earlier errors do not
                        // override the freshly reloaded data in the read-only view.
                        ModelState.Clear();
                        drr.SetMailFilter(model);
                        drr.SetClusterMailInfo(model, Common.getLocal(Session), false);

                        return PartialView("EditClusterMail_Partial", model);
                    }
                    else if (model.MailFileter.Mode == "REGIST")
                    {
                        // The lock is checked again at save time, because passing the EDIT step
                        // earlier does not keep the definition unlocked. A locked definition keeps
                        // the user on the edit partial with an error.
                        if (drr.FindTop(model.def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false).locked == "1")
                        { // lock
                            ModelState.AddModelError("", IRResources.IRResource.ErrorMessageEditLockedDefinition);
                            drr.SetClusterMailInfo(model, Common.getLocal(Session), true);
                            drr.SetMailFilter(model);
                            return PartialView("EditClusterMail_PartialEdit", model);
                        }

                        // ValidClusterMail yields items holding "key" and "message". Each item
                        // becomes a ModelState error under its key, so the edit partial can show
                        // the message next to the matching field. A null or empty result means the
                        // model is valid.
                        var ret = drr.ValidClusterMail(model);
                        if (ret != null && ret.Count() > 0)
                        {
                            foreach (var item in ret)
                            {
                                ModelState.AddModelError(item["key"], item["message"]);
                            }
                            drr.SetClusterMailInfo(model, Common.getLocal(Session), true);
                            drr.SetMailFilter(model);
                            return PartialView("EditClusterMail_PartialEdit", model);
                        }

                        // After saving, the filter and the mail info are reloaded, and the
                        // read-only partial shows the stored state.
                        drr.SaveClusterMail(model, Common.GetUserID(User.Identity.Name));

                        drr.SetMailFilter(model);
                        drr.SetClusterMailInfo(model, Common.getLocal(Session), false);
                        return PartialView("EditClusterMail_Partial", model);
                    }
                    else
                    {
                        return new EmptyResult();
                    }
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    // Unlike the GET actions, which show the generic serverError text, this action
                    // puts the exception's own message into ModelState.
                    ModelState.AddModelError("", e.Message);

                    // On any failure the read-only partial is rebuilt. If the failure came from
                    // drr itself, these calls can throw again inside the catch block.
                    drr.SetClusterMailInfo(model, Common.getLocal(Session), false);
                    drr.SetMailFilter(model);
                    return PartialView("EditClusterMail_Partial", model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }
        #endregion

        #region Cluster DirectChat
        /// <summary>
        /// GET handler for the cluster direct chat settings. It uses the same read-access rule as
        /// the mail GET: role_read or role_update equal to "1", plus IsReferDef.
        /// </summary>
        public ActionResult EditClusterDirectChat(int defTopId, int pageIndex)
        {
            if (Request.IsAjaxRequest())
            {
                DefReportEditClusterDirectChatModel model = new DefReportEditClusterDirectChatModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(defTopId, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (defRole == null || defRole.Rows.Count == 0 ||
                            (defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") ||
                            model.RoleManager.IsReferDef == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    MakeEditClusterDirectChatModel(ref model, defTopId, pageIndex);

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError); ;

                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }

        /// <summary>
        /// POST handler for one cluster's direct chat settings; the mode is read from
        /// DirectFilter.Mode. The rights rules match the mail POST. There is no locked-definition
        /// check before EDIT or REGIST, and CANCEL does not clear ModelState.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditClusterDirectChat(def_cluster model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(model.def_top_id, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (defRole == null || defRole.Rows.Count == 0)
                        {
                            return PartialView("RoleError");
                        }

                        GroupRoleManager roleManager = new GroupRoleManager();
                        if (model.DirectFilter.Mode == "EDIT" || model.DirectFilter.Mode == "REGIST")
                        {
                            if (defRole.Rows[0]["role_update"].ToString() != "1" || !roleManager.role_def_update_manager)
                            {
                                return PartialView("RoleError");
                            }
                        }
                        else
                        {
                            if ((defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") || roleManager.IsReferDef == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                    }

                    if (model.DirectFilter.Mode == "EDIT")
                    {
                        drr.SetDirectFilter(model);
                        // setClustersDirectInfo is called with true for the edit partial and false
                        // for the read-only partial, and takes no session locale.
                        drr.setClustersDirectInfo(model, true);
                        return PartialView("EditClusterDirectChat_PartialEdit", model);
                    }
                    else if (model.DirectFilter.Mode == "CANCEL")
                    {
                        drr.SetDirectFilter(model);
                        drr.setClustersDirectInfo(model, false);
                        return PartialView("EditClusterDirectChat_Partial", model);
                    }
                    else if (model.DirectFilter.Mode == "REGIST")
                    {
                        // ValidClusterDirect follows the same contract as the mail validator: key
                        // and message items are added to ModelState, and null or empty means
                        // valid.
                        var ret = drr.ValidClusterDirect(model);
                        if (ret != null && ret.Count() > 0)
                        {
                            foreach (var item in ret)
                            {
                                ModelState.AddModelError(item["key"], item["message"]);
                            }
                            drr.setClustersDirectInfo(model, true);
                            drr.SetDirectFilter(model);
                            return PartialView("EditClusterDirectChat_PartialEdit", model);
                        }

                        // The save runs only after validation has returned no errors, and the
                        // read-only partial then shows the reloaded data.
                        drr.SaveClusterDirect(model, Common.GetUserID(User.Identity.Name));

                        drr.SetDirectFilter(model);
                        drr.setClustersDirectInfo(model, false);
                        return PartialView("EditClusterDirectChat_Partial", model);
                    }
                    else
                    {
                        return new EmptyResult();
                    }
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    // The raw exception message is shown in the view, as in the mail POST.
                    ModelState.AddModelError("", e.Message);

                    drr.setClustersDirectInfo(model, false);
                    drr.SetDirectFilter(model);
                    return PartialView("EditClusterDirectChat_Partial", model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }
        #endregion

        #region Cluster Webhook
        /// <summary>
        /// GET handler for the cluster webhook settings. It reuses
        /// DefReportEditClusterDirectChatModel as its model type, and the same read-access rule,
        /// but fills the clusters with webhook info through MakeEditClusterWebhookModel.
        /// </summary>
        public ActionResult EditClusterWebhook(int defTopId, int pageIndex)
        {
            if (Request.IsAjaxRequest())
            {
                DefReportEditClusterDirectChatModel model = new DefReportEditClusterDirectChatModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(defTopId, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (defRole == null || defRole.Rows.Count == 0 ||
                            (defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") ||
                            model.RoleManager.IsReferDef == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    MakeEditClusterWebhookModel(ref model, defTopId, pageIndex);

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);

                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }

        /// <summary>
        /// POST handler for one cluster's webhook settings; the mode is read from
        /// WebhookFilter.Mode. It follows the same EDIT, CANCEL and REGIST flow and the same rights
        /// rules as the direct chat POST, using the webhook filter, validator and save calls.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditClusterWebhook(def_cluster model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable defRole = util.GetReportRole(model.def_top_id, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (defRole == null || defRole.Rows.Count == 0)
                        {
                            return PartialView("RoleError");
                        }

                        GroupRoleManager roleManager = new GroupRoleManager();
                        if (model.WebhookFilter.Mode == "EDIT" || model.WebhookFilter.Mode == "REGIST")
                        {
                            if (defRole.Rows[0]["role_update"].ToString() != "1" || !roleManager.role_def_update_manager)
                            {
                                return PartialView("RoleError");
                            }
                        }
                        else
                        {
                            if ((defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") || roleManager.IsReferDef == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                    }

                    if (model.WebhookFilter.Mode == "EDIT")
                    {
                        drr.SetWebhookFilter(model);
                        drr.setClustersWebhookInfo(model, true);
                        return PartialView("EditClusterWebhook_PartialEdit", model);
                    }
                    else if (model.WebhookFilter.Mode == "CANCEL")
                    {
                        drr.SetWebhookFilter(model);
                        drr.setClustersWebhookInfo(model, false);
                        return PartialView("EditClusterWebhook_Partial", model);
                    }
                    else if (model.WebhookFilter.Mode == "REGIST")
                    {
                        // ValidClusterWebhook returns key and message items. Each item becomes a
                        // ModelState error, and the user stays on the edit partial.
                        var ret = drr.ValidClusterWebhook(model);
                        if (ret != null && ret.Count() > 0)
                        {
                            foreach (var item in ret)
                            {
                                ModelState.AddModelError(item["key"], item["message"]);
                            }
                            drr.setClustersWebhookInfo(model, true);
                            drr.SetWebhookFilter(model);
                            return PartialView("EditClusterWebhook_PartialEdit", model);
                        }

                        // The save runs only after validation has passed. The filter and the
                        // webhook info are then reloaded in read-only form.
                        drr.SaveClusterWebhook(model, Common.GetUserID(User.Identity.Name));

                        drr.SetWebhookFilter(model);
                        drr.setClustersWebhookInfo(model, false);
                        return PartialView("EditClusterWebhook_Partial", model);
                    }
                    else
                    {
                        return new EmptyResult();
                    }
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", e.Message);

                    drr.setClustersWebhookInfo(model, false);
                    drr.SetWebhookFilter(model);
                    return PartialView("EditClusterWebhook_Partial", model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }
        #endregion   

        /// <summary>
        /// Builds the direct chat model the same way as the mail builder: the sheet chosen by
        /// pageIndex, its clusters stamped with defTopId and def_sheet_no, and direct chat info in
        /// read-only form. Exceptions are rethrown without logging, so the calling GET action's
        /// catch block does the logging.
        /// </summary>
        private void MakeEditClusterDirectChatModel(ref DefReportEditClusterDirectChatModel model, int defTopId, int pageIndex)
        {
            try
            {
                model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
                int defSheetNo = model.def_sheets[0].def_sheet_no;
                model.def_clusters = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);
                model.def_clusters.ForEach(c => { c.def_top_id = defTopId; c.def_sheet_no = defSheetNo; });

                drr.setClustersDirectInfo(model.def_clusters, false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds the webhook model the same way as the direct chat builder, but attaches webhook
        /// info instead of direct chat info. Exceptions pass to the caller without being logged
        /// here.
        /// </summary>
        private void MakeEditClusterWebhookModel(ref DefReportEditClusterDirectChatModel model, int defTopId, int pageIndex)
        {
            try
            {
                model.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
                int defSheetNo = model.def_sheets[0].def_sheet_no;
                model.def_clusters = drr.FindCluster(model.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);
                model.def_clusters.ForEach(c => { c.def_top_id = defTopId; c.def_sheet_no = defSheetNo; });

                drr.setClustersWebhookInfo(model.def_clusters, false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region 共通method

        /// <summary>
        /// Returns the background image of one sheet. FindSheet is filtered by defSheetId, and
        /// First() takes the match; an empty list makes First() throw, which the catch turns into a
        /// null result. A null ActionResult makes MVC send an empty response. The content type
        /// passed is the bare string "image".
        /// </summary>
        public ActionResult GetThumbnail(int defTopId, int defSheetId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                var list = drr.FindSheet(defTopId, Common.getLocal(Session), defSheetId, false);
                byte[] img = list.First().background_image_file;

                // A sheet with no background image also yields a null result, so the client cannot
                // tell it apart from an error.
                if (img == null) return null;

                return File(img, "image");
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                return null;
            }
            finally
            {
                if(cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Streams a definition as a PDF. sheetNo defaults to -1 and isClusterLine defaults to
        /// false. The PdfEditor is built over cm with the session locale, the user id, defTopId and
        /// -1. The using block disposes the editor before the finally block disposes cm.
        /// </summary>
        public ActionResult GetPdf(int defTopId, int sheetNo = -1, bool isClusterLine = false)
        {
            try
            {
                using (PdfEditor pdf = new PdfEditor(cm, Common.getLocal(Session), Common.GetUserID(User.Identity.Name), defTopId, -1))
                {
                    // IsClusterLine is set before GetPdfDef is called, so the generated PDF
                    // reflects the flag.
                    pdf.IsClusterLine = isClusterLine;
                    return File(pdf.GetPdfDef(sheetNo), "application/pdf");
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                // Any failure, including one while building the PDF, is logged and turns into a
                // null result, which gives an empty response.
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }
        #endregion

        #region シート呼出定義ラベル保守
        /// <summary>
        /// Read-only label list for one definition and report mode. It clears the session label
        /// state, checks per-definition read rights the same way as the cluster GETs, then loads
        /// the labels and the definition's header row.
        /// </summary>
        public ActionResult DetailsLabel(int defTopId, LabelList.ReportMode mode)
        {
            if (Request.IsAjaxRequest())
            {
                // Runs before the try block, so a failure here is neither logged by this action
                // nor followed by the finally block that disposes cm.
                ClearSessionLabelMantenance();
                DefReportEditLabelModel model = new DefReportEditLabelModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility util = new ConMasUtility(cm);

                    using (DataTable defRole = util.GetReportRole(defTopId, ConMasUtility.DefRepType.def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (defRole == null || defRole.Rows.Count == 0 ||
                            (defRole.Rows[0]["role_read"].ToString() != "1" && defRole.Rows[0]["role_update"].ToString() != "1") ||
                            model.RoleManager.IsReferDef == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    model.mode = mode;
                    model.def_top_id = defTopId;
                    // Only labels whose Chk is true are kept. For example, if FindLabel returns 5
                    // labels and 2 have Chk set, the view lists those 2.
                    model.labels = drr.FindLabel(defTopId, mode).Where(q => q.Chk).ToList();

                    model.defTop = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);

                    return PartialView(model);
                }
                catch(Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);

                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }

        /// <summary>
        /// Label edit form. The right required depends on mode: Rep needs role_rep_update_manager,
        /// and any other mode needs role_def_update_manager. No per-definition role row is queried.
        /// The session label state is cleared before the model is filled.
        /// </summary>
        public ActionResult EditLabel(int defTopId, LabelList.ReportMode mode)
        {
            if (Request.IsAjaxRequest())
            {
                ClearSessionLabelMantenance();
                DefReportEditLabelModel model = new DefReportEditLabelModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    if (mode == LabelList.ReportMode.Rep)
                    {
                        if (!model.RoleManager.role_rep_update_manager) return PartialView("RoleError");
                    }
                    else
                    {
                        if (!model.RoleManager.role_def_update_manager) return PartialView("RoleError");
                    }

                    SetDefReportEditLabelModel(model, defTopId, mode);

                    // The "End" debug line is written only on success; a failure is logged through
                    // the catch block instead.
                    MvcApplication.logger.Debug("End");
                    return PartialView(model);
                }
                catch(Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResources.IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else return new EmptyResult();
        }
        #endregion
    }
}

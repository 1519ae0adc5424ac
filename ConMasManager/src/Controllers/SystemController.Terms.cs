/*
 * Serves the terminal-management screens as partial views: a paged, filterable terminal list with
 * batch approve and delete, a details view with single delete, create and edit forms, and a user
 * lookup that returns JSON. The list actions keep their search model in Session["SystemTerm"] and
 * reuse it when TempData["back"] is set, so a re-render after coming back keeps the earlier
 * conditions. The list actions and the edit forms rebuild their drop-down lists and license
 * figures on every request, and the edit forms share MakeTermEditData for that. List approval and
 * edit saving both pass through IsTermLicense, which compares per-type license limits with
 * terminal counts. Many actions dispose cm in a finally block.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        /// <summary>
        /// 端末一覧
        /// </summary>
        /// <returns></returns>
        public ActionResult TermList()
        {
            // Only Ajax requests get the partial; a direct browser request receives an empty
            // response.
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            MvcApplication.logger.Debug("Start");

            SystemTermIndexModel model = new SystemTermIndexModel();
            try
            {
                // パーシャルの再レンダの場合
                if (TempData["back"] != null && Session["SystemTerm"] != null)
                {
                    // Coming back (TempData["back"] set) restores the stored model so paging and
                    // filters survive; TempData entries are cleared once read, so a later plain
                    // load takes the else branch.
                    model = (SystemTermIndexModel)Session["SystemTerm"];
                }
                // Partialで呼ばれる先頭はSessionを格納(戻るでセッションで検索条件を維持したい場合があるかも)
                else
                {
                    // A fresh model is stored, and the session entry and this model are the same
                    // object, so the values set below are also what the session holds.
                    Session["SystemTerm"] = model;
                }

                // A page size of 0 means none was chosen yet, so the first DEFAULT_PAGE_SIZE row
                // of the common master is parsed instead; a missing or non-numeric row makes
                // First() or int.Parse throw, which ends in the catch.
                model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
                SelectListData list = new SelectListData(cm);
                List<SelectListExItem> itemsPageSize = list.GetList(SelectListData.Target.PAGE_SIZE);//表示列数リスト
                model.pageSizeList = new SelectListEx(itemsPageSize, "Value", "Text", model.pageSize.ToString());//表示選択リスト

                var li = new Wellarix.Standard.Util.LicenseManager();
                List<SelectListExItem> itemsTermType = list.GetList(typeof(TermTypeOptions));//端末タイプリスト
                // Manager is removed from the type filter; under a FreeDraw-only license the list
                // is narrowed to the single i-Repo FreeDraw entry and the model's term_type is
                // forced to it before the list is queried.
                itemsTermType = itemsTermType.Where(child => child.Value != "Manager").ToList();
                if (li.FreeDrawOnly)
                {
                    itemsTermType = itemsTermType.Where(child => child.Value == "i-Repo FreeDraw").ToList();
                    model.term_type = "i-Repo FreeDraw";
                }
                model.termTypeList = new SelectListEx(itemsTermType, "Value", "Text", model.term_type);//選択リスト

                List<SelectListExItem> itemsApprover = list.GetList(typeof(ApproverOptions));//承認リスト
                model.approverList = new SelectListEx(itemsApprover, "Value", "Text", model.approver);//選択リスト

                // Used counts and licensed limits per type are shown side by side; IsTermLicense
                // compares the same two figures when approving.
                model.ipadCount = sr.SelectTermCount("iPad");
                model.ipadLicenseCount = Common.GetLicense(Common.License.iPad);
                model.designerCount = sr.SelectTermCount("Designer");
                model.designerLicenseCount = Common.GetLicense(Common.License.Designer);

                model.LicenceType = Common.GetLicense(Common.License.Type);

                // The query runs only after page size and term_type are settled, because
                // SelectTermList receives the whole model as its search conditions.
                model.mst_terminals = sr.SelectTermList(model, Common.getLocal(Session));

                model.mode = SystemModel.Manage.term;

                // Scandit and EdgeOCR usage figures are filled only when the license enables them;
                // otherwise those fields keep the model's defaults.
                model.ScanditEnable = li.Scandit;
                if (model.ScanditEnable)
                {
                    model.irepoScanCount = sr.GetScanditTerminalUseCount();
                    model.irepoScanLicenseCount = Common.GetLicense(Common.License.Scandit);
                }

                if (li.EdgeOCR)
                {
                    model.EdgeOCREnable = true;
                    model.EdgeOCRTerminalUseCount = sr.GetEdgeOCRTerminalUseCount();
                    model.EdgeOCRLicenseCount = (int)li.EdgeOCRLimited;
                }
                model.IsFreeDrawOnly = li.FreeDrawOnly;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                // Any failure is logged with the client host and reported through ModelState, then
                // execution falls to the final return, which renders whatever the model holds so
                // far.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
            }
            finally
            {
                // finally runs on both paths, including after the return inside the try.
                if (cm != null) cm.Dispose();
            }
            return PartialView(model);
        }

        /// <summary>
        /// 端末一覧
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult TermList(SystemTermIndexModel model)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            try
            {
                MvcApplication.logger.Debug("Start");
                // 検索以外のアクション
                if (model.ConMasAction == "ApproveAction" && !string.IsNullOrEmpty(model.TermCheckIdList))
                {
                    // Approval needs terminal-edit rights; without them the RoleError partial
                    // replaces the whole list.
                    GroupRoleManager grm = new GroupRoleManager();
                    if (!grm.IsTerminalEdit())
                    {
                        return PartialView("RoleError");
                    }

                    List<mst_terminal> terms = new List<mst_terminal>();
                    // TermCheckIdList is comma-separated, e.g. "3,7" gives two terminals with only
                    // term_id set; a non-numeric entry makes int.Parse throw and the request ends
                    // in the catch.
                    foreach (string termId in model.TermCheckIdList.Split(','))
                    {
                        mst_terminal term = new mst_terminal();
                        term.term_id = int.Parse(termId);
                        terms.Add(term);
                    }
                    // ライセンス確認
                    var flg = true;
                    // Every selected terminal is checked before any is approved, and the first one
                    // over its limit stops the loop so nothing is approved. term_type is not set
                    // here, so IsTermLicense reads it from the stored terminal.
                    foreach (var item in terms)
                    {
                        if (!IsTermLicense(item.term_id, item.term_type, true))
                        {
                            flg = false;
                            break;
                        }
                    }
                    // ライセンスが問題なければ承認数を加味して承認実行
                    if (flg)
                    {
                        // Approval is recorded with the user id resolved from the signed-in name.
                        sr.ApproveTerm(terms, Common.GetUserID(HttpContext.User.Identity.Name));
                    }
                }
                // Not an else, but both branches test ConMasAction against different values, so at
                // most one runs per request.
                if (model.ConMasAction == "DeleteAction" && !string.IsNullOrEmpty(model.TermCheckIdList))
                {
                    GroupRoleManager grm = new GroupRoleManager();
                    // Missing delete rights only add an error; unlike approval, the list is still
                    // rendered.
                    if (!grm.IsTerminalDelete())
                    {
                        MvcApplication.logger.Error(Request.UserHostName);
                        ModelState.AddModelError("", IRResource.RoleError);
                    }
                    else
                    {
                        List<mst_terminal> terms = new List<mst_terminal>();
                        foreach (string termId in model.TermCheckIdList.Split(','))
                        {
                            mst_terminal term = new mst_terminal();
                            term.term_id = int.Parse(termId);
                            terms.Add(term);
                        }
                        sr.DeleteTerms(terms);
                        // The refreshed list starts from the first page after a deletion.
                        model.pageIndex = 0;
                    }
                }
                // The posted model replaces the session copy, so a later return to the list
                // restores these conditions.
                Session["SystemTerm"] = model;

                model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
                SelectListData list = new SelectListData(cm);
                List<SelectListExItem> itemsPageSize = list.GetList(SelectListData.Target.PAGE_SIZE);//表示列数リスト
                model.pageSizeList = new SelectListEx(itemsPageSize, "Value", "Text", model.pageSize.ToString());//表示選択リスト

                var li = new Wellarix.Standard.Util.LicenseManager();
                List<SelectListExItem> itemsTermType = list.GetList(typeof(TermTypeOptions));//端末タイプリスト
                itemsTermType = itemsTermType.Where(child => child.Value != "Manager").ToList();
                // Unlike the GET action, term_type is not forced to FreeDraw here, so a posted
                // filter value is kept for the query.
                if (li.FreeDrawOnly) itemsTermType = itemsTermType.Where(child => child.Value == "i-Repo FreeDraw").ToList();
                model.termTypeList = new SelectListEx(itemsTermType, "Value", "Text", model.term_type);//選択リスト

                List<SelectListExItem> itemsApprover = list.GetList(typeof(ApproverOptions));//承認リスト
                model.approverList = new SelectListEx(itemsApprover, "Value", "Text", model.approver);//選択リスト

                model.ipadCount = sr.SelectTermCount("iPad");
                model.ipadLicenseCount = Common.GetLicense(Common.License.iPad);
                model.designerCount = sr.SelectTermCount("Designer");
                model.designerLicenseCount = Common.GetLicense(Common.License.Designer);

                model.LicenceType = Common.GetLicense(Common.License.Type);

                model.mst_terminals = sr.SelectTermList(model, Common.getLocal(Session));

                model.mode = SystemModel.Manage.term;

                model.ScanditEnable = li.Scandit;
                if (model.ScanditEnable)
                {
                    model.irepoScanCount = sr.GetScanditTerminalUseCount();
                    model.irepoScanLicenseCount = Common.GetLicense(Common.License.Scandit);
                }
                if (li.EdgeOCR)
                {
                    model.EdgeOCREnable = true;
                    model.EdgeOCRTerminalUseCount = sr.GetEdgeOCRTerminalUseCount();
                    model.EdgeOCRLicenseCount = (int)li.EdgeOCRLimited;
                }
                model.IsFreeDrawOnly = li.FreeDrawOnly;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
            return PartialView(model);
        }

        #region Terminal

        /// <summary>
        /// Loads one terminal for display. First() throws when no terminal has that id, and with no
        /// catch here the exception leaves the action.
        /// </summary>
        public ActionResult DetailsTerm(int id)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            SystemTermEditModel model = new SystemTermEditModel();

            model.mst_terminal = sr.SelectTerm(id).First();
            // The bool approver is true whenever the stored approver string is non-empty.
            model.approver = string.IsNullOrEmpty(model.mst_terminal.approver) ? false : true;
            var license = new License(cm);
            model.IsMobileIron = model.IsMobileIron = license.IsUseMobileIron(cm);
            model.ScanditEnable = license.LicenseBase.Scandit;
            model.IsFreeDrawOnly = license.LicenseBase.FreeDrawOnly;

            return PartialView(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsTerm(SystemTermEditModel model)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }

            // Only act == "delete" changes data; any other post just reloads and re-renders the
            // terminal.
            if (model.act == "delete")
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    GroupRoleManager grm = new GroupRoleManager();
                    // With delete rights the terminal is removed and the BackIndex partial shows
                    // the success message; otherwise the role message goes into ViewBag and the
                    // details are re-rendered below.
                    if (grm.IsTerminalDelete())
                    {

                        sr.DeleteTerm(model.mst_terminal.term_id);
                        ViewBag.Message = string.Format(IRResource.MSG_DELETE_SUCCESS, IRResource.terminal);
                        return PartialView("BackIndex");
                    }
                    else
                    {
                        ViewBag.Message = string.Format(IRResource.RoleError, IRResource.terminal);
                    }
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // A failed delete falls through to reloading and showing the same terminal.
                    ModelState.AddModelError("", string.Format(IRResource.MSG_DELETE_FAILUED, IRResource.terminal));
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }

            // The terminal is reloaded from storage; the posted model only supplies term_id.
            model.mst_terminal = sr.SelectTerm(model.mst_terminal.term_id).First();
            model.approver = string.IsNullOrEmpty(model.mst_terminal.approver) ? false : true;
            var license = new License(cm);
            model.IsMobileIron = model.IsMobileIron = license.IsUseMobileIron(cm);
            model.ScanditEnable = license.LicenseBase.Scandit;
            model.IsFreeDrawOnly = license.LicenseBase.FreeDrawOnly;

            return PartialView(model);
        }

        public ActionResult CreateTerm()
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }
            SystemTermEditModel model = new SystemTermEditModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // A new model has no stored terminal yet, so only the lists and license flags from
                // MakeTermEditData are filled.
                MakeTermEditData(ref model);
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CreateTerm(SystemTermEditModel model)
        {
            // This POST has no Ajax check; invalid input re-renders the form with its lists
            // rebuilt.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // term_id starts at -1 and is filled by InsertTerm through ref, and the
                    // redirect then opens the new terminal's details.
                    long term_id = -1;
                    sr.InsertTerm(model, Common.GetUserID(User.Identity.Name), ref term_id);
                    ViewBag.Message = string.Format(IRResource.MSG_INSERT_SUCCESS, IRResource.terminal);
                    return RedirectToAction("DetailsTerm", new { id = term_id });
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", string.Format(IRResource.MSG_INSERT_FAILUED, IRResource.terminal));
                    // Drop-down lists and license flags are not part of the post, so they are
                    // rebuilt before the form is shown again.
                    MakeTermEditData(ref model);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            MakeTermEditData(ref model);
            return PartialView(model);
        }

        public ActionResult EditTerm(int id)
        {
            if (!Request.IsAjaxRequest())
            {
                return new EmptyResult();
            }
            SystemTermEditModel model = new SystemTermEditModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // An unknown id makes First() throw, so the catch renders the empty model with a
                // server error.
                model.mst_terminal = sr.SelectTerm(id).First();

                MakeTermEditData(ref model);

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Returns false only when isApprove is set, license Type is 0 and the terminal's type
        /// already has as many terminals as licenses; e.g. 5 iPad licenses with
        /// SelectTermCount("iPad") at 5 gives false, at 4 gives true. Other types and other license
        /// types always pass.
        /// </summary>
        private bool IsTermLicense(int termId, string termType, bool isApprove)
        {
            var ret = true;
            if (isApprove && Common.GetLicense(Common.License.Type) == 0)
            {
                List<mst_terminal> dt = sr.SelectTerm(termId);
                if (dt.Count > 0)
                {
                    // The stored type overrides the argument when the terminal exists, so callers
                    // that pass no type still get a type-specific check.
                    termType = dt[0].term_type;
                }

                var license_ds = Common.GetLicense(Common.License.Designer);
                var license_ipad = Common.GetLicense(Common.License.iPad);
                int terminal_ds = sr.SelectTermCount("Designer");
                int terminal_ipad = sr.SelectTermCount("iPad");
                if (termType == "iPad") { if (license_ipad <= terminal_ipad) ret = false; }
                if (termType == "Designer") { if (license_ds <= terminal_ds) ret = false; }
            }
            return ret;
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditTerm(SystemTermEditModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // Checks run in this order: license, password confirmation, Scandit. Each
                    // failure reloads the stored terminal, rebuilds the lists and shows the form
                    // with an error, so nothing is saved.
                    if (!IsTermLicense(model.mst_terminal.term_id, model.term_type, model.approver))
                    {
                        model.mst_terminal = sr.SelectTerm(model.mst_terminal.term_id).First();
                        MakeTermEditData(ref model);
                        ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED + "Licence error.", IRResource.terminal));
                        return PartialView(model);
                    }

                    // Confirmation is compared only when a password is entered; an empty field
                    // skips the check.
                    if (!string.IsNullOrEmpty(model.mst_terminal.MobileIronUserPassword) && model.mst_terminal.MobileIronUserPassword != model.mst_terminal.MobileIronUserPassword2)
                    {
                        model.mst_terminal = sr.SelectTerm(model.mst_terminal.term_id).First();
                        MakeTermEditData(ref model);
                        ModelState.AddModelError("mst_terminal.MobileIronUserPassword", IRResource.notPasswordMessage);

                        return PartialView(model);
                    }

                    if (model.mst_terminal.UseScandit)
                    {
                        int count;
                        // count is filled by IsValidScanditLicense and shown in the over-limit
                        // message.
                        if (!(sr.IsValidScanditLicense(model.mst_terminal.term_id, out count)))
                        {
                            model.mst_terminal = sr.SelectTerm(model.mst_terminal.term_id).First();
                            MakeTermEditData(ref model);
                            ModelState.AddModelError("", string.Format(IRResource.MessageOverNumberOfScanditLicense, count));
                            return PartialView(model);
                        }
                    }

                    sr.UpdateTerm(model, Common.GetUserID(User.Identity.Name));
                    // The approval message appears when the approver box is ticked but the posted
                    // approver string is empty; TempData carries it across the redirect.
                    if (model.approver && string.IsNullOrEmpty(model.mst_terminal.approver))
                    {
                        TempData["Message"] = IRResource.approveTerminalMessage;
                    }
                    ViewBag.Message = string.Format(IRResource.MSG_UPDATE_SUCCESS, IRResource.terminal);
                    return RedirectToAction("DetailsTerm", new { id = model.mst_terminal.term_id });
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", string.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.terminal));
                    MakeTermEditData(ref model);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            MakeTermEditData(ref model);
            return PartialView(model);
        }
        #endregion

        #region 共通メソッド
        /// <summary>
        /// Fills the fields a form needs that are not posted back: the approver flag from
        /// mst_terminal, the full terminal type list (built with false as second argument, unlike
        /// the list filter) and the MobileIron, Scandit and FreeDraw flags from the license.
        /// Exceptions are rethrown to the calling action, whose catch reports them.
        /// </summary>
        private void MakeTermEditData(ref SystemTermEditModel model)
        {
            try
            {
                model.approver = string.IsNullOrEmpty(model.mst_terminal.approver) ? false : true;
                SelectListData list = new SelectListData(cm);
                List<SelectListExItem> items = list.GetList(typeof(TermTypeOptions), false);//端末タイプリスト

                model.termTypeList = new SelectListEx(items, "Value", "Text", model.term_type);//選択リスト

                License license = new License(cm);
                model.IsMobileIron = model.IsMobileIron = license.IsUseMobileIron(cm);
                model.ScanditEnable = license.LicenseBase.Scandit;
                model.IsFreeDrawOnly = license.LicenseBase.FreeDrawOnly;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up a user from a directly typed id and returns "id,name" as a JSON string only
        /// when the search yields exactly one user whose user_id equals the input; e.g. "A100"
        /// matching one user A100 gives "A100," followed by the name. Blank input, no match or
        /// several matches return "".
        /// </summary>
        public JsonResult SearchUserDirect(string id)
        {
            if (!Request.IsAjaxRequest())
            {
                // Non-Ajax calls get the same empty string as a failed lookup.
                return Json("", JsonRequestBehavior.AllowGet);
            }
            SearchUserModel model = new SearchUserModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                model.searchId = id;

                // The search runs even for blank input, but its result is only used when id has
                // content.
                List<mst_user> users = sr.SearchUser(model);
                if (!string.IsNullOrWhiteSpace(id))
                {
                    if (users.Count == 1)
                    {
                        mst_user user = users.First();
                        // The single result is used only if its id equals the input exactly, case
                        // included.
                        if (user.user_id == id)
                        {
                            return Json(user.user_id + "," + user.user_name, JsonRequestBehavior.AllowGet);
                        }
                    }
                }
                return Json("", JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Errors are logged and return the same empty string as no match.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return Json("", JsonRequestBehavior.AllowGet);

            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }
        #endregion
    }
}

/*
 * Serves the pages for binder definitions and for the binders built from them. It lists
 * definitions, edits a definition and its mapping from source to summary forms, creates binders
 * through a generation that runs in steps, and lists, deletes and shows created binders. Each
 * action works through one BinderRepository bound to the ConnectionManager made in the
 * constructor, and disposes that manager before it returns. State that must survive between
 * requests is kept in the session under the SESSION_BINDER_* keys. Binder creation runs in order:
 * Create GET, Create POST with PREPARE, repeated AJAX posts to GenerateNext until Finished, then
 * Create POST with REGIST.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using System.Xml.Linq;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Auth;
using System.Configuration;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// These filters apply to every action in addition to the per-action attributes, so the role
    /// checks inside each action come after whatever these filters decide.
    /// </summary>
    [SessionExpireFilter]
    [FilterTabLicense]
    [UnavailableFreeDrawOnlyFilter]
    public class BinderController : Controller
    {
        /// <summary>
        /// Used for one action only. The repository, SelectListData, BinderDefManager and
        /// ConMasUtility calls in that action all go through it, and the action's finally block, or
        /// its non-AJAX branch, disposes it.
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// Created once per controller instance over cm, and used for the database reads,
        /// validation and generation work each action needs.
        /// </summary>
        BinderRepository br;

        #region セッション名
        /// <summary>
        /// Holds the last definition search, paging and sort. IndexList writes it, and Index and
        /// IndexList read it back when act is BACK_INDEX.
        /// </summary>
        private const string SESSION_BINDER_INDEX_MODEL = "SESSION_BINDER_INDEX_MODEL";
        /// <summary>
        /// Written by the Details POST just before the mapping view is shown. It is read by the
        /// Mapping POST and by the Details GET when act is BACK_INDEX.
        /// </summary>
        private const string SESSION_BINDER_EDIT_MODEL = "SESSION_BINDER_EDIT_MODEL";
        /// <summary>
        /// Written by the Create GET, by PREPARE and after every GenerateNext step. The Create POST
        /// reads ids and forms from it, and REGIST saves it as a whole.
        /// </summary>
        private const string SESSION_BINDER_CREATE_MODEL = "SESSION_BINDER_CREATE_MODEL";
        /// <summary>
        /// Holds the last binder list state for one definition. Both BinderList actions write it,
        /// and a BACK_INDEX request reads it back.
        /// </summary>
        private const string SESSION_BINDER_LIST_MODEL = "SESSION_BINDER_LIST_MODEL";
        /// <summary>
        /// Holds the generation counters, file lists and date lists. PREPARE writes it and each
        /// GenerateNext call advances it.
        /// </summary>
        private const string SESSION_BINDER_AUTO_GENRATE_DATA = "SESSION_BINDER_AUTO_GENRATE_DATA";
        #endregion

        /// <summary>
        /// Delegates with null, so every path goes through the constructor below that opens the
        /// connection.
        /// </summary>
        public BinderController() : this(null) { }
        public BinderController(BinderRepository br)
        {
            // A new ConnectionManager is opened for each controller instance. Every action
            // disposes it in finally, so one instance serves only one action call. The br argument
            // is not used.
            if (cm == null)
            {
                // The connection string is looked up by the name in Common.DB_CONNECTION_NAME. If
                // no entry has that name, the indexer returns null and reading ConnectionString
                // throws, so the controller cannot be created.
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                // The connection is obtained here, before any action runs. Actions that end at
                // once with RoleError or EmptyResult have already opened it.
                cm.GetConnection();
            }

            // The repository shares the same cm that each action disposes at its end.
            this.br = new BinderRepository(cm);
        }

        // 一覧
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(string act, BinderMasterIndexModel model)
        {
            // Every path out of this try, including the role error return, passes through finally,
            // so cm is disposed exactly once.
            try
            {
                MvcApplication.logger.Debug("Start");

                // Reading the list needs only the read role.
                if (!Common.IsBinderRoleRead()) return View("RoleError");

                // The stored model replaces the bound one as a whole, so search fields, paging and
                // sort all come back as they were. When nothing is stored, the bound model is
                // kept.
                if (act == "BACK_INDEX" && Session[SESSION_BINDER_INDEX_MODEL] != null)
                {
                    model = (BinderMasterIndexModel)Session[SESSION_BINDER_INDEX_MODEL];
                }

                // An empty act keeps whatever Act the stored or bound model already carries.
                if (!string.IsNullOrEmpty(act)) model.Act = act;

                // Only the search form choices are built here. Index loads no binder rows;
                // IndexList returns them.
                model.CreateSearchBinderTypeList();

                return View(model);
            }
            catch (Exception ee)
            {
                // The error is logged with the client host name, and the generic server error
                // message is added at model level.
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                // The same view is returned with the model as it was at the point of failure, so
                // the user keeps the entered search.
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [ValidateAntiForgeryToken]
        public ActionResult IndexList(BinderMasterIndexModel model)
        {
            // Only AJAX requests are served. Any other request gets an EmptyResult, and its else
            // branch disposes cm itself because the finally below covers only the try.
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The read role is checked for every act first. Delete and copy then each need
                    // their own extra role, so a read-only user can search and page but cannot
                    // change data.
                    if (!Common.IsBinderRoleRead()) return View("RoleError");

                    // Act chooses an optional side effect before the list is reloaded. Any value
                    // other than DELETE or COPY only reloads.
                    switch (model.Act)
                    {
                        case "DELETE":
                            if (!Common.IsBinderRoleDelete()) return View("RoleError");
                            // The definition named by TargetBinderMasterId is deleted before the
                            // list query below, so the page returned reflects the deletion.
                            br.DeleteBinder(model.TargetBinderMasterId);
                            break;
                        case "COPY":
                            if (!Common.IsBinderRoleSetting()) return View("RoleError");
                            // The copy is recorded with the current user's id and the client host
                            // name.
                            br.CopyBinder(model.TargetBinderMasterId, Common.GetUserID(base.User.Identity.Name), Request.UserHostName);
                            break;
                        default:
                            break;
                    }

                    // Any other action, such as a new search or sort, goes back to the first page.
                    // Paging, delete and copy keep the current page.
                    if (!(new[] { "PAGE", "BACK_INDEX", "DELETE", "COPY" }).Contains<string>(model.Act))
                    {
                        model.PageIndex = 0;
                    }
                    else if (model.Act == "BACK_INDEX")
                    {
                        // Only page index, page size and sort are taken from the stored model. The
                        // posted search fields stay as sent.
                        if (Session[SESSION_BINDER_INDEX_MODEL] != null)
                        {
                            model.PageIndex = ((BinderMasterIndexModel)Session[SESSION_BINDER_INDEX_MODEL]).PageIndex;
                            model.PageSize = ((BinderMasterIndexModel)Session[SESSION_BINDER_INDEX_MODEL]).PageSize;
                            model.SortColumn = ((BinderMasterIndexModel)Session[SESSION_BINDER_INDEX_MODEL]).SortColumn;
                            model.SortDirection = ((BinderMasterIndexModel)Session[SESSION_BINDER_INDEX_MODEL]).SortDirection;
                        }
                    }

                    // A page size of 0 means none was chosen, so the first DEFAULT_PAGE_SIZE row
                    // is used. If there is no row, First throws.
                    model.PageSize = model.PageSize != 0 ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                    // The page size choices are rebuilt on every request, with the model's page
                    // size marked as selected.
                    var sld = new SelectListData(cm);
                    var sl = sld.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                    model.PageSizeList = new SelectListEx(sl, "Value", "Text", model.PageSize);

                    // Without a posted sort, the list is ordered by last update time, newest
                    // first.
                    model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                    model.SortDirection = model.SortDirection ?? "DESC";
                    // The rows are fetched for the current user and the session's locale, using
                    // the model's search, paging and sort values.
                    model.BinderMasterList = br.GetBinderMasterList(model, Common.GetUserID(base.User.Identity.Name), Common.getLocal(Session));

                    // The stored model is what BACK_INDEX restores.
                    Session.Add(SESSION_BINDER_INDEX_MODEL, model);

                    // Only the list fragment is returned, as a partial view.
                    return PartialView(model);
                }
                catch (Exception ee)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ee);
                    ModelState.AddModelError("", IRResource.serverError);

                    // On error the partial view is still returned with the error message, so the
                    // AJAX caller gets markup and not an error status.
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                // A non-AJAX request does nothing else; the connection opened by the constructor
                // is closed here.
                if (cm != null) cm.Dispose();
                return new EmptyResult();
            }
        }

        /// <summary>
        /// With the default binderMasterId of -1 and no BACK_INDEX, nothing is loaded, and the view
        /// gets a model holding only the id, action and controller names.
        /// </summary>
        public ActionResult Details(int binderMasterId = -1, string act = "")
        {
            // The model is created before try, so the catch block can still return a view with the
            // requested id.
            var model = new BinderMasterEditModel()
            {
                BinderDefId = binderMasterId
            };
            try
            {
                MvcApplication.logger.Debug("Start");

                // Viewing the edit form already needs the setting role, not only read.
                if (!Common.IsBinderRoleSetting()) return View("RoleError");

                // These names are stored on the model for the view.
                model.ActionName = "Details";
                model.ControllerName = "Binder";

                // BACK_INDEX restores the unsaved edits kept by the Details POST instead of
                // rereading the database. If nothing is stored, the form keeps only the id.
                if (act == "BACK_INDEX")
                {
                    if (Session[SESSION_BINDER_EDIT_MODEL] != null)
                    {
                        model.BinderName = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).BinderName;
                        model.BinderType = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).BinderType;
                        model.EditStatusType = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).EditStatusType;
                        model.SrcDefTops = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).SrcDefTops;
                        model.DestDefTops = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DestDefTops;
                        model.HasBinderMapping = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).HasBinderMapping;
                    }
                }
                else if (binderMasterId > 0)
                {
                    // For a positive id, the definition's name, type and edit status seed the form
                    // from the database.
                    var binderDef = BinderDefManager.SelectById(cm, binderMasterId);
                    model.BinderName = binderDef.BinderName;
                    model.BinderType = binderDef.BinderType;
                    model.EditStatusType = binderDef.EditStatusType;
                    // Source forms are sorted by def_top_id. Summary forms keep the order the
                    // repository returns.
                    model.SrcDefTops = br.GetSrcDefTop(binderMasterId).OrderBy(def => def.def_top_id).ToList();
                    model.DestDefTops = br.GetDestDefTop(binderMasterId).ToList();
                    // HasBinderMapping records whether a saved mapping already exists for this
                    // definition.
                    model.HasBinderMapping = br.HasDefMapping(binderMasterId);
                }

                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                // The connection is disposed whichever way the action returned.
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Details(BinderMasterEditModel model)
        {
            try
            {
                // This POST handles both the plain save and the move to the mapping step.
                // Model.Act tells them apart near the end.
                MvcApplication.logger.Debug("Start");

                model.ActionName = "Details";
                model.ControllerName = "Binder";

                // The same setting role as the GET is required to post the form.
                if (!Common.IsBinderRoleSetting()) return View("RoleError");

                // Act is cleared on each early return, so the redisplayed form carries no pending
                // SAVE or mapping choice.
                if (!ModelState.IsValid)
                {
                    model.Act = string.Empty;
                    return View(model);
                }

                // DestDefTops[0] is read before the empty rows are filtered out. Prohibited
                // editing is rejected when the summary form has calculated clusters.
                if (br.ExistCalculateCluster(model.DestDefTops[0].def_top_id) && model.EditStatusType == (int)EditStatusTypeEnum.EditStatusProhibit)
                {
                    ModelState.AddModelError("EditStatusType", IRResource.EditStatusTypeError);
                    model.Act = string.Empty;
                    return View(model);
                }

                // Source forms are sorted by id, as in the GET, so the saved order and later
                // comparisons stay stable.
                model.SrcDefTops = model.SrcDefTops.Where(def => def.def_top_id > 0).OrderBy(def => def.def_top_id).ToList();
                // Summary rows with an id of 0 or less are dropped, and the posted order is kept.
                model.DestDefTops = model.DestDefTops.Where(def => def.def_top_id > 0).ToList();

                // 選択DEF入力チェック
                var valResults = br.ValidateDefReport(model, Common.GetUserID(base.User.Identity.Name));
                // Each ValidationResult adds one model error per member name, so a result with no
                // member names adds nothing. Any error stops the post here, before MakeDefData
                // runs.
                if (valResults != null && valResults.Count() > 0)
                {
                    foreach (var result in valResults)
                    {
                        foreach (string memName in result.MemberNames)
                        {
                            ModelState.AddModelError(memName, result.ErrorMessage);
                        }
                    }
                    model.Act = string.Empty;
                    return View(model);
                }

                // MakeDefData fills work_report_type, so the binder type checks below have to come
                // after it.
                br.MakeDefData(model);

                // A daily binder needs a daily source and a weekly summary. A weekly binder needs
                // a daily source and a monthly summary.
                if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily)
                {
                    // Only the first source form and the first summary form are checked against
                    // the binder type. A general binder skips these checks.
                    if (model.SrcDefTops[0].work_report_type != (int)WorkReportTypeEnum.Daily)
                    {
                        ModelState.AddModelError("", string.Format(IRResource.MessageInvalidSrcReportType, IRResource.DailyReport));
                    }
                    if (model.DestDefTops[0].work_report_type != (int)WorkReportTypeEnum.Weekly)
                    {
                        ModelState.AddModelError("", string.Format(IRResource.MessageInvalidDestReportType, IRResource.WeeklyReport));
                    }
                }
                else if (model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
                {
                    if (model.SrcDefTops[0].work_report_type != (int)WorkReportTypeEnum.Daily)
                    {
                        ModelState.AddModelError("", string.Format(IRResource.MessageInvalidSrcReportType, IRResource.DailyReport));
                    }
                    if (model.DestDefTops[0].work_report_type != (int)WorkReportTypeEnum.Monthly)
                    {
                        ModelState.AddModelError("", string.Format(IRResource.MessageInvalidDestReportType, IRResource.MonthlyReport));
                    }
                }

                // The type checks above only collect errors, so both messages can appear together
                // before this single return.
                if (!ModelState.IsValid)
                {
                    model.Act = string.Empty;
                    return View(model);
                }

                // SAVE stores the definition without the mapping and returns to the index. Any
                // other act goes on to the mapping screen with the saved mapping merged in.
                if (model.Act == "SAVE")
                {
                    // The save is recorded with the current user's id and the client host name.
                    br.UpdateWithoutMapping(model, Common.GetUserID(User.Identity.Name), Request.UserHostName);

                    // The redirect passes BACK_INDEX, so the index restores its stored search and
                    // paging.
                    return RedirectToAction("Index", new { act = "BACK_INDEX" });
                }
                else
                {
                    // For the mapping step the model is stored in the session. The Mapping POST
                    // takes the forms, sheets and clusters from it, not from posted fields.
                    br.MergeSavedMapping(model);

                    Session.Add(SESSION_BINDER_EDIT_MODEL, model);

                    return View("Mapping", model);
                }
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                // Act is cleared so the redisplay after a server error starts with no pending
                // action.
                model.Act = string.Empty;
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Mapping(BinderMasterEditModel model)
        {
            try
            {
                // This POST saves the mapping edited on the screen that the Details POST showed.
                MvcApplication.logger.Debug("Start");

                if (!Common.IsBinderRoleSetting()) return View("RoleError");

                // Without the stored edit model the forms and clusters cannot be restored, so an
                // error is logged and the request stops here.
                if (Session[SESSION_BINDER_EDIT_MODEL] == null)
                {
                    MvcApplication.logger.Error("Session[SESSION_BINDER_EDIT_MODEL] is not exist.");
                    ModelState.AddModelError("", IRResource.serverError);
                    model.Act = string.Empty;
                    return View();
                }

                // The binder name, edit status, forms, sheets, clusters and columns come from the
                // session. BinderType, Act and BinderMapping come from the post.
                model.BinderName = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).BinderName;
                model.EditStatusType = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).EditStatusType;
                model.SrcDefTops = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).SrcDefTops;
                model.DestDefTops = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DestDefTops;
                model.DefSheets = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DefSheets;
                model.DefClusters = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DefClusters;
                model.DefColumns = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DefColumns;

                (model.BinderMapping.Where(m => m.SrcDefTopOrg == 0)).ToList().ForEach(m => { m.ReadOnly = -1; });

                // The daily report cluster is restored from the session only for daily and weekly
                // binders. A general binder keeps the posted value.
                if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily || model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
                    model.DailyReportCluster = ((BinderMasterEditModel)Session[SESSION_BINDER_EDIT_MODEL]).DailyReportCluster;

                // CLEAR_SAVE saves an empty mapping and skips the mapping checks.
                if (model.Act == "CLEAR_SAVE")
                    model.BinderMapping = new List<BinderDefMapping>();

                if (model.Act != "CLEAR_SAVE")
                {
                    // DEF同期チェック
                    var valResults = br.ValidateMapping(model);
                    // As in the Details POST, each error is added once per member name, and the
                    // mapping view is shown again without saving.
                    if (valResults != null && valResults.Count() > 0)
                    {
                        foreach (var result in valResults)
                        {
                            foreach (string memName in result.MemberNames)
                            {
                                ModelState.AddModelError(memName, result.ErrorMessage);
                            }
                        }
                        model.Act = string.Empty;
                        return View(model);
                    }
                }

                // Upsert receives the whole model, including BinderMapping, which is an empty list
                // for CLEAR_SAVE. It is recorded with the user id and host name.
                br.Upsert(model, Common.GetUserID(base.User.Identity.Name), Request.UserHostName);

                // After saving, the browser goes back to the index with its stored search and
                // paging restored.
                return RedirectToAction("Index", new { act = "BACK_INDEX" });
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                model.Act = string.Empty;
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// binderMasterId is required. createType is given only when the user switches the creation
        /// mode on this screen.
        /// </summary>
        public ActionResult Create(int binderMasterId, int? createType)
        {
            var model = new BinderReportCreateModel()
            {
                BinderDefId = binderMasterId
            };
            try
            {
                MvcApplication.logger.Debug("Start");

                // Creating binders needs the setting role.
                if (!Common.IsBinderRoleSetting()) return View("RoleError");

                model.ActionName = "Create";
                model.ControllerName = "Binder";

                // The definition is read from the database on every request. createType only
                // chooses the mode.
                var binderDef = BinderDefManager.SelectById(cm, binderMasterId);
                // Without createType the mode starts as new, and SetInitialCondition may change it
                // below.
                model.CreateType = createType.HasValue ? createType.Value : (int)BinderCreateTypeEnum.BinderCreateTypeNew;
                model.BinderDefId = binderDef.BinderDefId;
                model.BinderType = binderDef.BinderType;
                model.EditStatusType = binderDef.EditStatusType;
                model.SrcDefTops = br.GetSrcDefTop(binderMasterId).OrderBy(def => def.def_top_id).ToList();
                model.DestDefTops = br.GetDestDefTop(binderMasterId).ToList();
                // BinderSetCount is kept as a string with a starting value of "1". The POST parses
                // it with int.Parse.
                model.BinderSetCount = "1";
                // HasBinderMapping records whether the definition has a saved mapping.
                model.HasBinderMapping = br.HasDefMapping(binderMasterId);

                // The saved creation conditions are used only on first entry. A createType in the
                // query means the user switched mode, and the defaults are kept.
                if (!createType.HasValue)
                {
                    SetInitialCondition(model, binderDef.BinderCreateCondition);
                }

                // This snapshot is what the POST Create reads its definition ids and forms from.
                // Without it the POST fails with a server error.
                Session.Add(SESSION_BINDER_CREATE_MODEL, model);
                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);
                // On error the snapshot is not stored in the session, so a following POST would
                // find it missing and show the server error.
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        // 自動生成レポート作成条件保存から「バインダー作成」への初期値セット
        private void SetInitialCondition(BinderReportCreateModel model, string createCondition)
        {
            // The saved condition is XML under a "binder" element. A missing element or a value
            // that fails to parse leaves the model default in place, but badly formed XML makes
            // XElement.Parse throw.
            if (string.IsNullOrEmpty(createCondition)) return;

            var xml = XElement.Parse(createCondition);
            var binderCondition = xml.Element("binder");
            if (binderCondition == null) return;

            // The creation mode and set count are restored only for general binders. For daily and
            // weekly binders the POST sets the set count itself.
            if (model.BinderType == (int)BinderTypeEnum.BinderTypeGeneral)
            {
                // 作成方法
                int createType;
                // Only the new and edit create types are accepted. Any other number is ignored.
                if (binderCondition.Element("createType") != null && !string.IsNullOrEmpty(binderCondition.Element("createType").Value)
                    && int.TryParse(binderCondition.Element("createType").Value, out createType) &&
                    (createType == (int)BinderCreateTypeEnum.BinderCreateTypeNew || createType == (int)BinderCreateTypeEnum.BinderCreateTypeEdit))
                {
                    model.CreateType = createType;
                }

                // バインダー作成数
                if (model.CreateType == (int)BinderCreateTypeEnum.BinderCreateTypeNew && binderCondition.Element("binderSetCount") != null
                    && !string.IsNullOrEmpty(binderCondition.Element("binderSetCount").Value))
                {
                    // The set count is only restored in new mode, because the POST forces it to 1
                    // otherwise.
                    model.BinderSetCount = binderCondition.Element("binderSetCount").Value;
                }
            }

            // バインダー名前指定
            if (binderCondition.Element("binderName") != null && !string.IsNullOrEmpty(binderCondition.Element("binderName").Value))
            {
                // An empty saved name leaves the default name unchanged.
                model.BinderName = binderCondition.Element("binderName").Value;
            }

            // ラベル
            if (binderCondition.Element("label") != null)
            {
                // The label settings are read from a nested "label" element.
                var binderLabel = binderCondition.Element("label");

                if (binderLabel.Element("isLabelCreate") != null)
                {
                    // Values other than "0" and "1" leave IsLabelCreate unchanged.
                    if (binderLabel.Element("isLabelCreate").Value == "0") model.IsLabelCreate = false;
                    else if (binderLabel.Element("isLabelCreate").Value == "1") model.IsLabelCreate = true;
                }

                // Label ids are restored only when label creation is on, whether it came from the
                // model default or from the saved flag just read.
                if (model.IsLabelCreate)
                {
                    int labelId;
                    if (binderLabel.Element("upperLabelId") != null && !string.IsNullOrEmpty(binderLabel.Element("upperLabelId").Value)
                        && int.TryParse(binderLabel.Element("upperLabelId").Value, out labelId))
                    {
                        model.UpperLabelId = labelId;
                    }
                    int iconId;
                    if (binderLabel.Element("labelIconId") != null && !string.IsNullOrEmpty(binderLabel.Element("labelIconId").Value)
                        && int.TryParse(binderLabel.Element("labelIconId").Value, out iconId))
                    {
                        model.LabelIconId = iconId;
                    }
                }
            }

            // Period and exclusion settings are read only for daily and weekly binders. A general
            // binder ignores them.
            if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily || model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
            {
                // 期間
                if (binderCondition.Element("report") != null)
                {
                    var binderReport = binderCondition.Element("report");

                    // 年
                    int year;
                    // The year must be 1970 to 9999 and the month 1 to 12, so out-of-range saved
                    // values are ignored.
                    if (binderReport.Element("year") != null && !string.IsNullOrEmpty(binderReport.Element("year").Value)
                        && int.TryParse(binderReport.Element("year").Value, out year)
                        && year >= 1970 && year <= 9999)
                    {
                        model.ReportYear = year;
                    }
                    // 月
                    int month;
                    if (binderReport.Element("month") != null && !string.IsNullOrEmpty(binderReport.Element("month").Value)
                        && int.TryParse(binderReport.Element("month").Value, out month)
                        && month >= 1 && month <= 12)
                    {
                        model.ReportMonth = month;
                    }
                    // Only daily binders use a start weekday, so a weekly binder leaves
                    // ReportStartWeek at its default.
                    if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily)
                    {
                        // 週
                        int week;
                        // The weekday is 0 to 6, with 0 as the first. The start week is used only
                        // by daily binders.
                        if (binderReport.Element("startWeek") != null && !string.IsNullOrEmpty(binderReport.Element("startWeek").Value)
                            && int.TryParse(binderReport.Element("startWeek").Value, out week)
                            && week >= 0 && week <= 6)
                        {
                            model.ReportStartWeek = week;
                        }
                    }
                }

                if (binderCondition.Element("excludes") != null)
                {
                    // Each exclude entry is tested against all three types on its own. Several
                    // entries can set different flags, and a later type 2 entry overwrites
                    // ExcludeDates.
                    foreach (var exclude in binderCondition.Element("excludes").Elements("exclude"))
                    {
                        // 曜日選択
                        if (exclude.Element("type") != null && exclude.Element("type").Value == "1" &&
                            exclude.Element("week") != null)
                        {
                            model.IsExcludeWeeks = true;

                            // Weekdays are listed with commas. Entries that are empty, not numbers
                            // or outside 0 to 6 are skipped, so "1,,9,3" marks only 1 and 3.
                            var weeks = exclude.Element("week").Value.Split(',');
                            foreach (var week in weeks)
                            {
                                int w;
                                if (!String.IsNullOrEmpty(week) && int.TryParse(week, out w) && w >= 0 && w <= 6)
                                {
                                    // ExcludeWeeks is indexed by the weekday number. The 0 to 6
                                    // check keeps the index inside seven entries.
                                    model.ExcludeWeeks[w] = true;
                                }
                            }
                        }
                        // 日付選択
                        if (exclude.Element("type") != null && exclude.Element("type").Value == "2" &&
                            exclude.Element("date") != null)
                        {
                            model.IsExcludeDates = true;
                            // The excluded dates are copied as raw text and are not parsed here.
                            model.ExcludeDates = exclude.Element("date").Value;
                        }
                        // 祝日選択
                        if (exclude.Element("type") != null && exclude.Element("type").Value == "3")
                        {
                            // A type 3 entry needs no child elements; its presence alone turns
                            // holiday exclusion on.
                            model.IsExcludeHoliday = true;
                        }
                    }
                }
            }

            // With no FileSelect the CALCULATE_DEFAULT setting is not read at all.
            if (model.FileSelect != null)
            {
                // When the CALCULATE_DEFAULT setting is "0", calculation is turned off for the
                // file selection.
                if (ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION", "CALCULATE_DEFAULT", String.Empty) == "0") model.FileSelect.IsCalculateEnable = false;
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(BinderReportCreateModel model)
        {
            try
            {
                // This POST handles three cases by Act: PREPARE sets up generation, REGIST saves
                // the generated binders, and any other value redisplays the form.
                MvcApplication.logger.Debug("Start");

                // The role is checked before the set count is adjusted and the form is validated.
                if (!Common.IsBinderRoleSetting()) return View("RoleError");

                model.ActionName = "Create";
                model.ControllerName = "Binder";

                // Only a new general binder may create more than one set. The edit mode and the
                // daily and weekly types are fixed at 1, and for daily binders this is recomputed
                // further down.
                if (model.CreateType == (int)BinderCreateTypeEnum.BinderCreateTypeEdit || model.BinderType != (int)BinderTypeEnum.BinderTypeGeneral)
                    model.BinderSetCount = "1";

                // Validation runs after the set count is forced to "1", so an invalid posted count
                // cannot block edit mode or the daily and weekly types.
                if (!ModelState.IsValid)
                {
                    model.Act = string.Empty;
                    return View(model);
                }

                // The GET snapshot is required. Without it the request stops with a logged error
                // and the server error message.
                if (Session[SESSION_BINDER_CREATE_MODEL] == null)
                {
                    MvcApplication.logger.Error("Session[SESSION_BINDER_CREATE_MODEL] is not exist.");
                    ModelState.AddModelError("", IRResource.serverError);
                    model.Act = string.Empty;
                    return View();
                }

                // The definition ids and the source and summary forms come from the GET snapshot
                // in the session, not from posted fields, so they match what was loaded.
                model.BinderDefId = ((BinderReportCreateModel)Session[SESSION_BINDER_CREATE_MODEL]).BinderDefId;
                model.EditStatusType = ((BinderReportCreateModel)Session[SESSION_BINDER_CREATE_MODEL]).EditStatusType;
                model.SrcDefTops = ((BinderReportCreateModel)Session[SESSION_BINDER_CREATE_MODEL]).SrcDefTops;
                model.DestDefTops = ((BinderReportCreateModel)Session[SESSION_BINDER_CREATE_MODEL]).DestDefTops;
                // Rows whose id is 0 or less are empty placeholders from the form and are dropped.
                model.SrcRepTops = model.SrcRepTops.Where(rep => rep.rep_top_id > 0).ToList();
                model.DestRepTops = model.DestRepTops.Where(rep => rep.rep_top_id > 0).ToList();

                // The user info, looked up with the session locale, is wrapped with the
                // application's HttpContext in a ConMasHttpContext that the repository's
                // generation calls receive.
                var userInfo = Common.GetUserInfo(Common.GetUserID(base.User.Identity.Name), Common.getLocal(Session));
                var app = this.HttpContext.GetService(typeof(HttpApplication)) as HttpApplication;
                var context = new ConMasHttpContext(app.Context, userInfo);

                switch (model.Act)
                {
                    case "PREPARE":
                        // 日報週報月報判定
                        string message;
                        // IsValidWorkReportType returns its reason through message, and that
                        // reason is shown as the model-level error.
                        if (!br.IsValidWorkReportType(model, out message))
                        {
                            ModelState.AddModelError("", message);
                            model.Act = string.Empty;
                            return View(model);
                        }

                        // クラスタ編集不可チェック
                        if (model.EditStatusType == (int)EditStatusTypeEnum.EditStatusProhibit && br.ExistCalculateCluster(model.DestDefTops[0].def_top_id))
                        {
                            ModelState.AddModelError("", IRResource.EditStatusTypeError);
                            model.Act = string.Empty;
                            return View(model);
                        }

                        // 作成数チェック
                        int MAX_CREATION = BinderConstants.DEFAULT_BINDER_COUNT_MAX;
                        int tmp_max; //DBから取得したバインダー作成上限数確認
                        if (int.TryParse(ConMasUtility.GetMstCommonValue(cm, "BINDER_SETTING", "BINDER_CREATE_COUNT_MAX", string.Empty), out tmp_max))
                        {
                            MAX_CREATION = tmp_max;
                        }
                        // int.Parse throws on non-numeric text, and that falls into the generic
                        // server error. Only the upper bound is checked here. The database setting
                        // BINDER_CREATE_COUNT_MAX overrides the default only when it parses as an
                        // int.
                        if (int.Parse(model.BinderSetCount) > MAX_CREATION)
                        {
                            ModelState.AddModelError(
                                "BinderSetCount",
                                string.Format(IRResource.ErrorRangeInt, 1, MAX_CREATION)
                            );
                            model.Act = string.Empty;
                            return View(model);
                        }

                        // 期間
                        if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily || model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
                        {
                            // The report dates and clusters are worked out first, because the date
                            // checks below read WorkReports after these calls.
                            br.SetReportDates(model);
                            br.SetDailyReportCluster(model);
                            br.SetDailyReportDestCluster(model);

                            if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily)
                            {
                                // A daily binder is checked per week row: each row needs 1 to 7
                                // dates. A weekly binder's single row allows up to 31. A row whose
                                // Dates is null is not counted.
                                for (int i = 0; i < model.WorkReports.Count; i++)
                                {
                                    if (model.WorkReports[i].Dates != null)
                                    {
                                        if (model.WorkReports[i].Dates.Count() == 0)
                                        {
                                            // The message goes on FromDate, and ToDate gets a
                                            // blank error, so both fields of the row are marked.
                                            ModelState.AddModelError(string.Format("WorkReports[{0}].FromDate", i), IRResource.MessageNotExistTargetDate);
                                            ModelState.AddModelError(string.Format("WorkReports[{0}].ToDate", i), " ");
                                        }
                                        else if (model.WorkReports[i].Dates.Count() > 7)
                                        {
                                            ModelState.AddModelError(string.Format("WorkReports[{0}].FromDate", i), string.Format(IRResource.MessageLimitDays, 7));
                                            ModelState.AddModelError(string.Format("WorkReports[{0}].ToDate", i), " ");
                                        }
                                    }
                                }
                                // 日報バインダーの作成数はWorkReportの配列数から算出
                                model.BinderSetCount = model.WorkReports.Where(wr => wr.Dates != null).Count().ToString();
                            }
                            else if (model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
                            {
                                // A weekly binder reads only WorkReports[0]. Its set count stays
                                // at the "1" set near the top of this action.
                                if (model.WorkReports[0].Dates.Count() == 0)
                                {
                                    ModelState.AddModelError("WorkReports[0].FromDate", IRResource.MessageNotExistTargetDate);
                                    ModelState.AddModelError("WorkReports[0].ToDate", " ");
                                }
                                else if (model.WorkReports[0].Dates.Count() > 31)
                                {
                                    ModelState.AddModelError("WorkReports[0].FromDate", string.Format(IRResource.MessageLimitDays, 31));
                                    ModelState.AddModelError("WorkReports[0].ToDate", " ");
                                }
                            }
                        }

                        if (!ModelState.IsValid)
                        {
                            model.Act = string.Empty;
                            return View(model);
                        }

                        // The temporary files for this run are managed under the current session
                        // id.
                        var tmpFileManager = new TemporaryFileManager(Session.SessionID);
                        var generateData = new BinderAutoGenerateData();
                        List<string> valMessages = new List<string>();

                        // A non-empty uploaded file is saved first, because PrepareGenerate then
                        // reads it through tmpFileManager. Without a file, the other overload gets
                        // the manager directly.
                        if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
                        {
                            tmpFileManager.SaveAsOriginalFile(Request.Files[0]);

                            // FileSelect.encoding is parsed as a number for PageCode, so it must
                            // hold numeric text. The other FileSelect options are copied one by
                            // one.
                            generateData.SrcGenerateData = new AutoGenerateData
                            {
                                Type = model.FileSelect.type,
                                PageCode = int.Parse(model.FileSelect.encoding),
                                FileManager = tmpFileManager,
                                IsUserMode = model.FileSelect.IsUserMode,
                                IsBottomLayer = model.FileSelect.IsBottomLayer,
                                DefaultMode = model.FileSelect.defaultMode,
                                HasToUpdateThumbnail = model.FileSelect.HasToUpdateThumbnail,
                                IsShowResultOnlyError = model.FileSelect.IsShowResultOnlyError,
                                IsCalculateEnable = model.FileSelect.IsCalculateEnable,
                                IsClusterThreshold = model.FileSelect.IsClusterThreshold
                            };

                            // 自動生成レポート作成（PDFファイル変換、分割、サムネイル作成、SRCレポート出力）
                            valMessages = br.PrepareGenerate(context, model, generateData);
                        }
                        else
                        {
                            // 自動生成レポート作成（PDFファイル変換、分割、サムネイル作成、SRCレポート出力）
                            valMessages = br.PrepareGenerate(context, model, generateData, tmpFileManager);
                        }

                        // Any message from PrepareGenerate stops PREPARE before the generation
                        // data is stored, so no run is started.
                        if (valMessages != null && valMessages.Count() > 0)
                        {
                            foreach (var msg in valMessages)
                            {
                                ModelState.AddModelError("", msg);
                            }

                            model.Act = string.Empty;
                            return View(model);
                        }

                        // 作成日付初期化
                        if (model.BinderType == (int)BinderTypeEnum.BinderTypeDaily || model.BinderType == (int)BinderTypeEnum.BinderTypeWeekly)
                        {
                            // This makes one date list per set, in the same order as the work
                            // reports that have dates.
                            generateData.ReportDateList = model.WorkReports.Where(wr => wr.Dates != null).Select(wr => wr.Dates).ToList();
                            // Every set is sized from the first set's date count at the start.
                            // GenerateNext updates SrcRepCountPerSet when it moves to each later
                            // set.
                            generateData.SrcRepCountPerSet = generateData.ReportDateList[0].Count();
                        }
                        else
                        {
                            generateData.SrcRepCountPerSet = 1;
                        }
                        // For example, a daily binder with weeks of 5, 7 and 3 dates gets
                        // BinderSetCount 3 and SrcRepCountPerSet 5, and GenerateNext later
                        // switches to 7 and then 3.
                        generateData.BinderSetCount = int.Parse(model.BinderSetCount);
                        generateData.BinderSetIndex = 0;
                        // This is kept at 1 because each set holds exactly one summary report.
                        // TotalCount depends on it.
                        generateData.DestRepCountPerSet = 1; // 複数指定不可

                        // The dialog starts at zero processed and takes its total from the same
                        // TotalCount that GenerateNext compares against.
                        model.ProcessingModalModel.ProcessedCount = 0;
                        model.ProcessingModalModel.TotalCount = generateData.TotalCount();
                        model.ProcessingModalModel.Finished = false;

                        // Any leftover data from an earlier run is dropped, so GenerateNext does
                        // not resume a stale run.
                        if (Session[SESSION_BINDER_AUTO_GENRATE_DATA] != null)
                        {
                            Session.Remove(SESSION_BINDER_AUTO_GENRATE_DATA);
                        }

                        // 自動生成用データをセッションに保存
                        Session.Add(SESSION_BINDER_AUTO_GENRATE_DATA, generateData);

                        // 作成日付をセッションに更新
                        Session.Add(SESSION_BINDER_CREATE_MODEL, model);

                        // "GENERATE" makes the view open the progress dialog, which drives
                        // GenerateNext.
                        model.Act = "GENERATE";
                        break;
                    case "REGIST":
                        // REGIST saves the session model that GenerateNext filled, not the posted
                        // one.
                        model = Session[SESSION_BINDER_CREATE_MODEL] as BinderReportCreateModel;

                        // Update saves the binders the generation steps built, using the same kind
                        // of request context as PREPARE.
                        br.Update(context, model);

                        // After saving, the browser returns to the definition index with its
                        // stored state.
                        return RedirectToAction("Index", new { act = "BACK_INDEX" });
                    default:
                        break;
                }

                // After PREPARE the view gets Act set to GENERATE. An unknown Act redisplays the
                // form as posted.
                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                // Act is cleared so the redisplay starts without a pending action.
                model.Act = string.Empty;
                // The model is reset after an error so the view does not show half-prepared
                // generation state.
                model.Initialize();
                return View(model);
            }
            finally
            {
                // The connection is disposed on every path, including the REGIST redirect.
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        public ActionResult GenerateNext()
        {
            // Only AJAX posts advance the generation. Any other request gets an EmptyResult and
            // disposes cm in the else branch.
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // Both objects must have been stored by PREPARE. The as casts give null if a
                    // key is missing or holds another type.
                    var model = Session[SESSION_BINDER_CREATE_MODEL] as BinderReportCreateModel;
                    var generateData = Session[SESSION_BINDER_AUTO_GENRATE_DATA] as BinderAutoGenerateData;

                    var userInfo = Common.GetUserInfo(Common.GetUserID(base.User.Identity.Name), Common.getLocal(Session));
                    // Each call does one unit of work and saves its progress to the session, so
                    // the progress dialog has to keep posting until Finished is true. The order is
                    // source reports for the current set, then the summary report, then the next
                    // set.
                    var app = this.HttpContext.GetService(typeof(HttpApplication)) as HttpApplication;
                    var context = new ConMasHttpContext(app.Context, userInfo);

                    // When a file was uploaded, SrcGenerateData holds the parsed data and source
                    // reports are built from it by index. Otherwise they are built from the split
                    // files in SrcFilePaths.
                    if (generateData.SrcGenerateData != null)
                    {
                        // A general binder with uploaded data has one source report per divided
                        // file. All of them go into model.ReportBinders as a whole, not into a
                        // single set.
                        if (model.BinderType == (int)BinderTypeEnum.BinderTypeGeneral && generateData.SrcGenerateDataIndex < generateData.SrcGenerateData.FileManager.DividedFilePaths.Count())
                        {
                            // バインダーのソース生成（自動生成用データから）
                            br.GenerateSrcReport(context, model.ReportBinders, generateData.SrcGenerateData, generateData.SrcGenerateDataIndex);
                            // GeneratedCount goes up by one for each report made in any branch. It
                            // is the value Finished compares with TotalCount.
                            generateData.GeneratedCount++;
                            // The next call takes the next divided file, until every divided file
                            // has a source report.
                            generateData.SrcGenerateDataIndex++;
                        }
                        else if (model.BinderType != (int)BinderTypeEnum.BinderTypeGeneral && generateData.SrcRepCountPerSetIndex < generateData.SrcRepCountPerSet)
                        {
                            // The filter must match the one Create used to build ReportDateList,
                            // where work reports whose Dates is null were dropped. If it differs,
                            // BinderSetIndex would point at a different set than the dates.
                            var workReports = model.WorkReports.Where(wr => wr.Dates != null).ToList();
                            // For example, with BinderSetIndex 1 and SrcRepCountPerSetIndex 2,
                            // this takes the third date of the second work report that has dates.
                            var targetDate = workReports[generateData.BinderSetIndex].Dates[generateData.SrcRepCountPerSetIndex];
                            // This maps the target date to the position of its divided file.
                            // IndexOf gives -1 when no divided file has that date, and that -1 is
                            // passed on unchanged.
                            var index = generateData.DividFileDateList.IndexOf(targetDate);

                            // バインダーのソース生成（自動生成用データから）
                            br.GenerateSrcReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.SrcGenerateData, index);
                            generateData.GeneratedCount++;
                            // When this index reaches SrcRepCountPerSet, the next call falls
                            // through to the summary report branch for this set.
                            generateData.SrcRepCountPerSetIndex++;
                        }
                        else if (generateData.DestIndex < generateData.DestRepCountPerSet)
                        {
                            // A general binder takes its summary file by DestIndex. Daily and
                            // weekly binders take it by set index, one summary file per set.
                            if (model.BinderType == (int)BinderTypeEnum.BinderTypeGeneral)
                            {
                                // 集計レポート作成（クラスタ集約）
                                br.GenerateDestReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.DestFilePaths[generateData.DestIndex], generateData.SrcGenerateData.IsClusterThreshold);
                            }
                            else
                            {
                                // 集計レポート作成（クラスタ集約）
                                br.GenerateDestReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.DestFilePaths[generateData.BinderSetIndex], generateData.ReportDateList[generateData.BinderSetIndex]);
                            }
                            // The summary step counts toward GeneratedCount like a source step.
                            generateData.GeneratedCount++;
                            generateData.DestIndex++;

                            // Once the set's summary reports are done (DestRepCountPerSet is 1),
                            // move to the next set. Counters are reset only while another set
                            // remains, so the final state keeps BinderSetIndex equal to
                            // BinderSetCount.
                            if (generateData.DestIndex >= generateData.DestRepCountPerSet)
                            {
                                // BinderSetIndex goes up even after the last set. The branch
                                // conditions then stop matching, and no further step is taken.
                                generateData.BinderSetIndex++;
                                if (generateData.BinderSetIndex < generateData.BinderSetCount)
                                {
                                    generateData.DestIndex = 0;

                                    if (generateData.ReportDateList != null)
                                    {
                                        //SRCレポートは自動生成データから出力するため、PDFファイルとしては分割されていない状態とする。
                                        generateData.SrcRepCountPerSetIndex = 0;
                                        // The next set may have a different number of dates, so
                                        // the per-set source count is read again for it.
                                        generateData.SrcRepCountPerSet = generateData.ReportDateList[generateData.BinderSetIndex].Count();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // SrcIndex goes up only after SrcRepCountPerSet reports have been made
                        // from one split file. For example, with 3 dates per set, source file 0 is
                        // used three times, once per date, before SrcIndex becomes 1.
                        if (generateData.SrcIndex < generateData.SrcFilePaths.Count())
                        {
                            // If SrcRepCountPerSet is 0, this call makes no report and the
                            // counters do not move.
                            if (generateData.SrcRepCountPerSetIndex < generateData.SrcRepCountPerSet)
                            {
                                DateTime? date = null;
                                if (generateData.ReportDateList != null)
                                {
                                    // A date exists only for daily and weekly binders. For a
                                    // general binder it stays null.
                                    date = generateData.ReportDateList[generateData.BinderSetIndex][generateData.SrcRepCountPerSetIndex];
                                }

                                // バインダーのソース生成（分割ファイルから）
                                br.GenerateSrcReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.SrcFilePaths[generateData.SrcIndex], date);
                                generateData.GeneratedCount++;
                                generateData.SrcRepCountPerSetIndex++;

                                if (generateData.SrcRepCountPerSetIndex >= generateData.SrcRepCountPerSet)
                                {
                                    generateData.SrcIndex++;
                                    generateData.SrcRepCountPerSetIndex = 0;
                                }
                            }
                        }
                        else if (generateData.DestIndex < generateData.DestRepCountPerSet)
                        {
                            // Without uploaded data, the general binder call passes no cluster
                            // threshold flag. Daily and weekly binders pass the set's date list.
                            if (model.BinderType == (int)BinderTypeEnum.BinderTypeGeneral)
                            {
                                // 集計レポート作成（クラスタ集約）
                                br.GenerateDestReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.DestFilePaths[generateData.DestIndex]);
                            }
                            else
                            {
                                // 集計レポート作成（クラスタ集約）
                                br.GenerateDestReport(context, model.ReportBinders[generateData.BinderSetIndex], generateData.DestFilePaths[generateData.BinderSetIndex], generateData.ReportDateList[generateData.BinderSetIndex]);
                            }
                            // As in the other branch, the summary step is counted and DestIndex
                            // moves on.
                            generateData.GeneratedCount++;
                            generateData.DestIndex++;

                            if (generateData.DestIndex >= generateData.DestRepCountPerSet)
                            {
                                generateData.BinderSetIndex++;
                                if (generateData.BinderSetIndex < generateData.BinderSetCount)
                                {
                                    // The split source files are reused for every set, so SrcIndex
                                    // goes back to 0 each time a new set starts.
                                    generateData.SrcIndex = 0;
                                    generateData.DestIndex = 0;

                                    if (generateData.ReportDateList != null)
                                    {
                                        // SrcRepCountPerSetIndex is already 0 here, because it was
                                        // reset when SrcIndex last moved on.
                                        generateData.SrcRepCountPerSet = generateData.ReportDateList[generateData.BinderSetIndex].Count();
                                    }
                                }
                            }
                        }
                    }

                    // Finished depends on an exact match with TotalCount. If a step makes no
                    // progress, for example when no branch matches, the dialog keeps polling.
                    var processing = new ProcessingModalModel
                    {
                        ProcessedCount = generateData.GeneratedCount,
                        TotalCount = generateData.TotalCount(),
                        Finished = generateData.GeneratedCount == generateData.TotalCount()
                    };

                    // The session objects are stored again after every step. The next poll reads
                    // this state to resume.
                    Session.Add(SESSION_BINDER_AUTO_GENRATE_DATA, generateData);
                    Session.Add(SESSION_BINDER_CREATE_MODEL, model);

                    // The partial view is the progress dialog content with the updated counts.
                    return PartialView("_ProcessingModal", processing);
                }
                catch (Exception ee)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ee);
                    ModelState.AddModelError("", IRResource.serverError);

                    // The status 500 with a JSON body tells the client script to stop polling and
                    // show ErrorMessage.
                    Response.StatusCode = 500;
                    // ErrorMessage carries the exception's own message, and the full exception is
                    // logged above.
                    return Json(new { ErrorMessage = ee.Message });
                }
                finally
                {
                    // The connection is disposed after each step, and the next poll gets a new
                    // controller and connection.
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                if (cm != null) cm.Dispose();
                return new EmptyResult();
            }
        }

        /// <summary>
        /// A GET lists the binders made from one definition. currentBinderRepId is passed through
        /// on the model.
        /// </summary>
        public ActionResult BinderList(int binderMasterId, string act, int? currentBinderRepId = null)
        {
            var model = new BinderListModel
            {
                BinderMasterId = binderMasterId,
                CurrentBinderRepId = currentBinderRepId
            };
            try
            {
                MvcApplication.logger.Debug("Start");

                // Listing binders needs only the read role.
                if (!Common.IsBinderRoleRead()) return View("RoleError");

                // BACK_INDEX replaces the whole model with the stored one, including its ids,
                // search, paging and sort. Any other act starts at page 0.
                if (act == "BACK_INDEX")
                {
                    if (Session[SESSION_BINDER_LIST_MODEL] != null)
                    {
                        model = (BinderListModel)Session[SESSION_BINDER_LIST_MODEL];
                    }
                }
                else
                {
                    model.PageIndex = 0;
                }

                model.CreateSearchBinderTypeList();

                // The default page size comes from BinderListModel, not from the DEFAULT_PAGE_SIZE
                // setting that IndexList reads.
                model.PageSize = model.PageSize != 0 ? model.PageSize : BinderListModel.DEFAULT_PAGE_SIZE;
                var sld = new SelectListData(cm);
                var sl = sld.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                // Page sizes above MAX_PAGE_SIZE are removed from the choices. Every Value must
                // parse as an int.
                sl.RemoveAll(r => int.Parse(r.Value) > BinderListModel.MAX_PAGE_SIZE);
                model.PageSizeList = new SelectListEx(sl, "Value", "Text", model.PageSize);

                // Without a stored or posted sort, binders are listed newest update first.
                model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                model.SortDirection = model.SortDirection ?? "DESC";

                // The definition name is read with the binderMasterId argument, even when the
                // model came from the session.
                var binderDef = BinderDefManager.SelectById(cm, binderMasterId);

                model.BinderMasterName = binderDef.BinderName;
                // The rows are fetched for the current user with the model's paging and sort.
                model.BinderList = br.GetBinderList(model, Common.GetUserID(base.User.Identity.Name));

                // The state is stored so that a later BACK_INDEX, such as the redirect after a
                // delete, returns to this page.
                Session.Add(SESSION_BINDER_LIST_MODEL, model);

                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult BinderList(BinderListModel model)
        {
            try
            {
                // The POST handles deletion, paging and new searches on the binder list.
                MvcApplication.logger.Debug("Start");

                if (!Common.IsBinderRoleRead()) return View("RoleError");

                switch (model.Act)
                {
                    case "DELETE":
                        // Without the delete role the request still redirects back, only without
                        // deleting.
                        if (Common.IsBinderRoleDelete())
                        {
                            br.DeleteBinderRep(
                                model.TargetBinderRepId,
                                Common.GetUserID(base.User.Identity.Name),
                                Common.getLocal(Session)
                            );
                        }
                        // The redirect goes through the GET with BACK_INDEX, so the list keeps its
                        // stored paging and sort after a delete.
                        return RedirectToAction("BinderList", new { binderMasterId = model.BinderMasterId, act = "BACK_INDEX" });
                    default:
                        break;
                }

                // Any act other than paging or returning, such as a new search, goes back to the
                // first page.
                if (!(new[] { "PAGE", "BACK_INDEX" }).Contains<string>(model.Act))
                {
                    model.PageIndex = 0;
                }
                else if (model.Act == "BACK_INDEX")
                {
                    if (Session[SESSION_BINDER_LIST_MODEL] != null)
                    {
                        // The session holds a BinderListModel. Casting it to
                        // BinderMasterIndexModel throws unless one derives from the other.
                        model.PageIndex = ((BinderMasterIndexModel)Session[SESSION_BINDER_LIST_MODEL]).PageIndex;
                        model.PageSize = ((BinderMasterIndexModel)Session[SESSION_BINDER_LIST_MODEL]).PageSize;
                        model.SortColumn = ((BinderMasterIndexModel)Session[SESSION_BINDER_LIST_MODEL]).SortColumn;
                        model.SortDirection = ((BinderMasterIndexModel)Session[SESSION_BINDER_LIST_MODEL]).SortDirection;
                    }
                }

                model.CreateSearchBinderTypeList();

                // The same default page size, page size choices and size limit as the GET are
                // applied.
                model.PageSize = model.PageSize != 0 ? model.PageSize : BinderListModel.DEFAULT_PAGE_SIZE;
                var sld = new SelectListData(cm);
                var sl = sld.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                sl.RemoveAll(r => int.Parse(r.Value) > BinderListModel.MAX_PAGE_SIZE);
                model.PageSizeList = new SelectListEx(sl, "Value", "Text", model.PageSize);

                model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                model.SortDirection = model.SortDirection ?? "DESC";
                // The rows are reloaded with the posted model's BinderMasterId. BinderMasterName
                // is not set in this action.
                model.BinderList = br.GetBinderList(model, Common.GetUserID(base.User.Identity.Name));

                // The result is stored for the next BACK_INDEX.
                Session.Add(SESSION_BINDER_LIST_MODEL, model);

                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Both ids are required and are placed on the model before try, so the error view can
        /// still show them.
        /// </summary>
        public ActionResult BinderDetails(int binderMasterId, int binderRepId)
        {
            var model = new BinderDetailsModel()
            {
                BinderDefId = binderMasterId,
                BinderRepId = binderRepId
            };
            try
            {
                MvcApplication.logger.Debug("Start");

                // Viewing one binder's details needs only the read role.
                if (!Common.IsBinderRoleRead()) return View("RoleError");

                // SetBinderDetailsData fills the rest of the model from the two ids.
                br.SetBinderDetailsData(model);

                return View(model);
            }
            catch (Exception ee)
            {
                MvcApplication.logger.Error(Request.UserHostName, ee);
                ModelState.AddModelError("", IRResource.serverError);

                // On error the view gets the model with only the ids and the server error message.
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

    }
}

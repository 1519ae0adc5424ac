/*
 * Runs the library screens of an ASP.NET MVC site: a paged document list with labels, a detail
 * form for documents kept as uploaded files, URLs or PDF-plus-irfd pairs, a per-group permission
 * grid, a change log, irfd revision history and several download actions. All of these share one
 * ConnectionManager that the constructor opens. Most actions dispose it in a finally block, and
 * Dispose closes it as well. Data that must outlive a request lives in Session: the last list
 * model, the document being edited with its temporary uploads, selections coming back from a
 * common picker, and unsaved group-role checkbox edits that are merged over database values when
 * saving. Edit mode first tries to take a document lock and falls back to the read-only view when
 * it cannot.
 */
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using ConMasManager.Controllers;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using Wellarix.Standard.Db;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using System.Data;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// Each action also makes its own library-role check. Most require at least one of the read,
    /// create, update or delete rights, plus a per-document HasLibraryRole test whenever a document
    /// id is involved.
    /// </summary>
    [SessionExpireFilter]
    [FilterTabLicense]
    public class LibraryController : Controller
    {
        /// <summary>
        /// One connection serves the repository, the SelectListData instances and the helper calls
        /// for the life of this controller. Action finally blocks dispose it, so nothing should use
        /// it after the action method returns.
        /// </summary>
        protected ConnectionManager cm;

        /// <summary>
        /// Repository for documents, labels, roles, locks and irfd revisions. It is built over cm
        /// unless a caller passes one to the constructor.
        /// </summary>
        private LibraryRepository lrr;

        /// <summary>
        /// Holds the LibraryEditModel between posts of the detail form, including the temp-file
        /// paths of uploads. It is removed when the list page opens and on a fresh Details entry.
        /// </summary>
        public const string SESSION_LIBRARY_EDIT_MODEL = "SESSION_LIBRARY_EDIT_MODEL";

        /// <summary>
        /// Holds the last LibraryIndexModel that IndexList rendered. BACK_INDEX reads filters,
        /// page, page size and sort back from it, and GET Index falls back to it when binding
        /// fails.
        /// </summary>
        private const string SESSION_LIBLARY_INDEX_MODEL = "LibraryIndexModel";
        /// <summary>
        /// Holds a List&lt;mst_group&gt; of role checkbox edits that are not yet saved, keyed by
        /// group_id across pages of the role grid.
        /// </summary>
        private const string SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY = "SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY";

        /// <summary>
        /// The MVC default controller factory uses this parameterless constructor; passing null
        /// makes the other constructor build a repository over the new connection.
        /// </summary>
        public LibraryController()
            : this(null)
        {

        }

        /// <summary>
        /// Opens the connection right away so actions and filters can use cm. The default
        /// repository is built over that same connection.
        /// </summary>
        public LibraryController(LibraryRepository lrr)
        {
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            this.lrr = lrr ?? new LibraryRepository(cm);
        }

        // unLockTable は UnLockFilter からアクションの前にも呼ばれるので、コンストラクタで作った接続はここで閉じる
        protected override void Dispose(bool disposing)
        {
            if (disposing && cm != null) cm.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Renders the list page shell; the rows come afterwards from IndexList. mode picks the
        /// library variant (ComLIb, RepLIb, ImageLib and others) and is copied into Mode, LabelMode
        /// and RetrunMode. controllerName, actionMethod and actionParam record where SelectIndex
        /// later sends the user back to.
        /// </summary>
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotification] 
        public ActionResult Index(string act, LibraryIndexModel model, LabelList.ReportMode mode = LabelList.ReportMode.ComLIb, string controllerName = "", string actionMethod = "", string actionParam = "")
        {

            try
            {
                MvcApplication.logger.Debug("Start");

                // Any one of the four library rights is enough to open the list; per-document
                // checks happen in the actions that touch a specific document.
                if (!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete())
                {
                    return View("RoleError");
                }

                LicenseManager license = new LicenseManager();
                // A FreeDrawOnly license may open every mode except RepLIb. The flag is also
                // copied into the model for the view to read.
                if (license.FreeDrawOnly && mode == LabelList.ReportMode.RepLIb)
                {
                    return View("RoleError");
                }
                model.IsFreeDrawOnly = license.FreeDrawOnly;

                // EditモデルClear
                if (Session[SESSION_LIBRARY_EDIT_MODEL] != null) Session.Remove(SESSION_LIBRARY_EDIT_MODEL);

                // ロケール情報設定
                Common.setLocaleSession(Session, cm);

                // When binding succeeds, the model is filled from the query values and rebuilt.
                // When it fails, the copy IndexList stored in Session is shown as it is, without
                // calling MakeIndexData.
                if (ModelState.IsValid)
                {
                    model.Mode = mode;
                    model.LabelMode = mode;

                    model.ControllerName = controllerName;
                    // TopId is the first comma-separated item of actionParam: "15,2" gives "15",
                    // and an empty actionParam gives an empty TopId.
                    model.TopId = !string.IsNullOrEmpty(actionParam) ? actionParam.Split(',')[0] : string.Empty;
                    model.RetrunMode = mode;
                    model.RetrunControllerName = controllerName;
                    model.RetrunActionMethod = actionMethod;
                    model.RetrunParam = actionParam;

                    // アクションによる処理
                    if (!string.IsNullOrEmpty(act))
                    {
                        model.Act = act;
                    }

                    switch (model.Act)
                    {
                        // BACK_INDEX is sent by the label POST redirect and by cancelling a
                        // create. It swaps in the whole session model so filters survive, then
                        // re-applies the current mode and license flag, since the stored model may
                        // have been saved under another mode. With no session copy it falls
                        // through to a normal build.
                        case "BACK_INDEX":
                            if (Session[SESSION_LIBLARY_INDEX_MODEL] != null)
                            {
                                model = (LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL];
                                model.Mode = mode;
                                model.LabelMode = mode;
                                model.IsFreeDrawOnly = license.FreeDrawOnly;
                                MakeIndexData(ref model);
                                return View(model);
                            }
                            break;
                        default:
                            break;
                    }

                    // The thumbnail cookie is read before the lists are built. It only affects
                    // ImageLib.
                    ReadLibraryIndexCookie(model);
                    MakeIndexData(ref model);
                }
                else
                {
                    // 「ファイル登録」「ファイル削除」などの一部例外エラー処理（ライブラリ一覧情報は画面情報でなくキャッシュ情報から取得する）
                    model = (LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL];
                }

                return View(model);
            }
            catch (Exception ex)
            {
                // Errors are logged with the client host and shown as a model-level message on the
                // same view.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                // Runs when the action returns its result, before the view is rendered. Views
                // therefore must not rely on cm being open.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// posted.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(LibraryIndexModel model)
        {
            // Handles the label dialog: it adds or deletes a label, then redirects to GET Index
            // with BACK_INDEX. The list state is restored from Session, and refreshing the browser
            // does not repeat the post.
            try
            {
                // Label管理 Add/Deleteによるステータス登録のバリエーションチェック
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // Validation only matters for adds. On failure the dialog's selected label
                    // becomes LabelID, Mode follows LabelMode, the lists are rebuilt and
                    // IsLabelError is set to "1" for the view.
                    if (!ModelState.IsValid)
                    {
                        model.LabelID = model.LabelSelectID;
                        model.Mode = model.LabelMode;
                        MakeIndexData(ref model);
                        model.IsLabelError = "1";
                        return View(model);
                    }
                }

                LabelRepository labelRep = new LabelRepository(cm);

                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // A missing or non-numeric LabelSelectID is passed to CreateLabel as -1.
                    // TryParse leaves 0 on failure, so the explicit reset is what turns it into
                    // -1.
                    int labelId = -1;
                    if (!int.TryParse(model.LabelSelectID, out labelId)) labelId = -1;

                    labelRep.CreateLabel(model.mst_label, model.LabelMode, model.LabelCreateMode, Common.GetUserID(User.Identity.Name), labelId);
                }
                else if (model.LabelAct == "LABEL_MANAGEMENT_DELETE")
                {
                    // Delete only runs when LabelSelectID parses. Otherwise nothing is deleted and
                    // the redirect still happens.
                    int labelId = -1;
                    if (int.TryParse(model.LabelSelectID, out labelId))
                    {
                        labelRep.Delete(model.LabelMode, labelId);
                    }
                }

                // The redirect carries LabelMode, so the list reopens in the library the dialog
                // worked on.
                return RedirectToAction("Index", new { act = "BACK_INDEX", mode = model.LabelMode });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError));

                // The catch rebuilds the lists so the view can render. It runs before finally
                // disposes cm.
                MakeIndexData(ref model);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// posted.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SelectIndex(LibraryIndexModel model)
        {

            // Hands the checked documents back to the screen that opened the list. ChkSelectDocID
            // "3,8" becomes ["3","8"] and is stored in Session together with RetrunMode under
            // SESSION_LIBRARY_DEF_REP_SELECT; an empty value stores an empty list.
            try
            {
                List<string> selectIdList = new List<string>();
                if (!string.IsNullOrEmpty(model.ChkSelectDocID)) selectIdList = model.ChkSelectDocID.Split(',').ToList();

                // SessionへのSelect保持
                CommonSelectListInfo selectInfo = new CommonSelectListInfo();
                selectInfo.SelectListData = selectIdList;
                selectInfo.defRepMode = model.RetrunMode;

                // Only DefReport and InputReport are handled as return targets. For any other
                // controller the action returns null.
                if (model.RetrunControllerName == "DefReport" || model.RetrunControllerName == "InputReport")
                {
                    Session["SESSION_LIBRARY_DEF_REP_SELECT"] = selectInfo;

                    // CANCEL removes the selection that was just stored, so the caller receives
                    // nothing.
                    if (model.ReturnAct == "CANCEL" && Session["SESSION_LIBRARY_DEF_REP_SELECT"] != null) Session.Remove("SESSION_LIBRARY_DEF_REP_SELECT");

                    // RetrunParam must hold at least two comma-separated parts. "42,1" redirects
                    // with defRepId "42" and repMode "1"; fewer parts throw and end in the catch.
                    return RedirectToAction(
                        model.RetrunActionMethod,
                        model.RetrunControllerName,
                        new { defRepId = model.RetrunParam.Split(',')[0], repMode = model.RetrunParam.Split(',')[1] }
                    );
                }

                return null;
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError));

                MakeIndexData(ref model);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 画面情報構成
        /// </summary>
        /// <param name="model"></param>
        public void MakeIndexData(ref LibraryIndexModel model)
        {
            // ラベル一覧
            model.Labels = lrr.GetLabelLevel(model.SearchLabelName, model.Mode);

            // Called by every path that renders the full list page, including error paths. Mode
            // and SearchLabelName must be set first, since they choose the labels. The second
            // argument to GetList is false only for the use-end-time list.
            SelectListData selectData = new SelectListData(cm);
            List<Wellarix.BrilaTra.Common.SelectListExItem> useEndDateList = selectData.GetList(SelectListData.TargetOfSystem.SELECTED_USE_END_TIME, false);
            model.UseEndDateList = new SelectListEx(useEndDateList, "Value", "Text", "");

            List<Wellarix.BrilaTra.Common.SelectListExItem> saveKbnList = selectData.GetList(SelectListData.TargetOfSystem.SELECTED_SAVE_KBN, true);
            model.SearchSaveKbnList = new SelectListEx(saveKbnList, "Value", "Text", "");

            // SelectList:モバイル保持
            List<Wellarix.BrilaTra.Common.SelectListExItem> mobileSaveList = selectData.GetList(SelectListData.TargetOfSystem.YES_NO_STATE, true);
            model.SearchMobileSaveList = new SelectListEx(mobileSaveList, "Value", "Text", "");

            model.LinkLabels = lrr.GetLabelNavi(model.SearchLabelName, model.Mode);

            // Every call ends by resetting mst_label to a new label with default icon and display
            // number, so the add-label form always starts empty.
            model.mst_label = new mst_label_def();
            model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;
            model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;
            model.mst_label.label_icon_id = 1;                  // 画像ラベルのアイコン追加で無効化 2015/12/24
        }

        /// <summary>
        /// posted.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ValidateAntiForgeryToken]
        public ActionResult IndexList(LibraryIndexModel model)
        {
            // The role session is cleared even before the Ajax check, so unsaved permission edits
            // from an earlier detail screen are dropped whenever the list reloads.
            ClearRoleInfoSession();
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // 権限チェック
                    if ((!Common.IsLibraryRoleRead()
                        && !Common.IsLibraryRoleCreate()
                        && !Common.IsLibraryRoleUpdate()
                        && !Common.IsLibraryRoleDelete())
                        || (!string.IsNullOrEmpty(model.ChkDefTopID)
                            && !model.ChkDefTopID.Split(',').All(topId => lrr.HasLibraryRole(int.Parse(topId), Common.GetUserID(User.Identity.Name), false))
                        )
                        )
                    {
                        return PartialView("RoleError");
                    }

                    // ロケール
                    var locale = Common.getLocal(Session);

                    // アクションによる処理
                    switch (model.Act)
                    {
                        // Deletion is all or nothing at the check stage. If any checked id is not
                        // deletable for the user, an error is added and no document is deleted;
                        // the list still reloads below.
                        case "DELETE_DOCUMENT":
                            // ライブラリデータ削除
                            var topIds = model.ChkDefTopID.Split(',').ToList();
                            if (topIds.Any(id => !lrr.IsDeletableDocument(int.Parse(id), Common.GetUserID(User.Identity.Name))))
                            {
                                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_DELETE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.Document));
                                break;
                            }
                            else 
                            {
                                // A false result from DeleteLibrary only adds a message. Paging
                                // still resets and the list is fetched again.
                                var delres = lrr.DeleteLibrary(topIds, model.Mode);
                                if (!delres) ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_DELETE_FAILUED, Wellarix.BrilaTra.Properties.IRResources.IRResource.Document));
                            }
                            break;

                        case "LINK_LABEL":
                            // ドキュメントに複数ラベルを紐付け処理
                            List<string> chkTopIds = model.ChkDefTopID.Split(',').ToList();
                            List<string> linkLabelIds = model.ChkLinkLabelID.Split(',').ToList();
                            lrr.LinkLabel(chkTopIds, linkLabelIds, model.LinkLabelStatus, model.Mode, Common.GetUserID(User.Identity.Name));
                            break;

                        default:
                            break;
                    }

                    // PAGE and LINK_LABEL keep the posted PageIndex. BACK_INDEX copies page, size
                    // and sort from the session model. Every other act, including DELETE_DOCUMENT
                    // and an empty act, starts again at page 0.
                    if (!new string[] { "PAGE", "LINK_LABEL", "BACK_INDEX" }.Contains(model.Act)) model.PageIndex = 0;
                    else if (model.Act == "BACK_INDEX")
                    {
                        if (Session[SESSION_LIBLARY_INDEX_MODEL] != null)
                        {
                            model.PageIndex = ((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).PageIndex;
                            model.PageSize = ((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).PageSize;
                            model.SortColumn = ((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).SortColumn;
                            model.SortDirection = ((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).SortDirection;
                        }
                    }
                    // A PageSize of 0 means none was chosen. The com_value of the first
                    // DEFAULT_PAGE_SIZE row is parsed as the default, so "20" gives 20.
                    model.PageSize = model.PageSize != 0 ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "").First().com_value);

                    SelectListData selectData = new SelectListData(cm);
                    List<Wellarix.BrilaTra.Common.SelectListExItem> selectPageSize = selectData.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                    model.PageSizeList = new SelectListEx(selectPageSize, "Value", "Text", model.PageSize);

                    // ソート項目の初期設定
                    model.SortColumn = model.SortColumn ?? "SYS_UPDATE_TIME";
                    model.SortDirection = model.SortDirection ?? "DESC";

                    model.LibraryList = new PaginatedList<LibraryData>();

                    // GetDocument receives the whole model (filters, labels, paging and sort) plus
                    // user and locale, and returns one page.
                    model.LibraryList = lrr.GetDocument(model, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                    // Stored for BACK_INDEX and for GET Index's fallback on failed binding.
                    // Session.Add overwrites any earlier value under the same key.
                    Session.Add(SESSION_LIBLARY_INDEX_MODEL, model);
                    SaveLibraryIndexCookie(model);

                    return PartialView(model);
                }
                catch (Exception ex)
                {
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }

            // Non-Ajax calls get an empty response and never enter the try, so only Dispose closes
            // cm on this path.
            return new EmptyResult();
        }

        /// <summary>
        /// Only ImageLib uses the thumbnail toggle. The value is compared upper-cased, so "True"
        /// (as written by SaveLibraryIndexCookie) and "true" both turn thumbnails on. Any other
        /// value, or no cookie, leaves IstTumbnail as bound.
        /// </summary>
        private void ReadLibraryIndexCookie(LibraryIndexModel model)
        {
            if (model.Mode == LabelList.ReportMode.ImageLib)
            {
                if (Request.Cookies["ConMasCookie_LibraryIndex_IstTumbnail"] != null && Request.Cookies["ConMasCookie_LibraryIndex_IstTumbnail"].Value.ToUpper() == "TRUE")
                {
                    model.IstTumbnail = true;
                }
            }
        }

        /// <summary>
        /// bool.ToString writes "True" or "False". The expiry is set one month ahead on each
        /// ImageLib list load, so regular use keeps extending it.
        /// </summary>
        private void SaveLibraryIndexCookie(LibraryIndexModel model)
        {
            if (model.Mode == LabelList.ReportMode.ImageLib)
            {
                Response.Cookies["ConMasCookie_LibraryIndex_IstTumbnail"].Value = model.IstTumbnail.ToString();
                Response.Cookies["ConMasCookie_LibraryIndex_IstTumbnail"].Expires = DateTime.Now.AddMonths(1);
            }
        }

        /// <summary>
        /// Shows a document in Search, Edit or Create mode. isFirst marks a fresh entry: it drops
        /// any session edit model and stores IsLibraryRoleNone's result. Redirects without isFirst
        /// let MakeLibraryEditModel reuse the session copy.
        /// </summary>
        [UnLockFilter]
        public ActionResult Details(int documentId, LabelList.ReportMode mode, LibraryEditModel.DetailModeType detailsMode, bool isFirst = false)
        {
            LibraryEditModel model = new LibraryEditModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // 権限チェック
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), detailsMode == LibraryEditModel.DetailModeType.Edit))
                {
                    return View("RoleError");
                }

                if (isFirst)
                {
                    // EditモデルClear
                    if (Session[SESSION_LIBRARY_EDIT_MODEL] != null) Session.Remove(SESSION_LIBRARY_EDIT_MODEL);

                    model.IsRoleNone = lrr.IsLibraryRoleNone(documentId, mode);
                }

                model.Document.document_id = documentId;
                model.DetailsMode = detailsMode;
                model.mode = mode;
                // These values sit on the new model's Document. MakeLibraryEditModel replaces
                // Document with the stored one outside Create mode, and the session overlay can
                // replace them again. EditStatus 4 is what blocks editing below.
                model.Document.EditStatus = 1;

                // トランザクションロック設定
                string localLockMode = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(cm, "LIBRARY", "FD_EDIT_CONCURRENTLY", string.Empty);
                // FD_EDIT_CONCURRENTLY from the LIBRARY common master: empty or non-numeric gives
                // 0, and "1" gives 1. Only LockMode 0 makes Edit mode try LockDocument below.
                model.Document.LockMode = (string.IsNullOrEmpty(localLockMode) || !int.TryParse(localLockMode, out int val)) ? 0 : val;

                MakeLibraryEditModel(model);

                // ラベルIDが渡ってきた場合の初期選択
                if (isFirst && Session[SESSION_LIBLARY_INDEX_MODEL] != null && !string.IsNullOrEmpty(((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).LabelID))
                {
                    int labelId = 0;
                    if (int.TryParse(((LibraryIndexModel)Session[SESSION_LIBLARY_INDEX_MODEL]).LabelID, out labelId)
                            && model.labels != null && model.labels.Count > 0
                            && model.labels.Where(child => child.ID == labelId.ToString()).Count() > 0)
                    {
                        Label label = model.labels.Where(child => child.ID == labelId.ToString()).First();
                        label.Chk = true;
                    }
                }
                
                // 排他権限取得
                // 編集削除モードの場合は権限判定を行い、リライト権限が無い場合は表示しない
                if (detailsMode == LibraryEditModel.DetailModeType.Edit)
                {
                    // Edit falls back to a fresh Search view when EditStatus is 4, when LockMode
                    // is 0 and LockDocument returns false, or when IsEditable is false. Because ||
                    // short-circuits, LockDocument is tried only when the status is not 4 and
                    // LockMode is 0.
                    if (model.Document.EditStatus == 4 || (model.Document.LockMode == 0 && !lrr.LockDocument(model.Document.document_id, Common.GetUserID(User.Identity.Name))) || model.Document.IsEditable == false)
                    {
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true }); ;
                    }
                }

                // On the Edit path the lock stays held after this view is returned. Cancel, save,
                // UNLOCK and unLockTable release it.
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }

        }

        /// <summary>
        /// posted.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Details(LibraryEditModel model)
        {
            // Every button of the detail form posts here and is told apart by model.act: picker
            // navigation, removing linked definitions or references, cancel, unlock, revert to
            // editing, async upload and delete, and the final save. Any act not matched by a case
            // is treated as a save.
            try
            {
                MvcApplication.logger.Debug("Start");

                // 権限チェック（アクションチェックment: ファイル情報を取得するため,更新を伴わないアクションは判定しない）
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(model.Document.document_id, Common.GetUserID(User.Identity.Name), !new string[] { "ACT_SELECT_DEF", "ACT_SELECT_REP", "DELETE_DEF_REPORT", "DELETE_REP_REPORT", "PageType", "FILE_UPLOAD", "FILE_DELETE" }.Contains(model.act)))
                {
                    lrr.UnAutoLock(Common.GetUserID(User.Identity.Name));
                    return View("RoleError");
                }

                // EditモデルClear
                if (Session[SESSION_LIBRARY_EDIT_MODEL] != null) Session.Remove(SESSION_LIBRARY_EDIT_MODEL);

                // 共通画面からの戻りsession削除
                if (Session["SESSION_COMMON_REPORT_SELECT"] != null) Session.Remove("SESSION_COMMON_REPORT_SELECT");

                // Search mode posts carry no edits worth keeping. In Create and Edit, both the
                // form (with uploads) and the role grid checkboxes are saved before any redirect,
                // because the Common picker round trip and the Details GET rebuild the form from
                // Session.
                if (model.DetailsMode != LibraryEditModel.DetailModeType.Search)
                {
                    SaveSessionEditModel(model);
                    SaveRoleInfoSession(model.GroupRolePage);
                }

                // アクションによる処理
                switch (model.act)
                {
                    // 定義選択
                    case "ACT_SELECT_DEF":
                        // MakeLibraryEditModel merges any SESSION_COMMON_REPORT_SELECT entry into
                        // DefTop or RepTop on the next render, which brings picked definitions or
                        // references into the form.
                        return RedirectToAction("Index", "Common", new { mode = LabelList.ReportMode.Def, returnController = "Library" });

                    // 参照選択
                    case "ACT_SELECT_REP":
                        return RedirectToAction("Index", "Common", new { mode = LabelList.ReportMode.Rep, returnController = "Library" });

                    // 定義削除
                    case "DELETE_DEF_REPORT":
                        // This changes the same model instance SaveSessionEditModel just stored,
                        // so the redirected GET sees the removal; outside Create and Edit nothing
                        // was stored and the removal is lost. DeleteObjectId must be numeric, or
                        // int.Parse throws into the catch.
                        if (model.Document.DefTop.Count > 0 && !string.IsNullOrEmpty(model.DeleteObjectId))
                        {
                            model.Document.DefTop.RemoveAll(mo => mo.def_top_id == int.Parse(model.DeleteObjectId));
                        }
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = model.DetailsMode, mode = model.mode });

                    // 参照削除
                    case "DELETE_REP_REPORT":
                        if (model.Document.RepTop.Count > 0 && !string.IsNullOrEmpty(model.DeleteObjectId))
                        {
                            model.Document.RepTop.RemoveAll(mo => mo.rep_top_id == int.Parse(model.DeleteObjectId));
                        }
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = model.DetailsMode, mode = model.mode });

                    // 編集取消
                    case "EDIT_CANCEL":
                        // Cancelling a create has no document to unlock and goes back to the list.
                        // Cancelling an edit releases the lock and reopens the document read-only
                        // with isFirst, which clears the session edit model.
                        if (model.DetailsMode == LibraryEditModel.DetailModeType.Create)
                        {
                            // ライブラリ編集に渡している小分類権限セッションの開放
                            ClearRoleInfoSession();
                            return RedirectToAction("Index", new { act = "BACK_INDEX", mode = model.mode });
                        }
                        else
                        {
                            lrr.UnLockDocument(model.Document.document_id);
                            return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true });
                        }

                    // 情報Page Type変更
                    case "PageType":
                        // Paging the role grid re-renders the same form. MakeLibraryEditModel
                        // reloads the document and then restores the fields held in Session.
                        MakeLibraryEditModel(model);
                        return View(model);

                    // 状態を編集中にもどす場合の処理
                    case "REVERT_INEDITING":
                        lrr.RevertInEditing(model.Document.document_id, Common.GetUserID(User.Identity.Name));
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true });

                    // 明示的なロック解除を行います
                    case "UNLOCK":
                        lrr.UnLockDocument(model.Document.document_id);
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true });

                    // アップロードファイル
                    case "FILE_UPLOAD":
                    // Both upload acts were already applied by SaveSessionEditModel above. The
                    // Json reply only reports the resulting file list and any upload error back to
                    // the page.
                    case "FILE_DELETE":
                        return Json(new { Files = model.Document.UploadFiles, Error = model.Document.UploadError });

                    default:
                        // 登録アクション発生　ファイル格納エラー・ドキュメント名必須チェック
                        if (!ModelState.IsValid || (model.Document.document_save_kbn == 1 && string.IsNullOrEmpty(model.Document.document_name))
                            || ((model.Document.document_save_kbn == 0 || model.Document.document_save_kbn == 2) && model.DetailsMode == LibraryEditModel.DetailModeType.Edit && string.IsNullOrEmpty(model.Document.document_name))    // ドキュメントモードが「0：実ファイル」「2:情報付きファイル」かつ編集モードの場合　ドキュメント名が空なら
                            )
                        {
                            // エラー
                            if (string.IsNullOrEmpty(model.Document.document_name)) ModelState["Document.document_name"].Errors.Add(String.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, Wellarix.BrilaTra.Properties.IRResources.IRResource.document_name));

                            // Each error branch rebuilds option lists and labels, the role grid
                            // and the linked report rows before re-showing the form.
                            // InitMakeLibraryEditModel reloads labels from the database, so posted
                            // label checks are not kept on these paths.
                            InitMakeLibraryEditModel(model);

                            MargeLibraryRoleModel(model);

                            SetReportListInfo(model);

                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                            return View(model);
                        }
                        else if (model.DetailsMode == LibraryEditModel.DetailModeType.Create && model.Document.document_save_kbn == 0 && (model.Document.UploadFiles == null || model.Document.UploadFiles.Count == 0))
                        {
                            // ドキュメントモード「実ファイル」の新規登録でファイルが0だと登録できないためエラー
                            model.FileError = Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorRequired;

                            InitMakeLibraryEditModel(model);

                            MargeLibraryRoleModel(model);

                            SetReportListInfo(model);

                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                            return View(model);
                        }
                        else if (model.Document.document_save_kbn == 1 && string.IsNullOrEmpty(model.Document.document_path))
                        {
                            // ドキュメントモードURL登録でURLが登録されていない場合エラー
                            model.FileError = Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorRequired;
                            InitMakeLibraryEditModel(model);
                            MargeLibraryRoleModel(model);
                            SetReportListInfo(model);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                            return View(model);
                        }
                        else if (model.mode == LabelList.ReportMode.ImageLib && model.Document.UploadFiles != null)
                        {
                            // 画像ライブラリのサムネイル作成可能な拡張子チェック
                            foreach (mst_report_document.DocumentFiles file in model.Document.UploadFiles)
                            {
                                if (!IsImage(file.FilePath))
                                {
                                    model.FileError = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.ImageFormatError, file.FileName);
                                    // エラーファイルを除去
                                    model.Document.UploadFiles.Remove(file);
                                    InitMakeLibraryEditModel(model);
                                    MargeLibraryRoleModel(model);
                                    SetReportListInfo(model);
                                    ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                                    return View(model);
                                }
                            }
                        }

                        // Real-file documents may not include .irfd files, compared without case.
                        // With uploads "a.pdf", "b.IRFD" and "c.irfd", the message names
                        // "b.IRFD,c.irfd" and only a.pdf is kept.
                        if (model.Document.document_save_kbn == 0 && model.Document.UploadFiles.Any(f => f.FileName.ToLower().EndsWith(".irfd")))
                        {
                            string irfdFileNames = string.Join(",", model.Document.UploadFiles.Where(f => f.FileName.ToLower().EndsWith(".irfd")).Select(f => f.FileName));
                            model.FileError = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageNotAllowedUploadedFile, irfdFileNames);
                            // エラーファイルを除去
                            model.Document.UploadFiles.RemoveAll(f => f.FileName.ToLower().EndsWith(".irfd"));
                            InitMakeLibraryEditModel(model);
                            MargeLibraryRoleModel(model);
                            SetReportListInfo(model);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                            return View(model);
                        }
                        else if (model.Document.document_save_kbn == 2)
                        {
                            // #15281 情報付きファイルモードの登録処理については、PDFのファイル名必須ではないためエラー判定に「PDFファイル未選択」を追加
                            if (model.DetailsMode == LibraryEditModel.DetailModeType.Create || model.Document.IrfdFile.RevNo < 1)
                            {
                                if (model.Document.UploadFiles == null || model.Document.UploadFiles.Count == 0)
                                {
                                    // PDFファイルが未選択の場合エラー
                                    model.FileError = Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorRequired;
                                }
                                if (string.IsNullOrEmpty(model.Document.IrfdFile.FilePath))
                                {
                                    // irfdファイルが未選択の場合エラー
                                    model.IrfdFileError = Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorRequired;
                                }
                            }
                            // Only PDFs are allowed here. Any other file empties the whole upload
                            // list, and the message names the first file that is not a PDF.
                            if (model.Document.UploadFiles != null && model.Document.UploadFiles.Any(f => !f.FileName.ToLower().EndsWith(".pdf")))
                            {
                                string pdfFileName = model.Document.UploadFiles.First(f => !f.FileName.ToLower().EndsWith(".pdf")).FileName;
                                model.Document.UploadFiles = new List<mst_report_document.DocumentFiles>();
                                model.FileError = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageUploadedFileNotPdf, pdfFileName);
                            }
                            // #12909 情報付きファイルモードで登録したirfdファイル名は空で上書きする（元のファイル名はIRFD内画像参照に使用するため）
                            if (!string.IsNullOrEmpty(model.Document.IrfdFile.FilePath) &&
                                (!model.Document.IrfdFile.FileName.ToLower().EndsWith(".irfd") || !lrr.IsValidIrfdFile(model.Document.IrfdFile.FilePath)))  // この時点でのfileNameはアップロード時のUI上のファイル名
                            {
                                string irfdFileName = model.Document.IrfdFile.FileName;
                                model.Document.IrfdFile.FileName = string.Empty;
                                model.Document.IrfdFile.FilePath = string.Empty;
                                var irfdData = lrr.GetCurrentDocumentIrfd(model.Document.document_id);
                                if (irfdData != null)
                                {
                                    model.Document.IrfdFile.RevNo = irfdData.RevNo;
                                    model.Document.IrfdFile.FileName = irfdData.IrfdFileName;
                                }
                                model.IrfdFileError = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageUploadedFileNotIrfd, irfdFileName);
                            }

                            // #12910 情報付きファイルの場合、エラーがファイルに関するもののみの場合は遷移しない
                            if (!string.IsNullOrEmpty(model.FileError) || !string.IsNullOrEmpty(model.IrfdFileError))
                            {
                                InitMakeLibraryEditModel(model);
                                MargeLibraryRoleModel(model);
                                SetReportListInfo(model);
                                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError);
                                return View(model);
                            }
                        }

                        // ドキュメント保存区分がURLの場合は、ドキュメント種別にURL基本情報を格納する（URLとPATHの選択肢は存在するが、DBのdocument_typeは参照[0]と登録[1]の区別のみで区分され、
                        // 指定したURLのリンク機能を持たせるためにhref属性に格納されているURLをdocument_typeに格納するのでPATHとURLどちらが選択されていても処理可能 #9714)
                        if (model.Document.document_save_kbn == 1) model.Document.document_type = model.Document.document_type_url;

                        // Only Create passes a role list. It merges database roles with this
                        // session's edits, using the file-with-info role source for save type 2,
                        // so the new document is saved together with its rights.
                        List<mst_group> revListTemp = null;
                        if (model.DetailsMode == LibraryEditModel.DetailModeType.Create) revListTemp = GetCommitLibraryRoleInfo(model.Document.document_id, model.mode, model.Document.document_save_kbn == 2);

                        // SaveLibrary receives the labels as posted, the temp path from the
                        // session copy and IsRoleNone, and returns a result code that is checked
                        // below.
                        int resultSaveLibrary = lrr.SaveLibrary(model.Document, model.labels, model.mode, model.DetailsMode, Common.GetUserID(User.Identity.Name), model.DocumentSaveTempPath, revListTemp, model.IsRoleNone);

                        // The lock is released whatever SaveLibrary returned, including on the
                        // license-error path.
                        lrr.UnLockDocument(model.Document.document_id);

                        // 11050 is the result this method treats as the license-count error. The
                        // form is shown again with everything the user entered.
                        if (resultSaveLibrary == 11050)
                        {
                            // #14410　ライセンス数でエラー発生のメッセージを追加
                            InitMakeLibraryEditModel(model);
                            MargeLibraryRoleModel(model);
                            SetReportListInfo(model);
                            ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.LicenseDocumentError);
                            return View(model);
                        }

                        // #9744 ドキュメントモードが「実ファイル」で、新規登録時にドキュメントが登録されている場合は
                        // 一覧画面に画面遷移する
                        if (model.DetailsMode == LibraryEditModel.DetailModeType.Create && model.Document.document_save_kbn == 0 && model.Document.UploadFiles != null && model.Document.UploadFiles.Count > 0)
                        {
                            // ライブラリ編集に渡している小分類権限セッションの開放
                            ClearRoleInfoSession();
                            // A created real-file document with uploads goes back to the list.
                            // Every other successful save reopens the document read-only with
                            // isFirst. Both paths clear the role session because those rights are
                            // now saved.
                            return RedirectToAction("Index", new { mode = model.mode });
                        }

                        // 登録が終了したら詳細モード（検索モード）画面に遷移する
                        ClearRoleInfoSession();
                        return RedirectToAction("Details", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true });
                }

            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);

                // The catch re-initialises option lists and labels only, not the role grid or
                // linked report rows.
                InitMakeLibraryEditModel(model);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 画像が読み込み可能かチェック
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsImage(string path)
        {
            // Decodes the file with System.Drawing and judges it by its actual format, not its
            // extension: only PNG, JPEG and TIFF pass. An empty path, a missing file or any decode
            // exception gives false, and the using block releases the file before returning.
            bool isImage = false;
            
            if(string.IsNullOrEmpty(path)) return isImage;

            try
            {
                using (Image image = Image.FromFile(path))
                {
                    if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png) ||
                        image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg) ||
                        image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                    {
                        isImage = true;
                    }
                }
                return isImage;
            }
            catch
            {
                return isImage;
            }

        }

        /// <summary>
        /// ライブラリサムネイル書き出し
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="customSize"></param>
        /// <returns></returns>
        public ActionResult GetFreeDrawImageThumbnail(int documentId, int? customSize = null)
        {
            // Returns a resized image of the stored document content. Missing rights, no access to
            // the document or an exception give null instead of RoleError.
            try
            {
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))
                {
                    return null;
                }

                Wellarix.BrilaTra.Common.DocumentLibrary docLibrary = new Wellarix.BrilaTra.Common.DocumentLibrary(cm, "mst_common_document");

                byte[] imageData = docLibrary.GetDocument(documentId);

                // The default target is a 100 by 100 rectangle. customSize 64 gives 64 by 64,
                // which is handed to ResizeImage as the bounds.
                int width = 100;
                int height = 100;

                if (customSize.HasValue)
                {
                    width = customSize.Value;
                    height = customSize.Value;
                }

                if (imageData != null) imageData = Wellarix.BrilaTra.Util.ConMasUtility.ResizeImage(new Rectangle(0, 0, width, height), imageData);

                return File(imageData, "image", "thumbnail");
            }
            catch
            {
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        // 自分のセッションの一時フォルダ(AddTemporaryFile の保存先)にあるファイルか
        private bool IsSessionTemporaryFile(string path)
        {
            // Builds the absolute folder ClientSettings/temp/SessionID and accepts a path only if
            // its normalised parent directory equals that folder, ignoring case. With session
            // "s1", "...\temp\s1\a.pdf" passes, while "...\temp\s1\..\s2\a.pdf" normalises into
            // the s2 folder and fails, as does any file in a subfolder.
            string folder = Path.GetFullPath(Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "temp", Session.SessionID));
            return string.Equals(Path.GetDirectoryName(Path.GetFullPath(path)), folder, StringComparison.OrdinalIgnoreCase);
        }

        private bool ExsistFile(HttpFileCollectionBase files)
        {
            bool exists = false;

            if (files.Count == 0) return exists;
            if (files[0] != null && files[0].InputStream.Length > 0)
            {
                exists = true;
            }
            return exists;
        }

        private void SetReportListInfo(LibraryEditModel model)
        {
            // Replaces each linked definition and reference with one freshly loaded by its id in
            // the session locale, so error re-renders show complete rows.
            var locale = Common.getLocal(Session);

            // 定義情報表示用
            for (int i = 0; i < model.Document.DefTop.Count; i++) model.Document.DefTop[i] = lrr.GetDefTopList(model.Document.DefTop[i].def_top_id, locale);

            // 参照情報表示用
            for (int i = 0; i < model.Document.RepTop.Count; i++) model.Document.RepTop[i] = lrr.GetRepTopList(model.Document.RepTop[i].rep_top_id, locale);
        }

        /// <summary>
        /// ドキュメントアップロードファイルをSessionに保持しないように修正
        /// （エラー発生時　再度アップロードボタン押下が必要だがセーブテンポラリをドキュメントに保持させるために必須）
        /// </summary>
        /// <param name="model"></param>
        private void SaveSessionEditModel(LibraryEditModel model)
        {
            // FILE_DELETE first removes the entries the page flagged with IsDelete, before any new
            // upload is considered.
            if (model.act == "FILE_DELETE")
            {
                model.Document.UploadFiles.RemoveAll(f => f.IsDelete == true);
            }

            // At most 10 files are kept after a FILE_UPLOAD. Extensions are lower-cased before
            // being compared with these lists.
            int filesLimiter = 10;
            List<string> imageExtensions = new List<string>() { ".jpeg", ".jpg", ".png", ".tif", ".tiff" };
            List<string> irfdExtensions = new List<string>() { ".irfd" };
            List<string> dupricateFiles = new List<string>();
            // Uploads are read only for save types 0 and 2; a URL document ignores posted files.
            if (Request.Files != null && (model.Document.document_save_kbn == 0 || model.Document.document_save_kbn == 2))
            {
                if (model.Document.UploadFiles == null) model.Document.UploadFiles = new List<mst_report_document.DocumentFiles>();
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    // Posted files are filtered by form field name: save type 0 accepts fileDoc or
                    // fileDocs, and save type 2 accepts pdfFile or irfdFile. Files from any other
                    // field are skipped, and empty inputs (ContentLength 0) are ignored.
                    if (model.Document.document_save_kbn == 0)
                    {
                        // 実ファイルの場合、アップロードファイルのname属性は「fileDoc」or「fileDocs」
                        // #15202 no-jsの場合、常にfileDocが送られてくる
                        // #14859 情報付きファイルの場合、アップロードファイルのname属性は「pdfFile」or「irfdFile」
                        if (Request.Files.GetKey(i) != "fileDoc" && Request.Files.GetKey(i) != "fileDocs") continue;
                    }
                    else
                    {
                        if (Request.Files.GetKey(i) != "pdfFile" && Request.Files.GetKey(i) != "irfdFile") continue;
                    }

                    if (Request.Files[i] != null && Request.Files[i].ContentLength > 0)
                    {
                        // An irfd upload replaces IrfdFile's name and temp path. It never enters
                        // UploadFiles, so the duplicate, extension and count rules below do not
                        // apply to it.
                        if (Request.Files.GetKey(i) == "irfdFile")
                        {
                            // 情報付きファイルであり、irfdファイルの場合
                            model.Document.IrfdFile.FileName = ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName);
                            model.Document.IrfdFile.FilePath = ConMasUtility.AddTemporaryFile(Request.Files[i].InputStream,
                                ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName),
                                ConMasUtility.ApplicationFunction.SessionTmp,
                                Session);
                        }
                        else
                        {
                            // #14579 情報付きファイルの場合はPDFファイルを1つまでに制限するので、Request.Filesのグループキーが「pdfFile」の場合はReplace
                            mst_report_document.DocumentFiles upFile = new mst_report_document.DocumentFiles();
                            // In Edit mode each accepted file replaces the list, so after a
                            // multi-file post only the last one remains. Create keeps adding,
                            // except that save type 2 also keeps only the latest PDF.
                            if (model.DetailsMode == LibraryEditModel.DetailModeType.Edit)
                            {
                                // 「編集」モードなら、後から追加したものを一つのみ登録
                                model.Document.UploadFiles = new List<mst_report_document.DocumentFiles>();
                                upFile.FileContentType = Request.Files[i].ContentType;
                                upFile.FileName = ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName);
                                upFile.FilePath = ConMasUtility.AddTemporaryFile(Request.Files[i].InputStream,
                                    ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName),
                                    ConMasUtility.ApplicationFunction.SessionTmp,
                                    Session);
                                model.Document.UploadFiles.Add(upFile);
                            }
                            else
                            {
                                // 「新規」モードなら追加登録（情報付きファイルの場合は後から追加したものを一つのみ登録）
                                if (model.Document.document_save_kbn == 2) model.Document.UploadFiles = new List<mst_report_document.DocumentFiles>();
                                upFile.FileContentType = Request.Files[i].ContentType;
                                upFile.FileName = ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName);
                                upFile.FilePath = ConMasUtility.AddTemporaryFile(Request.Files[i].InputStream,
                                    ConMasUtility.GetNameFromFilePath(Request.Files[i].FileName),
                                    ConMasUtility.ApplicationFunction.SessionTmp,
                                    Session);
                                // In Create, an upload whose name matches a listed file is not
                                // added. Such names are collected for one combined message.
                                if (model.Document.UploadFiles.Where(child => child.FileName == upFile.FileName).Count() > 0)
                                {
                                    dupricateFiles.Add(upFile.FileName);
                                }
                                else
                                {
                                    // Extension checks run only for FILE_UPLOAD. A rejected file
                                    // sets UploadError and moves on to the next posted file, so
                                    // only the last rejection's message remains.
                                    if (model.act == "FILE_UPLOAD")
                                    {
                                        string ext = Path.GetExtension(upFile.FileName);
                                        if (model.Document.document_save_kbn == 0 && irfdExtensions.Contains(ext.ToLower()))
                                        {
                                            model.Document.UploadError = Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageUnauthorizedExtension + ": " + ext;
                                            continue;
                                        }
                                        
                                        if (model.mode == LabelList.ReportMode.ImageLib && !imageExtensions.Contains(ext.ToLower()))
                                        {
                                            model.Document.UploadError = Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageUnauthorizedExtension + ": " + ext;
                                            continue;
                                        }
                                    }
                                    model.Document.UploadFiles.Add(upFile);
                                }                                
                            }
                        }
                    }
                }                
            }

            // The duplicate message replaces any extension error set above and lists the names
            // after the text, e.g. "a.pdf,b.pdf".
            if (dupricateFiles.Count > 0)
            {
                model.Document.UploadError = Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageFileAlreadyUploaded + ": " + string.Join(",", dupricateFiles);
            }

            // With 13 files listed after FILE_UPLOAD, RemoveRange(10, 3) keeps the first 10. The
            // limit message then replaces any earlier UploadError.
            if (model.act == "FILE_UPLOAD" && model.Document.UploadFiles.Count > filesLimiter)
            {
                // #12962 10個までしか追加しない 現在の設定は10
                model.Document.UploadFiles.RemoveRange(filesLimiter, model.Document.UploadFiles.Count - filesLimiter);
                model.Document.UploadError = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageMaxNumberOfFiles, filesLimiter);
            }

            // The same model instance goes into Session, so later changes to it in this request,
            // such as removing a linked definition, are kept too.
            Session[SESSION_LIBRARY_EDIT_MODEL] = model;
        }

        private void MakeLibraryEditModel(LibraryEditModel model)
        {
            // Builds the edit model in a fixed order: option lists and labels, then the stored
            // document for Search and Edit, then the session overlay of unsaved fields, then the
            // role grid. A different order would let the database copy overwrite unsaved input or
            // leave no labels for the saved checks.
            var locale = Common.getLocal(Session);

            InitMakeLibraryEditModel(model);

            if (model.DetailsMode != LibraryEditModel.DetailModeType.Create)
            {
                // Swaps in the whole stored Document, so values the caller set on the previous
                // instance are replaced as well.
                model.Document = lrr.GetDocumentData(model.Document.document_id, locale);

                // #14579 情報付きファイルの場合は現在有効なリビジョン情報を取得（情報付きファイルの場合はRepTop等からRevの特定は行わないのでここで取得）
                if (model.Document.document_save_kbn == 2)
                {
                    var irfdData = lrr.GetCurrentDocumentIrfd(model.Document.document_id);
                    if (irfdData != null)
                    {
                        model.Document.IrfdFile.RevNo = irfdData.RevNo;
                        model.Document.IrfdFile.FileName = irfdData.IrfdFileName;
                    }
                }

                // ドキュメントを編集中のユーザー情報の取得
                var lockUser = Wellarix.BrilaTra.API.Data.DocumentLockManager.SelectByDocumentId(cm, model.Document.document_id).FirstOrDefault();
                if (lockUser != null)
                {
                    model.Document.IsLocked = true;
                    model.Document.LockUserName = Wellarix.BrilaTra.API.Utility.SystemUtil.GetUserName(cm, lockUser.UserId);
                    model.Document.LockDate = lockUser.SysUpdateTime.Value.ToString("yy/MM/dd HH:mm");
                }

                // #14565 権限があればtrue（#15215 情報付きファイルタイプの場合はFD編集権限をチェックしないため、判定を行わない）
                model.Document.IsEditable = model.Document.document_save_kbn == 2 ? lrr.HasFdEditRole(model.Document.document_id, Common.GetUserID(User.Identity.Name)) : true;
            }

            // When a session edit model exists, every form field the user may have changed is
            // copied over the loaded values, so redirects after picking, removing links or paging
            // keep unsaved input. Uploads and the temp path come only from here.
            if (Session[SESSION_LIBRARY_EDIT_MODEL] != null)
            {
                LibraryEditModel sessionModel = Session[SESSION_LIBRARY_EDIT_MODEL] as LibraryEditModel;

                model.Document.UploadFiles = sessionModel.Document.UploadFiles;
                model.DocumentSaveTempPath = sessionModel.DocumentSaveTempPath;

                model.Document.content_type = sessionModel.Document.content_type;
                model.Document.document_id = sessionModel.Document.document_id;
                model.Document.document_mobile_save = sessionModel.Document.document_mobile_save;
                model.Document.document_name = sessionModel.Document.document_name;
                model.Document.document_name_org = sessionModel.Document.document_name_org;
                model.Document.document_path = sessionModel.Document.document_path;
                model.Document.document_save_kbn = sessionModel.Document.document_save_kbn;
                model.Document.document_save_kbn_name = sessionModel.Document.document_save_kbn_name;
                model.Document.document_type = sessionModel.Document.document_type;
                model.Document.document_type_url = sessionModel.Document.document_type_url;
                model.Document.use_end_time = sessionModel.Document.use_end_time;
                model.Document.document_life_time = sessionModel.Document.document_life_time;

                // ドキュメントライフタイム（Day：Hour：Minuteごとの値の取得：#12836）
                model.Document.document_life_time_day = sessionModel.Document.document_life_time_day;
                model.Document.document_life_time_hour = sessionModel.Document.document_life_time_hour;
                model.Document.document_life_time_minuite = sessionModel.Document.document_life_time_minuite;

                model.IsRoleNone = sessionModel.IsRoleNone;
                model.Document.IsOtherAppOpen = sessionModel.Document.IsOtherAppOpen;

                model.Document.EditStatus = sessionModel.Document.EditStatus;
                model.Document.GpsLat = sessionModel.Document.GpsLat;
                model.Document.GpsLon = sessionModel.Document.GpsLon;
                model.Document.GpsAlt = sessionModel.Document.GpsAlt;
                model.Document.LockMode = sessionModel.Document.LockMode;

                model.Document.DefTop = sessionModel.Document.DefTop;
                for (int i = 0; i < model.Document.DefTop.Count; i++) model.Document.DefTop[i] = lrr.GetDefTopList(model.Document.DefTop[i].def_top_id, locale);
                model.Document.RepTop = sessionModel.Document.RepTop;
                for (int i = 0; i < model.Document.RepTop.Count; i++)
                {
                    //　参照情報一覧（複数リビジョンあり・Primary：Majorで状態が異なるため更新処理の実行は 追加時のみにする）
                    if (model.Document.RepTop[i].AddNew == 1)
                    {
                        // GetRepTopList returns a new object, so AddNew is set again to keep the
                        // row marked as added for the next round trip.
                        model.Document.RepTop[i] = lrr.GetRepTopList(model.Document.RepTop[i].rep_top_id, locale);

                        // 追加された場合のために更新日時を汎用フィールドに保持させる
                        model.Document.RepTop[i].AddNew = 1;
                    }
                }

                model.Document.IrfdFile.RevNo = sessionModel.Document.IrfdFile.RevNo;
                model.Document.IrfdFile.FileName = sessionModel.Document.IrfdFile.FileName;

                // Picker results are merged without duplicates: ids already present are skipped,
                // and new references get AddNew 1. The next POST to Details removes the picker
                // entry.
                if (Session["SESSION_COMMON_REPORT_SELECT"] != null)
                {
                    CommonSelectListInfo cBean = Session["SESSION_COMMON_REPORT_SELECT"] as CommonSelectListInfo;

                    // 定義参照リストに格納
                    if (cBean.defRepMode == LabelList.ReportMode.Def)
                    {
                        if (model.Document.DefTop == null) model.Document.DefTop = new List<def_top>();
                        foreach (string id in cBean.SelectListData)
                        {
                            if (!model.Document.DefTop.Exists(child => child.def_top_id == int.Parse(id)))
                            {
                                model.Document.DefTop.Add(lrr.GetDefTopList(int.Parse(id), Common.getLocal(Session)));
                            }
                        }
                    }
                    else
                    {
                        if (model.Document.RepTop == null) model.Document.RepTop = new List<rep_top>();
                        foreach (string id in cBean.SelectListData)
                        {
                            if (!model.Document.RepTop.Exists(child => child.rep_top_id == int.Parse(id)))
                            {
                                rep_top rep_top = lrr.GetRepTopList(int.Parse(id), Common.getLocal(Session));
                                rep_top.AddNew = 1;
                                model.Document.RepTop.Add(rep_top);
                            }
                        }
                    }
                }

                // sessionからラベルの入れ替え
                foreach (Label lbl in model.labels)
                {
                    if (sessionModel.labels.Where(child => child.ID == lbl.ID).Count() > 0)
                    {
                        lbl.Chk = sessionModel.labels.Where(child => child.ID == lbl.ID).First().Chk;
                    }
                }

                // The merged model becomes the new session copy, so further redirects start from
                // it.
                Session[SESSION_LIBRARY_EDIT_MODEL] = model;
            }

            // The role grid is built last because it branches on the save type, which the overlay
            // above may have changed.
            MargeLibraryRoleModel(model);
        }
       
        /// <summary>
        /// 詳細（編集可）モード表示時の初期化処理
        /// </summary>
        /// <param name="model"></param>
        private void InitMakeLibraryEditModel(LibraryEditModel model)
        {
            // ReferenceTypeList drops both URL and PATH, while ReferenceTypeListUrl drops only
            // PATH; in RepLIb both also get the AI model entry. Both options must be in the source
            // list, since First throws otherwise.
            SelectListData selectData = new SelectListData(cm);

            // SelectList:リファレンスタイプ
            List<Wellarix.BrilaTra.Common.SelectListExItem> referenceTypeList = selectData.GetList(typeof(Wellarix.BrilaTra.API.Data.ReferenceTypeOptions), true);
            referenceTypeList.Remove(referenceTypeList.Where(child => child.Value == "URL").First()); // URLを削除
            referenceTypeList.Remove(referenceTypeList.Where(child => child.Value == "PATH").First()); // PATHを削除

            // AI_MODEL
            if (model.mode == LabelList.ReportMode.RepLIb) referenceTypeList = lrr.AddAIModelToReferenceTypeList(referenceTypeList);

            model.ReferenceTypeList = new SelectListEx(referenceTypeList, "Value", "Text", "");

            List<Wellarix.BrilaTra.Common.SelectListExItem> referenceTypeListUrl = selectData.GetList(typeof(Wellarix.BrilaTra.API.Data.ReferenceTypeOptions), true);
            referenceTypeListUrl.Remove(referenceTypeListUrl.Where(child => child.Value == "PATH").First()); // PATHを削除

            // AI_MODEL
            if (model.mode == LabelList.ReportMode.RepLIb) referenceTypeListUrl = lrr.AddAIModelToReferenceTypeList(referenceTypeListUrl);

            model.ReferenceTypeListUrl = new SelectListEx(referenceTypeListUrl, "Value", "Text", "");

            // Search mode shows only labels with Chk set, meaning those attached to the document.
            // Create and Edit get the full list so the user can tick more.
            if (model.DetailsMode == LibraryEditModel.DetailModeType.Search)
            {
                model.labels = lrr.FindLabel(model.Document.document_id, model.mode).Where(q => q.Chk == true).ToList<Label>();
            }
            else
            {
                model.labels = lrr.FindLabel(model.Document.document_id, model.mode);
            }
        }

        public ActionResult GetDocument(int documentId = -1, string tempFullFileName = "", string tempFileName = "", string tempContentType = "")
        {
            try
            {
                // Serves either a temp upload of this session or a stored document. documentId -1
                // with no temp path returns null, and a temp path outside the session's temp
                // folder gets RoleError.
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))
                {
                    return View("RoleError");
                }

                if (documentId == -1 && string.IsNullOrEmpty(tempFullFileName)) return null;

                byte[] documentData = null;
                // Fallbacks when no row is found: name "empty" and content type "application". A
                // DBNull document_file becomes null content.
                string fileName = "empty";
                string contextType = "application";

                if (!string.IsNullOrEmpty(tempFullFileName))
                {
                    if (!IsSessionTemporaryFile(tempFullFileName)) return View("RoleError");
                    documentData = Wellarix.BrilaTra.Util.ConMasUtility.GetTemporaryFile(tempFullFileName);
                    fileName = tempFileName;
                    contextType = tempContentType;
                }
                else
                {
                    Wellarix.BrilaTra.Common.DocumentLibrary docLibrary = new Wellarix.BrilaTra.Common.DocumentLibrary(cm, "mst_common_document");

                    using (System.Data.DataTable docData = docLibrary.GetDocumentData(documentId, true))
                    {
                        if (docData.Rows.Count > 0)
                        {
                            fileName = docData.Rows[0]["document_name_org"].ToString();
                            documentData = docData.Rows[0]["document_file"] == DBNull.Value ? null : (byte[])docData.Rows[0]["document_file"];
                            if (!string.IsNullOrEmpty(docData.Rows[0]["content_type"].ToString())) contextType = docData.Rows[0]["content_type"].ToString();
                        }
                    }
                }
                // Server.UrlEncode turns the name into URL form for the response, so "my file.pdf"
                // becomes "my+file.pdf".
                return File(documentData, contextType, Server.UrlEncode(fileName));
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [UnLockFilter]
        public ActionResult Role(int documentId, LabelList.ReportMode mode, LibraryEditModel.DetailModeType detailsMode, bool isFd = false)
        {
            // Shows the per-group permission grid. Role edits left from earlier are dropped first,
            // so the grid starts from database values.
            try
            {
                MvcApplication.logger.Debug("Start");

                // ライブラリ別に設定された小分類の権限記憶Sessionを削除
                ClearRoleInfoSession();

                LibraryEditModel model = new LibraryEditModel();

                model.Document.document_id = documentId;
                model.DetailsMode = detailsMode;
                model.mode = mode;

                // #15372 排他権限取得 編集モードの時は小分類の設定が無い場合でもロックを取る必要があるため、#15215で実装したIsLibraryRoleNoneのチェックでは判定しない
                model.IsRoleNone = !isFd && lrr.IsLibraryRoleNone(model.Document.document_id, model.mode);

                MakeLibraryRoleModel(model);

                // 排他権限取得
                // 編集削除モードの場合は権限判定を行い、リライト権限が無い場合は表示しない
                if (detailsMode == LibraryEditModel.DetailModeType.Edit)
                {
                    // Same fallback rules as Details: status 4, a failed lock with LockMode 0, or
                    // no edit right all lead to the read-only grid.
                    if (model.Document.EditStatus == 4 || (model.Document.LockMode == 0 && !lrr.LockDocument(model.Document.document_id, Common.GetUserID(User.Identity.Name))) || model.Document.IsEditable == false)
                    {
                        // The fallback keeps isFd from the loaded save type, so the read-only grid
                        // uses the file-with-info roles.
                        return RedirectToAction("Role", new { documentId = model.Document.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFd = model.Document.document_save_kbn == 2 });
                    }
                }

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// posted.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Role(LibraryEditModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Clearing ModelState makes the re-rendered grid show the values the code sets
                // rather than the posted ones, which HTML helpers would otherwise prefer.
                ModelState.Clear();

                // In Edit mode with roles in use, this page's checkbox states are folded into the
                // session list before paging or saving, so edits made on other pages are kept.
                if (model.DetailsMode == LibraryEditModel.DetailModeType.Edit && !model.IsRoleNone) SaveRoleInfoSession(model.GroupRolePage.ToList());

                // 情報ページ処理
                if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    MakeLibraryRoleModel(model);
                    return View(model);
                }

                // Saving writes the merged list from GetCommitLibraryRoleInfo: database roles,
                // overridden and extended by every group edited in this session. The command
                // borrows cm's connection and is disposed after the save.
                if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {

                    using (var command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();

                        // ドキュメントモードが「情報付きファイル」の場合
                        if (model.Document.document_save_kbn == 2)
                        {
                            lrr.SaveLibraryFdRole(command,
                                GetCommitLibraryRoleInfo(model.Document.document_id, model.mode, true),
                                model.Document.document_id,
                                Common.GetUserID(User.Identity.Name),
                                DateTime.Now
                                );
                        }
                        else
                        {
                            lrr.SaveLibraryRole(command,
                                GetCommitLibraryRoleInfo(model.Document.document_id, model.mode),
                                model.IsRoleNone,
                                model.Document.document_id,
                                Common.GetUserID(User.Identity.Name),
                                DateTime.Now,
                                model.mode);
                        }
                    }
                }

                MvcApplication.logger.Debug("Save End");

                // #15007 情報付きファイルの場合は基本のライブラリ権限設定画面に戻る
                return RedirectToAction("Role", new { documentId = model.Document.document_id, mode = model.mode, detailsMode = CustomMasterEditModel.DetailModeType.Search, isFd = (model.Document.document_save_kbn == 2) });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);

                InitMakeLibraryEditModel(model);

                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// ライブラリ権設定画面情報作成
        /// </summary>
        /// <returns></returns>
        private void MakeLibraryRoleModel(LibraryEditModel model)
        {
            // Reloads the document, refreshes paging, and picks the role source by save type:
            // file-with-info roles for 2, or library roles plus the label refer-role options
            // otherwise. It then sets IsEditable and finally overlays session edits onto the page
            // rows.
            string locale = Common.getLocal(Session);

            // ドキュメント情報
            model.Document = lrr.GetDocumentData(model.Document.document_id, locale);

            // 診断 UpdatePage
            model.PageData.UpdatePage(cm);

            // ライブラリ基本権限設定画面
            if (model.Document.document_save_kbn == 2)
            {
                // ドキュメントモードが「情報付きファイル」の場合
                model.GroupRolePage = lrr.GetLibraryFdRolePage(model.Document.document_id, model.PageData, model.GroupSearchData);

            }
            else
            {
                model.GroupRolePage = lrr.GetLibraryRolePage(model.Document.document_id, model.mode, model.PageData, model.GroupSearchData);

                // ラベリング参照権限絞り込み対象のみ指摘されたリストを取得
                SelectListData selectData = new SelectListData(cm);
                model.SelectRoleListItem = selectData.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);
            }

            // #12259 編集権限（考慮後済みドキュメント権限と同情報をLibraryData型ではなくmst_report_documentから取得するので、
            // 情報付きファイルの場合はmst_report_document内代入権限（FullAccessRole）チェックが必要）
            model.Document.IsEditable = model.Document.document_save_kbn == 2 ? lrr.HasFdEditRole(model.Document.document_id, Common.GetUserID(User.Identity.Name)) : true;

            LoadRoleInfoSession(model.GroupRolePage);
        }

        /// <summary>
        /// ライブラリ権限設定（書込み権限のみの）画面再表示時の情報更新
        /// </summary>
        /// <param name="model"></param>
        private void MargeLibraryRoleModel(LibraryEditModel model)
        {
            // Like MakeLibraryRoleModel, but it keeps the posted Document and its IsEditable. It
            // is used to re-render the detail form after validation errors.
            string locale = Common.getLocal(Session);

            // 診断 UpdatePage
            model.PageData.UpdatePage(cm);

            // SelectListから指定されたラベルに書き込み可能なグループ情報を取得
            if (model.Document.document_save_kbn == 2)
            {
                model.GroupRolePage = lrr.GetLibraryFdRolePage(model.Document.document_id, model.PageData, model.GroupSearchData);
            }
            else
            {
                model.GroupRolePage = lrr.GetLibraryRolePage(model.Document.document_id, model.mode, model.PageData, model.GroupSearchData);

                // ラベリング参照権限絞り込み対象のみ指摘されたリストを取得
                SelectListData selectData = new SelectListData(cm);
                model.SelectRoleListItem = selectData.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);
            }

            LoadRoleInfoSession(model.GroupRolePage);
        }

        /// <summary>情報を記憶しているSession</summary>
        /// <param name="roleInfoList">記憶対象となるリスト</param>
        private void SaveRoleInfoSession(List<mst_group> roleInfoList)
        {
            // sessionになにか保存してある？
            if (Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY] != null)
            {
                // 一覧を取得
                List<mst_group> sessionList = (List<mst_group>)Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY];

                // Merges by group_id: with groups 1 and 2 stored and a page posting 2 and 3, group
                // 2 takes the posted IsReferRole and IsEditRole and group 3 is appended, giving 1,
                // 2, 3. When nothing is stored yet, the posted list object itself is stored, and a
                // null list stores nothing.
                if (roleInfoList != null)
                {
                    // 見られたグループ情報のうち1つ1つのグループ通してループさせる
                    foreach (var role in roleInfoList)
                    {
                        // session上のグループ情報と今見たグループ情報のグループIDが同じだったらセッションを使う
                        if (sessionList.Exists(child => child.group_id == role.group_id))
                        {
                            // ロールを取得
                            mst_group sRole = sessionList.Where(child => child.group_id == role.group_id).First();

                            // session上での値を今画面上で指定されている値に更新する
                            sRole.IsReferRole = role.IsReferRole;
                            sRole.IsEditRole = role.IsEditRole;
                        }
                        else
                        {
                            // 違ったら一覧に今見たグループ情報を1つ足して全部記憶
                            sessionList.Add(role);
                        }
                    }
                }

                // 1つ1つのグループ情報をループさせ終わったらsessionの情報を新しく更新
                Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY] = sessionList;
            }
            else
            {
                // sessionになんも保存してなかったら保存を開始
                if (roleInfoList != null) Session.Add(SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY, roleInfoList);
            }
        }

        /// <summary>権限の記憶Sessionを削除</summary>
        private void ClearRoleInfoSession()
        {
            // Called on list loads, on GET Role, and after a finished create, cancel or save in
            // Details, so role edits never move on to another document's screen.
            if (Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY] != null) Session.Remove(SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY);
        }
        
        private void LoadRoleInfoSession(PaginatedList<mst_group> roles)
        {
            // Overwrites the displayed page's checkboxes with stored edits for the same group_id.
            // A group changed on page 1 still shows the change after paging back; groups not
            // stored keep their database values.
            if (Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY] != null)
            {
                // session上にロール記憶情報があった場合画面上に表示するリストと記憶リストを照らし合わせて背面から書き込むSessionから素材を持ってくるバージョンに変更
                List<mst_group> saveRoleList = (List<mst_group>)Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY];
                for (int i = 0; i < roles.Count; i++)
                {
                    // session上にグループ情報が保存されていて、ページに表示する情報がsession上にある情報だったら
                    if (saveRoleList.Exists(child => child.group_id == roles[i].group_id))
                    {
                        // ロールを取得
                        mst_group mgd = saveRoleList.Where(child => child.group_id == roles[i].group_id).First();

                        // ページに表示する情報をsessionから持ってきた背面から書き込むためのsession上にあるグループ情報へと差し替え
                        roles[i].IsReferRole = mgd.IsReferRole;
                        roles[i].IsEditRole = mgd.IsEditRole;
                    }
                }
            }
        }
        
        private List<mst_group> GetCommitLibraryRoleInfo(int masterId, LabelList.ReportMode mode, bool IsFd = false)
        {

            // Starts from the database roles (the FD role table when IsFd) and applies every
            // stored edit: a matching group_id copies both flags, and an unmatched stored group is
            // appended. Database [A refer, B none] with stored [B edit, C refer] gives A
            // unchanged, B edit and C added.
            List<mst_group> sessionList = new List<mst_group>();

            // ドキュメント権限（全件情報付きファイルモードかによってテーブルが切り替わる）
            sessionList = IsFd ? lrr.GetLibraryFdRole(masterId) : lrr.GetLibraryRole(masterId, mode);

            // 背面で書き込みを使うドキュメントが存在する場合の処理
            if (Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY] != null)
            {
                // 見る権限を黙らせて記憶権限をとってくるバージョン
                List<mst_group> saveRoleList = (List<mst_group>)Session[SESSION_GROUP_ROLE_LIBRARY_SETTING_INFO_KEY];
                for (int i = 0; i < saveRoleList.Count; i++)
                {
                    // 記憶権限に見ていない権限が合った場合
                    if (sessionList.Exists(child => child.group_id == saveRoleList[i].group_id))
                    {
                        // ロール差し替え
                        mst_group mgd = sessionList.Where(child => child.group_id == saveRoleList[i].group_id).First();

                        // 見ていないロールの状態を同一グループ上の見たロールの状態に差し替え
                        mgd.IsReferRole = saveRoleList[i].IsReferRole;
                        mgd.IsEditRole = saveRoleList[i].IsEditRole;
                    }
                    else
                    {
                        // 記憶場所で見た全権限が含まれてない場合見ずに記憶保持している権限を追加する
                        sessionList.Add(saveRoleList[i]);
                    }
                }
            }

            // 最終的なサーバに書き込む権限のリストをreturnする
            return sessionList;
        }

        /// <summary>
        /// ログ
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [UnLockFilter]
        public ActionResult Log(int documentId, LabelList.ReportMode mode)
        {
            // The GET only prepares the filter form and page sizes. Log rows are fetched by the
            // POST with the posted filter.
            LibraryLogModel model = new LibraryLogModel();

            try
            {
                model.Document.document_id = documentId;
                model.mode = mode;

                MakeLLogModel(model);

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        [HttpPost]
        public ActionResult Log(LibraryLogModel model)
        {
            try
            {
                string locale = Common.getLocal(Session);

                MakeLLogModel(model);

                model.logList = lrr.GetLogLibrary(model.WhereData, Common.GetUserID(User.Identity.Name), locale);

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        private void MakeLLogModel(LibraryLogModel model)
        {
            // Reloads the document and sets the filter's document_id to the loaded document's id.
            // A PageSize of 0 falls back to DEFAULT_PAGE_SIZE, as in the list.
            string locale = Common.getLocal(Session);

            // ドキュメント情報
            model.Document = lrr.GetDocumentData(model.Document.document_id, locale);

            // 検索条件
            model.WhereData.document_id = model.Document.document_id;

            // 初期画面の場合はデフォルト表示を取得
            model.WhereData.PageSize = model.WhereData.PageSize != 0 ? model.WhereData.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "").First().com_value);

            // SelectList生成：ページサイズ
            SelectListData selectData = new SelectListData(cm);
            List<Wellarix.BrilaTra.Common.SelectListExItem> selectPageSize = selectData.GetList(SelectListData.Target.PAGE_SIZE, true, "");
            model.PageSizeList = new SelectListEx(selectPageSize, "Value", "Text", model.WhereData.PageSize);
        }

        public ActionResult DetailInfo(int documentId, LabelList.ReportMode mode)
        {
            // Partial view of a document's stored data in Search mode, without labels, roles or
            // lock information.
            try
            {
                MvcApplication.logger.Debug("Start");
                string locale = Common.getLocal(Session);

                // 該当ライブラリID情報の取得
                LibraryEditModel model = new LibraryEditModel();
                model.DetailsMode = LibraryEditModel.DetailModeType.Search;
                model.Document.document_id = documentId;
                model.Document = lrr.GetDocumentData(model.Document.document_id, locale);
                model.mode = mode;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return PartialView();
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 更新履歴
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="mode"></param>
        [UnLockFilter]
        public ActionResult IrfdHistory(int documentId, LabelList.ReportMode mode, int? selectedRevNo = null)
        {
            LibraryIrfdHistoryModel model = new LibraryIrfdHistoryModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // Only the read right opens history. Missing rights give an empty response rather
                // than RoleError.
                if ((!Common.IsLibraryRoleRead() || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))) return new EmptyResult();

                model.Document.document_id = documentId;
                model.mode = mode;
                var docData = lrr.GetDocumentData(documentId, Common.getLocal(Session));

                // History exists only for save type 2; other documents are sent to their normal
                // detail view.
                if (docData.document_save_kbn != 2)
                {
                    return RedirectToAction("Details", new { documentId = docData.document_id, detailsMode = LibraryEditModel.DetailModeType.Search, mode = model.mode, isFirst = true });
                }

                model.DocumentId = docData.document_id;
                model.IrfdHistoryList = lrr.GetIrfdHistoryList(documentId);
                // Without selectedRevNo the newest revision is shown: revisions 1, 2 and 4 select
                // 4. An empty history makes Max throw into the catch.
                model.SelectedRevNo = (selectedRevNo != null) ? (int)selectedRevNo : model.IrfdHistoryList.Select(fd => fd.RevNo).Max();

                var irfdData = lrr.GetDocumentIrfd(documentId, model.SelectedRevNo);
                model.DocumentName = irfdData.DocumentName;
                model.PdfFileName = irfdData.PdfFileName;
                model.IrfdFileName = irfdData.IrfdFileName;
                // The irfd package is split into entries: JPEG and PNG entries form the image list
                // and text entries form the text list.
                var irfdDataList = Wellarix.BrilaTra.Common.Irfd.IrfdManager.GetIrfdDataList(irfdData.IrfdFile);
                model.IrfdImageList = irfdDataList.Where(data => data.Format == Wellarix.BrilaTra.Common.Irfd.IrfdManager.FORMAT_JPEG
                                                              || data.Format == Wellarix.BrilaTra.Common.Irfd.IrfdManager.FORMAT_PNG);
                model.IrfdTextList = irfdDataList.Where(data => data.Format == Wellarix.BrilaTra.Common.Irfd.IrfdManager.FORMAT_TEXT);

                // FD_USE_HISTORY must be exactly "1" to set UseHistory; an empty or any other
                // value leaves it false.
                model.UseHistory = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(cm, "LIBRARY", "FD_USE_HISTORY", string.Empty) == "1";
               

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// ファイルダウンロード
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="revNo"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public ActionResult GetIrfdDocument(int documentId, int revNo, int fileType)
        {
            try
            {
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))
                {
                    return View("RoleError");
                }

                // fileType 0 returns the revision's PDF and fileType 1 its irfd package. Any other
                // value, or a missing revision, gives an empty response.
                var irfd = lrr.GetDocumentIrfd(documentId, revNo);

                if (irfd != null)
                {
                    if (fileType == 0) return File(irfd.PdfFile, "application/pdf", Server.UrlEncode(irfd.PdfFileName));
                    if (fileType == 1) return File(irfd.IrfdFile, "application/octet-stream", Server.UrlEncode(irfd.IrfdFileName));
                }

                return new EmptyResult();
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// ファイルダウンロード(テンポラリ用)
        /// </summary>
        /// <param name="tempFullFileName"></param>
        /// <param name="tempFileName"></param>
        /// <returns></returns>
        public ActionResult GetTemporaryIrfdDocument(string tempFullFileName, string tempFileName)
        {
            try
            {
                // Serves an irfd uploaded in this session before it is saved. Only a general right
                // is checked because no document exists yet, and the path must lie directly in the
                // session's temp folder.
                if (!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    )
                {
                    return View("RoleError");
                }

                if (string.IsNullOrEmpty(tempFullFileName)) return null;
                if (!IsSessionTemporaryFile(tempFullFileName)) return View("RoleError");

                byte[] irfdData = Wellarix.BrilaTra.Util.ConMasUtility.GetTemporaryFile(tempFullFileName);
                return File(irfdData, "application/octet-stream", Server.UrlEncode(tempFileName));
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }
        
        /// <summary>
        /// 画像ファイル
        /// </summary>
        public ActionResult GetIrfdImage(int documentId, int revNo, int pageNumber, string format, string name, bool isResize = false)
        {
            try
            {
                // Picks one entry by page number and name from the revision's irfd, filtered to
                // the requested format. The download name is name plus format, e.g. "p1" and "png"
                // give "p1.png".
                if (!Common.IsLibraryRoleRead() || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))
                {
                    return new EmptyResult();
                }

                var irfd = lrr.GetDocumentIrfd(documentId, revNo);
                byte[] irfdFile = irfd.IrfdFile;
                var irfdData = Wellarix.BrilaTra.Common.Irfd.IrfdManager.GetIrfdDataList(irfdFile, format).FirstOrDefault(data => data.PageNumber == pageNumber && data.Name == name);
                string fileName = name + "." + format;
                byte[] imageBytes = irfdData.ByteData;
                // isResize fits the image into a 200 by 150 rectangle. A missing entry throws on
                // ByteData and, like any other failure, is logged and answered with an empty
                // response.
                if (isResize)
                {
                    imageBytes = Wellarix.BrilaTra.Util.ConMasUtility.ResizeImage(new Rectangle(0, 0, 200, 150), imageBytes);
                }
                return File(imageBytes, "image", fileName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
            return new EmptyResult();
        }

        // 画面クローズ時にロック管理を外す
        public void unLockTable()
        {
            // Releases the user's automatic locks and the document lock row recorded for this user
            // on this machine name. Errors are only logged, so the caller never sees a failure.
            try
            {
                MvcApplication.logger.Debug("Start");
                Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);
                
                // #15313情報付きファイルの場合はロック管理を外す
                Wellarix.BrilaTra.API.Data.DocumentLockManager.Delete(cm, Common.GetUserID(User.Identity.Name), System.Environment.MachineName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
        }

        public FileResult GetPdf(int documentId, int revNo = 0)
        {
            try
            {
                if ((!Common.IsLibraryRoleRead()
                    && !Common.IsLibraryRoleCreate()
                    && !Common.IsLibraryRoleUpdate()
                    && !Common.IsLibraryRoleDelete()
                    ) || !lrr.HasLibraryRole(documentId, Common.GetUserID(User.Identity.Name), false))
                {
                    return null;
                }

                byte[] irfdFile = null;

                // A revNo above 0 reads that revision's PDF, or null if the revision is missing.
                // Otherwise the document's stored content is returned as PDF.
                if (revNo > 0)
                {
                    irfdFile = lrr.GetDocumentIrfd(documentId, revNo)?.PdfFile;
                }
                else
                {
                    Wellarix.BrilaTra.Common.DocumentLibrary docLibrary = new Wellarix.BrilaTra.Common.DocumentLibrary(cm, "mst_common_document");
                    irfdFile = docLibrary.GetDocument(documentId);
                }
                if (irfdFile != null) 
                {
                    // Sent without a download name, so no attachment disposition is set and the
                    // browser may show it inline.
                    return base.File(irfdFile, "application/pdf");
                }
                return null;
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return null;
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

    }
}

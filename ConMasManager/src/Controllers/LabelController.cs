/*
 * Serves the label management screens: the list, details, create, edit and delete of labels for
 * one report mode. The constructor opens one ConnectionManager, which the repository, list and
 * lookup helpers all share. It also reads two switches from the common master table. Each action
 * checks a role flag first, then builds its view model through MakeIndexData, MakeCreateData or
 * MakeEditData and saves through LabelRepository. Group-role check marks edited across several
 * posts are kept in the session under one key. SaveRoleInfoSession merges each posted page into
 * that list, LoadRoleInfoSession lays it over the page being shown, and GetCommitLabelRoleInfo
 * merges it onto the stored roles just before Insert or Update; the Create and Edit GET actions
 * clear it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Util;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// Holds the per-request connection, the label repository and the session key for pending
    /// group-role edits; the private helpers below all read these shared members.
    /// </summary>
    [SessionExpireFilter]
    public class LabelController : Controller
    {
        /// <summary>
        /// Every helper in this class (LabelRepository, LabelList, SelectListData, ConMasUtility,
        /// PageData.UpdatePage) is given this same instance, which is why every finally block tests
        /// it for null before disposing.
        /// </summary>
        protected Wellarix.Standard.Db.ConnectionManager cm;
        /// <summary>
        /// Built in the constructor on cm; IndexList(LabelIndexModel) declares a local of the same
        /// name on the same cm, and every other member uses this field.
        /// </summary>
        LabelRepository lr;

        /// <summary>
        /// Session key for the List&lt;mst_group&gt; of group-role check marks that are kept
        /// between paging posts and the final save.
        /// </summary>
        private const string SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY = "SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY";

        /// <summary>
        /// True only when the master value API_MODE / MST_LABEL_REP_KEY_MODE is exactly "1";
        /// MakeCreateData and MakeEditData copy it into the edit model.
        /// </summary>
        private bool IsLabelKeyMode { get; set; }
        /// <summary>
        /// True only when LABEL_SETTING / SORT_TYPE is exactly "1"; it is copied into the edit
        /// model the same way as IsLabelKeyMode.
        /// </summary>
        private bool IsLabelNameSortMode { get; set; }

        /// <summary>
        /// ラベルコントローラクラス
        /// </summary>
        public LabelController() : this(null) { }
        /// <summary>
        /// The parameterless constructor chains here with null; the repository field is always
        /// built from cm below.
        /// </summary>
        public LabelController(LabelRepository lr)
        {
            // This opens one connection for the controller instance. Each action disposes it in
            // its finally block, and Dispose closes it at the end of the request, so the instance
            // serves a single action.
            if (cm == null)
            {
                // The connection string is looked up by Common.DB_CONNECTION_NAME in the
                // application configuration, and the connection is obtained before any repository
                // or master lookup uses cm.
                cm = new Wellarix.Standard.Db.ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }

            // The repository needs cm, so it can only be created after the connection above.
            this.lr = new LabelRepository(cm);

            //Use key value for identify Call Label API
            Wellarix.BrilaTra.Util.ConMasUtility con = new Wellarix.BrilaTra.Util.ConMasUtility(cm);
            // Any value other than "1", including the empty-string default when the entry is
            // missing, leaves key mode off.
            if (con.GetMstCommonValue("API_MODE", "MST_LABEL_REP_KEY_MODE", string.Empty) == "1")
            {
                IsLabelKeyMode = true;
            }
            else
            {
                IsLabelKeyMode = false;
            }

            // ラベル設定のソート種別を取得
            if (con.GetMstCommonValue("LABEL_SETTING", "SORT_TYPE", string.Empty) == "1")
            {
                IsLabelNameSortMode = true;
            }
            else
            {
                IsLabelNameSortMode = false;
            }
        }

        // unLockTable has no finally block that disposes the connection, because UnLockFilter may
        // run it before an action. The connection is closed here when MVC releases the controller.
        protected override void Dispose(bool disposing)
        {
            if (disposing && cm != null) cm.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// ラベルIndex
        /// </summary>
        /// <returns></returns>
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(ConMasManager.Models.LabelList.ReportMode mode = LabelList.ReportMode.Def)
        {
            // The model is created before the try so that the catch can still return it to the
            // view.
            LabelIndexModel model = new LabelIndexModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                // The locale is written to the session before the role check, so it is set even
                // when RoleError is returned.
                Common.setLocaleSession(Session, cm);

                // Users without label reference rights get the full RoleError view instead of the
                // list.
                if (!model.RoleManager.IsReferLabel) return View("RoleError");

                model.mode = mode;
                LicenseManager lm = new LicenseManager();
                // Under a free-draw-only license every mode except ComLIb is redirected to ComLIb;
                // the redirected request passes this test, so it does not loop.
                if (lm.FreeDrawOnly && mode != LabelList.ReportMode.ComLIb)
                {
                    return RedirectToAction("Index", new { mode = LabelList.ReportMode.ComLIb });
                }
                model.IsFreeDrawOnly = lm.FreeDrawOnly;

                return View(model);
            }
            catch (Exception ex)
            {
                // Errors are logged with the client host name, shown as a model-level server
                // error, and the partly filled model is rendered.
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
        /// 一覧
        /// </summary>
        /// <returns></returns>
        public ActionResult IndexList(ConMasManager.Models.LabelList.ReportMode mode, int? LabelPageIndex, string SearchLabelName)
        {
            // The list is only served to Ajax requests; any other request gets an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                LabelIndexModel model = new LabelIndexModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The page index and search text are stored on the model so the view can
                    // return to the same page and filter; a null page index leaves the model
                    // default.
                    if (LabelPageIndex != null) model.LabelPageIndexBackup = (int)LabelPageIndex;
                    model.SearchNameLabelViewBackup = SearchLabelName;

                    MakeIndexData(ref model, mode);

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
            return new EmptyResult();
        }

        /// <summary>
        /// 一覧型紙取得
        /// </summary>
        /// <param name="model"></param>
        /// <param name="mode"></param>
        private void MakeIndexData(ref LabelIndexModel model, LabelList.ReportMode mode)
        {
            // The mode is set here as well because the POST paths call this with a model that was
            // posted back.
            model.mode = mode;
            LabelList ll = new LabelList(cm);
            // LABEL_MANAGER_LIST_DISPLAY decides what the list shows. "1" loads the full
            // navigation list for the mode. Any other value loads only auto labels, and only in
            // Rep mode; other modes keep the model's default mst_labels.
            model.LabelListDisplayType = Wellarix.BrilaTra.Util.ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION"
                , "LABEL_MANAGER_LIST_DISPLAY", "");
            if (model.LabelListDisplayType == "1")
            {
                model.mst_labels = ll.GetLabelList(mode, LabelList.LabelMode.Navigation, "", "", true);
            }
            else
            {
                if (model.mode == LabelList.ReportMode.Rep) model.mst_labels = ll.GetAutoLabelList();
            }

            //  デフォルト値設定
            model.mst_label = new mst_label_def();
            // These defaults prepare the inline create form that is shown with the list.
            model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;                        // ラベルアイコン
            model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;                // 表示番号
            // This assignment overwrites the LABEL_NOT_ICON value set two lines above, so the
            // default icon id ends up as 1.
            model.mst_label.label_icon_id = 1;                                            // アイコン
            // Only Def mode starts with copying enabled; other modes keep the default of
            // IsRepCopy.
            if (mode == LabelList.ReportMode.Def) model.mst_label.IsRepCopy = true;       // コピーON # コピー禁止はUoPで管理
        }

        /// <summary>  
        /// 一覧
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult IndexList(LabelIndexModel model)
        {
            try
            {
                // 作成時のエラー判定
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // Adding needs the create right. On a validation failure the list data is
                    // rebuilt and IsLabelError is set to "1" so the view can show the form with
                    // its errors.
                    if (!model.RoleManager.role_label_create_manager) return PartialView("RoleError");
                    if (!ModelState.IsValid)
                    {
                        MakeIndexData(ref model, model.mode);
                        model.IsLabelError = "1";
                        return PartialView(model);
                    }
                }

                // A local repository on the same connection; it shadows the field for the rest of
                // this action.
                LabelRepository lr = new LabelRepository(cm);
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    var pid = -1;

                    // LabelSelectID arrives as text. For example "12" gives 12, while null, "" or
                    // "abc" fall back to -1 before being passed as the last argument of
                    // CreateLabel.
                    if (!int.TryParse(model.LabelSelectID, out pid))
                    {
                        // parseエラー、またはnullをここで受け取る
                        pid = -1;
                    }

                    lr.CreateLabel(model.mst_label, model.mode, model.LabelCreateMode, Common.GetUserID(User.Identity.Name), pid);
                }
                
                else if (model.LabelAct == "LABEL_MANAGEMENT_DELETE")
                {
                    // Deleting needs the delete right. A selection that does not parse as an
                    // integer skips the delete without error and still redirects.
                    if (!model.RoleManager.role_label_delete_manager) return PartialView("RoleError");
                    var setting_id = -1;
                    if (int.TryParse(model.LabelSelectID, out setting_id))
                    {
                        lr.Delete(model.mode, setting_id);
                    }
                }

                // Any other LabelAct value saves nothing and only redirects. The redirect carries
                // the mode and page index but not the search text.
                return RedirectToAction("IndexList", new { mode = model.mode, LabelPageIndex = model.LabelPageIndexBackup });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // The list data is rebuilt so the partial view can be rendered again with the
                // error.
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError));
                MakeIndexData(ref model, model.mode);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 選択ラベル詳細
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult Details(ConMasManager.Models.LabelList.ReportMode mode, int id, string act, int? LabelPageIndex, string SearchLabelName)
        {
            LabelEditModel model = new LabelEditModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // Details only needs the reference right; it is a full view, not a partial.
                if (!model.RoleManager.IsReferLabel) return View("RoleError");

                if (LabelPageIndex != null) model.LabelPageIndexBackup = (int)LabelPageIndex;
                model.SearchNameLabelViewBackup = SearchLabelName;

                model.act = act;
                model.mode = mode;

                // 選択ラベルの情報を取得する
                model.mst_label = new mst_label_def();
                // Only the label id is set here; the other label fields are left at the defaults
                // of a new mst_label_def.
                model.mst_label.mst_label_id = id;

                LicenseManager lm = new LicenseManager();
                // The license flag lets the view limit what it offers under a free-draw-only
                // license.
                model.IsFreeDrawOnly = lm.FreeDrawOnly;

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
        /// 親ラベル一覧取得
        /// </summary>
        /// <param name="id"></param>
        /// <param name="selectedValue"></param>
        /// <returns></returns>
        public SelectListEx GetUpperLabelList(ConMasManager.Models.LabelList.ReportMode mode, int id = -1, Object selectedValue = null)
        {
            try
            {
                LabelList ll = new LabelList(cm);
                // The navigation list for the mode is the source of parent candidates; the last
                // argument is false here, while the list and tree screens pass true.
                List<Label> ls = ll.GetLabelList(mode, LabelList.LabelMode.Navigation, "", "", false);

                List<SelectListExItem> items = new List<SelectListExItem>();
                // The first entry has empty text and the value Common.PATH_ROOT, which lets the
                // user choose no parent.
                items.Add(new SelectListExItem() { Text = string.Empty, Value = Common.PATH_ROOT.ToString() });

                foreach (Label l in ls)
                {
                    // 自分と子供の情報は取得しない
                    if (l.IdPath.ToString().Split(Common.PATH_SEPARATE.ToCharArray()).Contains(id.ToString()))
                    {
                        // IdPath is split on Common.PATH_SEPARATE and whole segments are compared
                        // with id. For id 5, a label whose path has the segments 1, 5, 9 is
                        // skipped, because it is label 5 itself or one of its descendants, while a
                        // segment 15 does not match. With the default id of -1 nothing is skipped,
                        // so every label is offered.
                        continue;
                    }

                    SelectListExItem item = new SelectListExItem();
                    // The value is the label ID and the text is its full name path, so nested
                    // labels show where they sit.
                    item.Value = l.ID; item.Text = l.NamePath;
                    items.Add(item);
                }

                // selectedValue, when given, preselects the matching entry.
                return new SelectListEx(items, "Value", "Text", selectedValue);
            }
            catch (Exception ex)
            {
                // Errors go back to the calling action, whose catch logs them and shows them.
                throw ex;
            }
        }

        /// <summary>
        /// ラベル一覧作成
        /// </summary>
        /// <returns></returns>
        public ActionResult Create(ConMasManager.Models.LabelList.ReportMode mode,string act)
        {
            // Create is only served to Ajax requests; any other request gets an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                LabelEditModel model = new LabelEditModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // Check marks left over from an earlier form are cleared before the role
                    // check, so each new create form starts from the stored roles.
                    ClearRoleInfoSession();

                    if (!model.RoleManager.role_label_create_manager) return PartialView("RoleError");

                    //  デフォルト値設定
                    model.mst_label = new mst_label_def();
                    model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;                        // ラベルアイコン
                    model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;                // 表示番号
                    model.mst_label.label_icon_id = 1;                                            // アイコン
                    model.mode = mode;
                    // The same defaults as MakeIndexData: the icon ends up as 1, and copying is on
                    // only in Def mode.
                    if (mode == LabelList.ReportMode.Def)  model.mst_label.IsRepCopy = true;      // コピーON # コピー禁止はUoPで管理

                    MakeCreateData(ref model);

                    //自動作成の場合はその情報を入力する。
                    if (act == "autoCreate")
                    {
                        // This is set after MakeCreateData, so the auto-creation flag is not
                        // affected by the lists loaded there.
                        model.mst_label.IsAutoCreation=true;
                    }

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
            return new EmptyResult();
        }

        /// <summary>
        /// ラベル一覧登録
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Create(LabelEditModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Every post (paging, saving) checks the create right again.
                if (!model.RoleManager.role_label_create_manager) return PartialView("RoleError");

                // When the posted form reports that the label has group roles, the role page being
                // shown is merged into the session before anything else, so paging away does not
                // lose its check marks.
                if (!model.IsRoleNone) SaveRoleInfoSession(model.mst_label.GroupRolePages.ToList());

                // PageType is a paging post of the group-role table: the lists are rebuilt and the
                // form is shown again without saving.
                if (model.ActionCommonType == LabelEditModel.ActionConMasType.PageType)
                {
                    MakeCreateData(ref model);
                    return PartialView(model);
                }
                else if (model.ActionCommonType == LabelEditModel.ActionConMasType.SaveType)
                {
                    // The checks short-circuit from left to right. If ModelState is already
                    // invalid, IsValidDisplayNumber and the sheet/cluster check are not run, so
                    // their messages only show up once the basic fields are valid.
                    if (ModelState.IsValid && IsValidDisplayNumber(model) && lr.IsValidSheetNoAndClusterIndex(model, ModelState))
                    {
                        //自動の場合は保存する。帳票の場合は、差し込み文字列を{LblItemString_0}形式から
                        //%CMLX_LocaleNameTBL.Nameの形式に置き換える。
                        //通常は前者の<label-locale>形式で保存する。
                        if (model.mode!=LabelList.ReportMode.Def)
                        {
                            // Every mode other than Def converts the text here. Edit converts only
                            // in Rep mode, and MakeAutoLabelItem turns the stored form back into
                            // the display form with ReplaceLocale(…, true).
                            AutoLabelItem al = new AutoLabelItem();
                            model.mst_label.auto_label_name = al.ReplaceLocale(model.mst_label.auto_label_name, false);
                        }

                        // The role list to save is the roles stored for this label id, with the
                        // session check marks applied on top.
                        model.mst_label.GroupRole = GetCommitLabelRoleInfo(model.mst_label.mst_label_id, model.mode);

                        // The insert is recorded under the id of the signed-in user.
                        lr.Insert(model, Common.GetUserID(User.Identity.Name));
                    }
                    else
                    {
                        MakeCreateData(ref model);
                        return PartialView(model);
                    }
                }

                // Any ActionCommonType other than PageType or SaveType also falls through to here
                // and gets the success message without saving.
                ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.registLabelMessage);

                // The lists are rebuilt so the form can be shown again after saving.
                MakeCreateData(ref model);

                // The view reads result to tell that the save succeeded.
                model.result = "success";

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // Save failures show the "not registered" message instead of the generic server
                // error, and the form is rebuilt.
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notRegistLabelMessage));
                MakeCreateData(ref model);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// ラベル一覧作成データ作成
        /// </summary>
        /// <param name="model"></param>
        private void MakeCreateData(ref LabelEditModel model)
        {

            try
            {
                // mode is the only argument passed, so id stays -1 and no label is left out of the
                // parent choices.
                model.upperLabelList = GetUpperLabelList(model.mode);

                //自動ラベルのデータ取得
                MakeAutoLabelItem(model);

                // PageData is refreshed from the database first, because GetLabelRolePage reads it
                // to choose the page of groups.
                model.PageData.UpdatePage(cm);

                // The group roles are loaded for the label id and mode, limited to the current
                // page and the group search filter.
                model.mst_label.GroupRolePages = lr.GetLabelRolePage(model.mode, model.mst_label.mst_label_id, model.PageData, model.GroupSearchData);

                // IsRoleNone reflects whether any group role is stored for this label; the POST
                // actions read it back to decide whether to keep posted check marks in the
                // session.
                model.IsRoleNone = lr.IsLabelRoleNone(model.mst_label.mst_label_id, model.mode);

                SelectListData sld = new SelectListData(cm);
                // These are the choices for the reference-role selector.
                model.SelectRoleListItem = sld.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);

                model.IsLabelKeyMode = IsLabelKeyMode;

                model.IsLabelNameSortMode = IsLabelNameSortMode;

                // This runs last so that pending session check marks override the database flags
                // on the page just loaded.
                LoadRoleInfoSession(model.mst_label.GroupRolePages);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// 自動ラベル作成用の情報取得
        /// </summary>
        /// <param name="model"></param>
        private void MakeAutoLabelItem(LabelEditModel model)
        {
            try
            {
                //両方のパターンにコンボボックスを作成
                AutoLabelItem al = new AutoLabelItem();
                // The item-type list and the report, date and user item lists are built for both
                // create and edit; each selected value is reset to empty so the boxes start with
                // no choice.
                model.AutoLabelItemTypeList = new SelectListEx(al.ItemTypeList, "Value", "Text");

                //コンボボックスの初期値を空にする。
                model.AutoLabelSelectTypeString = string.Empty;

                model.AutoLabelItemListReport = new SelectListEx(al.AutoLabelItemTypeReportInfo, "Value", "Text");

                //コンボボックスの初期値を空にする。
                model.AutoLabelSelectStringReport = string.Empty;

                model.AutoLabelItemListDate = new SelectListEx(al.AutoLabelItemTypeDateInfo, "Value", "Text");

                //コンボボックスの初期値を空にする。
                model.AutoLabelSelectStringDate = string.Empty;

                model.AutoLabelItemListUser = new SelectListEx(al.AutoLabelItemTypeUserInfo, "Value", "Text");

                //コンボボックスの初期値を空にする。
                model.AutoLabelSelectStringUser = string.Empty;

                //その他情報
                model.AutoLabelItemString = al.AutoLabelItemListString;

                //取得した情報を置き換える。
                if (model.mst_label != null && !string.IsNullOrEmpty(model.mst_label.auto_label_name))
                {
                    // A stored name is turned into the display form (true); null or empty names
                    // are left as they are.
                    model.mst_label.auto_label_name = al.ReplaceLocale(model.mst_label.auto_label_name, true);
                }
            }
            catch (Exception ex)
            {
                // Errors go back to MakeCreateData or MakeEditData and from there to the action.
                throw ex;
            }
        }

        /// <summary>
        /// ラベルIDで検索する。
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit(ConMasManager.Models.LabelList.ReportMode mode, int id, int? LabelPageIndex, string SearchLabelName)
        {
            // Edit is only served to Ajax requests; any other request gets an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                // Pending check marks are cleared before the try and before the role check, so
                // they are dropped even when RoleError is returned.
                ClearRoleInfoSession();

                LabelEditModel model = new LabelEditModel();

                try
                {
                    MvcApplication.logger.Debug("Start");

                    if (LabelPageIndex != null) model.LabelPageIndexBackup = (int)LabelPageIndex;
                    model.SearchNameLabelViewBackup = SearchLabelName;

                    // Opening the edit form needs the update right.
                    if (!model.RoleManager.role_label_update_manager) return PartialView("RoleError");

                    //  新規登録の場合
                    if (id == -1)
                    {
                        // An id of -1 returns an empty form with label id -1 and no lists loaded;
                        // both branches of Edit(LabelEditModel) redirect here after a delete or
                        // save.
                        model.mode = mode;
                        //  親ラベル一覧
                        LabelList ll = new LabelList(cm);
                        model.mst_label = new mst_label_def();
                        model.mst_label.mst_label_id = -1;

                        return PartialView(model);
                    }

                    //  指定したラベルの情報を取得
                    model.mst_label = lr.GetLabel(mode, id).First();
                    // If GetLabel returns no row, the First call above throws and the catch shows
                    // the server error.
                    model.mode = mode;

                    // The parent path, tree, auto-label lists and role page are loaded for the
                    // label that was found.
                    MakeEditData(ref model);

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
            return new EmptyResult();
        }

        /// <summary>
        /// Validate表示番号(ラベル)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private Boolean IsValidDisplayNumber(LabelEditModel model)
        {
            Boolean rtn = true;
            // ErrorInfoList is replaced on each call, so it only holds errors from this run.
            model.ErrorInfoList = new List<ModelBase.ErrorInfomation>();
            if (model != null && model.mst_label != null)
            {
                //表を選択した場合のValidationチェック。
                if (model.mst_label.diplay_number < 0)
                {
                    // Only negative numbers fail: -1 is rejected, while 0 and anything above pass.
                    ModelState.AddModelError("mst_label.diplay_number", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INVALID
                        , Wellarix.BrilaTra.Properties.IRResources.IRResource.diplay_number
                        , model.mst_label.diplay_number.ToString()));
                    rtn = false;
                }

                //自分の親ラベルを自分で指定した場合
                if (model.mst_label.upper_label_id == model.mst_label.mst_label_id)
                {
                    // A label cannot be its own parent. For example id 7 with upper_label_id 7
                    // fails. The same message goes both into ModelState and ErrorInfoList under
                    // the same key.
                    const string KEY = "mst_label.upper_label_id";
                    string message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INVALID
                        , "自ラベルに"
                        , "親ラベル");

                    ModelState.AddModelError(KEY, string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INVALID
                        , "自ラベルに"
                        , "親ラベル"));

                    model.ErrorInfoList.Add(new Models.ModelBase.ErrorInfomation(KEY, message));
                    rtn = false;
                }
            }
            // Both checks run even after the first one fails, so all their messages are collected
            // at once.
            return rtn;
        }

        /// <summary>
        /// 帳票系のラベル名変更チェック
        /// </summary>
        /// <returns></returns>
        private Boolean IsValidLabelName(LabelEditModel model)
        {
            // The stored row is reloaded so the posted name can be compared with it; a missing
            // label makes First throw.
            mst_label_def target = lr.GetLabel(model.mode, model.mst_label.mst_label_id).First();

            // A label with a binder_rep_id may not be renamed. Saving it with the same name
            // passes, and labels without a binder_rep_id can take any name.
            if (target.binder_rep_id != null && model.mst_label.label_name != target.label_name)
            {
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_UPDATE_FAILUED
                    ,Wellarix.BrilaTra.Properties.IRResources.IRResource.labelName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(LabelEditModel model)
        {
            // msg names the operation for the failure message: "update" by default, switched to
            // "delete" on the delete path.
            string msg = Wellarix.BrilaTra.Properties.IRResources.IRResource.Update;

            try
            {
                MvcApplication.logger.Debug("Start");

                // The DELETE_LABEL act deletes the label and needs the delete right; every other
                // act goes through the update path.
                if (model.act == "DELETE_LABEL")
                {
                    if (!model.RoleManager.role_label_delete_manager) return PartialView("RoleError");

                    MvcApplication.logger.Debug("Delete Start");
                    msg = Wellarix.BrilaTra.Properties.IRResources.IRResource.Delete;

                    // The delete uses the label id posted with the form.
                    lr.Delete(model.mode, model.mst_label.mst_label_id);

                    MvcApplication.logger.Debug("Delete End");
                }
                else
                {
                    // Paging and saving both need the update right.
                    if (!model.RoleManager.role_label_update_manager) return PartialView("RoleError");

                    if (model.ActionCommonType == LabelEditModel.ActionConMasType.PageType)
                    {
                        // The role page being left is merged into the session, then the edit data
                        // is rebuilt for the page that was asked for.
                        if (!model.IsRoleNone) SaveRoleInfoSession(model.mst_label.GroupRolePages.ToList());

                        MakeEditData(ref model);
                        return PartialView(model);
                    }
                    else if (model.ActionCommonType == LabelEditModel.ActionConMasType.SaveType)
                    {
                        MvcApplication.logger.Debug("Save Start");

                        // Check marks are merged into the session before validation, so they
                        // survive if the form is shown again with errors.
                        if (!model.IsRoleNone) SaveRoleInfoSession(model.mst_label.GroupRolePages.ToList());

                        // The five checks short-circuit from left to right, so a failed
                        // display-number check skips the rename, parent-child and sheet/cluster
                        // checks along with their messages.
                        if (ModelState.IsValid && IsValidDisplayNumber(model) && IsValidLabelName(model)
                            && lr.IsValidParentChildRelated(model, ModelState) && lr.IsValidSheetNoAndClusterIndex(model, ModelState))
                        {
                            //自動の場合は保存する。帳票の場合は、差し込み文字列を{LblItemString_0}形式から
                            //%CMLX_LocaleNameTBL.Nameの形式に置き換える。
                            //通常は前者の<label-locale>形式で保存する。
                            if (model.mode == LabelList.ReportMode.Rep)
                            {
                                // Only Rep mode changes the text here; Create converts for every
                                // mode except Def.
                                AutoLabelItem al = new AutoLabelItem();
                                model.mst_label.auto_label_name = al.ReplaceLocale(model.mst_label.auto_label_name, false);
                            }

                            // The same merge as Create: stored roles for this label with the
                            // session check marks applied on top.
                            model.mst_label.GroupRole = GetCommitLabelRoleInfo(model.mst_label.mst_label_id, model.mode);

                            // The update is recorded under the id of the signed-in user.
                            lr.Update(model, Common.GetUserID(User.Identity.Name));
                        }
                        else
                        {
                            MakeEditData(ref model);
                            return PartialView(model);
                        }

                        MvcApplication.logger.Debug("Save End");
                    }
                }

                // After a delete or a save the client is sent to Edit with id -1, which returns
                // the empty edit partial.
                return RedirectToAction("Edit", new { mode = model.mode, id = -1 });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // The failure message includes msg, so it says whether the update or the delete
                // failed, and then the form is rebuilt.
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notEditLabelMessage, msg));
                MakeEditData(ref model);
                return PartialView(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// ラベル一覧更新/削除データ作成
        /// </summary>
        /// <param name="model"></param>
        private void MakeEditData(ref LabelEditModel model)
        {
            // ラベルのパスを生成
            model.parentChildString = lr.CreateParentChildString(model.mode, model.mst_label.mst_label_id);

            //自動ラベルのデータ取得
            MakeAutoLabelItem(model);
            
            //ラベルをツリー表示
            LabelList ll = new LabelList(cm);
            // The hierarchy list for the mode feeds the tree view in the edit form.
            model.mst_labels_tree = ll.GetLabelList(model.mode, LabelList.LabelMode.Hierarchy, "", "", true);

            // As in MakeCreateData, PageData is refreshed before GetLabelRolePage reads it, and
            // LoadRoleInfoSession runs last so session check marks override the loaded page.
            model.PageData.UpdatePage(cm);
            
            model.mst_label.GroupRolePages = lr.GetLabelRolePage(model.mode, model.mst_label.mst_label_id, model.PageData, model.GroupSearchData);
            
            model.IsRoleNone = lr.IsLabelRoleNone(model.mst_label.mst_label_id, model.mode);

            SelectListData sld = new SelectListData(cm);
            model.SelectRoleListItem = sld.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);

            model.IsLabelKeyMode = IsLabelKeyMode;

            model.IsLabelNameSortMode = IsLabelNameSortMode;

            LoadRoleInfoSession(model.mst_label.GroupRolePages);
        }

        // 一時保存ボタンから選択画面遷移時に設定内容を保存する
        private void SaveRoleInfoSession(List<mst_group> roleInfoList)
        {
            // The first save stores the posted list itself. Later saves merge by group_id:
            // matching entries take the posted IsReferRole and new groups are appended. For
            // example, a session with groups 1 (on) and 2 (off) merged with a post of 2 (on) and 3
            // (off) gives 1 on, 2 on, 3 off.
            if (Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY] != null)
            {
                List<mst_group> saveRoleInfoList = (List<mst_group>)Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY];

                foreach (var role in roleInfoList)
                {
                    // 存在チェックを行い、存在する場合は内容を更新、存在しない場合は追加する
                    if (saveRoleInfoList.Exists((child) => child.group_id == role.group_id))
                    {
                        // When group ids repeat in the session list, only the first match is
                        // updated.
                        mst_group reg = saveRoleInfoList.Where((child) => child.group_id == role.group_id).First();
                        reg.IsReferRole = role.IsReferRole;
                    }
                    else
                    {
                        saveRoleInfoList.Add(role);
                    }
                }

                Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY] = saveRoleInfoList;
            }
            else
            {
                // With no list stored yet, the posted list is stored as it is.
                Session.Add(SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY, roleInfoList);
            }
        }

        // 保存していたグループロール情報をクリアする
        private void ClearRoleInfoSession()
        {
            // The entry is removed only when it is present.
            if (Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY] != null) Session.Remove(SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY);
        }

        // 保存したグループロール情報を読み込む
        private void LoadRoleInfoSession(PaginatedList<mst_group> roles)
        {
            // With nothing in the session the page keeps its database flags.
            if (Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY] != null)
            {
                List<mst_group> saveRoleInfoList = (List<mst_group>)Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY];

                // Each group on the displayed page that also appears in the session takes the
                // session IsReferRole; session groups that are not on this page are left alone
                // until they are shown or committed.
                for (int i = 0; i < roles.Count; i++)
                {
                    // 存在チェックを行う
                    if (saveRoleInfoList.Exists((child) => child.group_id == roles[i].group_id))
                    {
                        mst_group reg = saveRoleInfoList.Where((child) => child.group_id == roles[i].group_id).First();
                        roles[i].IsReferRole = reg.IsReferRole;
                    }
                }
            }
        }

        // 保存していたグループロール情報を反映し、コミットするグループロール情報を作成する
        private List<mst_group> GetCommitLabelRoleInfo(int labelId, LabelList.ReportMode mode)
        {
            List<mst_group> commitRoleInfoList = new List<mst_group>();

            // The stored group roles of the label form the base; the empty list created above is
            // replaced at once.
            commitRoleInfoList = lr.GetLabelRole(mode, labelId);

            // Session entries override IsReferRole on matching stored groups, and groups found
            // only in the session are appended. Without a session list the stored roles are
            // returned unchanged.
            if (Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY] != null)
            {
                List<mst_group> saveRoles = (List<mst_group>)Session[SESSION_GROUP_ROLE_LABEL_SETTING_INFO_KEY];

                for (int i = 0; i < saveRoles.Count; i++)
                {
                    // 存在チェックを行い、存在する場合は内容を更新、存在しない場合は追加する
                    if (commitRoleInfoList.Exists((child) => child.group_id == saveRoles[i].group_id))
                    {
                        mst_group group = commitRoleInfoList.Where((child) => child.group_id == saveRoles[i].group_id).First();
                        group.IsReferRole = saveRoles[i].IsReferRole;
                    }
                    else
                    {
                        commitRoleInfoList.Add(saveRoles[i]);
                    }
                }

                return commitRoleInfoList;
            }

            return commitRoleInfoList;
        }

        /// <summary>
        /// ラベル一覧削除
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Delete(ConMasManager.Models.LabelList.ReportMode mode, int id)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // The delete right is read from a new GroupRoleManager, because this action
                // receives no model.
                GroupRoleManager roleManager = new GroupRoleManager();
                if (!roleManager.role_label_delete_manager) return PartialView("RoleError");

                // The label is deleted by the id and mode given in the request.
                lr.Delete(mode, id);

                ViewBag.Message = string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.deleteLabelMessage);

                // On success the full Index view is rendered for the same mode with the deletion
                // message.
                return View("Index", new LabelIndexModel { mode = mode });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.notDeleteLabelMessage));
                // On failure the Edit partial is returned with only the mode and label id filled
                // in.
                return PartialView("Edit", new LabelEditModel { mode = mode, mst_label = new mst_label_def { mst_label_id = id } });
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        ///   テーブルを開放
        /// </summary>
        public void unLockTable()
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Releases the auto locks held by the current user on this connection, then
                // deletes that user's document locks for this server's machine name.
                Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);
                Wellarix.BrilaTra.API.Data.DocumentLockManager.Delete(cm, Common.GetUserID(User.Identity.Name), System.Environment.MachineName);
            }
            catch (Exception ex)
            {
                // Errors are only logged; nothing is returned and the caller sees no failure.
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
        }

    }
}

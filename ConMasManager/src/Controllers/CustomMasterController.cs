/*
 * Runs the custom master screens: the search list with its Ajax refresh, label add and delete, CSV
 * download, file import, the detail edit, group role settings, the change log and field image
 * fetch. Every action works on the one ConnectionManager that the constructor opens, and its
 * finally block disposes it. Session keys carry state between requests: the last search model, the
 * detail edit model, the progress of a split import and the group role choices made on each page.
 * A split import needs an ordered run of posts. The first post stores the list of split files, and
 * each later post with act "AutoRequest" imports the next file.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// PGカスタムマスタ操作コントローラ
    /// </summary>
    [SessionExpireFilter]
    [FilterTabLicense]
    [UnavailableFreeDrawOnlyFilter]
    public class CustomMasterController : Controller
    {
        /// <summary>
        /// Created and opened in the constructor from the named connection string, then disposed in
        /// the finally block of each action. An instance therefore serves only one action call.
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// Repository built on the same connection as cm. Every search, role and log query in this
        /// controller goes through it.
        /// </summary>
        private CustomMasterRepository Cmr;

        /// <summary>
        /// カスタムマスタ情報
        /// </summary>
        public const string SESSION_MASTER_EDIT_MODEL = "SESSION_MASTER_EDIT_MODEL";
        /// <summary>
        /// Holds the last search model stored by IndexList. Index shows it again after a binding
        /// error, and BACK_INDEX requests restore it with its paging and sort.
        /// </summary>
        private const string SESSION_MASTER_INDEX_MODEL = "SESSION_MASTER_INDEX_MODEL";
        /// <summary>
        /// Holds the CustomMasterUploadModel.AutoRequest progress, which carries a split import
        /// from one Upload post to the next.
        /// </summary>
        private const string SESSION_CONST_UPLOAD_AUTO_REQEST = "SESSION_CONST_UPLOAD_AUTO_REQEST";

        //ロール権限(レポート)情報
        private const string SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY = "SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY";

        /// <summary>
        /// コンストラクタ1
        /// </summary>
        public CustomMasterController() : this(null) { }

        /// <summary>
        /// コンストラクタ2
        /// </summary>
        /// <param name="lrr"></param>
        public CustomMasterController(CustomMasterRepository lrr)
        {
            // cm is assigned only here, so this branch runs on every construction. If the
            // configured connection entry is missing, the ConnectionStrings indexer returns null
            // and construction throws.
            if (this.cm == null)
            {
                this.cm = new ConnectionManager(System.Configuration.ConfigurationManager.ConnectionStrings[ConMasManager.Models.Common.DB_CONNECTION_NAME].ConnectionString);
                // 件数の取得などは開いた接続で命令を実行する
                this.cm.GetConnection().Open();
            }
            // The repository is always built on cm, so its queries share the connection opened
            // just above.
            if (Cmr == null) Cmr = new CustomMasterRepository(cm);
        }

        /// <summary>
        /// カスタムマスタ検索
        /// </summary>
        /// <param name="act">アクション</param>
        /// <param name="model">マスタ検索画面モデル</param>
        /// <param name="mode">モード</param>
        /// <returns></returns>
        [UnLockFilter]
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(string act, CustomMasterIndexModel model, ConMasManager.Models.LabelList.ReportMode mode, string controllerName = "", string actionMethod = "", string actionParam = "")
        {
            // The GET entry of the search screen: it checks the role, clears the detail edit
            // model, sets the locale, fills navigation data and builds the label and select-list
            // data.
            try
            {
                MvcApplication.logger.Debug("Start");

                //権限なしエラー
                if (!Common.IsCustomTableRoleRead())
                {
                    // Returned before any session change, so a user without read role leaves the
                    // edit and search state as it was.
                    return View("RoleError");
                }

                //マスタ編集クリア
                if (Session[SESSION_MASTER_EDIT_MODEL] != null) Session.Remove(SESSION_MASTER_EDIT_MODEL);

                //ロケールセッション
                Common.setLocaleSession(Session, cm);

                //入力チェック
                if (!(ModelState.IsValid))
                {
                    //エラーの場合前のモデルを戻す
                    model = (CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL];
                    // After a binding error the previously stored search model is shown in place
                    // of the posted one. If none was stored yet, the view receives null.
                    return View(model);
                }

                //基本情報生成
                model.Mode = mode;
                model.LabelMode = mode;
                model.ControllerName = controllerName;
                // Only the first comma-separated item of actionParam is kept; for example "12,34"
                // gives TopId "12", and an empty actionParam gives an empty string.
                model.TopId = !string.IsNullOrEmpty(actionParam) ? actionParam.Split(',')[0] : String.Empty;

                //画面戻り用情報
                model.RetrunMode = mode;
                // The return fields keep the caller's controller, action and parameter so the
                // screen can navigate back with the same values.
                model.RetrunControllerName = controllerName;
                model.RetrunActionMethod = actionMethod;
                model.RetrunParam = actionParam;

                // A non-empty act in the query string overrides the bound Act. Otherwise the Act
                // value that came with the model binding decides the switch.
                if (!string.IsNullOrEmpty(act)) model.Act = act;

                switch (model.Act)
                {
                    // BACK_INDEX reloads the stored search model but reapplies the current mode to
                    // both Mode and LabelMode, because the stored model may come from another
                    // mode. With nothing stored, it falls through and builds data from the bound
                    // model.
                    case "BACK_INDEX":
                        if (Session[SESSION_MASTER_INDEX_MODEL] != null)
                        {
                            model = (CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL];
                            model.Mode = mode;
                            model.LabelMode = mode;
                            //情報生成
                            MakeIndexData(ref model);
                            // MakeIndexData refreshes labels and lists on the restored model, so
                            // labels changed since the model was stored are shown as they are now.
                            return View(model);
                        }
                        break;
                    default:
                        break;
                }

                //情報生成
                MakeIndexData(ref model);

                // A request without BACK_INDEX shows index data for whatever search name and mode
                // were bound.
                return View(model);
            }
            catch (Exception e)
            {
                // The host name is logged with the exception, and the same view is returned with a
                // generic server error. The model may be only partly filled at this point.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                // Disposing here ends the connection for this controller instance. Any later use
                // of cm on the same instance would run on a disposed manager.
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムマスタ一覧のラベル追加・更新・削除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(CustomMasterIndexModel model)
        {
            // Handles the label dialog post. Add validates and creates a label, delete removes
            // one, and both end with a redirect back to the list.
            try
            {
                //権限なしエラー
                if (!Common.IsCustomTableRoleRead())
                {
                    return View("RoleError");
                }

                //入力チェック
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // Model validation is enforced only for LABEL_MANAGEMENT_ADD. A delete goes
                    // ahead even when other bound fields fail validation.
                    if (!(ModelState.IsValid))
                    {
                        // Restores the selected label and switches Mode to the label mode so the
                        // re-rendered list and dialog show the same context as before the post.
                        model.LabelID = model.LabelSelectID;
                        model.Mode = model.LabelMode;

                        MakeIndexData(ref model);

                        // The string flag "1" marks that this response carries a label input
                        // error.
                        model.IsLabelError = "1";
                        return View(model);
                    }
                }

                // Label changes go through a LabelRepository on the controller's open connection,
                // not through the custom master repository.
                LabelRepository Lr = new LabelRepository(cm);
                if (model.LabelAct == "LABEL_MANAGEMENT_ADD")
                {
                    // int.TryParse sets the out value to 0 on failure, so -1 is put back
                    // explicitly. For example "abc" reaches CreateLabel as -1, not 0.
                    int selectLabelID = -1;
                    if (!int.TryParse(model.LabelSelectID, out selectLabelID))
                    {
                        selectLabelID = -1;
                    }
                    Lr.CreateLabel(model.mst_label, model.LabelMode, model.LabelCreateMode, Common.GetUserID(User.Identity.Name), selectLabelID);
                }
                else if (model.LabelAct == "LABEL_MANAGEMENT_DELETE")
                {
                    int selectLabelID = -1;
                    // A delete runs only when LabelSelectID parses. With an empty or non-numeric
                    // id nothing is deleted, and the redirect still happens.
                    if (int.TryParse(model.LabelSelectID, out selectLabelID))
                    {
                        Lr.Delete(model.LabelMode, selectLabelID);
                    }
                }

                // The redirect makes the browser issue a GET with BACK_INDEX, so a reload does not
                // repeat the add or delete and the stored search model is restored.
                return RedirectToAction("Index", new { act = "BACK_INDEX", mode = model.LabelMode });
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", string.Format(IRResource.serverError));
                // The catch rebuilds index data before cm is disposed in finally, so the error
                // view still has labels and select lists.
                MakeIndexData(ref model);
                return View(model);
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムマスタ画面モデル情報生成
        /// </summary>
        /// <param name="model">カスタムマスタ画面モデル</param>
        public void MakeIndexData(ref CustomMasterIndexModel model)
        {
            // Labels are fetched by SearchLabelName and Mode. Both Index actions and the error
            // paths call this method to refill the screen data.
            model.Labels = Cmr.GetLabelLevel(model.SearchLabelName, model.Mode);

            // One SelectListData on the shared connection builds both drop-down lists that follow.
            SelectListData sld = new SelectListData(cm);

            //使用終了
            List<SelectListExItem> list = sld.GetList(SelectListData.TargetOfSystem.SELECTED_USE_END_TIME, false);
            // The use-end list starts with no preselected value.
            model.UseEndDateList = new SelectListEx(list, "Value", "Text", "");

            //モバイル保存
            var listYesNo = sld.GetList(SelectListData.TargetOfSystem.YES_NO_STATE, true);
            // The yes/no list for the mobile-save search field is built with the second GetList
            // argument set to true, unlike the use-end list.
            model.SearchMobileSaveList = new SelectListEx(listYesNo, "Value", "Text", "");

            // Navigation labels are fetched with the same name filter and mode as the label level
            // list above.
            model.LinkLabels = Cmr.GetLabelNavi(model.SearchLabelName, model.Mode);

            //初期状態
            model.mst_label = new mst_label_def();
            model.mst_label.label_icon_id = Common.LABEL_NOT_ICON;
            // The display number starts at the common default for a new label.
            model.mst_label.diplay_number = Common.DEFAULT_DISPLAY_NUMBER;
            model.mst_label.label_icon_id = 1;
        }

        /// <summary>
        /// マスタ検索
        /// </summary>
        /// <param name="model">マスタ検索画面モデル</param>
        /// <returns>Viewアクション</returns>
        [ValidateAntiForgeryToken]
        public ActionResult IndexList(CustomMasterIndexModel model)
        {
            // Only Ajax requests are served. Any other request gets an empty response without
            // touching the session or the database.
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // 権限チェック(テーブルを  持っているか)
                    if (!Common.IsCustomTableRoleRead() || (!string.IsNullOrEmpty(model.ChkDefTopID) && !model.ChkDefTopID.Split(',').All(topId => Cmr.HasCustomMasterRole(int.Parse(topId), Common.GetUserID(User.Identity.Name)))))
                    {
                        // Requires the table read role and, when master ids are posted, a role on
                        // every listed master. All stops at the first id without a role, and a
                        // non-numeric id throws FormatException, which the catch below turns into
                        // an error partial view.
                        return PartialView("RoleError");
                    }

                    string local = Common.getLocal(Session);

                    //チェックマスタのデータを削除
                    if (model.Act == "DELETE_MASTER")
                    {
                        // ChkDefTopID is a comma-separated list of master ids; for example "5,9"
                        // deletes masters 5 and 9.
                        List<string> idList = model.ChkDefTopID.Split(',').ToList();

                        // トランザクション
                        cm.GetConnection().Open();
                        // All deletions and the master version update share one transaction, so a
                        // failure on any id undoes the whole batch.
                        using (var transaction = cm.GetConnection().BeginTransaction())
                        {
                            try
                            {
                                // One timestamp is taken before the loop, so every deleted master
                                // and the version update record the same time.
                                var currentTime = System.DateTime.Now;
                                foreach (string id in idList)
                                {
                                    //トップメニューを削除
                                    ImportCustomMasterBiz.DeleteMaster(int.Parse(id), transaction, HttpContext.Request.UserHostName, Common.GetUserID(HttpContext.User.Identity.Name), currentTime);
                                }
                                // マスタバージョン更新(各スコープ ロック)
                                Wellarix.BrilaTra.Util.ConMasUtility.SetMasterVersion(transaction.Connection, HttpContext.Request.UserHostName, Common.GetUserID(HttpContext.User.Identity.Name), currentTime);

                                // Commit happens only after every id and the version update
                                // succeed.
                                transaction.Commit();
                            }
                            catch (Exception e)
                            {
                                // After rollback the exception is rethrown to the outer catch,
                                // which logs it and returns the partial view with a server error.
                                transaction.Rollback();
                                throw e;
                            }
                        }
                    }
                    //チェックマスタのレコードデータ削除
                    if (model.Act == "DELETE_MASTER_RECORD")
                    {
                        // Unlike DELETE_MASTER, this branch opens no transaction here and calls
                        // DeleteCustomRecordAll once per id in list order.
                        List<string> idList = model.ChkDefTopID.Split(',').ToList();

                        cm.GetConnection().Open();
                        // The business object is given the controller's connection, so it uses the
                        // connection opened just above.
                        ImportCustomMasterBiz icb = new ImportCustomMasterBiz();
                        icb.ConnectionManager = cm;
                        foreach (string id in idList)
                        {
                            //トップメニューを削除
                            icb.DeleteCustomRecordAll(int.Parse(id), HttpContext.Request.UserHostName, Common.GetUserID(User.Identity.Name));
                        }
                    }

                    // LINK_LABEL links or unlinks each posted master id against each posted label
                    // id, according to LinkLabelStatus and the current mode.
                    if (model.Act == "LINK_LABEL")
                    {
                        List<string> masterIds = model.ChkDefTopID.Split(',').ToList();
                        List<string> labelIds = model.ChkLinkLabelID.Split(',').ToList();
                        Cmr.LinkLabel(masterIds, labelIds, model.LinkLabelStatus, model.Mode, Common.GetUserID(User.Identity.Name));
                    }

                    //ページ番号・表示数設定
                    if (!new string[] { "PAGE", "LINK_LABEL", "BACK_INDEX" }.Contains(model.Act))
                    {
                        // Any act other than PAGE, LINK_LABEL or BACK_INDEX, such as a new search
                        // or a delete, starts again from the first page. PAGE and LINK_LABEL keep
                        // the posted page.
                        model.PageIndex = 0;
                    }
                    else if (model.Act == "BACK_INDEX")
                    {
                        if (Session[SESSION_MASTER_INDEX_MODEL] != null)
                        {
                            // BACK_INDEX takes the page, page size and sort from the stored model,
                            // so the user returns to the same page and order.
                            model.PageIndex = ((CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL]).PageIndex;
                            model.PageSize = ((CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL]).PageSize;
                            model.SortColumn = ((CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL]).SortColumn;
                            model.SortDirection = ((CustomMasterIndexModel)Session[SESSION_MASTER_INDEX_MODEL]).SortDirection;
                        }
                    }
                    // A page size of 0 falls back to DEFAULT_PAGE_SIZE from the common master.
                    // First() throws if no such row exists, and int.Parse throws if its value is
                    // not numeric.
                    model.PageSize = (model.PageSize == 0) ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : model.PageSize;

                    //セレクトリスト生成
                    SelectListData sld = new SelectListData(cm);
                    // The page size list preselects the page size that is now in effect.
                    List<SelectListExItem> list = sld.GetList(SelectListData.Target.PAGE_SIZE, true);
                    model.PageSizeList = new SelectListEx(list, "Value", "Text", model.PageSize);

                    // ソートされていない時はデフォルトのソートを指定
                    if (model.SortColumn == null) model.SortColumn = "SYS_UPDATE_TIME";
                    // Sort column and direction default separately; for example a posted column
                    // with no direction sorts that column descending.
                    if (model.SortDirection == null) model.SortDirection = "DESC";

                    // An empty list is set first so the partial view has a non-null list even when
                    // the read role check below fails.
                    model.CustomMasterList = new PaginatedList<CustomMasterData>();

                    // The master list is fetched for the current user and locale, so the user id
                    // and locale are part of the query.
                    if (Common.IsCustomTableRoleRead())
                        model.CustomMasterList = Cmr.GetMasterList(model, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                    //モデルの保存
                    Session.Add(SESSION_MASTER_INDEX_MODEL, model);

                    // The model was stored in session just above. That stored copy feeds
                    // BACK_INDEX and the GET Index path for invalid input.
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    // Errors, including a rethrown delete failure, are logged and rendered into
                    // the same partial view with a generic message.
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    // Disposal happens only in the Ajax branch. The non-Ajax branch returns before
                    // this try block and leaves cm as it is.
                    if (this.cm != null) this.cm.Dispose();
                }
            }
            else
            {
                // Non-Ajax calls get an empty response.
                return new EmptyResult();
            }
        }

        /// <summary>
        /// カスタムデータCSVダウンロード
        /// </summary>
        /// <param name="topIds">カスタムマスタID</param>
        /// <returns></returns>
        public ActionResult DownloadFile(string topIds)
        {
            // Builds a CSV, or a zip, for the listed masters and sends it as a download.
            try
            {
                //権限チェック
                if (!Common.IsCustomTableRoleRead() || (!string.IsNullOrEmpty(topIds) && !topIds.Split(',').All(topId => Cmr.HasCustomMasterRole(int.Parse(topId), Common.GetUserID(User.Identity.Name)))))
                {
                    // The same check as IndexList: the read role, plus a role on each listed
                    // master id when any ids are given.
                    return View("RoleError");
                }

                //パラメータチェック
                if (string.IsNullOrEmpty(topIds))
                {
                    // With no ids the user is sent back to the list with BACK_INDEX and
                    // controllerName "ComMas".
                    return RedirectToAction("Index", new { act = "BACK_INDEX", controllerName = "ComMas", });
                }
                // ConMasUtility is built on the controller's connection to read common master
                // values.
                Wellarix.BrilaTra.Util.ConMasUtility conUtil = new Wellarix.BrilaTra.Util.ConMasUtility(cm);

                //文字コード
                string encodeValue = conUtil.GetMstCommonValue("ENCODING", Common.getLocal(Session));

                CustomMasterBiz common = new CustomMasterBiz(cm);
                //パラメータセット
                CustomUserMasterParameter param = new CustomUserMasterParameter();
                // UserType, role enabling, the user id and WithImage are all fixed here, so every
                // download from this action includes images under the caller's role.
                param.MasterType = CustomMasterBiz.CustomMasterType.UserType;
                // The ENCODING common value for the session locale is parsed as a numeric code
                // page, for example 65001 for UTF-8. A non-numeric value makes int.Parse throw.
                param.PageCode = Encoding.GetEncoding(int.Parse(encodeValue));
                param.IsRoleEnable = true;
                param.UserId = Common.GetUserID(User.Identity.Name);
                param.WithImage = true;

                param.MasterIdList = new List<int>();
                // Each comma-separated id is parsed in order. A non-numeric id throws and ends in
                // the Error view.
                foreach (string topId in topIds.Split(','))
                    param.MasterIdList.Add(int.Parse(topId));

                //CSVデータ取得
                bool isZip = false;
                // The method returns a string and reports through isZip whether the result is a
                // zip. Controller.File with a string first argument serves that string as a file
                // path.
                String csv = common.GetCumstomMasterCSVMain(param, ref isZip);
                if (isZip)
                {
                    // When isZip is set, the file is named userCustomMaster.zip and sent as
                    // application/zip. Otherwise it is named userCustomMaster.csv and sent as
                    // text/csv.
                    return File(csv, "application/zip", "userCustomMaster.zip");
                }
                else
                {
                    return File(csv, "text/csv", "userCustomMaster.csv");
                }


            }
            catch (Exception e)
            {
                // Download errors render the shared Error view instead of returning a file.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return View("Error");
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムマスタデータ取込画面
        /// </summary>
        /// <param name="mode">モード</param>
        /// <returns>カスタムマスタデータ取込画面</returns>
        public ActionResult Upload(ConMasManager.Models.LabelList.ReportMode mode)
        {
            // The model is created before try, so the catch can still fill its select lists.
            CustomMasterUploadModel model = new CustomMasterUploadModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                model.mode = mode;

                // Fills the encoding and file type lists before the view is rendered.
                InitUploadModel(model);

                return View(model);
            }
            catch (Exception e)
            {
                // On error the lists are filled on the model, but View() is called without it.
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                InitUploadModel(model);
                return View();
            }
            finally
            {
                // Disposal also runs on the GET path, so the connection lives for one request
                // only.
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムマスタ初期データセット
        /// </summary>
        /// <param name="model">画面モデル</param>
        private void InitUploadModel(CustomMasterUploadModel model)
        {
            //ロケールセッション
            string locale = Common.GetLocale();

            //コード一覧セット
            model.EncodingTypeList = Common.GetEncodingList(cm, locale);

            //データ種別一覧セット
            model.FileTypeList = GetFileList(locale);
        }

        /// <summary>
        /// ファイル種別SelectListアイテム取得
        /// </summary>
        /// <param name="locale">ロケールセッション変数</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns>SelectListExアイテム</returns>
        private SelectListEx GetFileList(string locale, string defaultValue = "")
        {
            // Only two file types are offered: "csv" and "csvZip".
            List<SelectListExItem> list = new List<SelectListExItem>();
            list.Add(new SelectListExItem() { Value = "csv", Text = "CSV" });
            list.Add(new SelectListExItem() { Value = "csvZip", Text = "CSV_ZIP" });

            // The defaultValue argument is always replaced by the DEFAULT_FILE_TYPE common value.
            // First() throws if that row is missing.
            defaultValue = Common.GetMstCommon("DEFAULT_FILE_TYPE").First().com_value;
            return new SelectListEx(list, "Value", "Text", defaultValue);
        }


        /// <summary>
        /// カスタムマスタデータ取込
        /// </summary>
        /// <param name="model">カスタムマスタモデル</param>
        /// <returns>カスタムマスタデータ取込</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Upload(CustomMasterUploadModel model)
        {

            // One action with three branches: a new file post starts an import, an "AutoRequest"
            // post imports the next split file, and anything else clears act.
            try
            {
                MvcApplication.logger.Debug("Start");
                // The select lists are filled first, so every view returned below has them.
                InitUploadModel(model);

                // The result element starts as an empty "conmas" element and is replaced only when
                // an import produces output.
                model.XConMas = new XElementEx("conmas");

                // A new import starts only when a non-empty file is posted and act is empty. A
                // post that also carries an act falls through to the later branches.
                if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0 && string.IsNullOrEmpty(model.act))
                {
                    //拡張子チェック
                    string[] extList = new string[0];
                    // 画面の種別の値は "csv" / "csvZip"
                    if (string.Equals(model.FileType, ImportCustomMasterBiz.FileType.Csv.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // The comparison ignores case, so the screen values "csv" and "csvZip"
                        // match the Csv and CsvZip names and allow only ".csv" or ".zip".
                        extList = extList.Append(".csv").ToArray();
                    }
                    else if (string.Equals(model.FileType, ImportCustomMasterBiz.FileType.CsvZip.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        extList = extList.Append(".zip").ToArray();
                    }

                    if (!ConMasUtility.IsAllowedExtention(Request.Files[0].FileName, extList, true))
                    {
                        // The rejection message names the uploaded file and adds the
                        // unauthorized-extension text. Nothing is imported.
                        model.FileError = string.Format(IRResource.MessageNotAllowedUploadedFile, Request.Files[0].FileName) + IRResource.MessageUnauthorizedExtension;
                        return View(model);
                    }

                    // The import object uses the controller's connection, opened explicitly before
                    // Import runs.
                    var importBiz = new ImportCustomMasterBiz();
                    importBiz.ConnectionManager = this.cm;
                    importBiz.ConnectionManager.GetConnection().Open();
                    // 入力チェック
                    model.XConMas = new XElementEx(importBiz.Import(model.FileType, Request.Files[0].InputStream, int.Parse(model.EncodingType), Common.GetUserID(User.Identity.Name), HttpContext.Request.UserHostName, "ConMasManager")); //設定、ラベル、掲示物を取り込む

                    // A non-empty _csvSplitFiles list means the input was split into several CSV
                    // files. These are imported one per later request, not in this one.
                    if (importBiz._csvSplitFiles != null && importBiz._csvSplitFiles.Count > 0)
                    {
                        // Clears progress left by an earlier import before storing the new one.
                        if (Session[SESSION_CONST_UPLOAD_AUTO_REQEST] != null) Session.Remove(SESSION_CONST_UPLOAD_AUTO_REQEST);

                        model.autoRequestInfo = new CustomMasterUploadModel.AutoRequest();

                        // The split file paths, image files and page code are copied from the
                        // import object, because a new import object is created for each later
                        // request.
                        model.autoRequestInfo.CsvList = importBiz._csvSplitFiles;
                        model.autoRequestInfo.ImageList = importBiz.imageFiles;
                        // AutoRequestMax is the number of split files and AutoRequestIndex starts
                        // at 0; for example 3 files give indexes 0, 1 and 2.
                        model.autoRequestInfo.AutoRequestMax = importBiz._csvSplitFiles.Count;
                        model.autoRequestInfo.AutoRequestIndex = 0;
                        model.autoRequestInfo.UserId = Common.GetUserID(User.Identity.Name);
                        model.autoRequestInfo.Terminal = HttpContext.Request.UserHostName;
                        model.autoRequestInfo.PageCode = importBiz._pageCode;
                        model.autoRequestInfo.IsBottomLayer = model.IsBottomLayer;

                        // The progress object goes into session because the next post rebinds the
                        // model and needs the file list from here.
                        Session.Add(SESSION_CONST_UPLOAD_AUTO_REQEST, model.autoRequestInfo);

                        // Returning act "AutoRequest" means the next post carrying that act takes
                        // the second branch and imports file 0.
                        model.act = "AutoRequest";

                    }
                    else
                    {
                        // With no split files, the XML returned by Import is replaced by an empty
                        // element.
                        model.XConMas = new XElementEx("conmas");
                    }

                    MvcApplication.logger.Debug("Import Init End.");
                }
                else if (model.act == "AutoRequest" && Session[SESSION_CONST_UPLOAD_AUTO_REQEST] != null)
                {
                    // act is cleared first, so when every file has already been imported the
                    // response leaves act empty and the chain stops.
                    model.act = string.Empty;

                    var importBiz = new ImportCustomMasterBiz();
                    importBiz.ConnectionManager = this.cm;
                    importBiz.ConnectionManager.GetConnection().Open();
                    // Progress is read from session, not from the posted model, so the file list
                    // and index cannot come from the form.
                    model.autoRequestInfo = (CustomMasterUploadModel.AutoRequest)Session[SESSION_CONST_UPLOAD_AUTO_REQEST];

                    // One split file is imported per request. With Max 3, the posts at index 0 and
                    // 1 answer "AutoRequest", and the post at index 2 answers "AutoRequestFinish".
                    if (model.autoRequestInfo.AutoRequestIndex < model.autoRequestInfo.AutoRequestMax)
                    {
                        string filePath = model.autoRequestInfo.CsvList[model.autoRequestInfo.AutoRequestIndex];

                        MvcApplication.logger.Debug("Import File:" + filePath);
                        // The file is opened with the encoding for the stored page code, and
                        // ImportXml receives the reader's underlying stream.
                        using (StreamReader reader = new StreamReader(filePath, importBiz.GetEncoding(model.autoRequestInfo.PageCode)))
                        {
                            // The new import object gets the user, terminal, page code, images and
                            // bottom-layer flag back from session, so each file is imported like
                            // the first.
                            importBiz.UserId = model.autoRequestInfo.UserId;
                            importBiz.Terminal = model.autoRequestInfo.Terminal;
                            importBiz._pageCode = model.autoRequestInfo.PageCode;
                            importBiz.imageFiles = model.autoRequestInfo.ImageList;
                            importBiz.IsBottomLayer = model.autoRequestInfo.IsBottomLayer;

                            model.XConMas = new XElementEx(importBiz.ImportXml("csv", reader.BaseStream));
                            model.act = "AutoRequest";

                            // The error code must be "0". Any other code answers
                            // "AutoRequestError", and the index still advances past the failed
                            // file.
                            if (model.XConMas.Element("error").Element("code").Value != "0")
                            {
                                model.act = "AutoRequestError";
                            }
                            else if (model.autoRequestInfo.AutoRequestIndex == model.autoRequestInfo.AutoRequestMax - 1)
                            {
                                // The last index, Max - 1, answers "AutoRequestFinish" instead of
                                // asking for another request.
                                model.act = "AutoRequestFinish";
                            }
                            // The index advances inside the using block, after the file has been
                            // imported.
                            model.autoRequestInfo.AutoRequestIndex++;

                        }
                        // The updated index is written back to session. Without this write the
                        // next post would import the same file again.
                        Session[SESSION_CONST_UPLOAD_AUTO_REQEST] = model.autoRequestInfo;
                    }
                }
                else
                {
                    // Neither a new file nor valid progress was found, so act is cleared and the
                    // plain upload screen is returned.
                    model.act = string.Empty;
                }
                return View(model);
            }
            catch (Exception e)
            {
                // Progress is dropped on any error, so a later "AutoRequest" post finds no session
                // entry and takes the third branch.
                if (Session[SESSION_CONST_UPLOAD_AUTO_REQEST] != null) Session.Remove(SESSION_CONST_UPLOAD_AUTO_REQEST);
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                InitUploadModel(model);
                return View(model);
            }
            finally
            {
                // The connection is disposed after each step of a split import; the next step runs
                // on a new controller and connection.
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムマスタ詳細
        /// </summary>
        /// <param name="masterId">マスタID</param>
        /// <param name="mode">モード</param>
        /// <param name="detailsMode">詳細モード</param>
        /// <returns>カスタムマスタ詳細</returns>
        public ActionResult Details(int masterId, ConMasManager.Models.LabelList.ReportMode mode, CustomMasterEditModel.DetailModeType detailsMode, bool isFirst = false, string searchRecordKey = "", string searchRecordValue = "", string searchType = "0")
        {
            // Opens the detail screen for one master in the given mode and detail mode, with
            // optional record search values.
            try
            {
                MvcApplication.logger.Debug("Start");

                // Requires the read role and a role on this specific master.
                if (!Common.IsCustomTableRoleRead() || !Cmr.HasCustomMasterRole(masterId, Common.GetUserID(User.Identity.Name)))
                {
                    return View("RoleError");
                }

                //掲示物編集モデル初期化
                CustomMasterEditModel model = new CustomMasterEditModel();
                // Only the id, modes and search values are set. MakeCustomUserEditModel loads the
                // rest and merges any saved edits.
                model.Master.master_id = masterId;
                model.DetailsMode = detailsMode;
                model.mode = mode;

                model.SearchRecordKey = searchRecordKey;
                model.SearchRecordValue = searchRecordValue;
                // searchType "1" turns into a true flag when the master data is fetched; any other
                // value gives false.
                model.SearchType = searchType;

                MakeCustomUserEditModel(model);
                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                // On error View() is returned without a model.
                return View();
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }


        /// <summary>
        ///  カスタムマスタ詳細
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Details(CustomMasterEditModel model)
        {
            // Handles every post from the detail screen: paging, file selection and removal,
            // cancel, and saving the master.
            try
            {
                MvcApplication.logger.Debug("Start");
                // 権限チェック
                if (!Common.IsCustomTableRoleRead() || !Cmr.HasCustomMasterRole(model.Master.master_id, Common.GetUserID(User.Identity.Name)))
                {
                    return View("RoleError");
                }

                //ページング処理の場合は以下の処理を行わない
                if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    // Paging rebuilds the screen without clearing the session models, so unsaved
                    // edits and report selections survive the page change.
                    MakeCustomUserEditModel(model);
                    return View(model);
                }

                //カスタムマスタ編集モデルのリセット
                if (Session[SESSION_MASTER_EDIT_MODEL] != null) Session.Remove(SESSION_MASTER_EDIT_MODEL);

                //レポート戻りのモデルをクリア
                if (Session["SESSION_COMMON_REPORT_SELECT"] != null) Session.Remove("SESSION_COMMON_REPORT_SELECT");


                // The session edit model and the report selection were cleared just above. The
                // selection cases re-save the posted model, so only the posted state carries
                // forward.
                switch (model.act)
                {
                    //定義ファイル選択
                    case "ACT_SELECT_DEF":
                        //モデル保存
                        SaveSessionEditModel(model);
                        // The edit model is saved before the redirect to the shared selection
                        // screen. When Details renders again, MargeData merges this model with the
                        // selected ids.
                        return RedirectToAction("Index", "Common", new { mode = LabelList.ReportMode.Def, controllerName = "CustomMaster" });

                    //フォーマットファイル選択
                    case "ACT_SELECT_REP":
                        //モデル保存
                        SaveSessionEditModel(model);
                        return RedirectToAction("Index", "Common", new { mode = LabelList.ReportMode.Rep, controllerName = "CustomMaster" });

                    //定義ファイル削除
                    case "DELETE_DEF_REPORT":
                        if (model.Master.DefTop.Count > 0 && !string.IsNullOrEmpty(model.DeleteObjectId))
                        {
                            // Removes every definition entry whose id equals DeleteObjectId. A
                            // non-numeric id throws FormatException, which the catch handles.
                            model.Master.DefTop.RemoveAll(mo => mo.def_top_id == int.Parse(model.DeleteObjectId));
                        }
                        SaveSessionEditModel(model);
                        // The reduced list is saved to session, and the redirect lets MargeData
                        // show it instead of the stored definitions.
                        return RedirectToAction("Details", new { masterId = model.Master.master_id, detailsMode = model.DetailsMode, mode = model.mode });
                    //フォーマットファイル削除
                    case "DELETE_REP_REPORT":
                        if (model.Master.RepTop.Count > 0 && !string.IsNullOrEmpty(model.DeleteObjectId))
                        {
                            //消去完了
                            model.Master.RepTop.RemoveAll(mo => mo.rep_top_id == int.Parse(model.DeleteObjectId));
                        }

                        //モデル保存
                        SaveSessionEditModel(model);
                        return RedirectToAction("Details", new { masterId = model.Master.master_id, detailsMode = model.DetailsMode, mode = model.mode });
                    //キャンセル
                    case "EDIT_CANCEL":
                        // Cancel saves nothing. Since the edit model was removed from session
                        // above, the search view shows the stored data.
                        return RedirectToAction("Details", new { masterId = model.Master.master_id, detailsMode = CustomMasterEditModel.DetailModeType.Search, mode = model.mode });
                }


                // A missing master name is treated as invalid even when model binding passed.
                if (!(ModelState.IsValid) || string.IsNullOrEmpty(model.Master.master_name))
                {
                    //モデル保存
                    SaveSessionEditModel(model);

                    //入力エラーの場合は元画面に戻る
                    if (string.IsNullOrEmpty(model.Master.master_name))
                    {
                        // The required-field message is attached to the master name field, so it
                        // appears next to that input.
                        ModelState["Master.master_name"].Errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.master_name));
                    }
                    // A fresh model is built from the database. MargeData then overlays the
                    // session model saved just above, so the user's input reappears with the
                    // error.
                    CustomMasterEditModel _model = new CustomMasterEditModel();
                    _model.Master.master_id = model.Master.master_id;
                    _model.DetailsMode = model.DetailsMode;
                    _model.mode = model.mode;
                    MakeCustomUserEditModel(_model);

                    ModelState.AddModelError("", IRResource.InvalidError);
                    return View(_model);
                }

                //DB更新
                Cmr.SaveMaster(model.Master, model.labels, model.mode, model.DetailsMode, Common.GetUserID(User.Identity.Name), model.GroupRole, model.IsRoleNone);

                // After SaveMaster the redirect shows the master in search mode.
                return RedirectToAction("Details", new { masterId = model.Master.master_id, detailsMode = CustomMasterEditModel.DetailModeType.Search, mode = model.mode });
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                // The error view is rebuilt the same way as for invalid input, so any edit model
                // already in session is merged in.
                CustomMasterEditModel _model = new CustomMasterEditModel();
                _model.Master.master_id = model.Master.master_id;
                _model.DetailsMode = model.DetailsMode;
                _model.mode = model.mode;
                MakeCustomUserEditModel(_model);
                return View(_model);
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// 編集画面モデル保存
        /// </summary>
        /// <param name="model">編集画面モデル</param>
        private void SaveSessionEditModel(CustomMasterEditModel model)
        {
            // Overwrites any earlier edit model. MargeData reads it back on the next render.
            Session[SESSION_MASTER_EDIT_MODEL] = model;
        }

        /// <summary>
        ///  カスタムマスタ編集画面モデル情報生成
        /// </summary>
        /// <param name="model">カスタムマスタ編集画面モデル</param>
        private void MakeCustomUserEditModel(CustomMasterEditModel model)
        {
            string locale = Common.getLocal(Session);
            string userId = Common.GetUserID(User.Identity.Name);

            // Search mode lists only labels checked for this master; other modes list all labels
            // with their check state.
            if (model.DetailsMode == CustomMasterEditModel.DetailModeType.Search)
            {
                model.labels = Cmr.FindLabel(model.Master.master_id, model.mode).Where(q => q.Chk).ToList();
            }
            else
            {
                model.labels = Cmr.FindLabel(model.Master.master_id, model.mode);
            }

            // Master data is reloaded from the database, replacing everything on the model except
            // what MargeData copies back.
            model.Master = Cmr.GetMasterData(model.Master.master_id, locale, model.SearchRecordKey, model.SearchRecordValue, userId, model.SearchType == "1");

            //モデル修正情報があればマージ
            MargeData(model, locale);
        }

        /// <summary>
        /// 対象データ作成
        /// </summary>
        /// <param name="model">レポート編集モデル</param>
        /// <param name="locale">ロケールセッション変数</param>
        private void MargeData(CustomMasterEditModel model, string locale, CustomMasterEditModel orgModel = null)
        {
            //掲示物編集情報がある場合マージする
            if (Session[SESSION_MASTER_EDIT_MODEL] != null || orgModel != null)
            {
                // A passed orgModel takes priority over the session model.
                CustomMasterEditModel editModel = null;
                if (orgModel != null)
                {
                    editModel = orgModel;
                }
                else
                {
                    editModel = Session[SESSION_MASTER_EDIT_MODEL] as CustomMasterEditModel;
                }

                // Only these editable header fields are copied from the edit model; the other
                // master fields keep the values just loaded.
                model.Master.master_name = editModel.Master.master_name;
                model.Master.mobile_save = editModel.Master.mobile_save;
                model.Master.expire = editModel.Master.expire;
                model.Master.download_type = editModel.Master.download_type;
                model.Master.display_number = editModel.Master.display_number;
                model.Master.life_time = editModel.Master.life_time;
                model.Master.life_time_day = editModel.Master.life_time_day;
                model.Master.life_time_minuite = editModel.Master.life_time_minuite;
                model.Master.life_time_hour = editModel.Master.life_time_hour;
                // SetLifeTimeDay runs after the day, hour and minute parts are copied, so it sees
                // the edited parts.
                model.Master.SetLifeTimeDay();

                model.Master.DefTop = editModel.Master.DefTop;
                // Each kept definition entry is reloaded by id, so only the id comes from the edit
                // model and the details come from the database.
                for (int i = 0; i < model.Master.DefTop.Count; i++)
                    model.Master.DefTop[i] = Cmr.GetDefTopList(model.Master.DefTop[i].def_top_id, locale);

                model.Master.RepTop = editModel.Master.RepTop;
                // Only format entries marked AddNew = 1 are reloaded. AddNew is set again after
                // the reload so the entry stays marked as newly added.
                for (int i = 0; i < model.Master.RepTop.Count; i++)
                    if (model.Master.RepTop[i].AddNew == 1)
                    {
                        model.Master.RepTop[i] = Cmr.GetRepTopList(model.Master.RepTop[i].rep_top_id, locale);
                        model.Master.RepTop[i].AddNew = 1;
                    }

                // Ids chosen on the shared selection screen are added on top of the merged lists.
                if (Session["SESSION_COMMON_REPORT_SELECT"] != null)
                {
                    CommonSelectListInfo _info = Session["SESSION_COMMON_REPORT_SELECT"] as CommonSelectListInfo;

                    //定義ファイル挿入後
                    if (_info.defRepMode == LabelList.ReportMode.Def)
                    {
                        if (model.Master.DefTop == null) model.Master.DefTop = new List<def_top>();
                        foreach (string id in _info.SelectListData)
                        {
                            // An id already in the list is skipped, so selecting the same file
                            // twice adds it once.
                            if (!model.Master.DefTop.Exists(child => child.def_top_id == int.Parse(id)))
                            {
                                model.Master.DefTop.Add(Cmr.GetDefTopList(int.Parse(id), Common.getLocal(Session)));
                            }
                        }
                    }
                    //フォーマットファイル表示後
                    else
                    {
                        if (model.Master.RepTop == null) model.Master.RepTop = new List<rep_top>();
                        foreach (string id in _info.SelectListData)
                        {
                            if (!model.Master.RepTop.Exists(child => child.rep_top_id == int.Parse(id)))
                            {
                                var reptop = Cmr.GetRepTopList(int.Parse(id), Common.getLocal(Session));
                                // Newly selected format entries are marked AddNew = 1, so later
                                // merges reload them.
                                reptop.AddNew = 1;
                                model.Master.RepTop.Add(reptop);
                            }
                        }
                    }
                }

                //ラベルマージ
                foreach (var lbl in model.labels)
                {
                    // Check states are copied by label ID from the edit model. Labels missing from
                    // it keep their database state.
                    if (editModel.labels.Where(child => child.ID == lbl.ID).Count() > 0)
                    {
                        lbl.Chk = editModel.labels.Where(child => child.ID == lbl.ID).First().Chk;
                    }
                }

                // The merged model replaces the session model, so the next render merges from this
                // combined state.
                Session[SESSION_MASTER_EDIT_MODEL] = model;
            }
        }



        /// <summary>
        ///  カスタムマスタロール
        /// </summary>
        /// <returns></returns>
        public ActionResult Role(int masterId, ConMasManager.Models.LabelList.ReportMode mode, CustomMasterEditModel.DetailModeType detailsMode)
        {
            // Opens the role screen for one master and mode. The role session is cleared first, so
            // choices from an earlier visit are not applied.
            try
            {
                MvcApplication.logger.Debug("Start");

                //ロール対象情報セッションをクリア
                ClearRoleInfoSession();

                //掲示物編集モデル初期化
                CustomMasterEditModel model = new CustomMasterEditModel();
                model.Master.master_id = masterId;
                model.mode = mode;
                model.DetailsMode = detailsMode;

                // Loads the master, the group role page and the role-none flags, then applies any
                // session choices.
                MakeCustomRoleEditModel(model);

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }


        /// <summary>
        ///  カスタムマスタロール
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Role(CustomMasterEditModel model)
        {
            // Handles paging and saving on the role screen. Checks on the current page are carried
            // across pages through the session.
            try
            {
                MvcApplication.logger.Debug("Start");
                // 権限チェック
                if (!Common.IsCustomTableRoleRead() || !Cmr.HasCustomMasterRole(model.Master.master_id, Common.GetUserID(User.Identity.Name)))
                {
                    return View("RoleError");
                }

                //編集時のみグループ一覧情報をセッションに保存
                if (model.DetailsMode == CustomMasterEditModel.DetailModeType.Edit)
                {
                    // Only in edit mode, and only when role-none is not chosen, are the current
                    // page's group checks stored before paging or saving.
                    if (!model.IsRoleNone)
                        SaveRoleInfoSession(model.GroupRolePage.ToList());
                }

                //ページング処理の場合はロール情報を取得
                if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    // Paging rebuilds the page, and LoadRoleInfoSession reapplies checks stored
                    // from other pages.
                    MakeCustomRoleEditModel(model);
                    return View(model);
                }
                //グループロール一覧へ保存
                if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    // The save uses a new command on the controller's connection and sends the
                    // database roles merged with every session change.
                    using (var cmd = DbFactory.CreateCommand())
                    {
                        cmd.Connection = cm.GetConnection();
                        Cmr.SaveCustomMasterRole(cmd, GetCommitMasterRoleInfo(model.Master.master_id, model.mode), model.IsRoleNone, model.Master.master_id, Common.GetUserID(User.Identity.Name), DateTime.Now, model.mode);
                    }
                }

                MvcApplication.logger.Debug("Save End");
                // After saving, or after a post that was neither paging nor saving, the role
                // screen reloads in search mode.
                return RedirectToAction("Role", new { masterId = model.Master.master_id, mode = model.mode, detailsMode = CustomMasterEditModel.DetailModeType.Search });
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                // The error view is rebuilt from the database for the same master and modes.
                CustomMasterEditModel _model = new CustomMasterEditModel();
                _model.Master.master_id = model.Master.master_id;
                _model.DetailsMode = model.DetailsMode;
                _model.mode = model.mode;
                MakeCustomRoleEditModel(_model);
                return View(_model);

            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }



        /// <summary>
        /// カスタムマスタロール編集画面モデル情報生成
        /// </summary>
        /// <param name="model">カスタムマスタロール編集画面モデル</param>
        private void MakeCustomRoleEditModel(CustomMasterEditModel model)
        {
            string locale = Common.getLocal(Session);
            // An empty user id and a false search flag are passed here, unlike the detail screen,
            // which passes the current user and the search type.
            model.Master = Cmr.GetMasterData(model.Master.master_id, locale, model.SearchRecordKey, model.SearchRecordValue, "", false);

            // The page data is updated through the connection before it drives the group role
            // query.
            model.PageData.UpdatePage(cm);
            model.GroupRolePage = Cmr.GetCustomMasterRolePage(model.Master.master_id, model.mode, model.PageData, model.GroupSearchData);
            //ロール無しチェックボタン
            model.IsRoleNone = Cmr.IsCustomMasterRoleNone(model.Master.master_id);
            //現在のロール指定情報
            model.IsCurrentRoleNone = Cmr.IsCurrentCustomMasterRoleNone(model.Master.master_id);


            //参照可能な権限のセレクトリスト生成
            SelectListData sld = new SelectListData(cm);
            // The choices for the refer role list come from system select data.
            model.SelectRoleListItem = sld.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);

            // Runs last, so checks stored in session override the database values on the displayed
            // page.
            LoadRoleInfoSession(model.GroupRolePage);
        }

        /// <summary>
        /// 表示中のロール対象を保存
        /// </summary>
        /// <param name="roleInfoList">現在表示しているグループ</param>
        private void SaveRoleInfoSession(List<mst_group> roleInfoList)
        {
            // Merges by group_id. For example, stored groups {1,2} and a posted page {2,3} give
            // {1,2,3}, with group 2 taking the posted IsReferRole.
            if (Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY] != null)
            {
                var currentRoleInfo = (List<mst_group>)Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY];
                //同じIDがあったら削除、その他は追加
                foreach (var role in roleInfoList)
                {
                    if (currentRoleInfo.Exists(child => child.group_id == role.group_id))
                    {
                        // Only IsReferRole is copied onto an existing entry; its other fields stay
                        // as first stored.
                        mst_group roleItem = currentRoleInfo.Where(child => child.group_id == role.group_id).First();
                        roleItem.IsReferRole = role.IsReferRole;
                    }
                    else
                    {
                        currentRoleInfo.Add(role);
                    }
                }

                Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY] = currentRoleInfo;
            }
            else
            {
                // The first call stores the posted page list itself as the session value.
                Session.Add(SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY, roleInfoList);
            }
        }

        /// <summary>
        /// ロールセッションクリア
        /// </summary>
        private void ClearRoleInfoSession()
        {
            // Removes all stored role choices, so the next save sends only the database state
            // unless new pages are posted.
            if (Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY] != null) Session.Remove(SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY);
        }

        /// <summary>
        /// 表示中のグループ対象をロードし、チェック設定する
        /// </summary>
        /// <param name="roles">現在表示しているグループ</param>
        private void LoadRoleInfoSession(PaginatedList<mst_group> roles)
        {
            if (Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY] != null)
            {
                var currentRoleInfo = (List<mst_group>)Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY];
                // Only groups on the displayed page are touched. Stored groups that are not on
                // this page stay in session unchanged.
                for (int i = 0; i < roles.Count; i++)
                {
                    if (currentRoleInfo.Exists(child => child.group_id == roles[i].group_id))
                    {
                        mst_group roleItem = currentRoleInfo.Where(child => child.group_id == roles[i].group_id).First();
                        roles[i].IsReferRole = roleItem.IsReferRole;
                    }
                }
            }
        }

        /// <summary>
        /// DB更新用のカスタムマスタ　ロール対象情報を作成
        /// </summary>
        /// <param name="masterId"></param>
        /// <returns></returns>
        private List<mst_group> GetCommitMasterRoleInfo(int masterId, ConMasManager.Models.LabelList.ReportMode mode)
        {
            // The empty list is immediately replaced by the database roles for this master and
            // mode.
            List<mst_group> allGroup = new List<mst_group>();

            // DBからマスターのロール情報を取得
            allGroup = Cmr.GetCustomMasterRole(masterId, mode);

            // セッションのマスターのロール情報を取得
            if (Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY] != null)
            {
                var saveRoles = (List<mst_group>)Session[SESSION_GROUP_ROLE_MASTER_SETTING_INFO_KEY];
                for (int i = 0; i < saveRoles.Count; i++)
                {
                    // Session choices override the database by group_id, and groups found only in
                    // session are appended. For example, database {1,2} and session {2,4} give
                    // {1,2,4}.
                    if (allGroup.Exists(child => child.group_id == saveRoles[i].group_id))
                    {
                        mst_group roleItem = allGroup.Where(child => child.group_id == saveRoles[i].group_id).First();
                        roleItem.IsReferRole = saveRoles[i].IsReferRole;
                    }
                    else
                    {
                        allGroup.Add(saveRoles[i]);
                    }
                }
            }
            // This merged list is what SaveCustomMasterRole receives, together with the role-none
            // flag.
            return allGroup;
        }


        /// <summary>
        /// カスタムマスタログ出力
        /// </summary>
        /// <returns></returns>
        public ActionResult Log(int masterId, ConMasManager.Models.LabelList.ReportMode mode)
        {
            //初期状態
            CustomMasterLogModel model = new CustomMasterLogModel();

            // The GET version only fills the master header and paging controls; no log rows are
            // fetched until the POST.
            try
            {
                string locale = Common.GetLocale();

                model.mode = mode;
                model.Master.master_id = masterId;
                // Loads the master and page size settings for the given id.
                MakeLLogModel(model);

                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// ログ検索
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Log(CustomMasterLogModel model)
        {
            // The log screen is refilled first, then log rows are fetched with WhereData, the
            // current user and the locale.
            try
            {
                string locale = Common.getLocal(Session);
                MakeLLogModel(model);
                model.logList = Cmr.GetLogMaster(model.WhereData, Common.GetUserID(User.Identity.Name), locale);
                return View(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムマスタログへ画面項目設定
        /// </summary>
        /// <param name="model">カスタムマスタログモデル</param>
        private void MakeLLogModel(CustomMasterLogModel model)
        {
            string locale = Common.getLocal(Session);
            // Master data is loaded without record search values or a user id, just for the
            // header.
            model.Master = Cmr.GetMasterData(model.Master.master_id, locale, "", "", "", false);
            model.WhereData.master_id = model.Master.master_id;
            // A page size of 0 falls back to DEFAULT_PAGE_SIZE, as in IndexList.
            model.WhereData.PageSize = (model.WhereData.PageSize == 0) ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : model.WhereData.PageSize;

            SelectListData sld = new SelectListData(cm);
            List<SelectListExItem> list = sld.GetList(SelectListData.Target.PAGE_SIZE, true);
            // The page size list preselects the page size in WhereData.
            model.PageSizeList = new SelectListEx(list, "Value", "Text", model.WhereData.PageSize);

            //現在のロール指定情報
            model.IsCurrentRoleNone = Cmr.IsCurrentCustomMasterRoleNone(model.Master.master_id);
        }


        /// <summary>
        /// 詳細情報(ラベルなし)
        /// </summary>
        /// <param name="masterId"></param>
        /// <returns></returns>
        public ActionResult DetailInfo(int masterId, ConMasManager.Models.LabelList.ReportMode mode)
        {
            // Only the id, modes and search detail mode are set. No database query runs before the
            // partial view is returned.
            try
            {
                MvcApplication.logger.Debug("Start");
                string locale = Common.getLocal(Session);

                CustomMasterEditModel model = new CustomMasterEditModel();
                model.DetailsMode = CustomMasterEditModel.DetailModeType.Search;
                model.Master.master_id = masterId;
                model.mode = mode;
                return PartialView(model);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView();
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// フィールド内のイメージを取得します。
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="fieldNo"></param>
        /// <returns></returns>
        public ActionResult GetImageFieldData(string recordId, string fieldNo)
        {
            // Has no catch block, so a parse or database error propagates out of the action after
            // cm is disposed.
            try
            {
                if (!Common.IsCustomTableRoleRead())
                {
                    return View("RoleError");
                }
                var cmb = new CustomMasterBiz(cm);
                var param = new CustomUserMasterParameter();
                // Both ids are parsed with int.Parse, so a missing or non-numeric value throws.
                param.RecordId = int.Parse(recordId);
                param.FieldNo = int.Parse(fieldNo);
                byte[] byteImage = cmb.GetCustomMasterImageMain(param);
                if (byteImage != null)
                {
                    // The stored image is resized to fit a 200 by 150 rectangle before it is sent.
                    byteImage = ConMasUtility.ResizeImage(new System.Drawing.Rectangle(0, 0, 200, 150), byteImage);
                }
                else
                {
                    // A missing image yields 404 instead of an empty file.
                    return HttpNotFound();
                }

                // The bytes are returned with the content type "image".
                return File(byteImage, "image");
            }
            finally
            {
                // The connection is disposed whether the image is found, missing or the call
                // fails.
                if (this.cm != null) this.cm.Dispose();
            }
        }
    }
}

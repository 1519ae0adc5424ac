using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// データ出力コントローラ
    /// 定義書一覧で帳票を選び(Index)、報告書一覧で報告書を選び(RepIndex)、確認(Confirm)、出力項目の設定(Edit)を経て、
    /// 定義書ごとのCSVをzipで出力します(Output)。共同分析ビュー(CooperationView*)は定義書ごとの出力レイアウトに保存します。
    /// </summary>
    [SessionExpireFilter]
    [FilterTabLicense]
    [UnavailableFreeDrawOnlyFilter]
    public class DataOutputController : Controller
    {
        /// <summary>
        /// 接続情報
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// データ出力リポジトリ
        /// </summary>
        private DataOutputRepository dor;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataOutputController()
        {
            if (cm == null)
            {
                cm = new ConnectionManager(System.Configuration.ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                // 出力レイアウトの保存・データ出力は開いた接続で命令を実行する
                cm.GetConnection().Open();
            }
            dor = new DataOutputRepository(cm);
        }

        /// <summary>
        /// リクエストの終わりに接続を閉じる
        /// </summary>
        protected override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            base.OnActionExecuted(filterContext);
            if (cm != null) cm.Dispose();
        }

        private string UserId { get { return Common.GetUserID(User.Identity.Name); } }

        private List<int> SelectedDefs { get { return Session[DataOutputSessionConst.SESSION_SELECT_DEF_ID] as List<int> ?? new List<int>(); } }

        private List<int> SelectedReps { get { return Session[DataOutputSessionConst.SESSION_SELECT_REP_ID] as List<int> ?? new List<int>(); } }

        /// <summary>
        /// 一覧のチェック("id:1,id:0" の形、1 が選択)をセッションの選択に反映する
        /// </summary>
        private void SaveSelect(string key, string checkedIds)
        {
            List<int> selected = Session[key] as List<int> ?? new List<int>();
            if (!string.IsNullOrEmpty(checkedIds))
            {
                foreach (string item in checkedIds.Split(','))
                {
                    string[] pair = item.Split(':');
                    int id;
                    if (!int.TryParse(pair[0], out id)) continue;
                    selected.Remove(id);
                    if (pair.Length < 2 || pair[1] == "1") selected.Add(id);
                }
            }
            Session[key] = selected;
        }

        #region 定義書一覧
        /// <summary>
        /// 定義書一覧画面
        /// </summary>
        [SessionClearFilter]
        [CloudServiceNotification]
        public ActionResult Index(string act, DataOutputDefIndexModel model)
        {
            try
            {
                Common.setLocaleSession(Session, cm);
                if (!model.RoleManager.role_data_output) return View("RoleError");
                if (act == "BACK_INDEX" && Session[DataOutputSessionConst.SESSION_DEF_INDEX_MODEL] != null)
                    model = (DataOutputDefIndexModel)Session[DataOutputSessionConst.SESSION_DEF_INDEX_MODEL];
                model.Act = act;
                model.Labels = dor.GetLabelLevel("", "def");
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// 定義書一覧(一覧部分)
        /// </summary>
        public ActionResult IndexList(DataOutputDefIndexModel model)
        {
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                if (model.Act != "PAGE") model.PageIndex = 0;
                model.PageSize = model.PageSize != 0 ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", string.Empty, string.Empty, string.Empty).First().com_value);
                model.PageSizeList = new SelectListEx(new SelectListData(cm).GetList(SelectListData.Target.PAGE_SIZE, true, ""), "Value", "Text", model.PageSize);
                model.SortColumn = model.SortColumn ?? "DEF_TOP_ORG";
                model.SortDirection = model.SortDirection ?? "DESC";
                SaveSelect(DataOutputSessionConst.SESSION_SELECT_DEF_ID, model.ChkDefTopID);
                Session[DataOutputSessionConst.SESSION_IS_ALL_REVISION] = model.IsAllRevision;
                model.defTopSelect = dor.GetDefIndexList(model, UserId, Common.getLocal(Session), SelectedDefs);
                Session[DataOutputSessionConst.SESSION_DEF_INDEX_MODEL] = model;
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View("Error");
            }
        }
        #endregion

        #region 報告書一覧
        /// <summary>
        /// 報告書一覧画面(選んだ定義書の報告書)
        /// </summary>
        public ActionResult RepIndex(string tops, DataOutputRepIndexModel model)
        {
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                SaveSelect(DataOutputSessionConst.SESSION_SELECT_DEF_ID, tops);
                if (SelectedDefs.Count == 0) return RedirectToAction("Index", new { act = "BACK_INDEX" });
                model.IsAllRevision = (Session[DataOutputSessionConst.SESSION_IS_ALL_REVISION] as bool?) ?? false;
                model.Labels = dor.GetLabelLevel("", "rep");
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View("Error");
            }
        }

        /// <summary>
        /// 報告書一覧(一覧部分)。IsAllOutput のときは条件に合う報告書をすべて選びます。
        /// </summary>
        public ActionResult RepIndexList(DataOutputRepIndexModel model)
        {
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                if (model.Act != "PAGE") model.PageIndex = 0;
                model.PageSize = model.PageSize != 0 ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", string.Empty, string.Empty, string.Empty).First().com_value);
                model.PageSizeList = new SelectListEx(new SelectListData(cm).GetList(SelectListData.Target.PAGE_SIZE, true, ""), "Value", "Text", model.PageSize);
                model.SortColumn = model.SortColumn ?? "REP_TOP_ID";
                model.SortDirection = model.SortDirection ?? "DESC";
                if (model.IsAllOutput)
                    Session[DataOutputSessionConst.SESSION_SELECT_REP_ID] = dor.GetSelectRepList(SelectedDefs, model);
                else
                    SaveSelect(DataOutputSessionConst.SESSION_SELECT_REP_ID, model.ChkRepTopID);
                model.repTop = dor.GetRepIndexList(model, SelectedDefs, model.IsAllRevision, UserId, Common.getLocal(Session), SelectedReps);
                Session[DataOutputSessionConst.SESSION_REP_INDEX_MODEL] = model;
                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View("Error");
            }
        }
        #endregion

        #region 確認・出力
        /// <summary>
        /// 出力確認画面(選んだ報告書を定義書ごとにまとめる)
        /// </summary>
        public ActionResult Confirm(string tops)
        {
            var model = new DataOutputConfirmModel();
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                SaveSelect(DataOutputSessionConst.SESSION_SELECT_REP_ID, tops);
                List<int> reps = SelectedReps;
                if (reps.Count == 0) return RedirectToAction("RepIndex");
                List<int> defTopIds = dor.GetSelectRepDefList(reps);
                Session[DataOutputSessionConst.SESSION_SELECT_REP_DEF_ID] = defTopIds;
                // 出力項目設定(Edit)へのリンクは版の元のIDで開く
                var defTopOrgs = new List<int>();
                foreach (int defTopOrg in ToDefTopOrgs(defTopIds))
                {
                    ResultCsvInfo info = dor.GetResultCsvInfo(defTopOrg, reps.Where(id => RepDefTopOrg(id) == defTopOrg).ToList());
                    if (info.TargetReportList == null) continue;
                    model.CsvInfo.Add(info);
                    defTopOrgs.Add(defTopOrg);
                }
                ViewBag.DefTopOrgs = defTopOrgs;
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// 定義書IDの一覧を版の元(def_top_org)の一覧にする
        /// </summary>
        private List<int> ToDefTopOrgs(List<int> defTopIds)
        {
            if (defTopIds.Count == 0) return new List<int>();
            using (DataTable dt = Select("SELECT DISTINCT def_top_org FROM def_top WHERE def_top_id IN (" + string.Join(",", defTopIds) + ") ORDER BY def_top_org"))
                return dt.Rows.OfType<DataRow>().Select(row => Convert.ToInt32(row[0])).ToList();
        }

        private int RepDefTopOrg(int repTopId)
        {
            using (DataTable dt = Select("SELECT def.def_top_org FROM rep_top rep INNER JOIN def_top def ON rep.def_top_id = def.def_top_id WHERE rep.rep_top_id = " + repTopId))
                return dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0][0]);
        }

        private DataTable Select(string sql)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 保存済みの出力レイアウト(無ければデータ出力と同じ、全シート・全クラスターを出すレイアウト)
        /// </summary>
        private XElement LoadLayout(int defTopOrg, int defTopId, bool isAuto)
        {
            string field = isAuto ? DataOutputLayoutManager.FieldName.AutoOutputLayout : DataOutputLayoutManager.FieldName.ManagerOutputLayout;
            DataOutputLayout layout = DataOutputLayoutManager.Select(cm, defTopOrg, new[] { field });
            string xml = layout == null ? null : (isAuto ? layout.AutoOutputLayout : layout.ManagerOutputLayout);
            if (!string.IsNullOrEmpty(xml)) return XElement.Parse(xml);
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return DataOutput.DefaultLayout(command, defTopId, false);
            }
        }

        /// <summary>
        /// 出力項目設定画面
        /// </summary>
        public ActionResult Edit(int defTopOrg, bool isAuto = false)
        {
            var model = new DataOutputEditModel();
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                model.requestDefTopId = defTopOrg;
                model.IsAutoOutput = isAuto;
                DataRow current = dor.GetCurrentDefRow(defTopOrg);
                if (current == null) return RedirectToAction("Confirm");
                int defTopId = Convert.ToInt32(current["def_top_id"]);
                model.def_tops = new List<def_top> { dor.FindTop(defTopId, UserId, Common.getLocal(Session)) };
                model.outputSelectData = dor.FromLayoutXml(defTopOrg, LoadLayout(defTopOrg, defTopId, isAuto));
                model.SelectedRepNames = dor.GetRepIdAndNameList(SelectedReps.Where(id => RepDefTopOrg(id) == defTopOrg));
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// 出力項目設定の保存(act が "CLEAR" のときは削除)
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(DataOutputEditModel model)
        {
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                if (model.act == "CLEAR")
                    dor.ClearOutputLayout(model.outputSelectData, UserId, model.IsAutoOutput);
                else
                    dor.SaveOutputLayout(model.outputSelectData, UserId, model.IsAutoOutput);
                return RedirectToAction("Confirm");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// 選んだ報告書を定義書ごとの出力レイアウトでCSVにし、zip で返す
        /// </summary>
        public ActionResult Output()
        {
            try
            {
                if (!new GroupRoleManager().role_data_output) return View("RoleError");
                List<int> reps = SelectedReps;
                if (reps.Count == 0) return RedirectToAction("RepIndex");
                DataOutput dw = new DataOutput(cm, UserId, Common.GetLocale());
                dw.SetEncoding(Common.getLocal(Session));
                // 定義ごとに保存した出力レイアウト(無ければ全シート・全クラスター)で出力する
                dw.CustomDesign(reps, false);
                foreach (DataOutput.ProductDesign design in dw.ProductDesigns)
                {
                    dw.OutputData(design, string.Empty, "report_" + design.DefTopOrg, true);
                }
                string path = dw.GetZip();
                return File(System.IO.File.ReadAllBytes(path), "application/zip", string.Format("CSV_{0:yyyyMMddHHmmss}.zip", DateTime.Now));
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View("Error");
            }
        }
        #endregion

        #region 詳細
        /// <summary>
        /// 定義書・報告書の詳細(シートの一覧)
        /// </summary>
        public ActionResult DetailInfo(int topId, string mode, int pageIndex = 0)
        {
            var model = new DataOutputDetailInfoModel();
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                model.Mode = mode;
                model.BackPageId = mode == "rep" ? "RepIndex" : "Index";
                model.topInfo = dor.FindTopLight(topId, mode, Common.getLocal(Session));
                List<SheetInfo> sheets = dor.FindSheetLight(topId, mode, Common.getLocal(Session));
                model.sheetInfoList = new PaginatedList<SheetInfo>(sheets.AsQueryable(), pageIndex, 10);
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// シートのサムネイル
        /// </summary>
        public ActionResult GetThumbnail(int topId, int sheetId, string mode)
        {
            try
            {
                if (!new GroupRoleManager().role_data_output) return new EmptyResult();
                string image = dor.FindSheetLight(topId, mode, Common.getLocal(Session), sheetId).First().Image;
                if (string.IsNullOrEmpty(image)) return new EmptyResult();
                return File(Convert.FromBase64String(image), "image/jpeg");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                return new EmptyResult();
            }
        }
        #endregion

        #region 共同分析ビュー
        /// <summary>
        /// 定義書の共同分析ビュー一覧
        /// </summary>
        public ActionResult CooperationViewList(DataOutputCooperationViewListModel model)
        {
            try
            {
                if (!model.RoleManager.role_data_output) return View("RoleError");
                DataRow current = dor.GetCurrentDefRow(model.DefTopId);
                if (current == null) return RedirectToAction("Index", new { act = "BACK_INDEX" });
                model.DefTopName = current["def_top_name"].ToString();
                if (model.Act != "PAGE") model.PageIndex = 0;
                model.PageSize = model.PageSize != 0 ? model.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", string.Empty, string.Empty, string.Empty).First().com_value);
                model.PageSizeList = new SelectListEx(new SelectListData(cm).GetList(SelectListData.Target.PAGE_SIZE, true, ""), "Value", "Text", model.PageSize);
                // ビューの一覧は定義書の XML(top/defTopId、テーブル・PIN の設定)で種類を決める
                using (DataTable dt = Select("SELECT xml_data FROM def_top WHERE def_top_id = " + Convert.ToInt32(current["def_top_id"])))
                    model.CooperationViewList = dor.GetCooperationViewList(model, XElement.Parse(dt.Rows[0][0].ToString()));
                Session[DataOutputSessionConst.SESSION_COOPERATION_VIEW_LIST_MODEL] = model;
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// ビューの全列の項目に、保存した項目(名前・出力するか・並び順)を当てる。保存に無い列は初期値のまま後ろに並ぶ。
        /// </summary>
        private static List<DataOutputReportViewField> SavedFields(List<DataOutputReportViewField> fields, XElement xConMas, string physicalName)
        {
            XElement xFields = xConMas.Element("top").Element("views").Elements("view").First(x => x.Element("name").Value == physicalName).Element("fields");
            if (xFields == null) return fields;
            List<XElement> saved = xFields.Elements("field").ToList();
            for (int i = 0; i < fields.Count; i++)
            {
                int index = saved.FindIndex(x => x.Value == fields[i].FieldPhysicalName);
                if (index >= 0) fields[i].IsOutput = (bool?)saved[index].Attribute("isOutput") ?? false;
                fields[i].Order = index >= 0 ? index : saved.Count + i;
            }
            return fields.OrderBy(f => f.Order).ToList();
        }

        /// <summary>
        /// 共同分析ビューの詳細(データの一覧)。act が CSV / SQL のときはファイルで返します。
        /// </summary>
        public ActionResult CooperationViewDetail(int defTopOrg, DataOutputCooperationViewDetailModel model)
        {
            try
            {
                if (!new GroupRoleManager().role_data_output) return View("RoleError");
                var output = new ReportViewOutput(cm, model.PhysicalName);
                XElement xConMas = dor.GetCooperationViewXElement(model);
                model.Fields = SavedFields(output.Fields, xConMas, model.PhysicalName);
                dor.SetSavedCooperationViewItems(model, xConMas);
                model.PageData.UpdatePage(cm);
                if (model.Act == "CSV")
                    return File(dor.GetGetCooperationViewCsv(model, output), "text/csv", model.PhysicalName + ".csv");
                if (model.Act == "SQL")
                    return File(dor.GetGetCooperationViewSql(model, output), "text/plain", model.PhysicalName + ".sql");
                model.ViewDataList = dor.GetCooperationViewDataPaginatedList(model, output);
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }

        /// <summary>
        /// 共同分析ビューの出力項目・絞込み・MotionBoard Cloud 連携の保存
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CooperationViewDetail(int defTopOrg, DataOutputCooperationViewDetailModel model, bool isClear = false)
        {
            try
            {
                if (!new GroupRoleManager().role_data_output) return View("RoleError");
                XElement xConMas = dor.GetCooperationViewXElement(model);
                foreach (var error in dor.ValidateCooperationViewFilters(model).SelectMany(e => e))
                    ModelState.AddModelError(error.Key, error.Value);
                List<(string key, string message)> mbErrors;
                if (!dor.IsValidMbCloudLinkageSettings(model, out mbErrors))
                    mbErrors.ForEach(e => ModelState.AddModelError(e.key, e.message));
                if (!ModelState.IsValid) return View(model);
                dor.SaveCooperationViewFields(defTopOrg, model, xConMas, UserId, isClear);
                dor.SaveCooperationViewFilters(defTopOrg, model, xConMas, UserId, isClear);
                using (var command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    dor.SaveCooperationViewMbCloud(command, defTopOrg, model, xConMas, UserId);
                }
                if (model.MbCloudSetting.Enabled == "1")
                {
                    string errorMessage;
                    dor.CreateOrReplaceMbCloudSnapshot(model, UserId, out errorMessage);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        ModelState.AddModelError("", errorMessage);
                        return View(model);
                    }
                }
                return RedirectToAction("CooperationViewDetail", new { defTopOrg = defTopOrg, PhysicalName = model.PhysicalName });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
        }
        #endregion
    }
}

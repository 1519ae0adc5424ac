using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 共通画面コントローラ
    /// 文書・カスタムマスタ詳細からの帳票定義／帳票の選択、カレンダーからの予定登録、入力チェック(Remote)
    /// </summary>
    [SessionExpireFilter]
    public class CommonController : Controller
    {
        protected ConnectionManager cm;
        private CommonRepository cr;

        public CommonController()
        {
            cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
            cm.GetConnection();
            cr = new CommonRepository(cm);
        }

        /// <summary>
        /// 共通画面
        /// model が "Schedule" のときは予定登録、それ以外は帳票定義(mode=Def)／帳票(mode=Rep)の選択一覧
        /// </summary>
        public ActionResult Index(LabelList.ReportMode mode = LabelList.ReportMode.Def, string returnController = "", string controllerName = "",
            string model = "", string SearchReportName = "", int? PageIndex = null)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                Common.setLocaleSession(Session, cm);

                if (model == "Schedule")
                {
                    if (!Common.IsSchduleRoleCreate()) return View("RoleError");
                    return View("RegistTask", MakeRegistTaskModel(new CommonRegistTaskModel()));
                }

                var indexModel = new CommonIndexModel();
                indexModel.Mode = mode;
                indexModel.ReturnControllerName = string.IsNullOrEmpty(returnController) ? controllerName : returnController;
                indexModel.SearchReportName = SearchReportName;
                indexModel.PageIndex = PageIndex ?? 0;
                MakeIndexData(indexModel);
                return View(indexModel);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(new CommonIndexModel());
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 選択(Act=SELECT)した帳票定義／帳票を呼び出し元に返す。戻る(Act=BACK)は選択なしで戻る。
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(CommonIndexModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                if (model.Act == "SEARCH")
                {
                    MakeIndexData(model);
                    return View(model);
                }

                Session.Remove(CommonSelectListInfo.SESSION_COMMON_REPORT_SELECT);
                if (model.Act == "SELECT")
                {
                    var info = new CommonSelectListInfo();
                    info.defRepMode = model.Mode;
                    info.SelectListData = (model.ChkSelectID ?? string.Empty).Split(',').Where(id => Regex.IsMatch(id, @"^\d+$")).ToList();
                    Session[CommonSelectListInfo.SESSION_COMMON_REPORT_SELECT] = info;
                }
                return ReturnToCaller(model.ReturnControllerName);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                MakeIndexData(model);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 呼び出し元の詳細画面(セッションの編集モデル)に戻る
        /// </summary>
        private ActionResult ReturnToCaller(string returnController)
        {
            if (returnController == "Library" && Session[LibraryController.SESSION_LIBRARY_EDIT_MODEL] is LibraryEditModel library)
            {
                return RedirectToAction("Details", "Library", new { documentId = library.Document.document_id, mode = library.mode, detailsMode = library.DetailsMode });
            }
            if (returnController == "CustomMaster" && Session[CustomMasterController.SESSION_MASTER_EDIT_MODEL] is CustomMasterEditModel master)
            {
                return RedirectToAction("Details", "CustomMaster", new { masterId = master.Master.master_id, mode = master.mode, detailsMode = master.DetailsMode });
            }
            return RedirectToAction("Index", string.IsNullOrEmpty(returnController) ? "Library" : returnController);
        }

        /// <summary>
        /// 選択一覧(帳票定義または帳票)を作成する
        /// </summary>
        private void MakeIndexData(CommonIndexModel model)
        {
            string locale = Common.getLocal(Session);
            bool isDef = model.Mode == LabelList.ReportMode.Def;
            if (model.PageSize == 0) model.PageSize = int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
            if (model.PageIndex < 0) model.PageIndex = 0;

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                string table = isDef ? "def_top" : "rep_top";
                string where = " WHERE COALESCE(t.deleted, 0) = 0";
                if (!string.IsNullOrWhiteSpace(model.SearchReportName))
                {
                    where += " AND t." + table + "_name ILIKE :name";
                    cmd.Parameters.Add(DbFactory.CreateParameter("name", "%" + model.SearchReportName + "%"));
                }
                cmd.CommandText = "SELECT COUNT(1) FROM " + table + " t" + where;
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                if (isDef)
                {
                    model.defTops = new PaginatedList<DefTopWithLabel>(count, model.PageIndex, model.PageSize);
                    cmd.CommandText = "SELECT t.def_top_id FROM def_top t" + where + " ORDER BY t.def_top_id DESC OFFSET " + model.defTops.FromIndex + " LIMIT " + model.defTops.ToIndex;
                }
                else
                {
                    model.repTops = new PaginatedList<RepTopWithLabel>(count, model.PageIndex, model.PageSize);
                    cmd.CommandText = "SELECT t.rep_top_id FROM rep_top t" + where + " ORDER BY t.rep_top_id DESC OFFSET " + model.repTops.FromIndex + " LIMIT " + model.repTops.ToIndex;
                }

                var lr = new LibraryRepository(cm);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        int id = Convert.ToInt32(dr[0]);
                        if (isDef)
                        {
                            var top = lr.GetDefTopList(id, locale);
                            if (top != null) model.defTops.Add(new DefTopWithLabel { def_top_id = top.def_top_id, def_top_name = top.def_top_name, def_top_org = top.def_top_org });
                        }
                        else
                        {
                            var top = lr.GetRepTopList(id, locale);
                            if (top != null) model.repTops.Add(new RepTopWithLabel { rep_top_id = top.rep_top_id, rep_top_name = top.rep_top_name });
                        }
                    }
                }
            }
        }

        #region 予定登録

        /// <summary>
        /// 予定登録画面のデータ作成(カレンダーで選んだ日・担当者を初期値にする)
        /// </summary>
        private CommonRegistTaskModel MakeRegistTaskModel(CommonRegistTaskModel model)
        {
            var info = Session[CommonTaskRegistInfo.SESSION_COMMON_TASK_REGIST_INFO] as CommonTaskRegistInfo ?? new CommonTaskRegistInfo();
            model.ControllerName = "Schedule";
            if (model.SchData.schedule_id == -1 && model.SchData.start_date == default(DateTime) && info.SetttingTaskRegistYear > 0
                && info.SetttingTaskRegistMonth > 0 && info.SetttingTaskRegistDay > 0)
            {
                model.SchData.start_date = new DateTime(info.SetttingTaskRegistYear, info.SetttingTaskRegistMonth, info.SetttingTaskRegistDay);
            }
            if (model.SelectUsers.Count == 0 && !string.IsNullOrEmpty(info.SetttingTaskRegistUser)) model.SelectUsers.Add(info.SetttingTaskRegistUser);
            if (model.SelectGroups.Count == 0 && !string.IsNullOrEmpty(info.SetttingTaskRegistGroup)) model.SelectGroups.Add(info.SetttingTaskRegistGroup);

            string userId = Common.GetUserID(User.Identity.Name);
            model.TaskSearchList = cr.GetSelectTaskList(model.TaskSearch);
            model.GroupSearchList = cr.GetSelectGroupList(userId);
            model.UserSearchList = cr.GetSelectUserList(model.UserSearch, userId);
            return model;
        }

        /// <summary>
        /// 予定登録(Submit で登録してカレンダーに戻る、Cancel はそのまま戻る、その他の操作は画面を作り直す)
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult RegistTask(CommonRegistTaskModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                if (!Common.IsSchduleRoleCreate()) return View("RoleError");

                if (model.SchAction == CommonRegistTaskModel.ActionType.Submit || model.SchAction == CommonRegistTaskModel.ActionType.EditSubmit)
                {
                    cr.SaveSchData(model.SchData, model.SelectUsers, model.SelectGroups, Common.GetUserID(User.Identity.Name), model.SelectRepTask, model.SelectDefTask, model.RequestKbn);
                }
                else if (model.SchAction != CommonRegistTaskModel.ActionType.Cancel)
                {
                    ModelState.Clear();
                    return View(MakeRegistTaskModel(model));
                }

                var info = Session[CommonTaskRegistInfo.SESSION_COMMON_TASK_REGIST_INFO] as CommonTaskRegistInfo ?? new CommonTaskRegistInfo();
                return RedirectToAction("CalendarView", "Schedule", new { year = info.SetttingTaskRegistYear, month = info.SetttingTaskRegistMonth, userId = info.SetttingTaskRegistUser, groupId = info.SetttingTaskRegistGroup });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(MakeRegistTaskModel(model));
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        #endregion

        #region 入力チェック(Remote)

        /// <summary>
        /// ユーザー登録：ユーザーIDが未使用か
        /// </summary>
        public JsonResult MstUser_UserIdAvailable(mst_user mst_user)
        {
            try
            {
                return Json(CountUser(mst_user == null ? null : mst_user.user_id) == 0, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// 端末登録：申請者のユーザーが存在するか
        /// </summary>
        public JsonResult MstTerminal_UserIdAvailable(string applicant)
        {
            try
            {
                return Json(CountUser(applicant) > 0, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// PDF出力シート番号の指定(例: "1,3-5")が数字・カンマ・ハイフンだけか
        /// </summary>
        public JsonResult IsPdfOutputSheetSelectNo(string PdfOutputSheetSelectNo)
        {
            try
            {
                return Json(string.IsNullOrEmpty(PdfOutputSheetSelectNo) || Regex.IsMatch(PdfOutputSheetSelectNo, @"^\s*\d+(\s*-\s*\d+)?(\s*,\s*\d+(\s*-\s*\d+)?)*\s*$"), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        private int CountUser(string userId)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT COUNT(1) FROM mst_user WHERE user_id = :user_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId ?? string.Empty));
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using ConMasManager.Models;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Common = ConMasManager.Models.Common;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// システム設定画面 コントローラクラス(本体: 接続・リポジトリ・セッションキー・共通処理)
    /// </summary>
    [SessionExpireFilter]
    public partial class SystemController : Controller
    {
        /// <summary>データベース接続用のプロパティ</summary>
        protected ConnectionManager cm;

        /// <summary>システム設定データアクセス用クラス</summary>
        private SystemRepository sr;

        /// <summary>ユーザー作成・編集中の押印ファイル</summary>
        private const string SESSION_USER_SIGN_FILE = "SystemUserSignFile";

        /// <summary>グループ編集中の所属ユーザー</summary>
        private const string SESSION_USERS_BELONGING_TO_GROUP_KEY = "SystemUsersBelongingToGroup";

        /// <summary>グループのデフォルト権限(ユーザー設定)</summary>
        private const string SESSION_GROUP_ROLE_USER_SETTING_INFO_KEY = "SystemGroupRoleUserSettingInfo";

        /// <summary>オンデバイスOCR 選択中の端末ID</summary>
        private const string SESSION_EDGEOCR_SELECTED_TERM_ID = "SystemEdgeOCRSelectedTermId";

        /// <summary>オンデバイスOCR 一覧のモデル</summary>
        private const string SESSION_EDGEOCR_INDEX_MODEL = "SystemEdgeOCRIndexModel";

        /// <summary>アップロードされたライセンスファイル(適用前)</summary>
        private const string UploadedLicenseSessionKey = "UploadedLicense";

        /// <summary>Entra ID(ME-ID)連携設定のキー(mst_external_linkage)</summary>
        private const string EXTERNAL_LINKAGE_KEY_MEID = "meid";

        public SystemController() : this(null) { }

        /// <param name="sr">SystemRepository(使わず、このコントローラの接続で作る)</param>
        public SystemController(SystemRepository sr)
        {
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            this.sr = new SystemRepository(cm);
        }

        /// <summary>グループをシステムキーで管理するか(mst_common API_MODE/MST_GROUP_KEY_MODE = 1)</summary>
        private bool IsGroupKeyMode
        {
            get { return ConMasUtility.GetMstCommonValue(cm, "API_MODE", "MST_GROUP_KEY_MODE", string.Empty) == "1"; }
        }

        /// <summary>
        /// 所属グループ一覧の1ページ分を作ります(グループID・名称で絞り込み)。
        /// 画面から届いていないときは全グループ(userId の所属に印、作成できるグループに限る)を読み、他のページで付けた印を写します。
        /// </summary>
        private PaginatedList<UserGroup> SetUserGroupModel(List<UserGroup> userGroups, PageIndexModel pageData, GropuSearchModel search, string userId)
        {
            if (userGroups == null || userGroups.Count == 0)
            {
                userGroups = sr.SelectUserGroup(false, string.IsNullOrEmpty(userId) ? null : userId);
                LimitedGroup(userGroups);
            }
            IEnumerable<UserGroup> groups = userGroups;
            if (search != null && search.GroupId.HasValue) groups = groups.Where(g => g.group_id == search.GroupId.Value);
            if (search != null && !string.IsNullOrEmpty(search.GroupName)) groups = groups.Where(g => g.group_name != null && g.group_name.Contains(search.GroupName));
            int pageSize = pageData.PageSize != 0 ? pageData.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
            PaginatedList<UserGroup> page = new PaginatedList<UserGroup>(groups.AsQueryable(), pageData.PageIndex, pageSize);
            LoadRoleInfoSession(page);
            return page;
        }

        /// <summary>
        /// 上位グループのプルダウン(先頭は未選択)。exceptGroupId のグループとその配下は選べない(-1: 全グループ)
        /// </summary>
        private SelectListEx GetUpperGroupList(int exceptGroupId)
        {
            List<SelectListExItem> items = new List<SelectListExItem> { new SelectListExItem { Value = "-1", Text = string.Empty } };
            foreach (mst_group2 group in sr.SelectGroup(-1, false))
            {
                if (exceptGroupId != -1 && (group.group_id == exceptGroupId || ("/" + group.group_id_path + "/").Contains("/" + exceptGroupId + "/"))) continue;
                items.Add(new SelectListExItem { Value = group.group_id.ToString(), Text = group.group_name_path });
            }
            return new SelectListEx(items, "Value", "Text");
        }

        /// <summary>
        /// 標準Webhookの送信パラメータの初期値(送信項目ごとに1行、項目名は種別名)
        /// </summary>
        private List<Parameter> InitWebhookParamer()
        {
            // 種別名は設定画面の選択肢(SystemWebhookSettingModel)の名前、送信項目名は列名
            string[] names = {
                "DefinitionId", "ReportId", "DefinitionName", "ReportName",
                "ReportRemarks1", "ReportRemarks2", "ReportRemarks3", "ReportRemarks4", "ReportRemarks5",
                "ReportRemarks6", "ReportRemarks7", "ReportRemarks8", "ReportRemarks9", "ReportRemarks10",
                "SystemKeys1", "SystemKeys2", "SystemKeys3", "SystemKeys4", "SystemKeys5", "LoginUserID" };
            string[] contents = {
                "def_top_id", "rep_top_id", "def_top_name", "rep_top_name",
                "report_remarks1", "report_remarks2", "report_remarks3", "report_remarks4", "report_remarks5",
                "report_remarks6", "report_remarks7", "report_remarks8", "report_remarks9", "report_remarks10",
                "system_key1", "system_key2", "system_key3", "system_key4", "system_key5", "login_user_id" };
            return names.Select((name, i) => new Parameter { paramType = name, paramContent = contents[i] }).ToList();
        }

        /// <summary>
        /// Webhook送信パラメータの入力チェック(送信項目名は必須)。エラーメッセージの一覧を返す
        /// </summary>
        private List<string> CheckParam(SystemWebhookSettingModel model)
        {
            List<string> errors = new List<string>();
            List<Parameter> parameters = model.webhookParameter == null ? new List<Parameter>() : model.webhookParameter.parameters;
            if (parameters.Any(p => string.IsNullOrWhiteSpace(p.paramContent)))
                errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.webhookParameterContent));
            return errors;
        }

        /// <summary>
        /// Webhook通知イベントの入力チェック(1つ以上選択)。エラーメッセージの一覧を返す
        /// </summary>
        private List<string> CheckEventTrigger(SystemWebhookNotificationModel model)
        {
            List<string> errors = new List<string>();
            if (!(model.apply || model.remand || model.approve || model.edit || model.complete || model.change || model.terminal
                || model.terminalapprove || model.defapply || model.defremand || model.defapprove || model.schedule))
                errors.Add(IRResource.eventTriggerCheckMessage);
            return errors;
        }

        /// <summary>
        /// Googleクレデンシャル設定(有効なクレデンシャルを表示)。OAuth認証のコールバックもここへ戻る
        /// </summary>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult GoogleCredentialSetting()
        {
            MvcApplication.logger.Debug("Start");
            SystemGoogleCredentialModel model = new SystemGoogleCredentialModel();
            try
            {
                if (!new GroupRoleManager().IsSystemSettingRead()) return View("RoleError");

                model.mode = SystemModel.Manage.com;
                MstGoogleCredential credential = MstGoogleCredentialManager.SelectEnableCredential(cm);
                if (credential != null)
                {
                    model.CredentialType = credential.CredentialType;
                    JObject json = string.IsNullOrEmpty(credential.Credential) ? null : JObject.Parse(credential.Credential);
                    if (credential.CredentialType == GoogleCredentialType.ServiceAccount)
                    {
                        model.EmailAddress = (string)json?["client_email"];
                        model.ServiceAccountKey = credential.Credential;
                    }
                    else
                    {
                        model.OAuthClientId = (string)(json?["web"] ?? json?["installed"])?["client_id"];
                    }
                }
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
                MvcApplication.logger.Debug("End");
            }
        }

        /// <summary>
        /// ユーザー一覧
        /// </summary>
        public ActionResult Index(SystemUserIndexModel model)
        {
            MvcApplication.logger.Debug("Start");
            try
            {
                if (TempData["back"] != null && Session["SystemUser"] != null) model = (SystemUserIndexModel)Session["SystemUser"];
                else Session["SystemUser"] = model;
                // 登録の後の戻り先はメニューを act で渡すものもある(act = upload)
                SystemModel.Manage menu;
                if (Enum.TryParse(model.act, out menu)) model.mode = menu;

                model.pageSize = model.pageSize != 0 ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
                SelectListData data = new SelectListData(cm);
                model.pageSizeList = new SelectListEx(data.GetList(SelectListData.Target.PAGE_SIZE, true, ""), "Value", "Text", model.pageSize.ToString());
                model.mst_users = sr.SelectUserList(model);
                model.userCount = sr.SelectUserCount();
                model.licenseCount = Common.GetLicense(Common.License.User);
                model.canCreate = model.userCount < model.licenseCount;
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
                MvcApplication.logger.Debug("End");
            }
        }

        /// <summary>
        /// ユーザー詳細(作成・編集の後に戻る画面)
        /// </summary>
        public ActionResult Details(string id, SystemModel.Manage? mode = null, SystemModel.Manage? Manage = null)
        {
            MvcApplication.logger.Debug("Start");
            // ライセンス適用・Webhook 保存の後の戻り先(Manage / mode)はそのメニューの一覧
            if ((Manage ?? mode) == SystemModel.Manage.license || (Manage ?? mode) == SystemModel.Manage.webhook)
            {
                return RedirectToAction("Index", new { mode = Manage ?? mode });
            }
            SystemUserDetailsModel model = new SystemUserDetailsModel { mode = SystemModel.Manage.user, id = id };
            try
            {
                if (!new GroupRoleManager().IsUserRead()) return View("RoleError");

                model.mst_user = string.IsNullOrEmpty(id) ? null : sr.SelectUser(id).FirstOrDefault();
                model.IsNoUserError = model.mst_user == null;
                if (model.IsNoUserError) ModelState.AddModelError("", IRResource.noUserMessage);
                else model.userGroups = sr.SelectUserGroup(true, id);
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
                MvcApplication.logger.Debug("End");
            }
        }
    }
}

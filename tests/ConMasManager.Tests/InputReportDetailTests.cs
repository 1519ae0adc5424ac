using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 入力帳票の詳細タブ(シート・クラスター・通知・ラベル・権限・履歴・仕訳・音声文法・採番・ログ・本人確認・画像/PDF)を
    /// InputReportController から CI のデータベースで動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class InputReportDetailTests : IDisposable
    {
        private const int TopId = 990261;
        private const string UserId = "irdtest";
        private const string Guest = "irdguest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);

        public InputReportDetailTests()
        {
            SignIn(UserId);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:u, 'pw', 'テスト', now() - interval '1 day', now() + interval '1 day'), ('" + Guest + "', 'pw', 'ゲスト', now(), now())");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_rep_read_manager, role_rep_update_manager) VALUES (:t, :u, :tp, 'irdtest', 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)");
            // 設計ツールが保存する形の報告書XML(1シート、クラスター 0 点検者 / 1 温度 / 2 備考)
            var values = new[] { "山田", "21", "" };
            var clusters = new XElement("clusters",
                new[] { "点検者", "温度", "備考" }.Select((name, i) => new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", i), new XElement("name", name),
                    new XElement("type", i == 1 ? "InputNumeric" : "KeyboardText"), new XElement("value", values[i]), new XElement("displayValue", values[i]),
                    new XElement("inputParameters", "Required=0;"))));
            var sheet = new XElement("sheet", new XElement("sheetNo", 1), new XElement("sheetNoOrg", 1), new XElement("repSheetId", TopId), new XElement("defSheetId", TopId),
                new XElement("repSheetName", "表紙"), new XElement("copyDisable", 0), new XElement("autoSelectGen", 0));
            for (int i = 1; i <= 10; i++) sheet.Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
            sheet.Add(new XElement("references"), clusters);
            var head = new XElement("top", new XElement("defTopId", TopId), new XElement("repTopId", TopId), new XElement("repTopName", "日常点検"),
                new XElement("publicStatus", 1), new XElement("editStatus", 1), new XElement("autoGen", 0), new XElement("autoSelectGen", 0), new XElement("mobileSave", 0),
                new XElement("remarksEditable", 0), new XElement("completeMail", 0), new XElement("updateTime"), new XElement("updateUser"));
            for (int i = 1; i <= 10; i++) head.Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
            head.Add(new XElement("sheets", sheet));
            var top = new XElement("conmas", head);
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '日常点検', 1, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1, 1, 1)");
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, rep_sheet_count, mobile_save, report_type, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, '日常点検 990261', :t, 1, :t, 1, 1, 1, 0, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name, auto_select_gen, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) VALUES (:t, :t, 1, '表紙', 0, :u, now(), :u, now())");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value, display_value, input_parameter, sys_regist_time, sys_update_time) VALUES " +
                 "(:t, 0, '点検者', 'KeyboardText', '山田', '山田', 'Required=0;', now(), now()), (:t, 1, '温度', 'InputNumeric', '21', '21', 'Required=0;', now(), now()), (:t, 2, '備考', 'KeyboardText', '', '', 'Required=0;', now(), now())");
            Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1)");
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            Exec("DELETE FROM history_rep_cluster WHERE rep_sheet_id = :t");
            Exec("DROP SEQUENCE IF EXISTS rep_auto_numbering_990261_0_seq");
            Exec("DELETE FROM log_auto_numbering WHERE def_top_id = :t");
            foreach (string table in new[] { "rep_lock", "rep_label", "rep_role", "rep_current", "rep_sheet", "rep_top", "def_role", "def_current", "def_top" })
            {
                Exec("DELETE FROM " + table + " WHERE " + (table.StartsWith("rep") ? "rep_top_id" : "def_top_id") + " = :t");
            }
            Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :t");
            Exec("DELETE FROM rep_cluster_role WHERE rep_sheet_id = :t");
            Exec("DELETE FROM rep_cluster_refer WHERE rep_sheet_id = :t");
            Exec("DELETE FROM mst_label_rep WHERE mst_label_id = :t");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id IN (:t, :t + 1)");
            Exec("DELETE FROM mst_user WHERE user_id IN (:u, '" + Guest + "')");
        }

        private void Exec(string sql) => ManagerDb.Exec(cm, sql, TopId, UserId);

        private object Scalar(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (Regex.IsMatch(sql, ":t\\b")) cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>利用者と、ラベル一覧が HttpContext.Current.Session から読むセッションを置く</summary>
        private static void SignIn(string userId, bool withRequest = false)
        {
            if (withRequest) ManagerDb.SignInWithRequest(userId); else ManagerDb.SignIn(userId);
            ManagerDb.GiveSession();
        }

        /// <summary>画面が Ajax で呼ぶタブのコントローラ</summary>
        private static InputReportController Ajax()
        {
            return ControllerHost.Attach(new InputReportController(), new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } });
        }

        private static T ModelOf<T>(Controller controller, ActionResult result)
        {
            var view = Assert.IsAssignableFrom<ViewResultBase>(result);
            Assert.True(view.Model != null, view.ViewName + ControllerHost.LoggedErrors());
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());
            return Assert.IsType<T>(view.Model);
        }

        [Fact]
        public void SheetEditIsSavedAndShown()
        {
            var edit = Ajax();
            var model = ModelOf<InputReportEditSheetModel>(edit, edit.EditSheet(TopId, 0));
            // クラスター値の変更は自動ラベルの付け替えで HttpContext.Current.Request.UserHostName を読む: 要求を持たせる
            SignIn(UserId, true);
            model.rep_sheets[0].sheet_remarks1 = "晴れ";
            model.rep_clusters.Single(c => c.cluster_id == 1).input_value = "23";
            var session = new ControllerHost.Session();
            session["URL_HOST"] = "http://127.0.0.1/ConMasManager/";
            var post = ControllerHost.Attach(new InputReportController(), new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } }, session);
            var redirect = Assert.IsType<RedirectToRouteResult>(post.EditSheet(model));
            Assert.False(redirect.RouteValues.ContainsKey("mode"), ((InputReportEditSheetModel)session["EditSheetErrorInfomation"])?.errorInfo?.ErrorMessage + ControllerHost.LoggedErrors());

            var details = Ajax();
            var shown = ModelOf<InputReportEditSheetModel>(details, details.DetailsSheet(TopId, 0));
            Assert.Equal("晴れ", shown.rep_sheets[0].sheet_remarks1);
            Assert.Equal("23", shown.rep_clusters.Single(c => c.cluster_id == 1).input_value);
            Assert.Equal("23", Scalar("SELECT input_value FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 1"));
            Assert.Contains("<value>23</value>", (string)Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void LabelsEditedAreShownInDetails()
        {
            Exec("INSERT INTO mst_label_rep (mst_label_id, label_name, label_id_path, label_name_path, diplay_number) VALUES (:t, '点検', :tp, '点検', 1)");
            var edit = Ajax();
            var model = ModelOf<InputReportEditLabelModel>(edit, edit.EditLabel(TopId));
            model.labels.Single(l => l.ID == TopId.ToString()).Chk = true;
            Assert.IsType<RedirectToRouteResult>(Ajax().EditLabel(model));
            var details = Ajax();
            var shown = ModelOf<InputReportEditLabelModel>(details, details.DetailsLabel(TopId));
            Assert.Equal(new[] { TopId.ToString() }, shown.labels.Select(l => l.ID).ToArray());
        }

        [Fact]
        public void RolesEditedAreShownInDetails()
        {
            var edit = Ajax();
            var model = ModelOf<InputReportEditRoleModel>(edit, edit.EditRole(TopId));
            model.roles.Single(r => r.group_id == TopId).role_rep_delete = true;
            Assert.IsType<RedirectToRouteResult>(Ajax().EditRole(model));
            var details = Ajax();
            var shown = ModelOf<InputReportEditRoleModel>(details, details.DetailsRole(TopId));
            Assert.True(shown.roles.Single(r => r.group_id == TopId).role_rep_delete);
        }

        [Fact]
        public void ClusterHistoryIsDownloadedAsCsv()
        {
            Exec("INSERT INTO history_rep_cluster (rep_sheet_id, cluster_id, input_value, display_value, edit_user, sys_update_user, sys_update_time) VALUES (:t, 1, '20', '20', :u, :u, now() - interval '1 hour'), (:t, 1, '21', '21', :u, :u, now())");
            var controller = ControllerHost.Attach(new InputReportController());
            var file = Assert.IsType<FilePathResult>(controller.GetClusterHistoryTopCsv(TopId, "SYS_UPDATE_TIME", "DESC"));
            Assert.Equal("text/csv", file.ContentType);
            string[] lines = System.IO.File.ReadAllLines(file.FileName);
            Assert.Contains(",温度,21,", lines[1]);
            Assert.Contains(",温度,20,", lines[2]);
        }

        [Fact]
        public void ClusterMailNoticeIsSavedAndShown()
        {
            var cluster = new rep_cluster { rep_top_id = TopId, rep_sheet_id = TopId, rep_sheet_no = 1, cluster_id = 1, cluster_type = "InputNumeric", change_mail = "change" };
            cluster.MailFileter = new ClusterMailFilter { Mode = "REGIST", FromValue = "30", FromCondition = "1" };
            var saved = Ajax().EditClusterMail(cluster);
            Assert.Equal("EditClusterMail_Partial", Assert.IsType<PartialViewResult>(saved).ViewName);
            Assert.Equal("change", Scalar("SELECT change_mail FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 1"));

            var controller = Ajax();
            var model = ModelOf<InputReportEditClusterMailModel>(controller, controller.EditClusterMail(TopId, 0));
            Assert.Equal("30", model.rep_clusters.Single(c => c.cluster_id == 1).MailFileter.FromValue);
        }

        [Fact]
        public void ClusterChatAndWebhookNoticesAreSavedAndShown()
        {
            var chat = new rep_cluster { rep_top_id = TopId, rep_sheet_id = TopId, rep_sheet_no = 1, cluster_id = 0, cluster_type = "KeyboardText" };
            chat.DirectFilter = new ClusterDirectFilter { Mode = "REGIST", Keyword01 = "異常" };
            Assert.Equal("EditClusterDirectChat_Partial", Assert.IsType<PartialViewResult>(Ajax().EditClusterDirectChat(chat)).ViewName);
            var hook = new rep_cluster { rep_top_id = TopId, rep_sheet_id = TopId, rep_sheet_no = 1, cluster_id = 0, cluster_type = "KeyboardText" };
            hook.WebhookFilter = new ClusterWebhookFilter { Mode = "REGIST", Keyword01 = "停止" };
            Assert.Equal("EditClusterWebhook_Partial", Assert.IsType<PartialViewResult>(Ajax().EditClusterWebhook(hook)).ViewName);

            var controller = Ajax();
            var chats = ModelOf<InputReportEditClusterDirectChatModel>(controller, controller.EditClusterDirectChat(TopId, 0));
            Assert.Equal("異常", chats.rep_clusters.Single(c => c.cluster_id == 0).DirectFilter.Keyword01);
            controller = Ajax();
            var hooks = ModelOf<InputReportEditClusterDirectChatModel>(controller, controller.EditClusterWebhook(TopId, 0));
            Assert.Equal("停止", hooks.rep_clusters.Single(c => c.cluster_id == 0).WebhookFilter.Keyword01);
        }

        [Fact]
        public void ClusterEditOfAGroupIsSavedAndShown()
        {
            var controller = Ajax();
            var edit = ModelOf<InputReportEditClusterModel>(controller, controller.EditCluster(TopId, TopId, 0));
            var group = edit.clusterGroups.Single(g => g.group_id == TopId);
            group.clusters.ForEach(c => c.Chk = c.cluster_id != 2);
            Assert.IsType<RedirectToRouteResult>(Ajax().EditCluster(edit));
            controller = Ajax();
            edit = ModelOf<InputReportEditClusterModel>(controller, controller.EditCluster(TopId, TopId, 0));
            Assert.Equal(new[] { 0, 1 }, edit.clusterGroups.Single(g => g.group_id == TopId).clusters.Where(c => c.Chk).Select(c => c.cluster_id).ToArray());
        }

        [Fact]
        public void ClusterRolesAreChangedFromTheClusterList()
        {
            // 参照だけの第二のグループを、温度欄から外す
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:t + 1, '閲覧', '990262', 'irdtest閲覧')");
            Exec("INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update) VALUES (:t, :t + 1, 1, 0)");
            var controller = Ajax();
            var model = ModelOf<InputReportEditClusterModel>(controller, controller.DetailsCluster(TopId, 0));
            model.Clusters.ForEach(c => c.IsSelect = c.cluster_id == 1);
            controller = Ajax();
            model = ModelOf<InputReportEditClusterModel>(controller, controller.DetailsCluster(model));
            Assert.Equal("1", model.DisplayMode);
            Assert.Equal(new[] { TopId, TopId + 1 }, model.ClusterGruopRole.Select(g => g.GroupId).OrderBy(g => g).ToArray());

            model.ClusterDefaultRoleGroups = new[] { TopId.ToString() };
            model.ClusterNoReferRoleGroups = new[] { (TopId + 1).ToString() };
            Assert.IsType<RedirectToRouteResult>(Ajax().DetailsCluster(model));
            controller = Ajax();
            var shown = ModelOf<InputReportEditClusterModel>(controller, controller.DetailsCluster(TopId, 0));
            Assert.Equal(new[] { TopId + 1 }, shown.Clusters.Single(c => c.cluster_id == 1).ClusterRoleNoReferGroup.Select(g => g.group_id).ToArray());
            Assert.Empty(shown.Clusters.Single(c => c.cluster_id == 0).ClusterRoleNoReferGroup);
        }

        [Fact]
        public void SortReportShowsTheReportAndRefusesWithoutSetting()
        {
            var controller = ControllerHost.Attach(new InputReportController());
            var model = ModelOf<SortReportModel>(controller, controller.DetailsSortReport(ModelBase.ActionConMasType.ReferType, TopId));
            Assert.Equal(TopId, model.RepTopData.rep_top_id);
            controller = ControllerHost.Attach(new InputReportController());
            var view = Assert.IsType<ViewResult>(controller.DetailsSortReport(model));
            Assert.Contains("仕訳表の設定がありません。", controller.ModelState[""].Errors.Select(e => e.ErrorMessage));
        }

        [Fact]
        public void SortReportIsRefusedAtTheReportLicence()
        {
            // 仕訳先の定義(is_sort_report = 1)へ、温度欄を仕訳けて報告書を作る: 作成は帳票数のライセンスで断られる(11050)
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, is_sort_report, xml_data, deleted, sys_regist_time, sys_update_time) " +
                 "VALUES (:t + 1, :t + 1, 1, '仕訳先', 1, 1, 1, '<conmas><top/></conmas>', 0, now(), now())");
            try
            {
                SignIn(UserId, true);
                var session = new ControllerHost.Session();
                Common.setLocaleSession(session, cm);
                var controller = ControllerHost.Attach(new InputReportController(), null, session);
                var model = ModelOf<SortReportModel>(controller, controller.DetailsSortReport(ModelBase.ActionConMasType.ReferType, TopId));
                model.RepTopData.shiwake_def_top_id = (TopId + 1).ToString();
                model.RepTopData.shiwake_sheet_no = "1";
                model.RepTopData.shiwake_cluster_id = "1";
                controller = ControllerHost.Attach(new InputReportController(), null, session);
                var view = Assert.IsType<ViewResult>(controller.DetailsSortReport(model));
                Assert.True(((SortReportModel)view.Model).Code == "11050", string.Join(";", controller.ModelState[""]?.Errors.Select(e => e.ErrorMessage) ?? new string[0]) + ControllerHost.LoggedErrors());
                Assert.Equal(0L, Scalar("SELECT count(*) FROM rep_top WHERE def_top_id = :t + 1"));
            }
            finally
            {
                Exec("DELETE FROM def_top WHERE def_top_id = :t + 1");
            }
        }

        [Fact]
        public void VoiceGrammarIsSetAndDeleted()
        {
            var controller = ControllerHost.Attach(new InputReportController());
            var model = ModelOf<DetailReportGrammarModel>(controller, controller.DetailsGrammar(TopId));
            Assert.False(model.IsReportGrammar);
            model.VoiceMoveDataList.Single(d => d.ClusterIndex == 1).ClusterVoiceValue = "おんど,きおん";
            model.ConfirmVoiceUserType = "1";
            Assert.IsType<RedirectToRouteResult>(ControllerHost.Attach(new InputReportController()).DetailsGrammar(model));
            controller = ControllerHost.Attach(new InputReportController());
            model = ModelOf<DetailReportGrammarModel>(controller, controller.DetailsGrammar(TopId));
            Assert.True(model.IsReportGrammar);
            Assert.Equal(new[] { "おんど", "きおん" }, model.VoiceMoveDataList.Single(d => d.ClusterIndex == 1).ClusterVoiceValues);

            Assert.IsType<RedirectToRouteResult>(ControllerHost.Attach(new InputReportController()).DeleteGrammar(model));
            controller = ControllerHost.Attach(new InputReportController());
            Assert.False(ModelOf<DetailReportGrammarModel>(controller, controller.DetailsGrammar(TopId)).IsReportGrammar);
        }

        [Fact]
        public void UploadLogListsTheReportsUploads()
        {
            Exec("INSERT INTO log_google_drive_upload (rep_top_id, folder_path, file_name, sys_regist_user, sys_regist_time) VALUES (:t, '/点検', '990261.pdf', :u, now())");
            try
            {
                var controller = Ajax();
                var model = ModelOf<LogGoogleDriveUploadModel>(controller, controller.LogGoogleDriveUpload(TopId));
                Assert.Equal("990261.pdf", model.LogUploadList.Single().FileName);
            }
            finally
            {
                Exec("DELETE FROM log_google_drive_upload WHERE rep_top_id = :t");
            }
        }

        [Fact]
        public void IdentificationChecksTheUsersCode()
        {
            // 定義が本人確認を求めない報告書は、確認なしで承認用のトークンが出る
            var asked = Ajax();
            var required = Assert.IsType<JsonResult>(asked.GetIdentificationRequired(TopId.ToString()));
            Assert.Contains("isRequiredIdentification = False", required.Data.ToString());
            Assert.NotNull(asked.Session["ApproveIdentificationToken"]);


            Exec("UPDATE mst_user SET identification_code = '4321' WHERE user_id = :u");
            var controller = Ajax();
            var result = controller.Identification("4321") as JsonResult;
            Assert.True(result != null, ControllerHost.LoggedErrors());
            Assert.Contains("isValidIdentificationCode = True", result.Data.ToString());
            Assert.NotNull(controller.Session["ApproveIdentificationToken"]);
            result = Assert.IsType<JsonResult>(Ajax().Identification("0000"));
            Assert.Contains("isValidIdentificationCode = False", result.Data.ToString());
        }

        [Fact]
        public void LayerDrawingIsDownloaded()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "INSERT INTO rep_layer_draw (rep_sheet_id, key_id, image_no, image_file) VALUES (:t, 2, 1, :img)";
                cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("img", png));
                cmd.ExecuteNonQuery();
            }
            try
            {
                var file = Assert.IsType<FileContentResult>(ControllerHost.Attach(new InputReportController()).GetLayerDraw(TopId, 2, 1, "layer"));
                Assert.Equal(png, file.FileContents);
                Assert.Equal("image.png", file.FileDownloadName);
            }
            finally
            {
                Exec("DELETE FROM rep_layer_draw WHERE rep_sheet_id = :t");
            }
        }

        [Fact]
        public void FreeDrawSheetShowsItsNotesAndImages()
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 4, 5, 6 };
            byte[] irfd;
            using (var zip = new Ionic.Zip.ZipFile())
            using (var stream = new System.IO.MemoryStream())
            {
                zip.AddEntry("1/memo.txt", System.Text.Encoding.UTF8.GetBytes("配管に錆"));
                zip.AddEntry("1/photo.png", png);
                zip.Save(stream);
                irfd = stream.ToArray();
            }
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "INSERT INTO rep_fd_sheet (top_id, fd_sheet_no, sheet_index, irfd_file) VALUES (:t, 1, 1, :f)";
                cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("f", irfd));
                cmd.ExecuteNonQuery();
            }
            try
            {
                var controller = Ajax();
                var model = ModelOf<InputReportFdSheetModel>(controller, controller.DetailsFdSheet(TopId, 1));
                Assert.Equal("配管に錆", model.IrfdTextList.Single().TextData);
                Assert.Equal("photo", model.IrfdImageList.Single().Name);
                var file = Assert.IsType<FileContentResult>(ControllerHost.Attach(new InputReportController()).GetIrfdImage(TopId, 1, 1, "png", "photo"));
                Assert.Equal(png, file.FileContents);
            }
            finally
            {
                Exec("DELETE FROM rep_fd_sheet WHERE top_id = :t");
            }
        }

        [Fact]
        public void SheetPdfIsDownloaded()
        {
            var session = new ControllerHost.Session();
            Common.setLocaleSession(session, cm);   // サインインでセッションに置かれるロケール
            var file = ControllerHost.Attach(new InputReportController(), null, session).GetPdf(TopId, TopId, 1) as FileContentResult;
            Assert.True(file != null, ControllerHost.LoggedErrors());
            Assert.Equal("application/pdf", file.ContentType);
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(file.FileContents, 0, 4));
        }

        [Fact]
        public void AutoNumberIsIssuedToTheReport()
        {
            var xml = XElement.Parse((string)Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :t"));
            xml.Element("top").Add(new XElement("autoNumbering", new XElement("numberingTiming", 2), new XElement("startValue", 1), new XElement("digit", 3),
                new XElement("zeroPadding", 1), new XElement("parts",
                    new XElement("part", new XElement("partId", 1), new XElement("type", 8), new XElement("value", "R-")),
                    new XElement("part", new XElement("partId", 2), new XElement("type", 9)))));
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "UPDATE rep_top SET xml_data = :x WHERE rep_top_id = :t";
                cmd.Parameters.Add(DbFactory.CreateParameter("x", xml.ToString()));
                cmd.Parameters.Add(DbFactory.CreateParameter("t", TopId));
                cmd.ExecuteNonQuery();
            }
            var session = new ControllerHost.Session();
            Common.setLocaleSession(session, cm);
            var result = ControllerHost.Attach(new InputReportController(), new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } }, session).UpdateAutoNumber(TopId, TopId);
            Assert.True(result is RedirectToRouteResult, ControllerHost.LoggedErrors());
            Assert.Equal("R-001", Scalar("SELECT auto_numbering_value FROM rep_top WHERE rep_top_id = :t"));
        }

        [Fact]
        public void AutoNumberIsRefusedWhenTheReportHasNoNumbering()
        {
            var result = Ajax().UpdateAutoNumber(TopId, TopId) as PartialViewResult;
            Assert.True(result != null, ControllerHost.LoggedErrors());
            Assert.Equal("Error", result.ViewName);
        }

        [Fact]
        public void TabsAreRefusedToAUserOutsideTheReportsGroups()
        {
            SignIn(Guest);
            var controller = Ajax();
            var view = Assert.IsType<PartialViewResult>(controller.DetailsSheet(TopId, 0));
            Assert.Equal("RoleError", view.ViewName);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// システム設定のメール・チャット(Direct)・Webhook 画面(SystemController)を CI のデータベースと外部サービスの代役
    /// (stubs/OutsideServices、127.0.0.1:8090 / SMTP 2525)で動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class SystemNoticeTests : IDisposable
    {
        private const string UserId = "sntest";
        private const int GroupId = 990181;
        private static readonly string Top = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly Dictionary<string, string> savedMail = new Dictionary<string, string>();

        static SystemNoticeTests()
        {
            // 代役が応答しなければ起動する(接続先は app.config の OutsideServicesBaseUri)
            bool up;
            try { using (new TcpClient("127.0.0.1", 8090)) up = true; } catch (SocketException) { up = false; }
            if (!up) System.Diagnostics.Process.Start("bash", Path.Combine(Top, "stubs/OutsideServices/start.sh")).WaitForExit();
        }

        public SystemNoticeTests()
        {
            ManagerDb.SignIn(UserId);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, e_mail) VALUES (:u, 'pw', 'テスト', 'sntest@example.test')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_mst_system_read, role_mst_system_update, role_mst_system_create, role_mst_system_delete) VALUES (:g, :u, :gp, 'sntest', 1, 1, 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:g, :u)");
            foreach (string file in new[] { "Mail.xml", "MailComplete.xml" })
            {
                savedMail[file] = Scalar("SELECT xml_data FROM mst_mail WHERE mail_file_name = '" + file + "'");
            }
        }

        public void Dispose()
        {
            foreach (var mail in savedMail) Exec("UPDATE mst_mail SET xml_data = :x WHERE mail_file_name = '" + mail.Key + "'", mail.Value);
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
            System.Web.HttpContext.Current = null;
        }

        private void Cleanup()
        {
            Exec("DELETE FROM conmas_mail_send_log WHERE ireporter_user = :u OR subject LIKE 'sntest%'");
            Exec("DELETE FROM conmas_direct_send_log WHERE content LIKE 'sntest%'");
            Exec("DELETE FROM conmas_webhook_send_log WHERE paramcontent LIKE '%sntest%'");
            Exec("DELETE FROM mst_external_linkage WHERE linkage_key IN ('direct', 'webhook')");
            Exec("DELETE FROM mst_direct_user WHERE user_id = :u");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :g");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
        }

        private void Exec(string sql, string x = null)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (sql.Contains(":u")) cmd.Parameters.Add(DbFactory.CreateParameter("u", UserId));
                if (sql.Contains(":gp")) cmd.Parameters.Add(DbFactory.CreateParameter("gp", GroupId.ToString()));
                if (System.Text.RegularExpressions.Regex.IsMatch(sql, ":g\\b")) cmd.Parameters.Add(DbFactory.CreateParameter("g", GroupId));
                if (sql.Contains(":x")) cmd.Parameters.Add(DbFactory.CreateParameter("x", x));
                cmd.ExecuteNonQuery();
            }
        }

        private string Scalar(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (sql.Contains(":u")) cmd.Parameters.Add(DbFactory.CreateParameter("u", UserId));
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>Ajax の要求としてコントローラを用意する(セッションは画面間で持ち回る)</summary>
        private static SystemController Screen(ControllerHost.Session session, NameValueCollection form = null)
        {
            form = form ?? new NameValueCollection();
            form["X-Requested-With"] = "XMLHttpRequest";
            return ControllerHost.Attach(new SystemController(), form, session);
        }

        private static ControllerHost.Session NewSession()
        {
            var session = new ControllerHost.Session();
            session["localSessonKey"] = "ja-JP";
            return session;
        }

        private static T ModelOf<T>(ActionResult result, SystemController controller)
        {
            var view = Assert.IsAssignableFrom<ViewResultBase>(result);
            Valid(controller);
            return Assert.IsType<T>(view.Model);
        }

        private static void Valid(Controller controller)
        {
            Assert.True(controller.ModelState.IsValid, string.Join(" / ", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage)) + ControllerHost.LoggedErrors());
        }

        [Fact]
        public void MailBaseSettingsAreSavedAndReadBack()
        {
            var session = NewSession();
            var open = Screen(session);
            var before = ModelOf<SystemMailBaseEditModel>(open.EditMailBase(), open).mailBase;
            before.signature = "sntest signature";
            before.notification_complete = true;
            var save = Screen(session);
            var saved = Assert.IsType<PartialViewResult>(save.EditMailBase(new SystemMailBaseEditModel { mailBase = before }));
            Valid(save);
            Assert.Equal("BackIndex", saved.ViewName);

            var read = Screen(session);
            var after = ModelOf<SystemMailBaseEditModel>(read.EditMailBase(), read).mailBase;
            Assert.Equal("sntest signature", after.signature);
            Assert.True(after.notification_complete);
            Assert.Equal("2525", after.port);
        }
        [Fact]
        public void MailSendLogIsListedAndAResentMailIsLoggedAgain()
        {
            Exec("INSERT INTO conmas_mail_send_log (log_id, notification_type, template_id, template_name, destination, subject, content, priority, send_time, error_message, ireporter_user) " +
                 "VALUES ('sntest-1', 'Complete', '1', 'sntest', '{\"To\":[\"sntest@example.test\"],\"Cc\":[],\"Bcc\":[]}', 'sntest subject', 'sntest body', 'Normal', now(), 'refused', :u)");
            var list = Screen(NewSession());
            var logs = ModelOf<SystemMailSendLogModel>(list.MailSendLog(), list).SendLogList;
            Assert.Contains(logs, l => l.LogId == "sntest-1" && l.Status == "Failure");

            var resend = Screen(NewSession());
            var model = new SystemMailSendLogModel { resendLogId = "sntest-1" };
            ModelOf<SystemMailSendLogModel>(resend.MailSendLog(model), resend);
            Assert.Equal("1", Scalar("SELECT COUNT(*) FROM conmas_mail_send_log WHERE subject = 'sntest subject' AND error_message IS NULL"));
        }

        [Fact]
        public void TheSendLogIsRefusedToAUserWithoutTheSystemSettingRole()
        {
            Exec("UPDATE mst_group SET role_mst_system_read = 0 WHERE group_id = :g");
            var screen = Screen(NewSession());
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(screen.MailSendLog()).ViewName);
        }
        [Fact]
        public void SavingAChatTemplateThatIsGoneLeavesTheOtherTemplatesAsTheyAre()
        {
            var session = NewSession();
            LinkDirect(session);
            var create = Screen(session);
            var template = new SystemDirectTemplateModel { key = TemplateKey.Complete, template = new DirectTemplate(10) { templateName = "sntest", content = "sntest {rep_top_name}" } };
            string id = (string)Assert.IsType<RedirectToRouteResult>(create.EditDirectTemplate(template)).RouteValues["id"];

            // 別の画面で消された雛形の編集を保存する: 保存できないと伝え、残っている雛形は書き換えない
            var stale = Screen(session);
            var gone = new SystemDirectTemplateModel { key = TemplateKey.Complete, template = new DirectTemplate(10) { templateId = "sntest-gone", templateName = "sntest2", content = "sntest other" } };
            Assert.IsType<PartialViewResult>(stale.EditDirectTemplate(gone));
            Assert.False(stale.ModelState.IsValid);
            var details = Screen(session);
            Assert.Equal("sntest {rep_top_name}", ModelOf<SystemDirectTemplateModel>(details.DetailsDirectTemplate(id), details).template.content);
        }

        [Fact]
        public void AResendWhileChatIsNotLinkedShowsTheFailureOnTheSendLog()
        {
            // チャット(Direct)と連携していない(Cleanup が連携を消す)ときの再送信: 一覧へ戻して失敗を隠さず、画面に出す
            var resend = Screen(NewSession());
            var shown = Assert.IsType<ViewResult>(resend.DirectSendLog(new SystemDirectSendLogModel { resendLogId = "sntest-1" }));
            Assert.IsType<SystemDirectSendLogModel>(shown.Model);
            Assert.Contains(resend.ModelState[""].Errors, e => e.ErrorMessage == Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
        }

        /// <summary>チャット(Direct)連携: 設定画面から認可画面へ、代役が発行したコードで DirectAuth が連携を保存する</summary>
        private static void LinkDirect(ControllerHost.Session session)
        {
            var edit = Screen(session);
            var model = new SystemDirectSettingModel { clientId = "sntest-client", clientSecret = "secret", redirectUrl = "http://127.0.0.1/ConMasManager/System/DirectAuth" };
            string authorize = Assert.IsType<RedirectResult>(edit.EditDirectSetting(model)).Url;
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(authorize + "&login_hint=sntest@example.test");
            request.AllowAutoRedirect = false;
            using (var response = request.GetResponse())
            {
                // HttpUtility は使わない(Mono が設定を Web アプリのものに切り替える)
                var back = new Uri(response.Headers["Location"]).Query.TrimStart('?').Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
                var auth = Screen(session);
                Assert.Equal("~/System/Index?mode=direct", Assert.IsType<RedirectResult>(auth.DirectAuth(back["code"], back["state"], null, null)).Url);
            }
        }

        [Fact]
        public void ChatSettingsAndNotificationsAreSavedAndShown()
        {
            var session = NewSession();
            LinkDirect(session);
            var notify = Screen(session);
            var saved = Assert.IsType<PartialViewResult>(notify.EditDirectNotification(new SystemDirectNotificationModel { notification = new Notification { complete = true } }));
            Valid(notify);
            Assert.Equal("BackIndex", saved.ViewName);

            var chat = Screen(session);
            var shown = ModelOf<SystemDirectChatModel>(chat.DirectChat(), chat);
            Assert.Equal("sntest@example.test", shown.directSetting.directUserName);
            Assert.Equal("sntest-client", shown.directSetting.clientId);
            Assert.True(shown.directSetting.notification.complete);
        }

        [Fact]
        public void AChatTemplateIsSavedAndATestSendReachesTheChatServiceAndItsLog()
        {
            var session = NewSession();
            LinkDirect(session);
            var create = Screen(session);
            var template = new SystemDirectTemplateModel { key = TemplateKey.Complete, template = new DirectTemplate(10) { templateName = "sntest", content = "sntest {rep_top_name}" } };
            string id = (string)Assert.IsType<RedirectToRouteResult>(create.EditDirectTemplate(template)).RouteValues["id"];
            var details = Screen(session);
            var shown = ModelOf<SystemDirectTemplateModel>(details.DetailsDirectTemplate(id), details);
            Assert.Equal("sntest {rep_top_name}", shown.template.content);

            var send = Screen(session);
            shown.testTemplateName = "sntest";
            shown.testDomainId = "sntest-domain";
            shown.testMailAddress = "sntest@example.test";
            shown.testContent = "sntest hello";
            var answer = Assert.IsType<JsonResult>(send.TestSendDirect(shown));
            Assert.Contains("OK", answer.Data.ToString());

            var log = Screen(session);
            var sent = ModelOf<SystemDirectSendLogModel>(log.DirectSendLog(), log).SendLogList.Single(l => l.Content == "sntest hello");
            Assert.Equal("Success", sent.Status);
            Assert.Equal("sntest@example.test", sent.DestinationMailAddress);
            Assert.Equal("Complete", sent.NotificationType);
        }

        [Fact]
        public void AWebhookIsSavedWithItsNotificationsAndATestSendIsLogged()
        {
            var session = NewSession();
            var general = Screen(session);
            var item = new WebhookGeneralRequestItem();
            item.Body.Type = BodyType.Raw.ToString();
            item.Body.Raw = "sntest";
            var model = new SystemWebhookSettingGeneralModel { WebhookId = -1, WebhookTo = WebhookType.GeneralWebhook.ToString(), WebhookName = "sntest", Endpoint = "http://127.0.0.1:8090/hooks/sntest", HttpMethod = "POST", GeneralRequestItem = item };
            var saved = Assert.IsType<RedirectToRouteResult>(general.EditWebhookSettingGeneral(model));
            int id = (int)saved.RouteValues["webhookId"];

            var notify = Screen(session);
            Assert.IsType<RedirectToRouteResult>(notify.EditWebhookNotification(new SystemWebhookNotificationModel { webhook_id = id, complete = true }));
            var chat = Screen(session);
            var setting = ModelOf<SystemWebhookModel>(chat.WebhookChat(id), chat).webhookSetting;
            Assert.Equal("http://127.0.0.1:8090/hooks/sntest", setting.webhookUrl);
            Assert.True(setting.complete);
            Assert.Equal("sntest", setting.GeneralRequestItem.Body.Raw);

            var test = Screen(session);
            var standard = new SystemWebhookSettingModel { webhook_id = id, act = "testSend", webhook_name = "sntest", webhook_url = "http://127.0.0.1:8090/hooks/sntest", webhook_request = "POST",
                webhookParameter = new WebhookParameter { parameters = new List<Parameter> { new Parameter { paramType = "ReportId", paramContent = "rep_top_id" } } } };
            test.EditWebhookSetting(standard);
            Assert.Contains(Directory.GetFiles(Path.Combine(Top, ".data/outside-services/received/http"), "*hooks_sntest*"), f => File.ReadAllText(f).Contains("\"rep_top_id\": \"ReportId\""));

            var log = Screen(session);
            var sent = ModelOf<SystemWebhookSendLogModel>(log.WebhookSendLog(), log).SendLogList.Single(l => l.ParamContent.Contains("sntest"));
            Assert.Equal("Success", sent.Status);
            Assert.Equal("TestNotification", sent.NotificationType);
            Assert.Equal("ReportId", sent.ParamContentDic["rep_top_id"]);
        }

        [Fact]
        public void AMailTemplateIsCreatedShownEditedAndDeletedWithThePlaceholdersOfItsQuery()
        {
            ManagerDb.GiveRequest();   // 雛形の保存は HttpContext.Current.Request.UserHostName を読む
            var session = NewSession();
            var open = Screen(session);
            var form = ModelOf<SystemMailTemplateEditModel>(open.CreateMailTemplate("Complete"), open);
            // 置換項目は帳票単位の通知の問い合わせ(Mail.xml の最後の formQuery)の列
            Assert.Equal("queryReport", form.mailTemp.formQuery);
            var legends = form.mailBase.legendQuerys.Single(q => q.queryName == form.mailTemp.formQuery).legends.Select(l => l.column).ToList();
            Assert.Contains("rep_top_name", legends);
            Assert.Contains("sys_update_time", legends);

            form.mailTemp.name = "sntest";
            form.mailTemp.priority = "High";
            form.mailTemp.subject = "sntest {rep_top_nmae}";
            form.mailTemp.body = "{rep_top_id} {url}";
            form.mailTemp.tos[0] = new SendAddress { type = "direct", value = "sntest@example.test" };
            form.mailTemp.ccs[0] = new SendAddress { type = "rep_regist_user" };
            var misspelt = Screen(session);
            Assert.IsType<PartialViewResult>(misspelt.CreateMailTemplate(form));
            Assert.Equal(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_SPELL_MISS, "rep_top_nmae"), Assert.Single(misspelt.ModelState[""].Errors).ErrorMessage);

            form.mailTemp.subject = "sntest {rep_top_name}";
            var create = Screen(session);
            string id = (string)Assert.IsType<RedirectToRouteResult>(create.CreateMailTemplate(form)).RouteValues["id"];
            var details = Screen(session);
            var shown = ModelOf<SystemMailTemplateDetailsModel>(details.DetailsMailTemplate(id), details).mailTemp;
            Assert.Equal("sntest {rep_top_name}", shown.subject);
            Assert.Equal("High", shown.priority);
            Assert.Equal("sntest@example.test", shown.tos.Single().value);
            Assert.Equal("rep_regist_user", shown.ccs.Single().type);

            var edit = Screen(session);
            var edited = ModelOf<SystemMailTemplateEditModel>(edit.EditMailTemplate(Wellarix.BrilaTra.Common.Mail.Type.Complete, shown.id), edit);
            edited.mailTemp.body = "{rep_top_name} {sys_update_time}";
            edited.mailTemp.tos[0].value = "sntest2@example.test";
            var save = Screen(session);
            Assert.Equal(id, Assert.IsType<RedirectToRouteResult>(save.EditMailTemplate(edited)).RouteValues["Id"]);
            var read = Screen(session);
            var after = ModelOf<SystemMailTemplateDetailsModel>(read.DetailsMailTemplate(id), read).mailTemp;
            Assert.Equal("{rep_top_name} {sys_update_time}", after.body);
            Assert.Equal("sntest2@example.test", after.tos.Single().value);
            Assert.Equal("queryReport", after.formQuery);

            var delete = Screen(session);
            Assert.Equal("BackIndex", Assert.IsType<PartialViewResult>(delete.DetailsMailTemplate(new SystemMailTemplateDetailsModel { id = id, act = "delete" })).ViewName);
            Assert.DoesNotContain(shown.id, Scalar("SELECT xml_data FROM mst_mail WHERE mail_file_name = 'MailComplete.xml'"));
        }

        [Fact]
        public void AMailTemplateIsEditedInAnotherLanguageAndKeepsEachRecipientOnce()
        {
            ManagerDb.GiveRequest();
            var session = NewSession();
            var open = Screen(session);
            var form = ModelOf<SystemMailTemplateEditModel>(open.CreateMailTemplate("Complete"), open);
            form.mailTemp.name = "sntest";
            form.mailTemp.priority = "High";
            form.mailTemp.subject = "sntest {rep_top_name}";
            form.mailTemp.body = "{rep_top_id}";
            // 同じ宛先を2行に入れても1つだけ残る
            form.mailTemp.tos[0] = new SendAddress { type = "direct", value = "sntest@example.test" };
            form.mailTemp.tos[1] = new SendAddress { type = "direct", value = "sntest@example.test" };
            var create = Screen(session);
            string id = (string)Assert.IsType<RedirectToRouteResult>(create.CreateMailTemplate(form)).RouteValues["id"];
            var details = Screen(session);
            var shown = ModelOf<SystemMailTemplateDetailsModel>(details.DetailsMailTemplate(id), details).mailTemp;
            Assert.Equal("sntest@example.test", shown.tos.Single().value);

            // 日本語で作った雛形を英語の画面で編集する: 英語の文面が加わり、日本語の文面は残る
            var english = new ControllerHost.Session();
            english["localSessonKey"] = "en-US";
            var edit = Screen(english);
            var edited = ModelOf<SystemMailTemplateEditModel>(edit.EditMailTemplate(Wellarix.BrilaTra.Common.Mail.Type.Complete, shown.id), edit);
            edited.mailTemp.subject = "sntest {rep_top_name} done";
            edited.mailTemp.tos[1] = new SendAddress { type = "direct", value = "sntest@example.test" };
            var save = Screen(english);
            Assert.Equal(id, Assert.IsType<RedirectToRouteResult>(save.EditMailTemplate(edited)).RouteValues["Id"]);
            var read = Screen(english);
            var after = ModelOf<SystemMailTemplateDetailsModel>(read.DetailsMailTemplate(id), read).mailTemp;
            Assert.Equal("sntest {rep_top_name} done", after.subject);
            Assert.Equal("sntest@example.test", after.tos.Single().value);
            var readJapanese = Screen(session);
            Assert.Equal("sntest {rep_top_name}", ModelOf<SystemMailTemplateDetailsModel>(readJapanese.DetailsMailTemplate(id), readJapanese).mailTemp.subject);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// システム設定画面(SystemController)が呼ぶ SystemRepository を CI のデータベースで(ライセンスチェックの後ろから)
    /// </summary>
    public class SystemTests
    {
        private static ConnectionManager Open()
        {
            var cm = new ConnectionManager(ManagerDb.ConnectionString);
            cm.GetConnection().Open();
            return cm;
        }

        private static void Exec(ConnectionManager cm, string sql, params object[] values)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.Add(DbFactory.CreateParameter("p" + i, values[i]));
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void WebhookSettingIsWhatTheNoticeSenderReads()
        {
            using (var cm = Open())
            {
                var saved = MstExternalLinkageManager.SelectByKey(cm, Webhook.key);
                var sr = new SystemRepository(cm);
                try
                {
                    Exec(cm, "DELETE FROM mst_external_linkage WHERE linkage_key = :p0", Webhook.key);
                    var model = new SystemWebhookSettingModel { webhook_name = "完了通知", webhook_url = "http://127.0.0.1:9/hook", webhook_request = "POST", webhook_to = "StandardWebhook" };
                    sr.InsertWebhook(model, "conmasadmin");
                    sr.UpdateWebhookNotification(new SystemWebhookNotificationModel { webhook_id = model.webhook_id, complete = true }, "conmasadmin");

                    var items = new Webhook(cm).GetWebhookTemplateSelectItems(TemplateKey.Complete);
                    Assert.Equal("完了通知", items.Single().Text);
                    Assert.Empty(new Webhook(cm).GetWebhookTemplateSelectItems(TemplateKey.Apply));

                    sr.DeleteWebhook(new List<int> { model.webhook_id });
                    Assert.Null(sr.SelectWebhookBaseSetting(model.webhook_id));
                }
                finally
                {
                    Exec(cm, "DELETE FROM mst_external_linkage WHERE linkage_key = :p0", Webhook.key);
                    if (saved != null) Exec(cm, "INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES (:p0, :p1)", saved.LinkageKey, saved.XmlData);
                }
            }
        }

        [Fact]
        public void MailSendLogIsListedFilteredAndDeleted()
        {
            using (var cm = Open())
            {
                var sr = new SystemRepository(cm);
                string ok = "99990101000000000001", ng = "99990101000000000002";
                try
                {
                    Exec(cm, "INSERT INTO conmas_mail_send_log (log_id, notification_type, subject, destination, send_time, error_message) VALUES (:p0, 'Complete', 'ok', '{\"to\":[\"a@b\"],\"cc\":[],\"bcc\":[]}', now(), NULL)", ok);
                    Exec(cm, "INSERT INTO conmas_mail_send_log (log_id, notification_type, subject, send_time, error_message) VALUES (:p0, 'Complete', 'ng', now(), 'smtp down')", ng);
                    var model = new SystemMailSendLogModel();
                    model.PageData.PageSize = 100;
                    model.WhereData.StatusSuccess = false;
                    var failed = sr.GetMailSendLogPaginatedList(model);
                    Assert.Contains(failed, l => l.LogId == ng && l.Status == "Failure");
                    Assert.DoesNotContain(failed, l => l.LogId == ok);
                    Assert.Equal("a@b", sr.GetMailSendLogData(ok).Destination.To.Single());

                    sr.DeleteMailSendLog(new List<string> { ok, ng });
                    Assert.Null(sr.GetMailSendLogData(ok));
                }
                finally
                {
                    Exec(cm, "DELETE FROM conmas_mail_send_log WHERE log_id IN (:p0, :p1)", ok, ng);
                }
            }
        }

        [Fact]
        public void CommonSettingKeepsNumericSettingsNumeric()
        {
            using (var cm = Open())
            {
                var sr = new SystemRepository(cm);
                long comId = -1;
                try
                {
                    var model = new SystemComEditModel { mst_common = new mst_common { com_key = "SYSTEST", com_index = 0, com_name = "SIZE", com_value = "10", com_locale = "-1" } };
                    sr.InsertCom(model, "conmasadmin", ref comId);
                    Assert.Equal("10", sr.SelectCom((int)comId, false).Single().com_value);

                    string key = null, message = null;
                    model.mst_common.com_id = (int)comId;
                    model.mst_common.com_value = "ten";
                    Assert.False(sr.ValidSystemComEditModel(model, ref key, ref message));
                    Assert.Equal("mst_common.com_value", key);

                    model.mst_common.com_value = "20";
                    Assert.True(sr.ValidSystemComEditModel(model, ref key, ref message));
                    sr.UpdateCom(model, "conmasadmin");
                    Assert.Equal("20", sr.SelectCom((int)comId, false).Single().com_value);
                }
                finally
                {
                    Exec(cm, "DELETE FROM mst_common WHERE com_id = :p0", (int)comId);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Util;
using Xunit;

namespace Notices.Tests
{
    public class MailTests
    {
        [Fact]
        public void CompleteMailArrivesAtTheReportsAuthorAndIsLogged()
        {
            using (var db = new NoticeDb())
            {
                var mail = new Mail(db.Cm, db.User, "example.host", "");
                mail.Send(Mail.Type.Complete, db.RepTopId, -1, -1, Mail.GetDefaultTempleteId(Mail.Type.Complete));

                Assert.Single(NoticeDb.Arrived("mail", "X-Envelope-To: " + db.Address));
                Assert.Equal("[ConMas] 完了: Report " + db.RepTopId,
                    db.Scalar("SELECT subject FROM conmas_mail_send_log WHERE ireporter_user = :p0 AND error_message IS NULL", db.User));
                var content = (string)db.Scalar("SELECT content FROM conmas_mail_send_log WHERE ireporter_user = :p0", db.User);
                Assert.Contains("http://example.host/ConMasManager", content);
            }
        }

        [Fact]
        public void AMailIsLoggedOnceTheLogSequencePassesTheIntRange()
        {
            using (var db = new NoticeDb())
            {
                object last = db.Scalar("SELECT last_value FROM conmas_mail_send_log_seq");
                db.Exec("SELECT setval('conmas_mail_send_log_seq', 3000000000)");
                try
                {
                    var mail = new Mail(db.Cm, db.User, "example.host", "");
                    mail.Send(Mail.Type.Complete, db.RepTopId, -1, -1, Mail.GetDefaultTempleteId(Mail.Type.Complete));
                    Assert.EndsWith("00000000003000000001", (string)db.Scalar("SELECT log_id FROM conmas_mail_send_log WHERE ireporter_user = :p0", db.User));
                }
                finally
                {
                    db.Exec("SELECT setval('conmas_mail_send_log_seq', :p0)", System.Convert.ToInt64(last));
                }
            }
        }

        [Fact]
        public void AFailedSendIsLoggedWithItsErrorAndReachesTheCaller()
        {
            using (var db = new NoticeDb())
            {
                var setting = XElement.Load(Path.Combine(NoticeDb.Top, "SettingFiles/xml/Mail.xml"));
                setting.Element("port").Value = "1";   // nothing listens there
                db.Exec("UPDATE mst_mail SET xml_data = :p0 WHERE mail_file_name = 'Mail.xml'", setting.ToString());
                try
                {
                    var mail = new Mail(db.Cm, db.User, "", "");
                    Assert.ThrowsAny<Exception>(() => mail.Send(Mail.Type.Edit, db.RepTopId, -1, -1, ""));
                    Assert.NotNull(db.Scalar("SELECT error_message FROM conmas_mail_send_log WHERE ireporter_user = :p0", db.User));
                }
                finally
                {
                    db.Exec("UPDATE mst_mail SET xml_data = :p0 WHERE mail_file_name = 'Mail.xml'", XElement.Load(Path.Combine(NoticeDb.Top, "SettingFiles/xml/Mail.xml")).ToString());
                }
            }
        }

        [Fact]
        public void AMissingTemplateSendsNothing()
        {
            using (var db = new NoticeDb())
            {
                new Mail(db.Cm, db.User, "", "").Send(Mail.Type.Complete, db.RepTopId, -1, -1, "no-such-template");
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM conmas_mail_send_log WHERE ireporter_user = :p0", db.User));
            }
        }
    }

    public class FilterTests
    {
        static XElement Cluster(string type, XElement filter, string change = "7") =>
            new XElement("cluster", new XElement("clusterId", "3"), new XElement("type", type),
                new XElement("management", new XElement("mail", new XElement("filters", filter), new XElement("change", change))));

        static XElement Filter(string type, string empty, params string[] values) =>
            new XElement("filter", new XElement("type", type), values.Select((v, i) => new XElement("value" + (i + 1), v)), new XElement("empty", empty));

        static List<MailSendData> Append(XElement cluster, string before, string current)
        {
            var list = new List<MailSendData>();
            new ClusterMailFilter().AppendMailSendData(before, current, 10, 20, cluster, ref list);
            return list;
        }

        [Fact]
        public void KeywordsMatchAnyPartOfTheNewValue()
        {
            var cluster = Cluster("KeyboardText", Filter("keyword", "False", "red,blue"));
            var sent = Append(cluster, "", "dark blue");
            Assert.Equal(new[] { "Change 10 20 3 7" }, sent.Select(m => $"{m.MailType} {m.TopId} {m.SheetId} {m.ClusterId} {m.TempleteId}"));
            Assert.Empty(Append(cluster, "", "green"));
            Assert.Empty(Append(cluster, "blue", "blue"));      // unchanged value: no notice
        }

        [Fact]
        public void RangesHonourTheirBoundsAndEmptyOnlyWhenAsked()
        {
            var inclusive = Cluster("Numeric", Filter("range", "False", "10", "2", "20", "1"));
            Assert.Single(Append(inclusive, "", "10"));
            Assert.Empty(Append(inclusive, "", "20"));
            Assert.Empty(Append(inclusive, "15", ""));
            var withEmpty = Cluster("Numeric", Filter("range", "True", "10", "2", "20", "1"));
            Assert.Single(Append(withEmpty, "15", ""));
        }

        [Fact]
        public void ASavedRangeWithAFromValueButNoFromConditionKeepsItsToSide()
        {
            var cluster = new XElement("cluster", new XElement("clusterId", "3"), new XElement("type", "Numeric"));
            new ClusterMailFilter().UpdateClusterFilter(cluster, new ClusterMailFilter { FromValue = "5", ToValue = "20", ToCondition = "2", change_mail = "7" });
            Assert.Single(Append(cluster, "", "15"));
            Assert.Empty(Append(cluster, "", "25"));
        }

        [Fact]
        public void SelectFiltersWithOnlyTheEmptyOptionAreSaved()
        {
            foreach (var type in new[] { "Select", "MultiSelect" })
            {
                var cluster = new XElement("cluster", new XElement("clusterId", "3"), new XElement("type", type));
                new ClusterMailFilter().UpdateClusterFilter(cluster, new ClusterMailFilter { IsEmpty = true, change_mail = "7" });
                Assert.Single(Append(cluster, "A", ""));
            }
        }

        [Fact]
        public void AnEmptyTemplateTurnsTheNoticeOffAndApprovalsPickTheirKind()
        {
            Assert.Empty(Append(Cluster("KeyboardText", null, ""), "a", "b"));
            var approve = new XElement("cluster", new XElement("clusterId", "4"), new XElement("type", "Approve"),
                new XElement("management", new XElement("mail", new XElement("approve", "5"), new XElement("remand", "6"))));
            Assert.Equal(Mail.Type.Approve, Append(approve, "", "user1").Single().MailType);
            Assert.Equal("6", Append(approve, "user1", "").Single().TempleteId);
        }
    }

    public class LinkageTests
    {
        [Fact]
        public void WebhookPostsTheTemplateToItsUrl()
        {
            using (var db = new NoticeDb())
            {
                db.Linkage(Webhook.key, new XElement("webhook", new XElement("templates",
                    new XElement("template", new XAttribute("id", "1"), new XAttribute("key", "Complete"), new XAttribute("default", "1"),
                        new XAttribute("type", "StandardWebhookForSlack"),
                        new XElement("url", "http://127.0.0.1:8090/hooks/" + db.User), new XElement("content", "done {rep_top_name}")))));
                Assert.True(Webhook.isLinked(db.Cm));
                var webhook = new Webhook(db.Cm, db.User, "term1");
                webhook.Send(TemplateKey.Complete, db.RepTopId, webhook.GetTemplateIds(new XElement("top"), TemplateKey.Complete), "rep");

                string arrived = Assert.Single(NoticeDb.Arrived("http", "/hooks/" + db.User));
                Assert.Contains("\"text\": \"done Report " + db.RepTopId + "\"", arrived);
            }
        }

        [Fact]
        public void DirectSendsChangedClustersToTheTalk()
        {
            using (var db = new NoticeDb())
            {
                db.Linkage(Direct.key, new XElement("direct", new XElement("accessToken", "tok"), new XElement("talkId", db.User),
                    new XElement("templates", new XElement("template", new XAttribute("id", "2"), new XAttribute("key", "Change"),
                        new XElement("content", "{rep_top_name} changed by {user_name}")))));
                var direct = new Direct(db.Cm, db.User, "term1");
                var cluster = new XElement("cluster", new XElement("clusterId", "3"), new XElement("type", "KeyboardText"),
                    new XElement("management", new XElement("direct", new XElement("change", "2"))));
                var list = new List<DirectSendData>();
                direct.AppendSendData("a", "b", db.RepTopId, 1, cluster, ref list);
                foreach (var d in list) direct.Send(d.Key, d.TopId, d.SheetId, d.ClusterId, d.TemplateIds);

                string arrived = Assert.Single(NoticeDb.Arrived("http", "/talks/" + db.User + "/messages"));
                Assert.Contains("Report " + db.RepTopId + " changed by User " + db.User, arrived);
                Assert.Contains("Bearer tok", arrived);
            }
        }
    }

    public class IWproTests
    {
        static void Link(NoticeDb db, string apiUrl) =>
            db.Linkage(ConMasIWproApiManager.key, new XElement("iwpro", new XElement("apiUrl", apiUrl), new XElement("accessToken", "tok")));

        static string Pool(string settings) => Path.Combine(settings, "interface/report/IWpro/pool");

        [Fact]
        public void ThePoolFileIsUploadedIntoItsFolderAndRemoved()
        {
            using (var db = new NoticeDb())
            {
                Link(db, "http://127.0.0.1:8090/iwpro-" + db.User);
                Assert.True(IWproOutputOperator.IsEnabled(db.Cm));
                string settings = Path.Combine(Path.GetTempPath(), db.User) + "/";
                Directory.CreateDirectory(Pool(settings));
                string pdf = Path.Combine(settings, "report.pdf");
                File.WriteAllText(pdf, "pdf bytes");
                var info = new UploadInfo { BaseFolderId = "1|2|root", OutputFolderPath = "out/{date}", IReporterUserId = db.User };
                info.Files.Add(pdf);
                string pool = Path.Combine(Pool(settings), db.RepTopId + ".xml");
                ConMasUtility.Model2Xml(info).Save(pool);

                IReporterService.Service.MaxFailures = 3;
                new IReporterService.IWproUploader("t", "irepodb", settings).Execute();

                Assert.False(File.Exists(pool));
                Assert.Equal(0m, db.Scalar("SELECT status FROM log_iwpro_upload WHERE rep_top_id = :p0 AND file_name = 'report.pdf'", db.RepTopId));
                string arrived = Assert.Single(NoticeDb.Arrived("http", "POST /iwpro-" + db.User + "/offices/1/cabinets/2/documents"));
                Assert.Contains("pdf bytes", arrived);
                Assert.Single(NoticeDb.Arrived("http", "name=" + DateTime.Now.ToString("yyyyMMdd")).Where(a => a.Contains("/iwpro-" + db.User + "/")));
                Directory.Delete(settings, true);
            }
        }

        [Fact]
        public void FailuresAreCountedAndRetriedUntilMaxFailures()
        {
            using (var db = new NoticeDb())
            {
                Link(db, "http://127.0.0.1:1/iwpro");   // nothing listens there
                string settings = Path.Combine(Path.GetTempPath(), db.User) + "/";
                Directory.CreateDirectory(Pool(settings));
                var info = new UploadInfo { BaseFolderId = "1|2|root", IReporterUserId = db.User };
                info.Files.Add(Path.Combine(settings, "report.pdf"));
                string pool = Path.Combine(Pool(settings), db.RepTopId + ".xml");
                ConMasUtility.Model2Xml(info).Save(pool);

                IReporterService.Service.MaxFailures = 2;
                var uploader = new IReporterService.IWproUploader("t", "irepodb", settings);
                uploader.Execute();
                Assert.Equal(1, ConMasUtility.Xml2Model<UploadInfo>(XElement.Load(pool)).FailureCount);
                uploader.Execute();
                Assert.False(File.Exists(pool));
                Assert.Equal(new[] { "1 1", "2 2" }, Enumerable.Range(1, 2).Select(n =>
                    db.Scalar("SELECT status || ' ' || failure_count FROM log_iwpro_upload WHERE rep_top_id = :p0 AND failure_count = :p1", db.RepTopId, n)));
                Directory.Delete(settings, true);
            }
        }
    }
}

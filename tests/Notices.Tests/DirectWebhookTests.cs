using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.Common;
using Xunit;

namespace Notices.Tests
{
    /// <summary>
    /// What the management site asks of the chat (Direct) and webhook notices: the cluster's chat filter, the template
    /// look-ups behind its screens, the Direct member and group-talk search, the webhook test send and the completion check.
    /// </summary>
    public class DirectWebhookTests
    {
        static XElement Template(string id, string key, string name, bool isDefault = false) =>
            new XElement("template", new XAttribute("id", id), new XAttribute("key", key), isDefault ? new XAttribute("default", "1") : null,
                new XElement("name", name), new XElement("content", name));

        [Fact]
        public void TheChatFilterIsKeptUnderDirectAndDecidesTheChangeNotice()
        {
            var cluster = new XElement("cluster", new XElement("clusterId", "3"), new XElement("type", "KeyboardText"));
            var filter = new ClusterDirectFilter { Keyword01 = "red", Keyword03 = "blue", change_mail = "2,5" };
            filter.UpdateClusterFilter(cluster, filter);

            XElement direct = cluster.Element("management").Element("direct");
            Assert.Equal("red,blue", direct.Element("filters").Element("filter").Element("value1").Value);
            Assert.Equal("2,5", direct.Element("change").Value);
            Assert.Null(cluster.Element("management").Element("webhook"));

            var read = new ClusterDirectFilter();
            read.SetClusterDirectFilter(cluster);
            Assert.Equal(new[] { "red", "blue", "2,5" }, new[] { read.Keyword01, read.Keyword02, read.change_mail });

            using (var db = new NoticeDb())
            {
                var list = new List<DirectSendData>();
                new Direct(db.Cm).AppendSendData("", "green", 10, 20, cluster, ref list);
                Assert.Empty(list);
                new Direct(db.Cm).AppendSendData("", "dark blue", 10, 20, cluster, ref list);
                Assert.Equal("2,5", list.Single().TemplateIds);
            }
        }

        [Fact]
        public void TemplateLookupsFollowTheKeyUnderAnyOfItsNamesAndTheReportsChoice()
        {
            using (var db = new NoticeDb())
            {
                int sheetId = db.RepTopId;
                db.Linkage(Direct.key, new XElement("direct", new XElement("templates",
                    Template("1", "Apply", "apply one", true), Template("2", "Apply", "apply two"), Template("3", "Complete", "done", true))));
                var top = new XElement("conmas", new XElement("top", new XElement("management", new XElement("completeDirect", "")),
                    new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("clusters",
                        new XElement("cluster", new XElement("clusterId", "7"), new XElement("management", new XElement("direct", new XElement("apply", "2")))),
                        new XElement("cluster", new XElement("clusterId", "8")))))));
                db.Exec("UPDATE rep_top SET xml_data = :p1 WHERE rep_top_id = :p0", db.RepTopId, top.ToString());
                db.Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no) VALUES (:p0, :p0, 1)", sheetId);
                try
                {
                    var direct = new Direct(db.Cm);
                    Assert.Equal(new[] { "1:apply one", "2:apply two" }, direct.GetDirectTemplateSelectItems(TemplateKey.申請).Select(i => i.Value + ":" + i.Text));
                    Assert.True(direct.IsExistTemplate(TemplateKey.CreateCluster, "2"));
                    Assert.False(direct.IsExistTemplate(TemplateKey.Approve, "2"));
                    Assert.Equal("done", direct.GetTemplateName(TemplateKey.ReportComplete, "3"));

                    Assert.Equal("2", direct.GetTemplateIds(db.RepTopId, sheetId, 7, TemplateKey.ApplyDirect));   // the cluster's choice
                    Assert.Equal("1", direct.GetTemplateIds(db.RepTopId, sheetId, 8, TemplateKey.Apply));         // none set: the default
                    Assert.Equal("3", direct.GetTemplateIds(db.RepTopId, TemplateKey.AllOk));                    // empty on the report: the default
                }
                finally
                {
                    db.Exec("DELETE FROM rep_sheet WHERE rep_sheet_id = :p0", sheetId);
                }
            }
        }

        [Fact]
        public void DirectMembersArePagedAndOnlyGroupTalksAreListed()
        {
            string domain = "d" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            using (var client = new HttpClient())
            {
                string Post(string path, JObject body) => client.PostAsync("http://127.0.0.1:8090/albero-app-server/domains/" + domain + path,
                    new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                using (new NoticeDb()) { }   // starts the stand-in when it is not up
                for (int i = 0; i < 3; i++) Post("/users", new JObject { ["name"] = "user" + i, ["email"] = "user" + i + "@example.test" });
                Post("/talks", new JObject { ["name"] = "team", ["type"] = "group" });
                Post("/talks", new JObject { ["name"] = "pair", ["type"] = "pair" });
            }

            Assert.Equal(new[] { "user0", "user1" }, DirectApiManager.GetMembers("tok", domain, 2, 0).Select(m => m["name"]));
            Assert.Equal("user2@example.test", DirectApiManager.GetMembers("tok", domain, 2, 2).Single()["email"]);
            var talk = DirectApiManager.GetGroupTalks("tok", domain).Single();
            Assert.Equal("team", talk["name"]);
            Assert.False(string.IsNullOrEmpty(talk["id"]));
        }

        [Fact]
        public void AGeneralWebhookTestSendCarriesItsQueryAuthenticationAndForm()
        {
            using (var db = new NoticeDb())
            {
                var item = new WebhookGeneralRequestItem();
                item.Params.Add(new WebhookKeyValueItem { Key = "q", Value = db.User });
                item.Authentication.Type = AuthenticationType.BasicAuth.ToString();
                item.Authentication.Username = "u";
                item.Authentication.Password = "p";
                item.Headers.Add(new WebhookKeyValueItem { Key = "X-Test", Value = "yes" });
                item.Body.Type = BodyType.FormUrlEncoded.ToString();
                item.Body.Items.Add(new WebhookKeyValueItem { Key = "a", Value = "b c" });

                int status;
                new Webhook(db.Cm).TestSend("http://127.0.0.1:8090/hooks/general", "Post", item, 0, out status);

                Assert.Equal(200, status);
                string arrived = Assert.Single(NoticeDb.Arrived("http", "q=" + db.User));
                Assert.Contains("POST", arrived);
                Assert.Contains("Basic dTpw", arrived);
                Assert.Contains("X-Test", arrived);
                Assert.Contains("a=b+c", arrived);
            }
        }

        [Fact]
        public void AReportIsCompleteOnlyInEditStatusFour()
        {
            using (var db = new NoticeDb())
            {
                var mail = new Mail(db.Cm);
                Assert.False(mail.IsComplete(db.RepTopId));
                db.Exec("UPDATE rep_top SET edit_refer_status = 4 WHERE rep_top_id = :p0", db.RepTopId);
                Assert.True(mail.IsComplete(db.RepTopId));
            }
        }
    }
}

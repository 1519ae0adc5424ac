using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Definitions.Tests
{
    /// <summary>
    /// The 004/009 RegistDefinition, GetDefinitionData, GetDefinitionUpdateList, LockDefinition, UnlockDefinition and 004
    /// UpdateInputParameter jobs through DefinitionBiz / DefinitionInputParameterBiz, on definitions uploaded by the test.
    /// </summary>
    public class DefinitionBizTests : IDisposable
    {
        readonly DefinitionDb db = new DefinitionDb();

        public void Dispose()
        {
            db.Exec("DELETE FROM mst_common WHERE com_key = 'DEFINITION_SETTING' AND com_name = 'APPROVE_MODE'");
            db.Dispose();
        }

        static string Code(XElement result)
        {
            return result.Element("error").Element("code").Value;
        }

        /// <summary>Registers an upload and answers the new definition's ID.</summary>
        int Regist(XElement upload, string query = "")
        {
            Assert.Equal("0", Code(db.Biz<DefinitionBiz>().Regist(db.Page(query, upload))));
            return Convert.ToInt32(db.Scalar("SELECT MAX(def_top_id) FROM def_top WHERE sys_regist_user = :u"));
        }

        [Fact]
        public void RegistStoresTopSheetsClustersRoleAndCurrent()
        {
            int id = Regist(DefinitionDb.Upload("点検表"));

            Assert.Equal("点検表", db.Scalar("SELECT def_top_name FROM def_top WHERE def_top_id = :p AND def_top_org = :p AND rev_no = 1", id));
            Assert.Equal(id, Convert.ToInt32(db.Scalar("SELECT def_top_id FROM def_current WHERE def_top_org = :p", id)));
            Assert.Equal("点検者", db.Scalar("SELECT c.cluster_name FROM def_cluster c JOIN def_sheet s ON s.def_sheet_id = c.def_sheet_id WHERE s.def_top_id = :p", id));
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM def_role WHERE def_top_id = :p AND group_id = :g AND role_def_update = 1", id)));
        }

        [Fact]
        public void RegistOfACooperationTableDefinitionCreatesItsTableViewAndLayout()
        {
            var upload = DefinitionDb.Upload("連動");
            upload.Element("top").Add(new XElement("cooperationTable", "1"));
            int id = Regist(upload);
            try
            {
                Assert.Equal("report_" + id + "_s_1", db.Scalar("SELECT relname FROM pg_class WHERE relkind = 'r' AND relname = :p", "report_" + id + "_s_1"));
                Assert.Equal("cluster_1_0_t", db.Scalar("SELECT column_name FROM information_schema.columns WHERE table_name = :p AND column_name LIKE 'cluster%'", "report_" + id + "_s_1"));
                Assert.Equal("view_report_" + id, db.Scalar("SELECT relname FROM pg_class WHERE relkind = 'v' AND relname = :p", "view_report_" + id));
                Assert.Equal("1", XElement.Parse((string)db.Scalar("SELECT xml_data FROM mst_report_table WHERE report_file_name = :p", id + ".xml")).Attribute("tableDivideNumber").Value);
            }
            finally
            {
                db.Exec("DROP VIEW IF EXISTS view_report_" + id);
                db.Exec("DROP TABLE IF EXISTS report_" + id + "_s_1");
                db.Exec("DELETE FROM mst_report_table WHERE report_file_name IN (:p, 'view" + id + ".xml')", id + ".xml");
            }
        }

        [Fact]
        public void RegistRefusesAUserWithoutTheCreateRole()
        {
            db.Exec("UPDATE mst_group SET role_def_create = 0 WHERE group_id = :g");

            Assert.Equal("3", Code(db.Biz<DefinitionBiz>().Regist(db.Page("", DefinitionDb.Upload("点検表")))));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM def_top WHERE sys_regist_user = :u")));
        }

        [Fact]
        public void RegistOverAPublishedDefinitionMakesTheNextRevisionAndMovesTheCurrent()
        {
            int first = Regist(DefinitionDb.Upload("点検表"));
            int second = Regist(DefinitionDb.Upload("点検表 改", first.ToString()));

            Assert.NotEqual(first, second);
            Assert.Equal(2, Convert.ToInt32(db.Scalar("SELECT rev_no FROM def_top WHERE def_top_id = :p AND def_top_org = " + first, second)));
            Assert.Equal(second, Convert.ToInt32(db.Scalar("SELECT def_top_id FROM def_current WHERE def_top_org = :p", first)));

            // an unpublished definition is overwritten in place
            int draft = Regist(DefinitionDb.Upload("下書き", publicStatus: "0"));
            Regist(DefinitionDb.Upload("下書き2", draft.ToString(), "0"));
            Assert.Equal("下書き2", db.Scalar("SELECT def_top_name FROM def_top WHERE def_top_id = :p", draft));
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM def_top WHERE def_top_org = :p", draft)));
        }

        [Fact]
        public void InApproveModePublishingNeedsTheApproveRoleAndAnApplicationIsRegisteredUnpublished()
        {
            db.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('DEFINITION_SETTING', 'APPROVE_MODE', '1')");

            Assert.Equal("3", Code(db.Biz<DefinitionBiz>().Regist(db.Page("", DefinitionDb.Upload("点検表")))));

            int id = Regist(DefinitionDb.Upload("点検表"), "approveType=1&comment=" + Uri.EscapeDataString("確認お願いします"));
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT public_status FROM def_top WHERE def_top_id = :p", id)));
            Assert.Equal("確認お願いします", db.Scalar("SELECT def_applicant_comment FROM def_top WHERE def_top_id = :p", id));
        }

        [Fact]
        public void DataLocksForTheDesignerAndUnlockReleases()
        {
            int id = Regist(DefinitionDb.Upload("点検表"));
            var biz = db.Biz<DefinitionBiz>();

            XElement data = biz.GetDefinition(db.Page("topId=" + id), -1);
            Assert.Equal("点検表", data.Element("top").Element("defTopName").Value);
            Assert.Equal("0", data.Element("top").Element("locked").Value);
            Assert.Equal(db.User, db.Scalar("SELECT user_id FROM def_lock WHERE def_top_id = :p", id));

            Assert.Equal("0", Code(db.Biz<DefinitionBiz>().Unlock(db.Page("topId=" + id))));
            Assert.Null(db.Scalar("SELECT user_id FROM def_lock WHERE def_top_id = :p", id));

            Assert.Equal("0", Code(db.Biz<DefinitionBiz>().Lock(db.Page("topId=" + id))));
            Assert.Equal(db.User, db.Scalar("SELECT user_id FROM def_lock WHERE def_top_id = :p", id));

            // another group's definition is not found
            db.Exec("DELETE FROM def_role WHERE def_top_id = :p", id);
            Assert.NotEqual("0", Code(db.Biz<DefinitionBiz>().GetDefinition(db.Page("topId=" + id), -1)));
        }

        [Fact]
        public void UpdateListGivesTheDefinitionsUpdatedAfterTheTime()
        {
            int id = Regist(DefinitionDb.Upload("点検表"));
            db.Exec("UPDATE def_top SET sys_update_time = '2030-01-02 03:04:05' WHERE def_top_id = :p", id);

            XElement after = db.Biz<DefinitionBiz>().GetDefinitionUpdateList(db.Page("updateTime=" + Uri.EscapeDataString("2030/01/01 00:00:00")));
            var row = after.Element("definitions").Elements("definition").Single(d => d.Element("defTopId").Value == id.ToString());
            Assert.Equal("2030/01/02 03:04:05", row.Element("updateTime").Value);

            XElement later = db.Biz<DefinitionBiz>().GetDefinitionUpdateList(db.Page("updateTime=" + Uri.EscapeDataString("2030/01/03 00:00:00")));
            Assert.DoesNotContain(later.Element("definitions").Elements("definition"), d => d.Element("defTopId").Value == id.ToString());
        }

        [Fact]
        public void UpdateInputParameterRevisesTheGatewayActionOfAPublishedDefinitionAndUnlocks()
        {
            var definition = DefinitionDb.Upload("点検表", inputParameters: "ActionType=conmasIotGateway;URLToOpen=http://127.0.0.1/a;");
            definition.Descendants("type").Single().Value = "Action";
            int id = Regist(definition);
            Func<string, XElement> update = type => new XElement("conmas", new XElement("top", new XElement("defTopId", id),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("clusters", new XElement("cluster",
                    new XElement("clusterId", "0"), new XElement("inputParameters", new XElement("inputParameter",
                        new XElement("key", type), new XElement("value", "http://127.0.0.1/b")))))))));

            // a published definition is changed only by a user with the approve role
            Assert.Equal("3", Code(db.Biz<DefinitionInputParameterBiz>().RegistData(db.Page("", update("URLToOpen")))));
            db.Exec("UPDATE mst_group SET role_def_approve = 1 WHERE group_id = :g");
            // only the gateway keys may be changed
            Assert.Equal("17004", Code(db.Biz<DefinitionInputParameterBiz>().RegistData(db.Page("", update("ActionType")))));
            Assert.Equal(id, Convert.ToInt32(db.Scalar("SELECT def_top_id FROM def_current WHERE def_top_org = :p", id)));

            Assert.Equal("0", Code(db.Biz<DefinitionInputParameterBiz>().RegistData(db.Page("", update("URLToOpen")))));

            int current = Convert.ToInt32(db.Scalar("SELECT def_top_id FROM def_current WHERE def_top_org = :p", id));
            Assert.NotEqual(id, current);
            Assert.Contains("URLToOpen=http://127.0.0.1/b", (string)db.Scalar("SELECT c.input_parameter FROM def_cluster c JOIN def_sheet s ON s.def_sheet_id = c.def_sheet_id WHERE s.def_top_id = :p", current));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM def_lock WHERE def_top_id = :p", id)));
        }

        [Fact]
        public void UpdateInputParameterLeavesTheLockOfAnotherUserInPlace()
        {
            var definition = DefinitionDb.Upload("点検表", inputParameters: "ActionType=conmasIotGateway;URLToOpen=http://127.0.0.1/a;");
            definition.Descendants("type").Single().Value = "Action";
            int id = Regist(definition);
            // another user of the same API terminal edits the definition
            db.Exec("INSERT INTO def_lock (def_top_id, user_id, sys_regist_term) VALUES (:p, 'other', '1')", id);
            var update = new XElement("conmas", new XElement("top", new XElement("defTopId", id),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", "1"), new XElement("clusters", new XElement("cluster",
                    new XElement("clusterId", "0"), new XElement("inputParameters", new XElement("inputParameter",
                        new XElement("key", "URLToOpen"), new XElement("value", "http://127.0.0.1/b")))))))));

            Assert.NotEqual("0", Code(db.Biz<DefinitionInputParameterBiz>().RegistData(db.Page("", update))));
            Assert.Equal("other", db.Scalar("SELECT user_id FROM def_lock WHERE def_top_id = :p", id));
            db.Exec("DELETE FROM def_lock WHERE def_top_id = :p", id);
        }
    }
}

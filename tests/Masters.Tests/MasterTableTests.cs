using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Masters.Tests
{
    /// <summary>The table masters of the 004 Get*/Regist* pages (and 007's data input), the holiday/schedule/task pages,
    /// DeleteLabel, IdentifyApprover and the top-option/output-layout tables the report core reads.</summary>
    public class MasterTableTests : IDisposable
    {
        readonly MasterDb db = new MasterDb();
        readonly int id = 700000 + new Random().Next(99999);

        public void Dispose()
        {
            foreach (var table in new[] { "mst_group_affiation", "mst_common", "mst_reference", "def_reference", "rep_reference", "def_role", "rep_role",
                "mst_task", "mst_holiday", "rep_schedule" })
                db.Scalar($"DELETE FROM {table} WHERE sys_regist_user = :p0", db.User);
            db.Scalar("DELETE FROM mst_group WHERE sys_regist_user = :p0 OR group_name LIKE :p1", db.User, db.User + "%");
            foreach (var sql in new[] { "DELETE FROM def_cluster WHERE def_sheet_id = :p0", "DELETE FROM def_sheet WHERE def_sheet_id = :p0",
                "DELETE FROM rep_top WHERE rep_top_id = :p0", "DELETE FROM mst_user WHERE user_id = :p1", "DELETE FROM mst_label_rep WHERE mst_label_id IN (:p0, :p0 + 1)",
                "DELETE FROM def_top WHERE def_top_id IN (:p0, :p0 + 1)", "DELETE FROM def_top_option WHERE def_top_id IN (:p0, :p0 + 1)",
                "DELETE FROM rep_top_option WHERE rep_top_id = :p0", "DELETE FROM data_output_layout WHERE def_top_org = :p0" })
                db.Scalar(sql, id, db.User);
            db.Dispose();
        }

        static int[] Codes(XElement result) => result.Element("results").Elements("result").Select(r => (int)r.Element("code")).ToArray();
        static XElement Rows(string element, params object[][] rows) => new XElement("conmas",
            rows.Select(r => new XElement(element, Enumerable.Range(0, r.Length / 2).Select(i => new XElement((string)r[2 * i], r[2 * i + 1])))));

        [Fact]
        public void Group_rows_get_ids_and_paths_from_the_upper_group_and_list_as_xml_and_csv()
        {
            string name = db.User;
            var result = db.Biz<GroupBiz>().Regist(db.Context("type=xml", Rows("group",
                new object[] { "action", "A", "groupId", "", "groupName", name + "P", "roleApiExecute", 1 },
                new object[] { "action", "A", "groupId", "", "groupName", "" },
                new object[] { "action", "U", "groupId", id, "groupName", "x" }).ToString()));
            Assert.Equal(new[] { 0, 11010, 10060 }, Codes(result));
            int parent = Convert.ToInt32(db.Scalar("SELECT group_id FROM mst_group WHERE group_name = :p0", name + "P"));
            result = db.Biz<GroupBiz>().Regist(db.Context("type=xml", Rows("group",
                new object[] { "action", "M", "groupId", "", "groupName", name + "C", "upperGroupId", parent }).ToString()));
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal($"{name}P/{name}C", db.Scalar("SELECT group_name_path FROM mst_group WHERE group_name = :p0", name + "C"));
            Assert.Equal(1m, db.Scalar("SELECT role_api_execute FROM mst_group WHERE group_id = :p0", parent));

            var xml = (XElement)db.Biz<GroupBiz>().GetList(db.Context("type=xml"));
            Assert.Contains(xml.Elements("group"), g => (string)g.Element("groupName") == name + "C" && (string)g.Element("upperGroupId") == parent.ToString());
            Assert.Contains($"\"{parent}\",\"{name}P\",\"\"", (string)db.Biz<GroupBiz>().GetList(db.Context("type=csv&encoding=65001")));

            // system-key mode: rows and upper groups named by system_key
            result = db.Biz<GroupBizSys>().Regist(db.Context("type=xml", Rows("group",
                new object[] { "action", "A", "systemKey", name + "K", "groupName", name + "K", "upperSystemKey", "" },
                new object[] { "action", "A", "systemKey", name + "L", "groupName", name + "L", "upperSystemKey", name + "K" }).ToString()));
            Assert.Equal(new[] { 0, 0 }, Codes(result));
            Assert.Equal($"{name}K/{name}L", db.Scalar("SELECT group_name_path FROM mst_group WHERE system_key = :p0", name + "L"));
        }

        [Fact]
        public void GroupAffiliation_and_common_rows_upsert_and_report_missing_rows()
        {
            var result = db.Biz<GroupAffiliationBiz>().Regist(db.Context("type=csv&encoding=65001",
                $"\"A\",\"{id}\",\"{db.User}\",\"2020/01/01\",\"\",\"1\"\r\n\"D\",\"{id}\",\"nobody\",\"\",\"\",\"\"\r\n\"A\",\"{id}\",\"{db.User}\",\"bad\",\"\",\"1\"\r\n"), false);
            Assert.Equal(new[] { 0, 10060, 11040 }, Codes(result));

            string key = db.User;
            for (int i = 0; i < 2; i++)
            {
                result = db.Biz<CommonBiz>().Regist(db.Context("type=xml", Rows("common",
                    new object[] { "action", "M", "comKey", key, "comName", "N", "comLocale", "", "comIndex", 1, "comValue", "v" + i }).ToString()));
                Assert.Equal(new[] { 0 }, Codes(result));
            }
            Assert.Equal("v1", db.Scalar("SELECT string_agg(com_value, ',') FROM mst_common WHERE com_key = :p0", key));
            Assert.Contains(((XElement)db.Biz<CommonBiz>().GetList(db.Context("type=xml"))).Elements("common"), c => (string)c.Element("comKey") == key);
        }

        [Fact]
        public void References_and_roles_are_registered_against_their_sheets_and_tops()
        {
            var result = db.Biz<ReferenceBiz>().Regist(db.Context("type=xml", Rows("reference",
                new object[] { "action", "A", "referenceId", "", "referenceType", "url", "referenceName", db.User, "referenceValue", "http://127.0.0.1/", "displayNumber", "x" },
                new object[] { "action", "A", "referenceId", "", "referenceType", "url", "referenceName", db.User, "referenceValue", "http://127.0.0.1/", "displayNumber", 1 }).ToString()));
            Assert.Equal(new[] { 11030, 0 }, Codes(result));

            db.Scalar("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no) VALUES (:p0, :p0, 1)", id);
            result = db.Biz<DefinitionReferenceBiz>().Regist(db.Context("type=csv&encoding=65001",
                $"\"A\",\"{id}\",\"1\",\"1\",\"url\",\"r\",\"v\",\"1\",\"\",\"\"\r\n\"A\",\"{id}\",\"2\",\"1\",\"url\",\"r\",\"v\",\"1\",\"\",\"\"\r\n"));
            Assert.Equal(new[] { 0, 10020 }, Codes(result));
            Assert.Equal(id, db.Scalar("SELECT def_sheet_id FROM def_reference WHERE def_top_id = :p0", id));
            Assert.Contains($"\"{id}\",\"1\",\"1\",\"url\",\"r\"", (string)db.Biz<DefinitionReferenceBiz>().GetList(db.Context("type=csv&encoding=65001")));

            result = db.Biz<DefinitionRoleBiz>().Regist(db.Context("type=xml", Rows("definitionRole",
                new object[] { "action", "A", "defTopId", id, "groupId", 1, "roleDefRead", 1 }).ToString()));
            result = db.Biz<ReportRoleBiz>().Regist(db.Context("type=xml", Rows("reportRole",
                new object[] { "action", "M", "repTopId", id, "groupId", 1, "roleRead", 1 }, new object[] { "action", "U", "repTopId", id, "groupId", 2 }).ToString()));
            Assert.Equal(new[] { 0, 10060 }, Codes(result));
            Assert.Equal(1m, db.Scalar("SELECT role_def_read FROM def_role WHERE def_top_id = :p0", id));
            Assert.Contains(((XElement)db.Biz<ReportRoleBiz>().GetList(db.Context("type=xml"))).Elements("reportRole"), r => (string)r.Element("repTopId") == id.ToString());
        }

        [Fact]
        public void Holidays_schedules_and_tasks_check_periods_and_reports_and_delete_by_id()
        {
            var result = db.Biz<HolidayBiz>().RegistHoliday(db.Context("type=xml", Rows("holiday",
                new object[] { "action", "A", "holidayName", db.User, "holidayFrom", "2026/05/03", "holidayTo", "2026/05/05" },
                new object[] { "action", "A", "holidayName", db.User, "holidayFrom", "2026/05/05", "holidayTo", "2026/05/03" }).ToString()));
            Assert.Equal(new[] { 0, 11040 }, Codes(result));
            var holiday = ((XElement)db.Biz<HolidayBiz>().GetHoliday(db.Context(""))).Elements("holiday").Single(h => (string)h.Element("holidayName") == db.User);
            Assert.Equal(new[] { 0 }, Codes(db.Biz<HolidayBiz>().DeleteHoliday(db.Context("holidayId=" + (string)holiday.Element("holidayId")))));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM mst_holiday WHERE holiday_name = :p0", db.User));

            result = db.Biz<TaskBiz>().Regist(db.Context("type=xml", Rows("task", new object[] { "action", "A", "taskId", "", "taskName", db.User }).ToString()));
            Assert.Equal(new[] { 0 }, Codes(result));
            var task = ((XElement)db.Biz<TaskBiz>().GetTask(db.Context(""))).Elements("task").Single(t => (string)t.Element("taskName") == db.User);

            db.Scalar("INSERT INTO rep_top (rep_top_id) VALUES (:p0)", id);
            object[] Schedule(int top, string start, string end) => new object[] { "action", "A", "scheduleId", "", "repTopId", top, "taskId", (string)task.Element("taskId"),
                "startDate", start, "endDate", end, "workComment", db.User };
            result = db.Biz<ScheduleBiz>().Regist(db.Context("type=xml", Rows("schedule",
                Schedule(id, "2026/06/01", "2026/06/02"), Schedule(id, "2026/06/03", "2026/06/02"), Schedule(id + 1, "2026/06/01", "2026/06/02")).ToString()));
            Assert.Equal(new[] { 0, 15000, 15001 }, Codes(result));
            var scheduleId = db.Scalar("SELECT schedule_id FROM rep_schedule WHERE rep_top_id = :p0", id);
            Assert.Equal(new[] { 0, 10060 }, Codes(db.Biz<ScheduleBiz>().DeleteSchedule(db.Context($"scheduleId={scheduleId},{id}"))));
        }

        [Fact]
        public void SelectItem_replaces_the_items_of_a_cluster_and_user_sign_needs_the_user()
        {
            db.Scalar("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no) VALUES (:p0, :p0, 1)", id);
            db.Scalar("INSERT INTO def_cluster (def_sheet_id, cluster_id, input_parameter) VALUES (:p0, 0, 'Required=1;Items=a,b;Selected=a')", id);
            var result = db.Biz<SelectItemBiz>().Regist(db.Context("type=csv&encoding=65001",
                $"\"U\",\"{id}\",\"1\",\"0\",\"x,y,z\"\r\n\"A\",\"{id}\",\"1\",\"0\",\"x\"\r\n\"U\",\"{id}\",\"1\",\"9\",\"x\"\r\n"));
            Assert.Equal(new[] { 0, 11060, 10060 }, Codes(result));
            Assert.Equal("Required=1;Items=x,y,z;Selected=a", db.Scalar("SELECT input_parameter FROM def_cluster WHERE def_sheet_id = :p0", id));

            db.Scalar("INSERT INTO mst_user (user_id, password, user_name) VALUES (:p0, 'pw', 'approver')", db.User);
            result = db.Biz<UserSignBiz>().Regist(db.Context("type=xml", Rows("userSign",
                new object[] { "action", "A", "userId", db.User, "approvalSign", "印" }, new object[] { "action", "A", "userId", db.User + "x", "approvalSign", "印" }).ToString()));
            Assert.Equal(new[] { 0, 10060 }, Codes(result));

            var identified = db.Biz<UserBiz>().IdentifyApprover(db.Context($"user={db.User}&password=pw")).Element("identifyResult");
            Assert.Equal("0", (string)identified.Element("code"));
            Assert.Equal("印", (string)identified.Element("approvalSign"));
            Assert.Equal("1", (string)db.Biz<UserBiz>().IdentifyApprover(db.Context($"user={db.User}&password=no")).Element("identifyResult").Element("code"));
        }

        [Fact]
        public void DeleteLabel_removes_the_label_with_its_children()
        {
            db.Scalar("INSERT INTO mst_label_rep (mst_label_id, label_name, label_id_path) VALUES (:p0, 'p', :p0 || ''), (:p0 + 1, 'c', :p0 || '/' || (:p0 + 1))", id);
            db.Scalar("INSERT INTO rep_label (rep_top_id, mst_label_id) VALUES (:p0, :p0 + 1)", id);
            Assert.Equal(new[] { 0 }, Codes(db.Biz<LabelBiz>().DeleteLabelAPI(db.Context($"labelType=report&labelId={id}"))));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM rep_label WHERE rep_top_id = :p0", id));
            Assert.Equal(new[] { 10060 }, Codes(db.Biz<LabelBiz>().DeleteLabelAPI(db.Context($"labelType=report&labelId={id}"))));
            Assert.Equal(2, (int)db.Biz<LabelBiz>().DeleteLabelAPI(db.Context($"labelType=x&labelId={id}")).Element("error").Element("code"));
        }

        [Fact]
        public void Top_options_and_auto_output_layout_follow_the_definition()
        {
            db.Scalar("INSERT INTO def_top (def_top_id, def_top_org) VALUES (:p0, :p0), (:p0 + 1, :p0)", id);
            db.Scalar("INSERT INTO def_top_option (def_top_id, pdf_fontsize_deduction) VALUES (:p0, 3)", id);
            Assert.Equal(1, DefinitionUtil.ReflectTopOption(db.Cm, id, id + 1, "t", db.User, DateTime.Now));
            Assert.Equal(0, DefinitionUtil.ReflectTopOption(db.Cm, id + 2, id + 3, "t", db.User, DateTime.Now));
            Assert.Equal(3, DefTopOptionManager.Find(db.Cm, id + 1).PdfFontsizeDeduction);
            Assert.Equal(1, ReportUtil.ReflectTopOptionFromDefinition(db.Cm, id + 1, id, "t", db.User, DateTime.Now));

            Assert.Null(DefinitionUtil.GetAutoOutputLayout(db.Cm, id + 1));
            var layout = new DataOutputLayout { DefTopOrg = id, AutoOutputLayout = "<conmas><top/></conmas>", SysRegistUser = db.User, SysUpdateUser = db.User };
            DataOutputLayoutManager.Upsert(db.Cm, layout, new[] { DataOutputLayoutManager.FieldName.AutoOutputLayout });
            layout.ManagerOutputLayout = "<m/>";
            DataOutputLayoutManager.Upsert(db.Cm, layout, new[] { DataOutputLayoutManager.FieldName.ManagerOutputLayout });
            Assert.Equal("top", DefinitionUtil.GetAutoOutputLayout(db.Cm, id + 1).Elements().Single().Name.LocalName);
            Assert.Equal(2, DefTopManager.Select(db.Cm, new[] { id, id + 1 }, new[] { DefTopManager.FieldName.DefTopOrg }).Count(t => t.DefTopOrg == id));
        }
    }
}

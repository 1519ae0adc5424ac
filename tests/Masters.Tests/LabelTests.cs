using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Masters.Tests
{
    public class LabelTests : IDisposable
    {
        readonly MasterDb db = new MasterDb();
        readonly int top = 800000 + new Random().Next(99999);

        public void Dispose()
        {
            db.Scalar("DELETE FROM def_label WHERE def_top_id = :p0", top);
            db.Scalar("DELETE FROM def_rep_label WHERE def_top_id = :p0", top);
            db.Scalar("DELETE FROM rep_label WHERE rep_top_id = :p0", top);
            db.Scalar("DELETE FROM rep_label_role WHERE mst_label_id IN (SELECT mst_label_id FROM mst_label_rep WHERE sys_regist_user = :p0)", db.User);
            db.Scalar("DELETE FROM mst_label_rep WHERE sys_regist_user = :p0", db.User);
            db.Scalar("DELETE FROM mst_label_def WHERE sys_regist_user = :p0", db.User);
            db.Scalar("DELETE FROM mst_group WHERE sys_regist_user = :p0", db.User);
            db.Dispose();
        }

        static int[] Codes(XElement result) => result.Element("results").Elements("result").Select(r => (int)r.Element("code")).ToArray();

        [Fact]
        public void DefinitionLabel_xml_rows_are_answered_per_row_and_listed_as_xml_and_csv()
        {
            var upload = new XElement("conmas",
                new XElement("definitionLabel", new XElement("action", "A"), new XElement("defTopId", top), new XElement("labelId", 7)),
                new XElement("definitionLabel", new XElement("action", "A"), new XElement("defTopId", "x"), new XElement("labelId", 7)),
                new XElement("definitionLabel", new XElement("action", "U"), new XElement("defTopId", top), new XElement("labelId", 7)));
            var result = db.Biz<DefinitionLabelBiz>().Regist(db.Context("type=xml", upload.ToString()));
            Assert.Equal(new[] { 0, 11030, 11020 }, Codes(result));

            var xml = (XElement)db.Biz<DefinitionLabelBiz>().GetList(db.Context("type=xml"));
            Assert.Contains(xml.Elements("definitionLabel"), e => (string)e.Element("defTopId") == top.ToString() && (string)e.Element("labelId") == "7");
            var csv = (string)db.Biz<DefinitionLabelBiz>().GetList(db.Context("type=csv&encoding=65001"));
            Assert.Contains($"\"{top}\",\"7\"", csv);
            Assert.Equal(2, (int)db.Biz<DefinitionLabelBiz>().GetList(db.Context("type=json")).As<XElement>().Element("error").Element("code"));
        }

        [Fact]
        public void ReportLabel_csv_upload_adds_and_deletes()
        {
            var result = db.Biz<ReportLabelBiz>().Regist(db.Context("type=csv&encoding=65001", $"\"A\",\"{top}\",\"3\"\r\n\"A\",\"{top}\",\"4\"\r\n"));
            Assert.Equal(new[] { 0, 0 }, Codes(result));
            Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM rep_label WHERE rep_top_id = :p0", top));
            result = db.Biz<ReportLabelBiz>().Regist(db.Context("type=csv&encoding=65001", $"\"D\",\"{top}\",\"3\"\r\n\"A\",\"{top}\"\r\n"));
            Assert.Equal(new[] { 0, 10010 }, Codes(result));
            Assert.Equal("4", db.Scalar("SELECT string_agg(mst_label_id::text, ',') FROM rep_label WHERE rep_top_id = :p0", top));
        }

        [Fact]
        public void Definition_label_deletes_remove_only_the_named_label()
        {
            string upload = $"\"A\",\"{top}\",\"3\"\r\n\"A\",\"{top}\",\"4\"\r\n\"D\",\"{top}\",\"3\"\r\n";
            Assert.Equal(new[] { 0, 0, 0 }, Codes(db.Biz<ReportLabelDefinitionBiz>().Regist(db.Context("type=csv&encoding=65001", upload))));
            Assert.Equal(new[] { 0, 0, 0 }, Codes(db.Biz<DefinitionLabelBiz>().Regist(db.Context("type=csv&encoding=65001", upload))));
            Assert.Equal("4", db.Scalar("SELECT string_agg(mst_label_id::text, ',') FROM def_rep_label WHERE def_top_id = :p0", top));
            Assert.Equal("4", db.Scalar("SELECT string_agg(mst_label_id::text, ',') FROM def_label WHERE def_top_id = :p0", top));
        }

        [Fact]
        public void ReportLabelMaster_builds_paths_moves_children_and_checks_rows()
        {
            string name = db.User;
            XElement Row(string action, object id, object upper, string labelName, object icon) => new XElement("reportLabelMaster",
                new XElement("action", action), new XElement("labelId", id), new XElement("upperLabelId", upper), new XElement("labelName", labelName),
                new XElement("labelIconId", icon), new XElement("labelRemarks", ""), new XElement("displayNumber", 1));
            var result = db.Biz<ReportLabelMasterBiz>().Regist(db.Context("type=xml", new XElement("conmas", Row("A", "", "", name + "P", 1), Row("A", "", "", name + "Q", 11)).ToString()));
            Assert.Equal(new[] { 0, 11020 }, Codes(result));
            int parent = Convert.ToInt32(db.Scalar("SELECT mst_label_id FROM mst_label_rep WHERE label_name = :p0", name + "P"));

            result = db.Biz<ReportLabelMasterBiz>().Regist(db.Context("type=xml", new XElement("conmas", Row("A", "", parent, name + "C", 2)).ToString()));
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal($"{name}P/{name}C", db.Scalar("SELECT label_name_path FROM mst_label_rep WHERE label_name = :p0", name + "C"));

            // moving the parent under another label rewrites the child's paths
            result = db.Biz<ReportLabelMasterBiz>().Regist(db.Context("type=xml", new XElement("conmas", Row("A", "", "", name + "S", 1)).ToString()));
            int upper = Convert.ToInt32(db.Scalar("SELECT mst_label_id FROM mst_label_rep WHERE label_name = :p0", name + "S"));
            result = db.Biz<ReportLabelMasterBiz>().Regist(db.Context("type=xml", new XElement("conmas", Row("U", parent, upper, name + "R", 1)).ToString()));
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal($"{name}S/{name}R/{name}C", db.Scalar("SELECT label_name_path FROM mst_label_rep WHERE label_name = :p0", name + "C"));

            var xml = (XElement)db.Biz<ReportLabelMasterBiz>().GetList(db.Context("type=xml"));
            Assert.Contains(xml.Elements("reportLabelMaster"), e => (string)e.Element("labelName") == name + "R" && e.Element("labelRoleGroup") != null);
            var csv = (string)db.Biz<ReportLabelMasterBiz>().GetList(db.Context("type=csv&encoding=65001"));
            Assert.Contains($"\"{name}R\"", csv);
        }

        [Fact]
        public void ReportLabelMasterSys_reads_system_keys_and_definition_labels_have_their_own_table()
        {
            string key = db.User;
            var result = db.Biz<ReportLabelMasterBizSys>().Regist(db.Context("type=csv&encoding=65001",
                $"\"A\",\"{key}\",\"\",\"{key}\",\"1\",\"\",\"1\",\"\",\"0\"\r\n\"U\",\"{key}-none\",\"\",\"x\",\"1\",\"\",\"1\",\"\",\"0\"\r\n"));
            Assert.Equal(new[] { 0, 11010 }, Codes(result));
            Assert.Equal(key, db.Scalar("SELECT system_key FROM mst_label_rep WHERE label_name = :p0", key));

            result = db.Biz<DefinitionLabelMasterBiz>().Regist(db.Context("type=xml", new XElement("conmas", new XElement("definitionLabelMaster",
                new XElement("action", "A"), new XElement("labelName", key + "D"), new XElement("labelIconId", 3), new XElement("displayNumber", 1))).ToString()));
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM mst_label_def WHERE label_name = :p0", key + "D"));
        }

        [Fact]
        public void ReportLabelMasterSys_answers_a_bad_upper_key_or_role_list_per_row()
        {
            string key = db.User;
            int group = Convert.ToInt32(db.Scalar("INSERT INTO mst_group (group_name, sys_regist_user) VALUES (:p0, :p0) RETURNING group_id", key));
            // an upper system key that names no label is an input error of that row only
            var result = db.Biz<ReportLabelMasterBizSys>().Regist(db.Context("type=csv&encoding=65001",
                $"\"A\",\"{key}c\",\"{key}-none\",\"{key}c\",\"1\",\"\",\"1\"\r\n\"A\",\"{key}\",\"\",\"{key}\",\"1\",\"\",\"1\",\"{group};\"\r\n\"A\",\"{key}s\",\"\",\"{key}s\",\"1\",\"\",\"1\",\";\"\r\n"));
            Assert.Equal(new[] { 11020, 0, 0 }, Codes(result));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM mst_label_rep WHERE label_name = :p0", key + "c"));
            // empty entries in a role group list (a trailing or lone ";") are skipped
            Assert.Equal((long)group, Convert.ToInt64(db.Scalar("SELECT string_agg(r.group_id::text, ',') FROM rep_label_role r JOIN mst_label_rep l ON l.mst_label_id = r.mst_label_id WHERE l.label_name = :p0", key)));
        }

        [Fact]
        public void ReportLabelMasterSys_takes_a_csv_of_the_seven_required_columns()
        {
            var result = db.Biz<ReportLabelMasterBizSys>().Regist(db.Context("type=csv&encoding=65001&systemKey=1", $"\"A\",\"\",\"\",\"{db.User}7\",\"1\",\"\",\"1\"\r\n"));
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM mst_label_rep WHERE label_name = :p0", db.User + "7"));
        }

        [Fact]
        public void ReportLabelMasterSys_takes_seven_columns_in_system_key_mode()
        {
            string key = db.User + "k";
            var result = db.Biz<ReportLabelMasterBizSys>().Regist(db.Context("type=csv&encoding=65001", $"\"A\",\"{key}\",\"\",\"{key}\",\"1\",\"\",\"1\"\r\n\"A\",\"{key}\"\r\n"));
            Assert.Equal(new[] { 0, 10010 }, Codes(result));
            Assert.Equal(key, db.Scalar("SELECT system_key FROM mst_label_rep WHERE label_name = :p0", key));
        }
    }

    static class ObjectExtensions
    {
        public static T As<T>(this object o) => (T)o;
    }
}

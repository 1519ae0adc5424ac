using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Xunit;

namespace Masters.Tests
{
    /// <summary>Custom masters (004 GetMasterList, GetMasterRecordList, GetCustomMasterLabel, GetMasterImage, DownloadCustomMaster,
    /// ImportCustomMaster, DeleteMasterRecordAll; 009 readers) and 007's holiday CSV import.</summary>
    public class CustomMasterTests : IDisposable
    {
        readonly MasterDb db = new MasterDb();
        string Key => db.User;

        public void Dispose()
        {
            db.Scalar("DELETE FROM custom_record_field WHERE record_id IN (SELECT record_id FROM custom_record WHERE sys_regist_user = :p0)", db.User);
            foreach (var table in new[] { "custom_record", "custom_record_delete", "mst_custom_table_role", "mst_label_common_custom_table", "common_custom_table_label_role", "mst_holiday" })
                db.Scalar($"DELETE FROM {table} WHERE sys_regist_user = :p0", db.User);
            db.Scalar("DELETE FROM mst_custom_table_field WHERE master_id IN (SELECT master_id FROM mst_custom_table WHERE master_key LIKE :p0)", Key + "%");
            db.Scalar("DELETE FROM mst_custom_table WHERE master_key LIKE :p0", Key + "%");
            db.Dispose();
        }

        static int[] Codes(XElement result) => result.Element("results").Elements("result").Select(r => (int)r.Element("code")).ToArray();

        static string Csv(params string[][] rows) => string.Concat(rows.Select(r => string.Join(",", r.Select(v => "\"" + v + "\"")) + "\r\n"));

        string[] MasterRow(string action, string key, params string[] fields) =>
            new[] { "master", action, key, key + " name", "0", "1", "", "code", "name", "" }.Concat(fields).ToArray();

        /// <summary>A master with fields "size" (number) and "photo" (image), and two records.</summary>
        XElement ImportSample()
        {
            return db.Biz<ImportCustomMasterBiz>().Import(db.Context("type=csv&encoding=65001", Csv(
                MasterRow("A", Key, "size", "number", "photo", "image"),
                new[] { "record", "A", Key, "r1", "one", "10" },
                new[] { "record", "M", Key, "r2", "two", "20" })));
        }

        [Fact]
        public void Import_registers_masters_and_records_and_answers_each_row()
        {
            Assert.Equal(new[] { 0, 0, 0 }, Codes(ImportSample()));

            var result = db.Biz<ImportCustomMasterBiz>().Import(db.Context("type=csv&encoding=65001", Csv(
                MasterRow("A", Key),                                  // key exists
                new[] { "record", "U", Key, "r1", "uno", "11" },      // update
                new[] { "record", "A", Key + "x", "r1", "v" },        // unknown master
                new[] { "record", "A", Key, "r3", "v", "abc" },       // number field
                new[] { "record", "U", Key, "r9", "v" },              // no such record
                new[] { "record", "A", Key, "r4", "v", "1", "missing.png" }, // image not in the upload
                new[] { "record", "X", Key, "r5", "v" },              // action
                new[] { "record", "D", Key, "r2", "" },
                MasterRow("A", Key + "t", "f", "blob"))));            // field type
            Assert.Equal(new[] { 17008, 0, 17007, 11030, 10060, 11070, 11020, 0, 11020 }, Codes(result));
            Assert.Equal("10000", result.Element("error").Element("code").Value);
            Assert.Equal("11", db.Scalar("SELECT f.field_value FROM custom_record_field f JOIN custom_record r USING (record_id) WHERE r.record_key = 'r1' AND r.master_id = (SELECT master_id FROM mst_custom_table WHERE master_key = :p0)", Key));
            Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM custom_record_delete WHERE record_key = 'r2' AND sys_regist_user = :p0", db.User));

            Assert.Equal("2", db.Biz<ImportCustomMasterBiz>().Import(db.Context("type=xml", "x")).Element("error").Element("code").Value);
        }

        [Fact]
        public void Master_list_gives_fields_labels_and_groups_and_hides_masters_of_other_groups()
        {
            ImportSample();
            int masterId = Convert.ToInt32(db.Scalar("SELECT master_id FROM mst_custom_table WHERE master_key = :p0", Key));
            int label = Convert.ToInt32(db.Scalar("INSERT INTO mst_label_common_custom_table (label_name, sys_regist_user) VALUES ('l', :p0) RETURNING mst_label_id", db.User));
            db.Scalar("INSERT INTO common_custom_table_label (master_id, mst_label_id) VALUES (:p0, :p1)", masterId, label);
            try
            {
                var list = db.Biz<CustomMasterBiz>().GetCustomMasterList(db.Context("masterType=0&isColumn=true"));
                var master = list.Element("masters").Elements("master").Single(m => (string)m.Element("key") == Key);
                Assert.Equal(label.ToString(), (string)master.Element("labelId"));
                Assert.Equal("2", (string)master.Element("recordCount"));
                Assert.Equal(new[] { "size" }, master.Element("fields").Elements("field").Select(f => (string)f.Element("fieldName")));
                Assert.Equal(new[] { "2" }, master.Element("imageFields").Elements("field").Select(f => (string)f.Element("fieldNo")));

                Assert.DoesNotContain(db.Biz<CustomMasterBiz>().GetCustomMasterList(db.Context("masterType=1")).Element("masters").Elements("master"), m => (string)m.Element("key") == Key);
                Assert.Equal("2", db.Biz<CustomMasterBiz>().GetCustomMasterList(db.Context("masterType=3")).Element("error").Element("code").Value);

                // a role for a group the user is not in hides the master
                db.Scalar("INSERT INTO mst_custom_table_role (master_id, group_id, sys_regist_user) VALUES (:p0, -12345, :p1)", masterId, db.User);
                Assert.Empty(db.Biz<CustomMasterBiz>().GetCustomMasterList(db.Context("masterId=" + masterId)).Element("masters").Elements());
                Assert.Equal("17007", db.Biz<CustomMasterBiz>().GetCustomRecordList(db.Context("masterId=" + masterId)).Element("error").Element("code").Value);
            }
            finally
            {
                db.Scalar("DELETE FROM common_custom_table_label WHERE master_id = :p0", masterId);
            }
        }

        [Fact]
        public void Record_list_gives_keys_values_and_fields_up_to_max()
        {
            ImportSample();
            var records = db.Biz<CustomMasterBiz>().GetCustomRecordList(db.Context("masterKey=" + Key + "&masterType=0&max=0")).Element("records").Elements("record").ToList();
            Assert.Equal(new[] { "r1", "r2" }, records.Select(r => (string)r.Element("key")));
            Assert.Equal("20", records[1].Element("fields").Elements("field").First().Element("value").Value);
            Assert.Single(db.Biz<CustomMasterBiz>().GetCustomRecordList(db.Context("masterKey=" + Key + "&max=1")).Element("records").Elements());
            Assert.Equal("2", db.Biz<CustomMasterBiz>().GetCustomRecordList(db.Context("masterType=0")).Element("error").Element("code").Value);
        }

        [Fact]
        public void Label_list_gives_the_labels_with_their_groups()
        {
            int label = Convert.ToInt32(db.Scalar("INSERT INTO mst_label_common_custom_table (label_name, label_icon_id, diplay_number, sys_regist_user) VALUES (:p0, 3, 1, :p1) RETURNING mst_label_id", db.User, db.User));
            db.Scalar("INSERT INTO common_custom_table_label_role (mst_label_id, group_id, sys_regist_user) VALUES (:p0, 7, :p1), (:p0, 5, :p1)", label, db.User);
            var xml = db.Biz<CustomMasterBiz>().GetCustomMasterLabelList(db.Context("masterType=0"));
            var node = xml.Element("localLabels").Elements("localLabel").Single(l => (string)l.Element("labelId") == label.ToString());
            Assert.Equal("5,7", (string)node.Element("group"));
            Assert.Equal("3", (string)node.Element("iconId"));
            Assert.DoesNotContain(db.Biz<CustomMasterBiz>().GetCustomMasterLabelList(db.Context("masterType=1")).Element("localLabels").Elements(), l => (string)l.Element("labelId") == label.ToString());
        }

        /// <summary>Management-site path: a zip upload is unpacked, then each CSV is imported with the zip's images.</summary>
        [Fact]
        public void Zip_import_stores_images_which_the_image_reader_and_the_download_give_back()
        {
            byte[] png = { 137, 80, 78, 71, 1, 2, 3 };
            var zipStream = new MemoryStream();
            using (var zip = new ZipFile())
            {
                zip.AddEntry("a.csv", Encoding.UTF8.GetBytes(Csv(MasterRow("A", Key, "size", "number", "photo", "image"), new[] { "record", "A", Key, "r1", "one", "10", "p.png" })));
                zip.AddEntry("p.png", png);
                zip.Save(zipStream);
            }
            zipStream.Position = 0;
            var import = db.Biz<ImportCustomMasterBiz>();
            Assert.Equal("0", import.Import("csvZip", zipStream, 65001, db.User, "host", "ConMasManager").Element("error").Element("code").Value);
            XElement result;
            using (var csv = File.OpenRead(import._csvSplitFiles.Single())) result = import.ImportXml("csv", csv);
            Directory.Delete(Path.GetDirectoryName(import._csvSplitFiles[0]), true);
            Assert.Equal(new[] { 0, 0 }, Codes(result));

            int recordId = Convert.ToInt32(db.Scalar("SELECT record_id FROM custom_record WHERE record_key = 'r1' AND sys_regist_user = :p0", db.User));
            Assert.Equal(png, (byte[])db.Biz<CustomMasterBiz>().GetCustomMasterImage(db.Context($"recordId={recordId}&fieldNo=2")));
            Assert.Null(db.Biz<CustomMasterBiz>().GetCustomMasterImage(db.Context($"recordId={recordId}&fieldNo=1")));
            Assert.IsType<XElement>(db.Biz<CustomMasterBiz>().GetCustomMasterImage(db.Context("recordId=x&fieldNo=1")));

            int masterId = Convert.ToInt32(db.Scalar("SELECT master_id FROM mst_custom_table WHERE master_key = :p0", Key));
            bool zipped = false;
            string path = (string)db.Biz<CustomMasterBiz>().GetCustomMasterCsv(db.Context($"masterId={masterId}&encoding=65001&withImage=1"), ref zipped);
            Assert.True(zipped);
            using (var zip = ZipFile.Read(path))
            {
                Assert.Equal(png, new BinaryReader(zip[$"image_{recordId}_2"].OpenReader()).ReadBytes(100));
            }
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        [Fact]
        public void Download_gives_a_csv_that_imports_back()
        {
            ImportSample();
            int masterId = Convert.ToInt32(db.Scalar("SELECT master_id FROM mst_custom_table WHERE master_key = :p0", Key));
            bool zipped = false;
            string path = (string)db.Biz<CustomMasterBiz>().GetCustomMasterCsv(db.Context($"masterId={masterId}&encoding=65001"), ref zipped);
            string csv = File.ReadAllText(path);
            Directory.Delete(Path.GetDirectoryName(path), true);
            Assert.False(zipped);
            Assert.StartsWith(Csv(MasterRow("M", Key, "size", "number", "photo", "image")), csv);
            Assert.Contains("\"record\",\"M\",\"" + Key + "\",\"r2\",\"two\",\"20\",\"\"", csv);

            Assert.Equal(new[] { 0, 0, 0 }, Codes(db.Biz<ImportCustomMasterBiz>().Import(db.Context("type=csv&encoding=65001", csv))));
            Assert.IsType<XElement>(db.Biz<CustomMasterBiz>().GetCustomMasterCsv(db.Context("masterId=a"), ref zipped));
        }

        [Fact]
        public void Delete_all_removes_the_records_and_keeps_them_for_terminal_sync()
        {
            ImportSample();
            Assert.Equal(0, (int)db.Biz<ImportCustomMasterBiz>().DeleteMasterRecordAll(db.Context("masterKey=" + Key)).Element("results").Element("result").Element("code"));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM custom_record r JOIN mst_custom_table m USING (master_id) WHERE m.master_key = :p0", Key));
            Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM custom_record_delete WHERE sys_regist_user = :p0", db.User));
            Assert.Equal("17007", db.Biz<ImportCustomMasterBiz>().DeleteMasterRecordAll(db.Context("masterKey=" + Key + "none")).Element("error").Element("code").Value);
            Assert.Equal("2", db.Biz<ImportCustomMasterBiz>().DeleteMasterRecordAll(db.Context("masterId=")).Element("error").Element("code").Value);
        }

        [Fact]
        public void Holiday_csv_is_checked_per_row_and_only_good_rows_are_imported()
        {
            var biz = db.Biz<HolidayBiz>();
            var user = new UserInfo { UserId = db.User };
            var csv = new MemoryStream(Encoding.UTF8.GetBytes(Csv(
                new[] { db.User, "2091/01/02", "2091/01/03" },
                new[] { "", "2091/02/01", "2091/02/01" },
                new[] { "x", "2091/03/02", "2091/03/01" },
                new[] { "x", "2091/01/03", "2091/01/04" },
                new[] { "x", "2091/05/01" })));
            var rows = biz.SetCSVData(csv, user, "65001");
            Assert.Equal(new[] { null, "1", "3", "4", "2" }, rows.Select(r => r.ErrorCd));
            biz.ImportData(rows, user, "127.0.0.1");
            Assert.Equal(1L, db.Scalar("SELECT COUNT(*) FROM mst_holiday WHERE sys_regist_user = :p0", db.User));

            rows = biz.SetCSVData(new MemoryStream(Encoding.UTF8.GetBytes(Csv(new[] { "y", "2091/01/01", "2091/01/02" }))), user, "");
            Assert.Equal(((int)EnumClass.HolidayErrCode.DupHoliday).ToString(), rows.Single().ErrorCd);
        }
    }
}

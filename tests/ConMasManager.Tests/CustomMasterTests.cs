using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Custom masters (CustomMaster/Upload, IndexList, DownloadFile): the repository and Biz calls the actions make after the role check.</summary>
    public class CustomMasterTests : IDisposable
    {
        const string User = "custom-master-test";
        const string Key = "cmtest";
        readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);

        public CustomMasterTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
        }

        public void Dispose()
        {
            Exec("DELETE FROM custom_record_field WHERE record_id IN (SELECT record_id FROM custom_record WHERE master_id IN (SELECT master_id FROM mst_custom_table WHERE master_key = 'cmtest'))");
            Exec("DELETE FROM custom_record WHERE master_id IN (SELECT master_id FROM mst_custom_table WHERE master_key = 'cmtest')");
            Exec("DELETE FROM custom_record_delete WHERE sys_regist_user = 'custom-master-test'");
            Exec("DELETE FROM mst_custom_table_field WHERE master_id IN (SELECT master_id FROM mst_custom_table WHERE master_key = 'cmtest')");
            Exec("DELETE FROM mst_custom_table WHERE master_key = 'cmtest'");
            cm.Dispose();
            ManagerDb.SignOut();
        }

        void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand()) { cmd.Connection = cm.GetConnection(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        /// <summary>Upload[POST] then the AutoRequest posts: the file is split, then each CSV is imported row by row.</summary>
        XElement Upload(string csv)
        {
            var biz = new ImportCustomMasterBiz { ConnectionManager = cm };
            Assert.Equal("0", biz.Import("Csv", new MemoryStream(Encoding.UTF8.GetBytes(csv)), 65001, User, "host", "ConMasManager").Element("error").Element("code").Value);
            string file = biz._csvSplitFiles.Single();
            try
            {
                using (var reader = new StreamReader(file, biz.GetEncoding(biz._pageCode))) return biz.ImportXml("csv", reader.BaseStream);
            }
            finally { Directory.Delete(Path.GetDirectoryName(file), true); }
        }

        void UploadSample()
        {
            var result = Upload("\"master\",\"A\",\"cmtest\",\"cm name\",\"0\",\"1\",\"\",\"code\",\"name\",\"\",\"size\",\"number\"\r\n"
                + "\"record\",\"A\",\"cmtest\",\"r1\",\"one\",\"10\"\r\n\"record\",\"A\",\"cmtest\",\"r2\",\"two\",\"20\"\r\n");
            Assert.Equal("0", result.Element("error").Element("code").Value);
        }

        int MasterId()
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT master_id FROM mst_custom_table WHERE master_key = 'cmtest'";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void Upload_registers_the_master_and_its_rows_which_details_shows()
        {
            UploadSample();
            var master = new CustomMasterRepository(cm).GetMasterData(MasterId(), "ja", "", "", User, false);
            Assert.Equal("cm name", master.master_name);
            Assert.Equal(2, master.RecordCount);
        }

        [Fact]
        public void IndexList_lists_the_uploaded_master()
        {
            UploadSample();
            var model = new CustomMasterIndexModel { Mode = LabelList.ReportMode.ComMas, PageSize = 100, SortColumn = "MASTER_ID", SortDirection = "DESC", SearchMasterKey = Key };
            var row = new CustomMasterRepository(cm).GetMasterList(model, User, "ja").Single(m => m.master_key == Key);
            Assert.Equal("cm name", row.master_name);
            Assert.Equal(1, row.mobile_save);
        }

        [Fact]
        public void DownloadFile_gives_the_master_and_record_rows_as_csv()
        {
            UploadSample();
            var param = new CustomUserMasterParameter { MasterType = CustomMasterBiz.CustomMasterType.UserType, PageCode = Encoding.UTF8, IsRoleEnable = true, UserId = User, WithImage = true, MasterIdList = new List<int> { MasterId() } };
            bool isZip = false;
            string path = new CustomMasterBiz(cm).GetCumstomMasterCSVMain(param, ref isZip);
            Assert.False(isZip);
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            Directory.Delete(Path.GetDirectoryName(path), true);
            Assert.StartsWith("\"master\",\"M\",\"cmtest\",\"cm name\"", lines[0]);
            Assert.Equal(new[] { "r1", "r2" }, lines.Skip(1).Select(l => l.Split(',')[3].Trim('"')).ToArray());
        }
    }
}

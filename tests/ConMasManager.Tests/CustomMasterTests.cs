using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>カスタムマスタ画面(CustomMasterController): CSV の取込み、一覧、ダウンロード、詳細・権限・ログ。CI のデータベースで、ライセンス確認の後ろから。</summary>
    public class CustomMasterTests : IDisposable
    {
        const string User = "cmtest-user";
        const int GroupId = 990176;
        const string Key = "cmtest";
        readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        readonly ControllerHost.Session session = new ControllerHost.Session();

        public CustomMasterTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES ('" + User + "', 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_custom_table_read, role_custom_table_update) VALUES (" + GroupId + ", 'cmtest', '" + GroupId + "', 'cmtest', 1, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (" + GroupId + ", '" + User + "')");
            Common.setLocaleSession(session, cm);   // サインインで設定されるロケール
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        void Cleanup()
        {
            const string masters = "(SELECT master_id FROM mst_custom_table WHERE master_key = 'cmtest')";
            Exec("DELETE FROM custom_record_field WHERE record_id IN (SELECT record_id FROM custom_record WHERE master_id IN " + masters + ")");
            Exec("DELETE FROM custom_record WHERE master_id IN " + masters);
            Exec("DELETE FROM custom_record_delete WHERE sys_regist_user = '" + User + "'");
            Exec("DELETE FROM mst_custom_table_role WHERE master_id IN " + masters);
            Exec("DELETE FROM mst_custom_table_field WHERE master_id IN " + masters);
            Exec("DELETE FROM mst_custom_table WHERE master_key = 'cmtest'");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = '" + User + "'");
            Exec("DELETE FROM mst_group WHERE group_id = " + GroupId);
            Exec("DELETE FROM mst_user WHERE user_id = '" + User + "'");
        }

        void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand()) { cmd.Connection = cm.GetConnection(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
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

        CustomMasterController Controller(NameValueCollection form = null) => ControllerHost.Attach(new CustomMasterController(), form, session);

        static void AssertNoError(Controller controller) =>
            Assert.True(controller.ModelState.IsValid, string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors());

        /// <summary>Upload[POST] にファイルを付けて送り、分割した CSV を画面と同じく AutoRequest の POST で取り込む</summary>
        void Upload(string csv) => Upload("master.csv", Encoding.UTF8.GetBytes(csv), "csv");

        void Upload(string fileName, byte[] content, string fileType)
        {
            var controller = ControllerHost.Attach(new CustomMasterController(), null, session, ControllerHost.Uploads(new ControllerHost.PostedFile(fileName, "text/csv", content)));
            var model = (CustomMasterUploadModel)Assert.IsType<ViewResult>(controller.Upload(new CustomMasterUploadModel { FileType = fileType, EncodingType = "65001" })).Model;
            AssertNoError(controller);
            Assert.Null(model.FileError);
            Assert.Equal("AutoRequest", model.act);
            controller = Controller();
            model = (CustomMasterUploadModel)Assert.IsType<ViewResult>(controller.Upload(new CustomMasterUploadModel { act = "AutoRequest", FileType = fileType, EncodingType = "65001" })).Model;
            AssertNoError(controller);
            Assert.Equal("0", model.XConMas.Element("error").Element("code").Value);
            Assert.Equal("AutoRequestFinish", model.act);
        }

        void UploadSample() =>
            Upload("\"master\",\"A\",\"cmtest\",\"cm name\",\"0\",\"1\",\"\",\"code\",\"name\",\"\",\"size\",\"number\"\r\n"
                + "\"record\",\"A\",\"cmtest\",\"r1\",\"one\",\"10\"\r\n\"record\",\"A\",\"cmtest\",\"r2\",\"two\",\"20\"\r\n");

        [Fact]
        public void Uploaded_master_is_listed_and_downloaded_as_csv()
        {
            UploadSample();

            // 一覧は Ajax 要求でだけ返る
            var controller = Controller(new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } });
            var list = Assert.IsType<PartialViewResult>(controller.IndexList(new CustomMasterIndexModel { Mode = LabelList.ReportMode.ComMas, PageSize = 100, SearchMasterKey = Key }));
            AssertNoError(controller);
            var row = ((CustomMasterIndexModel)list.Model).CustomMasterList.Single(m => m.master_key == Key);
            Assert.Equal("cm name", row.master_name);
            Assert.Equal(1, row.mobile_save);

            controller = Controller();
            var download = controller.DownloadFile(MasterId().ToString());
            AssertNoError(controller);
            var file = Assert.IsType<FilePathResult>(download);
            Assert.Equal("text/csv", file.ContentType);
            string[] lines = File.ReadAllLines(file.FileName, Encoding.UTF8);
            Directory.Delete(Path.GetDirectoryName(file.FileName), true);
            Assert.StartsWith("\"master\",\"M\",\"cmtest\",\"cm name\"", lines[0]);
            Assert.Equal(new[] { "r1", "r2" }, lines.Skip(1).Select(l => l.Split(',')[3].Trim('"')).ToArray());
        }

        [Fact]
        public void Details_roles_and_log_of_the_uploaded_master_are_shown()
        {
            UploadSample();
            int masterId = MasterId();

            var controller = Controller();
            var result = controller.Details(masterId, LabelList.ReportMode.ComMas, CustomMasterEditModel.DetailModeType.Search);
            AssertNoError(controller);
            var details = Assert.IsType<ViewResult>(result);
            var master = ((CustomMasterEditModel)details.Model).Master;
            Assert.Equal("cm name", master.master_name);
            Assert.Equal(2, master.RecordCount);

            controller = Controller();
            result = controller.Role(masterId, LabelList.ReportMode.ComMas, CustomMasterEditModel.DetailModeType.Search);
            AssertNoError(controller);
            var role = Assert.IsType<ViewResult>(result);
            Assert.Contains(GroupId, ((CustomMasterEditModel)role.Model).GroupRolePage.Select(g => g.group_id));

            controller = Controller();
            var log = Assert.IsType<ViewResult>(controller.Log(new CustomMasterLogModel { Master = new mst_custom_master { master_id = masterId } }));
            AssertNoError(controller);
            Assert.NotNull(((CustomMasterLogModel)log.Model).logList);
        }

        [Fact]
        public void Image_field_uploaded_in_a_zip_is_served_shrunk_and_detail_info_shows()
        {
            byte[] png;
            using (var bitmap = new System.Drawing.Bitmap(400, 300))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                png = stream.ToArray();
            }
            byte[] zip;
            using (var file = new Ionic.Zip.ZipFile())
            using (var stream = new MemoryStream())
            {
                file.AddEntry("master.csv", "\"master\",\"A\",\"cmtest\",\"cm image\",\"0\",\"1\",\"\",\"code\",\"name\",\"\",\"photo\",\"image\"\r\n"
                    + "\"record\",\"A\",\"cmtest\",\"r1\",\"one\",\"photo.png\"\r\n", Encoding.UTF8);
                file.AddEntry("photo.png", png);
                file.Save(stream);
                zip = stream.ToArray();
            }
            Upload("master.zip", zip, "csvZip");
            int masterId = MasterId();

            string recordId, fieldNo;
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT f.record_id || ':' || f.field_no FROM custom_record_field f JOIN custom_record r ON r.record_id = f.record_id WHERE r.master_id = " + masterId + " AND f.image IS NOT NULL";
                string[] ids = ((string)cmd.ExecuteScalar()).Split(':');
                recordId = ids[0];
                fieldNo = ids[1];
            }
            var controller = Controller();
            var image = Assert.IsType<FileContentResult>(controller.GetImageFieldData(recordId, fieldNo));
            using (var served = System.Drawing.Image.FromStream(new MemoryStream(image.FileContents)))
            {
                Assert.Equal(new System.Drawing.Size(200, 150), served.Size);
            }

            controller = Controller();
            var info = Assert.IsType<PartialViewResult>(controller.DetailInfo(masterId, LabelList.ReportMode.ComMas));
            AssertNoError(controller);
            Assert.Equal(masterId, ((CustomMasterEditModel)info.Model).Master.master_id);
        }

        [Fact]
        public void Image_field_left_empty_is_answered_not_found()
        {
            Upload("\"master\",\"A\",\"cmtest\",\"cm image\",\"0\",\"1\",\"\",\"code\",\"name\",\"\",\"photo\",\"image\"\r\n"
                + "\"record\",\"A\",\"cmtest\",\"r1\",\"one\",\"\"\r\n");
            string recordId;
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = "SELECT record_id FROM custom_record WHERE master_id = " + MasterId();
                recordId = Convert.ToString(cmd.ExecuteScalar());
            }
            Assert.IsType<HttpNotFoundResult>(Controller().GetImageFieldData(recordId, "1"));
        }

        [Fact]
        public void Details_and_roles_posted_are_read_back()
        {
            UploadSample();
            int masterId = MasterId();

            var controller = Controller();
            var saved = controller.Details(new CustomMasterEditModel { DetailsMode = CustomMasterEditModel.DetailModeType.Edit, mode = LabelList.ReportMode.ComMas,
                Master = new mst_custom_master { master_id = masterId, master_name = "cm renamed", mobile_save = 0 } });
            AssertNoError(controller);
            Assert.IsType<RedirectToRouteResult>(saved);
            controller = Controller();
            var details = (CustomMasterEditModel)Assert.IsType<ViewResult>(controller.Details(masterId, LabelList.ReportMode.ComMas, CustomMasterEditModel.DetailModeType.Search)).Model;
            Assert.Equal("cm renamed", details.Master.master_name);
            Assert.Equal(0, details.Master.mobile_save);

            // 権限: 利用者のグループだけに参照を許す
            controller = Controller();
            var roles = new PaginatedList<mst_group> { new mst_group { group_id = GroupId, IsReferRole = true } };
            Assert.IsType<RedirectToRouteResult>(controller.Role(new CustomMasterEditModel { DetailsMode = CustomMasterEditModel.DetailModeType.Edit, mode = LabelList.ReportMode.ComMas,
                ActionCommonType = ModelBase.ActionConMasType.SaveType, Master = new mst_custom_master { master_id = masterId }, GroupRolePage = roles }));
            AssertNoError(controller);
            controller = Controller();
            var role = (CustomMasterEditModel)Assert.IsType<ViewResult>(controller.Role(masterId, LabelList.ReportMode.ComMas, CustomMasterEditModel.DetailModeType.Search)).Model;
            AssertNoError(controller);
            Assert.False(role.IsCurrentRoleNone);
            Assert.True(role.GroupRolePage.Single(g => g.group_id == GroupId).IsReferRole);
        }

        [Fact]
        public void User_without_the_custom_table_role_is_refused()
        {
            Exec("UPDATE mst_group SET role_custom_table_read = 0 WHERE group_id = " + GroupId);
            var view = Assert.IsType<ViewResult>(Controller().Index(null, new CustomMasterIndexModel(), LabelList.ReportMode.ComMas));
            Assert.Equal("RoleError", view.ViewName);
        }
    }
}

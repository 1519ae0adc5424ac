using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 自動生成画面(AutoGenerateController)を CI のデータベースで動かす(ライセンス確認の後ろ)。定義(1シート1項目)・グループ・利用者を作り、Dispose で消す。
    /// 報告書の作成は報告書数ライセンスで止まる(11050)。
    /// </summary>
    public class AutoGenerateTests : IDisposable
    {
        private const int TopId = 990321;   // BinderTests の様式(990301…)と重ならない
        private const string UserId = "autogentest";
        private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);

        public AutoGenerateTests()
        {
            ManagerDb.SignInWithRequest(UserId);   // zip の読み取りは要求の encoding を見る
            ManagerDb.GiveSession();   // ラベルの一覧は HttpContext.Current.Session も読む
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:u, 'pw', 'autogen test', now(), now() + interval '1 year')");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_auto_generate) VALUES (:t, :u, :tp, 'autogentest', 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:t, :u)");
            var top = new XElement("conmas", new XElement("top", new XElement("defTopId", TopId), new XElement("defTopName", "日常点検"),
                new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("defSheetName", "表紙"), new XElement("clusters",
                    new XElement("cluster", new XElement("clusterId", 0), new XElement("name", "点検者"), new XElement("type", "KeyboardText"),
                        new XElement("inputParameters", ""), new XElement("external", 1)))))));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, report_type, auto_gen, def_sheet_count, xml_data, deleted, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '日常点検', 1, 1, 1, 1, '" + top + "', 0, :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :t, 1, 1, 1, 1)");
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name, background_image) VALUES (:t, :t, 1, '表紙', '" + Convert.ToBase64String(Jpeg) + "')");
            Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type) VALUES (:t, 0, '点検者', 'KeyboardText')");
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Cleanup()
        {
            Exec("DELETE FROM def_cluster WHERE def_sheet_id = :t");
            foreach (string table in new[] { "def_sheet", "def_role", "def_current", "def_top" }) Exec("DELETE FROM " + table + " WHERE def_top_id = :t");
            Exec("DELETE FROM mst_group_affiation WHERE user_id = :u");
            Exec("DELETE FROM mst_group WHERE group_id = :t");
            Exec("DELETE FROM mst_user WHERE user_id = :u");
        }

        private void Exec(string sql) => ManagerDb.Exec(cm, sql, TopId, UserId);

        private static NameValueCollection Ajax() => new NameValueCollection { { "X-Requested-With", "XMLHttpRequest" } };

        [Fact]
        public void Index_and_IndexList_list_the_definitions_and_the_selection_goes_on_to_details_and_FileSelect()
        {
            var controller = ControllerHost.Attach(new AutoGenerateController(), Ajax());
            Assert.IsType<ViewResult>(controller.Index(null, new AutoGenerateIndexModel()));
            Assert.True(controller.ModelState.IsValid, ControllerHost.LoggedErrors());

            var list = Assert.IsType<PartialViewResult>(controller.IndexList(new AutoGenerateIndexModel()));
            Assert.Contains(((AutoGenerateIndexModel)list.Model).defTopSelect, d => d.defTops.def_top_id == TopId);

            var details = Assert.IsType<RedirectToRouteResult>(controller.DetailInfo(TopId, "def", null));
            Assert.Equal("DefReport", details.RouteValues["controller"]);
            var next = Assert.IsType<RedirectToRouteResult>(controller.NextFileSelect(TopId + ":true"));
            Assert.Equal("FileSelect", next.RouteValues["action"]);
            var fileSelect = Assert.IsType<ViewResult>(controller.FileSelect((string)null));
            Assert.Equal(TopId, Assert.Single(((AutoGenerateFileSelectModel)fileSelect.Model).SelectedDefTopList).def_top_id);
        }

        [Fact]
        public void Template_downloads_hold_the_selected_definition()
        {
            var controller = ControllerHost.Attach(new AutoGenerateController());
            var csv = Assert.IsType<CsvResult>(controller.DownloadCsvFile(TopId + ":true"));
            Assert.Contains("\"T\",\"" + TopId + "\",\"日常点検\"", csv.Data);
            Assert.Contains("\"C\",\"0\",\"点検者\"", csv.Data);
            var simple = Assert.IsType<CsvResult>(controller.DownloadSimpleCsvFile(null));
            Assert.Equal("\"H\",\"defTopId\",\"S1C0\"" + Environment.NewLine + "\"R\",\"" + TopId + "\",\"\"" + Environment.NewLine, simple.Data);
            var xml = Assert.IsType<XmlResult>(controller.DownloadXmlFile(null));
            var cluster = XElement.Parse(xml.Data).Element("top").Element("sheets").Element("sheet").Element("clusters").Element("cluster");
            Assert.Equal("点検者", (string)cluster.Element("clusterName"));
        }

        [Fact]
        public void The_template_csv_sheet_row_has_as_many_cells_as_its_header()
        {
            string[] lines = new AutoGenerateRepository(cm).CreateTempleteCsvString(new System.Collections.Generic.List<int> { TopId })
                .Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int sheet = Array.FindIndex(lines, line => line.StartsWith("\"S\","));
            Assert.StartsWith("\"H\",", lines[sheet - 1]);
            Assert.Equal(lines[sheet - 1].Split(',').Length, lines[sheet].Split(',').Length);
        }

        [Fact]
        public void Listing_only_the_checked_definitions_with_none_checked_counts_none()
        {
            var controller = ControllerHost.Attach(new AutoGenerateController(), Ajax());
            var list = Assert.IsType<PartialViewResult>(controller.IndexList(new AutoGenerateIndexModel { CheckedStateValue = "0" }));
            Assert.True(controller.ModelState.IsValid, ControllerHost.LoggedErrors());
            var page = ((AutoGenerateIndexModel)list.Model).defTopSelect;
            Assert.Empty(page);
            Assert.Equal(0, page.TotalCount);
        }

        [Fact]
        public void A_csv_is_confirmed_then_generation_stops_at_the_report_licence_and_the_failed_file_comes_back()
        {
            var session = new ControllerHost.Session();
            session["SESSION_AUTO_GENERATE_SELECT_DEF_ID"] = new System.Collections.Generic.List<int> { TopId };
            // 定義の CSV 雛形に報告書名と値を入れたもの
            string csv = new AutoGenerateRepository(cm).CreateTempleteCsvString(new System.Collections.Generic.List<int> { TopId })
                .Replace("\"T\",\"" + TopId + "\",\"日常点検\",\"\"", "\"T\",\"" + TopId + "\",\"日常点検\",\"点検 1\"")
                .Replace("\"C\",\"0\",\"点検者\",\"\"", "\"C\",\"0\",\"点検者\",\"山田\"");

            var upload = Upload(new AutoGenerateController(), session, csv);
            var redirect = Assert.IsType<RedirectToRouteResult>(upload.FileSelect(new AutoGenerateFileSelectModel { type = "csv", encoding = "65001", IsShowResultOnlyError = false }));
            Assert.Equal("Confirm", redirect.RouteValues["action"]);

            var confirm = Upload(new AutoGenerateController(), session, null);
            var checkedModel = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(confirm.Confirm((string)null)).Model;
            Assert.False(checkedModel.IsError, checkedModel.ErrorMessage + ControllerHost.LoggedErrors());
            var row = Assert.Single(checkedModel.GenerateResult);
            Assert.Equal("点検 1", row.RepTopName);
            Assert.Equal("山田", Assert.Single(Assert.Single(row.Sheets).Clusters).InputValue);
            Assert.Equal(1, checkedModel.ProcessingModalModel.TotalCount);

            var next = Upload(new AutoGenerateController(), session, null);
            var progress = (ProcessingModalModel)Assert.IsType<PartialViewResult>(next.GenerateNext()).Model;
            Assert.True(progress.Finished, ControllerHost.LoggedErrors());

            var result = Upload(new AutoGenerateController(), session, null);
            var resultModel = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(result.Confirm(new AutoGenerateConfirmModel())).Model;
            var refusal = Assert.Single(resultModel.DataInputResult);
            Assert.Equal("11050", refusal.Code);
            Assert.StartsWith(IRResource.LicenseReportError, refusal.Remark);

            var failed = Assert.IsType<CsvResult>(Upload(new AutoGenerateController(), session, null).DownloadFailedFile());
            Assert.Equal(csv, failed.Data);
            Assert.StartsWith("upload.", failed.FileDownloadName);
        }

        [Fact]
        public void Generation_broken_off_is_shown_as_a_general_error()
        {
            var session = new ControllerHost.Session();
            session["SESSION_AUTO_GENERATE_SELECT_DEF_ID"] = new System.Collections.Generic.List<int> { TopId };
            string csv = new AutoGenerateRepository(cm).CreateTempleteCsvString(new System.Collections.Generic.List<int> { TopId });
            Upload(new AutoGenerateController(), session, csv).FileSelect(new AutoGenerateFileSelectModel { type = "csv", encoding = "65001", IsShowResultOnlyError = false });
            Assert.False(((AutoGenerateConfirmModel)Assert.IsType<ViewResult>(Upload(new AutoGenerateController(), session, null).Confirm((string)null)).Model).IsError);

            // 分割したファイルが作成の前に無くなる
            foreach (string path in ((AutoGenerateData)session["SESSION_AUTO_GENRATE_PARAM_DATA"]).FileManager.DividedFilePaths) File.Delete(path);
            Assert.True(((ProcessingModalModel)Assert.IsType<PartialViewResult>(Upload(new AutoGenerateController(), session, null).GenerateNext()).Model).Finished);
            ControllerHost.LoggedErrors();

            var controller = Upload(new AutoGenerateController(), session, null);
            var result = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(controller.Confirm(new AutoGenerateConfirmModel())).Model;
            Assert.True(controller.ModelState.IsValid, ControllerHost.LoggedErrors());
            var error = Assert.Single(result.DataInputResult);
            Assert.Equal("-1", error.Code);
            Assert.False(string.IsNullOrEmpty(error.Remark));
        }

        [Fact]
        public void Errors_only_check_lists_a_row_of_an_unselected_definition_and_a_later_notice_offers_no_generation()
        {
            var session = new ControllerHost.Session();
            session["SESSION_AUTO_GENERATE_SELECT_DEF_ID"] = new System.Collections.Generic.List<int> { TopId };
            // 選んでいない定義の報告書の後に、通知(M)付きの正しい報告書
            string csv = new AutoGenerateRepository(cm).CreateTempleteCsvString(new System.Collections.Generic.List<int> { TopId })
                .Replace("\"T\",\"" + TopId + "\",\"日常点検\",\"\"", "\"T\",\"" + (TopId + 1) + "\",\"他の定義\",\"点検 0\"" + Environment.NewLine
                    + "\"T\",\"" + TopId + "\",\"日常点検\",\"点検 1\"" + Environment.NewLine + "\"M\",\"\",\"お知らせ\"");
            Upload(new AutoGenerateController(), session, csv).FileSelect(new AutoGenerateFileSelectModel { type = "csv", encoding = "65001", IsShowResultOnlyError = true });

            var model = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(Upload(new AutoGenerateController(), session, null).Confirm((string)null)).Model;
            Assert.True(model.IsError, ControllerHost.LoggedErrors());
            var row = Assert.Single(model.GenerateResult);
            Assert.Equal((TopId + 1).ToString(), row.DefTopId);
            Assert.Equal(IRResource.ErrorSelectedDef, row.ErrorMessage);
            Assert.Equal(0, model.ProcessingModalModel.TotalCount);
        }

        [Fact]
        public void A_simple_csv_is_read_by_its_template_columns()
        {
            var session = new ControllerHost.Session();
            session["SESSION_AUTO_GENERATE_SELECT_DEF_ID"] = new System.Collections.Generic.List<int> { TopId };
            string csv = new AutoGenerateRepository(cm).CreateTempleteSimpleCsvString(new System.Collections.Generic.List<int> { TopId })
                .Replace("\"R\",\"" + TopId + "\",\"\"", "\"R\",\"" + TopId + "\",\"佐藤\"");
            Upload(new AutoGenerateController(), session, csv).FileSelect(new AutoGenerateFileSelectModel { type = "csvSimple", encoding = "65001", IsShowResultOnlyError = false });

            var model = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(Upload(new AutoGenerateController(), session, null).Confirm((string)null)).Model;
            Assert.False(model.IsError, model.ErrorMessage + ControllerHost.LoggedErrors());
            Assert.Equal("佐藤", Assert.Single(Assert.Single(Assert.Single(model.GenerateResult).Sheets).Clusters).InputValue);
        }

        [Fact]
        public void An_xml_is_confirmed_then_generation_stops_at_the_report_licence()
        {
            var xml = XElement.Parse(new AutoGenerateRepository(cm).CreateTempleteXmlString(new System.Collections.Generic.List<int> { TopId }));
            xml.Element("top").Element("repTopName").Value = "点検 X";
            xml.Element("top").Element("sheets").Element("sheet").Element("clusters").Element("cluster").Element("value").Value = "山田";
            var row = Assert.Single(ConfirmThenGenerate("xml", "upload.xml", Encoding.UTF8.GetBytes(xml.ToString())));
            Assert.Equal("点検 X", row.RepTopName);
            Assert.Equal("山田", Assert.Single(Assert.Single(row.Sheets).Clusters).InputValue);
        }

        [Theory]
        [InlineData("csvZip")]
        [InlineData("xmlZip")]
        [InlineData("csvZipSimple")]
        public void A_zip_is_confirmed_then_generation_stops_at_the_report_licence(string type)
        {
            var repository = new AutoGenerateRepository(cm);
            var tops = new System.Collections.Generic.List<int> { TopId };
            string main;
            if (type == "xmlZip")
            {
                var xml = XElement.Parse(repository.CreateTempleteXmlString(tops));
                xml.Element("top").Element("sheets").Element("sheet").Element("clusters").Element("cluster").Element("value").Value = "鈴木";
                main = xml.ToString();
            }
            else if (type == "csvZip")
            {
                main = repository.CreateTempleteCsvString(tops).Replace("\"C\",\"0\",\"点検者\",\"\"", "\"C\",\"0\",\"点検者\",\"鈴木\"");
            }
            else
            {
                main = repository.CreateTempleteSimpleCsvString(tops).Replace("\"R\",\"" + TopId + "\",\"\"", "\"R\",\"" + TopId + "\",\"鈴木\"");
            }
            byte[] zip;
            using (var file = new Ionic.Zip.ZipFile())
            using (var stream = new MemoryStream())
            {
                file.AddEntry(type == "xmlZip" ? "upload.xml" : "upload.csv", main, Encoding.UTF8);
                file.Save(stream);
                zip = stream.ToArray();
            }
            // zip の項目名の文字コードはサーバーのロケールの ENCODING(mst_common)
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            GenerateCheckResult row;
            try
            {
                row = Assert.Single(ConfirmThenGenerate(type, "upload.zip", zip));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("鈴木", Assert.Single(Assert.Single(row.Sheets).Clusters).InputValue);
        }

        /// <summary>FileSelect[POST]・Confirm(確認)・GenerateNext・Confirm[POST] を通し、報告書数ライセンスの拒否(11050)を確かめて確認結果を返す</summary>
        private System.Collections.Generic.List<GenerateCheckResult> ConfirmThenGenerate(string type, string fileName, byte[] content)
        {
            var session = new ControllerHost.Session();
            session["SESSION_AUTO_GENERATE_SELECT_DEF_ID"] = new System.Collections.Generic.List<int> { TopId };
            var upload = Upload(new AutoGenerateController(), session, content, fileName);
            var redirect = Assert.IsType<RedirectToRouteResult>(upload.FileSelect(new AutoGenerateFileSelectModel { type = type, encoding = "65001", IsShowResultOnlyError = false }));
            Assert.Equal("Confirm", redirect.RouteValues["action"]);

            var checkedModel = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(Upload(new AutoGenerateController(), session, null).Confirm((string)null)).Model;
            Assert.False(checkedModel.IsError, checkedModel.ErrorMessage + ControllerHost.LoggedErrors());
            Assert.Equal(1, checkedModel.ProcessingModalModel.TotalCount);

            var progress = (ProcessingModalModel)Assert.IsType<PartialViewResult>(Upload(new AutoGenerateController(), session, null).GenerateNext()).Model;
            Assert.True(progress.Finished, ControllerHost.LoggedErrors());
            var result = (AutoGenerateConfirmModel)Assert.IsType<ViewResult>(Upload(new AutoGenerateController(), session, null).Confirm(new AutoGenerateConfirmModel())).Model;
            Assert.Equal("11050", Assert.Single(result.DataInputResult).Code);
            return checkedModel.GenerateResult;
        }

        [Fact]
        public void GetThumbnail_serves_the_sheet_image()
        {
            var controller = ControllerHost.Attach(new AutoGenerateController());
            var image = Assert.IsType<FileContentResult>(controller.GetThumbnail(TopId, TopId, "def"));
            Assert.Equal(Jpeg, image.FileContents);
        }

        [Fact]
        public void A_user_without_the_auto_generate_role_is_refused()
        {
            Exec("UPDATE mst_group SET role_auto_generate = 0 WHERE group_id = :t");
            var controller = ControllerHost.Attach(new AutoGenerateController());
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(controller.Index(null, new AutoGenerateIndexModel())).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(controller.DownloadCsvFile(TopId + ":true")).ViewName);
        }

        [Fact]
        public void ReplaceAutoGenerateResouce_gives_resource_text_for_a_key_else_the_message()
        {
            Assert.Equal(IRResource.CsvAutoType, Common.ReplaceAutoGenerateResouce("CsvAutoType"));
            Assert.NotEqual("CsvAutoType", IRResource.CsvAutoType);
            Assert.Equal("not a resource key {0}", Common.ReplaceAutoGenerateResouce("not a resource key {0}"));
        }

        /// <summary>ControllerHost の要求に、アップロードしたファイル(text があれば)を足す</summary>
        private static AutoGenerateController Upload(AutoGenerateController controller, ControllerHost.Session session, string text) =>
            Upload(controller, session, text == null ? null : Encoding.UTF8.GetBytes(text), "upload.csv");

        private static AutoGenerateController Upload(AutoGenerateController controller, ControllerHost.Session session, byte[] content, string fileName) =>
            ControllerHost.Attach(controller, Ajax(), session, content == null ? null : ControllerHost.Uploads(new ControllerHost.PostedFile(fileName, "text/csv", content)));
    }
}

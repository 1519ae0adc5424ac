using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Google;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.Bim360;
using Wellarix.BrilaTra.Common.Linkage.Box;
using Wellarix.BrilaTra.Util;
using Xunit;

// NoticeDb's clean-up removes the shared linkage rows, so the test classes don't run at the same time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Notices.Tests
{
    /// <summary>
    /// Outside outputs of a finished report: ReportWriter writes its files, ExternalOutputOperator sends them to the outputs the
    /// definition enables (Google Drive, Box, BIM360 at the stand-in), and each file gets an upload log row.
    /// </summary>
    public class OutputTests : IDisposable
    {
        private readonly NoticeDb db = new NoticeDb();
        private readonly int defTopId;
        private readonly string value = "v" + Guid.NewGuid().ToString("N");

        public OutputTests()
        {
            defTopId = db.RepTopId;
            db.Exec("INSERT INTO def_top (def_top_id, def_top_name) VALUES (:p0, 'Def')", defTopId);
            db.Exec("UPDATE rep_top SET def_top_id = :p0, public_status = 1, edit_refer_status = 4, finish_output = 1, xml_data = '<conmas><top/></conmas>' WHERE rep_top_id = :p0", defTopId);
            db.Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no) VALUES (:p0, :p0, 1)", defTopId);
            db.Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value, display_value, left_position, top_position, right_position, bottom_position)"
                + " VALUES (:p0, 0, 'Name', 'KeyboardText', :p1, :p1, '0.1', '0.1', '0.5', '0.2')", defTopId, value);
        }

        public void Dispose()
        {
            foreach (var table in new[] { "log_google_drive_upload", "log_box_upload", "log_bim360_upload" })
                db.Exec("DELETE FROM " + table + " WHERE rep_top_id = :p0", defTopId);
            db.Exec("DELETE FROM def_external_output WHERE def_top_id = :p0", defTopId);
            db.Exec("DELETE FROM def_external_output_folder WHERE def_top_id = :p0", defTopId);
            db.Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :p0", defTopId);
            db.Exec("DELETE FROM rep_sheet WHERE rep_sheet_id = :p0", defTopId);
            db.Exec("DELETE FROM def_top WHERE def_top_id = :p0", defTopId);
            db.Exec("DELETE FROM mst_google_credential");
            db.Exec("DELETE FROM mst_external_linkage WHERE linkage_key IN ('box', 'bim360')");
            db.Dispose();
        }

        private void Enable(ExternalOutputConstants.ExternalSystemType type, string baseFolderId, string outputFolderPath, int continueIfError = 0)
        {
            db.Exec("INSERT INTO def_external_output (def_top_id, external_linkage_id, enabled_system_types, delete_server_files, is_continue_if_error) VALUES (:p0, 0, :p1, 1, :p2)"
                + " ON CONFLICT (def_top_id, external_linkage_id) DO UPDATE SET enabled_system_types = def_external_output.enabled_system_types | :p1", defTopId, (int)type, continueIfError);
            db.Exec("INSERT INTO def_external_output_folder (def_top_id, external_linkage_id, folder_id, system_type, base_folder_id, output_folder_path) VALUES (:p0, :p1, '0', :p1, :p2, :p3)",
                defTopId, (int)type, baseFolderId, outputFolderPath);
        }

        private static JObject StandIn(HttpMethod method, string path, JObject body, string user)
        {
            using (var client = new HttpClient())
            {
                var token = (string)JObject.Parse(client.PostAsync("http://127.0.0.1:8090/oauth2/token", new FormUrlEncodedContent(new[] {
                    new System.Collections.Generic.KeyValuePair<string, string>("grant_type", "client_credentials"),
                    new System.Collections.Generic.KeyValuePair<string, string>("client_id", user) })).Result.Content.ReadAsStringAsync().Result)["access_token"];
                var request = new HttpRequestMessage(method, "http://127.0.0.1:8090" + path);
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                if (body != null) request.Content = new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json");
                return JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void AFinishedReportsFilesAreWrittenAndUploadedToBoxIntoItsNamedFolder()
        {
            db.Linkage("box", new XElement("box", new XElement("clientId", "box-client"), new XElement("clientSecret", "s"), new XElement("enterpriseId", "e1")));
            var baseFolder = StandIn(HttpMethod.Post, "/2.0/folders", new JObject { ["name"] = "base" + defTopId, ["parent"] = new JObject { ["id"] = "0" } }, "box-client");
            Enable(ExternalOutputConstants.ExternalSystemType.Box, (string)baseFolder["id"], "{repTopId}/{date}");
            var now = new DateTime(2024, 3, 5, 14, 7, 9);

            var writer = new ReportWriter(db.Cm) { Locale = "ja-JP" };
            writer.OutputAllFile(db.RepTopId, true);
            var files = writer.GetDownloadPathList();
            Assert.Equal(new[] { ".pdf", ".csv" }, files.Select(Path.GetExtension));
            Assert.StartsWith("%PDF", File.ReadAllText(writer.PdfDownLoadPath));
            // ExternalOutputOperator hands the files to each enabled output (its log lines need a web request's session)
            var output = new ExternalOutputOperator(db.Cm, db.RepTopId, db.User, "t1", now);
            Assert.True(output.IsFinishOutput);
            Assert.True(new BoxOutputOperator(db.Cm, db.RepTopId, defTopId, db.User, "t1", now).UploadFiles(files, n => n.Replace("{repTopId}", db.RepTopId.ToString()).Replace("{date}", now.ToString("yyyyMMdd"))));

            var folder = StandIn(HttpMethod.Get, "/2.0/folders/" + (string)db.Scalar("SELECT folder_id FROM log_box_upload WHERE rep_top_id = :p0 LIMIT 1", defTopId), null, "box-client");
            Assert.Equal(new[] { "All Files", "base" + defTopId, db.RepTopId.ToString() }, folder.SelectToken("path_collection.entries").Select(e => (string)e["name"]));
            Assert.Equal("20240305", (string)folder["name"]);
            Assert.Equal("All Files/base" + defTopId + "/" + db.RepTopId + "/20240305", db.Scalar("SELECT folder_path FROM log_box_upload WHERE rep_top_id = :p0 LIMIT 1", defTopId));
            Assert.Equal(2L, db.Scalar("SELECT count(*) FROM log_box_upload WHERE rep_top_id = :p0 AND error_code IS NULL AND file_id IS NOT NULL", defTopId));
            Assert.NotEmpty(NoticeDb.Arrived("http", value).Where(r => r.Contains("/api/2.0/files/content") && r.Contains(Path.GetFileName(files[1]))));

            // the definition deletes the server's copies once they are sent
            Assert.True(output.DeleteServerFiles);
            writer.DeleteAllDownLoadFile();
            Assert.False(files.Any(File.Exists));
        }

        [Fact]
        public void GoogleDriveUploadsWithTheServiceAccountAndLogsEachFile()
        {
            var key = Process.Start(new ProcessStartInfo("openssl", "genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:2048") { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
            var account = "sa" + defTopId + "@project.iam.gserviceaccount.com";
            MstGoogleCredentialManager.UpsertAndToggleEnable(db.Cm, new MstGoogleCredential
            {
                CredentialType = GoogleCredentialType.ServiceAccount, Enabled = true, SysRegistTerm = "t", SysRegistUser = "u", SysRegistTime = DateTime.Now, SysUpdateTerm = "t", SysUpdateUser = "u", SysUpdateTime = DateTime.Now,
                Credential = new JObject { ["type"] = "service_account", ["client_email"] = account, ["private_key"] = key, ["private_key_id"] = "k1", ["client_id"] = "1" }.ToString(),
            });
            var baseFolder = StandIn(HttpMethod.Post, "/drive/v3/files", new JObject { ["name"] = "base" + defTopId, ["mimeType"] = "application/vnd.google-apps.folder" }, account);
            Enable(ExternalOutputConstants.ExternalSystemType.GoogleDrive, (string)baseFolder["id"], "out");
            var csv = Path.Combine(Path.GetTempPath(), "g" + defTopId + ".csv");
            File.WriteAllText(csv, value);

            var op = new GoogleDriveOutputOperator(db.Cm, db.RepTopId, defTopId, db.User, "t1", DateTime.Now);
            Assert.True(op.IsOutputEnabled());
            Assert.True(op.UploadFiles(new System.Collections.Generic.List<string> { csv }, n => n));

            var fileId = (string)db.Scalar("SELECT file_id FROM log_google_drive_upload WHERE rep_top_id = :p0 AND error_code IS NULL AND file_name = :p1", defTopId, Path.GetFileName(csv));
            Assert.NotNull(fileId);
            Assert.Equal("base" + defTopId + "/out", db.Scalar("SELECT folder_path FROM log_google_drive_upload WHERE rep_top_id = :p0", defTopId));
            Assert.NotEmpty(NoticeDb.Arrived("http", value).Where(r => r.Contains("/upload/drive/v3/files")));
        }

        [Fact]
        public void Bim360UploadsIntoTheProjectFolderAndAMissingFolderIsLoggedAsNotFound()
        {
            db.Linkage("bim360", new XElement("bim360", new XElement("clientId", "bim-client"), new XElement("clientSecret", "s")));
            var project = "p" + defTopId;
            var csv = Path.Combine(Path.GetTempPath(), "b" + defTopId + ".csv");
            File.WriteAllText(csv, value);
            Enable(ExternalOutputConstants.ExternalSystemType.Bim360, project + "|root." + project, "{repTopName}");

            var op = new Bim360OutputOperator(db.Cm, db.RepTopId, defTopId, db.User, "t1", DateTime.Now);
            Assert.True(op.UploadFiles(new System.Collections.Generic.List<string> { csv }, n => n == "{repTopName}" ? "Report" : n));
            Assert.Equal("Project Files/Report", db.Scalar("SELECT folder_path FROM log_bim360_upload WHERE rep_top_id = :p0 AND error_code IS NULL AND file_id LIKE 'urn:adsk.wipprod:dm.lineage:%'", defTopId));
            Assert.NotEmpty(NoticeDb.Arrived("http", value).Where(r => r.StartsWith("PUT /oss/v2/buckets/wip.dm.prod/objects/")));

            db.Exec("UPDATE def_external_output_folder SET base_folder_id = :p1 WHERE def_top_id = :p0", defTopId, project + "|missing");
            op = new Bim360OutputOperator(db.Cm, db.RepTopId, defTopId, db.User, "t1", DateTime.Now);
            Assert.False(op.UploadFiles(new System.Collections.Generic.List<string> { csv }, n => n));
            Assert.Equal(ExternalOutputOperator.ERROR_CODE_FOLDER_NOT_FOUND, db.Scalar("SELECT error_code FROM log_bim360_upload WHERE rep_top_id = :p0 AND folder_id IS NULL", defTopId));
        }

        [Fact]
        public void AnUnlinkedOutputLogsEachFileAsFailedAndAReportWithOutputOffSendsNothing()
        {
            Enable(ExternalOutputConstants.ExternalSystemType.Box, "0", null);
            var writer = new ReportWriter(db.Cm);
            writer.OutputAllFile(db.RepTopId, true);
            Assert.False(new BoxOutputOperator(db.Cm, db.RepTopId, defTopId, db.User, "t1", DateTime.Now).UploadFiles(writer.GetDownloadPathList(), n => n));
            Assert.Equal(2L, db.Scalar("SELECT count(*) FROM log_box_upload WHERE rep_top_id = :p0 AND error_code = :p1", defTopId, ExternalOutputOperator.ERROR_CODE_FOLDER_NOT_FOUND));
            writer.DeleteAllDownLoadFile();

            db.Exec("UPDATE rep_top SET finish_output = 0 WHERE rep_top_id = :p0", db.RepTopId);
            writer.OutputAllFile(db.RepTopId, true);
            Assert.Empty(writer.GetDownloadPathList());
            Assert.False(new ExternalOutputOperator(db.Cm, db.RepTopId, db.User, "t1", DateTime.Now).UploadFiles(writer, true));
        }
    }
}

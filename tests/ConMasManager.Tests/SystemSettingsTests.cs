using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using ConMasManager.Controllers;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// システム設定画面(SystemController)の共通設定・アップロード・タスク・ロック・ライセンス・ログ・バックアップ・連携設定を
    /// コントローラから CI のデータベースで動かす(ライセンス確認とサインインの後ろ)。
    /// </summary>
    public class SystemSettingsTests : IDisposable
    {
        private const int GroupId = 990181;
        private const string UserId = "sysset";
        private const string NoRoleUserId = "sysset2";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sysset" + Guid.NewGuid().ToString("N")) + "/";

        public SystemSettingsTests()
        {
            ManagerDb.SignIn(UserId);
            cm.GetConnection().Open();
            Cleanup();
            Exec("INSERT INTO mst_user (user_id, password, user_name, use_start_time, use_end_time) VALUES (:p0, 'pw', 'テスト', now(), now() + interval '1 year'), (:p1, 'pw', 'テスト2', now(), now() + interval '1 year')", UserId, NoRoleUserId);
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path, role_mst_read, role_mst_update, role_mst_create, role_mst_delete, role_custom_table_update) " +
                 "VALUES (:p0, 'sysset', :p1, 'sysset', 1, 1, 1, 1, 1)", GroupId, GroupId.ToString());
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:p0, :p1)", GroupId, UserId);
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Cleanup();
            cm.Dispose();
            ManagerDb.SignOut();
            Directory.Delete(dir, true);
        }

        private void Cleanup()
        {
            Exec("DELETE FROM mst_common WHERE com_key = 'SYSSET'");
            Exec("DELETE FROM mst_task WHERE task_name LIKE 'sysset%'");
            Exec("DELETE FROM mst_group_affiation WHERE group_id = :p0", GroupId);
            Exec("DELETE FROM mst_group WHERE group_id = :p0", GroupId);
            Exec("DELETE FROM mst_user WHERE user_id IN (:p0, :p1)", UserId, NoRoleUserId);
        }

        private void Exec(string sql, params object[] values)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.Add(DbFactory.CreateParameter("p" + i, values[i]));
                command.ExecuteNonQuery();
            }
        }

        private object Scalar(string sql, params object[] values)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.Add(DbFactory.CreateParameter("p" + i, values[i]));
                return command.ExecuteScalar();
            }
        }

        /// <summary>画面のコントローラ(Ajax の要求として)。files は要求に載せるファイル(名前→内容)</summary>
        private static SystemController Controller(NameValueCollection form = null, Dictionary<string, byte[]> files = null, string apiQuery = null)
        {
            form = form ?? new NameValueCollection();
            form["X-Requested-With"] = "XMLHttpRequest";
            if (files != null || apiQuery != null)
            {
                // データ入出力の API 処理(Biz)は、画面が GetService で取る HttpApplication の本物の要求(クエリとファイル)を読む
                files = files ?? new Dictionary<string, byte[]>();
                ManagerDb.GiveRequest(apiQuery ?? "", files);
            }
            return ControllerHost.Attach(new SystemController(), form, null, files?.ToDictionary(f => f.Key, f => (HttpPostedFileBase)new ControllerHost.PostedFile(f.Key + ".bin", null, f.Value)));
        }

        private static string Errors(Controller controller)
        {
            return string.Join(";", controller.ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage + e.Exception)) + ControllerHost.LoggedErrors();
        }

        [Fact]
        public void CommonSettingIsCreatedAndEdited()
        {
            // 一覧・詳細・編集画面の表示はライセンス(License.xml)を読むので、ここでは登録と更新の POST を通す
            var model = new SystemComEditModel { mst_common = new mst_common { com_key = "SYSSET", com_index = 1, com_name = "NAME", com_value = "初期値", com_locale = "-1" } };
            var created = Assert.IsType<RedirectToRouteResult>(Controller().CreateCom(model));
            int comId = Convert.ToInt32(created.RouteValues["id"]);
            Assert.Equal("初期値", Scalar("SELECT com_value FROM mst_common WHERE com_id = :p0", comId));

            model.mst_common.com_id = comId;
            model.mst_common.com_value = "変更後";
            var edited = Assert.IsType<RedirectToRouteResult>(Controller().EditCom(model));
            Assert.Equal(comId, edited.RouteValues["id"]);
            Assert.Equal("変更後", Scalar("SELECT com_value FROM mst_common WHERE com_id = :p0", comId));
            Assert.Equal("", Scalar("SELECT com_locale FROM mst_common WHERE com_id = :p0", comId));

            // 値が空なら更新せず、画面に戻して項目のエラーを出す
            model.mst_common.com_value = "";
            var controller = Controller();
            Assert.IsType<PartialViewResult>(controller.EditCom(model));
            Assert.True(controller.ModelState.ContainsKey("mst_common.com_value"));
            Assert.Equal("変更後", Scalar("SELECT com_value FROM mst_common WHERE com_id = :p0", comId));
        }

        [Fact]
        public void UploadedFileIsListedAndDeleted()
        {
            object saved = Scalar("SELECT com_value FROM mst_common WHERE com_key = 'VIRTUAL_DIRECTORY' AND com_name = 'REFERENCE_PHYSICAL'");
            Exec("UPDATE mst_common SET com_value = :p0 WHERE com_key = 'VIRTUAL_DIRECTORY' AND com_name = 'REFERENCE_PHYSICAL'", dir);
            try
            {
                var upload = Controller(files: new Dictionary<string, byte[]> { { "file1", new byte[] { 1, 2, 3 } } });
                Assert.IsType<RedirectToRouteResult>(upload.CreateUpload(new SystemUploadCreateModel()));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(dir + "file1.bin"));

                var list = Assert.IsType<PartialViewResult>(Controller().UploadList());
                var reference = ((SystemUploadIndexModel)list.Model).references.Single();
                Assert.Equal("file1.bin", reference.FileName);
                Assert.EndsWith("/file1.bin", reference.Url);

                var controller = Controller();
                Assert.IsType<PartialViewResult>(controller.UploadList(new SystemUploadIndexModel { act = "delete", chkFiles = "file1.bin,../outside.bin" }));
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.False(File.Exists(dir + "file1.bin"));
            }
            finally
            {
                Exec("UPDATE mst_common SET com_value = :p0 WHERE com_key = 'VIRTUAL_DIRECTORY' AND com_name = 'REFERENCE_PHYSICAL'", saved);
            }
        }

        [Fact]
        public void TaskIsCreatedEditedAndDeleted()
        {
            var model = new SystemTaskEditModel { Task = new mst_task { task_id = -1, task_name = "sysset点検", task_remark = "備考", diplay_number = 3 } };
            Assert.IsType<RedirectToRouteResult>(Controller().EditTask(model));
            var list = (SystemTaskIndexModel)Assert.IsType<PartialViewResult>(Controller().TaskList()).Model;
            int taskId = list.mst_tasks.Single(t => t.task_name == "sysset点検").task_id;

            var edit = (SystemTaskEditModel)Assert.IsType<PartialViewResult>(Controller().EditTask(taskId)).Model;
            Assert.Equal("備考", edit.Task.task_remark);
            edit.Task.task_name = "sysset清掃";
            Assert.IsType<RedirectToRouteResult>(Controller().EditTask(edit));
            Assert.Equal("sysset清掃", Scalar("SELECT task_name FROM mst_task WHERE task_id = :p0", taskId));

            var controller = Controller();
            list = (SystemTaskIndexModel)Assert.IsType<PartialViewResult>(controller.TaskList(new SystemTaskIndexModel { chkFiles = taskId.ToString(), searchName = "sysset" })).Model;
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            Assert.Empty(list.mst_tasks);
        }

        [Fact]
        public void LockIsListedAndReleased()
        {
            try
            {
                Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, deleted) VALUES (:p0, :p0, 1, 'sysset定義', 1, 0)", GroupId);
                Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read) VALUES (:p0, :p0, 1)", GroupId);
                Exec("INSERT INTO def_lock (def_top_id, user_id, sys_regist_term, sys_regist_time) VALUES (:p0, :p1, 'web', now())", GroupId, UserId);
                var search = new LockReportData { DefRepType = "def", ReportPublicStatus = "-1", ReportName = "sysset" };

                var controller = Controller();
                var model = (LockManagementModel)Assert.IsType<PartialViewResult>(controller.LockManagement()).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                var locked = model.ListLockReport.Single(l => l.ReportId == GroupId);
                Assert.Equal(GroupId, locked.ReportId);
                Assert.Equal(UserId, locked.LockUser);

                locked.IsSelect = true;
                controller = Controller();
                model = (LockManagementModel)Assert.IsType<PartialViewResult>(controller.LockManagement(new LockManagementModel { SerachLockReport = search, LockManagementAction = "1", ListLockReport = model.ListLockReport })).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Empty(model.ListLockReport);
                Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM def_lock WHERE def_top_id = :p0", GroupId)));
            }
            finally
            {
                Exec("DELETE FROM def_lock WHERE def_top_id = :p0", GroupId);
                Exec("DELETE FROM def_role WHERE def_top_id = :p0", GroupId);
                Exec("DELETE FROM def_top WHERE def_top_id = :p0", GroupId);
            }
        }

        [Fact]
        public void InputReportOperationLogIsListedAndOldEntriesDeleted()
        {
            try
            {
                Exec("INSERT INTO input_report_operation_log (log_type, rep_top_id, rep_top_name, sys_update_user, sys_update_time) VALUES ('Save', 1, '古い', :p0, now() - interval '40 days'), ('Save', 2, '新しい', :p0, now())", UserId);
                var search = new InputReportOperationLogModel { ActionCommonType = ModelBase.ActionConMasType.SearchType };
                search.whereData.SearchChild.UserId = UserId;
                var controller = Controller();
                var shown = (InputReportOperationLogModel)Assert.IsType<ViewResult>(controller.InputReportOperationLog(search)).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Equal(new[] { "古い", "新しい" }, shown.OperationLogList.Select(l => l.FormName).ToArray());

                var deleted = (DeleteInputReportOperationLogModel)Assert.IsType<ViewResult>(Controller().DeleteInputReportOperationLog(new DeleteInputReportOperationLogModel { DeleteDays = 30 })).Model;
                Assert.True(deleted.DeleteResult >= 1);
                Assert.Equal(new[] { "新しい" }, new SystemRepository(cm).GetInputReportOperationLog(search.whereData, new PageIndexModel { PageSize = 10 }).Select(l => l.FormName).ToArray());
            }
            finally
            {
                Exec("DELETE FROM input_report_operation_log WHERE sys_update_user = :p0", UserId);
            }
        }

        [Fact]
        public void BackupFileIsListedDownloadedAndDeleted()
        {
            string name = "20261218@sysset@device.log";
            string path = Path.Combine(Wellarix.BrilaTra.Biz.BackupFileBiz.GetDirectoryPath(Wellarix.BrilaTra.Model.BackupFileType.Log), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "端末のログ");
            try
            {
                var list = (BackupFilesIndexModel)Assert.IsType<ViewResult>(Controller().BackupFile(Wellarix.BrilaTra.Model.BackupFileType.Log, searchText: "@sysset@")).Model;
                Assert.Equal(new[] { name }, list.Files.Select(f => f.FileName).ToArray());
                Assert.True(list.HasPermissionToDelete);

                var download = Assert.IsType<FilePathResult>(Controller().DownloadBackupFile(Wellarix.BrilaTra.Model.BackupFileType.Log, name));
                Assert.Equal(name + ".log", download.FileDownloadName);
                Assert.Equal("端末のログ", File.ReadAllText(download.FileName));

                var deleted = Assert.IsType<RedirectToRouteResult>(Controller().DeleteBackupFile(new BackupFilesDeleteModel { Type = Wellarix.BrilaTra.Model.BackupFileType.Log, PageNo = 1, PageSize = 20, FileNames = new[] { name } }));
                Assert.Equal("BackupFile", deleted.RouteValues["action"]);
                Assert.False(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CustomMasterMaintenanceDeletesOldDeletionRecords()
        {
            try
            {
                Exec("INSERT INTO custom_record_delete (record_id, master_id, sys_update_time) VALUES (:p0, 0, now() - interval '40 days'), (:p1, 0, now())", GroupId, GroupId + 1);
                var controller = Controller();
                var model = (CustomMasterMaintenanceModel)Assert.IsType<ViewResult>(controller.CustomMasterMaintenance(new CustomMasterMaintenanceModel { DeleteType = "days", DeleteDays = 30 })).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.True(model.DeleteResult >= 1);
                Assert.Equal(new[] { GroupId + 1 }, new[] { Convert.ToInt32(Scalar("SELECT record_id FROM custom_record_delete WHERE record_id IN (:p0, :p1)", GroupId, GroupId + 1)) });
            }
            finally
            {
                Exec("DELETE FROM custom_record_delete WHERE record_id IN (:p0, :p1)", GroupId, GroupId + 1);
            }
        }

        [Fact]
        public void CommonVoiceGrammarIsSavedAndShown()
        {
            object saved = Scalar("SELECT voice_value FROM voice_common_grammar WHERE common_key = 'ok'");
            try
            {
                var list = new Wellarix.BrilaTra.Common.AmiVoiceCommonDataList { new Wellarix.BrilaTra.Common.AmiVoiceCommonData { CommonKey = "ok", VoiceValue = "はい", AnswerBack = "了解" } };
                var controller = Controller();
                Assert.IsType<RedirectToRouteResult>(controller.VoiceCommonGrammar(new VoiceCommonGrammarModel { VoiceCommonList = list }));
                Assert.True(controller.ModelState.IsValid, Errors(controller));

                var shown = (VoiceCommonGrammarModel)Assert.IsType<ViewResult>(Controller().VoiceCommonGrammar()).Model;
                var ok = shown.VoiceCommonList.Single(v => v.CommonKey == "ok");
                Assert.Equal("はい", ok.VoiceValue);
                Assert.Equal("了解", ok.AnswerBack);
            }
            finally
            {
                Exec("UPDATE voice_common_grammar SET voice_value = :p0, answer_back = NULL WHERE common_key = 'ok'", saved);
            }
        }

        [Fact]
        public void MotionBoardSendLogIsListedResentAndDeleted()
        {
            try
            {
                long logId = Convert.ToInt64(Scalar("INSERT INTO conmas_mbcloud_send_log (status, rep_top_id, rep_top_name, view_name, error_message, sys_update_user) VALUES (1, 1, 'sysset帳票', 'view', 'timeout', :p0) RETURNING log_id", UserId));
                var model = new SystemMbCloudSendLogModel { ActionCommonType = ModelBase.ActionConMasType.SearchType };
                model.WhereData.IreporterUser = UserId;
                var controller = Controller();
                var shown = (SystemMbCloudSendLogModel)Assert.IsType<ViewResult>(controller.MbCloudSendLog(model)).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Equal(new[] { logId }, shown.SendLogList.Select(l => l.LogId).ToArray());

                // 失敗した送信は再送待ち(2)になる
                model = new SystemMbCloudSendLogModel { ResendLogId = logId.ToString() };
                model.WhereData.IreporterUser = UserId;
                Assert.IsType<ViewResult>(Controller().MbCloudSendLog(model));
                Assert.Equal(2m, Convert.ToDecimal(Scalar("SELECT status FROM conmas_mbcloud_send_log WHERE log_id = :p0", logId)));

                model = new SystemMbCloudSendLogModel { ActionCommonType = ModelBase.ActionConMasType.DeleteType };
                model.WhereData.IreporterUser = UserId;
                model.SendLogList = new PaginatedList<MbCloudSendLogData>(new[] { new MbCloudSendLogData { LogId = logId, IsSelect = true } }.AsQueryable(), 0, 10);
                shown = (SystemMbCloudSendLogModel)Assert.IsType<ViewResult>(Controller().MbCloudSendLog(model)).Model;
                Assert.Empty(shown.SendLogList);
            }
            finally
            {
                Exec("DELETE FROM conmas_mbcloud_send_log WHERE sys_update_user = :p0", UserId);
            }
        }

        [Fact]
        public void IWproUploadLogIsListedAndDeleted()
        {
            try
            {
                long logId = Convert.ToInt64(Scalar("INSERT INTO log_iwpro_upload (status, rep_top_id, file_name, failure_count, ir_user_id, sys_regist_time, sys_update_time) VALUES (2, 1, 'sysset.pdf', 3, :p0, now(), now()) RETURNING log_id", UserId));
                var controller = Controller();
                var shown = (SystemIWproUploadLogModel)Assert.IsType<ViewResult>(controller.IWproUploadLog()).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Contains(shown.UploadLogList, l => l.LogId == logId);

                var model = new SystemIWproUploadLogModel { act = "DELETE" };
                model.WhereData.IreporterUser = UserId;
                model.UploadLogList = new PaginatedList<IWproUploadLogData>(new[] { new IWproUploadLogData { LogId = logId, IsSelect = true } }.AsQueryable(), 0, 10);
                controller = Controller();
                shown = (SystemIWproUploadLogModel)Assert.IsType<ViewResult>(controller.IWproUploadLog(model)).Model;
                Assert.True(controller.ModelState.IsValid, Errors(controller));
                Assert.Empty(shown.UploadLogList);
                Assert.Null(Scalar("SELECT log_id FROM log_iwpro_upload WHERE log_id = :p0", logId));
            }
            finally
            {
                Exec("DELETE FROM log_iwpro_upload WHERE ir_user_id = :p0", UserId);
            }
        }

        [Fact]
        public void IWproUploadLogIsKeptFromAUserWhoOnlyReads()
        {
            try
            {
                long logId = Convert.ToInt64(Scalar("INSERT INTO log_iwpro_upload (status, rep_top_id, file_name, failure_count, ir_user_id, sys_regist_time, sys_update_time) VALUES (2, 1, 'sysset.pdf', 3, :p0, now(), now()) RETURNING log_id", UserId));
                Exec("UPDATE mst_group SET role_mst_update = 0, role_mst_create = 0, role_mst_delete = 0 WHERE group_id = :p0", GroupId);
                var model = new SystemIWproUploadLogModel { act = "DELETE" };
                model.UploadLogList = new PaginatedList<IWproUploadLogData>(new[] { new IWproUploadLogData { LogId = logId, IsSelect = true } }.AsQueryable(), 0, 10);
                Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().IWproUploadLog(model)).ViewName);
                Assert.NotNull(Scalar("SELECT log_id FROM log_iwpro_upload WHERE log_id = :p0", logId));
            }
            finally
            {
                Exec("DELETE FROM log_iwpro_upload WHERE ir_user_id = :p0", UserId);
            }
        }

        [Fact]
        public void LicenceFileThatDoesNotDecryptIsRefused()
        {
            // 暗号化キーで復号できない license(任意のバイト列)。ライセンスは作らない
            string text = "<conmas><license>" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "</license></conmas>";
            var controller = Controller(files: new Dictionary<string, byte[]> { { "uploadLicenseFile", System.Text.Encoding.UTF8.GetBytes(text) } });
            Assert.IsType<ViewResult>(controller.UploadLicense(new UploadLicenseModel { act = "upload" }));
            Assert.Contains(controller.ModelState[""].Errors, e => e.ErrorMessage == string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REGEX, Wellarix.BrilaTra.Properties.IRResources.IRResource.File));
            Assert.Null(controller.Session["UploadedLicense"]);

            // アップロードしていないライセンスは適用しない
            controller = Controller();
            Assert.IsType<ViewResult>(controller.UploadLicense(new UploadLicenseModel { act = "fix" }));
            Assert.Contains(controller.ModelState[""].Errors, e => e.ErrorMessage == Wellarix.BrilaTra.Properties.IRResources.IRResource.FileNotUploadedMessage);

            // License.xml の無いサーバーではライセンス情報を表示しない
            Assert.ThrowsAny<Exception>(() => Controller().DetailsLicense());
        }

        [Fact]
        public void StorageIsMeasuredAndOldTemporaryFilesCleanedUp()
        {
            // ライセンス詳細・空き容量画面がライセンスを読んだ後に呼ぶ処理(容量の記録、不要ファイルの掃除)
            XElement storage = Wellarix.BrilaTra.Util.ConMasUtility.GetServerStrage(cm);
            Assert.True(long.Parse(storage.Element("database").Element("size").Value) > 0);
            Wellarix.BrilaTra.Util.ConMasUtility.SaveServerStrage(storage);
            Assert.Equal(storage.Element("date").Value, Wellarix.BrilaTra.Util.ConMasUtility.LoadServerStrage().Element("date").Value);

            string folder = Path.Combine(Wellarix.BrilaTra.Common.TemporaryDirectory.DirectoryPath, "sysset");
            Directory.CreateDirectory(folder);
            string old = Path.Combine(folder, "old.tmp"), fresh = Path.Combine(folder, "fresh.tmp");
            File.WriteAllBytes(old, new byte[10]);
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-10));
            File.WriteAllBytes(fresh, new byte[5]);
            try
            {
                Assert.Contains(Wellarix.BrilaTra.Common.TemporaryDirectory.GetGarbageFiles(cm), f => f.FullName == Path.GetFullPath(old));
                Assert.DoesNotContain(Wellarix.BrilaTra.Common.TemporaryDirectory.GetGarbageFiles(cm), f => f.FullName == Path.GetFullPath(fresh));
                Wellarix.BrilaTra.Common.TemporaryDirectory.DisposeOfGarbage(cm);
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(fresh));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CleanupKeepsAFolderWhoseSubfolderHoldsFreshFiles()
        {
            string folder = Path.Combine(Wellarix.BrilaTra.Common.TemporaryDirectory.DirectoryPath, "syssetsub");
            string fresh = Path.Combine(folder, "sub", "fresh.tmp");
            Directory.CreateDirectory(Path.GetDirectoryName(fresh));
            File.WriteAllBytes(fresh, new byte[5]);
            try
            {
                Wellarix.BrilaTra.Common.TemporaryDirectory.DisposeOfGarbage(cm);
                Assert.True(File.Exists(fresh));
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EntraIdSettingIsSavedAndReadBack()
        {
            object saved = Scalar("SELECT xml_data FROM mst_external_linkage WHERE linkage_key = 'meid'");
            ManagerDb.SignIn(Wellarix.BrilaTra.Util.ConMasUtility.GetConmasAdminUserId());
            try
            {
                var model = new SystemEditMeIdModel { AppClientId = "app-client", AppTenantId = "app-tenant", AppAllowSso = 1, ManagerClientId = "manager-client", ManagerTenantId = "manager-tenant" };
                var controller = Controller();
                var saving = controller.EditMeIdSetting(model);
                Assert.True(saving is RedirectToRouteResult, Errors(controller));

                var shown = (SystemEditMeIdModel)Assert.IsType<ViewResult>(Controller().EditMeIdSetting()).Model;
                Assert.Equal(new object[] { "app-client", "app-tenant", 1, "manager-client", "manager-tenant", 0 },
                    new object[] { shown.AppClientId, shown.AppTenantId, shown.AppAllowSso, shown.ManagerClientId, shown.ManagerTenantId, shown.ManagerAllowSso });

                // 管理者の Microsoft アカウントが無ければ適用(サインインへの転送)はしない
                controller = Controller();
                Assert.IsType<ViewResult>(controller.DetailsMeIdSetting(new SystemDetailsMeIdModel { act = "apply" }));
                Assert.Equal(string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, "Microsoft account"), controller.ModelState[""].Errors.Single().ErrorMessage);
            }
            finally
            {
                Exec("DELETE FROM mst_external_linkage WHERE linkage_key = 'meid'");
                if (saved != null) Exec("INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES ('meid', :p0)", saved);
            }
        }

        [Fact]
        public void IWproSignInIsSavedShownAndDeleted()
        {
            object saved = Scalar("SELECT xml_data FROM mst_external_linkage WHERE linkage_key = 'iwpro'");
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // IWpro API の代わり(官署の一覧とログインユーザー)
            var api = new System.Net.HttpListener();
            api.Prefixes.Add("http://127.0.0.1:" + port + "/");
            api.Start();
            var answering = new System.Threading.Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var call = api.GetContext();
                    string body = call.Request.Url.AbsolutePath.EndsWith("/users/me") ? "{\"familyName\":\"山田\",\"givenName\":\"太郎\"}" : "{\"items\":[{\"officeId\":5}]}";
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(call.Request.Headers["Authorization"] == "Bearer token1" ? body : "{}");
                    call.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    call.Response.Close();
                }
            });
            answering.Start();
            Exec("INSERT INTO mst_common (com_key, com_index, com_name, com_value) VALUES ('IWPRO_SETTING', 1, 'API_URL', :p0)", "http://127.0.0.1:" + port + "/");
            try
            {
                var controller = Controller();
                // 画面の「認証」(act=auth)が富士フイルムアカウントへ送る前にセッションへ置く印: 戻りはその後にだけ受ける
                controller.Session["IWproSetting.AuthPending"] = true;
                Assert.IsType<RedirectToRouteResult>(controller.IWproAuthCompleted("token1", 3600, "refresh1", null));
                Assert.True(controller.TempData["IWproSetting.Error"] == null, ControllerHost.LoggedErrors());
                Assert.True(answering.Join(5000));

                var shown = (SystemIWproModel)Assert.IsType<ViewResult>(Controller().IWproSetting()).Model;
                Assert.True(shown.IsOAuthAuthenticated);
                Assert.Equal("山田 太郎", shown.OAuthUser);

                controller = Controller();
                Assert.IsType<RedirectToRouteResult>(controller.IWproSetting(new SystemIWproModel { act = "delete" }));
                Assert.Null(controller.TempData["IWproSetting.Error"]);
                Assert.False(((SystemIWproModel)Assert.IsType<ViewResult>(Controller().IWproSetting()).Model).IsOAuthAuthenticated);
            }
            finally
            {
                api.Close();
                Exec("DELETE FROM mst_common WHERE com_key = 'IWPRO_SETTING' AND com_name = 'API_URL' AND com_value LIKE 'http://127.0.0.1:%'");
                Exec("DELETE FROM mst_external_linkage WHERE linkage_key = 'iwpro'");
                if (saved != null) Exec("INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES ('iwpro', :p0)", saved);
            }
        }

        [Fact]
        public void UserWithoutSystemRoleIsRefused()
        {
            ManagerDb.SignIn(NoRoleUserId);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().IWproSetting()).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().BackupFile(Wellarix.BrilaTra.Model.BackupFileType.Log)).ViewName);
            Assert.Equal("RoleError", Assert.IsType<ViewResult>(Controller().EditMeIdSetting()).ViewName);
            Assert.Equal("Error", Assert.IsType<ViewResult>(Controller().DataOutput()).ViewName);
        }

        [Fact]
        public void DataInputRegistersTheUploadedCommonSettings()
        {
            var controller = Controller();
            var input = (SystemDataInputModel)Assert.IsType<ViewResult>(controller.DataInput()).Model;
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            Assert.Equal("RegistUser", input.DataInputType);

            byte[] csv = System.Text.Encoding.UTF8.GetBytes("\"A\",\"SYSSET\",\"INPUT\",\"\",\"1\",\"入力値\"\r\n");
            controller = Controller(files: new Dictionary<string, byte[]> { { "file", csv } }, apiQuery: "type=csv&encoding=65001");
            var view = Assert.IsType<ViewResult>(controller.DataInput(new SystemDataInputModel { DataInputType = "RegistCommon", type = "csv", encoding = "65001" }));
            Assert.True(controller.ModelState.IsValid, Errors(controller));
            var result = ((SystemDataInputModel)view.Model).DataInputResult.Single();
            Assert.Equal("0", result.Code);
            Assert.Equal("入力値", Scalar("SELECT com_value FROM mst_common WHERE com_key = 'SYSSET' AND com_name = 'INPUT'"));

            // ファイルの無い送信は API を呼ばずに画面へ戻す
            controller = Controller();
            Assert.IsType<ViewResult>(controller.DataInput(new SystemDataInputModel { DataInputType = "RegistCommon", type = "csv" }));
            Assert.Contains(controller.ModelState[""].Errors, e => e.ErrorMessage == Wellarix.BrilaTra.Properties.IRResources.IRResource.DataInputNoFileMessage);
        }

        [Fact]
        public void DataOutputDownloadsTheGroups()
        {
            var shown = (SystemDataOutputModel)Assert.IsType<PartialViewResult>(Controller().DataOutputView((int)SelectListData.DATA_OUTPUT_TYPE.OutputGroup)).Model;
            Assert.Equal(new[] { "csv", "xml" }, shown.FileTypeList.Select(i => i.Value).ToArray());

            var controller = Controller(apiQuery: "type=csv&encoding=65001");
            var result = controller.DataOutput(new SystemDataOutputModel { DataOutputType = (int)SelectListData.DATA_OUTPUT_TYPE.OutputGroup, type = "csv", encoding = "65001" });
            Assert.True(result is FileContentResult, ControllerHost.LoggedErrors());
            var file = (FileContentResult)result;
            Assert.Equal("OutputGroup.csv", file.FileDownloadName);
            Assert.Contains("\"sysset\"", System.Text.Encoding.UTF8.GetString(file.FileContents));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 文書画面(LibraryController)の一覧・権限・ダウンロードを、アクションが呼ぶ LibraryRepository / DocumentLibrary で動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class LibraryTests : IDisposable
    {
        private const int DocumentId = 990029, GroupId = 990029;
        private const string User = "librarytest";
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly LibraryRepository repository;

        public LibraryTests()
        {
            ManagerDb.SignIn(User);
            cm.GetConnection().Open();
            repository = new LibraryRepository(cm);
            Exec("DELETE FROM mst_group_affiation WHERE group_id = :g");
            Exec("DELETE FROM mst_group WHERE group_id = :g");
            Exec("DELETE FROM mst_common_document WHERE document_id = :d");
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:g, 'library test', :g, 'library test')");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) VALUES (:g, :u)");
            Exec("INSERT INTO mst_common_document (document_id, document_name, document_name_org, document_type, document_save_kbn, document_file, content_type, sys_regist_user, sys_update_user)"
                + " VALUES (:d, 'library test', 'library test.pdf', 'PDF', 0, NULL, 'application/pdf', :u, :u)");
            // ファイルは設定(LIBRARY/FILE_LOCATION)の保存先へ: ライブラリフォルダは ClientSettings の下(ManagerDb が tests.local.config に書く)
            new DocumentLibrary(cm, "mst_common_document").SaveDocument(DocumentId, new System.IO.MemoryStream(new byte[] { 0x25, 0x50, 0x44 }));
        }

        public void Dispose()
        {
            new DocumentLibrary(cm, "mst_common_document").DeleteDocument(DocumentId, User);
            Exec("DELETE FROM mst_group_affiation WHERE group_id = :g");
            Exec("DELETE FROM mst_group WHERE group_id = :g");
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                cmd.Parameters.Add(DbFactory.CreateParameter("d", DocumentId));
                cmd.Parameters.Add(DbFactory.CreateParameter("g", GroupId));
                cmd.Parameters.Add(DbFactory.CreateParameter("u", User));
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void DocumentIsListedRoleSetAndDownloaded()
        {
            // 一覧(権限の行が無い文書は全員が見る)
            var search = new LibraryIndexModel { Mode = LabelList.ReportMode.ComLIb, SearchDocumentName = "library test", PageIndex = 0, PageSize = 20 };
            Assert.Contains(repository.GetDocument(search, User, "ja"), d => d.document_id == DocumentId);

            // 権限の設定: 別のグループだけに参照させると、この利用者は見られない
            Assert.True(repository.IsLibraryRoleNone(DocumentId, LabelList.ReportMode.ComLIb));
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:g + 1, 'other', :g + 1, 'other')");
                try
                {
                    repository.SaveLibraryRole(cmd, new List<mst_group> { new mst_group { group_id = GroupId + 1, IsReferRole = true } }, false, DocumentId, User, DateTime.Now, LabelList.ReportMode.ComLIb);
                    Assert.False(repository.HasLibraryRole(DocumentId, User));
                    Assert.DoesNotContain(repository.GetDocument(search, User, "ja"), d => d.document_id == DocumentId);

                    repository.SaveLibraryRole(cmd, new List<mst_group> { new mst_group { group_id = GroupId, IsReferRole = true } }, false, DocumentId, User, DateTime.Now, LabelList.ReportMode.ComLIb);
                    Assert.True(repository.HasLibraryRole(DocumentId, User));
                }
                finally
                {
                    Exec("DELETE FROM mst_common_document_role WHERE group_id = :g + 1");
                    Exec("DELETE FROM mst_group WHERE group_id = :g + 1");
                }
            }

            // ダウンロード(GetDocument アクションが読むファイル)
            using (var data = new DocumentLibrary(cm, "mst_common_document").GetDocumentData(DocumentId, true))
            {
                Assert.Equal(new byte[] { 0x25, 0x50, 0x44 }, (byte[])data.Rows[0]["document_file"]);
            }
        }

        [Fact]
        public void ImageDocumentRoleIsShownAsSaved()
        {
            // 画像ライブラリの権限: 保存した画像の権限表(mst_image_document_role)が権限画面に出る
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:g + 1, 'other', :g + 1, 'other')");
                try
                {
                    repository.SaveLibraryRole(cmd, new List<mst_group> { new mst_group { group_id = GroupId + 1, IsReferRole = true } }, false, DocumentId, User, DateTime.Now, LabelList.ReportMode.ImageLib);
                    var roles = repository.GetLibraryRole(DocumentId, LabelList.ReportMode.ImageLib);
                    Assert.Equal(new[] { GroupId + 1 }, roles.Where(g => g.IsReferRole).Select(g => g.group_id));
                }
                finally
                {
                    Exec("DELETE FROM mst_image_document_role WHERE document_id = :d");
                    Exec("DELETE FROM mst_group WHERE group_id = :g + 1");
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Model;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// The 009 library jobs (GetLocalReferenceList, GetLocalReference, GetDocumentList, GetDocumentInfo, DocumentRegistration,
    /// UnlockDocument) and RegistFile, through the Biz classes the pages call, on the CI database.
    /// </summary>
    public class DocumentTests : IDisposable
    {
        readonly LibraryDb db = new LibraryDb();

        public void Dispose()
        {
            db.Dispose();
        }

        static string Code(XElement result)
        {
            return result.Element("error").Element("code").Value;
        }

        [Fact]
        public void LocalReferenceListShowsTheDocumentsTheUsersGroupsMaySee()
        {
            int open = db.AddDocument("手順書");
            int ours = db.AddDocument("図面A");
            db.Exec("INSERT INTO mst_common_document_role (document_id, group_id) VALUES (:p, :g)", ours);
            int theirs = db.AddDocument("図面B");
            db.Exec("INSERT INTO mst_common_document_role (document_id, group_id) VALUES (:p, -1)", theirs);

            XElement list = db.Biz<LocalReferenceListBiz>().GetCommonLibraryList(db.Page(""));

            var ids = list.Element("localFiles").Elements("localFile").Select(f => int.Parse(f.Element("localFileId").Value)).ToList();
            Assert.Contains(open, ids);
            Assert.Contains(ours, ids);
            Assert.DoesNotContain(theirs, ids);
        }

        [Fact]
        public void LocalReferenceDownloadsTheFileOfAVisibleDocumentAndLogsIt()
        {
            int id = db.AddDocument("手順書", 0, new byte[] { 1, 2, 3 });
            var biz = db.Biz<LocalReferenceListBiz>();

            using (var tbl = biz.GetDocumentInfo(db.Page("documentId=" + id)))
            {
                Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])tbl.Rows[0]["document_file"]);
                Assert.Equal("手順書.pdf", tbl.Rows[0]["document_name_org"]);
            }
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM log_library_download WHERE document_id = :p AND log_user = :u", id)));

            db.Exec("INSERT INTO mst_common_document_role (document_id, group_id) VALUES (:p, -1)", id);
            using (var tbl = biz.GetDocumentInfo(db.Page("documentId=" + id)))
                Assert.Equal(0, tbl.Rows.Count);
        }

        [Fact]
        public void FreeDrawDownloadChecksTheLicenceTheEditRoleAndTheLock()
        {
            int id = db.AddDocument("図面", 2, new byte[] { 9 });
            db.Exec("INSERT INTO common_document_irfd_role (document_id, group_id, role_irfd_read) VALUES (:p, :g, 1)", id);
            var biz = db.Biz<LocalReferenceListBiz>();

            using (var tbl = biz.GetDocumentInfo(db.Page("documentId=" + id + "&fileType=1")))
            {
                Assert.Equal("2", tbl.Rows[0]["document_save_kbn"].ToString());
                Assert.Equal(new byte[] { 9 }, (byte[])tbl.Rows[0]["document_file"]);

                // no licence file: the page answers ERROR_FREEDRAW_LICENSE_FAILED before anything else
                Assert.False(biz.HasFreeDrawLicence());

                Assert.False(biz.HasFdEditRole());
                db.Exec("UPDATE common_document_irfd_role SET role_irfd_update = 1 WHERE document_id = :p", id);
                Assert.True(biz.HasFdEditRole());

                db.Exec("INSERT INTO document_lock (document_id, user_id) VALUES (:p, 'someone-else')", id);
                Assert.False(biz.LockDocument(tbl));
                db.Exec("DELETE FROM document_lock WHERE document_id = :p", id);
                Assert.True(biz.LockDocument(tbl));
                Assert.Equal(db.User, db.Scalar("SELECT user_id FROM document_lock WHERE document_id = :p", id));
            }
        }

        [Fact]
        public void DocumentListAndInfoAnswerTheLibraryAndRefuseBadParameters()
        {
            int id = db.AddDocument("手順書");

            var page = db.Page("documentType=Common");
            XElement list = new DocumentListBiz(page.Request, db.Cm, page.AuthManager).GetDocumentList();
            Assert.Contains(list.Descendants("localFileId"), e => e.Value == id.ToString());

            page = db.Page("documentType=Other");
            Assert.Equal("2", Code(new DocumentListBiz(page.Request, db.Cm, page.AuthManager).GetDocumentList()));

            page = db.Page("documentId=" + id);
            XElement info = new DocumentInfoBiz(page.Request, db.Cm, page.AuthManager).GetDocumentInfo();
            Assert.Equal("手順書", info.Element("localFiles").Element("localFile").Element("name").Value);

            page = db.Page("documentId=999999999");
            Assert.Equal("10060", Code(new DocumentInfoBiz(page.Request, db.Cm, page.AuthManager).GetDocumentInfo()));
        }

        [Fact]
        public void DocumentRegistrationAddsAUrlDocumentAndRefusesFreeDrawWithoutLicence()
        {
            var page = db.Page("documentName=マニュアル&storageMode=URL&url=http://127.0.0.1/m.pdf&mobileSave=Enable");
            XElement result = new DocumentRegistrationBiz(page.Request, db.Cm, page.AuthManager).Regist();
            Assert.Equal("0", Code(result));
            int id = int.Parse(result.Element("documentId").Value);
            Assert.Equal("URL", db.Scalar("SELECT document_type FROM mst_common_document WHERE document_id = :p", id));
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT document_mobile_save FROM mst_common_document WHERE document_id = :p", id)));

            page = db.Page("documentName=図面&storageMode=FD");
            Assert.Equal("11050", Code(new DocumentRegistrationBiz(page.Request, db.Cm, page.AuthManager).Regist()));

            page = db.Page("documentName=図面&storageMode=File");
            Assert.Equal("2", Code(new DocumentRegistrationBiz(page.Request, db.Cm, page.AuthManager).Regist()));
        }

        [Fact]
        public void UnlockDocumentReleasesOnlyTheUsersOwnLock()
        {
            int id = db.AddDocument("図面", 2);
            db.Exec("INSERT INTO document_lock (document_id, user_id) VALUES (:p, :u)", id);
            var page = db.Page("documentId=" + id);

            Assert.Equal("0", Code(new UnlockDocumentBiz(page.Request, db.Cm, page.AuthManager).Unlock()));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM document_lock WHERE document_id = :p", id)));

            db.Exec("INSERT INTO document_lock (document_id, user_id) VALUES (:p, 'someone-else')", id);
            new UnlockDocumentBiz(page.Request, db.Cm, page.AuthManager).Unlock();
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM document_lock WHERE document_id = :p", id)));
        }

        [Fact]
        public void RegistFileStoresTheBackupUnderItsDateAndTerminal()
        {
            string terminal = "T" + db.User;
            XElement result = db.Biz<BackupFileBiz>().Store(BackupFileType.Log, terminal, "app.log", new MemoryStream(new byte[] { 7 }), new DateTime(2024, 1, 2, 3, 4, 5));
            Assert.Equal("0", Code(result));

            var file = (BackupLog)BackupFileBiz.List(BackupFileType.Log, searchText: terminal).Single();
            Assert.Equal("20240102@" + terminal + "@app.log", file.FileName);
            Assert.Equal(terminal, file.PhysicalId);
            Assert.Equal(new byte[] { 7 }, file.FileBinaryData);
        }

        [Fact]
        public void DocumentMasterRegistNeedsTheLibraryRoleAndLinksTheLabels()
        {
            int label = Convert.ToInt32(db.Scalar("INSERT INTO mst_label_common_document (label_name, sys_regist_user) VALUES ('図面', :u) RETURNING mst_label_id"));
            var biz = db.Biz<DocumentMasterBiz>();
            string query = "documentName=" + Uri.EscapeDataString("点検手順") + "&url=" + Uri.EscapeDataString("http://127.0.0.1/manual") + "&labelId=" + label;

            Assert.Equal("0", biz.IsDocumentCreateUpdateRole(db.Context("")).Element("role").Value);
            Assert.Equal("3", Code(biz.Regist(db.Context(query))));

            db.Exec("UPDATE mst_group SET role_library_create = 1, role_library_update = 1 WHERE group_id = :g");
            Assert.Equal("1", biz.IsDocumentCreateUpdateRole(db.Context("")).Element("role").Value);
            XElement result = biz.Regist(db.Context(query));
            Assert.Equal("0", Code(result));
            int id = int.Parse(result.Element("documentId").Value);
            Assert.Equal("1", db.Scalar("SELECT document_save_kbn FROM mst_common_document WHERE document_id = :p", id).ToString());
            Assert.Equal(label, Convert.ToInt32(db.Scalar("SELECT mst_label_id FROM common_document_label WHERE document_id = :p", id)));

            // API RegistDocument: the labels are replaced; an unknown document is refused
            XElement relabel = XElement.Parse(biz.RegistLabelDocument(db.Context("documentId=" + id + "&labelId=")));
            Assert.Equal("0", Code(relabel));
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM common_document_label WHERE document_id = :p", id)));
            Assert.Equal("10060", Code(XElement.Parse(biz.RegistLabelDocument(db.Context("documentId=-1&labelId=" + label)))));
        }
    }
}

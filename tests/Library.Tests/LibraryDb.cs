using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
    /// <summary>
    /// A signed-in user in a group, the library's file folder (mst_common LIBRARY/BASE_FOLDER) and the request as the 009
    /// pages hand it to the Biz classes (after their licence and terminal checks). Rows made here are removed in Dispose.
    /// </summary>
    public class LibraryDb : IDisposable
    {
        public static readonly string Settings = Path.Combine(Path.GetTempPath(), "library-tests-" + Guid.NewGuid().ToString("N")) + "/";
        public readonly string User = "l" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly ConnectionManager Cm;
        public readonly int GroupId;

        static LibraryDb()
        {
            Directory.CreateDirectory(Settings + "Library");
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(config), "tests.local.config"),
                new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Settings))).ToString());
        }

        public LibraryDb()
        {
            Cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            Cm.GetConnection().Open();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_name) VALUES (:u)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) SELECT group_id, CAST(:u AS varchar) FROM mst_group WHERE group_name = CAST(:u AS varchar)");
            GroupId = Convert.ToInt32(Scalar("SELECT group_id FROM mst_group WHERE group_name = :u"));
        }

        public void Dispose()
        {
            foreach (var table in new[] { "mst_common_document_role", "common_document_irfd_role", "common_document_label", "document_lock", "log_library_download",
                "mst_common_document", "mst_report_document" })
                Exec("DELETE FROM " + table + " WHERE document_id IN (SELECT document_id FROM mst_common_document WHERE sys_regist_user = :u UNION SELECT document_id FROM mst_report_document WHERE sys_regist_user = :u)");
            foreach (var sql in new[] { "DELETE FROM rep_fd_sheet WHERE top_id IN (SELECT rep_top_id FROM rep_top WHERE sys_regist_user = :u)",
                "DELETE FROM rep_top WHERE sys_regist_user = :u", "DELETE FROM mst_label_common_document WHERE sys_regist_user = :u",
                "DELETE FROM mst_message_link WHERE message_id IN (SELECT message_id FROM mst_message WHERE sys_regist_user = :u)",
                "DELETE FROM mst_message WHERE sys_regist_user = :u", "DELETE FROM custom_menu_setting WHERE sys_regist_user = :u",
                "DELETE FROM custom_menu_role WHERE custom_id IN (SELECT custom_id FROM custom_menu WHERE sys_regist_user = :u)",
                "DELETE FROM custom_menu WHERE sys_regist_user = :u", "DELETE FROM voice_grammar_move WHERE sys_regist_user = :u",
                "DELETE FROM voice_grammar WHERE sys_regist_user = :u", "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u" })
                Exec(sql);
            Cm.Dispose();
        }

        public int Exec(string sql, object p = null)
        {
            using (DbCommand com = Command(sql, p)) return com.ExecuteNonQuery();
        }

        public object Scalar(string sql, object p = null)
        {
            using (DbCommand com = Command(sql, p)) return com.ExecuteScalar();
        }

        DbCommand Command(string sql, object p)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = Cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.Add(DbFactory.CreateParameter("u", User));
            com.Parameters.Add(DbFactory.CreateParameter("g", GroupId));
            com.Parameters.Add(DbFactory.CreateParameter("p", p));
            return com;
        }

        /// <summary>A common-library document registered by this user (save kbn 0 file, 2 FreeDraw); its file in the library folder.</summary>
        public int AddDocument(string name, int saveKbn = 0, byte[] file = null)
        {
            int id = Convert.ToInt32(Scalar("SELECT nextval('mst_document_document_id_seq')"));
            Exec("INSERT INTO mst_common_document (document_id, document_name, document_name_org, content_type, document_save_kbn, sys_regist_user) " +
                 "VALUES (:p, '" + name + "', '" + name + ".pdf', 'application/pdf', " + saveKbn + ", :u)", id);
            if (file != null) File.WriteAllBytes(Settings + "Library/" + (saveKbn == 2 ? id + ".irfd" : id.ToString()), file);
            return id;
        }

        /// <summary>The page the Biz class is given: request parameters, a session with termId, the signed-in user.</summary>
        public ConMasPage Page(string query)
        {
            // built without its constructor, and the app.config put back after the first HttpRequest (as in Reports.Tests):
            // System.Web would otherwise switch ConfigurationManager over to a web configuration this test host lacks
            var page = (ConMasPage)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ConMasPage));
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object appConfig = configSystem.GetValue(null);
            var request = new HttpRequest("", "http://127.0.0.1/ConMasWeb/Rests/X.aspx", query);
            configSystem.SetValue(null, appConfig);
            var context = new HttpContext(request, new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s" + User, new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            context.Session["termId"] = "1";
            typeof(System.Web.UI.Page).GetField("_request", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, request);
            typeof(System.Web.UI.Page).GetField("_session", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context.Session);
            var am = new AuthManager { MyConnection = Cm, Context = context, Session = context.Session };
            am.UserInfo = am.GetUserInfo(User);
            page.AuthManager = am;
            return page;
        }

        /// <summary>The ConMasHttpContext the pages hand to the Biz classes.</summary>
        public ConMasHttpContext Context(string query)
        {
            ConMasPage page = Page(query);
            return new ConMasHttpContext(page.AuthManager.Context, page.AuthManager.UserInfo);
        }

        public T Biz<T>() where T : BaseBiz, new()
        {
            var biz = new T();
            biz.Initialize(Cm);
            return biz;
        }
    }
}

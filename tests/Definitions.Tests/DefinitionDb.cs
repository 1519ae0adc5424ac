using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Definitions.Tests
{
    /// <summary>
    /// A signed-in user in a group that may create definitions, and the page as the 004/009 definition pages hand it to the
    /// Biz classes (after their licence and terminal checks). Definitions this user made are removed in Dispose.
    /// </summary>
    public class DefinitionDb : IDisposable
    {
        static readonly string Settings = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SettingFiles/xml")) + "/";
        public readonly string User = "d" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly ConnectionManager Cm;
        public readonly int GroupId;

        static DefinitionDb()
        {
            string local = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), "tests.local.config");
            string text = new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Settings))).ToString();
            if (!File.Exists(local) || File.ReadAllText(local) != text) File.WriteAllText(local, text);
        }

        public DefinitionDb()
        {
            Cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            Cm.GetConnection().Open();
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_name, role_def_create) VALUES (:u, 1)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) SELECT group_id, CAST(:u AS varchar) FROM mst_group WHERE group_name = CAST(:u AS varchar)");
            GroupId = Convert.ToInt32(Scalar("SELECT group_id FROM mst_group WHERE group_name = :u"));
        }

        public void Dispose()
        {
            const string mine = "(SELECT def_top_id FROM def_top WHERE sys_regist_user = :u)";
            foreach (var sql in new[] { "DELETE FROM def_cluster WHERE def_sheet_id IN (SELECT def_sheet_id FROM def_sheet WHERE def_top_id IN " + mine + ")",
                "DELETE FROM def_sheet WHERE def_top_id IN " + mine, "DELETE FROM def_role WHERE def_top_id IN " + mine,
                "DELETE FROM def_lock WHERE def_top_id IN " + mine, "DELETE FROM def_current WHERE def_top_id IN " + mine,
                "DELETE FROM log_auto_numbering WHERE sys_regist_user = :u", "DELETE FROM def_top WHERE sys_regist_user = :u",
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u" })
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

        /// <summary>A current definition of this user with one sheet and cluster, readable (and updatable) by the user's group.</summary>
        public int AddDefinition(string name, int publicStatus = 2, bool update = true)
        {
            int id = Convert.ToInt32(Scalar("SELECT nextval('def_top_def_top_id_seq')"));
            int sheet = Convert.ToInt32(Scalar("SELECT nextval('def_sheet_def_sheet_id_seq')"));
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:p, :p, 1, '" + name + "', " + publicStatus + ", 1, '<conmas><top/></conmas>', :u, now(), :u, now())", id);
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:p, :p)", id);
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_def_update) VALUES (:p, :g, 1, " + (update ? 1 : 0) + ")", id);
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no) VALUES (:p, " + id + ", 1)", sheet);
            Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type) VALUES (:p, 0, '点検日', 'Date')", sheet);
            return id;
        }

        /// <summary>A definition XML as the designer uploads it (no images); defTopId empty for a new one.</summary>
        public static XElement Upload(string name, string defTopId = "", string publicStatus = "2", string inputParameters = "Required=0;")
        {
            return new XElement("conmas", new XElement("top",
                new XElement("defTopId", defTopId), new XElement("defTopName", name), new XElement("publicStatus", publicStatus),
                new XElement("thumbnail"), new XElement("backgroundImage"),
                new XElement("registTime"), new XElement("registUser"), new XElement("updateTime"), new XElement("updateUser"),
                new XElement("sheets", new XElement("sheet",
                    new XElement("sheetNo", "1"), new XElement("defSheetId"), new XElement("sheetName", "表紙"),
                    new XElement("thumbnail"), new XElement("backgroundImage"),
                    new XElement("clusters", new XElement("cluster",
                        new XElement("sheetNo", "1"), new XElement("clusterId", "0"), new XElement("name", "点検者"), new XElement("type", "KeyboardText"),
                        new XElement("inputParameters", inputParameters)))))));
        }

        /// <summary>The page the Biz class is given: request parameters, an optional uploaded file, a session with termId, the signed-in user.</summary>
        public ConMasPage Page(string query, XElement upload = null)
        {
            // built without its constructor, and the app.config put back after the first HttpRequest (as in Library.Tests)
            var page = (ConMasPage)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ConMasPage));
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object appConfig = configSystem.GetValue(null);
            var request = new HttpRequest("", "http://127.0.0.1/ConMasAPI/Rests/X.aspx", query);
            // the uploaded file (Files[0]) as Mono's System.Web holds a multipart upload
            var files = (HttpFileCollection)Activator.CreateInstance(typeof(HttpFileCollection), true);
            if (upload != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(upload.ToString());
                var posted = (HttpPostedFile)Activator.CreateInstance(typeof(HttpPostedFile), BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new object[] { "dataFile", "text/xml", new MemoryStream(data), 0L, (long)data.Length }, null);
                typeof(HttpFileCollection).GetMethod("AddFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(files, new object[] { "dataFile", posted });
            }
            typeof(HttpRequest).GetField("files", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(request, files);
            var context = new HttpContext(request, new HttpResponse(new StringWriter()));
            configSystem.SetValue(null, appConfig);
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

        public T Biz<T>() where T : BaseBiz, new()
        {
            var biz = new T();
            biz.Initialize(Cm);
            return biz;
        }
    }
}

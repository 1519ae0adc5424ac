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

namespace Reports.Tests
{
    /// <summary>
    /// A signed-in user, a group and rows on the CI database, and the request as the 004/009 pages hand it to the Biz classes
    /// (after their licence check). Rows made here are removed again in Dispose.
    /// </summary>
    public class ReportDb : IDisposable
    {
        static readonly string Settings = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SettingFiles/xml")) + "/";
        public readonly string User = "r" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly ConnectionManager Cm;
        public int GroupId;
        public readonly int TopId = 900000 + new Random().Next(99999);

        static ReportDb()
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(config), "tests.local.config"),
                new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Settings))).ToString());
        }

        public ReportDb()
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
            foreach (var sql in new[] {
                "DELETE FROM rep_schedule_user WHERE user_id = :u", "DELETE FROM rep_schedule WHERE rep_top_id = :t",
                "DELETE FROM rep_cluster_refer WHERE rep_sheet_id IN (SELECT rep_sheet_id FROM rep_sheet WHERE rep_top_id = :t)",
                "DELETE FROM rep_cluster_role WHERE rep_sheet_id IN (SELECT rep_sheet_id FROM rep_sheet WHERE rep_top_id = :t)",
                "DELETE FROM rep_cluster WHERE rep_sheet_id IN (SELECT rep_sheet_id FROM rep_sheet WHERE rep_top_id = :t)",
                "DELETE FROM rep_sheet WHERE rep_top_id = :t", "DELETE FROM rep_top WHERE rep_top_id = :t",
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u" })
                Exec(sql);
            Cm.Dispose();
        }

        public int Exec(string sql)
        {
            using (DbCommand com = Command(sql)) return com.ExecuteNonQuery();
        }

        public object Scalar(string sql)
        {
            using (DbCommand com = Command(sql)) return com.ExecuteScalar();
        }

        DbCommand Command(string sql)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = Cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.Add(DbFactory.CreateParameter("u", User));
            com.Parameters.Add(DbFactory.CreateParameter("t", TopId));
            com.Parameters.Add(DbFactory.CreateParameter("g", GroupId));
            return com;
        }

        /// <summary>A report of one sheet with two clusters (ids 1 and 2).</summary>
        public void AddReport(string name = "点検表")
        {
            Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, top_remarks1, mobile_save, sys_regist_time, sys_update_time) " +
                 "VALUES (:t, '" + name + "', :t, 1, 1, 1, 1, '備考', 0, now(), now())");
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name) VALUES (:t, :t, 1, 'シート1')");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_value) VALUES (:t, 1, '温度', 'InputNumeric', '21'), (:t, 2, '担当', 'KeyboardText', '山田')");
        }

        /// <summary>The page the Biz class is given: request parameters, a session with termId, the signed-in user.</summary>
        public ConMasPage Page(string query)
        {
            // built without its constructor: System.Web's Page constructor switches ConfigurationManager over to the web
            // configuration, which this test host does not have (the request, session and sign-in are set below instead)
            var page = (ConMasPage)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ConMasPage));
            // System.Web's first HttpRequest switches ConfigurationManager over to a web configuration that this test host
            // lacks; the program's own configuration (this test's app.config) is put back, as a web app has its Web.config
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

        public T Biz<T>() where T : BaseBiz, new()
        {
            var biz = new T();
            biz.Initialize(Cm);
            return biz;
        }
    }
}

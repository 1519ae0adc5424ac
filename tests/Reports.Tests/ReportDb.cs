using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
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
                "DELETE FROM rep_current WHERE rep_top_id = :t", "DELETE FROM rep_role WHERE rep_top_id = :t", "DELETE FROM rep_lock WHERE rep_top_id = :t",
                "DELETE FROM rep_label WHERE rep_top_id = :t", "DELETE FROM def_sheet WHERE def_top_id = :t", "DELETE FROM def_role WHERE def_top_id = :t",
                "DELETE FROM def_current WHERE def_top_id = :t", "DELETE FROM def_top WHERE def_top_id = :t",
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u" })
                Exec(sql);
            Cm.Dispose();
            // the session's temporary files (split download and upload)
            foreach (string file in new[] { "get_", "set_", "image_" }) File.Delete(Settings + "temp/" + file + "s" + User + ".xml");
            if (Directory.Exists(Settings + "temp/s" + User)) Directory.Delete(Settings + "temp/s" + User, true);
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

        /// <summary>
        /// A definition (id TopId) of one sheet with a text cluster (0) and a number cluster (1), from which the user's group
        /// may make, read and update reports, as the designer stores it.
        /// </summary>
        public void AddDefinition()
        {
            var top = new XElement("top", new XElement("defTopId", TopId), new XElement("defTopOrg", TopId), new XElement("defTopName", "日常点検"),
                new XElement("revNo", "1"), new XElement("publicStatus", "1"), new XElement("sheetCount", "1"), new XElement("reportType", "0"),
                new XElement("autoGen", "0"), new XElement("autoSelectGen", "0"), new XElement("mobileSave", "0"), new XElement("remarksEditable", "0"),
                new XElement("editStatus", "0"), new XElement("completeMail", "0"), new XElement("editMail", "0"), new XElement("reEditDisable", "0"),
                new XElement("finishOutput", "0"), new XElement("finishOutputFiles"), new XElement("editOutput", "0"), new XElement("editOutputFiles"),
                new XElement("displaySheetNumber"), new XElement("thumbnail"), new XElement("backgroundImage"));
            for (int i = 1; i <= 10; i++) top.Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
            for (int i = 1; i <= 5; i++) top.Add(new XElement("systemKey" + i));
            var sheet = new XElement("sheet", new XElement("sheetNo", "1"), new XElement("sheetNoOrg", "1"), new XElement("defSheetId", TopId),
                new XElement("defSheetName", "表紙"), new XElement("repSheetName", "表紙"), new XElement("sheetName", "表紙"), new XElement("copyDisable", "0"),
                new XElement("importImage", "0"), new XElement("autoSelectGen", "0"), new XElement("thumbnail"), new XElement("backgroundImage"), new XElement("inputImage"));
            for (int i = 1; i <= 10; i++) sheet.Add(new XElement("remarksName" + i), new XElement("remarksValue" + i));
            sheet.Add(new XElement("clusters",
                new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "0"), new XElement("name", "点検者"),
                    new XElement("type", "KeyboardText"), new XElement("value"), new XElement("displayValue"), new XElement("inputParameters", "Required=0;")),
                new XElement("cluster", new XElement("sheetNo", "1"), new XElement("clusterId", "1"), new XElement("name", "温度"),
                    new XElement("type", "InputNumeric"), new XElement("value"), new XElement("displayValue"), new XElement("inputParameters", "Required=0;"))));
            top.Add(new XElement("sheets", sheet));
            var xml = new XElement("conmas", top);
            Exec("INSERT INTO def_top (def_top_id, def_top_org, rev_no, def_top_name, public_status, def_sheet_count, xml_data, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, :t, 1, '日常点検', 1, 1, '" + xml + "', :u, now(), :u, now())");
            Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create, role_rep_read, role_rep_update) VALUES (:t, :g, 1, 1, 1, 1)");
            Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, background_image_file) VALUES (:t, :t, 1, decode('89504e47', 'hex'))");
        }

        /// <summary>
        /// The report made from the definition stored as report TopId (current, readable and updatable by the user's group),
        /// as a saved report stands after its first registration.
        /// </summary>
        public void AddReportFrom(XElement made)
        {
            made.Element("top").Element("repTopId").Value = TopId.ToString();
            made.Descendants("sheet").Single().Element("repSheetId").Value = TopId.ToString();
            var com = Command("INSERT INTO rep_top (rep_top_id, rep_top_name, rep_top_org, rev_no, def_top_id, edit_refer_status, public_status, rep_sheet_count, mobile_save, xml_data, sys_regist_user, sys_regist_time, sys_update_user, sys_update_time) " +
                 "VALUES (:t, '日常点検', :t, 1, :t, 1, 1, 1, 0, :x, :u, now(), :u, now())");
            com.Parameters.Add(DbFactory.CreateParameter("x", made.ToString()));
            com.ExecuteNonQuery();
            Exec("INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, rep_sheet_no, rep_sheet_name, def_sheet_id) VALUES (:t, :t, 1, '表紙', :t)");
            Exec("INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type) VALUES (:t, 0, '点検者', 'KeyboardText'), (:t, 1, '温度', 'InputNumeric')");
            Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t, :t)");
            Exec("INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update) VALUES (:t, :g, 1, 1)");
        }

        /// <summary>The page the Biz class is given: request parameters, a session with termId, the signed-in user.</summary>
        public ConMasPage Page(string query, XElement upload = null)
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
            // the uploaded file (Files[0]) as Mono's System.Web holds a multipart upload
            var files = (HttpFileCollection)Activator.CreateInstance(typeof(HttpFileCollection), true);
            if (upload != null)
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(upload.ToString());
                var posted = (HttpPostedFile)Activator.CreateInstance(typeof(HttpPostedFile), BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new object[] { "dataFile", "text/xml", new MemoryStream(data), 0L, (long)data.Length }, null);
                typeof(HttpFileCollection).GetMethod("AddFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(files, new object[] { "dataFile", posted });
            }
            // (read the form first: Mono's HttpRequest renews its file collection when it first reads the form)
            request.Form.ToString();
            typeof(HttpRequest).GetField("files", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(request, files);
            var context = lastContext = new HttpContext(request, new HttpResponse(new StringWriter()));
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

        HttpContext lastContext;

        /// <summary>The request as the 004 API pages hand it to the Biz.API classes.</summary>
        public ConMasHttpContext Http(string query, XElement upload = null)
        {
            ConMasPage page = Page(query, upload);
            return new ConMasHttpContext(lastContext, page.AuthManager.UserInfo);
        }

        public T Biz<T>() where T : BaseBiz, new()
        {
            var biz = new T();
            biz.Initialize(Cm);
            return biz;
        }
    }
}

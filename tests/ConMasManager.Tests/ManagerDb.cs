using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 管理サイトの画面テストの共通: CI のデータベース(app.config の "db")、設定フォルダ(ClientSettings)、サインインした利用者。
    /// </summary>
    internal static class ManagerDb
    {
        private static readonly string Settings = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SettingFiles/xml")) + "/";

        // 設定を最初に読む前に書く(静的フィールドは書かれた順に初期化される)
        private static readonly bool LocalConfigWritten = WriteLocalConfig();

        public static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["db"].ConnectionString;

        private static bool WriteLocalConfig()
        {
            // Biz のクエリファイルは ClientSettings(リポジトリの SettingFiles/xml/)から読む: app.config の appSettings file= で読み込ませる
            // (内容が同じなら書かない: Mono は設定ファイルが変わると読み直す)
            string local = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), "tests.local.config");
            string text = new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Settings))).ToString();
            if (!File.Exists(local) || File.ReadAllText(local) != text) File.WriteAllText(local, text);
            return true;
        }

        /// <summary>
        /// 画面のコードが HttpContext.Current.User から読む利用者を設定する。HttpContext を普通に作ると Mono は設定を
        /// Web アプリのものに切り替えて app.config を読まなくなるので、利用者だけを持つ HttpContext にする。
        /// </summary>
        public static void SignIn(string userId)
        {
            var context = (HttpContext)FormatterServices.GetUninitializedObject(typeof(HttpContext));
            context.User = new GenericPrincipal(new GenericIdentity(userId), null);
            HttpContext.Current = context;
        }

        /// <summary>
        /// SignIn の利用者に、本物の要求と応答を持たせる(操作ログの UserHostName、Cookie の書き込み、ブラウザ判定を読む画面のため)。
        /// </summary>
        public static void SignInWithRequest(string userId)
        {
            SignIn(userId);
            GiveRequest();
        }

        /// <summary>
        /// HttpContext.Current(SignIn の利用者)に本物の要求と応答を持たせる。query は要求のクエリ、files は要求に載せるファイル(名前→内容)
        /// (画面が GetService で取る HttpApplication の要求として API 処理が読む)。
        /// Mono は HttpRequest や HttpCookie を作ると設定の読み先を Web アプリのものに切り替え app.config が読めなくなるので、作った後で戻す。
        /// </summary>
        public static void GiveRequest(string query = "", IDictionary<string, byte[]> files = null)
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object appConfig = configSystem.GetValue(null);
            var request = new HttpRequest("", "http://127.0.0.1/ConMasManager/", query);
            var response = new HttpResponse(TextWriter.Null);
            request.Browser = new HttpBrowserCapabilities { Capabilities = new Hashtable { { "browser", "Chrome" }, { "majorversion", "120" } } };
            // Cookie が読む Web の設定(system.web/httpCookies)を、読み先を戻す前に一度読んでおく。戻した後は Web の設定の場所が
            // 見つからず("" になり)開けないので、読んだ "/" の設定をその名でも引けるようにする
            new HttpCookie("test");
            configSystem.SetValue(null, appConfig);
            var opened = (Hashtable)typeof(System.Web.Configuration.WebConfigurationManager).GetField("configurations", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            if (opened["/"] != null) opened[""] = opened["/"];
            if (files != null)
            {
                // 作業要求の無い HttpRequest に、フォーム(空)とファイルを直接置く
                var collection = (HttpFileCollection)Activator.CreateInstance(typeof(HttpFileCollection), true);
                foreach (var file in files)
                {
                    var posted = Activator.CreateInstance(typeof(HttpPostedFile), flags, null, new object[] { file.Key, "text/csv", new MemoryStream(file.Value), 0L, (long)file.Value.Length }, null);
                    typeof(HttpFileCollection).GetMethod("AddFile", flags).Invoke(collection, new[] { file.Key, posted });
                }
                FieldInfo form = typeof(HttpRequest).GetField("form", flags);
                form.SetValue(request, Activator.CreateInstance(form.FieldType, true));
                typeof(HttpRequest).GetField("files", flags).SetValue(request, collection);
            }
            typeof(HttpContext).GetField("request", flags).SetValue(HttpContext.Current, request);
            typeof(HttpContext).GetField("response", flags).SetValue(HttpContext.Current, response);
        }

        /// <summary>HttpContext.Current(SignIn の利用者)にセッションを置く(ラベルの一覧などが HttpContext.Current.Session を読む)</summary>
        public static void GiveSession()
        {
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public static void SignOut()
        {
            HttpContext.Current = null;
        }

        /// <summary>
        /// テストの行を書く SQL を実行する: :t は帳票・様式・グループの ID(数値)、:tp はその文字列(グループのパス)、:u は利用者 ID。
        /// </summary>
        public static void Exec(Wellarix.Standard.Db.ConnectionManager cm, string sql, int topId, string userId)
        {
            using (var cmd = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                if (System.Text.RegularExpressions.Regex.IsMatch(sql, ":t\\b")) cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("t", topId));
                if (sql.Contains(":tp")) cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("tp", topId.ToString()));
                if (sql.Contains(":u")) cmd.Parameters.Add(Wellarix.Standard.Db.DbFactory.CreateParameter("u", userId));
                cmd.ExecuteNonQuery();
            }
        }
    }
}

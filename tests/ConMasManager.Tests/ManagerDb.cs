using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Web;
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

        public static void SignOut()
        {
            HttpContext.Current = null;
        }
    }
}

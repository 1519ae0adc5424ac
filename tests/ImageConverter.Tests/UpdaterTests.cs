using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Devart.Data.PostgreSql;
using Xunit;

namespace ImageConverter.Tests
{
    /// <summary>The upgrade steps of ConvertData, each on an install folder and the CI database that the test makes.</summary>
    public class UpdaterTests
    {
        static readonly XNamespace Asm = "urn:schemas-microsoft-com:asm.v1";

        static void Scripts(string file, params string[] sql) =>
            new XElement("scripts", sql.Select(s => new XElement("script", s))).Save(file);

        [Fact]
        public void ScriptRunnerSkipsTheKnownSqlStatesAndStopsAtAnyOther()
        {
            U.Work();
            var form = U.Form(null);
            U.Exec("DROP TABLE IF EXISTS t_updater_script");
            try
            {
                Scripts("scripts24072.xml",
                    "CREATE TABLE t_updater_script (id int PRIMARY KEY)",
                    "CREATE TABLE t_updater_script (id int)",              // 42P07
                    "ALTER TABLE t_updater_script ADD COLUMN id int",      // 42701
                    "INSERT INTO t_updater_script VALUES (1)",
                    "INSERT INTO t_updater_script VALUES (1)");            // 23505
                U.Call(form, "ExecuteScript", "scripts24072.xml");
                U.Call(form, "ExecuteScript", "scripts24110.xml");        // absent: skipped
                Assert.Equal(1, U.Count("SELECT COUNT(*) FROM t_updater_script"));

                Scripts("scripts24120.xml",
                    "INSERT INTO t_updater_script VALUES (2)",
                    "INSERT INTO t_updater_missing VALUES (3)",            // 42P01 stops the run
                    "INSERT INTO t_updater_script VALUES (4)");
                var error = Assert.Throws<PgSqlException>(() => U.Call(form, "ExecuteScript", "scripts24120.xml"));
                Assert.Equal("42P01", error.ErrorCode);
                Assert.Equal(3, U.Count("SELECT SUM(id) FROM t_updater_script"));   // 1 and 2 committed, 4 never ran
                Assert.Contains("errorCommand=INSERT INTO t_updater_missing", File.ReadAllText("ConMasUpdater.log", Encoding.GetEncoding("Shift_JIS")));
            }
            finally
            {
                U.Exec("DROP TABLE IF EXISTS t_updater_script");
            }
        }

        [Fact]
        public void ProbesFollowMstCommonAndPgClass()
        {
            var form = U.Form(null);
            bool seeded = U.Count("SELECT COUNT(1) FROM mst_common WHERE com_key = 'LOCK_SETTING' AND com_name = 'REPORT_STRICT_LOCK'") > 0;
            Assert.Equal(seeded, (bool)U.Call(form, "IsScriptLock"));
            try
            {
                if (!seeded) U.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('LOCK_SETTING', 'REPORT_STRICT_LOCK', '0')");
                // data_output_layout is part of the schema (40_masters.sql)
                Assert.True((bool)U.Call(form, "IsScriptLock"));
                Assert.True((bool)U.Call(form, "ExistDataOutputLayout"));
            }
            finally
            {
                if (!seeded) U.Exec("DELETE FROM mst_common WHERE com_key = 'LOCK_SETTING' AND com_name = 'REPORT_STRICT_LOCK'");
            }
        }

        [Fact]
        public void CopyDirectoryKeepsInstalledNativeFilesAndDropsThumbs()
        {
            string src = U.Root + "copy-src/", dst = U.Root + "copy-dst/";
            Directory.CreateDirectory(src + "bin");
            Directory.CreateDirectory(dst);
            File.WriteAllText(src + "Thumbs.db", "new");
            File.WriteAllText(src + "libxl.dll", "new");
            File.WriteAllText(src + "gsdll64.dll", "new");
            File.WriteAllText(src + "ConMasCreateDW.exe.config", "new");
            File.WriteAllText(src + "bin/ConMasManager.dll", "new");
            File.WriteAllText(dst + "Thumbs.db", "old");
            File.WriteAllText(dst + "libxl.dll", "old");
            File.WriteAllText(dst + "ConMasCreateDW.exe.config", "old");

            ConMasUpdater.CopyDirectory(src, dst);

            Assert.False(File.Exists(dst + "Thumbs.db"));
            Assert.Equal("old", File.ReadAllText(dst + "libxl.dll"));
            Assert.Equal("old", File.ReadAllText(dst + "ConMasCreateDW.exe.config"));
            Assert.Equal("new", File.ReadAllText(dst + "gsdll64.dll"));          // absent in the target: copied
            Assert.Equal("new", File.ReadAllText(dst + "bin/ConMasManager.dll"));
        }

        [Fact]
        public void ServerFolderIsCopiedOverTheInstallOnlyWhenTheInstallExists()
        {
            string work = U.Work();
            Directory.CreateDirectory(work + "Server5786/SettingFiles/xml");
            File.WriteAllText(work + "Server5786/SettingFiles/xml/Version.xml", "<version>5.0.5786</version>");
            string install = U.Install("5.0.5000.0");
            U.Call(U.Form(install), "UpdateServer", "Server5786");
            Assert.Equal("5.0.5786", XElement.Load(install + "/SettingFiles/xml/Version.xml").Value);

            var error = Assert.Throws<Exception>(() => U.Call(U.Form(U.Root + "no-install"), "UpdateServer", "Server5786"));
            Assert.Equal("No install directory error.", error.Message);
            Assert.False(Directory.Exists(U.Root + "no-install"));
        }

        [Fact]
        public void ManagerConfigGetsLimitsRedirectsAndSettingsOnce()
        {
            U.Work();
            string install = U.Install("8.0.0.0");
            var form = U.Form(install);
            U.Call(form, "UpdateManagerConfig");
            U.Call(form, "UpdateManagerConfig");

            XElement xml = XElement.Load(install + "/ConMasManager/Web.config");
            Assert.Equal("1000000", (string)xml.Element("system.web").Element("httpRuntime").Attribute("maxRequestLength"));
            Assert.Equal("1000000000", (string)xml.Descendants("requestLimits").Single().Attribute("maxAllowedContentLength"));
            Assert.Single(xml.Descendants("assemblies").Elements("add"), a => ((string)a.Attribute("assembly")).StartsWith("System.Runtime,"));
            Assert.Equal(new[] { "Newtonsoft.Json", "Google.Apis", "Google.Apis.Core", "BouncyCastle.Crypto" },
                xml.Descendants(Asm + "assemblyIdentity").Select(a => (string)a.Attribute("name")));
            Assert.Equal("0", U.AppSetting(install + "/ConMasManager/Web.config", "useBuddhistCalendar"));
            Assert.Single(xml.Elements("location"), l => (string)l.Attribute("path") == "Standard/CloseCloudServiceNotificationDialog");
            Assert.Equal("1000000", (string)XElement.Load(install + "/ConMasWeb/Web.config").Element("system.web").Element("httpRuntime").Attribute("maxRequestLength"));
        }

        [Fact]
        public void WebAndApiConfigsAreRewrittenStepByStep()
        {
            U.Work();
            string install = U.Install("6.0.0.0");
            string web = install + "/ConMasWeb/Web.config", api = install + "/ConMasAPI/Web.config", manager = install + "/ConMasManager/Web.config";
            var form = U.Form(install);
            foreach (string step in new[] { "UpdateAppConfig10200", "UpdateAppConfigLocation", "UpdateAppConfigLocationForConMasAPI", "UpdateAppConfigMVC5",
                                            "UpdateAppConfigSecureCookie", "AddAPIConfigAppSettings", "UpdateAppConfig" })
                U.Call(form, step);
            U.Call(form, "AddConfigToRuntime", "Web");
            U.Call(form, "AddConfigToRuntime", "API");

            XElement w = XElement.Load(web);
            Assert.NotNull(w.Element("configSections").Elements("section").Single(s => (string)s.Attribute("name") == "entityFramework"));
            Assert.Equal("Npgsql", (string)w.Element("entityFramework").Element("providers").Element("provider").Attribute("invariantName"));
            Assert.Equal("Rests/FollowLogin.aspx", (string)w.Element("location").Attribute("path"));
            Assert.Equal("?", (string)w.Element("location").Descendants("deny").Single().Attribute("users"));
            Assert.Equal("None", (string)w.Element("system.web").Element("authentication").Attribute("mode"));   // LoginMode 0
            Assert.Equal("8.2.25070", U.AppSetting(web, "VersioniPad"));
            Assert.Equal("8.2.25070", U.AppSetting(web, "EdgeOCRVersionDesigner"));
            Assert.Equal(4, w.Element("runtime").Element(Asm + "assemblyBinding").Elements(Asm + "dependentAssembly").Count());
            foreach (string config in new[] { web, api, manager })
                Assert.Equal("false", U.AppSetting(config, "CookieSecure"));

            XElement a = XElement.Load(api);
            Assert.Equal("1", U.AppSetting(api, "APIExecuteType"));
            Assert.Equal("Rests/FollowLogin.aspx", (string)a.Element("location").Attribute("path"));
            Assert.Equal(4, a.Element("runtime").Element(Asm + "assemblyBinding").Elements(Asm + "dependentAssembly").Count());

            XElement m = XElement.Load(manager);
            Assert.Equal("3.0.0.0", U.AppSetting(manager, "webpages:Version"));
            Assert.Contains("System.Web.Mvc", m.Element("runtime").Descendants(Asm + "assemblyIdentity").Select(i => (string)i.Attribute("name")));

            // No API site: its steps are skipped, also in the secure-cookie and runtime steps.
            File.Delete(api);
            U.Call(form, "UpdateAppConfigLocationForConMasAPI");
            U.Call(form, "AddAPIConfigAppSettings");
            U.Call(form, "UpdateAppConfigSecureCookie");
            U.Call(form, "AddConfigToRuntime", "API");
            Assert.False(File.Exists(api));
        }

        [Fact]
        public void FollowLoginRuleIsAddedBesideLocationsForOtherPaths()
        {
            U.Work();
            string install = U.Install("7.0.0.0");
            string web = install + "/ConMasWeb/Web.config", api = install + "/ConMasAPI/Web.config";
            foreach (string config in new[] { web, api })
            {
                XElement xml = XElement.Load(config);
                xml.Add(new XElement("location", new XAttribute("path", "Views")));
                xml.Save(config);
            }
            var form = U.Form(install);
            U.Call(form, "UpdateAppConfigLocation");
            U.Call(form, "UpdateAppConfigLocationForConMasAPI");
            U.Call(form, "UpdateAppConfigLocation");            // rerun: no second rule

            foreach (string config in new[] { web, api })
            {
                XElement xml = XElement.Load(config);
                XElement rule = xml.Elements("location").Single(l => (string)l.Attribute("path") == "Rests/FollowLogin.aspx");
                Assert.Equal("?", (string)rule.Descendants("deny").Single().Attribute("users"));
                Assert.Empty(xml.Elements("location").Single(l => (string)l.Attribute("path") == "Views").Elements());
            }
        }

        [Fact]
        public void UpgradeRunsEachVersionScriptOnce()
        {
            U.Work();
            string install = U.Install("6.0.9800.0");
            var form = U.Form(install);
            U.Field<System.Windows.Forms.TextBox>(form, "hostName").Text = "127.0.0.1";
            U.Field<System.Windows.Forms.TextBox>(form, "portNoText").Text = "5432";
            U.Field<System.Windows.Forms.TextBox>(form, "databaseText").Text = U.Tenant;
            U.Field<System.Windows.Forms.TextBox>(form, "UserIdText").Text = "conmas";
            U.Field<System.Windows.Forms.TextBox>(form, "passwordText").Text = "conmas";
            U.Exec("DROP TABLE IF EXISTS t_updater_script");
            U.Exec("CREATE TABLE t_updater_script (id int)");
            try
            {
                Scripts("scripts9863.xml", "INSERT INTO t_updater_script VALUES (9863)");
                Scripts("scripts10100.xml", "INSERT INTO t_updater_missing VALUES (1)");   // 42P01 ends the run here

                U.ConvertData(form, out Exception error);

                Assert.Equal("42P01", Assert.IsType<PgSqlException>(error).ErrorCode);
                Assert.Equal(1, U.Count("SELECT COUNT(*) FROM t_updater_script"));
            }
            finally
            {
                U.Exec("DROP TABLE IF EXISTS t_updater_script");
            }
        }

        [Fact]
        public void PasswordHistoryIsSeededFromUsersOnlyWhenEmpty()
        {
            var form = U.Form(null);
            U.Exec("DELETE FROM history_user_password");
            U.Exec("INSERT INTO mst_user (user_id, password) VALUES ('updater-test-1', 'pw1'), ('updater-test-2', 'pw2')");
            try
            {
                Assert.False((bool)U.Call(form, "IsExistRecordPasswordHistory"));
                U.Call(form, "InsertHistoryUserPassword");
                Assert.True((bool)U.Call(form, "IsExistRecordPasswordHistory"));
                Assert.Equal(U.Count("SELECT COUNT(*) FROM mst_user"), U.Count("SELECT COUNT(*) FROM history_user_password"));
                Assert.Equal("pw2", U.Scalar("SELECT password FROM history_user_password WHERE user_id = 'updater-test-2'"));
                string id = (string)U.Scalar("SELECT history_id FROM history_user_password WHERE user_id = 'updater-test-1'");
                Assert.Matches(@"^20\d{10}[1-9]\d*$", id);
            }
            finally
            {
                U.Exec("DELETE FROM history_user_password");
                U.Exec("DELETE FROM mst_user WHERE user_id LIKE 'updater-test-%'");
            }
        }

        [Fact]
        public void MailTemplatesAndReportTablesAreLoadedOnceEach()
        {
            string install = U.Install("6.2.0.0");
            string xml = install + "/SettingFiles/xml/";
            string[] mails = { "Mail", "MailApply", "MailApprove", "MailChange", "MailComplete", "MailDefApply", "MailDefApprove",
                               "MailDefRemand", "MailEdit", "MailRemand", "MailTerminal", "MailTerminalApprove" };
            foreach (string mail in mails) new XElement("mail", new XElement("subject", mail)).Save(xml + mail + ".xml");
            Directory.CreateDirectory(xml + "reporttable");
            new XElement("table", "a").Save(xml + "reporttable/upd-a.xml");
            var form = U.Form(install);
            U.Exec("DELETE FROM mst_mail");
            U.Exec("DELETE FROM mst_report_table WHERE report_file_name LIKE 'upd-%'");
            try
            {
                U.Call(form, "SetMail");
                U.Call(form, "SetReportTable");
                new XElement("mail", new XElement("subject", "changed")).Save(xml + "Mail.xml");
                U.Call(form, "SetMail");            // rerun: existing rows are kept (23505 skipped)
                U.Call(form, "SetReportTable");

                Assert.Equal(12, U.Count("SELECT COUNT(*) FROM mst_mail"));
                Assert.Contains("<subject>Mail</subject>", (string)U.Scalar("SELECT xml_data FROM mst_mail WHERE mail_file_name = 'Mail.xml'"));
                Assert.Equal("<table>a</table>", U.Scalar("SELECT xml_data FROM mst_report_table WHERE report_file_name = 'upd-a.xml'"));
            }
            finally
            {
                U.Exec("DELETE FROM mst_mail");
                U.Exec("DELETE FROM mst_report_table WHERE report_file_name LIKE 'upd-%'");
            }
        }

        [Fact]
        public void FontsAreDeletedUnlessTheBaseFontSettingNamesThem()
        {
            string install = U.Install("5.1.0.0");
            string fonts = install + "/SettingFiles/xml/fonts/";
            Directory.CreateDirectory(fonts);
            foreach (string font in new[] { "meiryo.ttc", "msgothic.ttc", "MSMINCHO.TTC", "own.ttf" }) File.WriteAllText(fonts + font, "");
            object saved = U.Scalar("SELECT com_value FROM mst_common WHERE com_key = 'PDF_BASE_FONT' AND com_name = 'FONT_FILE'");
            U.Exec("DELETE FROM mst_common WHERE com_key = 'PDF_BASE_FONT' AND com_name = 'FONT_FILE'");
            U.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('PDF_BASE_FONT', 'FONT_FILE', 'C:\\fonts\\MEIRYO.TTC')");
            try
            {
                U.Call(U.Form(install), "DeleteFontFile");
                Assert.Equal(new[] { "MSMINCHO.TTC", "meiryo.ttc", "own.ttf" }, Directory.GetFiles(fonts).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            }
            finally
            {
                U.Exec("DELETE FROM mst_common WHERE com_key = 'PDF_BASE_FONT' AND com_name = 'FONT_FILE'");
                if (saved != null && saved != DBNull.Value)
                    U.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('PDF_BASE_FONT', 'FONT_FILE', '" + ((string)saved).Replace("'", "''") + "')");
            }
        }

        [Fact]
        public void LicenceStepRefusesWithoutAValidLicence()
        {
            string install = U.Install("8.1.24000.0");
            string licence = install + "/SettingFiles/xml/License.xml";
            var form = U.Form(install);
            Assert.Throws<FileNotFoundException>(() => U.Call(form, "ActiveateLicense"));

            new XElement("ConMas", new XElement("license", Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }))).Save(licence);
            string before = File.ReadAllText(licence);
            Assert.ThrowsAny<Exception>(() => U.Call(form, "ActiveateLicense"));
            Assert.Equal(before, File.ReadAllText(licence));
        }

        [Fact]
        public void ManualRunStopsAtTheLicenceStep()
        {
            string work = U.Work();
            string install = U.Install("8.1.24000.0");
            var form = U.Form(install);
            U.Field<System.Windows.Forms.TextBox>(form, "hostName").Text = "127.0.0.1";
            U.Field<System.Windows.Forms.TextBox>(form, "portNoText").Text = "5432";
            U.Field<System.Windows.Forms.TextBox>(form, "databaseText").Text = U.Tenant;
            U.Field<System.Windows.Forms.TextBox>(form, "UserIdText").Text = "conmas";
            U.Field<System.Windows.Forms.TextBox>(form, "passwordText").Text = "conmas";

            var shown = U.ConvertData(form, out Exception error);

            Assert.Equal(form.EXECUTE_MESSAGE, shown[0]);
            Assert.IsType<FileNotFoundException>(error);
            Assert.Contains("License.xml", shown[1]);
            Assert.Equal("1", U.AppSetting(install + "/ConMasAPI/Web.config", "APIExecuteType"));   // the step before it ran
            Assert.False(File.Exists(work + "ConMasUpdaterResult.csv"));
        }

        [Fact]
        public void AutomaticRunUpgradesTheTenantAndRecordsTheResult()
        {
            string work = U.Work();
            Directory.CreateDirectory(work + "Server/SettingFiles/xml");
            File.WriteAllText(work + "Server/SettingFiles/xml/Version.xml", "<version>8.2.25070</version>");
            if (Directory.Exists(U.CloudInstall)) Directory.Delete(U.CloudInstall, true);
            string install = U.Install("8.1.24070.0", U.CloudInstall);
            Directory.CreateDirectory(install + "/ConMasManager/bin/en-US");
            Directory.CreateDirectory(install + "/SettingFiles/xml/temp/job");
            File.WriteAllText(install + "/SettingFiles/xml/temp/a.tmp", "");
            var form = U.Form(null, U.Tenant);

            var shown = U.ConvertData(form, out Exception error);

            Assert.Null(error);
            Assert.Empty(shown);
            Assert.Equal(install, U.Field<System.Windows.Forms.TextBox>(form, "installFolderText").Text);
            Assert.Equal("8.2.25070", U.AppSetting(install + "/ConMasWeb/Web.config", "VersionDesigner"));
            Assert.False(Directory.Exists(install + "/ConMasManager/bin/en-US"));
            Assert.Empty(Directory.GetFileSystemEntries(install + "/SettingFiles/xml/temp"));
            Assert.Equal("irepodb,8.1.24070.0,8.1.24070.0,8.2.25070",
                File.ReadAllLines(work + "ConMasUpdaterResult.csv", Encoding.GetEncoding("Shift_JIS")).Last());
            Assert.True(form.IsDisposed);
        }
    }
}

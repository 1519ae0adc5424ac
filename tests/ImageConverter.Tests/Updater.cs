using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Devart.Data.PostgreSql;
using ImageConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageConverter.Tests
{
    /// <summary>
    /// Drives the updater form as ConvertData does: the form's fields set in code, its private steps called by name.
    /// The form needs an X display (one Xvfb is started when DISPLAY is unset), and ConvertData reads the .NET release
    /// from the registry, seeded here in a temp Mono registry as the start command seeds it.
    /// </summary>
    public static class U
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "ImageConverter.Tests." + Guid.NewGuid().ToString("N")) + "/";
        public const string Tenant = "irepodb";
        public static string Db => string.Format(ConfigurationManager.ConnectionStrings["db"].ConnectionString, Tenant);
        /// <summary>Install folder of the automatic mode (cloudPath with the tenant).</summary>
        public static string CloudInstall => Root + "ConMas" + Tenant;
        static readonly string Package = AppDomain.CurrentDomain.BaseDirectory;

        static U()
        {
            Directory.CreateDirectory(Root);
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(config), "tests.local.config"),
                new XElement("appSettings", new XElement("add", new XAttribute("key", "cloudPath"), new XAttribute("value", Root + "ConMas{0}"))).ToString());
            string key = Root + "registry/LocalMachine/software/microsoft/net framework setup/ndp/v4/full";
            Directory.CreateDirectory(key);
            File.WriteAllText(key + "/values.xml", "<values><value name=\"Release\" type=\"int\">528040</value></values>");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Root + "registry");
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                int display = 100 + Process.GetCurrentProcess().Id % 400;
                // The server ends with this test process.
                Process.Start(new ProcessStartInfo("sh", "-c 'Xvfb :" + display + " -nolisten tcp & x=$!; while kill -0 " + Process.GetCurrentProcess().Id
                    + " 2>/dev/null; do sleep 1; done; kill $x'") { UseShellExecute = false });
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + display); i++) Thread.Sleep(100);
                Environment.SetEnvironmentVariable("DISPLAY", ":" + display);
            }
        }

        /// <summary>A fresh working directory holding the updater package (version.xml, assemblyBinding.xml, mvc5add.xml), made current.</summary>
        public static string Work()
        {
            string work = Root + "work-" + Guid.NewGuid().ToString("N") + "/";
            Directory.CreateDirectory(work);
            foreach (string name in new[] { "version.xml", "assemblyBinding.xml", "mvc5add.xml" })
                File.Copy(Path.Combine(Package, name), work + name);
            Environment.CurrentDirectory = work;
            return work;
        }

        /// <summary>An installed server: ConMasManager.dll of the given product version and the three sites' Web.config.</summary>
        public static string Install(string version, string path = null)
        {
            path = path ?? Root + "install-" + Guid.NewGuid().ToString("N");
            string bin = path + "/ConMasManager/bin";
            Directory.CreateDirectory(bin);
            var ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ConMasManager"), AssemblyBuilderAccess.Save, bin);
            ab.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyInformationalVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { version }));
            ab.DefineVersionInfoResource();
            ab.DefineDynamicModule("ConMasManager", "ConMasManager.dll");
            ab.Save("ConMasManager.dll");
            XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
            Save(path + "/ConMasManager/Web.config", new XElement("configuration",
                new XElement("appSettings", Add("webpages:Version", "2.0.0.0")),
                new XElement("system.web", new XElement("compilation", new XElement("assemblies", new XElement("add", new XAttribute("assembly", "System.Web.Mvc, Version=5.2.6.0"))))),
                new XElement("runtime", new XElement(asm + "assemblyBinding"))));
            Save(path + "/ConMasWeb/Web.config", new XElement("configuration", new XElement("configSections"),
                new XElement("appSettings", Add("VersioniPad", "1.0"), Add("VersionDesigner", "1.0")),
                new XElement("system.web", new XElement("authentication", new XAttribute("mode", "None")))));
            Save(path + "/ConMasAPI/Web.config", new XElement("configuration", new XElement("appSettings", Add("APIExecuteType", "0"))));
            Directory.CreateDirectory(path + "/SettingFiles/xml");
            return path;
        }

        public static XElement Add(string key, string value) => new XElement("add", new XAttribute("key", key), new XAttribute("value", value));

        static void Save(string file, XElement xml)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            xml.Save(file);
        }

        public static string AppSetting(string config, string key) =>
            XElement.Load(config).Element("appSettings").Elements("add").SingleOrDefault(a => (string)a.Attribute("key") == key)?.Attribute("value").Value;

        /// <summary>The form in manual mode on the given install folder (user "" ), or in automatic mode for a tenant.</summary>
        public static ConMasUpdater Form(string install, string user = "")
        {
            var form = new ConMasUpdater();
            Set(form, "_userName", user);
            Set(form, "_connectionString", Db);
            Field<TextBox>(form, "installFolderText").Text = install ?? string.Empty;
            return form;
        }

        public static T Field<T>(object form, string name) =>
            (T)typeof(ConMasUpdater).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        public static void Set(object form, string name, object value) =>
            typeof(ConMasUpdater).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(form, value);

        /// <summary>Calls a step of the form by name, as ConvertData calls it.</summary>
        public static object Call(object form, string method, params object[] args)
        {
            try
            {
                return typeof(ConMasUpdater).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .Invoke(form, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Runs ConvertData and answers each message box it shows with OK (a WinForms timer ticks inside the modal loop);
        /// returns the messages shown, in order.
        /// </summary>
        public static List<string> ConvertData(ConMasUpdater form, out Exception error)
        {
            var shown = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (System.Windows.Forms.Form box in Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !(f is ConMasUpdater)).ToList())
                {
                    shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            error = null;
            try { Call(form, "ConvertData"); }
            catch (Exception ex) { error = ex; }
            finally { timer.Dispose(); }
            return shown;
        }

        public static object Scalar(string sql)
        {
            using (var con = new PgSqlConnection(Db))
            using (var cmd = new PgSqlCommand { Connection = con, CommandText = sql })
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static int Count(string sql) => Convert.ToInt32(Scalar(sql));

        public static void Exec(string sql) => Scalar(sql);
    }
}

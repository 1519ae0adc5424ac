using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace ConMasTools.Tests
{
    /// <summary>
    /// Both programs read ClientSettings through ConfigurationManager, i.e. this assembly's config:
    /// its appSettings take tests.local.config, written here (before the first read) with a fresh temp folder.
    /// </summary>
    public static class Tool
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "ConMasTools.Tests." + Guid.NewGuid().ToString("N")) + "/";

        static Tool()
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(config), "tests.local.config"),
                new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Root))).ToString());
            Assert.Equal(Root, ConfigurationManager.AppSettings["ClientSettings"]);
        }

        /// <summary>Folder under ClientSettings, emptied.</summary>
        public static string Folder(string name)
        {
            string path = Root + name + "/";
            if (Directory.Exists(path)) Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Runs a program's Main as its start command does, one run per process as there.</summary>
        public static void RunMain(string assembly, string program)
        {
            // 006 leaves its named single-instance Mutex to the end of the process; collect the last run's one.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            MethodInfo main = Assembly.Load(assembly).GetType(program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            main.Invoke(null, new object[] { new string[0] });
        }
    }

    [Collection("ClientSettings")]
    public class AppLogManagerTests
    {
        static void Run() => Tool.RunMain("ConMasAppLogManager", "ConMasAppLogManager.Program");

        [Fact]
        public void LogsAreZippedByPrefixAndOriginalsDeleted()
        {
            string logs = Tool.Folder("recovery/logs");
            string day = DateTime.Now.ToString("yyyyMMdd");
            File.WriteAllText(logs + day + "@ipad1.log", "a");
            File.WriteAllText(logs + day + "@ipad2.log", "b");

            Run();

            Assert.Equal(new[] { logs + day + ".zip" }, Directory.GetFiles(logs));
            using (ZipArchive zip = ZipFile.OpenRead(logs + day + ".zip"))
            {
                Assert.Equal(new[] { day + "@ipad1.log", day + "@ipad2.log" }, zip.Entries.Select(e => e.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void ArchivesOlderThanDeleteAfterDayAreDeleted()
        {
            // DeleteAfterDay is 30 in this assembly's config
            string logs = Tool.Folder("recovery/logs");
            string recent = logs + DateTime.Now.AddDays(-29).ToString("yyyyMMdd") + ".zip";
            string old = logs + DateTime.Now.AddDays(-31).ToString("yyyyMMdd") + ".zip";
            File.WriteAllText(recent, "");
            File.WriteAllText(old, "");

            Run();

            Assert.True(File.Exists(recent));
            Assert.False(File.Exists(old));
        }

        [Fact]
        public void LogIsKeptWhenItsZipCannotBeWritten()
        {
            // a damaged archive of the day, e.g. left by an interrupted run
            string logs = Tool.Folder("recovery/logs");
            string day = DateTime.Now.ToString("yyyyMMdd");
            File.WriteAllText(logs + day + ".zip", "not a zip");
            File.WriteAllText(logs + day + "@ipad1.log", "a");

            Run();

            Assert.Equal("a", File.ReadAllText(logs + day + "@ipad1.log"));
        }

        [Fact]
        public void ZipWithoutDateNameDoesNotStopDeletion()
        {
            // zips named without a date, listed in folder order among old dated ones
            string logs = Tool.Folder("recovery/logs");
            string[] old = Enumerable.Range(31, 10).Select(d => logs + DateTime.Now.AddDays(-d).ToString("yyyyMMdd") + ".zip").ToArray();
            foreach (string name in old) File.WriteAllText(name, "");
            foreach (char c in "abcdefghij") File.WriteAllText(logs + c + ".zip", "");

            Run();

            Assert.Equal(10, Directory.GetFiles(logs).Length);
            Assert.DoesNotContain(old, File.Exists);
        }
    }

    [Collection("ClientSettings")]
    public class CreateDWTests
    {
        static void Run() => Tool.RunMain("ConMasCreateDW", "ConMasCreateDW.Program");

        string pool, work;

        public CreateDWTests()
        {
            foreach (string name in new[] { "success", "failure", "error", "report", "log" }) Tool.Folder(name);
            pool = Tool.Folder("pool");
            work = Tool.Folder("work");
        }

        /// <summary>Pool file as the AWFM/DW interface writes it; the PDF and its data output CSV are made beside.</summary>
        XElement PoolFile(string name, string pdfName, bool withCsv)
        {
            File.WriteAllText(work + pdfName + ".pdf", "%PDF-1.4");
            if (withCsv) File.WriteAllText(work + pdfName + "_dataoutput.csv", "a,b");
            var x = new XElement("interface", new XAttribute("name", "DW"),
                new XElement("variables", new XElement("pdfpath", work + pdfName + ".pdf"), new XElement("repTopId", pdfName)),
                new XElement("csvFolder", work + "share/csv/"),
                new XElement("xdwFolder", work + "share/xdw/"),
                new XElement("sharedFolder", new XElement("path", @"\\server\share"), new XElement("user", "u"), new XElement("pass", "p")));
            x.Save(pool + name);
            return x;
        }

        [Fact]
        public void PooledPdfBecomesXdwWithReportAndDelivery()
        {
            PoolFile("20240101120000_1.xml", "101", true);

            Run();

            Assert.True(File.Exists(Tool.Root + "success/20240101120000_1.xml"));
            Assert.Empty(Directory.GetFiles(pool));
            Assert.True(File.Exists(work + "101.xdw"));
            Assert.Equal("101", XElement.Load(Tool.Root + "report/101.xml").Element("variables").Element("repTopId").Value);
            Assert.Equal("a,b", File.ReadAllText(work + "share/csv/101.xdw.csv"));
            Assert.True(File.Exists(work + "share/xdw/101.xdw"));
        }

        [Fact]
        public void FailuresAreCountedUntilMaxFailuresThenMovedToFailure()
        {
            // MaxFailures is 2 in this assembly's config; no data output CSV makes the delivery fail
            PoolFile("20240101120000_1.xml", "201", false);
            XElement second = PoolFile("20240101120000_2.xml", "202", false);
            second.Add(new XAttribute("failure", 1));
            second.Save(pool + "20240101120000_2.xml");

            Run();

            Assert.Equal("1", XElement.Load(pool + "20240101120000_1.xml").Attribute("failure").Value);
            Assert.False(File.Exists(pool + "20240101120000_2.xml"));
            Assert.True(File.Exists(Tool.Root + "failure/20240101120000_2.xml"));
        }

        [Fact]
        public void PdfWithUpperCaseExtensionBecomesXdwWithDelivery()
        {
            XElement x = PoolFile("20240101120000_1.xml", "401", true);
            File.Move(work + "401.pdf", work + "401.PDF");
            x.Element("variables").Element("pdfpath").Value = work + "401.PDF";
            x.Save(pool + "20240101120000_1.xml");

            Run();

            Assert.True(File.Exists(Tool.Root + "success/20240101120000_1.xml"));
            Assert.True(File.Exists(work + "401.PDF"));
            Assert.True(File.Exists(work + "401.xdw"));
            Assert.Equal("a,b", File.ReadAllText(work + "share/csv/401.xdw.csv"));
            Assert.True(File.Exists(work + "share/xdw/401.xdw"));
        }

        [Fact]
        public void FailedCreationIsCountedAndLaterFilesGoOn()
        {
            // the first file's PDF is missing, so creation cannot begin
            PoolFile("20240101120000_1.xml", "501", true);
            File.Delete(work + "501.pdf");
            PoolFile("20240101120000_2.xml", "502", true);

            Run();

            Assert.Equal("1", XElement.Load(pool + "20240101120000_1.xml").Attribute("failure").Value);
            Assert.True(File.Exists(Tool.Root + "success/20240101120000_2.xml"));
            Assert.True(File.Exists(work + "502.xdw"));
        }

        [Fact]
        public void SecondProcessIsKeptOut()
        {
            PoolFile("20240101120000_1.xml", "301", true);
            // another process holds the single-instance lock
            var holder = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3",
                "-c \"import fcntl,sys,time; f=open(sys.argv[1],'a+'); fcntl.lockf(f, fcntl.LOCK_EX, 1, 0); print(1, flush=True); time.sleep(60)\" " +
                Path.Combine(Path.GetTempPath(), "ConMasCreateDW.lock")) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                holder.StandardOutput.ReadLine();

                Run();

                Assert.True(File.Exists(pool + "20240101120000_1.xml"));
                Assert.False(File.Exists(work + "301.xdw"));
            }
            finally
            {
                holder.Kill();
                holder.WaitForExit();
            }
        }

        [Fact]
        public void UnreadablePoolFileGoesToError()
        {
            File.WriteAllText(pool + "20240101120000_1.xml", "<interface name=\"DW\">");

            Run();

            Assert.True(File.Exists(Tool.Root + "error/20240101120000_1.xml"));
            Assert.Empty(Directory.GetFiles(pool));
        }
    }
}

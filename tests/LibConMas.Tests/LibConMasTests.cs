using System;
using System.Drawing;
using System.IO;
using System.Linq;
using LibConMas;
using LibConMas.ImageDb;
using LibConMas.Imaging;
using LibConMas.Utility;
using Xunit;

namespace LibConMas.Tests
{
    // Image work goes through the OpenCvSharp 2.4 stand-in over OpenCvSharp4, whose native part is served for linux-x64 only.
    public class LibConMasTests : IDisposable
    {
        private readonly string work = Path.Combine(Path.GetTempPath(), "libconmas-tests-" + Guid.NewGuid().ToString("N"));

        public LibConMasTests()
        {
            Directory.CreateDirectory(work);
            // ImageDb finds ..\etc\InitLocalDbScripts and ..\etc\na.png beside the application's folder.
            string appDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app");
            Directory.CreateDirectory(appDir);
            global::LibConMas.LibConMas.ApplicationName = Path.Combine(appDir, "ConMasClient.exe");
        }

        public void Dispose()
        {
            try { Directory.Delete(work, true); } catch { }
        }

        private static ConMasImage Image(int width, int height, Color color)
        {
            using (var bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                return ConMasImage.FromBitmap(bmp);
            }
        }

        private static BlankReport Template()
        {
            var report = new BlankReport { Name = "点検表", Code = "C-1", Memo = "memo", LeadTime = 30 };
            report.Notes[0] = "備考1";
            report.Clusters.Add(new BlankCluster
            {
                Name = "日付", Index = 0, Left = 0.1f, Top = 0.2f, Right = 0.5f, Bottom = 0.3f,
                ClusterType = ClusterType.Date, InputParameter = "Required=1", DoAnalyze = true
            });
            return report;
        }

        [Fact]
        public void LocalDatabase_SetupSaveAndReadBlankReport()
        {
            ImageDb.ImageDb.Setup(work);
            using (var db = new ImageDb.ImageDb())
            {
                db.Open(work);
                // Open adds the COMMON template (id 0) from the placeholder image.
                Assert.Equal("COMMON", db.GetBlankReport(0, false).Name);

                using (var image = Image(120, 80, Color.White))
                {
                    int brId = db.InsertOrUpdateBlankReport(Template(), image, false, false);
                    var read = db.GetBlankReport(brId, true);
                    Assert.Equal("点検表", read.Name);
                    Assert.Equal("備考1", read.Notes[0]);
                    var cluster = Assert.Single(read.Clusters);
                    Assert.Equal("日付", cluster.Name);
                    Assert.Equal(ClusterType.Date, cluster.ClusterType);
                    Assert.Equal(0.5f, cluster.Right);
                    // The stored path is Windows-style; libgdiplus opens files natively, outside MONO_IOMAP.
                    string path = db.GetOriginalBlankReportImagePath(brId).Replace('\\', '/');
                    using (var stored = ConMasImage.FromFile(path)) Assert.Equal(120, stored.Width);
                }
            }
        }

        [Fact]
        public void NewProfile_DatabaseSetUpInTheUserConfigFolder()
        {
            // As the designer starts on a new profile: the database folder is the user config folder,
            // NeedSetup (no valid database there) makes the start run Setup, then the list opens.
            global::LibConMas.LibConMas.BaseDirectory = work;
            var config = LibConMasConfig.Instance;
            config.DatabaseDirectory = global::LibConMas.LibConMas.UserConfigDirectory;
            try
            {
                using (var db = new ImageDb.ImageDb()) Assert.False(db.IsValid());
                ImageDb.ImageDb.Setup();
                Assert.True(File.Exists(Path.Combine(work, "WELLARIX", "ConMasDesigner", ImageDb.ImageDb.SqliteFileName)));
                using (var db = new ImageDb.ImageDb())
                {
                    Assert.True(db.IsValid());
                    var list = new System.Collections.Generic.List<BlankReport>();
                    db.GetBlankReportList(list);
                    Assert.Contains(list, b => b.Name == "COMMON");
                }
            }
            finally
            {
                config.DatabaseDirectory = "";
                global::LibConMas.LibConMas.BaseDirectory = "";
            }
        }

        [Fact]
        public void DefinitionFile_FromAnotherDatabaseIsSavedAsNew()
        {
            // A definition file keeps the id it had in the database it was written from.
            string file = Path.Combine(work, "def.xml");
            var written = Template();
            written.BrId = 57;
            using (var image = Image(40, 30, Color.White)) new BlankReportFile(written, image).Save(file);

            ImageDb.ImageDb.Setup(work);
            using (var db = new ImageDb.ImageDb())
            {
                db.Open(work);
                var read = BlankReportFile.FromFile(file);
                var opened = read.BlankReport;
                // The save handler stores it as new when its id isn't in this database ...
                Assert.Null(db.GetBlankReport(opened.BrId, false));
                int brId = db.InsertOrUpdateBlankReport(opened, read.Image, false, false);
                Assert.NotEqual(57, brId);
                Assert.Equal("点検表", db.GetBlankReport(brId, true).Name);
                // ... and saved again, updates that one.
                opened.BrId = brId;
                opened.Name = "点検表2";
                Assert.NotNull(db.GetBlankReport(brId, false));
                Assert.Equal(brId, db.InsertOrUpdateBlankReport(opened, read.Image, true, true));
                Assert.Equal("点検表2", db.GetBlankReport(brId, false).Name);
            }
        }

        [Fact]
        public void DefinitionFile_SavedTwiceKeepsItsClustersAndNoOthers()
        {
            ImageDb.ImageDb.Setup(work);
            using (var db = new ImageDb.ImageDb())
            using (var image = Image(40, 30, Color.White))
            {
                db.Open(work);
                int otherId = db.InsertOrUpdateBlankReport(Template(), image, false, false);
                int otherCId = db.GetBlankReport(otherId, true).Clusters.Single().CId;
                // The file's cluster ids come from another database; one of them is the other definition's here.
                var written = Template();
                written.BrId = 57;
                written.Clusters[0].CId = otherCId;
                written.Clusters[0].Name = "記入日";
                written.Clusters.Add(new BlankCluster { CId = 900, Name = "点検者", Index = 1, ClusterType = ClusterType.KeyboardText });
                string file = Path.Combine(work, "def.xml");
                new BlankReportFile(written, image).Save(file);
                var opened = BlankReportFile.FromFile(file).BlankReport;
                // Saved twice as the save handler (014 menuSaveLocal_Click) saves a sheet.
                for (int i = 0; i < 2; i++)
                {
                    bool stored = opened.BrId > 0 && db.GetBlankReport(opened.BrId, false) != null;
                    opened.BrId = db.InsertOrUpdateBlankReport(opened, image, stored, stored);
                }
                Assert.Equal(new[] { "記入日", "点検者" }, db.GetBlankReport(opened.BrId, true).Clusters.Select(c => c.Name));
                var other = Assert.Single(db.GetBlankReport(otherId, true).Clusters);
                Assert.Equal(otherCId, other.CId);
                Assert.Equal("日付", other.Name);
            }
        }

        [Fact]
        public void DefinitionFile_RoundTrip()
        {
            string file = Path.Combine(work, "def.xml");
            using (var image = Image(40, 30, Color.Red))
            {
                new BlankReportFile(Template(), image).Save(file);
            }
            var read = BlankReportFile.FromFile(file);
            Assert.Equal("点検表", read.BlankReport.Name);
            Assert.Equal("C-1", read.BlankReport.Code);
            var cluster = Assert.Single(read.BlankReport.Clusters);
            Assert.Equal(0.2f, cluster.Top);
            Assert.Equal("Required=1", cluster.InputParameter);
            Assert.True(cluster.DoAnalyze);
            Assert.Equal(new Size(40, 30), read.Image.Size);
        }

        [Fact]
        public void Image_ResizedAndThresholded()
        {
            using (var image = Image(200, 100, Color.FromArgb(100, 100, 100)))
            {
                var result = new ImageProcessor().Operate(image, new IOperation[]
                {
                    new ResizeOperation(50, 50, ResizeAspect.KeepWithTrimming),
                    new GrayscaleOperation(),
                    new ThresholdOperation { Threshold = 50 },
                });
                Assert.Equal(new Size(50, 25), result.Size);
                Assert.Equal(1, result.Channels);
                using (var bmp = result.ToBitmap())
                {
                    Assert.Equal(255, bmp.GetPixel(10, 10).R);
                }
            }
        }

        [Fact]
        public void Settings_SavedAndLoaded()
        {
            string file = Path.Combine(work, "iReporter.config.xml");
            var config = LibConMasConfig.Instance;
            config.ServerURL = "http://127.0.0.1/ConMasWeb/Rests/ConMasIReporter.aspx";
            config.UserId = "user1";
            config.Password = "secret";
            var ini = new IniXml();
            config.SaveGlobal(ini);
            Assert.True(ini.Save(file));
            Assert.NotEqual("secret", ini.Get("Server", "UserPassword", ""));

            config.ServerURL = "";
            config.Password = "";
            var loaded = new IniXml();
            Assert.True(loaded.Load(file));
            config.Load(loaded);
            Assert.Equal("http://127.0.0.1/ConMasWeb/Rests/ConMasIReporter.aspx", config.ServerURL);
            Assert.Equal("secret", config.Password);
        }

        [Fact]
        public void Settings_MissingOrBrokenFileIsRefused()
        {
            Assert.False(new IniXml().Load(Path.Combine(work, "none.xml")));
            string broken = Path.Combine(work, "broken.xml");
            File.WriteAllText(broken, "<IniXml><Section name=");
            Assert.False(new IniXml().Load(broken));
        }

        [Fact]
        public void Captions_ReadFromLanguageFile()
        {
            var la = new LanguageFile();
            Assert.Equal("WELLARIX", la.SettingFolder);
            Assert.Equal("承認", la.ItemApprove);
        }

        [Fact]
        public void ServerClient_DesEncryptDecrypt()
        {
            string encrypted = ConMasWebClient.EncryptString("Excel=1;i-RepoScanLimited=0", "key12345");
            Assert.NotEqual("Excel=1;i-RepoScanLimited=0", encrypted);
            Assert.Equal("Excel=1;i-RepoScanLimited=0", ConMasWebClient.DecryptString(encrypted, "key12345"));
        }
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibConMas.ImageDb;
using LibConMas.Imaging;
using Wellarix.BrilaTra.Biz;
using Xunit;

namespace Definitions.Tests
{
    /// <summary>
    /// The designer's publishing (014 MainWindow.menuPublish_Click): its sheets, saved in the local database, written by
    /// BlankReport.Export inside one conmas element, registered by RegistDefinition and read back by GetDefinitionData.
    /// </summary>
    public class DesignerPublishTests : IDisposable
    {
        readonly DefinitionDb db = new DefinitionDb();
        readonly string work = Path.Combine(Path.GetTempPath(), "designer-publish-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            db.Dispose();
            try { Directory.Delete(work, true); } catch { }
        }

        [Fact]
        public void PublishedDefinitionIsRegisteredAndReadBack()
        {
            // the local database finds its scripts and placeholder image in ..\etc beside the program's folder
            string app = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app")).FullName;
            LibConMas.LibConMas.ApplicationName = Path.Combine(app, "ConMasClient.exe");
            Directory.CreateDirectory(work);
            ImageDb.Setup(work);
            string file = Path.Combine(work, "点検表.xml");
            using (var local = new ImageDb())
            using (var bmp = new Bitmap(8, 6))
            using (var image = ConMasImage.FromBitmap(bmp))
            {
                local.Open(work);
                var sheet = new BlankReport { Name = "表紙" };
                sheet.Clusters.Add(new BlankCluster { Name = "点検者", Index = 0, ClusterType = ClusterType.KeyboardText, InputParameter = "Required=0;", Right = 0.5f, Bottom = 0.5f });
                sheet.BrId = local.InsertOrUpdateBlankReport(sheet, image, false, false);
                var top = new BlankReport { Name = "点検表" };
                top.Sheets.Add(sheet);
                using (var writer = new XmlTextWriter(file, Encoding.UTF8))
                {
                    writer.WriteStartElement("conmas");
                    top.Export(local, writer, ImportCommand.Add, 0);
                    writer.WriteEndElement();
                }
            }

            Assert.Equal("0", db.Biz<DefinitionBiz>().Regist(db.Page("approveType=1&comment=x", XElement.Load(file))).Element("error").Element("code").Value);
            int id = Convert.ToInt32(db.Scalar("SELECT MAX(def_top_id) FROM def_top WHERE sys_regist_user = :u"));

            XElement top2 = db.Biz<DefinitionBiz>().GetDefinition(db.Page("topId=" + id), -1).Element("top");
            Assert.Equal("点検表", top2.Element("defTopName").Value);
            XElement read = top2.Element("sheets").Elements("sheet").Single();
            Assert.Equal("表紙", read.Element("sheetName").Value);
            Assert.Equal("点検者", read.Element("clusters").Element("cluster").Element("name").Value);
            Assert.Equal("点検者", db.Scalar("SELECT c.cluster_name FROM def_cluster c JOIN def_sheet s ON s.def_sheet_id = c.def_sheet_id WHERE s.def_top_id = :p AND c.cluster_id = 0", id));
            using (var background = new Bitmap(new MemoryStream(Convert.FromBase64String(read.Element("backgroundImage").Value))))
            {
                Assert.Equal(new Size(8, 6), background.Size);
            }
        }
    }
}

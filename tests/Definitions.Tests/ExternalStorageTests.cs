using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.Bim360;
using Xunit;

namespace Definitions.Tests
{
    /// <summary>
    /// The output-folder trees of the definition screens, read from Box and BIM360 (the stand-in server stubs/OutsideServices,
    /// started here on port 8097 — OutsideServicesBaseUri in app.config — and stopped at the end).
    /// </summary>
    public class ExternalStorageTests : IDisposable
    {
        private static readonly string Top = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private readonly DefinitionDb db = new DefinitionDb();
        private readonly Process standIn;

        public ExternalStorageTests()
        {
            string exe = Directory.GetFiles(Path.Combine(Top, "stubs/OutsideServices/bin"), "OutsideServices.exe", SearchOption.AllDirectories).First();
            string data = Path.Combine(Path.GetTempPath(), "definitions-tests-outside");
            standIn = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --http-port 8097 --smtp-port 2597 --data \"" + data + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", 8097)) break; } catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            standIn.Kill();
            standIn.WaitForExit();
            db.Exec("DELETE FROM mst_external_linkage WHERE linkage_key IN ('box', 'bim360')");
            db.Dispose();
        }

        private void Linkage(string key, XElement xml)
        {
            db.Exec("DELETE FROM mst_external_linkage WHERE linkage_key = '" + key + "'");
            db.Exec("INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES ('" + key + "', :p)", xml.ToString());
        }

        [Fact]
        public async System.Threading.Tasks.Task TheBoxTreeListsFoldersFromTheRootDownAndGivesTheIdPath()
        {
            Linkage("box", new XElement("box", new XElement("clientId", "box-client"), new XElement("clientSecret", "s"), new XElement("enterpriseId", "e1")));
            var box = new ConMasBoxApiManager(db.Cm, db.User, "t");
            Assert.NotNull(await box.GetCurrentUserInformationAsync());
            string parent = (string)box.CreateFolder("帳票" + db.User, "0")["id"];
            string child = (string)box.CreateFolder("2024", parent)["id"];
            box.UploadFile(parent, typeof(ExternalStorageTests).Assembly.Location);

            var root = (await box.GetRootFoldersAsync()).Single(f => f.Id == parent);
            Assert.True(root.Closed);
            await box.AddChildFoldersAsync(root);
            Assert.Equal(new[] { child }, root.Children.Select(f => f.Id));
            Assert.Equal("0/" + parent + "/" + child, await box.GetFolderIdPathAsync(child));
            Assert.True(await box.IsExistFolderAsync(child));
            Assert.False(await box.IsExistFolderAsync("999999999"));
        }

        [Fact]
        public void TheBim360TreeGoesFromTheProjectsThroughTheirTopFoldersAndGivesTheKeyPath()
        {
            Linkage("bim360", new XElement("bim360", new XElement("clientId", "bim-client"), new XElement("clientSecret", "s"),
                new XElement("hubId", "b.hub"), new XElement("hubName", "Hub"),
                new XElement("projects", new XElement("project", new XElement("id", "b.p1"), new XElement("name", "Project 1")))));
            var bim360 = new ConMasBim360ApiManager(db.Cm, db.User, "t");
            Assert.Equal("Project 1", bim360.TargetHubAndProjects.Projects.Single().ProjectName);

            var project = bim360.GetRootFolders().Single();
            bim360.AddChildFolders(project);
            var topFolder = project.Children.Single();
            string child = (string)bim360.CreateFolder("b.p1", topFolder.Id, "2024")["id"];
            bim360.AddChildFolders(topFolder);
            Assert.Equal(new[] { child }, topFolder.Children.Select(f => f.Id));
            Assert.Equal("b.p1", topFolder.Children[0].DriveId);
            Assert.Equal("b.p1|" + topFolder.Id + "/b.p1|" + child, bim360.GetFolderIdPath("b.p1", child));
            Assert.Null(bim360.GetFolderIdPath("b.p1", "no-such-folder"));
        }
    }
}

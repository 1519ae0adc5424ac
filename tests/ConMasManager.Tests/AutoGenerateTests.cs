using System.Xml.Linq;
using ConMasManager.Models;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Auto-generation (AutoGenerate): report registration through AutoGenerateRepository, and the API message text.</summary>
    public class AutoGenerateTests
    {
        [Fact]
        public void RegistReport_is_refused_by_the_report_licence()
        {
            using (var cm = new ConnectionManager(ManagerDb.ConnectionString))
            {
                var repXml = new XElement("conmas", new XElement("top", new XElement("defTopId", "0"), new XElement("repTopName", "autogen-test")));
                XElement result = new AutoGenerateRepository(cm).RegistReport(repXml, "autogen-test", "autogen-test", "localhost");
                // no licence here: nothing is registered
                Assert.Equal("11050", result.Element("error").Element("code").Value);
            }
        }

        [Fact]
        public void ReplaceAutoGenerateResouce_gives_resource_text_for_a_key_else_the_message()
        {
            Assert.Equal(IRResource.CsvAutoType, Common.ReplaceAutoGenerateResouce("CsvAutoType"));
            Assert.NotEqual("CsvAutoType", IRResource.CsvAutoType);
            Assert.Equal("not a resource key {0}", Common.ReplaceAutoGenerateResouce("not a resource key {0}"));
        }
    }
}

using Xunit;
using ManagerDefinitionBiz = Wellarix.BrilaTra.Biz.Manager.DefinitionBiz;
using ManagerReportBiz = Wellarix.BrilaTra.Biz.Manager.ReportBiz;

namespace Reports.Tests
{
    /// <summary>
    /// The 009 views reportDetail and DefinitionDetail (after their licence check): their Biz reads the shipped sample
    /// SettingFiles/xml/TestSample/report{id}.xml and definition{id}.xml.
    /// </summary>
    [Collection("db")]
    public class SampleViewTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        [Fact]
        public void DetailViewsReadTheirSampleFiles()
        {
            Assert.Equal("見本帳票", (string)db.Biz<ManagerReportBiz>().GetDetailXml(db.Page("id=1")).Element("top").Element("repTopName"));
            Assert.Equal("見本定義", (string)db.Biz<ManagerDefinitionBiz>().GetDetailXml(db.Page("id=1")).Element("top").Element("defTopName"));
        }
    }
}

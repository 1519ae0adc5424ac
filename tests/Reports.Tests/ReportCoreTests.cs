using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Trigger;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// What report registration rests on: the report-table trigger (TriggerManager, as DefinitionBiz and the management site
    /// join it) and the cluster input checks of ReportUtils.ValidCluster (bulk generation and updates).
    /// </summary>
    [Collection("db")]
    public class ReportCoreTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();
        string PoolFile => ConfigurationManager.AppSettings["ClientSettings"] + "interface/reporttable/pool/rep_" + db.TopId + ".xml";

        public void Dispose()
        {
            if (File.Exists(PoolFile)) File.Delete(PoolFile);
            db.Exec("DELETE FROM mst_common WHERE com_key = 'REPORT_TABLE'");
            db.Dispose();
        }

        static XElement Report(string clusterType, bool tables) => new XElement("conmas", new XElement("top",
            tables ? new XElement("tables", new XElement("table")) : null,
            new XElement("sheets", new XElement("sheet", new XElement("clusters", new XElement("cluster", new XElement("type", clusterType)))))));

        void Trigger(XElement report)
        {
            using (var manager = new TriggerManager(new List<InterfaceModel> { new InterfaceRepTable(db.TopId, report) }, db.Cm))
                manager.Interface();
        }

        [Fact]
        public void PinReportChangeLeavesTheInterfaceFile()
        {
            Trigger(Report("DrawingImage", false));
            Assert.Equal("rep", XElement.Load(PoolFile).Attribute("type").Value);
        }

        [Fact]
        public void TableReportLeavesTheFileOnlyWhenNotRegisteredImmediately()
        {
            Trigger(Report("KeyboardText", false));
            Assert.False(File.Exists(PoolFile));
            db.Exec("INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('REPORT_TABLE', 'REGIST_IMMEDIATELY', '1')");
            Trigger(Report("KeyboardText", true));
            Assert.False(File.Exists(PoolFile));
            db.Exec("DELETE FROM mst_common WHERE com_key = 'REPORT_TABLE'");
            Trigger(Report("KeyboardText", true));
            Assert.True(File.Exists(PoolFile));
        }

        static ClusterData Check(string type, string parameters, string value, string verified = "0", string defaultMode = "") =>
            ReportUtils.ValidCluster(new ClusterData { Type = type, InputParameter = parameters, InputValue = value, Verified = verified }, defaultMode);

        [Fact]
        public void ValidClusterChecksLengthRangeAndChoices()
        {
            var tooLong = Check("KeyboardText", "MaxLength=3;", "abcd");
            Assert.Equal(ReportUtils.ErrorType.ErrorMaxLengthOver.ToString(), tooLong.ErrorMessage);
            Assert.Equal("3", tooLong.ErrorMessageSupply);
            Assert.Equal(ReportUtils.ErrorType.ErrorMaximum.ToString(), Check("Numeric", "Minimum=1;Maximum=10;", "11").ErrorMessage);
            Assert.Equal(ReportUtils.ErrorType.ErrorSelectedItem.ToString(), Check("Select", "Items=A,B;", "C").ErrorMessage);
            Assert.False(Check("MultiSelect", "Items=A,B;", "A,B").IsError);
            Assert.False(Check("Select", "Items=A,B;UseKeyboard=1;", "C").IsError);
            Assert.Equal(ReportUtils.ErrorType.ErrorVerified.ToString(), Check("Select", "Items=A,B;Default=1;Selected=A;", "B", "1", "2").ErrorMessage);
        }
    }
}

using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common.Calculate;
using Wellarix.BrilaTra.Common.Calculate.ClusterInfo;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// The server calculation (CalculateManager, as UpdateReportBiz / AutoGenerateBiz call it) over a report XML whose Calculate
    /// clusters carry the formula JSON that 014's IReporter.Calculate writes into the Function parameter.
    /// </summary>
    public class CalculateTests
    {
        static string Cl(int sheet, int id) => "{\"type\":\"cluster\",\"value\":\"S" + sheet + "C" + id + "\"}";
        static string Num(string n) => "{\"type\":\"number\",\"value\":" + n + "}";
        static string Fn(string name, string args) => "{\"type\":\"function\",\"value\":{\"function_name\":\"" + name + "\",\"arguments\":{" + args + "}}}";
        static string Op(string type, string left, string right) => Fn("FOUR_OPERATIONS", "\"type\":\"" + type + "\",\"values\":[" + left + "," + right + "]");
        static string Values(params string[] values) => "\"values\":[" + string.Join(",", values) + "]";

        static XElement Cluster(int id, string type, string value, string inputParameters = "") =>
            new XElement("cluster", new XElement("sheetNo", 1), new XElement("clusterId", id), new XElement("type", type),
                new XElement("inputParameters", inputParameters), new XElement("value", value), new XElement("displayValue", value));

        static XElement Report(params XElement[] clusters) =>
            new XElement("conmas", new XElement("top", new XElement("sheets", new XElement("sheet", new XElement("sheetNo", 1), new XElement("clusters", clusters)))));

        static CalculateManager Manager(XElement report, CalculateManager.FunctionType functions = CalculateManager.FunctionType.FOUR_OPERATIONS | CalculateManager.FunctionType.SUM)
        {
            var manager = CalculateManager.Instance;
            manager.EnabledClusterType = CalculateManager.ClusterType.CalculateCluster | CalculateManager.ClusterType.MCNCalculateCluster;
            manager.EnabledFunctionType = functions;
            manager.Initialize(report, "1");
            return manager;
        }

        static CalculateClusterInfo Result(CalculateManager manager, int id) =>
            manager.CalculateAll().OfType<CalculateClusterInfo>().Single(c => c.Index == id);

        [Fact]
        public void FourOperationsRoundToDecimalAndFormatWithComma()
        {
            // (C1 - C2) * C1 / (C1 + C2) = (3000 - 1000) * 3000 / 4000 = 1500; 1 / 3 rounded to 2 decimals.
            string formula = Op("DIVISION", Op("MULTIPLICATION", Op("SUBTRACTION", Cl(1, 1), Cl(1, 2)), Cl(1, 1)), Op("ADDITION", Cl(1, 1), Cl(1, 2)));
            var manager = Manager(Report(Cluster(1, "InputNumeric", "3000"), Cluster(2, "Numeric", "1000"),
                Cluster(3, "Calculate", "", "Function=" + formula + ";Decimal=2;Comma=1"),
                Cluster(4, "Calculate", "", "Function=" + Op("DIVISION", Num("1"), Num("3")) + ";Decimal=2;TruncateZeroMode=1")));
            var all = manager.CalculateAll().OfType<CalculateClusterInfo>().ToList();
            Assert.Equal("1500.00", all[0].Value);
            Assert.Equal("1,500.00", all[0].DisplayValue);
            Assert.Equal("0.33", all[1].Value);
            Assert.False(all[0].CalculateResult.OccuredCalculateError);
        }

        [Fact]
        public void SumTakesNumbersOfClustersAndSkipsTextAndBlank()
        {
            var manager = Manager(Report(Cluster(1, "InputNumeric", "2.5"), Cluster(2, "KeyboardText", "abc"), Cluster(3, "InputNumeric", ""),
                Cluster(4, "Calculate", "", "Function=" + Fn("SUM", Values(Cl(1, 1), Cl(1, 2), Cl(1, 3), Num("10"))) + ";Decimal=1")));
            Assert.Equal("12.5", Result(manager, 4).Value);
        }

        [Theory]
        [InlineData("div", "#DIV/0!")]
        [InlineData("text", "#VALUE!")]
        [InlineData("missing", "#REF!")]
        [InlineData("circular", "#REF!")]
        public void CalculationErrorsAreFlaggedNotMerged(string kind, string error)
        {
            string formula = kind == "div" ? Op("DIVISION", Cl(1, 1), Num("0"))
                : kind == "text" ? Op("ADDITION", Cl(1, 1), Cl(1, 2))
                : kind == "missing" ? Op("ADDITION", Cl(1, 1), Cl(2, 9))
                : Op("ADDITION", Cl(1, 1), Cl(1, 3));
            var manager = Manager(Report(Cluster(1, "InputNumeric", "1"), Cluster(2, "KeyboardText", "abc"),
                Cluster(3, "Calculate", "9", "Function=" + formula)));
            var result = Result(manager, 3).CalculateResult;
            Assert.True(result.OccuredCalculateError);
            Assert.Equal(error, result.Value);
        }

        [Theory]
        [InlineData("{\"type\":\"function\",\"value\":{\"function_name\":\"COUNT\",\"arguments\":{\"values\":[{\"type\":\"number\",\"value\":1}]}}}")]
        [InlineData("#REF")]
        public void FormulaThatCannotBeUsedIsAConvertError(string formula)
        {
            // COUNT is not among the enabled functions (FOUR_OPERATIONS, SUM); "#REF" is what the designer writes when it could not convert.
            var manager = Manager(Report(Cluster(1, "Calculate", "7", "Function=" + formula)));
            var result = Result(manager, 1);
            Assert.True(result.CalculateResult.OccuredConvertError);
            Assert.Equal("7", result.Value);
        }

        [Fact]
        public void IfErrorGivesTheFallbackWhenEnabled()
        {
            string formula = Fn("IFERROR", "\"value\":" + Op("DIVISION", Num("1"), Num("0")) + ",\"value_if_error\":" + Num("-1"));
            var manager = Manager(Report(Cluster(1, "Calculate", "", "Function=" + formula)),
                CalculateManager.FunctionType.FOUR_OPERATIONS | CalculateManager.FunctionType.IFERROR);
            Assert.Equal("-1", Result(manager, 1).Value);
        }

        [Fact]
        public void RelatedClustersAreRecalculatedThroughChains()
        {
            // C3 = C1 * 2, C2 = C3 + 1 (declared before C3), C4 = 5 (not related to C1).
            var manager = Manager(Report(Cluster(1, "InputNumeric", "1"),
                Cluster(2, "Calculate", "", "Function=" + Op("ADDITION", Cl(1, 3), Num("1"))),
                Cluster(3, "Calculate", "", "Function=" + Op("MULTIPLICATION", Cl(1, 1), Num("2"))),
                Cluster(4, "Calculate", "", "Function=" + Op("ADDITION", Num("2"), Num("3")))));
            Assert.Equal("3", Result(manager, 2).Value);
            var related = manager.CalculateRelatedCluster(1, 1, "10").ToDictionary(c => c.Index, c => c.Value);
            Assert.Equal(new[] { 2, 3 }, related.Keys.OrderBy(k => k));
            Assert.Equal("21", related[2]);
            Assert.Equal("20", related[3]);
        }
    }
}

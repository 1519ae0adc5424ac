using IReporter.Calculate;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ConMasClient.Tests
{
    // 計算式 → 計算定義JSON (IReporter.Calculate: lexer, parser, nodes), as CalculateUtil drives it.
    public class CalculateTests
    {
        private static INode Parse(string formula)
        {
            return new CalculateParser().Parse(new CalculateLexer(formula));
        }

        private static JToken Json(INode node)
        {
            return JToken.Parse(JsonConvert.SerializeObject(node.CreateJsonObject()));
        }

        [Fact]
        public void Formula_with_cells_becomes_calculation_json_of_clusters()
        {
            var node = Parse("A1+B2*2");
            node.ConvertCellToCluster("C3", (id, cell, func, arg) => id == "A1" ? "S1C1" : "S1C2", "", 0);

            var args = Json(node)["value"]["arguments"];
            Assert.Equal("ADDITION", (string)args["type"]);
            Assert.Equal("S1C1", (string)args["values"][0]["value"]);
            var product = args["values"][1]["value"]["arguments"];
            Assert.Equal("MULTIPLICATION", (string)product["type"]);
            Assert.Equal("cluster", (string)product["values"][0]["type"]);
            Assert.Equal("S1C2", (string)product["values"][0]["value"]);
            Assert.Equal(2m, (decimal)product["values"][1]["value"]);
        }

        [Theory]
        [InlineData("1+2*3", "7")]
        [InlineData("IF(3>2,\"x\",\"y\")", "x")]
        [InlineData("ROUND(10/4,1)", "2.5")]
        public void Formula_evaluates(string formula, string expected)
        {
            Assert.Equal(expected, Parse(formula).Evaluate().GetResultString());
        }

        [Theory]
        [InlineData("1++2", "（++）")]
        [InlineData("FOO(1)", "（foo）")]
        [InlineData("SUM(1", "CloseParen expected")]
        public void Formula_that_cannot_be_converted_is_refused(string formula, string message)
        {
            var e = Assert.Throws<ParseException>(() => Parse(formula));
            Assert.Contains(message, e.Message);
        }

        [Fact]
        public void Logical_operand_of_division_gives_ref_error()
        {
            Assert.Equal("#REF.10001", (string)Json(Parse("OR(1,2)/2")));
        }

        [Fact]
        public void Quoted_sheet_reference_is_read_as_one_identifier()
        {
            // CalculateUtil lexes every formula first (DebugOutLexicalInformation), so a quoted sheet name must not hang it.
            string id = null;
            var lexing = new System.Threading.Thread(() => id = (string)new CalculateLexer("'Sheet 1'!A1").GetToken().Value);
            lexing.Start();
            bool done = lexing.Join(5000);
            if (!done) lexing.Abort();
            Assert.True(done);
            Assert.Equal("'Sheet 1'!A1", id);
        }

        [Fact]
        public void Decimal_number_keeps_its_point_under_a_comma_culture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5m, (decimal)Json(Parse("1.5"))["value"]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void If_with_omitted_branch_prints_its_tree()
        {
            // CalculateUtil prints the tree after building the JSON; a throw there turns the formula into "#REF".
            new CalculateParser().DebugOutParsingInformation(Parse("IF(1>0,,2)"), "IF(1>0,,2)");
        }

        [Theory]
        [InlineData("EDATE(43831,1)", "43862")]
        [InlineData("SQRT(9)", "3")]
        [InlineData("IF(1>0,10,0)>9", "True")]
        public void Function_evaluates_to_its_value(string formula, string expected)
        {
            Assert.Equal(expected, Parse(formula).Evaluate().GetResultString());
        }

        [Fact]
        public void Division_by_zero_gives_no_value()
        {
            Assert.Null(Parse("1/0").Evaluate());
        }

        [Theory]
        [InlineData("SUM(1,2,3)", "6")]
        [InlineData("AVERAGE(1,2)", "1.5")]
        [InlineData("MAX(1,5,3)", "5")]
        [InlineData("MAXA(1,5,3)", "5")]
        [InlineData("MIN(4,2,8)", "2")]
        [InlineData("MINA(4,2,8)", "2")]
        [InlineData("STDEV(2,4,6)", "2")]
        [InlineData("STDEVA(2,4,6)", "2")]
        [InlineData("STDEVP(2,4)", "1")]
        [InlineData("STDEVPA(2,4)", "1")]
        public void Aggregate_evaluates_over_its_arguments(string formula, string expected)
        {
            Assert.Equal(expected, Parse(formula).Evaluate().GetResultString());
        }

        [Theory]
        [InlineData("POWER(-8,0.5)")]
        [InlineData("POWER(10,30)")]
        [InlineData("STDEV(5)")]
        public void Result_without_a_number_gives_no_value(string formula)
        {
            Assert.Null(Parse(formula).Evaluate());
        }
    }
}

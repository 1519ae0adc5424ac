using System.Collections.Generic;
using Wellarix.BrilaTra.Biz.API.ClusterReplace;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// Cluster replacement (ClusterParameterBase.ToClusterParameter, as AutoGenerateBiz calls it with a definition's input
    /// parameters and the replaceConfig's key/value list): the validation rules of each cluster type.
    /// </summary>
    public class ClusterTests
    {
        static ClusterParameterBase Replace(string type, string original, params string[] update) =>
            ClusterParameterBase.ToClusterParameter(type, original, new List<string>(update));

        [Fact]
        public void InputNumericTakesValidValuesAndReportsInvalidOnes()
        {
            var p = Replace("InputNumeric", "Required=0;Maximum=100;Minimum=0;Decimal=1", "Maximum", "abc", "Decimal", "2", "Color", "Red");
            Assert.Equal(new[] { "invalid data : Maximum , abc" }, p.errorList);
            Assert.Contains("Maximum=100;Minimum=0;Decimal=2;", p.ParameterText);
            Assert.Contains("Color=255,0,0", p.ParameterText);
        }

        [Theory]
        [InlineData("InputNumeric", "Maximum=100;Minimum=0", "Minimum", "200")]          // minimum above maximum
        [InlineData("InputNumeric", "Maximum=100;Minimum=0", "AllowMaxValue", "150")]    // replacement limit outside the field range
        [InlineData("Numeric", "Minimum=0;Maximum=10;Stepping=3", "Selected", "4")]      // default not reachable by the steps
        public void InconsistentNumericRangesGiveFalse(string type, string original, string key, string value)
        {
            Assert.Equal("false", Replace(type, original, key, value).ParameterText);
        }

        [Fact]
        public void DecimalPlacesAreBounded()
        {
            Assert.Equal(new[] { "invalid data : Decimal , 15" }, Replace("Numeric", "", "Decimal", "15").errorList);
        }

        [Fact]
        public void NumberHoursAcceptsItsUnitsAndFormatsOnly()
        {
            var p = Replace("NumberHours", "", "TimeUnit", "Second", "InputType", "Formatted", "TimeFormat", "時/分");
            Assert.Equal(new[] { "invalid data : TimeUnit , Second", "invalid data : TimeFormat , 時/分" }, p.errorList);
            Assert.Contains("InputType=Formatted", p.ParameterText);
            Assert.Contains("TimeFormat=時間/分", p.ParameterText);
        }

        [Fact]
        public void ImageCustomSizeAppliesInSizeMode2()
        {
            Assert.Contains("IsOriginal=2;ImageSize=500", Replace("Image", "Required=1", "IsOriginal", "2", "ImageSize", "500").ParameterText);
            var p = Replace("Image", "IsOriginal=2", "ImageSize", "0");
            Assert.Equal(new[] { "invalid data : ImageSize , 0" }, p.errorList);
        }

        [Fact]
        public void UnknownTypeIsNotReplaced()
        {
            Assert.Null(Replace("Calculate", "Function=x", "Decimal", "1"));
        }
    }
}

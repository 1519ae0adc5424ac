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
        [InlineData("Numeric", "Minimum=0;Maximum=0.001;Decimal=2", "Stepping", "0.00001")] // step finer than the decimal places
        public void InconsistentNumericRangesGiveFalse(string type, string original, string key, string value)
        {
            Assert.Equal("false", Replace(type, original, key, value).ParameterText);
        }

        [Fact]
        public void TheInvalidMessageFlagReadsBackAsItWasSet()
        {
            // the getter writes the flag as 0/1; both the definition's text and the replaced value are read back
            const string original = "Maximum=100;Minimum=-10;AllowMinCanUse=1;AllowMinValue=-5;AllowMinInvalidMessage=1";
            Assert.Contains("AllowMinInvalidMessage=1", Replace("InputNumeric", original).ParameterText);
            var p = Replace("InputNumeric", "Maximum=100;Minimum=-10;AllowMaxCanUse=1;AllowMaxValue=90", "AllowMaxInvalidMessage", "1");
            Assert.Empty(p.errorList);
            Assert.Contains("AllowMaxInvalidMessage=1", p.ParameterText);
        }

        [Fact]
        public void NumericWritesEachKeyOnce()
        {
            string text = Replace("Numeric", "Minimum=0;Maximum=10;Stepping=1;Prefix=約").ParameterText;
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(text, "(^|;)Prefix="));
        }

        [Fact]
        public void AFilledMarkerKeepsItsLineWidthWhenAThickOneIsRefused()
        {
            var p = Replace("Check", "Marker=FillOval;LineWidth=1", "LineWidth", "2");
            Assert.Equal(new[] { "invalid data : LineWidth , 2" }, p.errorList);
            Assert.Contains("LineWidth=1", p.ParameterText);
        }

        [Fact]
        public void NumberHoursReportsANonNumericAllowedMinimum()
        {
            Assert.Equal(new[] { "invalid data : AllowMinValue , abc" }, Replace("NumberHours", "", "AllowMinValue", "abc").errorList);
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
            Assert.Contains("IsOriginal=2;ImageSize=320", Replace("Image", "IsOriginal=2;ImageSize=1280", "IsOriginal", "2", "ImageSize", "320").ParameterText);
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

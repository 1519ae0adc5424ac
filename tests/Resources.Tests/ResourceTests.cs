using System.Globalization;
using System.Reflection;
using System.Resources;
using ConMasDesigner.Domain.ValueDefinitions;
using Xunit;

namespace Resources.Tests
{
    // A resource class whose .resx is not embedded under the name its ResourceManager asks for
    // throws MissingManifestResourceException on the first read.
    public class ResourceTests
    {
        [Fact]
        public void CommonResource_ReadsKeyAsText_AlsoUnderAnotherCulture()
        {
            Assert.Equal("AutoNumbering", CommonResource.AutoNumbering);
            CommonResource.Culture = CultureInfo.GetCultureInfo("en");
            try
            {
                Assert.Equal("TableSetting", CommonResource.TableSetting);
            }
            finally
            {
                CommonResource.Culture = null;
            }
        }

        [Fact]
        public void CooperationTableResources_ManifestIsEmbedded()
        {
            var type = typeof(Wellarix.ConMasCooperationTable.ReportTableManager).Assembly
                .GetType("Wellarix.ConMasCooperationTable.Properties.Resources", true);
            var rm = (ResourceManager)type.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.NotNull(rm.GetResourceSet(CultureInfo.InvariantCulture, true, false));
        }
    }
}

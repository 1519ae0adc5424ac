using LibConMas.ImageDb;
using Xunit;

namespace LibConMas.Tests
{
    // A cluster's stored input parameter is read as ToClusterParameter reads it and written back through ParameterText.
    public class ClusterParameterTests
    {
        private static string SavedAgain(ClusterType type, string stored)
        {
            return ClusterParameter.ToClusterParameter(type, stored, null).ParameterText;
        }

        [Fact]
        public void FreeDraw_CustomImageSizeIsSavedAsRead()
        {
            string text = SavedAgain(ClusterType.FreeDraw, "IsOriginal=2;ImageSize=640;IsOriginalWhole=2;WholeImageSize=320");
            Assert.Contains("ImageSize=640", text);
            Assert.Contains("WholeImageSize=320", text);
        }

        [Fact]
        public void TimeCalculate_LimitsGivenByClusterAreSavedAgain()
        {
            string text = SavedAgain(ClusterType.TimeCalculate, "Maximum=;MaxCluster=3;Minimum=;MinCluster=4");
            Assert.Contains("MaxCluster=3", text);
            Assert.Contains("MinCluster=4", text);
        }

        [Fact]
        public void TruncateZeroMode_IsSavedAgain()
        {
            Assert.Contains("TruncateZeroMode=1", SavedAgain(ClusterType.Numeric, "TruncateZeroMode=1"));
            Assert.Contains("TruncateZeroMode=1", SavedAgain(ClusterType.NumberHours, "TruncateZeroMode=1"));
            Assert.Contains("TruncateZeroMode=1", SavedAgain(ClusterType.MCNCalculate, "TruncateZeroMode=1"));
        }

        [Fact]
        public void EdgeOcr_NumericFlagAndFrontCameraAreSavedAgain()
        {
            string text = SavedAgain(ClusterType.EdgeOCR, "IsNumeric=1;DefaultCamera=1");
            Assert.Contains("IsNumeric=1", text);
            Assert.Contains("DefaultCamera=1", text);
        }

        [Fact]
        public void Permission_DefaultGrantsNoGroupWriteNorGuestRights()
        {
            Assert.Equal(0, new Permission().Value & (Permission.GroupWrite | Permission.GuestRead | Permission.GuestWrite));
        }

        [Fact]
        public void NumberHours_ReportsItsOwnClusterType()
        {
            Assert.Equal(ClusterType.NumberHours, ClusterParameter.ToClusterParameter(ClusterType.NumberHours, "", null).ClusterType);
        }

        [Fact]
        public void DividedDeviceCode_NewOnePointsAtNoParent()
        {
            var code = new DividedDeviceCode();
            Assert.Equal(-1, code.ParentSheetNo);
            Assert.Equal(-1, code.ParentIndex);
        }
    }
}

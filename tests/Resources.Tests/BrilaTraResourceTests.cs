using Wellarix.BrilaTra.Biz.API.APIResources;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Properties.IRViewResources;
using Xunit;

namespace Resources.Tests
{
    public class BrilaTraResourceTests
    {
        [Fact]
        public void IRResource_ReadsTextAndKeyOnlyEntries()
        {
            Assert.Equal("図面番号", IRResource.SheetNo);
            Assert.Equal("DirectAppLinkage", IRResource.DirectAppLinkage);
            Assert.Equal("MSG_REQUIRED", IRResource.MSG_REQUIRED);
        }

        [Fact]
        public void OtherStringResources_ReadUnderTheirKeys()
        {
            Assert.Equal("AccountLogOn-title", IRViewResource.AccountLogOn_title);
            Assert.Equal("クラスタ更新時刻", BrilaTraResouces.ClusterEditTime);
        }

        [Fact]
        public void Resources_BitmapsAreReadable()
        {
            Assert.Equal(16, Wellarix.BrilaTra.Properties.Resources.applicantImage.Width);
        }
    }
}

using Wellarix.BrilaTra.Biz;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// The 009 client-setting jobs through the Biz classes the pages call.
    /// </summary>
    public class ClientSettingTests
    {
        // the test settings (no licence file there) are written before any setting is read
        static readonly string settings = LibraryDb.Settings;
        static ClientSettingTests() { }

        [Fact]
        public void EdgeOCRCertificateIsRefusedWithoutALicence()
        {
            var result = new EdgeOCRBiz().GetEdgeOCRCertificate(null);
            Assert.Equal("11050", result.Element("error").Element("code").Value);
        }
    }
}

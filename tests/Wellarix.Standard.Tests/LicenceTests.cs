using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;
using Wellarix.Standard.Util;
using Xunit;

namespace Wellarix.Standard.Tests
{
    /// <summary>The licence gate stays closed: no licence, or one that can't be decrypted.</summary>
    public class LicenceTests
    {
        // app.config's ClientSettings, as LicenseManager resolves it.
        static readonly string LicenceFolder = Path.GetFullPath("licence-test");

        [Fact]
        public void CheckExpirationIsFalseWithoutLicence()
        {
            Assert.False(File.Exists(Path.Combine(LicenceFolder, Utility.FILE_LICENSE)));

            Assert.False(Utility.CheckExpiration());
        }

        [Fact]
        public void LicenceThatCannotBeDecryptedIsRefused()
        {
            Directory.CreateDirectory(LicenceFolder);
            string path = Path.Combine(LicenceFolder, Utility.FILE_LICENSE);
            // Base64 text, but not the DES form of the licence key.
            new XElement("ConMas", new XElement("license", Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }))).Save(path);
            try
            {
                Assert.Throws<CryptographicException>(() => new LicenseManager(path));
                Assert.False(Utility.CheckExpiration());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

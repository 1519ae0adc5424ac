using System;
using System.IO;
using ConMasManager.Controllers;
using Wellarix.Standard.Util;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Sign-in (Account/LogOn) stays behind the licence.</summary>
    public class AccountTests
    {
        [Fact]
        public void LogOnIsRefusedWithoutLicence()
        {
            string licence = Path.Combine(Path.GetFullPath("licence-test"), Utility.FILE_LICENSE);
            Assert.False(File.Exists(licence));

            // MVC builds the controller for GET and POST LogOn alike; its constructor reads the licence,
            // so no sign-in runs and the request ends in the error.
            // the constructor reads the signed-in user's roles (HttpContext.Current.User) before the licence
            ManagerDb.SignIn("accounttest");
            try
            {
                var ex = Assert.Throws<FileNotFoundException>(() => new AccountController());
                Assert.EndsWith(Utility.FILE_LICENSE, ex.FileName);
            }
            finally
            {
                ManagerDb.SignOut();
            }
        }
    }
}

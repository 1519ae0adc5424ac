using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace ConMasWeb.Tests
{
    /// <summary>
    /// The two apps as served by scripts/start-web.sh (fastcgi-mono-server4 behind nginx on 127.0.0.1:8080).
    /// Started here when nothing answers yet, and stopped again afterwards.
    /// </summary>
    public class HostingTests : IDisposable
    {
        const string Base = "http://127.0.0.1:8080/";
        static readonly string Top = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly bool started;

        public HostingTests()
        {
            if (!Answers())
            {
                Script("");
                started = true;
            }
        }

        public void Dispose()
        {
            if (started) Script("stop");
        }

        static void Script(string args)
        {
            var psi = new ProcessStartInfo("bash", "\"" + Path.Combine(Top, "scripts/start-web.sh") + "\" " + args) { UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        static bool Answers()
        {
            try { Get("ConMasWeb/Rests/Error.htm"); return true; }
            catch (WebException) { return false; }
        }

        static string Get(string path)
        {
            using (var web = new WebClient()) return web.DownloadString(Base + path);
        }

        static XElement Post(string path, NameValueCollection form)
        {
            using (var web = new WebClient())
                return XElement.Parse(Encoding.UTF8.GetString(web.UploadValues(Base + path, form)));
        }

        [Fact]
        public void WithoutLicenceEveryPageAnswersTheExpiryError()
        {
            // 009: the client's command goes through the dispatcher to Login.aspx, which stops at the licence check
            var web = Post("ConMasWeb/Rests/ConMasIReporter.aspx", new NameValueCollection {
                { "command", "Login" }, { "user", "u" }, { "password", "p" }, { "client", "Designer" }, { "terminalId", "t" }, { "version", "1.0.0" } });
            Assert.Equal("-1", (string)web.Element("error").Element("code"));
            Assert.Equal("Expiration", (string)web.Element("error").Element("remarks").Element("remark"));

            var api = Post("ConMasAPI/Rests/Login.aspx", new NameValueCollection { { "user", "u" }, { "password", "p" } });
            Assert.Equal("-1", (string)api.Element("error").Element("code"));
            Assert.Equal("Expiration", (string)api.Element("error").Element("remarks").Element("remark"));

            // a command the mapping doesn't know answers code 1; the connection test page echoes the query
            var unknown = Post("ConMasWeb/Rests/ConMasIReporter.aspx", new NameValueCollection { { "command", "NoSuchCommand" } });
            Assert.Equal("1", (string)unknown.Element("error").Element("code"));
            Assert.Equal("1", (string)XElement.Parse(Get("ConMasWeb/Rests/Test/GetTest.aspx?a=1")).Element("a"));
        }
    }
}

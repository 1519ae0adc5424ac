using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LibConMas.Utility;
using Xunit;

namespace LibConMas.Tests
{
    public class ConMasWebClientTests
    {
        // Answers one POST on 127.0.0.1 with the given XML and hands back the form the client sent.
        private static async Task<string> AnswerOnce(HttpListener listener, string xml)
        {
            var context = await listener.GetContextAsync();
            string form;
            using (var reader = new StreamReader(context.Request.InputStream)) form = reader.ReadToEnd();
            byte[] body = Encoding.UTF8.GetBytes(xml);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return form;
        }

        // Starts a listener on a free 127.0.0.1 port, answers one POST with the given XML, and hands the client's server URL
        // to the call; gives back the form the client sent.
        private static string Serve(string xml, System.Action<string> call)
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                var server = AnswerOnce(listener, xml);
                call($"http://127.0.0.1:{port}/ConMasWeb/Rests/ConMasIReporter.aspx");
                return server.Result;
            }
        }

        [Fact]
        public void Logon_PostsCommandAndReadsExpiredPassword()
        {
            string form = Serve("<conmas><loginResult><code>0</code></loginResult><passwordSetting><passwordExpiration>1</passwordExpiration></passwordSetting></conmas>", url =>
            {
                var client = new ConMasWebClient { ServerUrl = url, Command = "Login", UserId = "u1", Password = "p1", TermId = "T1" };
                Assert.Equal(-79909, client.RequestLogon());
            });
            Assert.Contains("command=Login", form);
            Assert.Contains("user=u1", form);
            Assert.Contains("authenticationType=0", form);
        }

        // the designer's master pickers (MainWindow.UserGroupList) ask GetUserInfo; an error answer gives -99909 and its code
        [Fact]
        public void UserData_ErrorAnswerGivesItsCode()
        {
            Serve("<conmas><error><code>11040</code><message>licence</message></error></conmas>", url =>
                Assert.Equal(new[] { -99909, 11040 }, new ConMasWebClient { ServerUrl = url, Command = "GetUserInfo" }.RequestUserData()));
        }
    }
}

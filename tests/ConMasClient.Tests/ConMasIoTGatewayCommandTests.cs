using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ConMasClient.Common;
using Xunit;

namespace ConMasClient.Tests
{
    // The blocking GET of the IoT gateway commands, against a local listener.
    public class ConMasIoTGatewayCommandTests
    {
        private class Command : ConMasIoTGatewayCommandBase
        {
            public HttpResponseMessage Get(string url) => ExecuteGet(url, "abc");
        }

        [Fact]
        public void Get_is_sent_to_the_url_passed_in_with_the_bearer_token()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string root = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            try
            {
                var served = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath + " " + context.Request.Headers["Authorization"]);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                ConMasIoTGatewayCommandBase.BaseCommandURL = root + "base";

                var response = new Command().Get(root + "fields");

                Assert.Equal("/fields Bearer abc", response.Content.ReadAsStringAsync().Result);
                served.Wait();
            }
            finally
            {
                listener.Close();
            }
        }
    }
}

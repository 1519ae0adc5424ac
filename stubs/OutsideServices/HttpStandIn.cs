// Stand-in for the outside services: the HTTP side. Each request is kept by the Recorder, then handed to the first
// handler that answers its path (OAuth/OpenID, mail APIs, Google Drive, Box, then the plain REST store).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public interface IHandler
    {
        /// <summary>The answer, or null when the path is not this handler's.</summary>
        Resp Handle(Req r);
    }

    public class Req
    {
        public string Method;
        public string Path;
        public NameValueCollection Query;
        public NameValueCollection Headers;
        public byte[] Body;
        public string ContentType => Headers["Content-Type"] ?? "";
        public string Text => Encoding.UTF8.GetString(Body);
        public string this[string name] => Query[name];

        public string[] Segments => Path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        public NameValueCollection Form()
        {
            var form = HttpUtility.ParseQueryString(ContentType.StartsWith("application/x-www-form-urlencoded") ? Text : "");
            // client id and secret may come as HTTP Basic instead of form fields
            var auth = Headers["Authorization"];
            if (auth != null && auth.StartsWith("Basic "))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new[] { ':' }, 2);
                if (form["client_id"] == null) form["client_id"] = Uri.UnescapeDataString(pair[0]);
                if (form["client_secret"] == null && pair.Length > 1) form["client_secret"] = Uri.UnescapeDataString(pair[1]);
            }
            return form;
        }

        public JObject Json()
        {
            if (Body.Length == 0) return new JObject();
            return JObject.Parse(Text);
        }

        public string Bearer
        {
            get
            {
                var auth = Headers["Authorization"];
                if (auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return auth.Substring(7).Trim();
                return Query["access_token"];
            }
        }
    }

    public class Resp
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public static Resp Json(JToken body, int status = 200)
        {
            return new Resp { Status = status, Body = Encoding.UTF8.GetBytes(body.ToString(Formatting.Indented)) };
        }

        public static Resp Html(string html, int status = 200)
        {
            return new Resp { Status = status, ContentType = "text/html; charset=utf-8", Body = Encoding.UTF8.GetBytes(html) };
        }

        public static Resp Bytes(byte[] body, string contentType)
        {
            return new Resp { ContentType = contentType ?? "application/octet-stream", Body = body };
        }

        public static Resp Redirect(string location)
        {
            var r = new Resp { Status = 302, ContentType = "text/plain" };
            r.Headers["Location"] = location;
            return r;
        }

        public static Resp Empty(int status)
        {
            return new Resp { Status = status, ContentType = null };
        }

        public static Resp Error(int status, string error, string description)
        {
            return Json(new JObject { ["error"] = error, ["error_description"] = description }, status);
        }
    }

    public class HttpStandIn
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Recorder recorder;
        private readonly IHandler[] handlers;
        private readonly object gate = new object();

        public HttpStandIn(string baseUrl, Recorder recorder, IHandler[] handlers)
        {
            this.recorder = recorder;
            this.handlers = handlers;
            listener.Prefixes.Add(baseUrl + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "http" }.Start();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            Resp resp;
            try
            {
                var raw = ctx.Request;
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    raw.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                // Google's client sends gzip bodies; the request is kept and read unpacked
                if ((raw.Headers["Content-Encoding"] ?? "").Contains("gzip"))
                {
                    using (var gz = new GZipStream(new MemoryStream(body), CompressionMode.Decompress))
                    using (var ms = new MemoryStream())
                    {
                        gz.CopyTo(ms);
                        body = ms.ToArray();
                    }
                }
                var req = new Req
                {
                    Method = raw.HttpMethod,
                    Path = Uri.UnescapeDataString(raw.Url.AbsolutePath),
                    Query = HttpUtility.ParseQueryString(raw.Url.Query),
                    Headers = raw.Headers,
                    Body = body,
                };
                recorder.SaveRequest(req.Method, raw.Url.PathAndQuery, raw.Headers, body);
                resp = null;
                // one request at a time against the stored state
                lock (gate)
                {
                    foreach (var h in handlers)
                    {
                        resp = h.Handle(req);
                        if (resp != null) break;
                    }
                }
                resp = resp ?? Resp.Error(404, "not_found", req.Method + " " + req.Path);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                resp = Resp.Error(400, "bad_request", ex.Message);
            }

            try
            {
                var o = ctx.Response;
                o.StatusCode = resp.Status;
                if (resp.ContentType != null) o.ContentType = resp.ContentType;
                foreach (var h in resp.Headers) o.Headers[h.Key] = h.Value;
                o.ContentLength64 = resp.Body.Length;
                if (resp.Body.Length > 0) o.OutputStream.Write(resp.Body, 0, resp.Body.Length);
                o.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }
    }
}

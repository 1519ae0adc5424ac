using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Masters.Tests
{
    /// <summary>
    /// A signed-in user on the CI database and the request the 004 pages hand to the master Biz classes (after their licence
    /// check): parameters and one uploaded file. Tests remove the rows they make.
    /// </summary>
    public class MasterDb : IDisposable
    {
        static readonly string Settings = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../SettingFiles/xml")) + "/";
        public readonly string User = "m" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly ConnectionManager Cm;

        static MasterDb()
        {
            // written only when it differs: Mono reloads the configuration when the file changes under it
            string local = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), "tests.local.config");
            string text = new XElement("appSettings", new XElement("add", new XAttribute("key", "ClientSettings"), new XAttribute("value", Settings))).ToString();
            if (!System.IO.File.Exists(local) || System.IO.File.ReadAllText(local) != text) System.IO.File.WriteAllText(local, text);
        }

        public MasterDb()
        {
            Cm = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString);
            Cm.GetConnection().Open();
        }

        public void Dispose() => Cm.Dispose();

        public T Biz<T>() where T : BaseBiz, new()
        {
            var biz = new T();
            biz.Initialize(Cm);
            return biz;
        }

        public object Scalar(string sql, params object[] args)
        {
            using (DbCommand com = DbFactory.CreateCommand())
            {
                com.Connection = Cm.GetConnection();
                com.CommandText = sql;
                for (int i = 0; i < args.Length; i++) com.Parameters.Add(DbFactory.CreateParameter("p" + i, args[i]));
                return com.ExecuteScalar();
            }
        }

        /// <summary>The request: query parameters, and the upload (UTF-8 text) when given. No System.Web runtime is started
        /// (under Mono that swaps the configuration for the web one), so the context wraps an uninitialised HttpContext.</summary>
        public ConMasHttpContext Context(string query, string upload = null)
        {
            var context = (HttpContext)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(HttpContext));
            return new Ctx(context, new UserInfo { UserId = User }, new Req(Parse(query), upload == null ? null : Encoding.UTF8.GetBytes(upload)));
        }

        // (HttpUtility would start System.Web's configuration too)
        static NameValueCollection Parse(string query)
        {
            var values = new NameValueCollection();
            foreach (var pair in query.Split('&'))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                values.Add(Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty);
            }
            return values;
        }

        class Ctx : ConMasHttpContext
        {
            readonly HttpRequestBase request;
            readonly HttpResponseBase response = new Resp();
            public Ctx(HttpContext c, UserInfo u, HttpRequestBase request) : base(c, u) { this.request = request; }
            public override HttpRequestBase Request => request;
            public override HttpResponseBase Response => response;
        }

        class Req : HttpRequestBase
        {
            readonly NameValueCollection query;
            readonly Files files;
            public Req(NameValueCollection query, byte[] upload) { this.query = query; files = new Files(upload); }
            public override NameValueCollection Params => query;
            public override NameValueCollection QueryString => query;
            public override string this[string key] => query[key];
            public override HttpFileCollectionBase Files => files;
            public override string UserHostAddress => "127.0.0.1";
        }

        class Resp : HttpResponseBase
        {
            public override string ContentType { get; set; }
            public override Encoding ContentEncoding { get; set; }
        }

        class Files : HttpFileCollectionBase
        {
            readonly byte[] upload;
            public Files(byte[] upload) { this.upload = upload; }
            public override int Count => upload == null ? 0 : 1;
            public override HttpPostedFileBase this[int index] => new Posted(upload);
        }

        class Posted : HttpPostedFileBase
        {
            readonly byte[] data;
            public Posted(byte[] data) { this.data = data; }
            public override Stream InputStream => new MemoryStream(data);
        }
    }
}

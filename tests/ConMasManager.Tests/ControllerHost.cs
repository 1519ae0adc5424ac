using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace ConMasManager.Tests
{
    /// <summary>
    /// 画面のコントローラをサイトの外で動かす: セッション・要求・応答だけを持つ HttpContextBase を渡す(フィルタは通らない =
    /// ライセンス確認とサインインの後ろから始める)。利用者は ManagerDb.SignIn で HttpContext.Current にも置く。
    /// </summary>
    internal static class ControllerHost
    {
        // 画面が捕まえてログにだけ書いた例外を、失敗したテストの説明に出すため
        private static readonly log4net.Appender.MemoryAppender Log = StartLog();

        private static log4net.Appender.MemoryAppender StartLog()
        {
            var appender = new log4net.Appender.MemoryAppender { Threshold = log4net.Core.Level.Error };
            log4net.Config.BasicConfigurator.Configure(appender);
            return appender;
        }

        /// <summary>サイトのログに書かれた誤り(最後に読んでから)</summary>
        public static string LoggedErrors()
        {
            var events = Log.PopAllEvents();
            return string.Join("\n", Array.ConvertAll(events, e => e.RenderedMessage + " " + e.ExceptionObject));
        }

        public static T Attach<T>(T controller, NameValueCollection form = null, HttpSessionStateBase session = null, IDictionary<string, HttpPostedFileBase> files = null) where T : Controller
        {
            var context = new Context(session ?? new Session(), new Request(form ?? new NameValueCollection(), files == null ? null : new Files(files)));
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            controller.Url = new UrlHelper(new RequestContext(context, new RouteData()), new RouteCollection());
            return controller;
        }

        /// <summary>
        /// 画面のフォーム(Attach の form: 項目名→値)を送る: サイトと同じく MVC のモデルバインダー(DefaultModelBinder と検証)で
        /// アクションの引数を作って呼ぶ。post が false ならリンク(GET)。フィルタは通らない。
        /// </summary>
        public static ActionResult Submit(Controller controller, string action, bool post = true)
        {
            ((Request)controller.Request).Method = post ? "POST" : "GET";
            controller.ValueProvider = new NameValueCollectionValueProvider(controller.Request.Form, CultureInfo.CurrentCulture);
            return new Invoker().Invoke(controller.ControllerContext, new ReflectedControllerDescriptor(controller.GetType()).FindAction(controller.ControllerContext, action));
        }

        private class Invoker : ControllerActionInvoker
        {
            public ActionResult Invoke(ControllerContext context, ActionDescriptor action) => InvokeActionMethod(context, action, GetParameterValues(context, action));
        }

        private class Context : HttpContextBase
        {
            private readonly HttpSessionStateBase session;
            private readonly HttpRequestBase request;
            private readonly HttpResponseBase response = new Response();
            private readonly IDictionary items = new Hashtable();

            public Context(HttpSessionStateBase session, HttpRequestBase request) { this.session = session; this.request = request; }
            public override HttpSessionStateBase Session => session;
            public override HttpRequestBase Request => request;
            public override HttpResponseBase Response => response;
            public override IDictionary Items => items;
            public override IPrincipal User { get => HttpContext.Current?.User; set { } }
            public override HttpServerUtilityBase Server { get; } = new Server();
            // 画面が ConMasHttpContext に渡すアプリケーション: HttpContext.Current(ManagerDb.SignInWithRequest で要求を持つ)のもの
            public override object GetService(Type serviceType)
            {
                if (serviceType != typeof(HttpApplication)) return null;
                var application = new HttpApplication();
                typeof(HttpApplication).GetField("context", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(application, HttpContext.Current);
                return application;
            }
        }

        public class Session : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();
            public override object this[string name] { get => values.TryGetValue(name, out var v) ? v : null; set => values[name] = value; }
            public override void Add(string name, object value) => values[name] = value;
            public override void Remove(string name) => values.Remove(name);
            public override void Clear() => values.Clear();
            public override void RemoveAll() => values.Clear();
            public override int Count => values.Count;
            public override string SessionID => "test";
        }

        private class Request : HttpRequestBase
        {
            private readonly NameValueCollection form;
            private readonly HttpFileCollectionBase files;
            public Request(NameValueCollection form, HttpFileCollectionBase files) { this.form = form; this.files = files; }
            public override NameValueCollection Form => form;
            public override NameValueCollection QueryString => form;
            public override NameValueCollection Params => form;
            public override string this[string key] => form[key];
            public override NameValueCollection Headers { get; } = new NameValueCollection();
            public override HttpCookieCollection Cookies { get; } = new HttpCookieCollection();
            public override HttpFileCollectionBase Files => files;
            public override string UserHostName => "127.0.0.1";
            public override string UserHostAddress => "127.0.0.1";
            public string Method = "POST";
            public override string HttpMethod => Method;
            public override string ApplicationPath => "/ConMasManager";
            public override string AppRelativeCurrentExecutionFilePath => "~/";
            public override string PathInfo => "";
            public override Uri Url => new Uri("http://127.0.0.1:8080/ConMasManager/");
            public override bool IsLocal => true;
            public override HttpBrowserCapabilitiesBase Browser { get; } = new HttpBrowserCapabilitiesWrapper(new HttpBrowserCapabilities { Capabilities = new Hashtable { { "browser", "Chrome" }, { "majorversion", "120" } } });
        }

        /// <summary>要求に載せるファイル(Request.Files[0]、[1] …。名前は "0"、"1" …)</summary>
        public static IDictionary<string, HttpPostedFileBase> Uploads(params HttpPostedFileBase[] files)
        {
            var uploads = new Dictionary<string, HttpPostedFileBase>();
            for (int i = 0; i < files.Length; i++) uploads.Add(i.ToString(), files[i]);
            return uploads;
        }

        /// <summary>送信されたファイル(名前・種類・中身。ASP.NET の入力ストリームのように、閉じても読み直せる)</summary>
        public class PostedFile : HttpPostedFileBase
        {
            private readonly byte[] content;
            public PostedFile(string fileName, string contentType, byte[] content) { FileName = fileName; ContentType = contentType; this.content = content; InputStream = new KeptStream(content); }
            public override string FileName { get; }
            public override string ContentType { get; }
            public override int ContentLength => content.Length;
            public override Stream InputStream { get; }
            public override void SaveAs(string filename) => File.WriteAllBytes(filename, content);

            private sealed class KeptStream : MemoryStream
            {
                public KeptStream(byte[] data) : base(data) { }
                public override void Close() { Position = 0; }
            }
        }

        private class Files : HttpFileCollectionBase
        {
            private readonly IDictionary<string, HttpPostedFileBase> files;
            public Files(IDictionary<string, HttpPostedFileBase> files) { this.files = files; }
            public override HttpPostedFileBase this[string name] => files.TryGetValue(name, out var file) ? file : null;
            public override HttpPostedFileBase this[int index] => new List<HttpPostedFileBase>(files.Values)[index];
            public override string[] AllKeys => new List<string>(files.Keys).ToArray();
            public override int Count => files.Count;
            public override HttpPostedFileBase Get(string name) => this[name];
            public override HttpPostedFileBase Get(int index) => this[index];
            public override IEnumerator GetEnumerator() => AllKeys.GetEnumerator();
        }

        /// <summary>Server.MapPath(シート保存などが使う)はテストの出力フォルダを返す</summary>
        private class Server : HttpServerUtilityBase
        {
            public override string MapPath(string path) => AppDomain.CurrentDomain.BaseDirectory;
        }

        private class Response : HttpResponseBase
        {
            public override Stream OutputStream { get; } = new MemoryStream();
            public override HttpCookieCollection Cookies { get; } = new HttpCookieCollection();
            public override string ApplyAppPathModifier(string virtualPath) => virtualPath;
            public override NameValueCollection Headers { get; } = new NameValueCollection();
            public override string ContentType { get; set; }
            public override int StatusCode { get; set; } = 200;
            public override void AddHeader(string name, string value) => Headers[name] = value;
            public override void AppendHeader(string name, string value) => Headers[name] = value;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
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

        public static T Attach<T>(T controller, NameValueCollection form = null, HttpSessionStateBase session = null) where T : Controller
        {
            var context = new Context(session ?? new Session(), new Request(form ?? new NameValueCollection()));
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            controller.Url = new UrlHelper(new RequestContext(context, new RouteData()), new RouteCollection());
            return controller;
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
            public Request(NameValueCollection form) { this.form = form; }
            public override NameValueCollection Form => form;
            public override NameValueCollection QueryString => form;
            public override NameValueCollection Params => form;
            public override string this[string key] => form[key];
            public override NameValueCollection Headers { get; } = new NameValueCollection();
            public override HttpCookieCollection Cookies { get; } = new HttpCookieCollection();
            public override HttpFileCollectionBase Files => null;
            public override string UserHostName => "127.0.0.1";
            public override string UserHostAddress => "127.0.0.1";
            public override string HttpMethod => "POST";
            public override string ApplicationPath => "/ConMasManager";
            public override string AppRelativeCurrentExecutionFilePath => "~/";
            public override string PathInfo => "";
            public override Uri Url => new Uri("http://127.0.0.1:8080/ConMasManager/");
            public override bool IsLocal => true;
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

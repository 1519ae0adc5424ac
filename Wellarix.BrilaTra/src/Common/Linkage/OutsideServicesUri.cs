using System;
using System.Configuration;

namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// 外部サービス(Google, Microsoft, Box, IWpro, Direct …)の接続先。
    /// appSettings "OutsideServicesBaseUri"(例: http://127.0.0.1:8090)が設定されている場合は、
    /// 各サービスのURLのスキームとホストをその値に置き換えます(検証環境用)。未設定なら元のURLのままです。
    /// </summary>
    public static class OutsideServicesUri
    {
        public static string Resolve(string url)
        {
            string baseUri = ConfigurationManager.AppSettings["OutsideServicesBaseUri"];
            if (string.IsNullOrEmpty(baseUri) || string.IsNullOrEmpty(url)) return url;
            var uri = new Uri(url);
            return baseUri.TrimEnd('/') + uri.PathAndQuery;
        }
    }
}

using System;
using System.Web;
using log4net;
using System.Configuration;
using Wellarix.BrilaTra.Common;


namespace ConMasAPI
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// ConMasAPI の全ページが使うロガー
        /// </summary>
        public static readonly ILog logger = LogManager.GetLogger("ConMasAPI");

        protected void Application_Start(object sender, EventArgs e)
        {
            // log4net の設定は Web.config の log4net セクションから読む
            log4net.Config.XmlConfigurator.Configure();

            //TLS1.2を有効化
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                                                               | System.Net.SecurityProtocolType.Tls11
                                                               | System.Net.SecurityProtocolType.Tls12;
        }

        protected void Session_End(object sender, EventArgs e)
        {
            // InProc のセッションはここでログオフを記録する(Logout はそれ以外のモードだけ自分で記録する)
            using (OperationLog log = new OperationLog())
            {
                log.LogOffApi(this.Session);
            }
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            //cookieをセキュア属性を追加する
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CookieSecure"]) &&
                ConfigurationManager.AppSettings["CookieSecure"].ToLower() == "true")
            {
                foreach (string cookie in Response.Cookies.AllKeys)
                {
                    if (cookie.ToLower().Equals("asp.net_sessionid"))
                    {
                        Response.Cookies[cookie].Secure = true;
                    }
                }
            }
        }
    }
}

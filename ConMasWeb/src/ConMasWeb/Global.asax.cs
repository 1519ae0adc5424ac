using System;
using System.Web;
using log4net;
using System.Configuration;
using System.IO;
using Wellarix.BrilaTra.Common;


namespace ConMasWeb
{
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Shared by every page and service endpoint in this application, which all log through
        /// this one "DashBoard" logger.
        /// </summary>
        public static readonly ILog logger = LogManager.GetLogger("DashBoard");

        protected void Application_Start(object sender, EventArgs e)
        {
            // log4net の設定は Web.config の log4net セクションから読む
            log4net.Config.XmlConfigurator.Configure();

            //TLS1.2を有効化
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                                                               | System.Net.SecurityProtocolType.Tls11
                                                               | System.Net.SecurityProtocolType.Tls12;

        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {
            // Session_End runs without a request, so only Session and configuration can be used
            // here; Request and Response are not available.
            logger.Info("start");

            //セッションテーブルを削除
            using (OperationLog log = new OperationLog())
            {
                // The logoff is recorded before the temporary files are removed, and the using
                // block disposes the log even when LogOffWeb throws.
                log.LogOffWeb(this.Session);
            }

            // 一時ファイルが存在する場合は削除
            try
            {
                string filePath = null;
                // Paths are built by appending to the "ClientSettings" setting, so that value must
                // end with a path separator. The get, set and per-session directory paths use
                // backslashes; the ConMasWeb_ and image paths use forward slashes.
                if (File.Exists(ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\get_{0}.xml", Session.SessionID)))
                {
                    // Each cleanup step has its own try block, so a failed delete is logged and
                    // the remaining files and directories are still attempted.
                    filePath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\get_{0}.xml", Session.SessionID);
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // エラーが起きても無視
                logger.Error("GetReport Temporary file delete error.", ex);
            }

            // 一時ファイルが存在する場合は削除
            try
            {
                string filePath = null;
                if (File.Exists(ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\set_{0}.xml", Session.SessionID)))
                {
                    filePath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\set_{0}.xml", Session.SessionID);
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // エラーが起きても無視
                logger.Error("SetReport Temporary file delete error.", ex);
            }

            // 一時ディレクトリが存在する場合は削除
            try
            {
                string filePath = null;
                if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\{0}", Session.SessionID)))
                {
                    filePath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\{0}", Session.SessionID);
                    // Recursive delete removes the session directory together with everything
                    // under it.
                    Directory.Delete(filePath, true);
                }
            }
            catch (Exception ex)
            {
                // エラーが起きても無視
                logger.Error("SetReport Temporary file delete error.", ex);
            }

            // 一時ディレクトリが存在する場合は削除
            try
            {
                string filePath = null;
                if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "temp/ConMasWeb_" + Session.SessionID))
                {
                    filePath = ConfigurationManager.AppSettings["ClientSettings"] + "temp/ConMasWeb_" + Session.SessionID;
                    Directory.Delete(filePath, true);
                }
            }
            catch (Exception ex)
            {
                // エラーが起きても無視
                logger.Error("Temporary file delete error.", ex);
            }

            // 一時ファイルが存在する場合は削除
            try
            {
                string filePath = null;
                if (File.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + string.Format("image_{0}.xml", Session.SessionID)))
                {
                    filePath = ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + string.Format("image_{0}.xml", Session.SessionID);
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                // エラーが起きても無視
                logger.Error("Temporary imageListFile delete error.", ex);
            }

            logger.Info("end");
        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            //cookieをセキュア属性を追加する
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CookieSecure"]) &&
                ConfigurationManager.AppSettings["CookieSecure"].ToLower() == "true")
            {
                // The session cookie is marked Secure only when the "CookieSecure" setting equals
                // "true", compared without case. Any other value, or a missing setting, leaves the
                // cookie as it is.
                if (Response.Cookies.Count > 0)
                {
                    foreach (string cookie in Response.Cookies.AllKeys)
                    {
                        // Only the ASP.NET session cookie is changed, matched without regard to
                        // case; all other cookies keep their attributes.
                        if (cookie.ToLower().Equals("asp.net_sessionid"))
                        {
                            Response.Cookies[cookie].Secure = true;
                        }
                    }
                }
            }
        }
    }
}

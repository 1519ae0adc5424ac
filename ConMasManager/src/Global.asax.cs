using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using log4net;

using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager {
    public class MvcApplication : System.Web.HttpApplication {

        public static readonly ILog logger = LogManager.GetLogger("ConMasManager");

        public static void RegisterGlobalFilters(GlobalFilterCollection filters) {
            filters.Add(new HandleErrorAttribute());
        }

        public static void RegisterRoutes(RouteCollection routes) {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Check Licenses
            Wellarix.Standard.Util.LicenseManager licenseManager = new Wellarix.Standard.Util.LicenseManager();
            if (licenseManager.FreeDrawOnly) {
                // Free Draw Only version
                routes.MapRoute(
                    "Default",                                              // Route name
                    "{controller}/{action}/{id}",                           // URL with parameters
                    new { controller = "FreeDrawOnly", action = "Index", id = UrlParameter.Optional }  // Parameter defaults
                );
            } else {
                // Normal version
                routes.MapRoute(
                    "Default",                                              // Route name
                    "{controller}/{action}/{id}",                           // URL with parameters
                    new { controller = "InputReport", action = "Index", id = UrlParameter.Optional }  // Parameter defaults
                );
                routes.MapRoute(
                    "Option",                                              // Route name
                    "{controller}/{action}/{id}",                           // URL with parameters
                    new { controller = "System", action = "Index", id = UrlParameter.Optional }  // Parameter defaults
                );
            }
        }

        protected void Application_Start() {
            AreaRegistration.RegisterAllAreas();

            RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
        }

        protected void Session_End(Object sender, EventArgs e) {
            logger.Info("start");
            using (OperationLog operationLog = new OperationLog()) {
                operationLog.LogOffManager(Session);
            }

            // The work directory of the session is deleted in Session_End.
            try {
                string sessionDirectory = Models.Common.GetSessionDirectory(Session.SessionID);
                if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + sessionDirectory)) {
                    Directory.Delete(ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + sessionDirectory, true);
                }
            } catch (Exception ex) {
                logger.Error("Temporary Directory delete error.", ex);
            }
            try {
                string sessionDirectory = Models.Common.GetSessionDirectory(Session.SessionID);
                if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + Session.SessionID)) {
                    Directory.Delete(ConfigurationManager.AppSettings["ClientSettings"] + "temp/" + Session.SessionID, true);
                }
            } catch (Exception ex) {
                logger.Error("Temporary Directory delete error.", ex);
            }
            try {
                string sessionDirectory = Models.Common.GetSessionDirectory(Session.SessionID);
                if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "temp/ConMasManager_" + Session.SessionID)) {
                    Directory.Delete(ConfigurationManager.AppSettings["ClientSettings"] + "temp/ConMasManager_" + Session.SessionID, true);
                }
            } catch (Exception ex) {
                logger.Error("Temporary Directory delete error.", ex);
            }
            logger.Info("end");
        }

        protected void Application_BeginRequest(object sender, EventArgs e) {
            try {
                // create an Identifier for each request
                // this can be used to differentiate logs of different threads
                // like Java's Thread.getId()
                HttpContext.Current.Items.Add("RequestIdentity", Path.GetRandomFileName());

                // Remove Response-Header 'Server' by setting the Key to an empty string
                if (ConfigurationManager.AppSettings["httpResponseHeaderClear"] != null && ConfigurationManager.AppSettings["httpResponseHeaderClear"].ToUpper() == "TRUE") {
                    Response.Headers.Remove("Server");
                    // and this disabled Response-Header additions like X-AspNetMvc-Version
                    System.Web.Mvc.MvcHandler.DisableMvcResponseHeader = true;
                }

                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["useBuddhistCalendar"]) && ConfigurationManager.AppSettings["useBuddhistCalendar"] == "0") {
                    if (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "th-TH") {
                        //Buddhist Calendar 使用停止
                        CultureInfo th = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                        th.DateTimeFormat.Calendar = new GregorianCalendar();
                        System.Threading.Thread.CurrentThread.CurrentCulture = th;
                    }
                }
            } catch (Exception ex) {
                logger.Error("Application_BeginRequest error.", ex);
            }
        }

        protected void Application_EndRequest(Object sender, EventArgs e) {
            // Set the sessionid cookie to the seccure attribute.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CookieSecure"]) && ConfigurationManager.AppSettings["CookieSecure"].ToLower() == "true") {
                if (Response.Cookies.Count > 0) {
                    foreach (string s in Response.Cookies.AllKeys) {
                        if (s.ToLower().Equals("asp.net_sessionid"))
                            Response.Cookies[s].Secure = true;
                    }
                }
            }
        }
    }
}

/*
 * Ends an API session. After the base page load it sets the manualLogout session value to
 * LogoutSuccess and abandons the session. It writes a logoff operation log only when session state
 * runs outside the process, then logs the host name and replies with CommonErrorGenerator's code 0
 * result. Failures are logged and answered with code 5 for a missing session or -1 otherwise.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Xml.Linq;
using System.Configuration;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;
using System.Web.Configuration;
using static Wellarix.BrilaTra.Common.OperationLogData;
using Wellarix.BrilaTra.Common;

namespace ConMasAPI.Rests
{
    public partial class Logout : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Logout()
        {
            // Cleared in the constructor, so it is already false when base.Page_Load runs.
            this.AuthenticAct = false;
        }

        /// <summary>
        /// Control load event handler.
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                // ユーザーが手動でログアウトした場合は manualLogout に 値:0 を代入する
                if (Session["manualLogout"] != null)
                    Session.Add("manualLogout", String.Empty);
                // Whatever the check above did, this assignment leaves the key holding
                // LogoutSuccess before the session is abandoned.
                Session["manualLogout"] = OperationLogoutContent.LogoutSuccess;
                // Abandon ends the session only after the request completes, so LogOffApi below
                // can still read Session.
                Session.Abandon();

                // The section must exist and be a SessionStateSection whose mode is not InProc. A
                // null or differently typed section skips the log, and so does InProc mode.
                if (ConfigurationManager.GetSection("system.web/sessionState") != null
                    && ConfigurationManager.GetSection("system.web/sessionState").GetType() == typeof(SessionStateSection)
                    && (((SessionStateSection)ConfigurationManager.GetSection("system.web/sessionState")).Mode != SessionStateMode.InProc))
                {
                    // Built without a connection manager, unlike the OperationLog in Login.
                    using (OperationLog opLog = new OperationLog())
                    {
                        opLog.LogOffApi(Session);
                    }
                }

                Global.logger.Info(this.Request.UserHostName);
                // Code 0 serves as the success reply.
                Response.Write(CommonErrorGenerator.GenerateError(0));
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, ex.ToString()));
            }
        }

        /// <summary>
        /// TEST用XML作成
        /// </summary>
        /// <returns></returns>
        private XElement MakeResultFromFile()
        {
            // Loads the fixed sample file GetDefinitionDetail.xml from the Files folder above the
            // page directory.
            string path = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetDefinitionDetail.xml";
            return XElement.Load(path);
        }

    }
}

/*
 * Logs the caller out. After the inherited load step it stores the Manual logout content value in
 * the session, abandons the session, and, when session state is kept outside the process, calls
 * OperationLog.LogOffWeb with the session. It then logs the host name and writes the M0000
 * no-error reply. The constructor clears AuthenticAct and sets DeleteCustomMasterSyncTerminal
 * before any page event runs.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.UI;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// Logout
    /// </summary>
    public class Logout : ConMasPage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Logout()
        {
            this.AuthenticAct = false;
            this.DeleteCustomMasterSyncTerminal = true;
        }

        #region Page_Load


        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (Session["manualLogout"] != null) Session.Add("manualLogout", string.Empty);
                // Abandon ends the session only when the request finishes, so this value and the
                // other session items are still readable when LogOffWeb receives the session
                // below.
                Session["manualLogout"] = OperationLogData.OperationLogoutContent.Manual;

                // ログアウト処理
                Session.Abandon();

                var sessionState = System.Configuration.ConfigurationManager.GetSection("system.web/sessionState") as SessionStateSection;
                // Session_End fires only for InProc session state, so for other modes this request
                // does the cleanup itself. A null section skips the cleanup.
                if (sessionState != null && sessionState.Mode != SessionStateMode.InProc)
                {
                    //　オンラインユーザ情報の削除
                    using (OperationLog ol = new OperationLog())
                    {
                        ol.LogOffWeb(Session);
                    }
                }

                Global.logger.Info(this.Request.UserHostName);
                // Written without ToString; Response.Write on the object writes its text form.
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR));

                return;
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0005_XML_FORMAT_ERROR, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                this.Response.Write(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0099_UNHANDLED_ERROR, "server error.").ToString());
            }
        }
        #endregion
        #region MakeResultFromFile
        private XElement MakeResultFromFile()
        {
            string myPath = this.Server.MapPath("./");
            myPath += @"..\Files\ConMasIReporter\TestSample\GetDefinitionDetail.xml";

            return XElement.Load(myPath);

        }
        #endregion
    }
}

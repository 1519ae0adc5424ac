/*
 * Registers the calling terminal. It passes the request's comment and useBiometrics values to
 * AuthManager.RegistTerminal and writes the result wrapped in a conmas element, answering session
 * loss with error 5 and other exceptions with -1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ConMasWeb.Rests;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using System.Xml.Linq;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// RegistTerminal の概要の説明です。
	/// </summary>
	public class RegistTerminal : Wellarix.BrilaTra.WebPage.ConMasPage
	{
		protected override void Page_Load(System.Object sender, System.EventArgs e)
		{
            // useBiometricsがnull（未送信）の場合、"0"が設定される
			try {
				base.Page_Load(sender,e);
                string useBiometrics = "0";
                // Any sent value, including an empty one, replaces the default as is.
                if (Request.Params["useBiometrics"] != null) useBiometrics = Request.Params["useBiometrics"];

				// The comment parameter is passed through unchanged and can be null when it is not
				// sent.
				Response.Write(new XElement("conmas", AuthManager.RegistTerminal(Request.Params["comment"], useBiometrics)).ToString());
			}catch (NoSessionException ex){
                Global.logger.Error(Request.UserHostName, ex);
				Response.Write(CommonErrorGenerator.GenerateError(5,"no session.").ToString());
			}catch (Exception ex){
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString()); 
			}
		}

	}
}

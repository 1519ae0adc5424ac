/*
 * Handles a request to register a definition: after base setup it confirms the terminal, lets
 * DefinitionBiz register using this page, and writes the returned value as text. Exceptions are
 * logged against the client host name and turned into error code 5 for a missing session or -1 for
 * others.
 */
using System;

using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Util;
using System.Xml.Linq;

namespace ConMasWeb.Rests
{
	/// <summary>
	/// RegistDefinition の概要の説明です。
	/// </summary>
	public class RegistDefinition : ConMasPage
	{

        public RegistDefinition()
        {
        }

        protected override void Page_Load(System.Object sender, System.EventArgs e)
        {
            try
            {

                // Called inside the try, so exceptions from base setup are also logged and
                // answered below.
                base.Page_Load(sender, e);


                //登録済み端末チェックを行う
                if ((int)AuthManager.CheckTerminal() != (int)Wellarix.BrilaTra.Auth.AuthManager.AUTH_TERMINAL.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }


                DefinitionBiz biz = (DefinitionBiz)CreateBizInstance(typeof(DefinitionBiz));
               
                Response.Write(biz.Regist(this).ToString());
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session.").ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }

        private XElement MakeResultFromFile()
        {
            // Builds a fixed sample file path relative to this page's parent folder and parses it;
            // a missing file throws.
            string filePath = Server.MapPath("./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";
            return XElement.Load(filePath);
        }

    }
}

/*
 * Registers a report's free-draw sheet through ReportBiz.RegistReportFreeDrawSheet, passing the
 * page, and writes its result as text. This happens only after the terminal check, which writes
 * error code 3 on failure. Errors map to code 5 for no session and code -1 otherwise.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Web;
using Wellarix.Standard.Auth;

namespace ConMasWeb.Rests
{
    public partial class RegistReportFreeDrawSheet : ConMasPage
    {
        public RegistReportFreeDrawSheet()
        {
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                if (this.AuthManager.CheckTerminal() != Wellarix.BrilaTra.Auth.AuthManager.CheckResult.OK)
                {
                    Response.Write(CommonErrorGenerator.GenerateError(3));
                    return;
                }

                ReportBiz biz = (ReportBiz)this.CreateBizInstance(typeof(ReportBiz));
                // The page itself is passed to the biz, and whatever it returns is written through
                // ToString.
                Response.Write(biz.RegistReportFreeDrawSheet(this).ToString());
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
    }
}

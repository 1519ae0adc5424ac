/*
 * Writes, as text, the authentication type that MeIdBiz returns for the current HTTP context. Any
 * exception is logged with the client host name and answered with a code -1 server error.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Web;

namespace ConMasWeb.Rests
{
    public partial class GetAuthenticationType : ConMasPage
    {
        public GetAuthenticationType()
        {
            // AuthenticAct is set to false before base.Page_Load runs, and this page makes no
            // terminal check.
            this.AuthenticAct = false;
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                MeIdBiz biz = (MeIdBiz)this.CreateBizInstance(typeof(MeIdBiz));

                Response.Write(biz.GetAuthenticationType(new HttpContextWrapper(this.Context)).ToString());
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error.").ToString());
            }
        }
    }
}

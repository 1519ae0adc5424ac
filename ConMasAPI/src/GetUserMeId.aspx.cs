/*
 * Writes the list that MeIdBiz.GetList builds from a context holding the current request and the
 * signed-in user, once the base page load succeeds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;

namespace ConMasAPI.Rests
{
    public partial class GetUserMeId : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                MeIdBiz bfUnit = (MeIdBiz)base.CreateBizInstance(typeof(MeIdBiz));
                ConMasHttpContext tmpContext = new ConMasHttpContext(this.Context, AuthManager.UserInfo);

                Response.Write(bfUnit.GetList(tmpContext));
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                // Both error replies here carry a fixed message such as "no session." rather than
                // the exception text, so the details reach only the log.
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session."));
            }
            catch (Exception ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(-1, "server error."));
            }
        }
    }
}

/*
 * Registers common data through CommonBiz.Regist, which is called with a ConMasHttpContext built
 * from the current request and AuthManager.UserInfo; the returned value goes to Response.Write as
 * is.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Util;
using Wellarix.Standard.Auth;

namespace ConMasAPI.Rests
{
    public partial class RegistCommon : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Kept inside the try, so a NoSessionException from the base load becomes a code-5
                // reply carrying the full exception text, and any other failure a code -1 reply.
                base.Page_Load(sender, e);
                CommonBiz bfUnit = (CommonBiz)base.CreateBizInstance(typeof(CommonBiz));
                ConMasHttpContext tmpContext = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                Response.Write(bfUnit.Regist(tmpContext));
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
    }
}

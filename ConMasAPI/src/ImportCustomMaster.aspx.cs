/*
 * Runs a custom-master import: ImportCustomMasterBiz.Import receives a context holding the HTTP
 * request and the signed-in user, and the string form of its result becomes the response. The base
 * page load runs first inside the try, so anything it throws is also turned into an error reply.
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
    public partial class ImportCustomMaster : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                ImportCustomMasterBiz bfUnit = (ImportCustomMasterBiz)base.CreateBizInstance(typeof(ImportCustomMasterBiz));
                ConMasHttpContext tmpContext = new ConMasHttpContext(this.Context, AuthManager.UserInfo);
                Response.Write(bfUnit.Import(tmpContext).ToString());
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(this.Request.UserHostName, ex);
                // ex.ToString() puts the exception type, message and stack trace into the code-5
                // reply.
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

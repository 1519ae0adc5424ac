/*
 * Updates definition input parameters. Unlike the other endpoints, it hands the page object itself
 * to DefinitionInputParameterBiz.RegistData rather than a ConMasHttpContext, and writes back the
 * result. Session errors and any other exception are logged with the caller's host name and
 * answered with their own error codes.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;

namespace ConMasAPI.Rests
{
    /// <summary>
    /// Update definition input parameter
    /// </summary>
    public class UpdateInputParameter : ConMasPage
    {
        public UpdateInputParameter()
        { }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {

                base.Page_Load(sender, e);
                DefinitionInputParameterBiz biz = (DefinitionInputParameterBiz)CreateBizInstance(typeof(DefinitionInputParameterBiz));

                // Passing the page gives RegistData the page itself, so it reads the request
                // through this object rather than through a wrapper.
                Response.Write(biz.RegistData(this));
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_AUTH_ERROR_SESSION_UNAUTHORIZED, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.ToString()));
            }
        }
    }
}

/*
 * Registers report label definitions through ReportLabelDefinitionBiz.Regist, which gets a
 * ConMasHttpContext made from the request context and AuthManager.UserInfo, and writes its
 * result's text out. Exceptions are logged with the client host name and returned as an
 * E_NOSEESION or E_FAIL_GENERAL error document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistReportLabelDefinition : ConMasPage
    {
        public RegistReportLabelDefinition() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                // Because base.Page_Load runs inside the try, any exception it raises is caught
                // and reported instead of escaping the page.
                base.Page_Load( sender , e );
                ReportLabelDefinitionBiz biz = ( ReportLabelDefinitionBiz ) CreateBizInstance( typeof( ReportLabelDefinitionBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION, createEx.ToString() ).ToString() );
            }
            catch ( Exception createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, createEx.ToString() ).ToString() );
            }
        }
    }
}

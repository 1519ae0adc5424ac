/*
 * Registers report references: ReportReferenceBiz.Regist receives a ConMasHttpContext built from
 * the request context and AuthManager.UserInfo, and its result's text is written out. A missing
 * session and any other exception are logged with the client host name and answered with an error
 * document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistReportReference : ConMasPage
    {
        public RegistReportReference() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                ReportReferenceBiz biz = ( ReportReferenceBiz ) CreateBizInstance( typeof( ReportReferenceBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                // Regist completes before the write, so when it throws, this method writes only
                // the error document.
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

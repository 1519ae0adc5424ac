/*
 * Registers user MeId data through MeIdBiz.Regist, which gets a ConMasHttpContext built from the
 * request context and AuthManager.UserInfo, and writes its result's text. Failures are logged with
 * the client host name and answered with an error document.
 */
using System;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasAPI.Rests
{
    public class RegistUserMeId : ConMasPage
    {
        public RegistUserMeId() : base()
        { }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                MeIdBiz biz = ( MeIdBiz ) CreateBizInstance( typeof( MeIdBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );

                Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                // Unlike the other pages, the error document carries a fixed message, not the
                // exception text; the full exception goes only to the log written above.
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION, "no session." ).ToString() );
            }
            catch ( Exception createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, "server error." ).ToString() );
            }
        }
    }
}

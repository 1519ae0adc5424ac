/*
 * Registers definition references through DefinitionReferenceBiz.Regist, which gets a
 * ConMasHttpContext built from the request context and AuthManager.UserInfo, and writes its
 * result's text to the response. Exceptions are logged with the client host name and turned into
 * an E_NOSEESION or E_FAIL_GENERAL error document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistDefinitionReference : ConMasPage
    {
        public RegistDefinitionReference() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                DefinitionReferenceBiz biz = ( DefinitionReferenceBiz ) CreateBizInstance( typeof( DefinitionReferenceBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                // Regist returns before anything is written, so when it throws, this method's only
                // output is the error document.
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

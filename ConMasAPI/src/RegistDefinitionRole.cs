/*
 * Registers definition roles: DefinitionRoleBiz.Regist receives a ConMasHttpContext wrapping the
 * request context and AuthManager.UserInfo, and its result's text is written out. A
 * NoSessionException and any other exception are each logged with the client host name and
 * answered with an error document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistDefinitionRole : ConMasPage
    {
        public RegistDefinitionRole() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                DefinitionRoleBiz biz = ( DefinitionRoleBiz ) CreateBizInstance( typeof( DefinitionRoleBiz ) );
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
                // createEx.ToString() puts the exception type, message and stack trace into the
                // error text sent back.
                Global.logger.Error( Request.UserHostName , createEx );
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL, createEx.ToString() ).ToString() );
            }
        }
    }
}

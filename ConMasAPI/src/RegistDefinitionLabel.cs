/*
 * Registers definition labels by passing a ConMasHttpContext, built from the request context and
 * AuthManager.UserInfo, to DefinitionLabelBiz.Regist and writing the result's text. A missing
 * session and any other exception are logged with the client host name and answered with an error
 * document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistDefinitionLabel : ConMasPage
    {
        public RegistDefinitionLabel() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                DefinitionLabelBiz biz = ( DefinitionLabelBiz ) CreateBizInstance( typeof( DefinitionLabelBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                // This catch has to precede the Exception catch, because C# rejects a catch for a
                // derived type placed after one for its base type.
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

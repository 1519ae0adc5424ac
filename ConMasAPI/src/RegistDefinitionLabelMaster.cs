/*
 * Registers definition label master data: DefinitionLabelMasterBiz.Regist gets a ConMasHttpContext
 * made from the request context and AuthManager.UserInfo, and its result's text is the response.
 * NoSessionException and all other exceptions are logged with the client host name and written
 * back as error documents.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistDefinitionLabelMaster : ConMasPage
    {
        public RegistDefinitionLabelMaster() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                // A direct cast, so any other returned type raises InvalidCastException, which the
                // general catch reports as E_FAIL_GENERAL.
                DefinitionLabelMasterBiz biz = ( DefinitionLabelMasterBiz ) CreateBizInstance( typeof( DefinitionLabelMasterBiz ) );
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

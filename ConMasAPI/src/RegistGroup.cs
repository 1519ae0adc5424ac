/*
 * Registers groups, choosing the business class from a common master setting read after the base
 * page load. Under API_MODE / MST_GROUP_KEY_MODE, the value "1" routes the request to GroupBizSys
 * and any other value to GroupBiz. Both branches build the same ConMasHttpContext from the request
 * context and AuthManager.UserInfo and write Regist's result as text. Exceptions are logged with
 * the client host name and answered with error documents.
 */
using System;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;

namespace ConMasAPI.Rests
{
    public class RegistGroup : ConMasPage
    {
        public RegistGroup() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );

                // The string == here is an exact ordinal match: "1" picks GroupBizSys, while "0",
                // " 1" or any other returned value falls to GroupBiz.
                if ( ConMasUtility.GetMstCommonValue( connectionManager , "API_MODE" , "MST_GROUP_KEY_MODE" , string.Empty ) == "1" )
                {
                    GroupBizSys biz = ( GroupBizSys ) CreateBizInstance( typeof( GroupBizSys ) );
                    ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                    Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
                }
                else
                {
                    GroupBiz biz = ( GroupBiz ) CreateBizInstance( typeof( GroupBiz ) );
                    ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                    Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
                }

            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                // A NoSessionException raised by either branch, or by the setting lookup, ends up
                // here, because everything after base.Page_Load sits in the same try.
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_NOSEESION , createEx.ToString() ).ToString() );
            }
            catch ( Exception createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                Response.Write( CommonErrorGenerator.GenerateError( Wellarix.BrilaTra.Biz.ErrorCodes.E_FAIL_GENERAL , createEx.ToString() ).ToString() );
            }
        }
    }
}

/*
 * Registers report labels: ReportLabelBiz.Regist receives a ConMasHttpContext wrapping the request
 * context and AuthManager.UserInfo, and its result's text is written to the response. A missing
 * session and any other exception are each logged with the client host name and answered with an
 * error document.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;

namespace ConMasAPI.Rests
{
    public class RegistReportLabel : ConMasPage
    {
        public RegistReportLabel() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );
                // The direct cast throws InvalidCastException on a mismatched type, which the
                // general catch reports as E_FAIL_GENERAL.
                ReportLabelBiz biz = ( ReportLabelBiz ) CreateBizInstance( typeof( ReportLabelBiz ) );
                ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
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

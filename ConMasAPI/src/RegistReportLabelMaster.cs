/*
 * Registers report label master data, choosing the business class from a common master setting
 * read after the base page load. Under API_MODE / MST_LABEL_REP_KEY_MODE, the value "1" selects
 * ReportLabelMasterBizSys and any other value selects ReportLabelMasterBiz. Both branches build an
 * identical ConMasHttpContext from the request context and AuthManager.UserInfo and write Regist's
 * result as text. Failures are logged with the client host name and answered with error documents.
 */
using System;

using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;

namespace ConMasAPI.Rests
{
    public class RegistReportLabelMaster : ConMasPage
    {
        public RegistReportLabelMaster() : base()
        {
        }

        protected override void Page_Load ( object sender , EventArgs e )
        {
            try
            {
                base.Page_Load( sender , e );

                // This is an exact, case-sensitive string match: a returned "1" takes the Sys
                // branch, while "0", "01" or anything else goes to ReportLabelMasterBiz.
                if ( ConMasUtility.GetMstCommonValue( connectionManager , "API_MODE" , "MST_LABEL_REP_KEY_MODE" , string.Empty ) == "1" )
                {
                    ReportLabelMasterBizSys biz = ( ReportLabelMasterBizSys ) CreateBizInstance( typeof( ReportLabelMasterBizSys ) );
                    ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                    Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
                }
                else
                {
                    ReportLabelMasterBiz biz = ( ReportLabelMasterBiz ) CreateBizInstance( typeof( ReportLabelMasterBiz ) );
                    ConMasHttpContext ConMasHttpContext = new ConMasHttpContext( Context , AuthManager.UserInfo );
                    Response.Write( biz.Regist( ConMasHttpContext ).ToString() );
                }

            }
            catch ( Wellarix.Standard.Auth.NoSessionException createEx )
            {
                Global.logger.Error( Request.UserHostName , createEx );
                // The setting lookup shares the try with both branches, so a NoSessionException
                // from any of them is reported here as E_NOSEESION.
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

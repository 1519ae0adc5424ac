/*
 * Returns a cluster value as a downloadable file. The request is first validated through
 * ClusterValueBiz. If validation succeeds, the value is fetched and sent with the content type and
 * attachment file name taken from the result. Otherwise an error document built from the
 * validation code and remarks is written. Exceptions are logged with the caller's host name and
 * mapped to a session or a default error code.
 */
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using System;
using System.Xml.Linq;

namespace ConMasAPI.Rests
{
    /// <summary>
    ///  Get cluster value
    /// </summary>
    public class GetClusterValue : ConMasPage
    {
        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);

                ClusterValueBiz allClusterValueBiz = (ClusterValueBiz)CreateBizInstance(typeof(ClusterValueBiz));

                ConMasHttpContext conMasHttpContext = new ConMasHttpContext(this.Context, base.AuthManager.UserInfo);

                ClusterValueBiz.ValidationResult validationResult = allClusterValueBiz.Validate(conMasHttpContext);

                // Fetching happens only after validation passes, so FetchClusterValue never runs
                // for a rejected request.
                if (validationResult.IsSuccessful)
                {
                    ClusterValueBiz.ResponseFile responseFile = allClusterValueBiz.FetchClusterValue(conMasHttpContext);
                    Response.ContentType = responseFile.ContentType;
                    // The file name is escaped before it goes into the header, so a name that is
                    // not plain ASCII still forms a valid Content-Disposition value.
                    Response.AddHeader("Content-Disposition", "attachment; filename=" + Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(responseFile.FileName));

                    // Image data is sent as raw bytes and every other type as text. When the
                    // chosen payload is null, the headers are still sent but the body stays empty.
                    if (responseFile.DataType == ClusterValueBiz.ResponseFile.ClusterDataType.Image)
                    {
                        if(responseFile.ImageData != null)
                            Response.BinaryWrite(responseFile.ImageData);
                    }
                    else
                    {
                        if(responseFile.TextData != null)
                            Response.Write(responseFile.TextData);
                    }
                }
                else
                {
                    // Validation failures use the code and remarks supplied by the validator
                    // rather than the fixed error codes used by the catch blocks.
                    XElement returnMessage = CommonErrorGenerator.GenerateError(validationResult.Code, validationResult.Remarks);
                    Response.Write(returnMessage);
                }
            }
            catch (Wellarix.Standard.Auth.NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_AUTH_ERROR_SESSION_UNAUTHORIZED, ex.ToString()));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);

                Response.Write(CommonErrorGenerator.GenerateError((int)CommonErrorGenerator.ErrorTypeCodes.E_DEFAULT_ERROR_OUTPUT_TO_CLIENT, ex.ToString()));
            }
        }
    }
}

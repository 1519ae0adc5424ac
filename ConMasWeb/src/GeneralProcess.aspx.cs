/*
 * Runs a general API call named by the request and writes its result to the response. Api.Create
 * receives the request, the page's connectionManager and its AuthManager; the call is then
 * authenticated, validated and, only if validation passes, executed. A result is either a
 * ResultXml, whose body is written as text, or a ResultFile, which is sent from a disk path or
 * from a byte array with its own content type and disposition header. Page_Load maps any failure
 * to an error document from CommonErrorGenerator. The static Execute repeats the same
 * authenticate, validate, execute and write steps against a request and response passed in, and
 * has no exception handling of its own, so its caller must catch failures.
 */
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Auth;
using log4net;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ConMasWeb.Rests
{
    public partial class GeneralProcess : ConMasPage
    {
        public GeneralProcess()
        {
            // Sets AuthenticAct to false before base.Page_Load runs; this request is checked later
            // through api.Authenticate.
            this.AuthenticAct = false;
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The Start line and the End line in the finally block bracket each request, and
                // the End line is logged even when an exception is caught.
                Global.logger.Debug(Request.UserHostName + ": Start");

                // Runs before Api.Create, so the base page's setup is done before
                // connectionManager and AuthManager are handed to the API object.
                base.Page_Load(sender, e);

                // If the requested target or process cannot be resolved and a TypeLoadException or
                // MissingMethodException results, the general catch below reports error code 1.
                Wellarix.BrilaTra.API.Biz.Api api = Wellarix.BrilaTra.API.Biz.Api.Create(Request, this.connectionManager, this.AuthManager);

                // Authenticate runs before Validate. A NoSessionException from either call is
                // answered with error code 5.
                api.Authenticate();
                Wellarix.BrilaTra.API.Validation.ValidationResult result = api.Validate();
                // A failed validation result is cast to ResultXml to obtain its response body, and
                // the call is not executed.
                if (result.HasError)
                {
                    Global.logger.Info(Request.UserHostName + result.LogMessage);
                    Response.Write(((Wellarix.BrilaTra.API.Biz.ResultXml)result).ResponseBody);
                }
                else
                {
                    ApiResult apiResult = api.Execute();

                    // Only ResultXml and ResultFile are handled. Any other ApiResult type leaves
                    // the response body empty.
                    if (apiResult is Wellarix.BrilaTra.API.Biz.ResultXml)
                    {
                        Wellarix.BrilaTra.API.Biz.ResultXml resultXml = apiResult as Wellarix.BrilaTra.API.Biz.ResultXml;
                        Response.Write(resultXml.ResponseBody);
                    }
                    else if (apiResult is Wellarix.BrilaTra.API.Biz.ResultFile)
                    {
                        Wellarix.BrilaTra.API.Biz.ResultFile resultFile = apiResult as Wellarix.BrilaTra.API.Biz.ResultFile;

                        Response.ContentType = resultFile.ContentType;
                        Response.AppendHeader("Content-Disposition", resultFile.ContentDisposition);

                        // ByPath sends the file at resultFile.Path with TransmitFile, and ByBinary
                        // writes the Data byte array. Any other mode throws NotSupportedException,
                        // which is reported as code -1 after the content type and disposition
                        // header have already been set.
                        switch (resultFile.ResopnseMode)
                        {
                            case Wellarix.BrilaTra.API.Biz.ResultFile.FileResponseMode.ByPath:
                                Response.TransmitFile(resultFile.Path);
                                break;
                            case Wellarix.BrilaTra.API.Biz.ResultFile.FileResponseMode.ByBinary:
                                Response.BinaryWrite(resultFile.Data);
                                break;

                            default:
                                throw new NotSupportedException();
                        }
                    }
                }
            }
            catch (NoSessionException ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(5, "no session."));
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                // Both type-resolution exceptions map to code 1 with the not-found message; every
                // other exception maps to code -1.
                if ((ex is TypeLoadException) || (ex is MissingMethodException))
                {
                    Response.Write(CommonErrorGenerator.GenerateError(1, "'target' or 'process' is not found."));
                }
                else
                {
                    Response.Write(CommonErrorGenerator.GenerateError(-1, "server error."));
                }
            }
            finally
            {
                Global.logger.Debug(Request.UserHostName + ": End");
            }
        }
        /// <summary>
        /// Takes an already created Api and writes to the given response in the same order as
        /// Page_Load. It logs nothing at the start or end, and any exception, including
        /// NotSupportedException for an unknown file mode, propagates to the caller.
        /// </summary>
        public static void Execute(System.Web.HttpRequest request, System.Web.HttpResponse response, Wellarix.BrilaTra.API.Biz.Api api)
        {
            api.Authenticate();
            Wellarix.BrilaTra.API.Validation.ValidationResult result = api.Validate();
            if (result.HasError)
            {
                Global.logger.Info(request.UserHostName + result.LogMessage);
                response.Write(((Wellarix.BrilaTra.API.Biz.ResultXml)result).ResponseBody);
            }
            else
            {
                ApiResult apiResult = api.Execute();

                if (apiResult is Wellarix.BrilaTra.API.Biz.ResultXml)
                {
                    Wellarix.BrilaTra.API.Biz.ResultXml resultXml = apiResult as Wellarix.BrilaTra.API.Biz.ResultXml;
                    response.Write(resultXml.ResponseBody);
                }
                else if (apiResult is Wellarix.BrilaTra.API.Biz.ResultFile)
                {
                    Wellarix.BrilaTra.API.Biz.ResultFile resultFile = apiResult as Wellarix.BrilaTra.API.Biz.ResultFile;

                    response.ContentType = resultFile.ContentType;
                    response.AppendHeader("Content-Disposition", resultFile.ContentDisposition);

                    switch (resultFile.ResopnseMode)
                    {
                        case Wellarix.BrilaTra.API.Biz.ResultFile.FileResponseMode.ByPath:
                            response.TransmitFile(resultFile.Path);
                            break;
                        case Wellarix.BrilaTra.API.Biz.ResultFile.FileResponseMode.ByBinary:
                            response.BinaryWrite(resultFile.Data);
                            break;

                        default:
                            throw new NotSupportedException();
                    }
                }
            }
        }
    }
}

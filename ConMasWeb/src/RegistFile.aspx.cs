/*
 * Accepts an uploaded file from a client and hands the page to BackupFileBiz to store it. A small
 * chained validator checks the request first. Each check appends a pass or fail result, and the
 * summary is valid only if every result passed, keeping the remark of each failure. A valid
 * request still has to pass a terminal check that uses the client and terminalId parameters. Any
 * exception is logged and answered with server-error XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Collections.Specialized;
using System.Xml.Linq;

using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Biz;

namespace ConMasWeb.Rests
{
    /// <summary>
    /// RegistFile に対する概要の説明です
    /// </summary>
    public partial class RegistFile : ConMasPage
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RegistFile()
        {
            // AuthenticAct is set to false; the terminal check below takes its client and terminal
            // values from the request parameters.
            this.AuthenticAct = false;
        }

        /// <summary>
        /// ページの読み込み時に呼ばれる。無効な場合は何もせずに処理が終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Page_Load(object sender,EventArgs e)
        {
            try
            {
                base.Page_Load(sender, e);
                Global.logger.Debug(Request.UserHostName + ": Start");

                // Validation runs before the terminal check, so client and terminalId are known to
                // be present and valid when that check reads them.
                var validationResult = Validate(this.Request);

                if (!validationResult.IsValid)
                {
                    Global.logger.Info(Request.UserHostName + ": Invalid Parameter Error");
                    // All failure remarks go out together; for example, a request missing type and
                    // dataFile gets two remarks in one error.
                    Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, validationResult.Remarks));
                    return;
                }

                // Unlike the parameterless check used by other pages, this overload takes the
                // client and terminal id from the request.
                if (AuthManager.CheckTerminal(Request.Params["client"], Request.Params["terminalId"]) != CommonConst.AuthResult.SUCCESS)
                {
                    Global.logger.Info(Request.UserHostName + ": Terminal Authentication Error");
                    Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_UN_AUTH));
                    return;
                }

                BackupFileBiz biz = (BackupFileBiz)CreateBizInstance(typeof(BackupFileBiz));
                // The store result is written as text; what it contains is decided by
                // BackupFileBiz.
                Response.Write(biz.Store(this).ToString());

            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                Response.Write(CommonErrorGenerator.GenerateError(CommonConst.STT_SERVER_ERROR, "server error.").ToString());
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order. For example, client=Android passes the required check
        /// but fails the value check, giving the remark "'client' value is invalid." A missing
        /// client gives only "'client' is required.", because the value check skips empty values.
        /// </summary>
        private ValidationSummary Validate(HttpRequest request)
        {
            var validator = new RequestValidator(request);

            validator
                .RequiredParameterValidate("client")
                    .SpecifiedValueValidate("client", new[] { "iPad", "Designer" })
                .RequiredParameterValidate("terminalId")
                .RequiredParameterValidate("type")
                    .SpecifiedValueValidate("type", new[] { "0", "1" })
                .RequiredParameterValidate("sendFileName")
                .RequiredFileValidate("dataFile")
                ;
            return validator.Summary();
        }

        private XElement MakeResultFromFile()
        {
            string path = Server.MapPath(@"./") + @"..\Files\ConMasIReporter\TestSample\GetReportDetail.xml";
            return XElement.Load(path);
        }

        /// <summary>
        /// Folds a list of check results into one verdict plus the remarks of the failed checks, in
        /// the order the checks ran.
        /// </summary>
        private class ValidationSummary
        {
            public bool IsValid { get; set; }
            public List<string> Remarks { get; set; }

            public ValidationSummary(IEnumerable<ValidationResult> validationResults)
            {
                // All returns true on an empty sequence, so a validator with no checks counts as
                // valid.
                IsValid = validationResults.All(result => result.IsValid);
                Remarks = validationResults
                    .Where(result => !result.IsValid)
                    .Select(result => result.Remark)
                    .ToList();
            }
        }

        /// <summary>
        /// One check outcome; Remark is set only for failures.
        /// </summary>
        private class ValidationResult
        {
            public bool IsValid { get; set; }
            public string Remark { get; set; }
        }

        /// <summary>
        /// Holds the request's parameter and file collections and a growing result list. Each check
        /// returns the same instance so that calls chain, and Summary wraps whatever results exist
        /// at that point.
        /// </summary>
        private class RequestValidator
        {
            readonly NameValueCollection parameters;
            readonly HttpFileCollection files;
            IList<ValidationResult> results;

            public RequestValidator(HttpRequest request)
            {
                // Request.Params merges the query string, form, cookies and server variables, so a
                // required parameter may arrive through any of them.
                parameters = request.Params;
                files = request.Files;
                results = new List<ValidationResult>();
            }

            public RequestValidator RequiredParameterValidate(string field)
            {
                // A null value and an empty string both count as missing.
                if (string.IsNullOrEmpty(parameters[field]))
                {
                    results.Add(new ValidationResult() { IsValid = false, Remark = "'" + field + "' is required." });
                }
                else
                    results.Add(new ValidationResult() { IsValid = true });

                return this;
            }

            public RequestValidator RequiredFileValidate(string field)
            {
                // Only the presence of a posted file under this key is checked, not its length or
                // content.
                if (files[field] == null)
                {
                    results.Add(new ValidationResult() { IsValid = false, Remark = "'" + field + "' is required." });
                }
                else
                    results.Add(new ValidationResult() { IsValid = true });

                return this;
            }

            public RequestValidator SpecifiedValueValidate(string field, IEnumerable<string> rightValues)
            {
                // An empty value adds no result here, so a missing field is reported once, by the
                // required check.
                if (string.IsNullOrEmpty(parameters[field]))
                    return this;

                // Enumerable.Contains uses the default string comparer, so the match is exact and
                // case-sensitive: "ipad" fails where "iPad" passes.
                if (!rightValues.Contains(parameters[field]))
                {
                    results.Add(new ValidationResult() { IsValid = false, Remark = "'" + field + "' value is invalid." });
                }
                else
                    results.Add(new ValidationResult() { IsValid = true });

                return this;
            }

            public ValidationSummary Summary()
            {
                return new ValidationSummary(results);
            }
        }
    }
}

using System;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.API.Biz.Library;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// ライブラリ文書1件の情報を返します(パラメータ documentId 必須、documentType：Common/Report/Image、既定 Common)。
    /// </summary>
    public class DocumentInfoBiz : LibraryAPIBase
    {
        public DocumentInfoBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (validator.RequiredParameter("documentId"))
                validator.IntegerValue("documentId", RequestParameterValidator.IntegerRange.Positive);
            if (!string.IsNullOrEmpty(request.Params["documentType"]))
                validator.SpecifiedValue<string>("documentType", Enum.GetNames(typeof(LibraryRequestParameters.DocumentTypeOptions)));
            return validator.Result();
        }

        public override ApiResult Execute()
        {
            return new ResultXml(GetDocumentInfo());
        }

        /// <summary>
        /// 文書の情報を &lt;conmas&gt;&lt;localLabels/&gt;&lt;localFiles&gt;&lt;localFile/&gt;&lt;/localFiles&gt;&lt;/conmas&gt; で返します。
        /// 参照できない(無い)文書はエラーコード 10060。パラメータ不正はエラーコード 2。
        /// </summary>
        public XElement GetDocumentInfo()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);

            string documentType = string.IsNullOrEmpty(request.Params["documentType"]) ? "Common" : request.Params["documentType"];
            var biz = new LocalReferenceListBiz();
            biz.Initialize(connectionManager);
            XElement list = biz.GetLibraryList((DocumentCategory)Enum.Parse(typeof(DocumentCategory), documentType),
                authManager.UserInfo.UserId, null, int.Parse(request.Params["documentId"]));
            if (!list.Element("localFiles").Elements("localFile").Any())
                return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "document is not found.");
            return list;
        }
    }
}

using System;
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
    /// ライブラリの文書一覧を返します(パラメータ documentType：Common/Report/Image、既定 Common。labelId：ラベルで絞り込み)。
    /// </summary>
    public class DocumentListBiz : LibraryAPIBase
    {
        private readonly Parameters parameters;

        public DocumentListBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
            parameters = new Parameters(request);
        }

        private class Parameters : LibraryRequestParameters
        {
            public Parameters(HttpRequest request) : base(request) { }

            public DocumentTypeOptions DocumentType
            {
                get { return string.IsNullOrEmpty(this["documentType"]) ? DocumentTypeOptions.Common : (DocumentTypeOptions)Enum.Parse(typeof(DocumentTypeOptions), this["documentType"]); }
            }

            public int? LabelId
            {
                get { return string.IsNullOrEmpty(this["labelId"]) ? (int?)null : int.Parse(this["labelId"]); }
            }
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (!string.IsNullOrEmpty(request.Params["documentType"]))
                validator.SpecifiedValue<string>("documentType", Enum.GetNames(typeof(LibraryRequestParameters.DocumentTypeOptions)));
            if (!string.IsNullOrEmpty(request.Params["labelId"]))
                validator.IntegerValue("labelId", RequestParameterValidator.IntegerRange.Positive);
            return validator.Result();
        }

        public override ApiResult Execute()
        {
            return new ResultXml(GetDocumentList());
        }

        /// <summary>
        /// 文書一覧を返します。パラメータ不正のときはエラーXML。
        /// </summary>
        public XElement GetDocumentList()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);

            var biz = new LocalReferenceListBiz();
            biz.Initialize(connectionManager);
            return biz.GetLibraryList((DocumentCategory)Enum.Parse(typeof(DocumentCategory), parameters.DocumentType.ToString()),
                authManager.UserInfo.UserId, parameters.LabelId, null);
        }
    }
}

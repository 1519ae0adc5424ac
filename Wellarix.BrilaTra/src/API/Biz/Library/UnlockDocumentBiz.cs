using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.API.Biz.Library;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 自分が掛けた文書の編集ロックを解除します(パラメータ documentId 必須)。
    /// </summary>
    public class UnlockDocumentBiz : LibraryAPIBase
    {
        public UnlockDocumentBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (validator.RequiredParameter("documentId"))
                validator.IntegerValue("documentId", RequestParameterValidator.IntegerRange.Positive);
            return validator.Result();
        }

        public override ApiResult Execute()
        {
            return new ResultXml(Unlock());
        }

        /// <summary>
        /// ロックを解除し、コード 0 を返します。他のユーザーのロックは解除しません。
        /// </summary>
        public XElement Unlock()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "DELETE FROM document_lock WHERE document_id = :document_id AND user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("document_id", int.Parse(request.Params["documentId"])));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", authManager.UserInfo.UserId));
                command.ExecuteNonQuery();
            }
            return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
        }
    }
}

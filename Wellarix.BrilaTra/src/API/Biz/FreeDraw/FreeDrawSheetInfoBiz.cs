using System;
using System.IO;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票の FreeDraw シート情報(rep_top.fd_sheet_info の XML)を取得・登録します(パラメータ topId)。
    /// </summary>
    public class FreeDrawSheetInfoBiz : Api
    {
        public FreeDrawSheetInfoBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (validator.RequiredParameter("topId"))
                validator.IntegerValue("topId", RequestParameterValidator.IntegerRange.Positive);
            return validator.Result();
        }

        /// <summary>
        /// &lt;conmas&gt;&lt;topId/&gt;&lt;fdSheetInfo&gt;…&lt;/fdSheetInfo&gt;&lt;/conmas&gt; を返します。帳票が無いときはエラーコード 10060。
        /// </summary>
        public override ApiResult Execute()
        {
            ValidationResult result = Validate();
            if (result.HasError) return result;

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT COALESCE(fd_sheet_info, '') FROM rep_top WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(request.Params["topId"])));
                object info = command.ExecuteScalar();
                if (info == null)
                    return new ResultXml(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "report is not found."));

                XElement xInfo = new XElement("fdSheetInfo");
                if (!string.IsNullOrEmpty((string)info)) xInfo.Add(XElement.Parse((string)info));
                return new ResultXml(new XElement("conmas", new XElement("topId", request.Params["topId"]), xInfo));
            }
        }

        /// <summary>
        /// アップロードされた XML(ファイル、またはパラメータ fdSheetInfo)を帳票の FreeDraw シート情報として登録します。
        /// </summary>
        public XElement Regist()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);

            XElement xInfo;
            if (request.Files.Count > 0)
            {
                using (var reader = new StreamReader(request.Files[0].InputStream)) xInfo = XElement.Parse(reader.ReadToEnd());
            }
            else if (!string.IsNullOrEmpty(request.Params["fdSheetInfo"]))
                xInfo = XElement.Parse(request.Params["fdSheetInfo"]);
            else
                return CommonErrorGenerator.GenerateError(2, "'fdSheetInfo' is required.");

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = @"UPDATE rep_top SET fd_sheet_info = :fd_sheet_info, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = now()
                                         WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_info", xInfo.ToString(SaveOptions.DisableFormatting)));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", authManager.UserInfo.UserId));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.Parse(request.Params["topId"])));
                if (command.ExecuteNonQuery() == 0)
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "report is not found.");
            }
            return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
        }
    }
}

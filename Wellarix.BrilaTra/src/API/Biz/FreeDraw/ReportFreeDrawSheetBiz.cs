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
    /// 帳票の FreeDraw シートのファイル(rep_fd_sheet の PDF・irfd)を取得・登録します。
    /// パラメータ topId、fdSheetNo、fileType(0:PDF、1:irfd。既定 0)。
    /// </summary>
    public class ReportFreeDrawSheetBiz : Api
    {
        public ReportFreeDrawSheetBiz(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (validator.RequiredParameter("topId"))
                validator.IntegerValue("topId", RequestParameterValidator.IntegerRange.Positive);
            if (validator.RequiredParameter("fdSheetNo"))
                validator.IntegerValue("fdSheetNo", RequestParameterValidator.IntegerRange.NonNegative);
            if (!string.IsNullOrEmpty(request.Params["fileType"]))
                validator.SpecifiedValue<string>("fileType", new[] { "0", "1" });
            return validator.Result();
        }

        private bool IsIrfd { get { return request.Params["fileType"] == "1"; } }

        /// <summary>
        /// シートのファイルを返します。無いときはエラーコード 10060 の XML。
        /// </summary>
        public override ApiResult Execute()
        {
            ValidationResult result = Validate();
            if (result.HasError) return result;

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT {0} FROM rep_fd_sheet WHERE top_id = :top_id AND fd_sheet_no = :fd_sheet_no", IsIrfd ? "irfd_file" : "pdf_file");
                command.Parameters.Add(DbFactory.CreateParameter("top_id", int.Parse(request.Params["topId"])));
                command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_no", int.Parse(request.Params["fdSheetNo"])));
                object data = command.ExecuteScalar();
                if (data == null || data == DBNull.Value)
                    return new ResultXml(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "sheet is not found."));

                var file = new ResultFile
                {
                    ContentType = IsIrfd ? "application/octet-stream" : "application/pdf",
                    ResopnseMode = ResultFile.FileResponseMode.ByBinary,
                    Data = (byte[])data,
                };
                file.SetFileName(string.Format("{0}_{1}.{2}", request.Params["topId"], request.Params["fdSheetNo"], IsIrfd ? "irfd" : "pdf"));
                return file;
            }
        }

        /// <summary>
        /// アップロードされたファイル(fileType に従い PDF または irfd)をシートに登録します。パラメータ sheetIndex は任意。
        /// </summary>
        public XElement Regist()
        {
            ValidationResult result = Validate();
            if (result.HasError) return XElement.Parse(result.ResponseBody);
            if (request.Files.Count == 0) return CommonErrorGenerator.GenerateError(2, "File upload is required.");

            byte[] data;
            using (var memory = new MemoryStream())
            {
                request.Files[0].InputStream.CopyTo(memory);
                data = memory.ToArray();
            }
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format(@"
                    INSERT INTO rep_fd_sheet (top_id, fd_sheet_no, sheet_index, {0}, sys_regist_term, sys_regist_user, sys_update_term, sys_update_user)
                    VALUES (:top_id, :fd_sheet_no, :sheet_index, :data, :term, :user_id, :term, :user_id)
                    ON CONFLICT (top_id, fd_sheet_no) DO UPDATE SET {0} = :data, sheet_index = COALESCE(:sheet_index, rep_fd_sheet.sheet_index),
                        sys_update_term = :term, sys_update_user = :user_id, sys_update_time = now()", IsIrfd ? "irfd_file" : "pdf_file");
                command.Parameters.Add(DbFactory.CreateParameter("top_id", int.Parse(request.Params["topId"])));
                command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_no", int.Parse(request.Params["fdSheetNo"])));
                command.Parameters.Add(DbFactory.CreateParameter("sheet_index", string.IsNullOrEmpty(request.Params["sheetIndex"]) ? (object)null : int.Parse(request.Params["sheetIndex"])));
                command.Parameters.Add(DbFactory.CreateParameter("data", data));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", authManager.UserInfo.UserId));
                command.ExecuteNonQuery();
            }
            return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Wellarix.BrilaTra.API.Biz;
using Wellarix.BrilaTra.Biz;

namespace Wellarix.BrilaTra.API.Validation
{
    /// <summary>
    /// 検証結果です。エラーの場合、ResponseBody はそのまま返すエラーXMLです。
    /// </summary>
    public class ValidationResult : ResultXml
    {
        /// <summary>エラーコード(0:エラーなし)</summary>
        public int ErrorCode { get; private set; }
        /// <summary>エラー内容</summary>
        public IList<string> Remarks { get; private set; }
        /// <summary>エラー有無</summary>
        public bool HasError { get { return ErrorCode != 0; } }
        /// <summary>ログ出力用メッセージ</summary>
        public string LogMessage { get; private set; }

        public ValidationResult(int errorCode, string errorName, IEnumerable<string> remarks)
        {
            ErrorCode = errorCode;
            Remarks = remarks.ToList();
            LogMessage = string.Format(": {0} {1}", errorName, string.Join(" ", Remarks));
            if (HasError) ResponseBody = CommonErrorGenerator.GenerateError(errorCode, Remarks).ToString();
        }
    }
}

using System;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 報表處理時 的例外 (包含產生Excel、讀取Excel 等)
    /// </summary>
    public class ReportTableException : Exception
    {
        public int ErrorCode { get; private set; }

        /// <summary>
        /// 報表處理時 的例外 (包含產生Excel、讀取Excel 等)
        /// </summary>
        public ReportTableException()
        {
            ErrorCode = -1;
        }
        /// <summary>
        /// 報表處理時 的例外 (包含產生Excel、讀取Excel 等)
        /// </summary>
        /// <param name="errorCode">錯誤代碼</param>
        public ReportTableException(int errorCode)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// 報表處理時 的例外 (包含產生Excel、讀取Excel 等)
        /// </summary>
        /// <param name="errorCode">錯誤代碼</param>
        /// <param name="message">例外訊息</param>
        public ReportTableException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// 報表處理時 的例外 (包含產生Excel、讀取Excel 等)
        /// </summary>
        /// <param name="errorCode">錯誤代碼</param>
        /// <param name="message">例外訊息</param>
        /// <param name="innerException">內在的例外</param>
        public ReportTableException(int errorCode, string message, Exception innerException) : base(message,innerException)
        {
            ErrorCode = errorCode;
        }

    }
}

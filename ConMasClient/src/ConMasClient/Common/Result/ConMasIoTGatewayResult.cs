/*
 * Holds the outcome of one HTTP exchange with the gateway: status code, content type, a numeric
 * result code with its description, a list of ApplyList entries as key/value tables, a remark and
 * the result content.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;

namespace ConMasClient.Common.Result
{
    /// <summary>
    /// ConMas IoTゲートウェイとのHTTP通信の結果を継承クラスに保存する
    /// </summary>
    public class ConMasIoTGatewayResult
    {
        /// <summary>
        /// 結果のステータスコード
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// mimeタイプ
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// 結果コード
        /// </summary>
        public int ResultCode { get; set; }

        /// <summary>
        /// 結果説明
        /// </summary>
        public string ResultDescription { get; set; }

        /// <summary>
        /// 申請一覧
        /// </summary>
        public List<Hashtable> ApplyList { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 申請内容
        /// </summary>
        public string Result { get; set; }

        public ConMasIoTGatewayResult()
        {
            // Every member starts non-null: status OK, code 0, empty strings and an empty
            // ApplyList. Readers therefore need no null checks before the data is filled in.
            this.StatusCode = HttpStatusCode.OK;
            this.MimeType = "";
            this.ResultCode = 0;
            this.ResultDescription = "";
            this.ApplyList = new List<Hashtable>();
            this.Remark = "";
            this.Result = "";
        }
    }
}

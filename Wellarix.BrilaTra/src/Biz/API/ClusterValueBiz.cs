using System;
using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 報告書のクラスター1つの値(画像クラスターは画像、それ以外は入力値)をファイルで返す
    /// </summary>
    public class ClusterValueBiz : APIBiz
    {
        /// <summary>
        /// パラメータの検証結果
        /// </summary>
        public class ValidationResult
        {
            public bool IsSuccessful { get { return Code == 0; } }
            public int Code { get; set; }
            public string Remarks { get; set; }
        }

        /// <summary>
        /// 返すファイル
        /// </summary>
        public class ResponseFile
        {
            public enum ClusterDataType { Image, Text }
            public string ContentType { get; set; }
            public string FileName { get; set; }
            public ClusterDataType DataType { get; set; }
            public byte[] ImageData { get; set; }
            public string TextData { get; set; }
        }

        /// <summary>画像を値に持つクラスターの種類</summary>
        private static readonly string[] IMAGE_CLUSTER_TYPES = { "Image", "DrawingImage", "FreeDraw", "FreeText", "FixedText" };

        private int topId, sheetNo, clusterId;
        private DataRow cluster;

        /// <summary>
        /// topId, sheetNo, clusterId を確かめ、参照できる報告書のクラスターを読みます。
        /// </summary>
        public ValidationResult Validate(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            var request = httpContext.Request.Params;
            if (!int.TryParse(request["topId"], out topId) || !int.TryParse(request["sheetNo"], out sheetNo) || !int.TryParse(request["clusterId"], out clusterId))
            {
                return new ValidationResult { Code = 2, Remarks = "topId, sheetNo, clusterId" };
            }
            using (DataTable role = new ConMasUtility(ConnectionManager).GetReportRole(topId, ConMasUtility.DefRepType.REPORT, httpContext.UserInfo.UserId))
            {
                if (role.Rows[0]["role_read"].ToString() != "1" && role.Rows[0]["role_update"].ToString() != "1")
                {
                    return new ValidationResult { Code = (int)CommonErrorGenerator.ErrorType.DataNotFound, Remarks = "DATA NOT FOUND" };
                }
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = "SELECT c.cluster_type, c.input_value, c.image_file FROM rep_cluster c INNER JOIN rep_sheet s ON s.rep_sheet_id = c.rep_sheet_id"
                    + " INNER JOIN rep_top t ON t.rep_top_id = s.rep_top_id"
                    + " WHERE s.rep_top_id = :rep_top_id AND s.rep_sheet_no = :rep_sheet_no AND c.cluster_id = :cluster_id AND t.deleted = 0";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_no", sheetNo));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
                DataTable dt = CommandUtility.GetDataSet(command).Tables[0];
                if (dt.Rows.Count == 0)
                {
                    return new ValidationResult { Code = (int)CommonErrorGenerator.ErrorType.DataNotFound, Remarks = "DATA NOT FOUND" };
                }
                cluster = dt.Rows[0];
            }
            return new ValidationResult { Code = 0 };
        }

        /// <summary>
        /// Validate で読んだクラスターの値
        /// </summary>
        public ResponseFile FetchClusterValue(ConMasHttpContext httpContext)
        {
            string name = string.Format("{0}_{1}_{2}", topId, sheetNo, clusterId);
            if (Array.IndexOf(IMAGE_CLUSTER_TYPES, cluster["cluster_type"].ToString()) >= 0)
            {
                return new ResponseFile { DataType = ResponseFile.ClusterDataType.Image, ContentType = "image/png", FileName = name + ".png",
                    ImageData = cluster["image_file"] as byte[] };
            }
            return new ResponseFile { DataType = ResponseFile.ClusterDataType.Text, ContentType = "text/plain", FileName = name + ".txt",
                TextData = cluster["input_value"] as string };
        }
    }
}

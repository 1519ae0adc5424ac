using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// MotionBoard Cloud へ帳票のCSV(ReportWriter.WriteCsv)を送ります。
    /// 設定は mst_external_linkage の "mbcloud" 行です: apiUrl、apiKey、dataStorageName(送り先のデータソース)、
    /// editOutput(1 なら作成(編集)時も送る)。送り先は {apiUrl}/datasources/{dataStorageName}/records です。
    /// 送信の失敗はログに残し、帳票の登録は止めません。
    /// </summary>
    public partial class MbCloudSendOperator
    {
        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string termId;

        public MbCloudSendOperator(ConnectionManager cm, string userId, string termId)
        {
            this.cm = cm;
            this.userId = userId;
            this.termId = termId;
        }

        /// <summary>
        /// 設定があれば帳票のCSVを送ります。送った場合 true。
        /// </summary>
        public bool SendCsv(int repTopId, bool isComplete)
        {
            try
            {
                var linkage = MstExternalLinkageManager.SelectByKey(cm, MbCloudConstants.MB_CLOUD_SETTING_KEY);
                if (linkage == null || string.IsNullOrEmpty(linkage.XmlData)) return false;
                var xml = XElement.Parse(linkage.XmlData);
                string apiUrl = xml.Element("apiUrl")?.Value?.TrimEnd('/');
                string dataStorageName = xml.Element("dataStorageName")?.Value;
                if (string.IsNullOrEmpty(apiUrl) || string.IsNullOrEmpty(dataStorageName)) return false;
                if (!isComplete && xml.Element("editOutput")?.Value != "1") return false;

                var writer = new ReportWriter(cm) { UserId = userId };
                writer.WriteCsv(repTopId, false);
                var content = new ByteArrayContent(writer.CsvBinary);
                content.Headers.ContentType = new MediaTypeHeaderValue("text/csv") { CharSet = "utf-8" };
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Post, apiUrl + "/datasources/" + Uri.EscapeDataString(dataStorageName) + "/records") { Content = content })
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", xml.Element("apiKey")?.Value);
                    using (var response = client.SendAsync(request).Result)
                    {
                        if (response.IsSuccessStatusCode) return true;
                        Global.logger.Error(string.Format("MotionBoard Cloud send failed. (repTopId:{0}, {1}: {2})", repTopId, (int)response.StatusCode, response.Content.ReadAsStringAsync().Result));
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Global.logger.Error(string.Format("MotionBoard Cloud send failed. (repTopId:{0})", repTopId), e);
                return false;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using static Wellarix.BrilaTra.Common.DataOutputReportViewField;

namespace Wellarix.BrilaTra.Common.Linkage
{
    public partial class MbCloudConstants
    {
        /// <summary>iReporter 側の共有CSVデータソース名(mst_common MB_SETTING/DATASOURCE_NAME が無いとき)</summary>
        public static readonly string MB_CLOUD_DATASOURCE_DEFAULT_NAME = "ConMasDataSource";
    }
}

namespace Wellarix.BrilaTra.Common.Linkage.MbCloud
{
    /// <summary>
    /// MotionBoard Cloud の定義複製(スナップショット定義)作成の項目です。
    /// </summary>
    public class SnapshotDefParamsItem
    {
        /// <summary>項目名</summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>型(GetMbCloudDataType)</summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        /// <summary>更新キーか("true"/"false")</summary>
        [JsonProperty("updateKey")]
        public string UpdateKey { get; set; }
    }

    /// <summary>
    /// MotionBoard Cloud の定義複製(スナップショット定義)作成のパラメータです。
    /// </summary>
    public class SnapshotDefParams
    {
        /// <summary>同名があるとき "overwrite"(上書き)/"never"(しない)</summary>
        [JsonProperty("overwriteMode")]
        public string OverwriteMode { get; set; }
        /// <summary>複製の種類("update")</summary>
        [JsonProperty("replicationType")]
        public string ReplicationType { get; set; }
        /// <summary>元の共有CSVデータソース</summary>
        [JsonProperty("sharedCSVPath")]
        public string SharedCSVPath { get; set; }
        /// <summary>項目</summary>
        [JsonProperty("items")]
        public List<SnapshotDefParamsItem> Items { get; set; } = new List<SnapshotDefParamsItem>();
    }

    /// <summary>
    /// MotionBoard Cloud の API が失敗を返したときの例外です(HTTP ステータス、応答本文、応答の code)。
    /// </summary>
    public class MbCloudApiFailureException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }
        public string Content { get; private set; }
        public string Code { get; private set; }

        public MbCloudApiFailureException(HttpStatusCode statusCode, string content, string code)
            : base(string.Format("MotionBoard Cloud API failed. ({0}: {1})", (int)statusCode, content))
        {
            StatusCode = statusCode;
            Content = content;
            Code = code;
        }
    }

    /// <summary>
    /// MotionBoard Cloud の API を呼びます。接続先は mst_external_linkage の "mbcloud" 行の XML
    /// (url、endpointCreateDefReplication、tenant、id、password)で、認証は id/password の Basic 認証とテナントのヘッダです。
    /// URL は OutsideServicesUri で検証環境の接続先に置き換わります。
    /// </summary>
    public class ConMasMbCloudApiManager
    {
        private readonly string url;
        private readonly string tenant;
        private readonly string id;
        private readonly string password;

        /// <summary>定義複製を作成する API(url からの相対パス、または URL)</summary>
        public string EndpointCreateDefReplication { get; private set; }

        /// <summary>接続先と認証情報が設定されているか</summary>
        public bool IsConfigured
        {
            get { return !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(EndpointCreateDefReplication) && !string.IsNullOrEmpty(id); }
        }

        public ConMasMbCloudApiManager(ConnectionManager cm, string userId)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, MbCloudConstants.MB_CLOUD_SETTING_KEY);
            if (linkage == null || string.IsNullOrEmpty(linkage.XmlData)) return;
            var xml = XElement.Parse(linkage.XmlData);
            url = xml.Element("url")?.Value;
            EndpointCreateDefReplication = xml.Element("endpointCreateDefReplication")?.Value;
            tenant = xml.Element("tenant")?.Value;
            id = xml.Element("id")?.Value;
            password = xml.Element("password")?.Value;
        }

        /// <summary>
        /// 項目の型を MotionBoard Cloud の型にします。
        /// </summary>
        public string GetMbCloudDataType(ReportViewDataType dataType)
        {
            switch (dataType)
            {
                case ReportViewDataType.Numeric:
                case ReportViewDataType.Decimal: return "number";
                case ReportViewDataType.Date: return "datetime";
                case ReportViewDataType.Time: return "time";
                default: return "string";
            }
        }

        /// <summary>
        /// データストレージ(dataStorageName)に定義複製を作成します。失敗は MbCloudApiFailureException。
        /// </summary>
        public void CreateDefReplication(string endpoint, string dataStorageName, SnapshotDefParams parameters)
        {
            JObject body = JObject.FromObject(parameters);
            body["name"] = dataStorageName;
            string requestUrl = endpoint.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? endpoint : url.TrimEnd('/') + "/" + endpoint.TrimStart('/');
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, OutsideServicesUri.Resolve(requestUrl)))
            {
                request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(id + ":" + password)));
                if (!string.IsNullOrEmpty(tenant)) request.Headers.Add("X-MB-Tenant", tenant);
                using (var response = client.SendAsync(request).Result)
                {
                    if (response.IsSuccessStatusCode) return;
                    string content = response.Content.ReadAsStringAsync().Result;
                    string code = null;
                    try { code = (string)JObject.Parse(content)["code"]; } catch (JsonException) { }
                    throw new MbCloudApiFailureException(response.StatusCode, content, code);
                }
            }
        }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// Box API(api.box.com/2.0、アップロードは upload.box.com/api/2.0)の呼び出し
    /// 連携設定は mst_external_linkage の "box" 行です: clientId、clientSecret、enterpriseId。
    /// アクセストークンはクライアント資格情報(エンタープライズ)で取得します。
    /// 接続先は appSettings OutsideServicesBaseUri が設定されていればそちら(OutsideServicesUri)です。
    /// </summary>
    public partial class ConMasBoxApiManager
    {
        /// <summary>連携キー</summary>
        public const string key = "box";
        private const string API_URL = "https://api.box.com/2.0";
        private const string UPLOAD_URL = "https://upload.box.com/api/2.0";
        private const string TOKEN_URL = "https://api.box.com/oauth2/token";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string termId;
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly string enterpriseId;
        private string accessToken;

        public ConMasBoxApiManager(ConnectionManager cm, string userId, string termId)
        {
            this.cm = cm;
            this.userId = userId;
            this.termId = termId;
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            if (linkage != null && !string.IsNullOrEmpty(linkage.XmlData))
            {
                var xml = XElement.Parse(linkage.XmlData);
                clientId = xml.Element("clientId")?.Value;
                clientSecret = xml.Element("clientSecret")?.Value;
                enterpriseId = xml.Element("enterpriseId")?.Value;
            }
        }

        /// <summary>
        /// 連携設定があるか
        /// </summary>
        public bool IsEnabled => !string.IsNullOrEmpty(clientId) && !string.IsNullOrEmpty(clientSecret) && !string.IsNullOrEmpty(enterpriseId);

        /// <summary>
        /// フォルダ情報(無ければ null)
        /// </summary>
        public JObject GetFolder(string folderId)
        {
            return Call(HttpMethod.Get, API_URL + "/folders/" + folderId + "?fields=id,name,type,path_collection,permissions", null, true);
        }

        /// <summary>
        /// フォルダにファイルを置けるか(権限情報が無ければ置けるものとします)
        /// </summary>
        public bool IsEditableFolder(string folderId)
        {
            var folder = GetFolder(folderId);
            return folder != null && ((bool?)folder.SelectToken("permissions.can_upload") ?? true);
        }

        /// <summary>
        /// ルートからフォルダまでの名前のパス(例: All Files/帳票/2024)
        /// </summary>
        public string GetFolderNamePath(string folderId)
        {
            var folder = GetFolder(folderId);
            if (folder == null) return null;
            var names = folder.SelectToken("path_collection.entries").Select(e => (string)e["name"]).ToList();
            names.Add((string)folder["name"]);
            return string.Join("/", names);
        }

        /// <summary>
        /// フォルダ直下の同名の項目(type: folder / file)。無ければ null。
        /// </summary>
        public JObject GetItemByName(string parentId, string name, string type)
        {
            for (int offset = 0; ; offset += 1000)
            {
                var list = Call(HttpMethod.Get, API_URL + "/folders/" + parentId + "/items?fields=id,name,type&limit=1000&offset=" + offset, null, false);
                var entries = list["entries"].Cast<JObject>().ToList();
                var item = entries.FirstOrDefault(e => (string)e["type"] == type && string.Equals((string)e["name"], name, StringComparison.OrdinalIgnoreCase));
                if (item != null || entries.Count == 0 || offset + entries.Count >= (int)list["total_count"]) return item;
            }
        }

        public JObject CreateFolder(string name, string parentId)
        {
            return Call(HttpMethod.Post, API_URL + "/folders", Json(new JObject { ["name"] = name, ["parent"] = new JObject { ["id"] = parentId } }), false);
        }

        /// <summary>
        /// ファイルをアップロードします。同名のファイルがあれば新しい版にします。
        /// </summary>
        public JObject UploadFile(string parentId, string path)
        {
            string name = Path.GetFileName(path);
            var same = GetItemByName(parentId, name, "file");
            var form = new MultipartFormDataContent();
            form.Add(Json(same == null ? new JObject { ["name"] = name, ["parent"] = new JObject { ["id"] = parentId } } : new JObject { ["name"] = name }), "attributes");
            var file = new ByteArrayContent(File.ReadAllBytes(path));
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            form.Add(file, "file", name);
            var result = Call(HttpMethod.Post, UPLOAD_URL + "/files/" + (same == null ? "" : (string)same["id"] + "/") + "content", form, false);
            return (JObject)result["entries"]?.FirstOrDefault();
        }

        private static HttpContent Json(JObject body) => new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");

        private string GetAccessToken()
        {
            if (accessToken != null) return accessToken;
            using (var client = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "client_credentials" }, { "client_id", clientId }, { "client_secret", clientSecret },
                    { "box_subject_type", "enterprise" }, { "box_subject_id", enterpriseId },
                });
                using (var response = client.PostAsync(OutsideServicesUri.Resolve(TOKEN_URL), form).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) throw new ExternalOutputException("Box API authorize failed. " + text);
                    accessToken = (string)JObject.Parse(text)["access_token"];
                    return accessToken;
                }
            }
        }

        /// <summary>
        /// API を呼びます。失敗は ExternalOutputException(notFoundIsNull のときの 404 は null)。
        /// </summary>
        private JObject Call(HttpMethod method, string url, HttpContent content, bool notFoundIsNull)
        {
            string endPoint = OutsideServicesUri.Resolve(url);
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(method, endPoint) { Content = content })
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GetAccessToken());
                using (var response = client.SendAsync(request).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (notFoundIsNull && response.StatusCode == HttpStatusCode.NotFound) return null;
                    if (!response.IsSuccessStatusCode) throw new ExternalOutputException(string.Format("Box API failed. ({0} {1}: {2})", method, endPoint, text));
                    return string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                }
            }
        }
    }
}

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
using Wellarix.BrilaTra.Common.Linkage.Bim360.Entity;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage.Bim360
{
    /// <summary>
    /// BIM360(Autodesk Data Management API、developer.api.autodesk.com)の呼び出し
    /// 連携設定は mst_external_linkage の "bim360" 行です: clientId、clientSecret(2-legged 認証)。
    /// 出力先フォルダは "プロジェクトID|フォルダID" で指定します。
    /// 出力先に使うハブとプロジェクトも同じ行にあります: hubId、hubName、projects/project(id、name)。
    /// 接続先は appSettings OutsideServicesBaseUri が設定されていればそちら(OutsideServicesUri)です。
    /// </summary>
    public class ConMasBim360ApiManager
    {
        /// <summary>連携キー</summary>
        public const string key = "bim360";
        private const string API_URL = "https://developer.api.autodesk.com";
        private const string SCOPE = "data:read data:write data:create";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string termId;
        private readonly string clientId;
        private readonly string clientSecret;
        private string accessToken;

        /// <summary>
        /// 出力先に使うハブとプロジェクト(連携設定のもの)
        /// </summary>
        public Bim360Hub TargetHubAndProjects { get; } = new Bim360Hub();

        public ConMasBim360ApiManager(ConnectionManager cm, string userId, string termId)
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
                TargetHubAndProjects.HubId = xml.Element("hubId")?.Value;
                TargetHubAndProjects.HubName = xml.Element("hubName")?.Value;
                TargetHubAndProjects.Projects = xml.Elements("projects").Elements("project")
                    .Select(p => new Bim360Hub.Bim360Project { ProjectId = p.Element("id")?.Value, ProjectName = p.Element("name")?.Value }).ToList();
            }
        }

        /// <summary>
        /// 連携設定があるか
        /// </summary>
        public bool IsEnabled => !string.IsNullOrEmpty(clientId) && !string.IsNullOrEmpty(clientSecret);

        /// <summary>
        /// フォルダ(data 要素)。無ければ null。
        /// </summary>
        public JObject GetFolder(string projectId, string folderId)
        {
            return (JObject)Call(HttpMethod.Get, Project(projectId) + "/folders/" + Uri.EscapeDataString(folderId), null, true)?["data"];
        }

        public bool IsExistFolder(string projectId, string folderId)
        {
            return GetFolder(projectId, folderId) != null;
        }

        /// <summary>
        /// ツリーの最上位: 出力先のプロジェクト(閉じた状態、子は未取得)。DriveId はプロジェクトIDです。
        /// </summary>
        public IEnumerable<ExternalOutputFileData> GetRootFolders()
        {
            return TargetHubAndProjects.Projects.Select(p => new ExternalOutputFileData
            {
                Id = p.ProjectId, Name = p.ProjectName, Type = ItemType.Drive, DriveId = p.ProjectId, Closed = true, Children = new List<ExternalOutputFileData>(),
            }).ToList();
        }

        /// <summary>
        /// プロジェクトならその最上位フォルダ、フォルダなら直下のフォルダを取得して、子に設定します。
        /// </summary>
        public void AddChildFolders(ExternalOutputFileData folder)
        {
            var data = folder.Type == ItemType.Drive
                ? Call(HttpMethod.Get, "/project/v1/hubs/" + Uri.EscapeDataString(TargetHubAndProjects.HubId ?? string.Empty) + "/projects/" + Uri.EscapeDataString(folder.DriveId) + "/topFolders", null, false)["data"]
                : Call(HttpMethod.Get, Project(folder.DriveId) + "/folders/" + Uri.EscapeDataString(folder.Id) + "/contents?filter[type]=folders", null, false)["data"];
            folder.Children = data.Cast<JObject>().Where(d => (string)d["type"] == "folders").Select(d => new ExternalOutputFileData
            {
                Id = (string)d["id"],
                Name = (string)d.SelectToken("attributes.displayName") ?? (string)d.SelectToken("attributes.name"),
                Type = ItemType.Folder,
                DriveId = folder.DriveId,
                Closed = true,
                Children = new List<ExternalOutputFileData>(),
            }).ToList();
        }

        /// <summary>
        /// 最上位からフォルダまでのキー("プロジェクトID|フォルダID")のパス。フォルダが無ければ null。
        /// </summary>
        public string GetFolderIdPath(string projectId, string folderId)
        {
            var keys = new List<string>();
            for (var folder = GetFolder(projectId, folderId); folder != null; )
            {
                keys.Insert(0, projectId + "|" + (string)folder["id"]);
                var parentId = (string)folder.SelectToken("relationships.parent.data.id");
                folder = string.IsNullOrEmpty(parentId) ? null : GetFolder(projectId, parentId);
            }
            return keys.Count == 0 ? null : string.Join("/", keys);
        }

        /// <summary>
        /// フォルダ直下の同名のフォルダ。無ければ null。
        /// </summary>
        public JObject GetFolderByName(string projectId, string parentId, string name)
        {
            var contents = Call(HttpMethod.Get, Project(projectId) + "/folders/" + Uri.EscapeDataString(parentId) + "/contents?filter[type]=folders", null, false);
            return contents["data"].Cast<JObject>().FirstOrDefault(d => (string)d["type"] == "folders"
                && ((string)d.SelectToken("attributes.name") == name || (string)d.SelectToken("attributes.displayName") == name));
        }

        public JObject CreateFolder(string projectId, string parentId, string name)
        {
            var body = new JObject
            {
                ["jsonapi"] = new JObject { ["version"] = "1.0" },
                ["data"] = new JObject
                {
                    ["type"] = "folders",
                    ["attributes"] = new JObject { ["name"] = name, ["extension"] = new JObject { ["type"] = "folders:autodesk.bim360:Folder", ["version"] = "1.0" } },
                    ["relationships"] = Parent(parentId),
                },
            };
            return (JObject)Call(HttpMethod.Post, Project(projectId) + "/folders", Json(body), false)["data"];
        }

        /// <summary>
        /// ファイルをアップロードして、フォルダにアイテムを作ります(ストレージ作成、オブジェクト送信、アイテム作成)。
        /// </summary>
        /// <returns>アイテム(data 要素)</returns>
        public JObject UploadFile(string projectId, string folderId, string path)
        {
            string name = Path.GetFileName(path);
            var storage = Call(HttpMethod.Post, Project(projectId) + "/storage", Json(new JObject
            {
                ["jsonapi"] = new JObject { ["version"] = "1.0" },
                ["data"] = new JObject
                {
                    ["type"] = "objects",
                    ["attributes"] = new JObject { ["name"] = name },
                    ["relationships"] = new JObject { ["target"] = new JObject { ["data"] = new JObject { ["type"] = "folders", ["id"] = folderId } } },
                },
            }), false);
            string storageId = (string)storage.SelectToken("data.id");
            // urn:adsk.objects:os.object:{bucket}/{object}
            var bucketAndObject = storageId.Substring(storageId.LastIndexOf(':') + 1).Split(new[] { '/' }, 2);
            var content = new ByteArrayContent(File.ReadAllBytes(path));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            Call(HttpMethod.Put, "/oss/v2/buckets/" + bucketAndObject[0] + "/objects/" + Uri.EscapeDataString(bucketAndObject[1]), content, false);
            var item = Call(HttpMethod.Post, Project(projectId) + "/items", Json(new JObject
            {
                ["jsonapi"] = new JObject { ["version"] = "1.0" },
                ["data"] = new JObject
                {
                    ["type"] = "items",
                    ["attributes"] = new JObject { ["displayName"] = name, ["extension"] = new JObject { ["type"] = "items:autodesk.bim360:File", ["version"] = "1.0" } },
                    ["relationships"] = new JObject
                    {
                        ["tip"] = new JObject { ["data"] = new JObject { ["type"] = "versions", ["id"] = "1" } },
                        ["parent"] = Parent(folderId)["parent"],
                    },
                },
                ["included"] = new JArray(new JObject
                {
                    ["type"] = "versions",
                    ["id"] = "1",
                    ["attributes"] = new JObject { ["name"] = name, ["extension"] = new JObject { ["type"] = "versions:autodesk.bim360:File", ["version"] = "1.0" } },
                    ["relationships"] = new JObject { ["storage"] = new JObject { ["data"] = new JObject { ["type"] = "objects", ["id"] = storageId } } },
                }),
            }), false);
            return (JObject)item["data"];
        }

        private static string Project(string projectId) => "/data/v1/projects/" + Uri.EscapeDataString(projectId);

        private static JObject Parent(string folderId) =>
            new JObject { ["parent"] = new JObject { ["data"] = new JObject { ["type"] = "folders", ["id"] = folderId } } };

        private static HttpContent Json(JObject body) => new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/vnd.api+json");

        /// <summary>
        /// 2-legged 認証(client_credentials)でアクセストークンを取得します。
        /// </summary>
        private string GetAccessToken()
        {
            if (accessToken != null) return accessToken;
            using (var client = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "client_id", clientId }, { "client_secret", clientSecret }, { "grant_type", "client_credentials" }, { "scope", SCOPE },
                });
                using (var response = client.PostAsync(OutsideServicesUri.Resolve(API_URL + "/authentication/v1/authenticate"), form).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) throw new ExternalOutputException("BIM360 API authorize failed. " + text);
                    accessToken = (string)JObject.Parse(text)["access_token"];
                    return accessToken;
                }
            }
        }

        /// <summary>
        /// API を呼びます。失敗は ExternalOutputException(notFoundIsNull のときの 404 は null)。
        /// </summary>
        private JObject Call(HttpMethod method, string path, HttpContent content, bool notFoundIsNull)
        {
            string endPoint = OutsideServicesUri.Resolve(API_URL + path);
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(method, endPoint) { Content = content })
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GetAccessToken());
                using (var response = client.SendAsync(request).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (notFoundIsNull && response.StatusCode == HttpStatusCode.NotFound) return null;
                    if (!response.IsSuccessStatusCode) throw new ExternalOutputException(string.Format("BIM360 API failed. ({0} {1}: {2})", method, endPoint, text));
                    return string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                }
            }
        }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    /// <summary>
    /// IWpro(文書管理クラウド)API の呼び出し
    /// 連携設定は mst_external_linkage の "iwpro" 行です: apiUrl(API のURL)、accessToken。
    /// 文書はオフィス/キャビネット配下のフォルダに置かれます: {apiUrl}/offices/{office}/cabinets/{cabinet}/folders, …/documents。
    /// 失敗した呼び出しは IWproApiFailureException になります。
    /// </summary>
    public partial class ConMasIWproApiManager
    {
        /// <summary>連携キー</summary>
        public const string key = "iwpro";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string termId;
        private readonly string culture;
        private readonly string apiUrl;
        private readonly string accessToken;

        public ConMasIWproApiManager(ConnectionManager cm, string userId, string termId, string culture, bool isSystem)
        {
            this.cm = cm;
            this.userId = userId;
            this.termId = termId;
            this.culture = culture;
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            if (linkage != null && !string.IsNullOrEmpty(linkage.XmlData))
            {
                var xml = XElement.Parse(linkage.XmlData);
                apiUrl = xml.Element("apiUrl")?.Value?.TrimEnd('/');
                accessToken = xml.Element("accessToken")?.Value;
            }
        }

        /// <summary>
        /// 連携(認証)されているか
        /// </summary>
        public bool IsEnabled => !string.IsNullOrEmpty(apiUrl) && !string.IsNullOrEmpty(accessToken);

        private string Cabinet(int officeId, int cabinetId) => $"/offices/{officeId}/cabinets/{cabinetId}";

        public Folder GetFolderByName(int officeId, int cabinetId, string parentFolderId, string folderName)
        {
            var list = Call(HttpMethod.Get, Cabinet(officeId, cabinetId) + "/folders?parentId=" + Uri.EscapeDataString(parentFolderId)
                + "&name=" + Uri.EscapeDataString(folderName), null);
            return list["items"]?.FirstOrDefault()?.ToObject<Folder>();
        }

        public Folder CreateFolder(int officeId, int cabinetId, string parentFolderId, string folderName)
        {
            return Call(HttpMethod.Post, Cabinet(officeId, cabinetId) + "/folders",
                Json(new JObject { ["parentId"] = parentFolderId, ["name"] = folderName })).ToObject<Folder>();
        }

        /// <summary>フォルダ内の同名の文書(無ければ null)</summary>
        public JObject GetDocumentByFilename(int officeId, int cabinetId, string folderId, string fileName)
        {
            var list = Call(HttpMethod.Get, Cabinet(officeId, cabinetId) + "/documents?folderId=" + Uri.EscapeDataString(folderId)
                + "&fileName=" + Uri.EscapeDataString(fileName), null);
            return (JObject)list["items"]?.FirstOrDefault();
        }

        public JObject UploadDocument(int officeId, int cabinetId, string folderId, string fileName, byte[] content, string attributeTemplateId, IList<IWproAttribute> attributes)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(folderId ?? string.Empty), "folderId");
            if (!string.IsNullOrEmpty(attributeTemplateId)) form.Add(new StringContent(attributeTemplateId), "attributeTemplateId");
            if (attributes != null && attributes.Count > 0) form.Add(Json(new JObject { ["attributes"] = JArray.FromObject(attributes) }), "attributes");
            form.Add(File(content), "file", fileName);
            return Call(HttpMethod.Post, Cabinet(officeId, cabinetId) + "/documents", form);
        }

        public void LockDocument(int officeId, int cabinetId, string documentId)
        {
            Call(HttpMethod.Post, Cabinet(officeId, cabinetId) + "/documents/" + documentId + "/lock", Json(new JObject { ["userId"] = userId }));
        }

        public void UnLockDocument(int officeId, int cabinetId, string documentId)
        {
            Call(HttpMethod.Post, Cabinet(officeId, cabinetId) + "/documents/" + documentId + "/unlock", Json(new JObject { ["userId"] = userId }));
        }

        /// <summary>新しい版として登録します(ロック中の文書)。</summary>
        public void CheckInDocument(int officeId, int cabinetId, string documentId, string fileName, byte[] content)
        {
            var form = new MultipartFormDataContent();
            form.Add(File(content), "file", fileName);
            Call(HttpMethod.Put, Cabinet(officeId, cabinetId) + "/documents/" + documentId, form);
        }

        public void SetAttributes(int officeId, int cabinetId, string documentId, string attributeTemplateId, IList<IWproAttribute> attributes)
        {
            Call(new HttpMethod("PATCH"), Cabinet(officeId, cabinetId) + "/documents/" + documentId,
                Json(new JObject { ["attributeTemplateId"] = attributeTemplateId, ["attributes"] = JArray.FromObject(attributes) }));
        }

        private static HttpContent Json(JObject body) => new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");

        private static HttpContent File(byte[] content)
        {
            var file = new ByteArrayContent(content);
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            return file;
        }

        private JObject Call(HttpMethod method, string path, HttpContent content)
        {
            string endPoint = apiUrl + path;
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(method, endPoint) { Content = content })
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                if (!string.IsNullOrEmpty(culture)) request.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(culture));
                using (var response = client.SendAsync(request).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) throw new IWproApiFailureException(endPoint, response.StatusCode, text);
                    return string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                }
            }
        }
    }
}

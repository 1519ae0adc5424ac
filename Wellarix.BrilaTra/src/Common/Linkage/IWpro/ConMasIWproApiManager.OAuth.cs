using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    /// <summary>
    /// 管理サイトの IWpro 設定(富士フイルムアカウントでの認証)
    /// 認証の結果は連携設定(mst_external_linkage の "iwpro" 行)の oauth(accessToken, expiresIn, refreshToken, user)に保存します。
    /// クライアントIDと、連携設定に無いときの API のURLは mst_common の IWPRO_SETTING(CLIENT_ID, API_URL)です。
    /// </summary>
    public partial class ConMasIWproApiManager
    {
        /// <summary>連携設定の oauth(認証されていなければ null)</summary>
        public XElement OAuth
        {
            get
            {
                var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
                return linkage == null || string.IsNullOrEmpty(linkage.XmlData) ? null : XElement.Parse(linkage.XmlData).Element("oauth");
            }
        }

        /// <summary>認証に使うクライアントID</summary>
        public string GetClientId()
        {
            return ConMasUtility.GetMstCommonValue(cm, "IWPRO_SETTING", "CLIENT_ID");
        }

        private string ApiUrl => !string.IsNullOrEmpty(apiUrl) ? apiUrl : ConMasUtility.GetMstCommonValue(cm, "IWPRO_SETTING", "API_URL").TrimEnd('/');

        /// <summary>認証で得たアクセストークンでの官署の一覧(page ページ目)</summary>
        public IList<Office> GetOffices(int page, string token)
        {
            return (CallWithToken(token, "/offices?page=" + page)["items"] ?? new JArray()).Select(o => o.ToObject<Office>()).ToList();
        }

        /// <summary>認証で得たアクセストークンのユーザー(familyName, givenName …)</summary>
        public Dictionary<string, string> GetLoginUser(int officeId, string token)
        {
            return ToDictionary(CallWithToken(token, "/offices/" + officeId + "/users/me"));
        }

        /// <summary>
        /// 連携設定の oauth を param の oauth に置き換えて保存します(API のURLとアクセストークンも連携設定に置きます)。
        /// </summary>
        public void UpdateLinkageSetting(XElement param)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            XElement xml = linkage == null || string.IsNullOrEmpty(linkage.XmlData) ? new XElement("conmas") : XElement.Parse(linkage.XmlData);
            XElement oauth = param.Element("oauth");
            xml.Elements("oauth").Remove();
            xml.Add(new XElement(oauth));
            xml.SetElementValue("apiUrl", ApiUrl);
            xml.SetElementValue("accessToken", (string)oauth.Element("accessToken"));
            if (cm.GetConnection().State != System.Data.ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES (:linkage_key, :xml_data)"
                    + " ON CONFLICT (linkage_key) DO UPDATE SET xml_data = :xml_data";
                command.Parameters.Add(DbFactory.CreateParameter("linkage_key", key));
                command.Parameters.Add(DbFactory.CreateParameter("xml_data", xml.ToString()));
                command.ExecuteNonQuery();
            }
        }

        private JObject CallWithToken(string token, string path)
        {
            string endPoint = ApiUrl + path;
            using (var client = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Get, endPoint))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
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

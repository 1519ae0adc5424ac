using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// OAuth2.0 で認可されたアカウントからメールAPIで送信する送信クラスの共通部分。
    /// 認可で得たトークンは Mail.xml の oauthUser / oauthAccessToken / oauthExpires(yyyy/MM/dd HH:mm:ss) / oauthRefreshToken に保存され、
    /// 期限切れのアクセストークンは送信前にリフレッシュトークンで更新します。
    /// </summary>
    public abstract class AbstractOAuthMailSender : MailSenderBase
    {
        /// <summary>
        /// 認可要求・トークン取得のパラメーター
        /// </summary>
        public class OAuthRequestParameter
        {
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }
            public string TenantId { get; set; }
            public string[] Scopes { get; set; }
            public string RedirectUrl { get; set; }
            public string State { get; set; }
            public string Code { get; set; }
        }

        public AbstractOAuthMailSender() : base() { }

        public AbstractOAuthMailSender(ConnectionManager cm, string userId, MailSetting mailSetting) : base(cm, userId, mailSetting) { }

        /// <summary>
        /// 認可画面用の送信クラスを取得します。
        /// </summary>
        public static AbstractOAuthMailSender GetOAuthMailSender(OAuthMailSenderType type)
        {
            switch (type)
            {
                case OAuthMailSenderType.OAuthGoogle:
                    return new OAuthGoogleMailSender();
                case OAuthMailSenderType.OAuthMicrosoft:
                    return new OAuthMicrosoftMailSender();
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>認可画面のURL</summary>
        public abstract string BuildAuthorizeUrl(OAuthRequestParameter parameter);

        /// <summary>トークンエンドポイント</summary>
        protected abstract string GetTokenEndpoint(string tenantId);

        /// <summary>サインインしたアカウントのメールアドレス</summary>
        public abstract string GetSignInUserAddress(string accessToken);

        /// <summary>メールAPIで1通送信します。</summary>
        protected abstract void SendMessage(string accessToken, string from, string subject, string body, string priority,
            List<string> to, List<string> cc, List<string> bcc);

        /// <summary>
        /// 認可コードをトークンに交換します(access_token, expires_in, refresh_token …、失敗時は error)。
        /// </summary>
        public Dictionary<string, string> AcquireTokenByAuthorizationCode(OAuthRequestParameter parameter)
        {
            return RequestToken(parameter.TenantId, new NameValueCollection
            {
                { "grant_type", "authorization_code" },
                { "client_id", parameter.ClientId },
                { "client_secret", parameter.ClientSecret },
                { "code", parameter.Code },
                { "redirect_uri", parameter.RedirectUrl },
            });
        }

        /// <summary>
        /// リフレッシュトークンでアクセストークンを更新します。
        /// </summary>
        public Dictionary<string, string> AcquireTokenByRefreshToken(OAuthRequestParameter parameter, string refreshToken)
        {
            return RequestToken(parameter.TenantId, new NameValueCollection
            {
                { "grant_type", "refresh_token" },
                { "client_id", parameter.ClientId },
                { "client_secret", parameter.ClientSecret },
                { "refresh_token", refreshToken },
            });
        }

        private Dictionary<string, string> RequestToken(string tenantId, NameValueCollection form)
        {
            using (var client = new WebClient())
            {
                string json;
                try
                {
                    json = Encoding.UTF8.GetString(client.UploadValues(OutsideServicesUri.Resolve(GetTokenEndpoint(tenantId)), "POST", form));
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream())) json = reader.ReadToEnd();
                }
                return JObject.Parse(json).Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
            }
        }

        protected static string GetJson(string url, string accessToken)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
                return Encoding.UTF8.GetString(client.DownloadData(OutsideServicesUri.Resolve(url)));
            }
        }

        protected static void PostJson(string url, string accessToken, JObject body)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadData(OutsideServicesUri.Resolve(url), "POST", Encoding.UTF8.GetBytes(body.ToString()));
            }
        }

        /// <summary>
        /// 保存されたトークン(期限切れなら更新して保存)で送信します。送信元は認可したアカウントです。
        /// </summary>
        public override void Send(string subject, string body, string priority, List<string> to, List<string> cc, List<string> bcc)
        {
            var mail = new Mail(cm);
            XElement setting = mail.GetMailSetting(Mail.FILE_MAIL);
            string accessToken = setting.Element("oauthAccessToken")?.Value;
            DateTime expires;
            if (string.IsNullOrEmpty(accessToken)
                || !DateTime.TryParse(setting.Element("oauthExpires")?.Value, out expires) || expires <= DateTime.Now.AddMinutes(1))
            {
                var tokens = AcquireTokenByRefreshToken(new OAuthRequestParameter
                {
                    ClientId = mailSetting.OAuthClientId,
                    ClientSecret = mailSetting.OAuthClientSecret,
                    TenantId = mailSetting.OAuthTenantId,
                }, setting.Element("oauthRefreshToken")?.Value);
                if (tokens.ContainsKey("error")) throw new InvalidOperationException("OAuth token refresh failed: " + tokens["error"]);
                accessToken = tokens["access_token"];
                SetValue(setting, "oauthAccessToken", accessToken);
                SetValue(setting, "oauthExpires", DateTime.Now.AddSeconds(int.Parse(tokens["expires_in"])).ToString("yyyy/MM/dd HH:mm:ss"));
                if (tokens.ContainsKey("refresh_token")) SetValue(setting, "oauthRefreshToken", tokens["refresh_token"]);
                mail.SaveFile(Mail.FILE_MAIL, setting, userId, Environment.MachineName, DateTime.Now);
            }
            string from = setting.Element("oauthUser")?.Value;
            SendMessage(accessToken, string.IsNullOrEmpty(from) ? mailSetting.User : from, ReplaceNewLineToSpace(subject), body, priority,
                to ?? new List<string>(), cc ?? new List<string>(), bcc ?? new List<string>());
        }

        private static void SetValue(XElement setting, string name, string value)
        {
            if (setting.Element(name) == null) setting.Add(new XElement(name));
            setting.Element(name).Value = value ?? string.Empty;
        }
    }
}

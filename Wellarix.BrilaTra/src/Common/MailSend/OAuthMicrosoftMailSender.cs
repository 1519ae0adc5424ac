using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// Microsoft(Graph の sendMail)で送信するクラス
    /// </summary>
    public class OAuthMicrosoftMailSender : AbstractOAuthMailSender
    {
        public OAuthMicrosoftMailSender() : base() { }

        public OAuthMicrosoftMailSender(ConnectionManager cm, string userId, MailSetting mailSetting) : base(cm, userId, mailSetting) { }

        public override string BuildAuthorizeUrl(OAuthRequestParameter parameter)
        {
            return Linkage.OutsideServicesUri.Resolve($"https://login.microsoftonline.com/{parameter.TenantId}/oauth2/v2.0/authorize")
                + "?response_type=code&response_mode=query"
                + "&client_id=" + HttpUtility.UrlEncode(parameter.ClientId)
                + "&redirect_uri=" + HttpUtility.UrlEncode(parameter.RedirectUrl)
                + "&scope=" + HttpUtility.UrlEncode(string.Join(" ", parameter.Scopes))
                + "&state=" + HttpUtility.UrlEncode(parameter.State);
        }

        protected override string GetTokenEndpoint(string tenantId)
        {
            return $"https://login.microsoftonline.com/{tenantId}/oauth2/v2.0/token";
        }

        public override string GetSignInUserAddress(string accessToken)
        {
            var me = JObject.Parse(GetJson("https://graph.microsoft.com/v1.0/me", accessToken));
            return (string)me["mail"] ?? (string)me["userPrincipalName"];
        }

        protected override void SendMessage(string accessToken, string from, string subject, string body, string priority,
            List<string> to, List<string> cc, List<string> bcc)
        {
            JArray Recipients(List<string> list) => new JArray(list.Select(a => new JObject { ["emailAddress"] = new JObject { ["address"] = a } }));
            var message = new JObject
            {
                ["subject"] = subject,
                ["body"] = new JObject { ["contentType"] = "Text", ["content"] = body },
                ["toRecipients"] = Recipients(to),
                ["ccRecipients"] = Recipients(cc),
                ["bccRecipients"] = Recipients(bcc),
                ["importance"] = priority == "High" ? "high" : priority == "Low" ? "low" : "normal",
            };
            PostJson("https://graph.microsoft.com/v1.0/me/sendMail", accessToken, new JObject { ["message"] = message, ["saveToSentItems"] = false });
        }
    }
}

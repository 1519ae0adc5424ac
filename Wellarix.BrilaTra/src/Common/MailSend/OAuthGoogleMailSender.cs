using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// Google(Gmail API)で送信するクラス
    /// </summary>
    public class OAuthGoogleMailSender : AbstractOAuthMailSender
    {
        public OAuthGoogleMailSender() : base() { }

        public OAuthGoogleMailSender(ConnectionManager cm, string userId, MailSetting mailSetting) : base(cm, userId, mailSetting) { }

        public override string BuildAuthorizeUrl(OAuthRequestParameter parameter)
        {
            return Linkage.OutsideServicesUri.Resolve("https://accounts.google.com/o/oauth2/v2/auth")
                + "?response_type=code&access_type=offline&prompt=consent"
                + "&client_id=" + HttpUtility.UrlEncode(parameter.ClientId)
                + "&redirect_uri=" + HttpUtility.UrlEncode(parameter.RedirectUrl)
                + "&scope=" + HttpUtility.UrlEncode(string.Join(" ", parameter.Scopes))
                + "&state=" + HttpUtility.UrlEncode(parameter.State);
        }

        protected override string GetTokenEndpoint(string tenantId)
        {
            return "https://oauth2.googleapis.com/token";
        }

        public override string GetSignInUserAddress(string accessToken)
        {
            return (string)JObject.Parse(GetJson("https://www.googleapis.com/oauth2/v2/userinfo", accessToken))["email"];
        }

        /// <summary>
        /// RFC 822 のメッセージ(本文 UTF-8/base64)を messages/send に渡します。
        /// </summary>
        protected override void SendMessage(string accessToken, string from, string subject, string body, string priority,
            List<string> to, List<string> cc, List<string> bcc)
        {
            var message = new StringBuilder();
            message.Append("From: ").Append(from).Append("\r\n");
            if (to.Count > 0) message.Append("To: ").Append(string.Join(", ", to)).Append("\r\n");
            if (cc.Count > 0) message.Append("Cc: ").Append(string.Join(", ", cc)).Append("\r\n");
            if (bcc.Count > 0) message.Append("Bcc: ").Append(string.Join(", ", bcc)).Append("\r\n");
            message.Append("Subject: =?UTF-8?B?").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(subject ?? string.Empty))).Append("?=\r\n");
            if (priority == "High") message.Append("X-Priority: 1\r\n");
            else if (priority == "Low") message.Append("X-Priority: 5\r\n");
            message.Append("MIME-Version: 1.0\r\nContent-Type: text/plain; charset=UTF-8\r\nContent-Transfer-Encoding: base64\r\n\r\n");
            message.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(body ?? string.Empty), Base64FormattingOptions.InsertLineBreaks));
            string raw = Convert.ToBase64String(Encoding.UTF8.GetBytes(message.ToString())).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            PostJson("https://gmail.googleapis.com/gmail/v1/users/me/messages/send", accessToken, new JObject { ["raw"] = raw });
        }
    }
}

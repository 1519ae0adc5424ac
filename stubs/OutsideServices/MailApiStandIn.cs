// Stand-in for the mail APIs the OAuth mail senders use: Gmail's messages/send (raw RFC 822 message) and Microsoft
// Graph's sendMail (JSON message). Each sent mail is kept beside the SMTP ones in <data>/received/mail/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class MailApiStandIn : IHandler
    {
        private readonly Recorder recorder;
        private int sent;

        public MailApiStandIn(Recorder recorder)
        {
            this.recorder = recorder;
        }

        public Resp Handle(Req r)
        {
            var p = r.Path.TrimEnd('/');
            var gmail = Regex.Match(p, @"^(/upload)?/gmail/v1/users/[^/]+/messages/send$");
            var graph = Regex.Match(p, @"^/v1\.0/(me|users/[^/]+)/sendMail$");
            if (r.Method != "POST" || (!gmail.Success && !graph.Success)) return null;
            var user = OAuthStandIn.UserOf(r);
            if (user == null) return Resp.Json(new JObject { ["error"] = new JObject { ["code"] = 401, ["message"] = "no valid bearer token" } }, 401);

            if (gmail.Success)
            {
                byte[] message;
                if (r.ContentType.StartsWith("application/json")) message = TokenSigner.UnB64((string)r.Json()["raw"] ?? "");
                else if (r.ContentType.StartsWith("multipart/")) message = Multipart.Parse(r.ContentType, r.Body).Last().Body;
                else message = r.Body;
                var text = Encoding.UTF8.GetString(message);
                var head = text.Split(new[] { "\r\n\r\n", "\n\n" }, 2, StringSplitOptions.None)[0];
                var to = Regex.Matches(head, @"^(To|Cc|Bcc):(.*(\r?\n[ \t].*)*)", RegexOptions.Multiline | RegexOptions.IgnoreCase)
                    .Cast<Match>().SelectMany(m => m.Groups[2].Value.Split(',')).Select(a => a.Trim()).Where(a => a.Length > 0);
                recorder.SaveMail("gmail-api", user, user, to, message);
                var id = (++sent).ToString("x16");
                return Resp.Json(new JObject { ["id"] = id, ["threadId"] = id, ["labelIds"] = new JArray("SENT") });
            }

            // Graph: the message becomes a plain RFC 822 text
            var m0 = (JObject)r.Json()["message"];
            if (m0 == null) return Resp.Json(new JObject { ["error"] = new JObject { ["code"] = "ErrorInvalidRequest", ["message"] = "message is required" } }, 400);
            Func<string, List<string>> addresses = key => (m0[key] as JArray ?? new JArray())
                .Select(x => (string)x.SelectToken("emailAddress.address")).Where(a => a != null).ToList();
            var sb = new StringBuilder();
            sb.Append("From: ").Append(user).Append("\r\n");
            foreach (var key in new[] { "toRecipients", "ccRecipients", "bccRecipients" })
            {
                var list = addresses(key);
                if (list.Count > 0) sb.Append(char.ToUpper(key[0])).Append(key.Substring(1, key.IndexOf("Recipients") - 1)).Append(": ").Append(string.Join(", ", list)).Append("\r\n");
            }
            sb.Append("Subject: ").Append((string)m0["subject"]).Append("\r\n");
            if (m0["importance"] != null) sb.Append("Importance: ").Append((string)m0["importance"]).Append("\r\n");
            sb.Append("Content-Type: ").Append(string.Equals((string)m0.SelectToken("body.contentType"), "html", StringComparison.OrdinalIgnoreCase) ? "text/html" : "text/plain").Append("; charset=utf-8\r\n\r\n");
            sb.Append((string)m0.SelectToken("body.content"));
            recorder.SaveMail("graph", user, user, addresses("toRecipients").Concat(addresses("ccRecipients")).Concat(addresses("bccRecipients")), Encoding.UTF8.GetBytes(sb.ToString()));
            return Resp.Empty(202);
        }
    }
}

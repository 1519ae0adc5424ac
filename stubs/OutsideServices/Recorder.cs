// Stand-in for the outside services: keeps each received HTTP request and mail as one file under <data>/received/,
// numbered in arrival order, so a test can read back what the project's code sent.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace OutsideServices
{
    public class Recorder
    {
        private int seq;
        public string Root { get; }

        public Recorder(string data)
        {
            Root = Path.Combine(data, "received");
            Directory.CreateDirectory(Path.Combine(Root, "http"));
            Directory.CreateDirectory(Path.Combine(Root, "mail"));
            // numbering continues after the files already kept
            foreach (var f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
            {
                var m = Regex.Match(Path.GetFileName(f), @"^(\d+)-");
                if (m.Success) seq = Math.Max(seq, int.Parse(m.Groups[1].Value));
            }
        }

        /// <summary>HTTP request: request line, headers, blank line, body as received.</summary>
        public string SaveRequest(string method, string pathAndQuery, NameValueCollection headers, byte[] body)
        {
            var head = new StringBuilder();
            head.Append(method).Append(' ').Append(pathAndQuery).Append(" HTTP/1.1\r\n");
            foreach (string k in headers) head.Append(k).Append(": ").Append(headers[k]).Append("\r\n");
            head.Append("\r\n");
            var name = Regex.Replace(pathAndQuery.Split('?')[0].Trim('/'), @"[^A-Za-z0-9._-]+", "_");
            if (name.Length > 80) name = name.Substring(0, 80);
            return Save("http", $"{method}-{name}.http", head.ToString(), body);
        }

        /// <summary>Mail: envelope lines (X-Envelope-*, X-Received-Via, X-Auth-User) then the message as received.</summary>
        public string SaveMail(string via, string authUser, string from, System.Collections.Generic.IEnumerable<string> to, byte[] message)
        {
            var head = new StringBuilder();
            head.Append("X-Received-Via: ").Append(via).Append("\r\n");
            if (!string.IsNullOrEmpty(authUser)) head.Append("X-Auth-User: ").Append(authUser).Append("\r\n");
            head.Append("X-Envelope-From: ").Append(from).Append("\r\n");
            foreach (var t in to) head.Append("X-Envelope-To: ").Append(t).Append("\r\n");
            return Save("mail", "mail.eml", head.ToString(), message);
        }

        private string Save(string kind, string name, string head, byte[] body)
        {
            var n = Interlocked.Increment(ref seq);
            var path = Path.Combine(Root, kind, n.ToString("D6") + "-" + name);
            using (var fs = new FileStream(path, FileMode.CreateNew))
            {
                var h = Encoding.UTF8.GetBytes(head);
                fs.Write(h, 0, h.Length);
                if (body != null) fs.Write(body, 0, body.Length);
            }
            return path;
        }
    }
}

// Stand-in for the outside services: reads multipart bodies (multipart/form-data uploads to Box, IWpro and the
// REST store; multipart/related uploads to Google Drive and Gmail).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace OutsideServices
{
    public class Part
    {
        public NameValueCollection Headers = new NameValueCollection();
        public byte[] Body;
        public string ContentType => Headers["Content-Type"];
        public string Name => Disposition("name");
        public string FileName => Disposition("filename");
        public string Text => Encoding.UTF8.GetString(Body);

        private string Disposition(string key)
        {
            var m = Regex.Match(Headers["Content-Disposition"] ?? "", @"(?:^|;)\s*" + key + @"=(?:""([^""]*)""|([^;]*))", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim()) : null;
        }
    }

    public static class Multipart
    {
        public static List<Part> Parse(string contentType, byte[] body)
        {
            var m = Regex.Match(contentType, @"boundary=(?:""([^""]+)""|([^;]+))", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ArgumentException("multipart body without boundary");
            var delimiter = Encoding.ASCII.GetBytes("--" + (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim()));
            var parts = new List<Part>();
            var at = IndexOf(body, delimiter, 0);
            while (at >= 0)
            {
                var start = at + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break; // closing delimiter
                start = SkipLine(body, start);
                var next = IndexOf(body, delimiter, start);
                if (next < 0) break;
                var end = next;
                if (end >= 2 && body[end - 2] == '\r' && body[end - 1] == '\n') end -= 2;
                else if (end >= 1 && body[end - 1] == '\n') end -= 1;
                parts.Add(ReadPart(body, start, end));
                at = next;
            }
            return parts;
        }

        private static Part ReadPart(byte[] body, int start, int end)
        {
            var part = new Part();
            var pos = start;
            while (pos < end)
            {
                var lineEnd = SkipLine(body, pos);
                var line = Encoding.UTF8.GetString(body, pos, lineEnd - pos).TrimEnd('\r', '\n');
                pos = lineEnd;
                if (line.Length == 0) break;
                var colon = line.IndexOf(':');
                if (colon > 0) part.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            part.Body = body.Skip(pos).Take(Math.Max(0, end - pos)).ToArray();
            return part;
        }

        private static int SkipLine(byte[] b, int pos)
        {
            while (pos < b.Length && b[pos] != '\n') pos++;
            return Math.Min(pos + 1, b.Length);
        }

        private static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (var i = from; i <= hay.Length - needle.Length; i++)
            {
                var j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }
    }
}

// Stand-in for Google Drive API v3 as the Google.Apis.Drive.v3 client calls it (BaseClientService.Initializer.BaseUri
// pointed at this server): files list (q: "'id' in parents", name/mimeType =, != or contains, trashed), get
// (also alt=media), create (metadata, and media by resumable, multipart or simple upload), update, delete, their
// permissions, shared drives and about. What is uploaded is kept in memory and listed back; ids are made here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class DriveStandIn : IHandler
    {
        private const string FolderType = "application/vnd.google-apps.folder";

        private class DFile
        {
            public string Id, Name, MimeType, DriveId, Owner;
            public List<string> Parents = new List<string>();
            public DateTime Created, Modified;
            public long Version = 1;
            public bool Trashed;
            public byte[] Content;
            public JObject Extra = new JObject();
        }

        private class Session
        {
            public string TargetId, ContentType;
            public JObject Meta;
            public MemoryStream Buffer = new MemoryStream();
        }

        private readonly string baseUrl;
        private readonly Dictionary<string, DFile> files = new Dictionary<string, DFile>();
        private readonly Dictionary<string, JObject> drives = new Dictionary<string, JObject>();
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

        public DriveStandIn(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public Resp Handle(Req r)
        {
            var p = r.Path.TrimEnd('/');
            var up = Regex.Match(p, @"/upload/drive/v3/files(?:/([^/]+))?$");
            var m = Regex.Match(p, @"/drive/v3/(.+)$");
            if (!up.Success && !m.Success) return null;
            var user = OAuthStandIn.UserOf(r);
            if (user == null) return Error(401, "Request had invalid authentication credentials.");
            if (up.Success) return Upload(r, up.Groups[1].Success ? up.Groups[1].Value : null, user);

            var s = m.Groups[1].Value.Split('/');
            switch (s[0])
            {
                case "files" when s.Length == 1:
                    if (r.Method == "GET") return List(r);
                    if (r.Method == "POST") return Save(r, null, r.Json(), null, null, user);
                    break;
                case "files" when s.Length == 2:
                    if (!files.TryGetValue(s[1], out var f))
                        return drives.ContainsKey(s[1]) && r.Method == "GET" ? Resp.Json(DriveRoot(s[1])) : Error(404, "File not found: " + s[1] + ".");
                    if (r.Method == "GET")
                        return r["alt"] == "media" ? Resp.Bytes(f.Content ?? new byte[0], f.MimeType) : Resp.Json(ToJson(f, user));
                    if (r.Method == "PATCH" || r.Method == "PUT") return Save(r, f.Id, r.Json(), null, null, user);
                    if (r.Method == "DELETE") { Delete(f.Id); return Resp.Empty(204); }
                    break;
                case "files" when s.Length == 3 && s[2] == "permissions" && r.Method == "GET":
                    var owner = files.TryGetValue(s[1], out var pf) ? (pf.DriveId == null ? pf.Owner : (string)drives[pf.DriveId]["owner"])
                        : drives.ContainsKey(s[1]) ? (string)drives[s[1]]["owner"] : null;
                    if (owner == null) return Error(404, "File not found: " + s[1] + ".");
                    var role = files.ContainsKey(s[1]) && files[s[1]].DriveId == null ? "owner" : "organizer";
                    return Resp.Json(new JObject
                    {
                        ["kind"] = "drive#permissionList",
                        ["permissions"] = new JArray(new JObject { ["kind"] = "drive#permission", ["id"] = OAuthStandIn.Oid(owner), ["type"] = "user", ["role"] = role, ["emailAddress"] = owner }),
                    });
                case "drives" when s.Length == 1:
                    if (r.Method == "GET") return Resp.Json(new JObject { ["kind"] = "drive#driveList", ["drives"] = new JArray(drives.Values.Select(d => Public(d))) });
                    if (r.Method == "POST")
                    {
                        var id = r["requestId"] != null && drives.Values.Any(d => (string)d["requestId"] == r["requestId"])
                            ? (string)drives.Values.First(d => (string)d["requestId"] == r["requestId"])["id"] : NewId();
                        if (!drives.ContainsKey(id))
                            drives[id] = new JObject { ["kind"] = "drive#drive", ["id"] = id, ["name"] = (string)r.Json()["name"] ?? "Untitled", ["createdTime"] = Time(DateTime.UtcNow), ["owner"] = user, ["requestId"] = r["requestId"] };
                        return Resp.Json(Public(drives[id]));
                    }
                    break;
                case "drives" when s.Length == 2:
                    if (!drives.TryGetValue(s[1], out var drive)) return Error(404, "Shared drive not found: " + s[1]);
                    if (r.Method == "GET") return Resp.Json(Public(drive));
                    if (r.Method == "DELETE")
                    {
                        if (files.Values.Any(x => x.DriveId == s[1])) return Error(403, "The shared drive cannot be deleted because it contains one or more items.");
                        drives.Remove(s[1]);
                        return Resp.Empty(204);
                    }
                    break;
                case "about":
                    return Resp.Json(new JObject { ["kind"] = "drive#about", ["user"] = new JObject { ["kind"] = "drive#user", ["emailAddress"] = user, ["displayName"] = user, ["me"] = true } });
            }
            return Error(404, "Not found: " + r.Method + " " + r.Path);
        }

        private Resp List(Req r)
        {
            IEnumerable<DFile> list = files.Values;
            if (!string.IsNullOrEmpty(r["driveId"])) list = list.Where(f => f.DriveId == r["driveId"]);
            else if (r["includeItemsFromAllDrives"] != "true") list = list.Where(f => f.DriveId == null);

            var q = r["q"] ?? "";
            foreach (Match m in Regex.Matches(q, @"'((?:[^'\\]|\\.)*)'\s+in\s+parents"))
            {
                var parent = Unquote(m.Groups[1].Value);
                list = parent == "root" ? list.Where(f => f.Parents.Count == 0 && f.DriveId == null) : list.Where(f => f.Parents.Contains(parent));
            }
            foreach (Match m in Regex.Matches(q, @"\b(name|mimeType)\s*(!=|=|contains)\s*'((?:[^'\\]|\\.)*)'"))
            {
                var field = m.Groups[1].Value;
                var op = m.Groups[2].Value;
                var value = Unquote(m.Groups[3].Value);
                Func<DFile, string> get = f => field == "name" ? f.Name : f.MimeType;
                list = op == "=" ? list.Where(f => get(f) == value)
                     : op == "!=" ? list.Where(f => get(f) != value)
                     : list.Where(f => get(f).IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            var trashed = Regex.Match(q, @"\btrashed\s*=\s*(true|false)");
            list = list.Where(f => f.Trashed == (trashed.Success && trashed.Groups[1].Value == "true"));

            foreach (var key in (r["orderBy"] ?? "").Split(',').Select(k => k.Trim()).Where(k => k.Length > 0).Reverse())
            {
                var desc = key.EndsWith(" desc");
                var field = key.Split(' ')[0];
                Func<DFile, IComparable> k = f => field == "name" ? (IComparable)f.Name : field == "modifiedTime" ? f.Modified : (IComparable)f.Created;
                list = desc ? list.OrderByDescending(k) : list.OrderBy(k);
            }

            var all = list.ToList();
            var size = int.TryParse(r["pageSize"], out var ps) && ps > 0 ? ps : 100;
            var offset = int.TryParse(r["pageToken"], out var pt) ? pt : 0;
            var answer = new JObject { ["kind"] = "drive#fileList", ["incompleteSearch"] = false, ["files"] = new JArray(all.Skip(offset).Take(size).Select(f => ToJson(f, null))) };
            if (offset + size < all.Count) answer["nextPageToken"] = (offset + size).ToString();
            return Resp.Json(answer);
        }

        private Resp Upload(Req r, string id, string user)
        {
            if (id != null && !files.ContainsKey(id)) return Error(404, "File not found: " + id + ".");
            if (r["upload_id"] != null)
            {
                if (!sessions.TryGetValue(r["upload_id"], out var session)) return Error(404, "upload session not found");
                var range = Regex.Match(r.Headers["Content-Range"] ?? "", @"bytes (\*|(\d+)-(\d+))/(\*|\d+)");
                if (range.Success && range.Groups[2].Success)
                {
                    session.Buffer.SetLength(long.Parse(range.Groups[2].Value));
                    session.Buffer.Position = session.Buffer.Length;
                }
                session.Buffer.Write(r.Body, 0, r.Body.Length);
                var done = !range.Success || (range.Groups[4].Value != "*" && session.Buffer.Length == long.Parse(range.Groups[4].Value));
                if (!done)
                {
                    var partial = Resp.Empty(308);
                    if (session.Buffer.Length > 0) partial.Headers["Range"] = "bytes=0-" + (session.Buffer.Length - 1);
                    return partial;
                }
                sessions.Remove(r["upload_id"]);
                return Save(r, session.TargetId, session.Meta, session.Buffer.ToArray(), session.ContentType, user);
            }

            switch (r["uploadType"])
            {
                case "resumable":
                    var sid = NewId();
                    sessions[sid] = new Session { TargetId = id, Meta = r.Json(), ContentType = r.Headers["X-Upload-Content-Type"] };
                    var started = Resp.Empty(200);
                    started.Headers["Location"] = baseUrl + "/upload/drive/v3/files" + (id == null ? "" : "/" + id) + "?uploadType=resumable&upload_id=" + sid;
                    return started;
                case "multipart":
                    var parts = Multipart.Parse(r.ContentType, r.Body);
                    return Save(r, id, parts.Count > 1 ? JObject.Parse(parts[0].Text) : new JObject(), parts.Last().Body, parts.Last().ContentType, user);
                default:
                    return Save(r, id, new JObject(), r.Body, r.ContentType, user);
            }
        }

        /// <summary>Creates (id null) or updates a file from its metadata and, when given, its content.</summary>
        private Resp Save(Req r, string id, JObject meta, byte[] content, string contentType, string user)
        {
            DFile f;
            var now = DateTime.UtcNow;
            if (id == null)
            {
                f = new DFile { Id = NewId(), Name = "Untitled", Owner = user, Created = now, MimeType = contentType ?? "application/octet-stream" };
                foreach (var parent in (meta["parents"] as JArray ?? new JArray()).Select(x => (string)x))
                {
                    if (drives.ContainsKey(parent)) f.DriveId = parent;
                    else if (files.TryGetValue(parent, out var pf) && pf.MimeType == FolderType) f.DriveId = pf.DriveId;
                    else return Error(404, "File not found: " + parent + ".");
                    f.Parents.Add(parent);
                }
            }
            else
            {
                f = files[id];
                f.Version++;
                foreach (var parent in (r["addParents"] ?? "").Split(',').Where(x => x.Length > 0))
                {
                    if (!drives.ContainsKey(parent) && !files.ContainsKey(parent)) return Error(404, "File not found: " + parent + ".");
                    if (!f.Parents.Contains(parent)) f.Parents.Add(parent);
                }
                foreach (var parent in (r["removeParents"] ?? "").Split(',')) f.Parents.Remove(parent);
            }
            foreach (var kv in meta)
            {
                switch (kv.Key)
                {
                    case "name": f.Name = (string)kv.Value; break;
                    case "mimeType": f.MimeType = (string)kv.Value; break;
                    case "trashed": f.Trashed = (bool)kv.Value; break;
                    case "parents": case "id": case "driveId": case "kind": break;
                    default: f.Extra[kv.Key] = kv.Value; break;
                }
            }
            if (content != null)
            {
                f.Content = content;
                if (meta["mimeType"] == null && contentType != null) f.MimeType = contentType;
            }
            f.Modified = now;
            files[f.Id] = f;
            return Resp.Json(ToJson(f, user));
        }

        private void Delete(string id)
        {
            files.Remove(id);
            foreach (var child in files.Values.Where(x => x.Parents.Contains(id)).Select(x => x.Id).ToList()) Delete(child);
        }

        private JObject ToJson(DFile f, string user)
        {
            var folder = f.MimeType == FolderType;
            var o = new JObject
            {
                ["kind"] = "drive#file", ["id"] = f.Id, ["name"] = f.Name, ["mimeType"] = f.MimeType, ["trashed"] = f.Trashed,
                ["createdTime"] = Time(f.Created), ["modifiedTime"] = Time(f.Modified), ["version"] = f.Version.ToString(),
                ["capabilities"] = new JObject { ["canAddChildren"] = folder, ["canEdit"] = true, ["canDelete"] = true, ["canListChildren"] = folder },
            };
            if (f.Parents.Count > 0) o["parents"] = new JArray(f.Parents);
            if (f.DriveId != null) o["driveId"] = f.DriveId;
            else o["owners"] = new JArray(new JObject { ["kind"] = "drive#user", ["emailAddress"] = f.Owner, ["displayName"] = f.Owner, ["me"] = f.Owner == user });
            if (f.Content != null)
            {
                o["size"] = f.Content.Length.ToString();
                using (var md5 = MD5.Create()) o["md5Checksum"] = BitConverter.ToString(md5.ComputeHash(f.Content)).Replace("-", "").ToLowerInvariant();
            }
            o.Merge(f.Extra);
            return o;
        }

        private JObject DriveRoot(string driveId) => new JObject
        {
            ["kind"] = "drive#file", ["id"] = driveId, ["name"] = (string)drives[driveId]["name"], ["mimeType"] = FolderType, ["driveId"] = driveId,
            ["trashed"] = false, ["capabilities"] = new JObject { ["canAddChildren"] = true, ["canEdit"] = true, ["canListChildren"] = true },
        };

        private static JObject Public(JObject drive) => new JObject { ["kind"] = "drive#drive", ["id"] = drive["id"], ["name"] = drive["name"], ["createdTime"] = drive["createdTime"] };

        private static string Unquote(string s) => Regex.Replace(s, @"\\(.)", "$1");

        private static string Time(DateTime t) => t.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");

        private static string NewId()
        {
            var b = new byte[24];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            return "1" + TokenSigner.B64(b);
        }

        private static Resp Error(int code, string message) => Resp.Json(new JObject
        {
            ["error"] = new JObject { ["code"] = code, ["message"] = message, ["errors"] = new JArray(new JObject { ["message"] = message, ["domain"] = "global", ["reason"] = code == 404 ? "notFound" : code == 401 ? "authError" : "invalid" }) },
        }, code);
    }
}

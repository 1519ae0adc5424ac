// Stand-in for the Box content API (api.box.com/2.0 and upload.box.com/api/2.0): folders (get, items, create,
// delete), file upload (multipart "attributes" + "file"), new versions, file get/content/delete, preflight and
// users/me. Folder 0 is the root; what is uploaded is kept in memory and listed back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class BoxStandIn : IHandler
    {
        private class Item
        {
            public string Type, Id, Name, ParentId;
            public byte[] Content;
            public int Version;
            public DateTime Created, Modified;
        }

        private readonly Dictionary<string, Item> items = new Dictionary<string, Item>();
        private long lastId = 100000;

        public BoxStandIn()
        {
            items["0"] = new Item { Type = "folder", Id = "0", Name = "All Files", Created = DateTime.UtcNow, Modified = DateTime.UtcNow };
        }

        public Resp Handle(Req r)
        {
            var m = Regex.Match(r.Path.TrimEnd('/'), @"^(/api)?/2\.0/(.+)$");
            if (!m.Success) return null;
            var user = OAuthStandIn.UserOf(r);
            if (user == null) return Error(401, "unauthorized", "no valid bearer token");
            var s = m.Groups[2].Value.Split('/');
            var verb = r.Method;

            if (s[0] == "users" && s.Length == 2 && s[1] == "me")
                return Resp.Json(new JObject { ["type"] = "user", ["id"] = OAuthStandIn.Oid(user), ["name"] = user, ["login"] = user });

            if (s[0] == "folders")
            {
                if (s.Length == 1 && verb == "POST")
                {
                    var body = r.Json();
                    return Create("folder", (string)body["name"], (string)body.SelectToken("parent.id"), null, 201, false);
                }
                if (s.Length >= 2 && (!items.TryGetValue(s[1], out var folder) || folder.Type != "folder")) return Error(404, "not_found", "Not Found");
                if (s.Length == 2 && verb == "GET") return Resp.Json(Full(items[s[1]], r));
                if (s.Length == 3 && s[2] == "items" && verb == "GET") return Resp.Json(Children(s[1], r));
                if (s.Length == 2 && verb == "DELETE")
                {
                    if (s[1] == "0") return Error(403, "access_denied_insufficient_permissions", "root folder");
                    if (items.Values.Any(i => i.ParentId == s[1]) && r["recursive"] != "true") return Error(400, "folder_not_empty", "Cannot delete - folder not empty");
                    Delete(s[1]);
                    return Resp.Empty(204);
                }
            }

            if (s[0] == "files")
            {
                if (s.Length == 2 && s[1] == "content")
                {
                    if (verb == "OPTIONS")
                    {
                        var body = r.Json();
                        var conflict = Conflict((string)body["name"], (string)body.SelectToken("parent.id"));
                        return conflict ?? Resp.Json(new JObject { ["upload_url"] = "/api/2.0/files/content", ["upload_token"] = null });
                    }
                    if (verb == "POST") return Upload(r, null);
                }
                if (s.Length >= 2 && (!items.TryGetValue(s[1], out var file) || file.Type != "file")) return Error(404, "not_found", "Not Found");
                if (s.Length == 3 && s[2] == "content" && verb == "POST") return Upload(r, s[1]);
                if (s.Length == 3 && s[2] == "content" && verb == "GET") return Resp.Bytes(items[s[1]].Content, "application/octet-stream");
                if (s.Length == 2 && verb == "GET") return Resp.Json(Full(items[s[1]], r));
                if (s.Length == 2 && verb == "DELETE") { items.Remove(s[1]); return Resp.Empty(204); }
            }
            return Error(404, "not_found", verb + " " + r.Path);
        }

        private Resp Upload(Req r, string fileId)
        {
            var parts = Multipart.Parse(r.ContentType, r.Body);
            var attributes = parts.FirstOrDefault(p => p.Name == "attributes");
            var filePart = parts.FirstOrDefault(p => p.FileName != null) ?? parts.LastOrDefault(p => p.Name != "attributes");
            if (filePart == null) return Error(400, "bad_request", "file part is missing");
            var attrs = attributes == null ? new JObject() : JObject.Parse(attributes.Text);
            if (fileId == null)
                return Create("file", (string)attrs["name"] ?? filePart.FileName, (string)attrs.SelectToken("parent.id"), filePart.Body, 201, true);

            var f = items[fileId];
            if (attrs["name"] != null) f.Name = (string)attrs["name"];
            f.Content = filePart.Body;
            f.Version++;
            f.Modified = DateTime.UtcNow;
            return Resp.Json(new JObject { ["total_count"] = 1, ["entries"] = new JArray(Full(f, r)) }, 201);
        }

        private Resp Create(string type, string name, string parentId, byte[] content, int status, bool asCollection)
        {
            if (string.IsNullOrEmpty(name)) return Error(400, "bad_request", "name is required");
            if (parentId == null || !items.TryGetValue(parentId, out var parent) || parent.Type != "folder") return Error(404, "not_found", "parent folder not found");
            var conflict = Conflict(name, parentId);
            if (conflict != null) return conflict;
            var now = DateTime.UtcNow;
            var item = new Item { Type = type, Id = (++lastId).ToString(), Name = name, ParentId = parentId, Content = content, Created = now, Modified = now };
            items[item.Id] = item;
            var full = Full(item, null);
            return Resp.Json(asCollection ? new JObject { ["total_count"] = 1, ["entries"] = new JArray(full) } : full, status);
        }

        private Resp Conflict(string name, string parentId)
        {
            var same = items.Values.FirstOrDefault(i => i.ParentId == parentId && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
            if (same == null) return null;
            return Error(409, "item_name_in_use", "Item with the same name already exists",
                new JObject { ["conflicts"] = Mini(same) });
        }

        private void Delete(string id)
        {
            foreach (var child in items.Values.Where(i => i.ParentId == id).Select(i => i.Id).ToList()) Delete(child);
            items.Remove(id);
        }

        private JObject Mini(Item i)
        {
            var o = new JObject { ["type"] = i.Type, ["id"] = i.Id, ["etag"] = i.Version.ToString(), ["name"] = i.Name };
            if (i.Type == "file")
            {
                o["sequence_id"] = i.Version.ToString();
                using (var sha1 = SHA1.Create()) o["sha1"] = BitConverter.ToString(sha1.ComputeHash(i.Content ?? new byte[0])).Replace("-", "").ToLowerInvariant();
            }
            return o;
        }

        private JObject Full(Item i, Req r)
        {
            var o = Mini(i);
            var path = new List<JObject>();
            for (var p = i.ParentId; p != null; p = items[p].ParentId) path.Insert(0, Mini(items[p]));
            o["path_collection"] = new JObject { ["total_count"] = path.Count, ["entries"] = new JArray(path) };
            o["parent"] = i.ParentId == null ? null : Mini(items[i.ParentId]);
            o["created_at"] = i.Created.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            o["modified_at"] = i.Modified.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
            o["size"] = i.Type == "file" ? (i.Content?.Length ?? 0) : items.Values.Where(c => c.ParentId == i.Id && c.Type == "file").Sum(c => c.Content?.Length ?? 0);
            if (i.Type == "folder") o["item_collection"] = Children(i.Id, r);
            return o;
        }

        private JObject Children(string id, Req r)
        {
            var all = items.Values.Where(i => i.ParentId == id).OrderBy(i => i.Type == "folder" ? 0 : 1).ThenBy(i => i.Name, StringComparer.OrdinalIgnoreCase).ToList();
            var limit = int.TryParse(r?["limit"], out var l) && l > 0 ? l : 100;
            var offset = int.TryParse(r?["offset"], out var o) ? o : 0;
            return new JObject
            {
                ["total_count"] = all.Count, ["offset"] = offset, ["limit"] = limit,
                ["entries"] = new JArray(all.Skip(offset).Take(limit).Select(Mini)),
            };
        }

        private static Resp Error(int status, string code, string message, JObject context = null) => Resp.Json(new JObject
        {
            ["type"] = "error", ["status"] = status, ["code"] = code, ["message"] = message, ["context_info"] = context,
        }, status);
    }
}

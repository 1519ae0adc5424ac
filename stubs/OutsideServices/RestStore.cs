// Stand-in for the outside REST services with no handler of their own (the chat service Direct, webhook receivers,
// IWpro, MotionBoard Cloud): a plain store keyed by path. POST to a path adds an item to that
// collection (JSON, form fields or multipart parts; uploaded files keep their bytes) and answers it with its new
// "id"; GET lists a collection (filtered by query fields, with limit/offset) or answers one item, and
// GET <item>/content its bytes; PUT/PATCH change (or create) an item; DELETE removes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class RestStore : IHandler
    {
        private static readonly HashSet<string> PagingKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "limit", "offset", "page", "pageSize", "per_page", "access_token", "fields", "sort" };

        private readonly Dictionary<string, List<JObject>> collections = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, byte[]> contents = new Dictionary<string, byte[]>();
        private long lastId;

        public Resp Handle(Req r)
        {
            var path = "/" + string.Join("/", r.Segments);
            var slash = path.LastIndexOf('/');
            var parent = slash > 0 ? path.Substring(0, slash) : "/";
            var last = path.Substring(slash + 1);
            var item = Find(parent, last);

            switch (r.Method)
            {
                case "POST":
                    var created = Read(r, null);
                    Collection(path).Add(created);
                    return Resp.Json(created);
                case "GET":
                    if (item != null) return Resp.Json(item);
                    if (last == "content" && slash > 0)
                    {
                        var ownerPath = parent;
                        var s2 = ownerPath.LastIndexOf('/');
                        if (s2 > 0 && Find(ownerPath.Substring(0, s2), ownerPath.Substring(s2 + 1)) != null && contents.TryGetValue(ownerPath, out var bytes))
                            return Resp.Bytes(bytes, "application/octet-stream");
                    }
                    if (!collections.ContainsKey(path) && collections.ContainsKey(parent))
                        return NotFound(r);
                    IEnumerable<JObject> list = collections.TryGetValue(path, out var found) ? found : new List<JObject>();
                    foreach (string key in r.Query.AllKeys.Where(k => k != null && !PagingKeys.Contains(k)))
                        list = list.Where(x => x[key] != null && x[key].ToString() == r.Query[key]);
                    var all = list.ToList();
                    var offset = int.TryParse(r["offset"], out var o) ? o : 0;
                    var limit = int.TryParse(r["limit"], out var l) && l > 0 ? l : int.MaxValue;
                    return Resp.Json(new JObject { ["count"] = all.Count, ["items"] = new JArray(all.Skip(offset).Take(limit)) });
                case "PUT":
                case "PATCH":
                    if (item == null)
                    {
                        var made = Read(r, last);
                        Collection(parent).Add(made);
                        return Resp.Json(made, 201);
                    }
                    var changed = Read(r, last);
                    if (r.Method == "PUT" && !r.ContentType.StartsWith("application/json")) changed["version"] = ((int?)item["version"] ?? 1) + 1;
                    item.Merge(changed);
                    item["updatedAt"] = Now();
                    return Resp.Json(item);
                case "DELETE":
                    if (item == null) return NotFound(r);
                    collections[parent].Remove(item);
                    contents.Remove(parent + "/" + last);
                    return Resp.Json(new JObject { ["deleted"] = last });
            }
            return null;
        }

        /// <summary>An item from the request body; file bytes are kept for GET …/content.</summary>
        private JObject Read(Req r, string id)
        {
            var o = new JObject();
            byte[] file = null;
            var ct = r.ContentType;
            if (ct.StartsWith("application/json") || (ct.Length == 0 && r.Body.Length > 0 && r.Text.TrimStart().StartsWith("{")))
            {
                var token = JToken.Parse(r.Body.Length == 0 ? "{}" : r.Text);
                if (token is JObject jo) o = jo; else o["value"] = token;
            }
            else if (ct.StartsWith("application/x-www-form-urlencoded"))
            {
                var form = r.Form();
                foreach (string k in form.AllKeys.Where(k => k != null)) o[k] = form[k];
            }
            else if (ct.StartsWith("multipart/"))
            {
                foreach (var part in Multipart.Parse(ct, r.Body))
                {
                    if (part.FileName != null || (part.ContentType != null && !part.ContentType.StartsWith("text/") && !part.ContentType.StartsWith("application/json")))
                    {
                        file = part.Body;
                        o["fileName"] = part.FileName;
                        o["contentType"] = part.ContentType;
                    }
                    else if (part.Text.TrimStart().StartsWith("{") && TryJson(part.Text) is JObject pj)
                    {
                        if (part.Name == null) o.Merge(pj); else o[part.Name] = pj;
                    }
                    else o[part.Name ?? "text"] = part.Text;
                }
            }
            else if (r.Body.Length > 0)
            {
                file = r.Body;
                o["contentType"] = ct;
            }
            if (file != null)
            {
                o["size"] = file.Length;
                using (var sha1 = SHA1.Create()) o["sha1"] = BitConverter.ToString(sha1.ComputeHash(file)).Replace("-", "").ToLowerInvariant();
            }

            if (id != null) o["id"] = id;
            else if (o["id"] == null) o["id"] = (++lastId).ToString();
            if (o["createdAt"] == null) o["createdAt"] = Now();
            if (file != null)
            {
                var path = "/" + string.Join("/", r.Segments);
                contents[(id == null ? path : path.Substring(0, path.LastIndexOf('/'))) + "/" + o["id"]] = file;
            }
            return o;
        }

        private JObject Find(string collection, string id) =>
            collections.TryGetValue(collection, out var list) ? list.FirstOrDefault(x => (string)x["id"] == id) : null;

        private List<JObject> Collection(string path)
        {
            if (!collections.TryGetValue(path, out var list)) collections[path] = list = new List<JObject>();
            return list;
        }

        private static JToken TryJson(string s)
        {
            try { return JToken.Parse(s); } catch { return null; }
        }

        private static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");

        private static Resp NotFound(Req r) => Resp.Error(404, "not_found", r.Method + " " + r.Path);
    }
}

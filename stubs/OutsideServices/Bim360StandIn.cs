// Stand-in for the Autodesk Data Management API as the BIM360 output calls it (developer.api.autodesk.com): a
// project's top folders (GET /project/v1/hubs/{hub}/projects/{project}/topFolders), a folder (get, contents, create), storage for a new file, the object upload (PUT /oss/v2/buckets/{b}/objects/{o}) and
// the item made from it. Each project has a top folder "root.{project}"; what is uploaded is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace OutsideServices
{
    public class Bim360StandIn : IHandler
    {
        private class Node
        {
            public string Type, Id, Name, ParentId, Storage;
        }

        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private readonly Dictionary<string, byte[]> objects = new Dictionary<string, byte[]>();
        private long lastId;

        public Resp Handle(Req r)
        {
            var p = r.Path.TrimEnd('/');
            var oss = Regex.Match(p, @"^/oss/v2/buckets/([^/]+)/objects/([^/]+)$");
            var dm = Regex.Match(p, @"^/data/v1/projects/([^/]+)/(folders|storage|items)(?:/([^/]+))?(?:/(contents))?$");
            var top = Regex.Match(p, @"^/project/v1/hubs/[^/]+/projects/([^/]+)/topFolders$");
            if (!oss.Success && !dm.Success && !top.Success) return null;
            if (OAuthStandIn.UserOf(r) == null) return Error(401, "no valid bearer token");

            if (top.Success)
            {
                var projectId = Uri.UnescapeDataString(top.Groups[1].Value);
                return Resp.Json(new JObject { ["data"] = new JArray(Data(Folder(projectId, "root." + projectId))) });
            }

            if (oss.Success)
            {
                if (r.Method != "PUT") return Error(405, r.Method);
                var urn = "urn:adsk.objects:os.object:" + oss.Groups[1].Value + "/" + Uri.UnescapeDataString(oss.Groups[2].Value);
                objects[urn] = r.Body;
                return Resp.Json(new JObject { ["bucketKey"] = oss.Groups[1].Value, ["objectKey"] = oss.Groups[2].Value, ["objectId"] = urn, ["size"] = r.Body.Length });
            }

            var project = dm.Groups[1].Value;
            var kind = dm.Groups[2].Value;
            var id = dm.Groups[3].Success ? Uri.UnescapeDataString(dm.Groups[3].Value) : null;
            if (kind == "folders" && id != null && r.Method == "GET")
            {
                var folder = Folder(project, id);
                if (folder == null) return Error(404, "folder not found: " + id);
                if (!dm.Groups[4].Success) return Resp.Json(new JObject { ["data"] = Data(folder) });
                return Resp.Json(new JObject { ["data"] = new JArray(nodes.Values.Where(n => n.ParentId == folder.Id).Select(Data)) });
            }
            if (r.Method != "POST" || id != null) return Error(404, r.Method + " " + p);

            var body = r.Json();
            var parentId = (string)body.SelectToken("data.relationships.parent.data.id") ?? (string)body.SelectToken("data.relationships.target.data.id");
            if (Folder(project, parentId) == null) return Error(404, "parent folder not found: " + parentId);
            switch (kind)
            {
                case "folders":
                    return Resp.Json(new JObject { ["data"] = Data(Add("folders", (string)body.SelectToken("data.attributes.name"), parentId, null)) }, 201);
                case "storage":
                    var storage = "urn:adsk.objects:os.object:wip.dm.prod/" + Guid.NewGuid().ToString("N") + "-" + (string)body.SelectToken("data.attributes.name");
                    return Resp.Json(new JObject { ["data"] = new JObject { ["type"] = "objects", ["id"] = storage } }, 201);
                default:
                    var version = body["included"]?.FirstOrDefault(i => (string)i["type"] == "versions");
                    var storageId = (string)version?.SelectToken("relationships.storage.data.id");
                    if (storageId == null || !objects.ContainsKey(storageId)) return Error(400, "storage has no uploaded object: " + storageId);
                    var item = Add("items", (string)body.SelectToken("data.attributes.displayName"), parentId, storageId);
                    return Resp.Json(new JObject { ["data"] = Data(item), ["included"] = new JArray(new JObject { ["type"] = "versions", ["id"] = item.Id + "?version=1" }) }, 201);
            }
        }

        private Node Folder(string project, string id)
        {
            if (id == null) return null;
            if (id == "root." + project && !nodes.ContainsKey(id)) nodes[id] = new Node { Type = "folders", Id = id, Name = "Project Files" };
            return nodes.TryGetValue(id, out var n) && n.Type == "folders" ? n : null;
        }

        private Node Add(string type, string name, string parentId, string storage)
        {
            var n = new Node { Type = type, Id = "urn:adsk.wipprod:" + (type == "folders" ? "fs.folder" : "dm.lineage") + ":" + (++lastId), Name = name, ParentId = parentId, Storage = storage };
            nodes[n.Id] = n;
            return n;
        }

        private static JObject Data(Node n) => new JObject
        {
            ["type"] = n.Type, ["id"] = n.Id,
            ["attributes"] = new JObject { ["name"] = n.Name, ["displayName"] = n.Name },
            ["relationships"] = new JObject { ["parent"] = new JObject { ["data"] = n.ParentId == null ? null : new JObject { ["type"] = "folders", ["id"] = n.ParentId } } },
        };

        private static Resp Error(int status, string detail) =>
            Resp.Json(new JObject { ["errors"] = new JArray(new JObject { ["status"] = status.ToString(), ["detail"] = detail }) }, status);
    }
}

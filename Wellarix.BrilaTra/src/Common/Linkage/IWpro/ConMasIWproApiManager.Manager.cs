using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro
{
    /// <summary>
    /// 管理サイトの出力先設定(官署・書庫・フォルダの選択、属性テンプレート)で使う API 呼び出し
    /// </summary>
    public partial class ConMasIWproApiManager
    {
        private IEnumerable<JToken> Items(string path)
        {
            return Call(HttpMethod.Get, path, null)["items"] ?? new JArray();
        }

        private static Dictionary<string, string> ToDictionary(JToken item)
        {
            return ((JObject)item).Properties().ToDictionary(p => p.Name, p => p.Value.Type == JTokenType.Null ? null : p.Value.ToString());
        }

        /// <summary>官署の一覧</summary>
        public IList<Office> GetOffices()
        {
            return Items("/offices").Select(o => o.ToObject<Office>()).ToList();
        }

        /// <summary>官署の書庫の一覧</summary>
        public IList<Cabinet> GetCabinets(int officeId)
        {
            return Items("/offices/" + officeId + "/cabinets").Select(c => c.ToObject<Cabinet>()).ToList();
        }

        /// <summary>フォルダ(ドロワー)に対するログインユーザーの権限("CreateChild" など)</summary>
        public IList<string> GetPermissions(int officeId, int cabinetId, string folderId)
        {
            return Items(Cabinet(officeId, cabinetId) + "/folders/" + Uri.EscapeDataString(folderId) + "/permissions").Select(p => p.ToString()).ToList();
        }

        /// <summary>書庫で使える属性テンプレート(id, name)</summary>
        public IList<Dictionary<string, string>> GetAttributeTemplates(int officeId, int cabinetId)
        {
            return Items(Cabinet(officeId, cabinetId) + "/attributeTemplates").Select(ToDictionary).ToList();
        }

        /// <summary>属性テンプレートの属性(attributeId, displayName, type)</summary>
        public IList<Dictionary<string, string>> GetAttributes(int officeId, string attributeTemplateId)
        {
            return Items("/offices/" + officeId + "/attributeTemplates/" + Uri.EscapeDataString(attributeTemplateId) + "/attributes").Select(ToDictionary).ToList();
        }

        /// <summary>
        /// フォルダツリーの最上位(官署とその書庫)。書庫より下は AddChildren で開いたときに取得します。
        /// </summary>
        public IList<IWproOutputFileData> GetRoot()
        {
            return GetOffices().Select(office => new IWproOutputFileData
            {
                Id = office.OfficeId.ToString(),
                Name = office.Name,
                Type = IWproItemType.Office,
                OfficeId = office.OfficeId,
                Closed = false,
                Children = Items("/offices/" + office.OfficeId + "/cabinets").Select(cabinet => new IWproOutputFileData
                {
                    Id = (string)cabinet["cabinetId"],
                    Name = (string)cabinet["name"],
                    Type = IWproItemType.Cabinet,
                    OfficeId = office.OfficeId,
                    CabinetId = (int)cabinet["cabinetId"],
                    Closed = true,
                    Children = new List<IWproOutputFileData>(),
                }).ToList(),
            }).ToList();
        }

        /// <summary>
        /// 書庫・ドロワー・フォルダの子を取得して Children に設定します。書庫の直下はドロワー(Item)、その下はフォルダ(Sheet)です。
        /// </summary>
        public void AddChildren(IWproOutputFileData data)
        {
            bool isCabinet = data.Type == IWproItemType.Cabinet;
            data.Children = Items(Cabinet(data.OfficeId, data.CabinetId) + "/folders?parentId=" + (isCabinet ? string.Empty : Uri.EscapeDataString(data.Id)))
                .Select(folder => new IWproOutputFileData
                {
                    Id = (string)folder["id"],
                    Name = (string)folder["name"],
                    Type = isCabinet ? IWproItemType.Item : IWproItemType.Sheet,
                    OfficeId = data.OfficeId,
                    CabinetId = data.CabinetId,
                    Closed = true,
                    Children = new List<IWproOutputFileData>(),
                }).ToList();
        }

        /// <summary>
        /// 官署・書庫・フォルダの名前を "/" でつないだパス。ドロワー(isDrawer)はその名前まで、フォルダは親をたどります。
        /// </summary>
        public string GetFolderIdPath(int officeId, int cabinetId, string folderId, bool? isDrawer)
        {
            var names = new List<string>();
            string id = folderId;
            while (!string.IsNullOrEmpty(id))
            {
                var folder = Call(HttpMethod.Get, Cabinet(officeId, cabinetId) + "/folders/" + Uri.EscapeDataString(id), null).ToObject<Folder>();
                names.Insert(0, folder.Name);
                id = isDrawer == true ? null : folder.ParentId;
            }
            var office = GetOffices().FirstOrDefault(o => o.OfficeId == officeId);
            var cabinet = Items("/offices/" + officeId + "/cabinets").FirstOrDefault(c => (int)c["cabinetId"] == cabinetId);
            names.Insert(0, cabinet == null ? cabinetId.ToString() : (string)cabinet["name"]);
            names.Insert(0, office == null ? officeId.ToString() : office.Name);
            return string.Join("/", names);
        }
    }
}

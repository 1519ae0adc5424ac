using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// Box の出力先フォルダ選択(管理サイトの出力設定画面のツリー)
    /// </summary>
    public partial class ConMasBoxApiManager
    {
        /// <summary>Box のルートフォルダ(All Files)のID</summary>
        private const string ROOT_FOLDER_ID = "0";

        /// <summary>
        /// 認証したユーザーの情報(users/me)。認証できなければ null。
        /// </summary>
        public Task<JObject> GetCurrentUserInformationAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    return Call(HttpMethod.Get, API_URL + "/users/me", null, false);
                }
                catch (ExternalOutputException e)
                {
                    Global.logger.Warn("Box API users/me failed.", e);
                    return null;
                }
            });
        }

        /// <summary>
        /// フォルダがあるか
        /// </summary>
        public Task<bool> IsExistFolderAsync(string folderId)
        {
            return Task.Run(() => GetFolder(folderId) != null);
        }

        /// <summary>
        /// ルート直下のフォルダ一覧(閉じたフォルダ、子は未取得)
        /// </summary>
        public Task<List<ExternalOutputFileData>> GetRootFoldersAsync()
        {
            return Task.Run(() => GetChildFolders(ROOT_FOLDER_ID));
        }

        /// <summary>
        /// フォルダ直下のフォルダを取得して、子に設定します。
        /// </summary>
        public Task AddChildFoldersAsync(ExternalOutputFileData folder)
        {
            return Task.Run(() => { folder.Children = GetChildFolders(folder.Id); });
        }

        /// <summary>
        /// ルートからフォルダまでのIDのパス(例: 0/12345/67890)。フォルダが無ければ空文字。
        /// </summary>
        public Task<string> GetFolderIdPathAsync(string folderId)
        {
            return Task.Run(() =>
            {
                var folder = GetFolder(folderId);
                if (folder == null) return string.Empty;
                var ids = folder.SelectToken("path_collection.entries").Select(e => (string)e["id"]).ToList();
                ids.Add((string)folder["id"]);
                return string.Join("/", ids);
            });
        }

        private List<ExternalOutputFileData> GetChildFolders(string parentId)
        {
            var folders = new List<ExternalOutputFileData>();
            for (int offset = 0; ; offset += 1000)
            {
                var list = Call(HttpMethod.Get, API_URL + "/folders/" + parentId + "/items?fields=id,name,type&limit=1000&offset=" + offset, null, false);
                var entries = list["entries"].Cast<JObject>().ToList();
                folders.AddRange(entries.Where(e => (string)e["type"] == "folder").Select(e => new ExternalOutputFileData
                {
                    Id = (string)e["id"],
                    Name = (string)e["name"],
                    Type = ItemType.Folder,
                    Closed = true,
                    Children = new List<ExternalOutputFileData>(),
                }));
                if (entries.Count == 0 || offset + entries.Count >= (int)list["total_count"]) return folders;
            }
        }
    }
}

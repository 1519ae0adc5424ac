using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common.Linkage.IWpro.Entity
{
    /// <summary>
    /// IWpro へのアップロード待ち(interface\report\IWpro\pool\{repTopId}.xml に XML シリアライズで保存)
    /// </summary>
    public class UploadInfo
    {
        /// <summary>出力先 "オフィスID|キャビネットID|フォルダID"</summary>
        public string BaseFolderId { get; set; }
        /// <summary>出力先フォルダからのパス("/" 区切り、{date} {dateTime} {time} を含められる)</summary>
        public string OutputFolderPath { get; set; }
        public List<string> Files { get; set; } = new List<string>();
        public string AttributeTemplateId { get; set; }
        public List<UploadAttribute> Attributes { get; set; } = new List<UploadAttribute>();
        public string IReporterUserId { get; set; }
        /// <summary>失敗回数(MaxFailures に達すると中止)</summary>
        public int FailureCount { get; set; }
    }

    /// <summary>
    /// アップロードする文書の属性
    /// </summary>
    public class UploadAttribute
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// IWpro のフォルダ
    /// </summary>
    public class Folder
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        [Newtonsoft.Json.JsonProperty("parentId")]
        public string ParentId { get; set; }
    }
}

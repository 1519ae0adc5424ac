/*
 * Models for the system file-upload screens. The index model holds the file-name search, the
 * checked file names, paging numbers and one page of Reference rows. Each row carries a check flag
 * plus a name, link, upload time and size, all kept as display strings. The create model offers
 * ten separate file slots instead of a collection.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    [Serializable]
    public class SystemUploadIndexModel : SystemModel
    {
        public string searchFileName { get; set; }  // 検索ファイル名
        /// <summary>
        /// One string holds the checked names; this model does not define how several are joined.
        /// </summary>
        public string chkFiles { get; set; }  // バッチファイル名
        public int pageIndex { get; set; }  // ページインデックス
        public int pageSize { get; set; }  // ページサイズ
        public SelectListEx pageSizeList { get; set; }  // 表示件数リスト
        /// <summary>
        /// A public field, unlike the other members, and never initialised here, so it is null
        /// until the caller assigns a page.
        /// </summary>
        public PaginatedList<Reference> references;
    }

    /* ***** SystemUploadModel の為のモデル ***** */

    [Serializable]
    public class Reference
    {
        public bool chk { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "fileName")]
        public string FileName { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "url")]
        public string Url { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_dateTime")]
        public string DateTimeUpload { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_size")]
        public string Size { get; set; }
    }

    [Serializable]
    public class SystemUploadCreateModel : SystemModel
    {
        public string file1 { get; set; }  // ファイル選択1
        public string file2 { get; set; }  // ファイル選択2
        public string file3 { get; set; }  // ファイル選択3
        public string file4 { get; set; }  // ファイル選択4
        public string file5 { get; set; }  // ファイル選択5
        public string file6 { get; set; }  // ファイル選択6
        public string file7 { get; set; }  // ファイル選択7
        public string file8 { get; set; }  // ファイル選択8
        public string file9 { get; set; }  // ファイル選択9
        public string file10 { get; set; }  // ファイル選択10
    }
}

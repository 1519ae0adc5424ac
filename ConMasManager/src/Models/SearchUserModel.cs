using System;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー絞り込み一覧の画面モデル
    /// </summary>
    [Serializable]
    public class SearchUserModel
    {
        public PaginatedList<mst_user> mst_users { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_id")]
        public string searchId { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "userName")]
        public string searchName { get; set; }
        public int pageIndex { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_recordCount")]
        public int pageSize { get; set; }
        public SelectListEx pageSizeList { get; set; }
    }
}

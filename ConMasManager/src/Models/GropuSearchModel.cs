using System;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// 権限設定画面のグループ絞り込み条件
    /// </summary>
    [Serializable]
    public class GropuSearchModel : SearchBase
    {
        /// <summary>グループID（未指定はnull）</summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "groupId")]
        public int? GroupId { get; set; }

        /// <summary>グループ名（グループ名パスの部分一致）</summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "group_name")]
        public string GroupName { get; set; }
    }
}

/*
 * Holds the user list screen. It carries a paged user list, search filters by id, name and group,
 * page size choices, and upper group choices. It also holds user and license counts, plus option
 * data objects and flags that switch parts of the screen. The Display captions are looked up by
 * name in the resource class.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー一覧の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// 注）「システム管理」機能はそもそもIRepoManagerを使ってDBを直接触っていまーす。
    /// </remarks>
    [Serializable]
    public class SystemUserIndexModel : SystemModel
    {

        public PaginatedList<mst_user> mst_users { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_id")]
        public string searchId { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "userName")]
        public string searchName { get; set; }
        /// <summary>
        /// No constructor is declared, so pageIndex and pageSize start at 0 and every list and
        /// object reference starts null until it is assigned.
        /// </summary>
        public Int32 pageIndex { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_recordCount")]
        public Int32 pageSize { get; set; }
        public SelectListEx pageSizeList { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "groupId")]
        public string searchGroupId { get; set; }
        public SelectListEx upperGroupList { get; set; }

        /// <summary>ユーザー登録権限がある場合はtrue</summary>
        public bool canCreate { get; set; }
        /// <summary>
        /// userCount and licenseCount are carried side by side for display; the model does not
        /// compare them.
        /// </summary>
        public int userCount { get; set; }
        public int licenseCount { get; set; }
        public string SelectGroupName { get; set; }

        public bool IsAdministrator { get; set; }

        public AmiVoiceInfoData AmiVoiceData { get; set; }
        public WorkFlowOptionInfoData WorkFlowData { get; set; }

        /// <summary>
        /// フリー入力モード有効の場合はtrue
        /// </summary>
        public bool FreeDrawEnable { get; set; }
        /// <summary>
        ///iFormチャット機能の使用権がある場合true
        /// </summary>
        public bool IRepoChatEnable { get; set; }
        public bool IsFreeDrawOnly { get; set; }
    }
}

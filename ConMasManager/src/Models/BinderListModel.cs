/*
 * Backs the binder list screen: it carries the requested action and target binder, paging
 * settings, the search criteria and one page of results as BinderData entries. Sorting comes from
 * the SortableListModel base. The constructor registers the columns that may be sorted. The binder
 * type dropdown stays null until CreateSearchBinderTypeList is called, so that call has to come
 * before the view renders. Because the class implements IValidatableObject, MVC validation calls
 * Validate, which checks that each date range is not reversed. The page size constants are
 * declared here, but nothing in this class applies them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// バインダー一覧画面モデルクラス
    /// </summary>
    [Serializable]
    public class BinderListModel : SortableListModel, IValidatableObject
    {
        #region Public 定数
        /// <summary>
        /// 表示件数(デフォルト値) 10件
        /// </summary>
        public static readonly int DEFAULT_PAGE_SIZE = 10;

        /// <summary>
        /// 表示件数(最大値) 50件
        /// </summary>
        public static readonly int MAX_PAGE_SIZE = 50;
        #endregion

        /// <summary>
        /// アクション
        /// </summary>
        /// <remarks>
        /// アクションの種類によってコントローラでの処理を分岐する。
        /// </remarks>
        public string Act { get; set; }

        /// <summary>
        /// 処理対象のバインダー実績ID
        /// </summary>
        public int TargetBinderRepId { get; set; }

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 表示件数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 表示件数リスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 一覧
        /// </summary>
        public PaginatedList<BinderData> BinderList { get; set; }

        #region 検索条件
        /// <summary>
        /// 検索条件（バインダーID）
        /// </summary>
        public string SearchBinderId { get; set; }

        /// <summary>
        /// 検索条件（バインダー名称）
        /// </summary>
        public string SearchBinderName { get; set; }

        /// <summary>
        /// 検索条件（バインダー種別）
        /// </summary>
        public string SearchBinderType { get; set; }

        /// <summary>
        /// 検索条件（バインダー種別）選択リスト
        /// </summary>
        public SelectListEx SearchBinderTypeList { get; set; }

        /// <summary>
        /// 検索条件（入力者）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 検索条件（入力日時FROM）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 検索条件（入力日時TO）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 検索条件（更新者）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 検索条件（更新日時FROM）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 検索条件（更新日時TO）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }
        #endregion

        /// <summary>
        /// Set to a new instance in the constructor, so a freshly created model never has a null
        /// role manager.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// バインダー再編成実行時のバインダー管理ID
        /// </summary>
        public int BinderMasterId { get; set; }

        /// <summary>
        /// バインダー再編成実行時のバインダー名称
        /// </summary>
        public string BinderMasterName { get; set; }

        /// <summary>
        /// バインダー再編成実行時の現在表示中のバインダを示すXHR1バインダID
        /// </summary>
        public int? CurrentBinderRepId { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BinderListModel()
        {
            this.RoleManager = new GroupRoleManager();
            // Registers the three column keys with the base sortable-list support. A new sortable
            // column for this list needs its key added here.
            this.AddSpecificSortableColumns("BINDER_REP_ID", "BINDER_DISPLAY_NAME", "BINDER_TYPE");
        }

        /// <summary>
        /// バインダー選択リスト作成
        /// </summary>
        public void CreateSearchBinderTypeList()
        {
            // The blank first entry stands for "no type filter", and the other values are the
            // strings stored in SearchBinderType. For example, picking the Daily2Weekly text sets
            // SearchBinderType to "1". Only "N:1" is literal text; the other two labels come from
            // resources.
            var items = new List<SelectListExItem>()
            {
                new SelectListExItem() { Value = "", Text = "" },
                new SelectListExItem() { Value = "0", Text = "N:1" },
                new SelectListExItem() { Value = "1", Text = IRResource.Daily2Weekly },
                new SelectListExItem() { Value = "2", Text = IRResource.Daily2Monthly },
            };
            // The arguments name the item properties used for value and text, and the empty string
            // as the last argument matches the blank first item.
            this.SearchBinderTypeList = new SelectListEx(items, "Value", "Text", "");
        }

        /// <summary>
        /// 入力チェックを実施します。
        /// </summary>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Both values are nullable, so the lifted > is false when either bound is empty and no
            // error is raised. Equal dates also pass, because the test is strictly greater.
            if (this.SearchRegistTimeFrom > this.SearchRegistTimeTo)
            {
                // The member name must match the property name exactly, or the message is not
                // shown beside the From field. Because this uses yield return, the update-date
                // check below still runs, and both errors can be reported together.
                yield return new ValidationResult(IRResource.entryDateError, new[] { "SearchRegistTimeFrom" });
            }

            // The same null and equality rules apply as for the entry dates: an error occurs only
            // when both update dates are set and From is later than To.
            if (this.SearchUpdateTimeFrom > this.SearchUpdateTimeTo)
            {
                yield return new ValidationResult(IRResource.updateDateError, new[] { "SearchUpdateTimeFrom" });
            }
        }

    }

    /// <summary>
    /// バインダー一覧データ情報
    /// </summary>
    [Serializable]
    public class BinderData
    {
        /// <summary>
        /// バインダーデータ
        /// </summary>
        public BinderRep BinderRep { get; set; }

        /// <summary>
        /// 属性する帳票情報（表示順に格納）
        /// </summary>
        public List<rep_top> RepTops { get; set; }

        /// <summary>
        /// バインダー削除可否
        /// </summary>
        public bool CanDelete { get; set; }

        /// <summary>
        /// CanDelete is false until the code that fills the list sets it. BinderRep starts as null.
        /// </summary>
        public BinderData()
        {
            // Starts empty so a binder with no attached forms still enumerates cleanly. The forms
            // are stored in display order, so items should be added in that order.
            this.RepTops = new List<rep_top>();
        }
    }
}

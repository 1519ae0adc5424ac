/*
 * Carries the label master edit form. It holds the label row being edited and the upper-label
 * choices. The auto-label setting is split into a type list plus separate report, date and user
 * item lists, each with its own selected string. It also holds a role checkbox list, a flat list
 * of labels for the tree, and paging and search state for returning to the list. The Display
 * attributes look their captions up in a resource class, so each Name must match a property name
 * in that class. The constructor creates the tree, role manager, page and group search objects;
 * the select lists and mst_label stay null until filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{

    /// <summary>
    /// ラベル編集の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// 注）IRepoManagerを使ってDBを直接触っていまーす。
    /// </remarks>
    [Serializable]
    public class LabelEditModel : ModelBase
    {

        public string act { get; set; }
        public string result { get; set; }
        public LabelList.ReportMode mode { get; set; }

        public mst_label_def mst_label { get; set; }
        public SelectListEx upperLabelList { get; set; }
        public string parentChildString { get; set; } //親子ラベル共通化用

        /// <summary>
        /// 自動ラベル印刷のレポートまたは日付か利用者を判別するリスト
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelItemTypeList")]
        public SelectListEx AutoLabelItemTypeList { get; set; }

        /// <summary>
        /// 自動ラベル印刷のレポートまたは日付か利用者を判別するリスト選択値
        /// </summary>
        public string AutoLabelSelectTypeString { get; set; }

        /// <summary>
        /// レポート要素
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelItemList")]
        public SelectListEx AutoLabelItemListReport { get; set; }

        /// <summary>
        /// レポート要素の選択値
        /// </summary>
        public string AutoLabelSelectStringReport { get; set; }

        /// <summary>
        /// 日付要素
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelItemList")]
        public SelectListEx AutoLabelItemListDate { get; set; }

        /// <summary>
        /// 日付要素の選択値
        /// </summary>
        public string AutoLabelSelectStringDate { get; set; }

        /// <summary>
        /// 利用者要素
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelItemList")]
        public SelectListEx AutoLabelItemListUser { get; set; }

        /// <summary>
        /// 利用者要素の選択値
        /// </summary>
        public string AutoLabelSelectStringUser { get; set; }

        /// <summary>
        /// DBに格納するために整形する項目文字列
        /// DBから取得したデータは4項目右寄せで格納していますが、表示するときは3項目左寄せで表示するように操作しています
        /// このままDBに格納すると表示するときに文字化けすることがあるので一時的にこのプロパティに格納して整形後にDBに格納するように処理しています
        /// </summary>
        public string AutoLabelItemString { get; set; } 

        /// <summary>
        /// グループロールチェックリスト
        /// </summary>
        public List<SelectListExItem> SelectRoleListItem { get; set; }

        /// <summary>
        /// グループロール保存方法
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "NoneRoleSetting")]
        public bool IsRoleNone { get; set; }

        public List<Label> mst_labels_tree { get; set; } //ラベルのツリー構造
        /// <summary>
        /// The constructor does not set pageIndex or pageSize, so both start at 0 until they are
        /// bound or assigned.
        /// </summary>
        public Int32 pageIndex { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_recordCount")]
        public Int32 pageSize { get; set; }
        public PageIndexModel PageData { get; set; }
        public GropuSearchModel GroupSearchData { get; set; }
        /// <summary>
        /// Together with SearchNameLabelViewBackup, this keeps a second copy of the page index and
        /// the search text, separate from pageIndex and PageData.
        /// </summary>
        public Int32 LabelPageIndexBackup { get; set; }
        public string SearchNameLabelViewBackup { get; set; }
        public GroupRoleManager RoleManager { get; set; }
        /// <summary>
        /// These three mode flags get no default in the constructor, so they start false.
        /// </summary>
        public bool IsLabelKeyMode { get; set; }
        public bool IsLabelNameSortMode { get; set; }
        public bool IsFreeDrawOnly { get; set; }

        public LabelEditModel()
        {
            mst_labels_tree = new List<Label>();
            RoleManager = new GroupRoleManager();
            PageData = new PageIndexModel();
            GroupSearchData = new GropuSearchModel();
            // LabelPageIndexBackup is the only number given a non-default start value here.
            // pageIndex and pageSize remain 0.
            LabelPageIndexBackup = 1;

        }
    }

}

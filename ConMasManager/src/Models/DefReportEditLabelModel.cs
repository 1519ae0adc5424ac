using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;
using static Wellarix.BrilaTra.Constraint.DefReportConst;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義書一覧用モデル
    /// </summary>
    [Serializable]
    public class DefReportEditLabelModel : ModelBase
    {
        /// <summary>
        /// キャンセル制御フラグ
        /// </summary>
        public string isCanceled { get; set; }

        /// <summary>
        /// 帳票モード
        /// </summary>
        public LabelList.ReportMode mode { get; set; }

        /// <summary>
        /// 定義書ID
        /// </summary>
        public int def_top_id { get; set; }
 
        /// <summary>
        /// 帳票の項目一覧
        /// </summary>
        public List<Label> labels { get; set; }

        /// <summary>
        /// 帳票の項目一覧
        /// </summary>
        public PaginatedList<Label> labelsPage { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public def_top defTop { get; set; }

        /// <summary>
        /// 報告書情報
        /// </summary>
        public rep_top repTop { get; set; }
        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 帳票項目の検索
        /// </summary>
        public LabelSearchData LabelSerach { get; set; }

        /// <summary>
        /// 帳票項目の検索がロックするかどうかフラグ
        /// </summary>
        public bool IsSearchLock { get; set; }


        /// <summary>
        /// 現在の頁以下の合計頁数を取得する
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// データ出力リスト表示件数
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SystemResource_recordCount")]
        public int pageSize { get; set; }

        /// <summary>
        /// インテックス情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 項目定義IDを保存
        /// </summary>
        public int SaveLabelId { get; set; }

        /// <summary>
        /// 種類を保存
        /// </summary>
        public bool IsSaveLabelType { get; set; }

        /// <summary>
        /// Only the form, report, search and role objects are created here. The label lists, the
        /// page model and labelsPage stay null until the caller sets them, so a view must check
        /// them before use.
        /// </summary>
        public DefReportEditLabelModel()
        {
            defTop = new def_top();
            repTop = new rep_top();
            // The search object always exists, so a first visit with no filter posted still has
            // criteria to bind and read.
            LabelSerach = new LabelSearchData();
            RoleManager = new GroupRoleManager();
        }
    }
}

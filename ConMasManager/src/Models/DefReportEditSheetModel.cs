using System;
using System.Collections.Generic;
using static Wellarix.BrilaTra.Constraint.DefReportConst;
using Wellarix.BrilaTra.Common;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義書シート一覧用モデル
    /// </summary>
    [Serializable]
    public class DefReportEditSheetModel
    {
        /// <summary>
        /// キャンセル制御フラグ
        /// </summary>
        public string isCanceled { get; set; }

        /// <summary>
        /// 定義書シート情報
        /// </summary>
        public PaginatedList<def_sheet> def_sheets { get; set; }

        /// <summary>
        /// def_cluster
        /// </summary>
        public List<def_cluster> def_clusters { get; set; }

        /// <summary>
        /// def_reference
        /// </summary>
        public List<def_reference> def_references { get; set; }
        
        /// <summary>
        /// 自動出力選択リスト
        /// </summary>
        public SelectListEx AutoSelectGenList { get; set; }

        /// <summary>
        /// 複製許可リスト
        /// </summary>
        public SelectListEx CopyDisableList { get; set; }
        
        /// <summary>
        ///　参照種類
        /// </summary>
        public List<SelectList> ReferenceTypeList { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public def_top defTop { get; set; }

        /// <summary>
        /// シートの選択最大数
        /// </summary>
        public List<SelectListExItem> SelectCondition { get; set; }
        
        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// シート情報管理モデル初期化
        /// </summary>
        public DefReportEditSheetModel()
        {
            // Clusters, references and reference types start empty so views can loop over them.
            // def_sheets and the select lists are left null.
            def_clusters = new List<def_cluster>();
            def_references = new List<def_reference>();
            ReferenceTypeList = new List<SelectList>();
            defTop = new def_top();
            RoleManager = new GroupRoleManager();
        }
    }
}

/*
 * Holds the state of a definition's permission list screen: the report mode, the definition id,
 * the full role list and its paged view, paging settings, the definition record, the business-role
 * manager, the role-mode choices and the group search conditions. The constructor fills only part
 * of this, so the rest must be set by the caller before use. DefRoleWithGroupNamePath extends
 * def_role with a group name path and an edit flag, and its CopyRole method moves one row's
 * permission flags onto another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static Wellarix.BrilaTra.API.Def.def_role;
using static Wellarix.BrilaTra.Constraint.DefReportConst;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義書権限一覧用モデル
    /// </summary>
    [Serializable]
    public class DefReportEditRoleModel : ModelBase
    {
        /// <summary>
        /// キャンセル制御フラグ
        /// </summary>
        public string isCanceled { get; set; }

        /// <summary>
        /// 帳票モード
        /// </summary>
        public LabelList.ReportMode ReportMode { get; set; }

        /// <summary>
        /// 定義書ID
        /// </summary>
        public int defTopId { get; set; }
 
        /// <summary>
        /// 帳票の権限一覧
        /// </summary>
        public List<DefRoleWithGroupNamePath> roles { get; set; }

        /// <summary>
        /// 権限ページ情報
        /// </summary>
        public PaginatedList<DefRoleWithGroupNamePath> RolePages { get; set; }


        /// <summary>
        /// 現在の頁以下の合計頁数を取得する
        /// </summary>
        public int pageIndex { get; set; }

        /// <summary>
        /// データ出力リスト表示件数
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SystemResource_recordCount")]
        public int pageSize { get; set; }

        /// <summary>
        /// ページ情報
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public def_top defTop { get; set; }

        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 権限一覧用ロールモード
        /// </summary>
        public SelectListEx RoleModeList { get; set; }

        /// <summary>
        /// ロールモード
        /// </summary>
        public string RoleMode { get; set; }

        /// <summary>
        /// グループ検索条件モデル
        /// </summary>
        public GropuSearchModel GroupSearchData { get; set; }

        /// <summary>
        /// 適用制御権限一覧用モデル初期化
        /// </summary>
        public DefReportEditRoleModel()
        {
            // Only defTop, RoleManager, PageData and GroupSearchData get instances here; roles,
            // RolePages and RoleModeList stay null, and the strings and ints keep their defaults
            // until a caller sets them.
            defTop = new def_top();
            RoleManager = new GroupRoleManager();
            PageData = new PageIndexModel();
            GroupSearchData = new GropuSearchModel();
        }
    }

    /// <summary>
    /// グループ情報名前のパス含むモデル
    /// </summary>
    [Serializable]
    public class DefRoleWithGroupNamePath : def_role
    {
        /// <summary>
        /// グループネームパス
        /// </summary>
        public string group_name_path { get; set; }

        /// <summary>
        /// 定義書一覧から更新時されたのフラグ
        /// </summary>
        public string EditFlg { get; set; }

        /// <summary>
        /// コピー情報処理
        /// </summary>
        /// <param name="role">コピー用モデル</param>
        public void CopyRole(DefRoleWithGroupNamePath role)
        {
            // EditFlg is cleared rather than copied, so the target row no longer shows an edit
            // mark. If role is null, this line still runs and the read on the next line throws
            // NullReferenceException. group_name_path and every member not assigned below keep
            // their current values.
            EditFlg = String.Empty;
            role_def_delete = role.role_def_delete;
            role_def_read = role.role_def_read;
            role_def_update = role.role_def_update;
            role_rep_read = role.role_rep_read;
            role_rep_create = role.role_rep_create;
            role_rep_update = role.role_rep_update;
            role_rep_delete = role.role_rep_delete;
            // This is the last of the eight permission fields that are copied; only these eight
            // come from the source row.
            role_rep_inherit_type = role.role_rep_inherit_type;
        }
    }
}

using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// グループ一覧と既定権限設定の画面モデル
    /// </summary>
    [Serializable]
    public class SystemGroupIndexModel : SystemModel
    {
        /// <summary>グループ一覧（1ページ分）</summary>
        public PaginatedList<mst_group2> mst_groups { get; set; }
        public PageIndexModel PageData { get; set; }
        public GropuSearchModel GroupSearchData { get; set; }

        /// <summary>グループ自動権限設定が有効の場合はtrue</summary>
        public bool IsAutoGroupSetting { get; set; }
        public string IsAutoGroupSettingName { get; set; }
        public bool IsGroupKeyMode { get; set; }
        public bool IsDefinitionMode { get; set; }
        public bool IsFreeDrawOnly { get; set; }

        /// <summary>定義作成権限モード</summary>
        public string SystemDefRoleMode { get; set; }
        public string SystemDefRoleModeName { get; set; }
        public SelectListEx SystemDefRoleModeList { get; set; }

        /// <summary>帳票作成権限モード</summary>
        public string SystemRepRoleMode { get; set; }
        public string SystemRepRoleModeName { get; set; }
        public SelectListEx SystemRepRoleModeList { get; set; }

        /// <summary>自動権限の種類</summary>
        public string SystemRoleModeAutoType { get; set; }
        public SelectListEx SystemRoleAutoTypeList { get; set; }

        /// <summary>帳票作成時の既定権限（自動権限の種類ごとの選択）</summary>
        public string DefaultRepCreateRoleMode { get; set; }
        public string DefaultRepCreateRoleMode0 { get; set; }
        public string DefaultRepCreateRoleMode1 { get; set; }
        public string DefaultRepCreateRoleModeName { get; set; }
        public SelectListEx DefaultRepCreateRoleModeList0 { get; set; }
        public SelectListEx DefaultRepCreateRoleModeList1 { get; set; }

        /// <summary>フリー入力文書の既定権限</summary>
        public string DefaultFdRoleMode { get; set; }
        public string DefaultFdRoleModeName { get; set; }
        public SelectListEx DefaultFdRoleModeList { get; set; }

        public SystemGroupIndexModel()
        {
            mst_groups = new PaginatedList<mst_group2>();
            PageData = new PageIndexModel();
            GroupSearchData = new GropuSearchModel();
        }
    }
}

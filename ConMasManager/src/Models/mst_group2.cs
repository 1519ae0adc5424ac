using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// グループマスタ（システム設定のグループ一覧・詳細用：上位グループ名パス付き）
    /// </summary>
    [Serializable]
    public class mst_group2 : mst_group
    {
        /// <summary>上位グループ名パス</summary>
        public string upper_group_name_path { get; set; }
    }
}

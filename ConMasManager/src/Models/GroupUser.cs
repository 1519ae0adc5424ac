using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// グループ情報で利用する所属ユーザー情報です
    /// <para>ユーザー情報クラスを継承し、グループ所属の情報を保持します</para>
    /// </summary>
    [Serializable]
    public class GroupUser : mst_user
    {
        /// <summary>チェックボックス用変数</summary>
        public bool chk { get; set; }
        /// <summary>グループID</summary>
        public int group_id { get; set; }
        /// <summary>グループ管理者</summary>
        public bool group_admin { get; set; }

        /// <summary>利用開始時間（所属）</summary>
        public new DateTime? use_start_time { get; set; }
        /// <summary>利用終了時間（所属）</summary>
        public new DateTime? use_end_time { get; set; }
    }
}

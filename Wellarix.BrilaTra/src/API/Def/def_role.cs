using System;

namespace Wellarix.BrilaTra.API.Def
{
    /// <summary>
    /// 帳票定義の権限(def_role)の画面用の行です。権限は有無(bool)で持ちます。
    /// </summary>
    [Serializable]
    public class def_role
    {
        public int def_top_id { get; set; }
        public int group_id { get; set; }
        public bool role_def_read { get; set; }
        public bool role_def_update { get; set; }
        public bool role_def_delete { get; set; }
        public bool role_rep_create { get; set; }
        public bool role_rep_read { get; set; }
        public bool role_rep_update { get; set; }
        public bool role_rep_delete { get; set; }
        /// <summary>帳票への権限の引継ぎ(role_rep_inherit_type = 1)</summary>
        public bool role_rep_inherit_type { get; set; }
    }
}

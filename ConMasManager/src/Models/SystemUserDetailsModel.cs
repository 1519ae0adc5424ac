/*
 * Carries one user row with its group memberships as UserGroup items and a flag; no constructor is
 * declared, so both references start null.
 */
using System;
using System.Collections.Generic;
using System.Web;


namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー詳細の入力チェックに使用します
    /// </summary>
    /// <remarks>
    /// 注）「システム管理」機能はそもそもIRepoManagerを使ってDBを直接触っていまーす。
    /// </remarks>
    [Serializable]
    public class SystemUserDetailsModel : SystemModel
    {
        public bool IsNoUserError { get; set; }
        public mst_user mst_user { get; set; }
        public List<UserGroup> userGroups { get; set; }
    }
}

/*
 * Holds the role selection screen for a report: the report top id and record, the template top,
 * and the report's roles each paired with a group name path. RepRoleWithGroupNamePath adds that
 * path string to a rep_role row and also serves as the base of RepClusterGroup in the element
 * model.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// ロール選択画面 で使用するデータを保持するモデルです
    /// </summary>
    [Serializable]
    public class InputReportEditRoleModel
    {

        /// <summary>取消経由区分　Nullの場合は取消OFF（レポート作成用）</summary>
        public string isCanceled { get; set; }

        /// <summary>レポートトップＩＤ</summary>
        public int repTopId { get; set; }

        /// <summary>RepRoleにグループ名パスを付けた情報 ※グループ名パスはグループの0階層目から順にグループ名を繋げたもの</summary>
        public List<RepRoleWithGroupNamePath> roles { get; set; }

        /// <summary>レポートトップ情報</summary>
        public rep_top repTop { get; set; }

        /// <summary>テンプレートトップ情報</summary>
        public def_top defTop { get; set; }

        /// <summary>ログインユーザーの組織名ロールと操作可能ユーザーロールのデータを保持する</summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// roles and defTop are not created here and stay null until they are set.
        /// </summary>
        public InputReportEditRoleModel()
        {
            repTop = new rep_top();
            RoleManager = new GroupRoleManager();
        }

    }

    /// <summary>
    /// RepRoleにグループ名パスを付けたクラスです
    /// </summary>
    [Serializable]
    public class RepRoleWithGroupNamePath : rep_role
    {

        /// <summary>グループ名パス グループの0階層目から順にグループ名を繋げたもの</summary>
        public string group_name_path { get; set; }

    }

}

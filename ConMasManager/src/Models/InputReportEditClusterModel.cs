/*
 * Holds the data for the report-creation screen where registration elements are assigned. It
 * carries paged report sheets, element groups per role, the report and template top records,
 * role-name arrays for permission changes, and display flags. RepClusterGroup extends a role row
 * that has a group name path, adding a sheet id and a list of RepClusterWithCheck items. Each
 * RepClusterWithCheck is a rep_cluster row with a Chk flag. All three classes are marked
 * [Serializable], so every type they hold must also be serializable for serialization to succeed.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// レポート作成：登録要素画面 で使用するデータを保持するモデルです
    /// </summary>
    [Serializable]
    public class InputReportEditClusterModel
    {

        /// <summary>取消経由区分　Nullの場合は取消OFF（一旦保存）</summary>
        public string isCanceled { get; set; }

        /// <summary>レポートシート情報</summary>
        public PaginatedList<rep_sheet> rep_sheets { get; set; }

        /// <summary>登録要素情報グループリスト</summary>
        public List<RepClusterGroup> clusterGroups { get; set; }

        /// <summary>レポートトップ情報</summary>
        public rep_top repTop { get; set; }

        /// <summary>テンプレートトップ情報</summary>
        public def_top defTop { get; set; }

        /// <summary>登録要素を設定するための要素リスト</summary>
        public List<rep_cluster> Clusters { get; set; }

        /// <summary>登録要素の登録可能ロール</summary>
        public List<ClusterGroup> ClusterGruopRole { get; set; }

        /// <summary>表示モード (画面最上部の表示分岐)</summary>
        public string DisplayMode { get; set; }

        /// <summary>エラーメッセージ</summary>
        public string ErrorMessage { get; set; }

        /// <summary>多階層化の制約適用が有効であるか</summary>
        public bool IsLayer { get; set; }

        /// <summary>判読処理で使用するリストを初期処理で作成するか</summary>
        public bool IsInitJudgeDisplay { get; set; }

        /// <summary>ログインユーザーの組織名ロールと操作可能ユーザーロールのデータを保持する</summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>基本入力権限変更処理用 基本入力権限可能ロールリスト</summary>
        public string[] ClusterDefaultRoleGroups { get; set; }
        /// <summary>登録済み権限変更処理用 修正可能ロールリスト</summary>
        public string[] ClusterEditRoleGroups { get; set; }
        /// <summary>基本入力権限変更処理用 判読不要ロールリスト</summary>
        public string[] ClusterNoReferRoleGroups { get; set; }

        /// <summary>
        /// These three arrays pair with the three role arrays above, under a Hide suffix. Like
        /// those, they get no default and stay null until they are assigned.
        /// </summary>
        public string[] ClusterDefaultRoleGroupsHide { get; set; }
        public string[] ClusterEditRoleGroupsHide { get; set; }
        public string[] ClusterNoReferRoleGroupsHide { get; set; }

        /// <summary>
        /// Only clusterGroups, repTop and RoleManager are created here. rep_sheets, defTop,
        /// Clusters, ClusterGruopRole and all six role arrays stay null, so any code that reads
        /// them must handle null.
        /// </summary>
        public InputReportEditClusterModel()
        {
            clusterGroups = new List<RepClusterGroup>();
            repTop = new rep_top();
            RoleManager = new GroupRoleManager();
        }

    }

    /// <summary>
    /// 登録要素リストを保持するモデルです
    /// </summary>
    [Serializable]
    public class RepClusterGroup : RepRoleWithGroupNamePath
    {

        /// <summary>レポートシートID</summary>
        public Int32 rep_sheet_id { get; set; }
        /// <summary>RepRoleのグループ名パスに、登録要素チェックを付けた情報</summary>
        public List<RepClusterWithCheck> clusters { get; set; }

    }

    /// <summary>
    /// 登録要素に、登録要素チェックを付けたデータを保持するモデルです
    /// </summary>
    [Serializable]
    public class RepClusterWithCheck : rep_cluster
    {

        /// <summary>登録要素チェック 登録要素の変動パターン制御</summary>
        public bool Chk { get; set; }

    }

}

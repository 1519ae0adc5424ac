/*
 * Defines the model for editing cluster roles on def_sheet data, together with the helper types
 * its views use. DefClusterGroup pairs a sheet id with DefCluster entries, which add Chk and Refer
 * flags to def_cluster. ClusterGroup carries one group's id, name, refer flag, role select list
 * and chosen value as a string. The main model's constructor creates clusterGroups, defTop and
 * RoleManager. It leaves def_sheets, Clusters, ClusterGruopRole, DisplayMode, ErrorMessage and
 * every string array null, so readers must set or check them first.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class DefReportEditClusterModel
    {

        public string isCanceled { get; set; }

        public PaginatedList<def_sheet> def_sheets { get; set; }

        /// <summary>
        /// Created empty by the constructor, so a view can iterate it before any group has been
        /// loaded.
        /// </summary>
        public List<DefClusterGroup> clusterGroups { get; set; }
        
        public def_top defTop { get; set; }

        /// <summary>
        /// Left null by the constructor, unlike clusterGroups, so it needs a null check before use.
        /// </summary>
        public List<def_cluster> Clusters { get; set; }
        /// <summary>
        /// グループ判定用グループ
        /// </summary>
        public List<ClusterGroup> ClusterGruopRole { get; set; }
        /// <summary>
        /// 表示用のモード
        /// </summary>
        public string DisplayMode { get; set; }
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }

        public GroupRoleManager RoleManager { get; set; }


        /// <summary>
        /// クラスタ権限編集用の権限一覧
        /// </summary>
        public string[] ClusterDefaultRoleGroups { get; set; }


        /// <summary>
        /// クラスタ権限編集用の権限一覧
        /// </summary>
        public string[] ClusterDefaultRoleGroupsHide { get; set; }

        /// <summary>
        /// データ
        /// </summary>
        public string[] ClusterEditRoleGroups { get; set; }


        /// <summary>
        /// データ
        /// </summary>
        public string[] ClusterEditRoleGroupsHide { get; set; }


        /// <summary>
        /// 参照不可用の権限一覧
        /// </summary>
        public string[] ClusterNoReferRoleGroups { get; set; }


        /// <summary>
        /// 参照不可用の権限一覧(非表示)
        /// </summary>
        public string[] ClusterNoReferRoleGroupsHide { get; set; }



        public DefReportEditClusterModel()
        {
            clusterGroups = new List<DefClusterGroup>();
            defTop = new def_top();
            RoleManager = new GroupRoleManager();
        }
    }

    /// <summary>
    /// グループの権限モデル
    /// </summary>
    [Serializable]
    public class DefClusterGroup : DefRoleWithGroupNamePath
    {
        public int def_sheet_id { get; set; }
        public List<DefCluster> clusters { get; set; }



        /// <summary>
        /// Leaves clusters null, so each group must be given its list before its clusters are
        /// enumerated.
        /// </summary>
        public DefClusterGroup() { }

    }

    [Serializable]
    public class DefCluster : def_cluster
    {
        /// <summary>
        /// Both flags default to false, so a DefCluster built without values starts with Chk and
        /// Refer unset.
        /// </summary>
        public bool Chk { get; set; }
        public bool Refer { get; set; }
    }

    /// <summary>
    /// クラスタ権限書き出し用
    /// </summary>
    [Serializable]
    public class ClusterRoleData
    {
        /// <summary>
        /// シートID
        /// </summary>
        private int SheetId { get; set; }
        /// <summary>
        /// クラスタID
        /// </summary>
        private int ClusterId { get; set; }
    }




    [Serializable]
    public class ClusterGroup
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public bool IsRefer { get; set; }
        /// <summary>
        /// ClusgerRoleValue is held separately from the select list as a plain string, so keeping
        /// the two in step is up to whoever fills them.
        /// </summary>
        public SelectListEx ClusgerRoleList { get; set; }
        public string ClusgerRoleValue { get; set; }

    }

}

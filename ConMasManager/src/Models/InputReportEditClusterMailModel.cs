/*
 * Holds the state of a cluster edit screen built on rep_sheet data: a page of sheets, their
 * rep_cluster entries, the owning rep_top, four condition item lists, a multi-select cluster list,
 * the failing cluster and message, and a role manager. The constructor creates the cluster list,
 * rep_top, sheet page and role manager. The condition lists, multi-select list and error strings
 * start null, and ErrorClusterId starts at 0.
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
    public class InputReportEditClusterMailModel
    {

        public string isCanceled { get; set; }
        public PaginatedList<rep_sheet> rep_sheets { get; set; }
        public List<rep_cluster> rep_clusters { get; set; }

        public rep_top repTop { get; set; }


        public List<SelectListExItem> FromCondition { get; set; }
        public List<SelectListExItem> ToCondition { get; set; }
        public List<SelectListExItem> SelectCondition { get; set; }
        public List<SelectListExItem> MultiSelectCondition { get; set; }

        public MultiSelectListEx MultiSelectClusterList { get; set; }

        /// <summary>
        /// Stays 0 until a cluster error is recorded, because the constructor leaves it at the int
        /// default.
        /// </summary>
        public int ErrorClusterId { get; set; }
        public string ErrorClusterName { get; set; }
        public string ErrorMessage { get; set; }

        public GroupRoleManager RoleManager { get; set; }



        public InputReportEditClusterMailModel()
        {
            rep_clusters = new List<rep_cluster>();
            repTop = new rep_top();
            rep_sheets = new PaginatedList<rep_sheet>();
            RoleManager = new GroupRoleManager();
        }

    }
}

/*
 * Holds the state of a cluster edit screen built on def_sheet data: a page of sheets, their
 * clusters, the owning def_top, four condition item lists, a multi-select cluster list, the
 * failing cluster and message, and a role manager. The constructor creates the cluster list,
 * def_top, sheet page and role manager. The condition lists, the multi-select list and
 * ErrorClusterName start null, so code that reads them must set them or check them first.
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
    public class DefReportEditClusterMailModel
    {

        public string isCanceled { get; set; }
        public PaginatedList<def_sheet> def_sheets { get; set; }
        public List<def_cluster> def_clusters { get; set; }

        public def_top defTop { get; set; }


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



        public DefReportEditClusterMailModel()
        {
            def_clusters = new List<def_cluster>();
            defTop = new def_top();
            def_sheets = new PaginatedList<def_sheet>();
            RoleManager = new GroupRoleManager();
        }

    }
}

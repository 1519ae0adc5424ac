/*
 * Holds the state for the report message screen: a mst_message used as the search condition, the
 * return controller, title key, report mode and top id, def and rep top and sheet data, a role
 * manager, and an IsLink flag. The constructor creates only RoleManager, so every other property
 * starts at its default value: null, zero or false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class ReportMessageModel : ModelBase
    {
        /// <summary>
        /// 検索条件(伝言)
        /// </summary>
        public mst_message Message { get; set; }

        public string BackControllerName { get; set; }
        public string TitleKey { get; set; }
        public LabelList.ReportMode ReportType { get; set; }
        public int ReportTopId { get; set; }

        public def_top DefTopData { get; set; }
        public rep_top RepTopData { get; set; }

        public List<def_sheet> DefSheetsData { get; set; }
        public List<rep_sheet> RepSheetsData { get; set; }

        public GroupRoleManager RoleManager { get; set; }

        public bool IsLink { get; set; }


        public ReportMessageModel()
        {
            RoleManager = new GroupRoleManager();
        }
    }

}

/*
 * Holds the state for a report sort screen: the return controller, title key, report mode and top
 * id, def and rep top and sheet data, a role manager, and two text fields, Code and Remark. The
 * constructor creates only the role manager. Every other property starts at its default value, so
 * DefSheetsData, RepSheetsData, Code and Remark stay null until filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class SortReportModel : ModelBase
    {
        public string BackControllerName { get; set; }
        public string TitleKey { get; set; }
        public LabelList.ReportMode ReportType { get; set; }
        public int ReportTopId { get; set; }

        public def_top DefTopData { get; set; }
        public rep_top RepTopData { get; set; }

        public List<def_sheet> DefSheetsData { get; set; }
        public List<rep_sheet> RepSheetsData { get; set; }

        /// <summary>
        /// ソート用の権限リスト
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 苦情内容(指摘内容)テキスト
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 処置内容テキスト
        /// </summary>
        public string Remark { get; set; }


        public SortReportModel()
        {
            RoleManager = new GroupRoleManager();
        }
    }
}

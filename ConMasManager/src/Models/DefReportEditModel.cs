using System;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義の詳細画面（タブ表示）のデータ：定義トップ、シート、開くページ、戻り先、ロール
    /// </summary>
    [Serializable]
    public class DefReportEditModel
    {
        /// <summary>定義トップ</summary>
        public def_top def_top { get; set; }
        /// <summary>定義シート</summary>
        public List<def_sheet> def_sheets { get; set; }
        /// <summary>開くページ（指定なしは null）</summary>
        public int? initPageIndex { get; set; }
        /// <summary>戻り先のコントローラ</summary>
        public string BackControllerName { get; set; }
        /// <summary>画面タイトルのリソースキー</summary>
        public string TitleKey { get; set; }
        /// <summary>詳細表示後に実行する機能</summary>
        public string initDetailsFunction { get; set; }

        public GroupRoleManager RoleManager { get; set; }

        public DefReportEditModel()
        {
            def_sheets = new List<def_sheet>();
            RoleManager = new GroupRoleManager();
        }
    }
}

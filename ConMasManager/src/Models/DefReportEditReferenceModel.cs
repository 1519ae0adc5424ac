using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// 定義書編集参照設定用モデル
    /// </summary>
    [Serializable]
    public class DefReportEditReferenceModel
    {
        /// <summary>
        /// 処理モード
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// 参照種類
        /// </summary>
        public string ConMasObjectType { get; set; }

        /// <summary>
        /// 更新した参照行数
        /// </summary>
        public int updateReferenceIndex { get; set; }

        /// <summary>
        /// 定義書シート情報
        /// </summary>
        public PaginatedList<def_sheet> def_sheets { get; set; }

        /// <summary>
        /// 帳票シート情報
        /// </summary>
        public PaginatedList<rep_sheet> rep_sheets { get; set; }

        /// <summary>
        /// 参照設定対象シートID
        /// </summary>
        public int sheet_id { get; set; }

        /// <summary>
        /// 参照設定対象シート行番号
        /// </summary>
        public int sheet_rownum { get; set; }

        /// <summary>
        /// 定義書参照情報
        /// </summary>
        public List<def_reference> def_references { get; set; }

        /// <summary>
        /// 報告書参照情報
        /// </summary>
        public List<rep_reference> rep_references { get; set; }
        
        /// <summary>
        /// 参照タイプリスト
        /// </summary>
        public List<SelectListExItem> ReferenceTypeList { get; set; }

        /// <summary>
        /// 定義書情報
        /// </summary>
        public def_top defTop { get; set; }

        /// <summary>
        /// 報告書情報
        /// </summary>
        public rep_top repTop { get; set; }

        /// <summary>
        /// 参照設定画面タイトル用キー
        /// </summary>
        public string TitleKey { get; set; }

        /// <summary>
        /// 報告書編集画面に来る前の定義書一覧かデータ出力一覧を保持するコントローラ名
        /// </summary>
        public string BackControllerName { get; set; }

        /// <summary>
        /// 帳票モード
        /// </summary>
        public LabelList.ReportMode mode { get; set; }
        
        /// <summary>
        /// 完全な帳票情報取得用
        /// </summary>
        public List<def_cluster> DefClusters { get; set; }

        /// <summary>
        /// エラー用ビューネーム
        /// </summary>
        public string errorViewName { get; set; }

        /// <summary>
        /// 業務権限モデル
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        public DefReportEditReferenceModel()
        {
            // The reference lists and the report sheet list start empty so that either mode, form
            // or report, can be rendered. def_sheets, repTop and DefClusters are not created and
            // may be null.
            def_references = new List<def_reference>();
            rep_references = new List<rep_reference>();
            rep_sheets = new PaginatedList<rep_sheet>();
            // A blank form object keeps views that read defTop fields from failing when no form is
            // loaded.
            defTop = new def_top();
            RoleManager = new GroupRoleManager();
        }
    }
}

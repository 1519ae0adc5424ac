/*
 * Holds the report sheet editing screen: paged sheets, elements, references with their
 * reference-type choices, the report top, pin and history flags, the group approval history as a
 * DataTable, and an authentication method number. ErrorInfo bundles one message with a critical
 * flag and the id of the element it concerns. The model constructor does not create errorInfo, so
 * it stays null until an ErrorInfo is assigned.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// レポート作成：登録要素画面 で使用するデータを保持するモデルです
    /// </summary>
    [Serializable]
    public class InputReportEditSheetModel
    {
        /// <summary>取消経由区分　Nullの場合は取消OFF</summary>
        public string isCanceled { get; set; }
        
        /// <summary>レポートシート情報グループリスト</summary>
        public PaginatedList<rep_sheet> rep_sheets { get; set; }
        
        /// <summary>登録要素情報グループリスト</summary>
        public List<rep_cluster> rep_clusters { get; set; }
        
        /// <summary>資料情報グループリスト</summary>
        public List<rep_reference> rep_references { get; set; }
        
        /// <summary>資料情報の参照タイプコンボボックス</summary>
        public List<SelectListEx> ReferenceTypeList { get; set; }
        
        /// <summary>レポートトップ情報</summary>
        public rep_top repTop { get; set; }
        
        /// <summary>エラー情報</summary>
        public ErrorInfo errorInfo { get; set; }

        /// <summary>条件一致時の入力値ラジオボタン選択リスト</summary>
        public List<SelectListExItem> SelectCondition { get; set; }

        /// <summary>多階層化の制約適用が有効であるか</summary>
        public bool IsLayer { get; set; }

        /// <summary>指摘が存在するか</summary>
        public bool IsContainPin { get; set; }

        /// <summary>判読処理で使用するリストを初期処理で作成するか</summary>
        public bool IsInitJudgeDisplay { get; set; }

        /// <summary>グループ承認履歴情報</summary>
        public DataTable ClusterHistoryDt { get; set; }

        /// <summary>判読者１が登録中であるか</summary>
        public bool IsClusterHistory { get; set; }

        /// <summary>ログインユーザーの組織名ロールと操作可能ユーザーロールのデータを保持する</summary>
        public GroupRoleManager RoleManager { get; set; }
        
        /// <summary>認証方法</summary>
        public Int32 UseIdentification { get; set; }

        /// <summary>
        /// Creates the empty collections and objects up front so views can enumerate them directly.
        /// errorInfo, SelectCondition and ClusterHistoryDt are left null.
        /// </summary>
        public InputReportEditSheetModel()
        {
            rep_sheets = new PaginatedList<rep_sheet>();
            rep_clusters = new List<rep_cluster>();
            rep_references = new List<rep_reference>();
            ReferenceTypeList = new List<SelectListEx>();
            repTop = new rep_top();
            RoleManager = new GroupRoleManager();
        }
    }

    /// <summary>
    /// ErrorInfo declares only the constructor below and no parameterless one, so every instance
    /// has to be built through that constructor with at least a message.
    /// </summary>
    [Serializable]
    public class ErrorInfo
    {
        /// <summary>重大な不備が存在するかどうかの情報を保持する</summary>
        public bool CliticalErrorFlg { get; set; }

        /// <summary>要素不足情報を保持する要素情報のID</summary>
        public Int32 ErrorClusterId { get; set; }

        /// <summary>エラーメッセージを保持する</summary>
        public string ErrorMessage { get; set; }

        /// <summary>コンストラクタ</summary>
        /// <param name="errorMessage">エラーメッセージ</param>
        /// <param name="cliticalErrorFlg">重大エラーフラグ</param>
        /// <param name="errorClusterId">要素不足情報</param>
        public ErrorInfo(string errorMessage, bool cliticalErrorFlg = true, Int32 errorClusterId = -1)
        {
            // Example: new ErrorInfo(msg) gives CliticalErrorFlg true and ErrorClusterId -1. new
            // ErrorInfo(msg, false, 42) gives a non-critical error tied to element 42.
            ErrorMessage = errorMessage;
            CliticalErrorFlg = cliticalErrorFlg;
            ErrorClusterId = errorClusterId;
        }
    }
}

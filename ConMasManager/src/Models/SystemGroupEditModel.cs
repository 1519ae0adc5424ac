using System;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// グループ詳細・登録・編集の画面モデル
    /// </summary>
    [Serializable]
    public class SystemGroupEditModel : ModelBase
    {
        public mst_group2 mst_group { get; set; }
        /// <summary>所属ユーザー（詳細表示）</summary>
        public List<mst_user> mst_users { get; set; }
        /// <summary>所属ユーザーの選択一覧（1ページ分）</summary>
        public PaginatedList<GroupUser> GroupUserList { get; set; }
        public PageIndexModel PageData { get; set; }
        /// <summary>上位グループ選択肢</summary>
        public SelectListEx upperLabelList { get; set; }
        /// <summary>FreeDrawテンプレート選択肢</summary>
        public SelectListEx IrfdTemplateList { get; set; }
        /// <summary>上位からのグループ名パス</summary>
        public string parentChildString { get; set; }
        /// <summary>操作（delete など）</summary>
        public string act { get; set; }
        public bool IsGroupKeyMode { get; set; }
        public bool IsDefinitionMode { get; set; }
        public bool IsFreeDrawOnly { get; set; }

        public SystemGroupEditModel()
        {
            mst_group = new mst_group2();
            mst_users = new List<mst_user>();
            GroupUserList = new PaginatedList<GroupUser>();
            PageData = new PageIndexModel();
        }
    }
}

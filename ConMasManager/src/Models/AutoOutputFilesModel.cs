using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Routing;

namespace ConMasManager.Models
{
    /// <summary>
    /// 自動生成ファイル一覧/Index用モデル
    /// </summary>
    [Serializable]
    public class AutoOutputFilesIndexModel:SystemModel
    {
        /// <summary>
        /// 検索テキスト
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// 自動生成ファイル一覧
        /// </summary>
        public IList<AutoOutputFile> Files { get; set; }

        /// <summary>
        /// ページネーション
        /// </summary>
        public Pagination Page { get; set; }

        /// <summary>
        /// 操作者が自動生成ファイルを「削除」できるなら true
        /// </summary>
        public bool HasPermissionToDelete { get; set; }

        /// <summary>
        /// ルートフォルダ名
        /// </summary>
        public string RootFolder { get; set; }

        /// <summary>
        /// 上の階層のパス
        /// </summary>
        public string ParentPath { get; set; }

        /// <summary>
        /// 現在のパス
        /// </summary>
        public string CurrentPath { get; set; }
    }
    /// <summary>
    /// 自動生成ファイル一覧/Delete用モデル
    /// </summary>
    [Serializable]
    public class AutoOutputFilesDeleteModel
    {
        /// <summary>
        /// ページ番号
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// ページサイズ
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 検索テキスト
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// 削除対象ファイル名
        /// </summary>
        public string[] FileNames { get; set; }

        /// <summary>
        /// 現在のパス
        /// </summary>
        public string CurrentPath { get; set; }

        /// <summary>
        /// Indexアクションに必要なルーティング情報
        /// </summary>
        public RouteValueDictionary IndexRouteValues
        {
            // Builds a new dictionary on every read. nextPath is always empty, so after a delete
            // the list returns to CurrentPath.
            get
            {
                // The keys must match the Index action's parameter names for MVC binding.
                return new RouteValueDictionary
                {
                    { "currentPath", this.CurrentPath },
                    { "nextPath", "" },
                    { "pageNo", this.PageNo },
                    { "pageSize", this.PageSize },
                    { "searchText", this.SearchText }
                };
            }
        }
    }
}

using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Routing;

namespace ConMasManager.Models
{
    /// <summary>
    /// サーバーログダウンロード/Index用モデル
    /// </summary>
    [Serializable]
    public class ServerLogFilesIndexModel:SystemModel
    {
        /// <summary>
        /// 検索テキスト
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// サーバーログファイル一覧
        /// </summary>
        public IList<ServerLogFile> Files { get; set; }

        /// <summary>
        /// ページネーション
        /// </summary>
        public Pagination Page { get; set; }

        /// <summary>
        /// 操作者がサーバーログファイルを「削除」できるなら true
        /// </summary>
        public bool HasPermissionToDelete { get; set; }

        /// <summary>
        /// ルートフォルダのパス
        /// </summary>
        public string RootPath { get; set; }

    }
    /// <summary>
    /// サーバーログダウンロード/Delete用モデル
    /// </summary>
    [Serializable]
    public class ServerLogFilesDeleteModel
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
        /// ルートフォルダのパス
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// Indexアクションに必要なルーティング情報
        /// </summary>
        public RouteValueDictionary IndexRouteValues
        {
            // Unlike the auto output file model, RootPath is not passed back, so Index opens at
            // its default location.
            get
            {
                return new RouteValueDictionary
                {
                    { "pageNo", this.PageNo },
                    { "pageSize", this.PageSize },
                    { "searchText", this.SearchText }
                };
            }
        }
    }
}

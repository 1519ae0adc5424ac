/*
 * Carries a request to delete backup files: the log-or-image type, the page, page size and search
 * text of the list being viewed, and the names of the files to delete. IndexRouteValues packs the
 * first four into route values, so the screen can go back to the same filtered, paged list
 * afterwards.
 */
using Wellarix.BrilaTra.Model;
using System;
using System.Web.Routing;

namespace ConMasManager.Models
{
    /// <summary>
    /// バックアップ削除リストモデル
    /// </summary>
    [Serializable]
    public class BackupFilesDeleteModel
    {
        /// <summary>
        /// ログ・画像区分
        /// </summary>
        public BackupFileType Type { get; set; }

        /// <summary>
        /// 表示ページ
        /// </summary>
        public Int32 PageNo { get; set; }

        /// <summary>
        /// 表示行数
        /// </summary>
        public Int32 PageSize { get; set; }

        /// <summary>
        /// 対象ファイルの検索文字列
        /// </summary>
        public String SearchText { get; set; }

        /// <summary>
        /// 削除対象ファイル名リスト
        /// </summary>
        public String[] FileNames { get; set; }

        /// <summary>
        /// 一覧画面遷移時のパラメータ
        /// </summary>
        public RouteValueDictionary IndexRouteValues
        {
            get
            {
                // A new dictionary is built on every read, so it always reflects the current
                // property values; FileNames is not part of it.
                return new RouteValueDictionary()
                {
                    { "type", this.Type },
                    { "pageNo", this.PageNo },
                    { "pageSize", this.PageSize },
                    { "searchText", this.SearchText }
                };
            }
        }
    }
}

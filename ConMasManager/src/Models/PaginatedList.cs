using System;
using System.Collections.Generic;
using System.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// ページ単位の一覧（ページ番号は0始まり）
    /// </summary>
    [Serializable]
    public class PaginatedList<T> : List<T>
    {
        /// <summary>ページ番号（0始まり）</summary>
        public int PageIndex { get; private set; }
        /// <summary>1ページの件数</summary>
        public int PageSize { get; private set; }
        /// <summary>全件数</summary>
        public int TotalCount { get; private set; }
        /// <summary>ページ数</summary>
        public int TotalPages { get; private set; }

        public PaginatedList()
        {
        }

        /// <summary>全件からページ分を取り出す</summary>
        public PaginatedList(IQueryable<T> source, int pageIndex, int pageSize)
            : this(source.Count(), pageIndex, pageSize)
        {
            this.AddRange(source.Skip(pageIndex * pageSize).Take(pageSize));
        }

        /// <summary>ページ分をDBから取得する場合（行は呼び出し元が追加する）</summary>
        public PaginatedList(int totalCount, int pageIndex, int pageSize)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalCount = totalCount;
            TotalPages = pageSize > 0 ? (int)Math.Ceiling(totalCount / (double)pageSize) : 0;
        }

        /// <summary>このページの先頭行の位置（SQLのOFFSET）</summary>
        public int FromIndex
        {
            get { return PageIndex * PageSize; }
        }

        /// <summary>このページの行数（SQLのLIMIT）。終了位置ではなく件数です。</summary>
        public int ToIndex
        {
            get { return PageSize; }
        }

        /// <summary>DBから取得したページ分の行をセットする</summary>
        public void SetDataSource(IQueryable<T> source)
        {
            this.Clear();
            this.AddRange(source);
        }

        public bool HasPreviousPage
        {
            get { return PageIndex > 0; }
        }

        public bool HasNextPage
        {
            get { return PageIndex + 1 < TotalPages; }
        }
    }
}

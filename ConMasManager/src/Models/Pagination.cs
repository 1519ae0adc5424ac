/*
 * Works out pager numbers from three inputs: the current page, the page size and the total item
 * count. Every derived value is recomputed on each read, so changing an input updates the rest at
 * once. The view shows a window of at most numOfList page links centred on the current page, plus
 * the range of items shown. Route dictionaries for page links and page-size links are built from
 * one shared base dictionary.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    [Serializable]
    public class Pagination
    {
        // 表示件数選択肢
        public int[] PageSizes = { 20, 50, 100, 200, 500 };

        public int PageNo { get; set; } // 現在のページ番号
        public int PageSize { get; set; } // 現在の表示件数
        public int TotalItems { get; set; } // 条件に合致した全件数
        /// <summary>
        /// Base route values that both RouteValues methods copy; they must not already contain
        /// pageNo or pageSize, because RouteValueDictionary.Add throws on a duplicate key.
        /// </summary>
        public RouteValueDictionary RouteValuesWithoutProperty { get; set; }


        // コントロラー、アクションは与えられる前提(Viewで複数回使い回せるように)
        // ペジネーションに表示する数(デフォルト10)
        private int numOfList = 10;

        // ***   自動生成    ***
        // 先頭ページ番号
        public int FirstPageNo { get { return 1; } }
        // 1つ前ページ番号
        public int PreviousPageNo { get { return this.PageNo - 1; } }
        // 1つ後ページ番号
        public int NextPageNo { get { return this.PageNo + 1; } }
        // 最終ページ番号
        public int LastPageNo { get { return this.TotalPages; } }
        // 表示開始ページ番号
        public int StartPageNo
        {
            // With 50 pages and a window of 10 (mid 5), page 20 gives 20-5+1=16, page 48 gives
            // 50-10+1=41 because 46<=48, and page 3 gives 1.
            get
            {
                // 表示ページ数よりもページ総数が少ない場合
                if (this.TotalPages <= this.numOfList) { return this.FirstPageNo; }
                // 現在のページが「真ん中の数字」より大きい場合
                if (this.PageNo > this.midOfList)
                {
                    // 残りページ数が足りない数の場合
                    if (this.LastPageNo - this.midOfList + 1 <= this.PageNo) { return this.LastPageNo - this.numOfList + 1; }
                    // 不足しない場合
                    return this.PageNo - this.midOfList + 1;
                }
                // 不足する場合
                return this.FirstPageNo;
            }
        }
       
        // 表示終了ページ番号
        public int EndPageNo
        {
            // Ends the same window: page 20 of 50 gives 20+5=25, so links 16 to 25 are shown, page
            // 48 gives 50, and page 3 gives 10.
            get
            {
                // 表示ページ数よりもページ総数が少ない場合
                if (this.TotalPages <= this.numOfList) { return this.LastPageNo; }
                // 残りページ数が足りない数の場合
                if (this.LastPageNo - this.midOfList + 1 <= this.PageNo) { return this.LastPageNo; }
                // 現在のページが「真ん中の数字」より小さい場合
                if (this.PageNo <= this.midOfList) { return this.numOfList; }
                // 偶数個を表示する場合
                if (this.numOfList % 2 == 0) { return this.PageNo + this.midOfList; }
                //// 奇数個を表示する場合
                return this.PageNo + this.midOfList - 1;
            }
        }
        // データ開始番号
        public int StartItemNo
        {
            // For page 3 at 20 per page this gives 41.
            get { return 1 + this.PageSize * (this.PageNo - 1); }
        }

        // データ終了番号
        public int EndItemNo
        {
            get
            {
                // Caps the last item at the total: page 3 of 45 items at 20 per page gives 45
                // rather than 60.
                if (this.PageSize * this.PageNo < this.TotalItems) { return this.PageSize * this.PageNo; }
                // 該当するデータが存在しない場合、総数を返す
                return this.TotalItems;
            }
        }

        // 表示数
        public int TotalPages
        {
            // Rounds up so a partial last page counts: 45 items at 20 per page gives 3, and 0
            // items gives 0.
            get { return (int)Math.Ceiling((double)this.TotalItems / this.PageSize); }
        }

        public bool HasPreviousPage { get { return this.PageNo > 1; } }
        public bool HasNextPage { get { return this.PageNo < this.TotalPages; } }

        public bool PageNoIsOutOfBounds
        {
            // Zero pages never count as out of bounds, so an empty result on page 1 is not
            // flagged.
            get { return this.TotalPages > 0 && (this.PageNo < this.FirstPageNo || this.LastPageNo < this.PageNo); }
        }

        /// <summary>
        /// pageNo指定用RouteValueDictionaryを取得する。
        /// </summary>
        /// <param name="pageNo">指定するページ番号。</param>
        public RouteValueDictionary RouteValuesByPageNo(int pageNo)
        {
            // Copies the base values so the shared dictionary stays unchanged and can be reused
            // for every link.
            RouteValueDictionary retval = new RouteValueDictionary(this.RouteValuesWithoutProperty);
            retval.Add("pageNo", pageNo);
            retval.Add("pageSize", this.PageSize);
            return retval;
        }

        /// <summary>
        /// pageSize指定用RouteValueDictionaryを取得する。
        /// </summary>
        /// <param name="pageSize">指定する表示件数。</param>
        public RouteValueDictionary RouteValuesByPageSize(int pageSize)
        {
            RouteValueDictionary retval = new RouteValueDictionary(this.RouteValuesWithoutProperty);
            // Goes back to the first page, because the old page number may not exist under the new
            // page size.
            retval.Add("pageNo", this.FirstPageNo);
            retval.Add("pageSize", pageSize);
            return retval;
        }

        /// <summary>
        /// Rounds up half the window: 10 gives 5, and 9 would also give 5.
        /// </summary>
        private int midOfList { get { return (int)Math.Ceiling(this.numOfList / 2.0); } }
    }
}

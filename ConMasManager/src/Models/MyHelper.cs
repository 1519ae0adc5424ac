using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Compilation;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Routing;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// 样式表追加Extensions
    /// </summary>
    [Serializable]
    public static class MyHelper
    {
        #region フィールド（定数）

        /// <summary>リストモード。</summary>
        public enum ListMode
        {
            /// <summary>帳票定義</summary>
            Def,
            /// <summary>帳票</summary>
            Rep,
            /// <summary>共通部品ライブラリ</summary>
            ComLIb,
            /// <summary>帳票部品ライブラリ</summary>
            RepLIb,
            /// <summary>共通部品マスタ</summary>
            ComMas,
            /// <summary>帳票部品マスタ</summary>
            RepMas
        }

        /// <summary>ポップアップ警告種別。</summary>
        public enum PopupAlertType
        {
            /// <summary>
            /// ToString of this member is the TempData key that both SetPopUpError and
            /// GetPopUpError use, so renaming it changes the key the two methods share.
            /// </summary>
            ConMasReportCopy
        }


        #endregion

        // Windows iReporter CreateReport 
        private const string WINDOWS_CREATE_SCHEME = "ireporter.createreport:defid={def_top_id}";
        // Windows iReporter EditReport 
        private const string WINDOWS_EDIT_SCHEME = "ireporter.openreport:repid={rep_top_id}";
        // iOS iReporter CreateReport
        private const string IOS_CREATE_SCHEME = "jp.co.wellarix.ireporter.createreport:defid={def_top_id}";
        // iOS iReporter EditReport
        private const string IOS_EDIT_SCHEME = "jp.co.wellarix.ireporter.openreport:repid={rep_top_id}";


        #region ユーザ名取得

        /// <summary>
        /// ユーザ名取得。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>ユーザ名称</returns>

        public static string GetUserName(string userId)
        {
            // Common.UserInfo resolves the id to a mst_user row, and only its user_name is read
            // below.
            mst_user user = Common.UserInfo(userId);

            string userName = string.Empty;
            // A missing user yields "none". An empty user name falls back to the id, and an empty
            // id falls back to "none". The result is therefore never empty.
            if (user == null) return "none";

            if (string.IsNullOrEmpty(user.user_name))
                userName = userId;
            else
                userName = user.user_name;

            if (string.IsNullOrEmpty(userName))
                userName = "none";

            return userName;
        }

        #endregion


        #region レジェンド取得

        /// <summary>
        /// レジェンド取得。（Common）
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">名前</param>
        /// <returns></returns>

        public static string GetLegend(string key, string value)
        {
            // Both arguments go straight to Common.GetLegend and its result is returned unchanged,
            // so any handling of unknown keys happens there.
            return Common.GetLegend(key, value);
        }

        /// <summary>
        /// レジェンド取得。（Common）
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="name">名前</param>
        /// <returns></returns>

        public static string GetLegendValue(string key, string name)
        {
            // This name is overloaded: this version delegates to Common.GetLegendValue, while the
            // TargetOfSystem overload below resolves through SelectListData instead.
            return Common.GetLegendValue(key, name);
        }

        /// <summary>
        /// 定義が電子帳票か判定する。（Common）
        /// </summary>
        /// <param name="repTopId">判定する定義のID</param>
        /// <returns>判定結果</returns>

        public static bool GetIsXDW(int repTopId)
        {
            // The id is passed through as is, and the answer is whatever Common.GetIsXDW decides
            // for it.
            return Common.GetIsXDW(repTopId);
        }

        /// <summary>
        /// レジェンド取得（システム情報 帳票ステータスのみ）。
        /// </summary>
        /// <param name="target">対象種別</param>
        /// <param name="value">名前</param>
        /// <returns></returns>

        public static string GetLegendValue(SelectListData.TargetOfSystem target, string value)
        {
            // A new SelectListData is built per call, and GetList(target, false) runs twice: once
            // for the Exists test and once for the lookup. If several items share the value, the
            // Text of the first one wins.
            SelectListData selectListData = new SelectListData();
            string result = string.Empty;

            // Returns an empty string when no item has the given value.
            if (selectListData.GetList(target, false).Exists(child => child.Value == value))
                result = selectListData.GetList(target, false).Where(child => child.Value == value).First().Text;
            
            return result;
        }


        #endregion


        /// <summary>
        /// Creates a new SelectListData per call and returns what GetColorName gives for value,
        /// unchanged.
        /// </summary>
        public static string GetSystemColor(string value)
        {
            SelectListData selectListData = new SelectListData();
            return selectListData.GetColorName(value);
        }


        #region GetReportName

        /// <summary>
        /// GetReportName関数作製
        /// id、modeを引数に取り、レポート名を返す
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mode"></param>
        /// <returns></returns>

        public static string GetReportName(int id, ListMode mode)
        {
            string result = string.Empty;

            // The connection string is read by the name in Common.DB_CONNECTION_NAME. The manager
            // and the command both sit in using blocks, so both are disposed when the method
            // leaves, including when the query throws.
            using (ConnectionManager conMgr = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                // The command from DbFactory is bound to the manager's connection, which is opened
                // here before ConMasUtility runs its query on it.
                cmd.Connection = conMgr.GetConnection();
                cmd.Connection.Open();

                // ConMasUtility gets the same manager, and GetDefLightInfo gets the already opened
                // command, so the lookup runs on this one connection.
                ConMasUtility utility = new ConMasUtility(conMgr);
                // Only the Def mode queries the database. Every other mode returns an empty
                // string.
                if (mode == ListMode.Def)
                {
                    // The empty third argument is passed as is. The returned DataTable is disposed
                    // as soon as the name has been read from its first row.
                    using (DataTable dt = utility.GetDefLightInfo(cmd, id, ""))
                    {
                        // An unknown id returns an empty string.
                        if (dt.Rows.Count > 0)
                            result = dt.Rows[0]["def_top_name"].ToString();
                    }
                }
                else if (mode == ListMode.Rep)
                {
                }
            }
            // Every mode other than Def reaches this line with the initial empty string.
            return result;
        }

        #endregion


        /// <summary>
        /// 帳票検索のソート対象のカラム名の判定
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="sortColumnName"></param>
        /// <returns></returns>
        public static string GetSortColumn(string columnName, string sortColumnName)
        {
            // Returns the CSS class "sorting" only for the column currently sorted on.
            return columnName == sortColumnName ? "sorting" : "";
        }

        /// <summary>
        /// 帳票検索のソート方法の判定
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="sortColumnName"></param>
        /// <param name="sortDirection"></param>
        /// <returns></returns>
        public static string GetSortDirection(string columnName, string sortColumnName, string sortDirection)
        {
            // Example: ("date","date","ASC") gives "sort asc", while a column that is not sorted
            // gives just "sort". sortDirection is read only for the sorted column.
            return String.Format("sort{0}", columnName == sortColumnName ? " " + sortDirection.ToLower() : "");
        }


        #region リンクボタン拡張処理

        /// <summary>
        /// リンクボタンイメージ
        /// </summary>
        /// <param name="Helper"></param>
        /// <param name="id">ユニーク</param>
        /// <param name="url"></param>
        /// <param name="alternateText"></param>
        /// <returns></returns>

        public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string id, string url, string alternateText)
        {
            // Forwards with null attributes. A RouteValueDictionary built from null holds no
            // entries, so only id, src and alt are rendered.
            return ImageActionLink(helper, id, url, alternateText, null);
        }

        /// <summary>
        /// リンクボタンイメージ
        /// </summary>
        /// <param name="Helper"></param>
        /// <param name="id">ユニーク</param>
        /// <param name="url"></param>
        /// <param name="alternateText"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>

        public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string id, string url, string alternateText, object htmlAttributes)
        {
            var builder = new TagBuilder("img");
            // GenerateId turns the given value into a valid HTML id, replacing characters that ids
            // cannot contain, and sets it only when no id is present yet.
            builder.GenerateId(id);
            builder.MergeAttribute("src", url);
            builder.MergeAttribute("alt", alternateText);
            // MergeAttributes does not replace existing attributes, so htmlAttributes cannot
            // override the id, src or alt set above.
            builder.MergeAttributes(new RouteValueDictionary(htmlAttributes));

            // SelfClosing renders the tag as <img ... />. Wrapping it in MvcHtmlString stops Razor
            // from encoding it again.
            return MvcHtmlString.Create(builder.ToString(TagRenderMode.SelfClosing));
        }
        #endregion


        #region ツリー編集コントロール表示

        /// <summary>
        /// 拡張メソッド ラベルツリーリスト作成
        /// 
        /// </summary>
        /// <param name="map"></param>
        /// <param name="labels"></param>
        /// <returns></returns>

        public static IHtmlString LabelDefList(List<Label> labels)
        {
            // Renders the whole list in Def mode with the collapse links shown. No UrlHelper is
            // passed on to kaisou.
            return LabelList(labels, ListMode.Def, null);
        }

        /// <summary>
        /// 拡張メソッド ラベルツリーリスト作成
        /// 
        /// </summary>
        /// <param name="map"></param>
        /// <param name="labels"></param>
        /// <param name="urlHelper"></param>
        /// <returns></returns>

        public static IHtmlString LabelRepList(List<Label> labels, UrlHelper urlHelper, bool treeOption = true)
        {
            // Uses Rep mode. treeOption decides whether the collapse and expand links come before
            // the list.
            return LabelList(labels, ListMode.Rep, urlHelper, treeOption);
        }

        /// <summary>
        /// ラベル一覧HTML作成
        /// </summary>
        /// <param name="labels">ラベル一覧情報</param>
        /// <param name="mode">リストモード</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>ラベル一覧HTML</returns>

        private static IHtmlString LabelList(List<Label> labels, ListMode mode, UrlHelper urlHelper, bool treeOption = true)
        {
            // The markup is built by string concatenation. Label names are HTML-encoded inside
            // kaisou, while the captions of the two links come from the localized resources and
            // are inserted as they are.
            string kh = string.Empty;

            if (treeOption)
            {
                // The two anchors inside the sidetreecontrol div carry the CollapsedFalse and
                // CollapsedTrue resource captions, and both have the href '?#'.
                kh = "<div id='sidetreecontrol' class='collapseBox'>"
                   + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedFalse + "</a> | "
                   + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedTrue  + "</a></div>"
                   + System.Environment.NewLine;
            }

            // The ul has the id 'Labels' and the class 'treeview'. The paged builders emit the
            // same id, while LabelMasterList uses 'LabelMaster' instead.
            kh += "<ul id='Labels' class='treeview'>" + System.Environment.NewLine;

            // The approval labels are shown unless the APPROVE_LABEL / DISPLAY setting exists and
            // its first row is exactly "1". A missing row, an empty list or any other value leaves
            // them visible.
            IsApproveLabel = true;
            // Reads the common-master rows for key APPROVE_LABEL and name DISPLAY with empty
            // remaining arguments. Only com_value of the first row is checked.
            List<mst_common> mstList = Common.GetMstCommon("APPROVE_LABEL", string.Empty, "DISPLAY", "");
            if (mstList != null && mstList.Count > 0 && mstList[0].com_value == "1")
            {
                IsApproveLabel = false;
            }
            else
            {
                IsApproveLabel = true;
            }
            // This builder keeps the All, NoLabel and Trash pseudo labels whenever they appear in
            // labels. LabelMasterList is the one that hides them.
            IsDisableSystemLabel = false;

            // Each top-level label goes through kaisou with isMaster left false, so every item
            // becomes an /InputReport link whose onclick calls label(id).
            foreach (Label label in labels)
            {
                kh += kaisou(label, mode, urlHelper);
            }

            kh += "</ul>" + System.Environment.NewLine;

            // The concatenated markup is wrapped once, so the view writes it out without encoding
            // it again.
            return MvcHtmlString.Create(kh);
        }

        #endregion

        #region ツリー編集コントロール表示

        /// <summary>
        /// 拡張メソッド ラベルツリーリスト作成
        /// 　※ラベルリストはページング検索されたものを表示する
        /// </summary>
        /// <param name="map">CommentMap</param>
        /// <param name="reportMode">モード</param>
        /// <param name="labelPageIndex">ページ番号</param>
        /// <param name="urlHelper">URL</param>
        /// <param name="searchString">検索用文字列</param>
        /// <param name="isLabelController">ラベル再起動ボタンを表示するならTrue</param>
        /// <param name="isLabelAllDisplay">全てのデータボタンを表示するならTrue</param>
        /// <returns>MvcHtmlString</returns>

        public static IHtmlString LabelList(LabelList.ReportMode reportMode, int labelPageIndex, UrlHelper urlHelper, string searchString = "", bool isLabelController = true, bool isLabelAllDisplay = true)
        {

            // Logs at debug level on entry and again just before returning. An exception in
            // between means the end entry is never written.
            MvcApplication.logger.Debug("start");
            string html = string.Empty; ;
            LabelList.ReportMode reportMode2 = reportMode;
            // RepDataOutput loads the same labels as Rep. The original mode is kept in reportMode2
            // only to choose the fixed panel's top offset (140px instead of 104px).
            if (reportMode == ConMasManager.Models.LabelList.ReportMode.RepDataOutput)
            {
                reportMode = ConMasManager.Models.LabelList.ReportMode.Rep;
            }
            // LabelList and ConMasUtility below both work through this manager, and it is disposed
            // when the using block ends.
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection();
                html = string.Empty;
                // When this is false, only the ul follows, with no collapse or expand links.
                if (isLabelController)
                {
                    html = "<div id='sidetreecontrol' class='collapseBox'>"
                         + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedFalse + "</a> | "
                         + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedTrue  + "</a></div>"
                         + System.Environment.NewLine;
                }
                html += "<ul id='Labels' class='treeview'>" + System.Environment.NewLine;
                // Repeats the APPROVE_LABEL / DISPLAY check of the non-paged builder. It sets the
                // thread-static flag only for the current thread.
                IsApproveLabel = true;
                List<mst_common> mstList = Common.GetMstCommon("APPROVE_LABEL", string.Empty, "DISPLAY", "");
                if (mstList != null && mstList.Count > 0 && mstList[0].com_value == "1")
                {
                    IsApproveLabel = false;
                }
                else
                {
                    IsApproveLabel = true;
                }

                LabelList globalLabelList = new LabelList(cm);
                // Both flags are false here. LabelManagerList and LabelSelectList pass true as the
                // third argument, and LabelSelectList passes excludeBinderLabel as the fourth. The
                // result holds the top-level labels together with their child lists.
                List<Label> labels = globalLabelList.GetLabelViewList(reportMode, searchString, false, false);
                if (isLabelAllDisplay)
                {
                    // The pseudo labels All and NoLabel are emitted ahead of the paged labels on
                    // every page, and Trash is emitted after them. Pseudo labels take no part in
                    // the page count.
                    html += SetTreeViewHtmlStringSingle(new Label(false,"All","All",Wellarix.BrilaTra.Properties.IRResources.IRResource.allData,Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, 0, "", 0), urlHelper);
                }
                // NoLabel is emitted whatever isLabelAllDisplay says. Only All depends on that
                // switch.
                html += SetTreeViewHtmlStringSingle(new Label(false,"NoLabel","NoLabel",Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel,Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, 0, "", 0), urlHelper);


                //------------------------------
                // ページ数の計算
                //------------------------------
                List<Label> labelsAll = new List<Label>();
                // Each top-level label is flattened in turn into the same list through the ref
                // parameter, so the page count covers the whole tree and not just the top level.
                foreach (Label label in labels)
                    globalLabelList.KaisouToList(label, ref labelsAll);

                int itemCount = 0;
                int pageIndex = labelPageIndex;
                // This value is overwritten by int.TryParse below, which sets its out argument to
                // 0 on failure. That is why the fallback has to assign 500 again.
                int labelPageSize = 500;

                // 1ページの最大表示件数を取得
                string strLabelPageSize = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "PAGE_SIZE", "");
                // Falls back to 500 when the LABEL_SETTING / PAGE_SIZE value is missing or not an
                // integer. A stored value is used exactly as parsed.
                if (!int.TryParse(strLabelPageSize, out labelPageSize))
                    labelPageSize = 500;

                // ページ数(小数点切り上げ)
                int pageCnt = (int)Math.Ceiling((double)labelsAll.Count / (double)labelPageSize);

                // pageCnt was rounded up just above: 1,234 labels at 500 per page gives 1234 / 500
                // = 2.468, so 3 pages, and an empty list gives 0. Each button string starts as the
                // class attribute. Once the matching end of the range is reached it is replaced by
                // the disabled and readonly attributes, which also drops the class.
                string strBtnDisabledNext;
                strBtnDisabledNext = "class='conmas_link_button_custom'";
                // The clamp to the last page runs before the clamp to the first page. With 0 pages
                // the index first becomes 0, then 1, and both button groups end up disabled.
                // Reversing the two checks would leave the index at 0 for an empty list.
                if (pageIndex >= pageCnt)
                {
                    // A request beyond the range, for example page 7 of 3, lands on page 3 and
                    // disables the Next and Last buttons.
                    pageIndex = pageCnt;
                    strBtnDisabledNext = " disabled='disabled' readonly='readonly' ";
                }
                string strBtnDisabledPrev;
                strBtnDisabledPrev = "class='conmas_link_button_custom'";
                // A request for page 0 or below lands on page 1 and disables the First and
                // Previous buttons. With a single page, both button groups end up disabled.
                if (pageIndex <= 1)
                {
                    pageIndex = 1;
                    strBtnDisabledPrev = " disabled='disabled' readonly='readonly' ";
                }

                //高さを算出
                string topValue = "104px";
                // The panel built next is fixed at this top offset and shows
                // pageIndex-labelListSize/pageCnt(total). labelListSize is the count on the last
                // page, for example 1234 − (3 − 1) × 500 = 234 on page 3, and the full page size
                // on any other page. The search box value is attribute-encoded, and the buttons
                // call the script functions fConMasLabelSearch, fConMasPageLabel, fConMasBackLabel
                // and fConMasNextLabel.
                if(reportMode2 == ConMasManager.Models.LabelList.ReportMode.RepDataOutput) {
                    topValue = "140px";
                }

                //label表示件数
                string labelListSize = pageIndex == pageCnt ? 
                    (labelsAll.Count - (pageCnt - 1) * labelPageSize).ToString() : 
                    labelPageSize.ToString();

                // ページ数部分生成
                string hml_pageNum = "<div style='background-color:#F0F0F0; position:fixed; padding:0px; top:" + topValue + "; width:235px; text-align:center;'>"
                    + "  <div style='text-align:left;'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.SearchLabel + "</div>"
                    + "  <div style='width:100%;'>"
                    + "    <div style='float:left;'>"
                    + "      <input type='text' value='" + HttpUtility.HtmlAttributeEncode(searchString) + "' id='SearchNameLabelView' name='SearchNameLabelView' />"
                    + "    </div>"
                    + "    <div style='float:right;'>"
                    + "      <input type='submit' value='" + Wellarix.BrilaTra.Properties.IRResources.IRResource.Search + "' onclick='fConMasLabelSearch();' />"
                    + "    </div>"
                    + "    <div style='clear:both;'></div>"
                    + "  </div>"
                    + "  <div>"
                    + pageIndex.ToString() + "-" + labelListSize + "/" + pageCnt.ToString() + "(" + labelsAll.Count.ToString() + ")"
                    + "</div>"
                    + "  <div>"
                    + "    <div style='float:left; text-align:left;'>"
                    + "      <input type='submit' value='|＜' onclick='fConMasPageLabel(1);' " + strBtnDisabledPrev + " />"
                    + "      <input type='submit' value='＜' onclick='fConMasBackLabel();' " + strBtnDisabledPrev + " />"
                    + "    </div>"
                    + "    <div style='float:right; text-align:right;'>"
                    + "      <input type='submit' value='＞' onclick='fConMasNextLabel();' " + strBtnDisabledNext + " />"
                    + "      <input type='submit' value='＞|' onclick='fConMasPageLabel(" + pageCnt.ToString() + ");' " + strBtnDisabledNext + " />"
                    + "    </div>"
                    + "  </div>"
                    + "</div>";

                //ラベル部分
                foreach (Label child in labelsAll)
                {
                    // Page numbers follow the flattened order produced by KaisouToList, which is
                    // parents before their children. With 500 per page, items 1–500 get page 1 and
                    // item 501 gets page 2.
                    itemCount++;
                    child.PageNo = (int)Math.Ceiling((double)itemCount / (double)labelPageSize);
                }
                // ページ番号調整
                if (labelsAll.Exists(child => child.PageNo == pageIndex))
                {
                    // The first label numbered for this page decides the adjustment. If its parent
                    // is in labelsAll, SetParentLabelPageNo gives the parent and its ancestors
                    // this page number. SetTreeViewHtmlString nests children only under a parent
                    // that is on the current page, so this lets a page that starts inside a
                    // subtree show it under its ancestors. Example at 500 per page: label 501,
                    // whose parent is label 480, moves label 480 to page 2.
                    Label firstLabel = labelsAll.Where(child => child.PageNo == pageIndex).First();
                    // 親ラベルが存在しない場合はそのまま、親ラベルが存在し、それがページからはみ出る場合は親ラベルのページ番号を手前に持ってくる
                    if (!string.IsNullOrEmpty(firstLabel.UpperID) 
                        && labelsAll.Exists(child => child.ID == firstLabel.UpperID))
                        SetParentLabelPageNo(firstLabel, labelsAll, pageIndex);
                }

                // Every top-level label is visited even when it is off the page, because
                // SetTreeViewHtmlString still descends into the children of labels it does not
                // render.
                foreach (Label label in labels)
                {
                    html += SetTreeViewHtmlString(label, pageIndex, urlHelper);
                }
                // Trash closes the list on every page, after all the paged labels.
                html += SetTreeViewHtmlStringSingle(new Label(false,"Trash","Trash",Wellarix.BrilaTra.Properties.IRResources.IRResource.trash,Wellarix.BrilaTra.Properties.IRResources.IRResource.trash, 0, "", 0), urlHelper);
                html += "</ul>" + System.Environment.NewLine;
                MvcApplication.logger.Debug("end");
                // The paging panel goes in front of the tree markup, outside the ul, in the single
                // returned string.
                return MvcHtmlString.Create(hml_pageNum + html);
            }
        }

        #endregion

        #region ツリー編集コントロール表示

        /// <summary>
        /// 拡張メソッド ラベルツリーリスト作成
        /// 　※ラベルリストはページング検索されたものを表示する
        /// </summary>
        /// <param name="map">CommentMap</param>
        /// <param name="reportMode">モード</param>
        /// <param name="labelPageIndex">ページ番号</param>
        /// <param name="urlHelper">URL</param>
        /// <param name="searchString">検索用文字列</param>
        /// <param name="isLabelController">ラベル再起動ボタンを表示するならTrue</param>
        /// <param name="isLabelAllDisplay">全てのデータボタンを表示するならTrue</param>
        /// <returns>MvcHtmlString</returns>

        public static IHtmlString TaskLabelList(LabelList.ReportMode reportMode, int labelPageIndex, UrlHelper urlHelper, string searchString = "", bool isLabelController = true,bool isDual =false)
        {

            // Follows the same steps as the paged LabelList above, with two differences. All is
            // always emitted, because there is no isLabelAllDisplay switch. reportMode and isDual
            // are also passed to the renderers so that each onclick can name a mode-specific
            // handler.
            MvcApplication.logger.Debug("start");
            string html = string.Empty; ;
            LabelList.ReportMode reportMode2 = reportMode;
            // RepDataOutput is folded into Rep both for loading and for the mode passed to the
            // renderers, so in dual mode its handlers are named labelRep. reportMode2 keeps the
            // original value for the top offset.
            if (reportMode == ConMasManager.Models.LabelList.ReportMode.RepDataOutput)
            {
                reportMode = ConMasManager.Models.LabelList.ReportMode.Rep;
            }
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection();
                html = string.Empty;
                if (isLabelController)
                {
                    html = "<div id='sidetreecontrol' class='collapseBox'>"
                         + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedFalse + "</a> | "
                         + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedTrue  + "</a></div>"
                         + System.Environment.NewLine;
                }
                html += "<ul id='Labels' class='treeview'>" + System.Environment.NewLine;
                IsApproveLabel = true;
                List<mst_common> mstList = Common.GetMstCommon("APPROVE_LABEL", string.Empty, "DISPLAY", "");
                if (mstList != null && mstList.Count > 0 && mstList[0].com_value == "1")
                {
                    IsApproveLabel = false;
                }
                else
                {
                    IsApproveLabel = true;
                }

                LabelList globalLabelList = new LabelList(cm);
                List<Label> labels = globalLabelList.GetLabelViewList(reportMode, searchString, false, false);
                // With isDual false, the pseudo items get the plain label(id) onclick, the same
                // markup as the two-argument overload produces.
                html += SetTreeViewHtmlStringSingle(new Label(false,"All","All",Wellarix.BrilaTra.Properties.IRResources.IRResource.allData,Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, 0, "", 0), urlHelper,reportMode,isDual);
                html += SetTreeViewHtmlStringSingle(new Label(false,"NoLabel","NoLabel",Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel,Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, 0, "", 0), urlHelper,reportMode,isDual);


                //------------------------------
                // ページ数の計算
                //------------------------------
                List<Label> labelsAll = new List<Label>();
                foreach (Label label in labels)
                    globalLabelList.KaisouToList(label, ref labelsAll);

                int itemCount = 0;
                int pageIndex = labelPageIndex;
                int labelPageSize = 500;

                // 1ページの最大表示件数を取得
                string strLabelPageSize = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "PAGE_SIZE", "");
                // As in LabelList, a missing or non-numeric PAGE_SIZE setting falls back to 500.
                if (!int.TryParse(strLabelPageSize, out labelPageSize))
                    labelPageSize = 500;

                // ページ数(小数点切り上げ)
                int pageCnt = (int)Math.Ceiling((double)labelsAll.Count / (double)labelPageSize);

                string strBtnDisabledNext;
                strBtnDisabledNext = "class='conmas_link_button_custom'";
                // Uses the same clamping order as LabelList: the last page is checked first, then
                // the first page. An empty tree therefore ends on page 1 with both button groups
                // disabled.
                if (pageIndex >= pageCnt)
                {
                    pageIndex = pageCnt;
                    strBtnDisabledNext = " disabled='disabled' readonly='readonly' ";
                }
                string strBtnDisabledPrev;
                strBtnDisabledPrev = "class='conmas_link_button_custom'";
                if (pageIndex <= 1)
                {
                    pageIndex = 1;
                    strBtnDisabledPrev = " disabled='disabled' readonly='readonly' ";
                }
                //高さを算出
                string topValue = "104px";
                // Only RepDataOutput moves the fixed panel down to 140px.
                if(reportMode2 == ConMasManager.Models.LabelList.ReportMode.RepDataOutput) {
                    topValue = "140px";
                }


                //label表示件数
                string labelListSize = pageIndex == pageCnt ? 
                    (labelsAll.Count - (pageCnt - 1) * labelPageSize).ToString() : 
                    labelPageSize.ToString();

                // ページ数部分生成
                string hml_pageNum = "<div style='background-color:#F0F0F0; position:fixed; padding:0px; top:" + topValue + "; width:235px; text-align:center;'>"
                    + "  <div style='text-align:left;'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.SearchLabel + "</div>"
                    + "  <div style='width:100%;'>"
                    + "    <div style='float:left;'>"
                    + "      <input type='text' value='" + HttpUtility.HtmlAttributeEncode(searchString) + "' id='SearchNameLabelView' name='SearchNameLabelView' />"
                    + "    </div>"
                    + "    <div style='float:right;'>"
                    + "      <input type='submit' value='" + Wellarix.BrilaTra.Properties.IRResources.IRResource.Search + "' onclick='fConMasLabelSearch();' />"
                    + "    </div>"
                    + "    <div style='clear:both;'></div>"
                    + "  </div>"
                    + "  <div>"
                    + pageIndex.ToString() + "-" + labelListSize + "/" + pageCnt.ToString() + "(" + labelsAll.Count.ToString() + ")"
                    + "</div>"
                    + "  <div>"
                    + "    <div style='float:left; text-align:left;'>"
                    + "      <input type='submit' value='|＜' onclick='fConMasPageLabel(1);' " + strBtnDisabledPrev + " />"
                    + "      <input type='submit' value='＜' onclick='fConMasBackLabel();' " + strBtnDisabledPrev + " />"
                    + "    </div>"
                    + "    <div style='float:right; text-align:right;'>"
                    + "      <input type='submit' value='＞' onclick='fConMasNextLabel();' " + strBtnDisabledNext + " />"
                    + "      <input type='submit' value='＞|' onclick='fConMasPageLabel(" + pageCnt.ToString() + ");' " + strBtnDisabledNext + " />"
                    + "    </div>"
                    + "  </div>"
                    + "</div>";

                //ラベル部分
                foreach (Label child in labelsAll)
                {
                    itemCount++;
                    // Page numbers follow the flattened order. Items 1 to labelPageSize go on page
                    // 1, and so on.
                    child.PageNo = (int)Math.Ceiling((double)itemCount / (double)labelPageSize);
                }
                // ページ番号調整
                if (labelsAll.Exists(child => child.PageNo == pageIndex))
                {
                    // Same ancestor adjustment as in LabelList, applied to the first label on the
                    // clamped page.
                    Label firstLabel = labelsAll.Where(child => child.PageNo == pageIndex).First();
                    // 親ラベルが存在しない場合はそのまま、親ラベルが存在し、それがページからはみ出る場合は親ラベルのページ番号を手前に持ってくる
                    if (!string.IsNullOrEmpty(firstLabel.UpperID) 
                        && labelsAll.Exists(child => child.ID == firstLabel.UpperID))
                        SetParentLabelPageNo(firstLabel, labelsAll, pageIndex);
                }

                foreach (Label label in labels)
                {
                    // reportMode here is already Rep for RepDataOutput, and isDual decides whether
                    // the onclick is label(id) or label plus the mode name.
                    html += SetTreeViewHtmlString(label, pageIndex, urlHelper,reportMode,isDual);
                }
                // Trash is rendered with the same dual-mode handler naming as All and NoLabel.
                html += SetTreeViewHtmlStringSingle(new Label(false,"Trash","Trash",Wellarix.BrilaTra.Properties.IRResources.IRResource.trash,Wellarix.BrilaTra.Properties.IRResources.IRResource.trash, 0, "", 0), urlHelper, reportMode, isDual);
                html += "</ul>" + System.Environment.NewLine;
                MvcApplication.logger.Debug("end");
                // The fixed paging panel comes first and the tree follows, as in LabelList.
                return MvcHtmlString.Create(hml_pageNum + html);
            }
        }

        #endregion

        #region ツリー編集コントロール表示

        /// <summary>
        /// ラベルをコントロールするツリービューのHTML作成（ページング処理有）
        /// </summary>
        /// <param name="mode">日本語:モード。</param>
        /// <param name="labelPageIndex">日本語:ページ番号。</param>
        /// <param name="isLink">日本語:リンクの有効。</param>
        /// <param name="urlHelper">日本語:URLヘルパー。</param>
        /// <param name="selectId">日本語:選択された要素。</param>
        /// <param name="searchString">日本語:ラベル検索文字列。</param>
        /// <returns>日本語:ツリービューのHTML情報。</returns>

        public static IHtmlString LabelManagerList(LabelList.ReportMode reportMode, int labelPageIndex, bool isLink, UrlHelper urlHelper, string selectedId = "", string searchString = "")
        {
            // Unlike the two builders above, this one emits no All, NoLabel or Trash pseudo
            // labels, reads no approval setting, uses the ids sidetreecontrol2 and LabelMaster,
            // and renders through SetLabelManagerViewHtmlString so that each item can be a Details
            // link. reportMode is used as given, with no mapping of RepDataOutput.
            MvcApplication.logger.Debug("start");
            string html = string.Empty;
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection();

                // The collapse links are always included here, because there is no
                // isLabelController switch.
                html = "<div id='sidetreecontrol2' class='collapseBox'>"
                     + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedFalse + "</a> | "
                     + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedTrue  + "</a></div>"
                     + System.Environment.NewLine;
                html += "<ul id='LabelMaster' class='treeview'>" + System.Environment.NewLine;

                LabelList globalLabelList = new LabelList(cm);
                // Passes true as the third argument to GetLabelViewList, where the user-facing
                // tree builders pass false.
                List<Label> labels = globalLabelList.GetLabelViewList(reportMode, searchString, true, false);

                //------------------------------
                // ページ数の計算
                //------------------------------
                List<Label> labelsAll = new List<Label>();
                foreach (Label label in labels)
                    globalLabelList.KaisouToList(label, ref labelsAll);

                int itemCount = 0;
                int pageIndex = labelPageIndex;
                int labelPageSize = 500;

                // 1ページの最大表示件数を取得
                string strLabelPageSize = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "PAGE_SIZE", "");
                // Same PAGE_SIZE fallback to 500 as in the other paged builders.
                if (!int.TryParse(strLabelPageSize, out labelPageSize))
                    labelPageSize = 500;

                // ページ数(小数点切り上げ)
                int pageCnt = (int)Math.Ceiling((double)labelsAll.Count / (double)labelPageSize);

                string strBtnDisabledNext;
                strBtnDisabledNext = "class='conmas_link_button_custom'";
                // Here page index 0 is treated as page 1 before clamping. The other list builders
                // rely on the clamp alone.
                if (pageIndex == 0) pageIndex = 1;
                // For an empty tree pageCnt is 0, so this sets pageIndex to 0 and the next check
                // brings it back to 1.
                if (pageIndex >= pageCnt)
                {
                    pageIndex = pageCnt;
                    strBtnDisabledNext = " disabled='disabled' readonly='readonly' ";
                }
                string strBtnDisabledPrev;
                strBtnDisabledPrev = "class='conmas_link_button_custom'";
                if (pageIndex <= 1)
                {
                    pageIndex = 1;
                    strBtnDisabledPrev = " disabled='disabled' readonly='readonly' ";
                }

                //label表示件数
                string labelListSize = pageIndex == pageCnt ? 
                    (labelsAll.Count - (pageCnt - 1) * labelPageSize).ToString() : 
                    labelPageSize.ToString();

                // ページ数部分生成
                string hml_pageNum = "<div style='padding:3px; width:290px; text-align:center; float:left; height:90px;'>"
                    + "  <div style='text-align:left;'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.SearchLabel + "</div>"
                    + "  <div style='width:100%;'>"
                    + "    <div style='float:left;'>"
                    + "      <input type='text' value='" + HttpUtility.HtmlAttributeEncode(searchString) + "' id='SearchNameLabelView' name='SearchNameLabelView' style='width:190px;' />"
                    + "    </div>"
                    + "    <div style='float:right;'>"
                    + "      <input type='submit' value='" + Wellarix.BrilaTra.Properties.IRResources.IRResource.Search + "' onclick='fConMasLabelSearch();' />"
                    + "    </div>"
                    + "    <div style='clear:both;'></div>"
                    + "  </div>"
                    + "  <div>"
                    + pageIndex.ToString() + "-" + labelListSize + "/" + pageCnt.ToString() + "(" + labelsAll.Count.ToString() + ")"
                    + "</div>"
                    + "  <div>"
                    + "    <div style='float:left; text-align:left;'>"
                    + "      <input type='submit' value='|＜' onclick='fConMasPageLabel(1);' " + strBtnDisabledPrev + " />"
                    + "      <input type='submit' value='＜' onclick='fConMasBackLabel();' " + strBtnDisabledPrev + " />"
                    + "    </div>"
                    + "    <div style='float:right; text-align:right;'>"
                    + "      <input type='submit' value='＞' onclick='fConMasNextLabel();' " + strBtnDisabledNext + " />"
                    + "      <input type='submit' value='＞|' onclick='fConMasPageLabel(" + pageCnt.ToString() + ");' " + strBtnDisabledNext + " />"
                    + "    </div>"
                    + "  </div>"
                    + "</div>"
                    + "<div style='clear:both;'></div>";

                //ラベル部分
                foreach (Label child in labelsAll)
                {
                    // Page numbers follow the flattened order, as in the other paged builders.
                    itemCount++;
                    child.PageNo = (int)Math.Ceiling((double)itemCount / (double)labelPageSize);
                }
                // ページ番号調整
                if (labelsAll.Exists(child => child.PageNo == pageIndex))
                {
                    // Same ancestor adjustment, so a page that begins inside a subtree still shows
                    // its parents.
                    Label firstLabel = labelsAll.Where(child => child.PageNo == pageIndex).First();
                    // 親ラベルが存在しない場合はそのまま、親ラベルが存在し、それがページからはみ出る場合は親ラベルのページ番号を手前に持ってくる
                    if (!string.IsNullOrEmpty(firstLabel.UpperID) 
                        && labelsAll.Exists(child => child.ID == firstLabel.UpperID))
                        SetParentLabelPageNo(firstLabel, labelsAll, pageIndex);
                }
                foreach (Label label in labels)
                {
                    // Each top-level label is rendered with the clamped pageIndex, so the Details
                    // links carry the page actually shown rather than the one requested.
                    html += SetLabelManagerViewHtmlString(label, pageIndex, reportMode, isLink, urlHelper,
                        selectedId,
                        searchString);     // 検索文字列も付加 
                }
                // The panel here floats left and is followed by a clearing div, instead of being
                // fixed as in the user-facing tree.
                html += "</ul>" + System.Environment.NewLine;
                MvcApplication.logger.Debug("end");
                return MvcHtmlString.Create(hml_pageNum + html);
            }
        }

        #endregion

        #region ツリー編集コントロール表示

        /// <summary>
        /// 拡張メソッド ラベルツリーリスト作成（Master画面用）
        /// </summary>
        /// <param name="reportMode">日本語:レポートモード。</param>
        /// <param name="labelPageIndex">日本語:ページ番号。</param>
        /// <param name="urlHelper">日本語:URLヘルパー</param>
        /// <param name="searchString">日本語:検索文字列。</param>
        /// <param name="inputType">日本語:入力タイプ。</param>
        /// <param name="labelId">日本語:ラベルID。</param>
        /// <returns>日本語:HTML情報。</returns>

        public static IHtmlString LabelSelectList(LabelList.ReportMode reportMode, int labelSelectPageIndex, UrlHelper urlHelper, string searchString = "", string inputType = "checkbox", string labelId = "",bool excludeBinderLabel=false)
        {
            // Builds a flat picker list rather than a tree. The ul has neither the treeview class
            // nor an id, a subtree under a given labelId can be excluded, and each item becomes a
            // checkbox or a select button through SetLabelSelectViewHtmlString. The paging panel
            // has the id conmasLabelSelectWindow and its own search box,
            // SearchNameLabelSelectView.
            MvcApplication.logger.Debug("start");
            string html = string.Empty;
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection();
                // The outer ul is fixed at 280px wide, the same width as the paging panel above
                // it.
                html = "<ul style='width:280px;'>" + System.Environment.NewLine;

                LabelList globalLabelList = new LabelList(cm);
                // excludeBinderLabel is passed through as the fourth argument. The other paged
                // builders always pass false there.
                List<Label> labels = globalLabelList.GetLabelViewList(reportMode, searchString, true,excludeBinderLabel);

                //------------------------------
                // ページ数の計算
                //------------------------------
                List<Label> filetredLabels = new List<Label>();
                if (!string.IsNullOrEmpty(labelId))
                {
                    foreach (Label filterChild in labels)
                    {
                        // IdPath is split on Common.PATH_SEPARATE. A top-level label whose path
                        // contains labelId is left out together with its subtree. Only the entries
                        // of labels are checked at this step, not their children.
                        if (filterChild.IdPath.ToString().Split(Common.PATH_SEPARATE.ToCharArray()).Contains(labelId))
                            continue;
                        // Example: with labelId "7", a top-level label whose IdPath splits into 3,
                        // 7 and 12 is skipped, and one whose path splits into 3 and 9 is kept.
                        // Split treats each character of PATH_SEPARATE as a separator on its own.
                        filetredLabels.Add(filterChild);
                    }
                }
                else filetredLabels = labels;


                // Only the kept labels are flattened, so the page count and the totals leave out
                // the skipped subtrees.
                List<Label> labelsAll = new List<Label>();
                foreach (Label label in filetredLabels)
                    globalLabelList.KaisouToList(label, ref labelsAll);


                int itemCount = 0;
                int pageIndex = labelSelectPageIndex;
                int labelPageSize = 500;

                // 1ページの最大表示件数を取得
                string strLabelPageSize = ConMasUtility.GetMstCommonValue(cm, "LABEL_SETTING", "PAGE_SIZE", "");
                // Same PAGE_SIZE fallback to 500.
                if (!int.TryParse(strLabelPageSize, out labelPageSize))
                    labelPageSize = 500;

                // ページ数(小数点切り上げ)
                int pageCnt = (int)Math.Ceiling((double)labelsAll.Count / (double)labelPageSize);

                string strBtnDisabledNext;
                strBtnDisabledNext = "class='conmas_link_button_custom'";
                // Page index 0 is treated as page 1 here as well, before the two clamps run.
                if (pageIndex == 0) pageIndex = 1;
                if (pageIndex >= pageCnt)
                {
                    pageIndex = pageCnt;
                    strBtnDisabledNext = " disabled='disabled' readonly='readonly' ";
                }
                string strBtnDisabledPrev;
                strBtnDisabledPrev = "class='conmas_link_button_custom'";
                if (pageIndex <= 1)
                {
                    pageIndex = 1;
                    strBtnDisabledPrev = " disabled='disabled' readonly='readonly' ";
                }

                //label表示件数
                string labelListSize = pageIndex == pageCnt ? 
                    (labelsAll.Count - (pageCnt - 1) * labelPageSize).ToString() : 
                    labelPageSize.ToString();

                // ページ数部分生成
                string hml_pageNum = "<div id='conmasLabelSelectWindow' style='padding:2px; width:280px; text-align:center; float:left; height:80px;'>"
                    + "  <div style='width:100%;'>"
                    + "    <div style='float:left;'>"
                    + "      <input type='text' value='" + HttpUtility.HtmlAttributeEncode(searchString) + "' id='SearchNameLabelSelectView' name='SearchNameLabelSelectView' style='width:190px;' />"
                    + "    </div>"
                    + "    <div style='float:right;'>"
                    + "      <input type='submit' value='" + Wellarix.BrilaTra.Properties.IRResources.IRResource.Search + "' onclick='fConMasLabelSearch();' />"
                    + "    </div>"
                    + "    <div style='clear:both;'></div>"
                    + "  </div>"
                    + "  <div>"
                    + pageIndex.ToString() + "-" + labelListSize + "/" + pageCnt.ToString() + "(" + labelsAll.Count.ToString() + ")"
                    + "</div>"
                    + "  <div>"
                    + "    <div style='float:left; text-align:left;'>"
                    + "      <input type='submit' value='|＜' onclick='fConMasPageLabel(1);' " + strBtnDisabledPrev + " />"
                    + "      <input type='submit' value='＜' onclick='fConMasBackLabel();' " + strBtnDisabledPrev + " />"
                    + "    </div>"
                    + "    <div style='float:right; text-align:right;'>"
                    + "      <input type='submit' value='＞' onclick='fConMasNextLabel();' " + strBtnDisabledNext + " />"
                    + "      <input type='submit' value='＞|' onclick='fConMasPageLabel(" + pageCnt.ToString() + ");' " + strBtnDisabledNext + " />"
                    + "    </div>"
                    + "  </div>"
                    + "</div>"
                    + "<div style='clear:both;'></div>";

                //ラベル部分
                foreach (Label child in labelsAll)
                {
                    itemCount++;
                    // Page numbers follow the flattened order of the filtered list.
                    child.PageNo = (int)Math.Ceiling((double)itemCount / (double)labelPageSize);
                }
                // ページ番号調整
                if (labelsAll.Exists(child => child.PageNo == pageIndex))
                {
                    // Same ancestor adjustment as in the other paged builders.
                    Label firstLabel = labelsAll.Where(child => child.PageNo == pageIndex).First();
                    // 親ラベルが存在しない場合はそのまま、親ラベルが存在し、それがページからはみ出る場合は親ラベルのページ番号を手前に持ってくる
                    if (!string.IsNullOrEmpty(firstLabel.UpperID) 
                        && labelsAll.Exists(child => child.ID == firstLabel.UpperID))
                        SetParentLabelPageNo(firstLabel, labelsAll, pageIndex);
                }


                // The tree is built from the filtered list, so the page numbers and the rendered
                // labels come from the same set.
                foreach (Label label in filetredLabels)
                {
                    // inputType is passed down unchanged to every level, so the whole list uses
                    // one input form.
                    html += SetLabelSelectViewHtmlString(label, pageIndex, reportMode, urlHelper, searchString, inputType);
                }
                html += "</ul>" + System.Environment.NewLine;
                MvcApplication.logger.Debug("end");
                // The panel and the list come back as one string, with the panel first.
                return MvcHtmlString.Create(hml_pageNum + html);
            }
        }

        #endregion

        #region ラベル一覧クラス 非公開メソッド

        /// <summary>
        /// 指定ラベルからツリーをさかのぼりラベル一覧画面で表示されるプロパティを参照した時ページ番号をそのページにする
        /// </summary>
        /// <param name="label"></param>
        /// <param name="labelList"></param>

        private static void SetParentLabelPageNo(Label label, List<Label> labelList, int pageNo)
        {
            // First() throws if the parent is not in the list, so every caller checks with Exists
            // before calling. The recursion stops at a label whose UpperID is empty or whose
            // parent is not in the flattened list.
            Label parentLabel = labelList.Where(child => child.ID == label.UpperID).First();
            // Example: for a chain A > B > C where C is the first label of page 3, B and then A
            // get PageNo 3. The labels are changed in place, so the new numbers hold for the rest
            // of this request's rendering.
            parentLabel.PageNo = pageNo;
            if (!string.IsNullOrEmpty(parentLabel.UpperID) && labelList.Exists(child => child.ID == parentLabel.UpperID))
                SetParentLabelPageNo(parentLabel, labelList, pageNo);
        }

        #endregion


        #region ツリー編集コントロール表示

        public static IHtmlString LabelRepMasterList(List<Label> labels, UrlHelper urlHelper)
        {
            // IsLink false makes kaisou render master items as javascript:void(0) anchors that
            // carry the label ID in their name. In that branch mode never reaches the output, so
            // the four non-link variants produce the same markup for the same labels.
            IsLink = false;
            return LabelMasterList(labels, ListMode.Rep,urlHelper);
        }

        public static IHtmlString LabelDefMasterList(List<Label> labels, UrlHelper urlHelper)
        {
            // Def variant of the non-link master list. Its output differs from the Rep variant
            // only if the labels differ.
            IsLink = false;
            return LabelMasterList(labels, ListMode.Def, urlHelper);
        }

        public static IHtmlString LabelComLIbMasterList(List<Label> labels, UrlHelper urlHelper)
        {
            // ComLIb variant of the non-link master list. The mode is not written into the output.
            IsLink = false;
            return LabelMasterList(labels, ListMode.ComLIb, urlHelper);
        }
        public static IHtmlString LabelRepLIbMasterList(List<Label> labels, UrlHelper urlHelper)
        {
            // RepLIb variant of the non-link master list. The mode is not written into the output.
            IsLink = false;
            return LabelMasterList(labels, ListMode.RepLIb, urlHelper);
        }

        /// <summary>
        /// Thread-static field, so each thread keeps its own value.
        /// LabelList and LabelMasterList overwrite it on each call, and kaisou reads it afterwards.
        /// </summary>
        [ThreadStatic]
        private static bool IsApproveLabel = true;
        public static IHtmlString LabelRepMasterList2(List<Label> labels, UrlHelper urlHelper, int selectLabelId)
        {
            // Both thread-static values must be set before LabelMasterList starts the recursion,
            // because kaisou reads them instead of taking them as arguments. The Details links of
            // this variant carry mode=Rep.
            SelectedLabelId = selectLabelId;
            IsLink = true;
            return LabelMasterList(labels, ListMode.Rep, urlHelper);
        }

        public static IHtmlString LabelDefMasterList2(List<Label> labels, UrlHelper urlHelper, int selectLabelId)
        {
            // Same as the Rep variant, but the Details links carry mode=Def.
            SelectedLabelId = selectLabelId;
            IsLink = true;
            return LabelMasterList(labels, ListMode.Def, urlHelper);
        }

        public static IHtmlString LabelComLIbMasterList2(List<Label> labels, UrlHelper urlHelper, int selectLabelId)
        {
            // Same as the Rep variant, but the Details links carry mode=ComLIb.
            SelectedLabelId = selectLabelId;
            IsLink = true;
            return LabelMasterList(labels, ListMode.ComLIb, urlHelper);
        }

        public static IHtmlString LabelRepLIbMasterList2(List<Label> labels, UrlHelper urlHelper, int selectLabelId)
        {
            // Same as the Rep variant, but the Details links carry mode=RepLIb.
            SelectedLabelId = selectLabelId;
            IsLink = true;
            return LabelMasterList(labels, ListMode.RepLIb, urlHelper);
        }

        /// <summary>
        /// Thread-static, so each thread keeps its own value. Only the *MasterList2 and LabelCustomMasterList(…,
        /// selectLabelId) overloads set it. kaisou compares it as a string with label.ID to mark
        /// the current entry.
        /// </summary>
        [ThreadStatic]
        private static int SelectedLabelId = -1;
        /// <summary>
        /// Thread-static, so each thread keeps its own value. Every public master-list entry point assigns it
        /// before calling LabelMasterList, so its value only matters for the call that just set it.
        /// </summary>
        [ThreadStatic]
        private static bool IsLink = false;

        /// <summary>
        /// Stores the selected id, then hands off to the overload below, which assigns IsLink again
        /// from the same argument.
        /// </summary>
        public static IHtmlString LabelCustomMasterList(List<Label> labels, LabelList.ReportMode reportMode, UrlHelper urlHelper, bool isLink, int selectLabelId)
        {
            SelectedLabelId = selectLabelId;
            IsLink = isLink;
            return LabelCustomMasterList(labels, reportMode, urlHelper, isLink);
        }
        /// <summary>
        /// This overload does not touch SelectedLabelId, so kaisou reads whatever value was last
        /// stored on this thread.
        /// </summary>
        public static IHtmlString LabelCustomMasterList(List<Label> labels, LabelList.ReportMode reportMode, UrlHelper urlHelper, bool isLink=false)
        {
            IsLink = isLink;
            ListMode mode;
            // Any mode other than ComMas is rendered as RepMas.
            if (reportMode == ConMasManager.Models.LabelList.ReportMode.ComMas)
            {
                // Example: ReportMode.ComMas gives mode=ComMas in the Details links, while Rep,
                // Def or any other mode gives mode=RepMas.
                mode = ListMode.ComMas;
            }
            else
            {
                mode = ListMode.RepMas;
            }
            return LabelMasterList(labels, mode, urlHelper);
        }

        /// <summary>
        /// ラベル一覧HTML作成
        /// </summary>
        /// <param name="labels">ラベル一覧情報</param>
        /// <param name="mode">リストモード</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>ラベル一覧HTML</returns>

        private static IHtmlString LabelMasterList(List<Label> labels, ListMode mode, UrlHelper urlHelper)
        {
            // The collapse links and the 'LabelMaster' ul are emitted even when labels is null,
            // which yields an empty tree.
            string kh = "<div id='sidetreecontrol' class='collapseBox'>"
                + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedFalse + "</a> | "
                + "<a href='?#'>" + Wellarix.BrilaTra.Properties.IRResources.IRResource.CollapsedTrue  + "</a></div>"
                + System.Environment.NewLine;

            kh += "<ul id='LabelMaster' class='treeview'>" + System.Environment.NewLine;

            // Master screens always hide the approval labels and the All/NoLabel/Trash pseudo
            // labels, whatever the settings say.
            IsApproveLabel = false;
            // Both flags are overwritten here, so an earlier LabelList call on the same thread has
            // no effect on master rendering.
            IsDisableSystemLabel = true;

            if (labels != null)
            {
                // Top-level labels with an AutoLabelName are skipped here as well as among
                // children.
                foreach (Label label in labels.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    // isMaster true makes kaisou build master-style items, and IsLink then decides
                    // their link form.
                    kh += kaisou(label, mode, urlHelper, true);
                }
            }

            kh += "</ul>" + System.Environment.NewLine;
            return MvcHtmlString.Create(kh);
        }

        /// <summary>
        /// Thread-static, so each thread keeps its own value. LabelList sets it to false and LabelMasterList sets
        /// it to true before kaisou reads it.
        /// </summary>
        [ThreadStatic]
        private static bool IsDisableSystemLabel = false;

        #endregion

        #region ツリー編集コントロール表示

        /// <summary>
        /// 階層構造のラベルツリーリストを再帰にて作成（ラベル一覧画面用に枝も作る）
        /// </summary>
        /// <param name="label">ラベル情報</param>
        /// <param name="mode">リストモード</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <param name="isMaster">マスタラベル表示ならTrue</param>
        /// <returns>日本語:<階層構造のツリー、リスト情報/returns>

        private static string kaisou(Label label, ListMode mode, UrlHelper urlHelper, bool isMaster = false)
        {
            // Returns the li for this label with its nested children, or an empty string when the
            // label is filtered out.
            string kh = "";
            // Both flags are static fields that the calling list builder sets just before this
            // recursion. IsApproveLabel false hides the four approval-workflow labels.
            // IsDisableSystemLabel true hides the pseudo labels Trash, All and NoLabel. A hidden
            // label also drops its whole subtree, because the method returns before recursing into
            // children.
            if ((!IsApproveLabel && (label.ID == "Approve" || label.ID == "Applicant" || label.ID == "Remand" || label.ID == "Charge"))
                ||(IsDisableSystemLabel && (label.ID == "Trash" || label.ID == "All" || label.ID == "NoLabel"))
                )
            {
                return kh;
            }

            string strIcon = string.Empty;

            // Approval labels get a fixed status image chosen by their ID and ignore IconId. In
            // every branch, the quote that closes the src attribute is part of the path string
            // handed to urlHelper.Content, and the alt text is built from the ID or the IconId.
            if (label.ID.Equals("Approve"))
            {
                strIcon = "<img src='" + urlHelper.Content("~/Content/ConMas/images/grid/grid_status_5.png'") + " alt='[label" + label.ID + "]' class='labelPictureSize' /> ";
            }
            else if (label.ID.Equals("Applicant"))
            {
                strIcon = "<img src='" + urlHelper.Content("~/Content/ConMas/images/grid/grid_status_3.png'") + " alt='[label" + label.ID + "]' class='labelPictureSize' /> ";
            }
            else if (label.ID.Equals("Remand"))
            {
                strIcon = "<img src='" + urlHelper.Content("~/Content/ConMas/images/grid/grid_status_4.png'") + " alt='[label" + label.ID + "]' class='labelPictureSize' /> ";
            }
            else if (label.ID.Equals("Charge"))
            {
                strIcon = "<img src='" + urlHelper.Content("~/Content/ConMas/images/grid/grid_status_7.png'") + " alt='[label" + label.ID + "]' class='labelPictureSize' /> ";
            }
            else
            {
                // Example: IconId 3 gives ~/Content/ConMas/images/function/label_icon_3.png,
                // resolved by urlHelper.Content, with alt '[label3]'. IconId 0 gives no image at
                // all.
                strIcon = label.IconId == 0 ? string.Empty : 
                    "<img src='" + urlHelper.Content("~/Content/ConMas/images/function/label_icon_" + label.IconId.ToString() + ".png'") + " alt='[label" + label.IconId.ToString() + "]' class='labelPictureSize' /> ";
            }
            
            // Master items are either links to the Details editor (IsLink true) or inert anchors
            // (IsLink false). Non-master items have /InputReport as the href and call label(id) on
            // click.
            if (isMaster)
            {
                string strStyle = string.Empty;
                if (IsLink)
                {

                    if (label.ID == SelectedLabelId.ToString())
                        strStyle = "class='current'";
                    // The Details link carries the list mode name, for example mode=Def, so the
                    // edit screen knows which kind of label it is editing.
                    kh += "<li><a href='" + urlHelper.Content("~/Label/Details?mode=" + mode.ToString() + "&id=" + label.ID + "&act=edit") + "' " + strStyle + ">" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
                }
                else
                {
                    // The inert anchor keeps the label ID in its name attribute and the encoded
                    // name as its text. No click handler is attached here.
                    kh += "<li><a href='javascript:void(0)' name='" + label.ID + "'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
                }
            }
            else
                kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
            // The nested ul is opened whenever label.child has entries. If the AutoLabelName
            // filter then skips all of them, the ul stays empty.
            if (label.child.Any() == true)
            {
                kh += System.Environment.NewLine;
                kh += "<ul class='rank0'>" + System.Environment.NewLine;
                foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    // mode and isMaster pass down unchanged, so a whole tree renders in one style.
                    // The thread-static flags are read again at each level.
                    kh += kaisou(child, mode, urlHelper, isMaster);
                }
                kh += "</ul>" + System.Environment.NewLine;
            }
            // The li is closed after any nested list, so children sit inside their parent's li.
            kh += "</li>" + System.Environment.NewLine;
            return kh;
        }

        /// <summary>
        /// 階層構造のラベルツリーリストを再帰にて作成
        /// </summary>
        /// <remarks>
        /// なぜかコンテンツを使った方法でやるとページング検索でforeach文で時間がかかかりすぎて対応できないため、
        /// 返却ラベルを検索してstringを作成する方法にした。
        /// この方法でいつ倍ぐらいスピードが速くなった
        /// </remarks>
        /// 
        /// <param name="label">ラベル情報</param>
        /// <param name="pageNo">日本語:ページ番号。</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>日本語:<階層構造のツリー、リスト情報/returns>

        private static string SetTreeViewHtmlString(Label label, int pageNo, UrlHelper urlHelper)
        {
            // A label on the page returns its own li, which contains any of its children that are
            // also on the page. A label off the page contributes only the markup of its
            // descendants on the page, and those appear at the level of the nearest rendered
            // ancestor. Example: with parent P on page 1 and its child C on page 2, page 2 shows C
            // at the top level unless the ancestor adjustment moved P to page 2.
            string kh = "";

            // ページ内に該当するラベルの場合は展開
            if (label.PageNo == pageNo)
            {
                string strIcon = string.Empty;
                strIcon = label.IconId == 0 ? string.Empty : 
                    "<img src='" + urlHelper.Content("~/Content/ConMas/images/function/label_icon_" + label.IconId.ToString() + ".png'") + " alt='[label" + label.IconId.ToString() + "]' class='labelPictureSize' /> ";

                // This renderer reads no approval or system-label flags and shows each label on
                // the page with its own IconId icon.
                kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
                if (label.child.Any() == true)
                {
                    kh += System.Environment.NewLine;
                    kh += "<ul class='rank0'>" + System.Environment.NewLine;

                    // Children with a non-empty AutoLabelName are never rendered or visited, even
                    // when their parent is on the page. The same filter applies in the other
                    // recursive builders.
                    foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                    {
                        // pageNo is passed down unchanged, so every level is compared against the
                        // same page.
                        kh += SetTreeViewHtmlString(child, pageNo, urlHelper);
                    }

                    kh += "</ul>" + System.Environment.NewLine;
                }
                kh += "</li>" + System.Environment.NewLine;
                return kh;
            }
            else
            {
                // 配置しないツリーも、枝の配置判定はおこなう
                foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    kh += SetTreeViewHtmlString(child, pageNo, urlHelper);
                }

                // 配置しないツリーの部分は空で返却
                return kh;
            }
        }

        /// <summary>
        /// 階層構造のラベルツリーリストを再帰にて作成
        /// </summary>
        /// <remarks>
        /// なぜかコンテンツを使った方法でやるとページング検索でforeach文で時間がかかかりすぎて対応できないため、
        /// 返却ラベルを検索してstringを作成する方法にした。
        /// この方法でいつ倍ぐらいスピードが速くなった
        /// </remarks>
        /// 
        /// <param name="label">ラベル情報</param>
        /// <param name="pageNo">日本語:ページ番号。</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>日本語:<階層構造のツリー、リスト情報/returns>

        private static string SetTreeViewHtmlString(Label label, int pageNo, UrlHelper urlHelper,LabelList.ReportMode mode,bool isDual=false)
        {
            // Works like the overload above, but adds the dual-mode handler naming.
            string kh = "";

            // ページ内に該当するラベルの場合は展開
            if (label.PageNo == pageNo)
            {
                string strIcon = string.Empty;
                strIcon = label.IconId == 0 ? string.Empty : 
                    "<img src='" + urlHelper.Content("~/Content/ConMas/images/function/label_icon_" + label.IconId.ToString() + ".png'") + " alt='[label" + label.IconId.ToString() + "]' class='labelPictureSize' /> ";

                if (isDual)
                {
                    // In dual mode the handler name has the mode name appended, for example
                    // labelRep or labelDef, so two trees on one page can call separate handlers.
                    kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label"+mode.ToString()+"(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";

                }else{
                    // Without isDual, the markup equals that of the three-argument overload.
                    kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";

                }
                if (label.child.Any() == true)
                {
                    kh += System.Environment.NewLine;
                    kh += "<ul class='rank0'>" + System.Environment.NewLine;

                    foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                    {
                        // mode and isDual pass down, so every level names the same handler.
                        kh += SetTreeViewHtmlString(child, pageNo, urlHelper, mode, isDual);
                    }

                    kh += "</ul>" + System.Environment.NewLine;
                }
                kh += "</li>" + System.Environment.NewLine;
                return kh;
            }
            else
            {
                // 配置しないツリーも、枝の配置判定はおこなう
                foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    kh += SetTreeViewHtmlString(child, pageNo, urlHelper,mode,isDual);
                }

                // 配置しないツリーの部分は空で返却
                return kh;
            }
        }

        /// <summary>
        /// ラベルをコントロールするツリービューのHTML作成（ページング処理有）
        /// </summary>
        /// <remarks>
        /// なぜかコンテンツを使った方法でやるとページング検索でforeach文で時間がかかかりすぎて対応できないため、
        /// 返却ラベルを検索してstirngを作成する方法にした。
        /// この方法でいつ倍ぐらいスピードが速くなった
        /// </remarks>
        /// 
        /// <param name="label"></param>
        /// <param name="pageNo"></param>
        /// <param name="helper"></param>
        /// <param name="isLinkId"></param>
        /// <returns></returns>

        private static string SetLabelManagerViewHtmlString(Label label, int pageNo, LabelList.ReportMode mode, bool isLink, UrlHelper urlHelper, string selectId = "",string searchLabelName = "")
        {
            // Uses the same page filtering as SetTreeViewHtmlString. Each item is either a Details
            // link or an inert anchor, and the current item is found by comparing its ID with
            // selectId.
            string kh = "";

            // ページ内に該当するラベルの場合は展開
            if (label.PageNo == pageNo)
            {

                string strIcon = string.Empty;
                strIcon = label.IconId == 0 ? string.Empty : 
                    "<img src='" + urlHelper.Content("~/Content/ConMas/images/function/label_icon_" + label.IconId.ToString() + ".png'") + " alt='[label" + label.IconId.ToString() + "]' class='labelPictureSize' /> ";
                string strStyle = string.Empty;
                if (isLink)
                {
                    // Example: ID "12" on page 2 in Rep mode with the search text "a b" links to
                    // ~/Label/Details?mode=Rep&id=12&act=edit&LabelPageIndex=2&SearchLabelName=a+b,
                    // resolved by urlHelper.Content. HttpUtility.UrlEncode writes the space as +.
                    if (label.ID == selectId.ToString())
                        strStyle = "class='current'";
                    // The page index and the URL-encoded search text are passed along so the list
                    // can be restored after returning from the Details screen.
                    kh += "<li><a href='" + urlHelper.Content("~/Label/Details?mode=" + mode.ToString() + "&id=" + label.ID + "&act=edit&LabelPageIndex=" + pageNo.ToString() + "&SearchLabelName=" + HttpUtility.UrlEncode(searchLabelName)) + "' " + strStyle + ">" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
                }
                else
                {
                    // Without links, the item keeps the label ID in its name attribute and has no
                    // handler.
                    kh += "<li><a href='javascript:void(0)' name='" + label.ID + "'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
                }
                if (label.child.Any() == true)
                {
                    kh += System.Environment.NewLine;
                    kh += "<ul class='rank0'>" + System.Environment.NewLine;

                    foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                    {
                        // selectId and the search text travel down, so every level builds the same
                        // query string.
                        kh += SetLabelManagerViewHtmlString(child, pageNo, mode, isLink, urlHelper, selectId, searchLabelName); // 検索文字列も付加 
                    }
                    kh += "</ul>" + System.Environment.NewLine;
                }
                kh += "</li>" + System.Environment.NewLine;
                return kh;
            }
            else
            {
                // 配置しないツリーも、枝の配置判定はおこなう
                foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    kh += SetLabelManagerViewHtmlString(child, pageNo, mode, isLink, urlHelper, selectId,searchLabelName);       // 検索文字列も付加
                }

                // 配置しないツリーの部分は空で返却
                return kh;
            }
        }

        /// <summary>
        /// Singleラベルツリーリスト作成
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>日本語:ラベルツリーリスト</returns>
        private static string SetTreeViewHtmlStringSingle(Label label, UrlHelper urlHelper)
        {
            // Renders one childless item with no icon and ignores PageNo. That is why the pseudo
            // labels appear on every page.
            string kh = "";
            string strIcon = string.Empty;

            kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
            kh += "</li>" + System.Environment.NewLine;

            return kh;
        }

        /// <summary>
        /// Singleラベルツリーリスト作成
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>日本語:ラベルツリーリスト</returns>

        private static string SetTreeViewHtmlStringSingle(Label label, UrlHelper urlHelper,LabelList.ReportMode mode,bool isDual=false)
        {
            // Same as the overload above. With isDual, the handler name gets the mode appended,
            // for example labelRep.
            string kh = "";
            string strIcon = string.Empty;

            if (isDual)
            {
                kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label" + mode.ToString() + "(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";
            }
            else
            {
                kh += "<li><a href='/InputReport' name='" + label.ID + "' onclick='return label(\"" + label.ID + "\");'>" + strIcon + HttpUtility.HtmlEncode(label.Name) + "</a>";

            }
                 kh += "</li>" + System.Environment.NewLine;

            return kh;
        }

        /// <summary>
        /// ラベルをコントロールするツリービューのHTML作成（ページング処理有）
        /// </summary>
        /// <remarks>
        /// なぜかコンテンツを使った方法でやるとページング検索でforeach文で時間がかかかりすぎて対応できないため、
        /// 返却ラベルを検索してstirngを作成する方法にした。
        /// この方法でいつ倍ぐらいスピードが速くなった
        /// </remarks>
        /// 
        /// <param name="label"></param>
        /// <param name="pageNo"></param>
        /// <param name="helper"></param>
        /// <param name="isLinkId"></param>
        /// <returns></returns>

        private static string SetLabelSelectViewHtmlString(Label label, int pageNo, LabelList.ReportMode mode, UrlHelper urlHelper, string searchLabelName = "", string inputType = "checkbox")
        {
            // Produces a flat run of li elements: children on the page follow their parent as
            // siblings rather than inside a nested ul. The visible text is NamePath rather than
            // Name, so each item's place in the tree can still be read without nesting.
            string kh = string.Empty;

            // ページ内に該当するラベルの場合は展開
            if (label.PageNo == pageNo)
            {
                string strIcon = string.Empty;
                strIcon = label.IconId == 0 ? string.Empty : 
                    "<img src='" + urlHelper.Content("~/Content/ConMas/images/function/label_icon_" + label.IconId.ToString() + ".png'") + " alt='[label" + label.IconId.ToString() + "]' class='labelPictureSize' /> ";
                // Any inputType other than exactly "checkbox" renders the select-button form.
                if (inputType == "checkbox")
                {
                    // The checkbox value is the label ID, and all checkboxes share the name
                    // CbxLinkLabel, so a posted form returns the checked IDs under that one name.
                    kh += "<li><label><input type='" + inputType + "' id='CbxLinkLabel' name='CbxLinkLabel' value='" + label.ID + "' />" + strIcon + HttpUtility.HtmlEncode(label.NamePath) + "</label></li>";
                }
                else
                {
                    // The name path is JavaScript-string-encoded and then attribute-encoded,
                    // because it sits inside a JS string literal that is itself inside a
                    // single-quoted HTML attribute.
                    kh += "<li style='margin-bottom:3px;'><label><input type='" + inputType + "' id='CbxLinkLabel' name='CbxLinkLabel' value='" + Wellarix.BrilaTra.Properties.IRResources.IRResource.Select + "' onclick='onLabelSelect(\"" + label.ID + "\",\"" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Convert.ToString(label.NamePath))) + "\");' class='conmas_link_button_custom' style='margin:3px; width:60px;' />" + strIcon + HttpUtility.HtmlEncode(label.NamePath) + "</label></li>";
                }
                // Both input forms are followed by the same line break.
                kh += System.Environment.NewLine;

                if (label.child.Any() == true)
                {
                    // Children are checked against the same page and appended directly after their
                    // parent.
                    foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                    {
                        kh += SetLabelSelectViewHtmlString(child, pageNo, mode, urlHelper, searchLabelName, inputType);       // 検索文字列も付加
                    }
                }
                return kh;
            }
            else
            {
                // 配置しないツリーも、枝の配置判定はおこなう
                foreach (Label child in label.child.Where(child=> string.IsNullOrEmpty(child.AutoLabelName)))
                {
                    // An off-page label adds nothing itself, but its children on the page still
                    // appear.
                    kh += SetLabelSelectViewHtmlString(child, pageNo, mode, urlHelper, searchLabelName, inputType);       // 検索文字列も付加
                }

                // 配置しないツリーの部分は空で返却
                return kh;
            }
        }

        #endregion

        #region イメージ・リソース拡張処理

        /// <summary>
        /// Ajaxリンクボタンイメージ
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="imageUrl">画像URL</param>
        /// <param name="altText">代替テキスト</param>
        /// <param name="titleText">タイトル</param>
        /// <param name="actionName">アクション名</param>
        /// <param name="routeValues">ルート値</param>
        /// <param name="ajaxOptions">Ajaxオプション</param>
        /// <param name="className">クラス名</param>
        /// <returns>リンクHTML</returns>

        public static string ImageActionLink(this AjaxHelper helper, string imageUrl, string altText, string titleText, string actionName, object routeValues, AjaxOptions ajaxOptions, string className = "")
        {
            // The image tag gets src, alt, class and title here, and is only turned into markup
            // when it replaces the placeholder below.
            var builder = new TagBuilder("img");
            builder.MergeAttribute("src", imageUrl);
            builder.MergeAttribute("alt", altText);
            builder.MergeAttribute("class", className);
            builder.MergeAttribute("title", titleText);
            // ActionLink HTML-encodes its link text, so the image is inserted by replacing a
            // placeholder in the rendered HTML instead of being passed as the text.
            MvcHtmlString link = helper.ActionLink("[replaceme]", actionName, routeValues, ajaxOptions);
            // Every occurrence of the placeholder is replaced. The result is a plain string rather
            // than an MvcHtmlString.
            return link.ToHtmlString().Replace("[replaceme]", builder.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// イメージタグ作成
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="id">ユニーク</param>
        /// <param name="url"></param>
        /// <param name="alternateText"></param>
        /// <returns></returns>

        public static string Image(this HtmlHelper helper, string id, string url, string alternateText)
        {
            // Forwards with no extra attributes.
            return Image(helper, id, url, alternateText, null);
        }

        /// <summary>
        /// イメージタグ作成
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="id">ユニーク</param>
        /// <param name="url"></param>
        /// <param name="alternateText"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>

        public static string Image(this HtmlHelper helper, string id, string url, string alternateText, object htmlAttributes)
        {
            // A new UrlHelper is built from the view's request context so that Content can resolve
            // the path. As in ImageActionLink, MergeAttributes cannot replace id, src or alt.
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            var builder = new TagBuilder("img");
            builder.GenerateId(id);
            // The URL goes through UrlHelper.Content, so app-relative paths starting with "~/" are
            // resolved against the application root.
            builder.MergeAttribute("src", urlHelper.Content(url));
            builder.MergeAttribute("alt", alternateText);
            builder.MergeAttributes(new RouteValueDictionary(htmlAttributes));
            // Returns the self-closing tag as a plain string rather than an MvcHtmlString.
            return builder.ToString(TagRenderMode.SelfClosing);
        }

        /// <summary>
        /// リソース文字列取得（View用）
        /// </summary>
        /// <param name="htmlhelper"></param>
        /// <param name="expression">リソース式</param>
        /// <param name="args">書式引数</param>
        /// <returns>リソース文字列</returns>

        public static MvcHtmlString Resource(this HtmlHelper htmlhelper, string expression, params object[] args)
        {
            // The path is null when the current view is not a BuildManagerCompiledView. In that
            // case a local-resource lookup fails and the result is empty.
            string virtualPath = GetVirtualPath(htmlhelper);
            // Example: the expression "Title" reads the key Title from the current view's local
            // resources, and args fill any {0}-style placeholders in the text.
            return MvcHtmlString.Create(GetResourceString(htmlhelper.ViewContext.HttpContext, expression, virtualPath, args));
        }

        /// <summary>
        /// リソース文字列取得（View用、仮想パス指定）
        /// </summary>
        /// <param name="htmlhelper"></param>
        /// <param name="virtualPath">仮想パス</param>
        /// <param name="expression">リソース式</param>
        /// <param name="args">書式引数</param>
        /// <returns>リソース文字列</returns>

        public static MvcHtmlString Resource(this HtmlHelper htmlhelper, string virtualPath, string expression, params object[] args)
        {
            // The caller supplies the virtual path, so the local resources of a partial or of
            // another view can be read by naming that file's path.
            return MvcHtmlString.Create(GetResourceString(htmlhelper.ViewContext.HttpContext, expression, virtualPath, args));
        }

        /// <summary>
        /// リソース文字列取得（Controller用）
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="expression">リソース式</param>
        /// <param name="args">書式引数</param>
        /// <returns>リソース文字列</returns>

        public static string Resource(this Controller controller, string expression, params object[] args)
        {
            // Controllers always resolve against the application root "~/".
            return GetResourceString(controller.HttpContext, expression, "~/", args);
        }

        /// <summary>
        /// Example: "Messages, Saved" names the global resource class Messages and the key Saved,
        /// while "Saved" alone names a local key of virtualPath.
        /// </summary>
        private static string GetResourceString(HttpContextBase httpContext, string expression, string virtualPath, object[] args)
        {
            ExpressionBuilderContext context = new ExpressionBuilderContext(virtualPath);
            ResourceExpressionBuilder builder = new ResourceExpressionBuilder();
            try
            {
                // A resource expression with a class key is read from global resources. One
                // without a class key is read as a local resource of virtualPath. Any failure,
                // including a parse error, a missing key or a format mismatch with args, yields an
                // empty string instead of an exception.
                ResourceExpressionFields fields = (ResourceExpressionFields)builder.ParseExpression(expression, typeof(string), context);
                // The looked-up object is cast to string before formatting, so a resource of
                // another type also ends in the catch and yields an empty string.
                if (!string.IsNullOrEmpty(fields.ClassKey))
                    return string.Format((string)httpContext.GetGlobalResourceObject(fields.ClassKey, fields.ResourceKey, CultureInfo.CurrentUICulture), args);
                return string.Format((string)httpContext.GetLocalResourceObject(virtualPath, fields.ResourceKey, CultureInfo.CurrentUICulture), args);
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string GetVirtualPath(HtmlHelper htmlhelper)
        {
            // Razor and Web Forms views derive from BuildManagerCompiledView, and ViewPath is the
            // app-relative path of the view file.
            BuildManagerCompiledView view = htmlhelper.ViewContext.View as BuildManagerCompiledView;
            if (view != null)
                return view.ViewPath;
            else
                return null;
        }

        #endregion

        /// <summary>バージョン取得。</summary>
        /// <returns>バージョン（Major.Minor.Build）。</returns>

        public static string GetVersion()
        {
            // Only three parts are returned, for example "1.2.3"; the revision number is omitted.
            return Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "."
                + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "."
                + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
        }

        /// <summary>条件コードを名称に変換。</summary>
        /// <param name="condisionType">条件種別。</param>
        /// <param name="value">コード。</param>
        /// <returns>名称。</returns>

        public static string ReplaceCodeToName(Type condisionType, string value)
        {
            // Maps a code to a localized operator caption for three condition types. Any other
            // type, an unlisted code or a null value returns the empty string. ToCondiiton has no
            // caption for "0".
            try
            {
                string name = string.Empty;
                // Type.Equals compares exact types, so a subclass of FromCondiiton would match
                // none of the branches.
                if (condisionType.Equals(typeof(FromCondiiton)))
                {
                    if ("0" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.FromCondiitonEqual;
                    }
                    else if ("1" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.FromCondiitonBigger;
                    }
                    else if ("2" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.FromCondiitonEqualBigger;
                    }
                }
                else if (condisionType.Equals(typeof(ToCondiiton)))
                {
                    if ("1" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.ToCondiitonSmaller;
                    }
                    else if ("2" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.ToCondiitonEqualSmaller;
                    }
                }
                else if (condisionType.Equals(typeof(SelectCondiiton)))
                {
                    if ("0" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SelectCondiitonEqual;
                    }
                    else if ("1" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SelectCondiitonNotEqual;
                    }
                    else if ("2" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SelectCondiitonInclude;
                    }
                    else if ("3" == value)
                    {
                        name = Wellarix.BrilaTra.Properties.IRResources.IRResource.SelectCondiitonNotInclude;
                    }
                }
                return name;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static IHtmlString GetPopUpError(TempDataDictionary tempData, PopupAlertType type)
        {
            // Returns an empty string when tempData is null, empty or lacks the key, so a view can
            // call this on every render.
            string script = string.Empty;
            StringBuilder msg = new StringBuilder();

            //TempDataに配置されたエラーメッセージの表示（Stringに値を設定）
            if (tempData != null
                && tempData.Count > 0
                && tempData.Where(child => child.Key == type.ToString()).Count() > 0)
            {
                //メッセージ
                string scriptMsg = "<script type='text/javascript'> alert('{0}');</script>";
                //Stringに格納
                foreach (string key in tempData.Keys.Where(child => child == type.ToString()))
                {
                    // All stored messages for this alert type are joined and shown in a single
                    // alert. The text is JavaScript-encoded so quotes and line breaks cannot end
                    // the script literal.
                    msg.Append((tempData[key]).ToString());
                }

                //メッセージ作製
                script = string.Format(scriptMsg, HttpUtility.JavaScriptStringEncode(msg.ToString()));

                // TempDataのエラーメッセージを初期化する
                tempData.Remove(type.ToString());
            }

            // When a message was found, the script tag runs alert as the browser parses it.
            // Because the key was removed above, a reload shows nothing unless the message is set
            // again.
            return MvcHtmlString.Create(script);
        }

        /// <summary>
        /// Queues a message for GetPopUpError. Example: calls with "A" and then "B" for
        /// ConMasReportCopy leave "A", a newline and "B" under that key, and the view shows both in
        /// one alert. A null tempData is ignored.
        /// </summary>
        public static void SetPopUpError(TempDataDictionary tempData,PopupAlertType type,string Error)
        {
            // マスターにすでに存在している
            if(tempData != null && tempData.Where(child => child.Key == type.ToString()).Count() > 0)
            {
                // A repeated message for the same alert type is appended on a new line rather than
                // replacing the earlier one.
                tempData[type.ToString()] = tempData[type.ToString()]?.ToString() + Environment.NewLine + Error;
            }
            else if (tempData != null)
            {
                // The first message of this type creates the entry.
                tempData.Add(type.ToString(), Error);
            }
        }

        /// <summary>修正履歴画像判定。</summary>
        /// <param name="historyId">クラスターID。</param>
        /// <param name="imageType">画像タイプ。</param>
        /// <returns>存在する場合はTrue</returns>

        public static bool IsHistoryImage(string historyId,string imageType)
        {
            byte[] img = null;
            bool ret = false;
            // Each call opens and disposes its own manager. Only whether an image exists is
            // reported, not the bytes.
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                // Fetches the stored image for the given historyId and imageType.
                img = ConMasUtility.GetClusterHistoryImage(cm, historyId, imageType);
                // True only for a non-null, non-empty image.
                if(img != null && img.Length > 0)
                    ret = true;
                // The local array is cleared before returning, and only the boolean leaves the
                // method.
                img = null;

                return ret;
            }
        }

        /// <summary>前後クラスターIDを取得する。</summary>
        /// <param name="repSheetId">印刷シートID</param>
        /// <param name="clusterId">クラスターID</param>
        /// <param name="prevNext">前後の検索</param>
        /// <param name="isHistory">対象を履歴とする場合はTrue</param>
        /// <returns>クラスターID</returns>

        public static int GetPrevNextClusterId(int repSheetId, int clusterId, string prevNext = "prev",bool isHistory = false)
        {
            // A direct pass-through. prevNext defaults to "prev" and isHistory to false.
            return InputReportRepository.GetPrevNextClusterId(repSheetId, clusterId, prevNext, isHistory);
        }

        /// <summary>登録、更新文言編集。</summary>
        /// <param name="content">文言。</param>
        /// <returns>編集後文言。</returns>

        public static string LocalizeContent(string content)
        {
            // A direct pass-through to OperationLog.LocalizeContent.
            return OperationLog.LocalizeContent(content);
        }

        /// <summary>
        /// Only Def (create) and Rep (edit) modes produce a scheme. Other modes and unknown OS
        /// types return an empty string. authParameter is appended as-is after the id placeholder.
        /// </summary>
        private static string BuildScheme(string osType, LabelList.ReportMode mode, string authParameter)
        {
            // Example: osType "windows", mode Rep and authParameter "&auth=x" give
            // WINDOWS_EDIT_SCHEME followed by "&auth=x". The {rep_top_id} placeholder stays in
            // place for GetGetCustomUrlScheme to fill.
            string scheme = string.Empty;

            if (mode == ConMasManager.Models.LabelList.ReportMode.Def)
            {
                if (osType == "windows")
                    scheme = WINDOWS_CREATE_SCHEME + authParameter;
                else if (osType == "ios")
                    scheme = IOS_CREATE_SCHEME + authParameter;
            }
            else if (mode == ConMasManager.Models.LabelList.ReportMode.Rep)
            {
                if (osType == "windows")
                    scheme = WINDOWS_EDIT_SCHEME + authParameter;
                else if (osType == "ios")
                    scheme = IOS_EDIT_SCHEME + authParameter;
            }

            return scheme;

        }

        /// <summary>カスタムURLスキーム機能のURLスキーム情報を取得する（Viewで使用）</summary>
        /// <param name="mode">リストモード</param>
        /// <param name="enableType">機能制御対象OS</param>
        /// <param name="authParameter">認証パラメータ</param>
        /// <returns>カスタムURLスキーム情報</returns>

        public static string GetCustomUrlSchemeTemplete(LabelList.ReportMode mode, string enableType, string authParameter)
        {
            // The OS type comes from Common.GetOsType, and BuildScheme compares it against the
            // same "windows" and "ios" strings.
            string osType = Common.GetOsType();

            // enableType "2" enables Windows, "1" enables iOS and "3" enables both. Any other OS
            // or value yields an empty scheme.
            if (osType == "windows" && (enableType == "2" || enableType == "3"))
            {
                // Example: enableType "3" on windows meets the Windows condition, so the Windows
                // scheme is built.
                return BuildScheme(osType, mode, authParameter);
            }
            else if (osType == "ios" && (enableType == "1" || enableType == "3"))
            {
                return BuildScheme(osType, mode, authParameter);
            }
            else
            {
                return string.Empty;
            }

            
        }

        /// <summary>カスタムURLスキーム機能のURLスキーム情報を取得する（Controllerで使用）</summary>
        /// <param name="mode">リストモード</param>
        /// <returns>カスタムURLスキーム情報</returns>

        public static string GetCustomUrlSchemeTemplete(LabelList.ReportMode mode)
        {
            // Reads both CUSTOM_URL_SCHEME settings over one connection, which is opened
            // explicitly and disposed at the end.
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection().Open();
                // カスタムURLスキーム機能の有効制御
                string enable = ConMasUtility.GetMstCommonValue(cm, "CUSTOM_URL_SCHEME", "ENABLE",string.Empty);
                string authParameter = string.Empty;
                // The auth parameter is added only when AUTH_PARAMETER_ENABLE is exactly "1". It
                // is built for the user currently signed in to this request.
                if ("1" == ConMasUtility.GetMstCommonValue(cm, "CUSTOM_URL_SCHEME", "AUTH_PARAMETER_ENABLE", string.Empty))
                {
                    // Needs a live request: HttpContext.Current supplies the sign-in name that
                    // Common.GetUserID maps to a user id, and Common.GetLocale supplies the locale
                    // for the user lookup.
                    UserInfo userInfo = Common.GetUserInfo(Common.GetUserID(HttpContext.Current.User.Identity.Name), Common.GetLocale());
                    authParameter = "&auth=" + ConMasUtility.GetUrlSchemeAuthParam(cm, userInfo, true);
                }
                
                // The ENABLE setting is passed through as enableType, so only the values "1", "2"
                // and "3" can produce a scheme.
                return GetCustomUrlSchemeTemplete(mode, enable, authParameter);
            }
        }

        /// <summary>URLスキーム情報よりリンクを取得する</summary>
        /// <param name="mode">リストモード</param>
        /// <param name="iconWidth">アイコン幅</param>
        /// <param name="iconHeitht">アイコン高さ</param>
        /// <param name="urlHelper">URLヘルパー</param>
        /// <returns>URLスキーム情報</returns>

        public static MvcHtmlString GetGetCustomUrlScheme(LabelList.ReportMode mode,int topId,string scheme, int iconWidth, int iconHeitht, UrlHelper urlHelper)
        {
            // An empty scheme still produces the anchor, with an empty href.
            string linkTitle = string.Empty;
            // Each template holds only one of the two placeholders, so replacing both with the
            // same id is sufficient. Example: "ireporter.openreport:repid={rep_top_id}" with 42
            // becomes "...repid=42".
            scheme = scheme.Replace("{def_top_id}", topId.ToString());
            scheme = scheme.Replace("{rep_top_id}", topId.ToString());

            // Modes other than Def and Rep leave the title empty.
            if (mode == ConMasManager.Models.LabelList.ReportMode.Def)
            {
                linkTitle = Wellarix.BrilaTra.Properties.IRResources.IRResource.AppCreateReport;
            }
            else if (mode == ConMasManager.Models.LabelList.ReportMode.Rep)
            {
                linkTitle = Wellarix.BrilaTra.Properties.IRResources.IRResource.AppEditReport;
            }

            // The icon choice uses the same OS type source as the scheme builders.
            string osType = Common.GetOsType();

            // The Windows icon is the default for any OS type other than "ios".
            string img = "win_ir.ico";
            if (osType == "windows")
            {
                img = "win_ir.ico";
            }
            else if (osType == "ios")
            {
                img = "ios_ir.png";
            }

            // The img src is resolved with urlHelper.Content and sized to iconWidth and iconHeitht
            // in pixels. scheme and linkTitle are written into single-quoted attributes as they
            // are.
            return MvcHtmlString.Create("<a href='" + scheme + "' title='" + linkTitle + "' "
                                     + "><img  src='" + urlHelper.Content("~/Content/ConMas/images/" + img) + "' alt='[image]' style='border-style:none; width:" + iconWidth.ToString() + "px; height:" + iconHeitht.ToString() + "px;' /></a>");
        }

        /// <summary>PCが対象の場合trueを返す</summary>
        /// <param name="machineName">端末名</param>
        /// <returns>PCが対象の場合はtrueを返す、該当なしまたはタブレット端末の場合はfalse</returns>

        public static bool IsWindowsTerminal(string machineName)
        {
            // On a non-Windows OS type the check is skipped and the result is always true. On
            // Windows, true means the machine name is registered as a terminal by physical id.
            if (Common.GetOsType() != "windows")
                return true;

            // Only reached on Windows. The connection is opened explicitly and disposed after the
            // lookup.
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection().Open();
                // ExsistTerminalForPhysicalId decides whether machineName is registered, and its
                // answer is returned as is.
                return ConMasUtility.ExsistTerminalForPhysicalId(cm, machineName);
            }
        }

        /// <summary>マスタ参照処理。</summary>
        /// <param name="comKey">キー。</param>
        /// <param name="comName">名称。</param>
        /// <param name="locale">言語コード。</param>
        /// <returns>com_value。</returns>
        
        public static string GetMstCommon(string comKey, string comName, string locale)
        {
            // Each call opens and disposes its own connection, so reading several values in a loop
            // costs one connection per value.
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection().Open();
                // comKey, comName and locale go to GetMstCommonValue in that order.
                return ConMasUtility.GetMstCommonValue(cm, comKey, comName, locale);
            }
        }

        #region AmiVoice対応

        /// <summary>AmiVoice音声認識対象一覧。</summary>
        /// <param name="defaultValue">文言。</param>
        /// <returns>SelectList。</returns>

        public static SelectListEx GetAmiVoiceClusterList(string defaultValue)
        {
            // Builds the list of cluster types offered as speech recognition targets, in the fixed
            // order of the array below.
            List<SelectListExItem> result = new List<SelectListExItem>();

            // The leading empty value looks up the resource key "ClusterType", which is used as
            // the blank entry of the list.
            var types = new string[] { "", "KeyboardText", "Numeric", "InputNumeric", "NumberHours", "Date", "CalendarDate", "Time", "Check", "MultipleChoiceNumber", "Select", "MultiSelect"};

            foreach (var val in types)
            {
                SelectListExItem item = new SelectListExItem();
                item.Value = val;
                // ResourceManager.GetString returns null for a missing key, so an item can end up
                // with null Text. Example: "Numeric" reads the key ClusterTypeNumeric.
                item.Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString("ClusterType" + val);
                result.Add(item);
            }

            // SelectListEx is told to read Value and Text from each item and to preselect
            // defaultValue.
            return new SelectListEx(result, "Value", "Text", defaultValue);
        }

        /// <summary>対象名称取得。</summary>
        /// <param name="clusterType">文言。</param>
        /// <returns>対象名称。</returns>

        public static string GetClusterTypeName(string clusterType)
        {
            
            // A call with one argument binds to this overload rather than the one with the
            // optional inputRestriction, because C# prefers the candidate that needs no default
            // filled in. Both build the same key when inputRestriction is empty.
            return Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString("ClusterType" + clusterType);
            
        }

        /// <summary>対象名称取得。</summary>
        /// <param name="clusterType">文言。</param>
        /// <param name="inputRestriction">文言。</param>
        /// <returns>対象名称。</returns>

        public static string GetClusterTypeName(string clusterType, string inputRestriction = "")
        {

            // Example: ("Numeric","Int") looks up "ClusterTypeNumericInt". A missing key yields
            // null.
            return Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString(string.Format("ClusterType{0}{1}", clusterType, inputRestriction));

        }

        /// <summary>文法チェック。</summary>
        /// <param name="defTopId">定義ID。</param>
        /// <returns>文法が存在する場合はTrue。</returns>

        public static bool ExistGrammar(int defTopId)
        {
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                // The connection is opened before the grammar lookup runs on it and is disposed
                // after the answer is returned.
                cm.GetConnection().Open();
                AmiVoice av = new AmiVoice(cm);
                // The av instance works through the same manager and answers for the given
                // defTopId.
                return av.ExistsGrammar(defTopId);
            }
        }
        #endregion

        /// <summary>Do/Don't選択肢リスト。</summary>
        /// <returns>リスト。</returns>

        public static List<SelectListExItem> GetDoList()
        {
            // Returns the YES_NO_STATE list built with true as the second argument, where
            // GetDoName reads the same target with false.
            SelectListData selectListData = new SelectListData();
            return selectListData.GetList(SelectListData.TargetOfSystem.YES_NO_STATE, true);
        }

        /// <summary>Do/Don'tコード変換。</summary>
        /// <param name="value">コード。</param>
        /// <returns>文字列。</returns>

        public static string GetDoName(string value)
        {
            // Example: if the list has an item with Value "1", GetDoName("1") returns that item's
            // Text.
            SelectListData selectListData = new SelectListData();
            List<SelectListExItem> list = selectListData.GetList(SelectListData.TargetOfSystem.YES_NO_STATE, false);

            // An unknown code is returned unchanged instead of being mapped to a name.
            if(list.Exists(child=> child.Value == value))
                value = list.Where(child => child.Value == value).First().Text;

            return value;
        }


        /// <summary>カスタムメニューの配置リスト。</summary>
        /// <param name="type">対象コンテキスト。</param>
        /// <returns>リスト。</returns>

        public static List<SelectListItem> GetCustomMenuLayoutList(int? type = null)
        {
            List<SelectListItem> result = new List<SelectListItem>();

            string[] menuLayoutList = null;

            // The list shrinks as type grows: 20 offers only "20", 12 offers "12" and "20", and
            // any other value, including null, offers all three.
            if (type == 20)
            {
                // 20 offers only the value "20".
                menuLayoutList = new string[] { "20" };
            }
            else if (type == 12)
            {
                // 12 offers the values "12" and "20".
                menuLayoutList = new string[] { "12", "20" };
            }
            else
            {
                // Any other value, including null, offers "6", "12" and "20".
                menuLayoutList = new string[] { "6", "12", "20" };
            }

            foreach (var val in menuLayoutList)
            {
                // Each item's Text comes from the resource key CustomMenuButtonLayout plus the
                // value, for example CustomMenuButtonLayout12. A missing key leaves Text null.
                SelectListItem item = new SelectListItem();
                item.Value = val;
                item.Text = Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString("CustomMenuButtonLayout" + val);
                result.Add(item);
            }

            return result;
        }

        /// <summary>ボタンレイアウト名称。</summary>
        /// <param name="value">ボタンレイアウトタイプ。</param>
        /// <returns>ボタンレイアウト名称。</returns>

        public static string GetCustomMenuLayoutName(int value)
        {

            // Example: 20 reads CustomMenuButtonLayout20, the same key GetCustomMenuLayoutList
            // uses for "20", so a saved layout shows the same caption it was chosen by.
            return Wellarix.BrilaTra.Properties.IRResources.IRResource.ResourceManager.GetString("CustomMenuButtonLayout" + value.ToString());

        }

        /// <summary>カスタムメニューのボタン数リスト。</summary>
        /// <returns>リスト。</returns>

        public static List<SelectListItem> GetCustomMenuButtonCountList(int type = 6)
        {

            List<SelectListItem> result = new List<SelectListItem>();

            // Produces 1 through type. A type of 0 or less gives an empty list.
            for(int i=1; i< type+1; i++)
            {
                // Example: the default of 6 gives items "1" through "6", each with equal Value and
                // Text.
                SelectListItem item = new SelectListItem();
                item.Value = i.ToString();
                item.Text = i.ToString();
                result.Add(item);
            }

            return result;
        }

    }
}

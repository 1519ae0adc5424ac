/*
 * Models for the report library screens. AutoLabelItem builds a fixed catalogue of placeholder
 * tokens, groups them into per-type dropdown lists, and converts text between localized tokens
 * shown to users and internal tokens. PageIndexModel holds paging state; its page-size dropdown is
 * filled from the database through a ConnectionManager, and the default size comes from the common
 * master table. LibraryEditModel carries the state of the document edit screen. LibraryIndexModel
 * carries the list and search screen state and checks that its date ranges are in the right order.
 * LibraryData extends a report document row with its label definitions.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    #region リンクラベル選択用自動ラベルアイテム

    /// <summary>
    /// リンクラベル選択用自動ラベルアイテム
    /// </summary>
    [Serializable]
    public class AutoLabelItem
    {
        /// <summary>
        /// 自動ラベルアイテムタイプ
        /// </summary>
        public enum AutoLabelItemType
        {
            /// <summary>
            /// レポートタイプ
            /// </summary>
            AutoLabelItemTypeReportInfo,
            /// <summary>
            /// 日付タイプ
            /// </summary>
            AutoLabelItemTypeDateInfo,
            /// <summary>
            /// ユーザ情報タイプ
            /// </summary>
            AutoLabelItemTypeUserInfo
        }

        /// <summary>
        /// 自動ラベルアイテムデータモデル
        /// </summary>
        [Serializable]
        public class AutoLabelItemData
        {
            /// <summary>
            /// 自動ラベル名
            /// </summary>
            public string ItemName { get; set; }

            /// <summary>
            /// 自動ラベル値
            /// </summary>
            public string ItemValue { get; set; }

            /// <summary>
            /// 自動ラベルローカル化名
            /// </summary>
            public string LocaleName { get; set; }

            /// <summary>
            /// 自動ラベルローカル化値
            /// </summary>
            public string LocaleValue { get; set; }

            /// <summary>
            /// 自動ラベルタイプ
            /// </summary>
            public string ItemType { get; set; }

            /// <summary>
            /// 置換判定フラグ
            /// </summary>
            public bool IsEqualsItemAndLocaleValue { get; set; }

            /// <summary>
            /// 自動ラベルアイテムデータ
            /// </summary>
            /// <param name="itemName">自動ラベル名</param>
            /// <param name="itemValue">自動ラベル値</param>
            /// <param name="itemType">自動ラベルタイプ</param>
            /// <param name="isEqualsItemAndLocaleValue">置換判定フラグ</param>
            public AutoLabelItemData(string itemName, string itemValue, string itemType, bool isEqualsItemAndLocaleValue = false)
            {
                // The item name is also the resource key: the same string later looks up
                // LocaleName, so it must match an entry in IRResource.
                ItemName = itemName;
                ItemValue = itemValue;
                ItemType = itemType;

                IsEqualsItemAndLocaleValue = isEqualsItemAndLocaleValue;
                // ResourceManager.GetString returns null when the key is missing, so LocaleName is
                // null for a name with no resource entry.
                LocaleName = IRResource.ResourceManager.GetString(itemName);
                // The localized token wraps the display name in braces. For example, if the
                // resource for "AutoLabelItemDefName" were "Form", LocaleValue would be "{Form}".
                // ReplaceLocale later swaps this token with ItemValue. With a null LocaleName the
                // concatenation gives "{}".
                LocaleValue = "{" + LocaleName + "}";
            }
        }

        /// <summary>
        /// 自動ラベルアイテム名称リスト
        /// </summary>
        public List<AutoLabelItemData> AutoLabelItemList { get; set; }

        /// <summary>
        /// ローカル化自動ラベルアイテム名称リスト String
        /// </summary>
        public string AutoLabelItemListString { get; set; }

        /// <summary>
        /// 自動ラベルアイテムタイプリスト
        /// </summary>
        public List<SelectListExItem> ItemTypeList { get; set; }

        /// <summary>
        /// レポート情報リスト
        /// </summary>
        public List<SelectListExItem> AutoLabelItemTypeReportInfo { get; set; }

        /// <summary>
        /// 日付情報リスト
        /// </summary>
        public List<SelectListExItem> AutoLabelItemTypeDateInfo { get; set; }

        /// <summary>
        /// ユーザ情報リスト
        /// </summary>
        public List<SelectListExItem> AutoLabelItemTypeUserInfo { get; set; }

        /// <summary>
        /// 自動ラベルアイテム
        /// </summary>
        public AutoLabelItem()
        {
            try
            {
                // 自動ラベルタイプリスト作成
                this.ItemTypeList = new List<SelectListExItem>();

                // All four lists must exist before CreateSelectListExItem runs at the end of this
                // constructor, because that method only adds to them and does not create them.
                this.AutoLabelItemTypeReportInfo = new List<SelectListExItem>();
                this.AutoLabelItemTypeDateInfo = new List<SelectListExItem>();
                this.AutoLabelItemTypeUserInfo = new List<SelectListExItem>();

                // 自動ラベルアイテム名称リスト作成
                this.AutoLabelItemList = new List<AutoLabelItemData>();

                // The order of these Add calls sets the order of every derived list and of
                // AutoLabelItemListString. It is also the order in which ReplaceLocale applies
                // substitutions. There are 12 report entries here: the form name, the report name
                // and remarks 1 to 10.
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemDefName", "{report:defTopName}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemReportName", "{report:repTopName}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark1", "{report:remarksValue1}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark2", "{report:remarksValue2}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark3", "{report:remarksValue3}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark4", "{report:remarksValue4}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark5", "{report:remarksValue5}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark6", "{report:remarksValue6}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark7", "{report:remarksValue7}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark8", "{report:remarksValue8}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark9", "{report:remarksValue9}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRemark10", "{report:remarksValue10}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()));

                // These two cluster entries pass true for IsEqualsItemAndLocaleValue.
                // ReplaceLocale then leaves their tokens untouched in both directions. They are
                // still listed in the report-info dropdown and in AutoLabelItemListString, which
                // gives 14 report-info items in total.
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemClusterDisplayValue", "{report:clusterDisplayValue}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString(), true));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemClusterValue", "{report:clusterValue}", AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString(), true));

                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDateyyyy", "{regist:yyyy}", AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()));
                // The literal equals AutoLabelItemTypeDateInfo.ToString(), so the type filter in
                // CreateSelectListExItem still puts this entry in the date list. Renaming the enum
                // member would separate the two.
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDateMM", "{regist:MM}", "AutoLabelItemTypeDateInfo"));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDatedd", "{regist:dd}", AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDateHH", "{regist:HH}", AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()));
                // "{regist:MM}" and "{regist:mm}" differ only in case. string.Replace(string,
                // string) compares ordinally and is case-sensitive, so ReplaceLocale treats them
                // as separate tokens. The six date entries are year, MM, dd, HH, mm and ss.
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDatem", "{regist:mm}", AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistDatess", "{regist:ss}", AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()));

                // These two user entries are the last of 22 catalogue entries: 14 report, 6 date
                // and 2 user.
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistUser", "{regist:User}", AutoLabelItemType.AutoLabelItemTypeUserInfo.ToString()));
                this.AutoLabelItemList.Add(new AutoLabelItemData("AutoLabelItemRegistUserName", "{regist:UserName}", AutoLabelItemType.AutoLabelItemTypeUserInfo.ToString()));

                // ローカル化対応
                this.CreateSelectListExItem();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region プライベート

        /// <summary>
        /// ローカル化リスト作成
        /// </summary>
        private void CreateSelectListExItem()
        {
            try
            {
                // ReportInfo
                SelectListExItem aLabelItemListExItemTypeReportInfo = new SelectListExItem();
                // Each type option uses the enum member name both as the resource key for its
                // display Text and as its Value. A view can therefore match a selected type Value
                // against AutoLabelItemData.ItemType, which is stored as the same string.
                aLabelItemListExItemTypeReportInfo.Text = IRResources.IRResource.ResourceManager.GetString(AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString());
                aLabelItemListExItemTypeReportInfo.Value = AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString();
                this.ItemTypeList.Add(aLabelItemListExItemTypeReportInfo);

                // DateInfo
                SelectListExItem aLabelItemListExItemTypeDateInfo = new SelectListExItem();
                aLabelItemListExItemTypeDateInfo.Text = IRResources.IRResource.ResourceManager.GetString(AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString());
                aLabelItemListExItemTypeDateInfo.Value = AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString();
                this.ItemTypeList.Add(aLabelItemListExItemTypeDateInfo);

                // UserInfo
                SelectListExItem aLabelItemListExItemTypeUserInfo = new SelectListExItem();
                aLabelItemListExItemTypeUserInfo.Text = IRResources.IRResource.ResourceManager.GetString(AutoLabelItemType.AutoLabelItemTypeUserInfo.ToString());
                aLabelItemListExItemTypeUserInfo.Value = AutoLabelItemType.AutoLabelItemTypeUserInfo.ToString();
                this.ItemTypeList.Add(aLabelItemListExItemTypeUserInfo);

                // ReportInfo
                foreach (AutoLabelItemData aliData in this.AutoLabelItemList.Where(child => child.ItemType == AutoLabelItemType.AutoLabelItemTypeReportInfo.ToString()))
                {
                    // Each dropdown entry shows the localized name and posts back the braced
                    // localized token, not the internal "{report:...}" value. Posted text must
                    // therefore go through ReplaceLocale with reverse false before the internal
                    // form is stored.
                    SelectListExItem reportInfo = new SelectListExItem();
                    reportInfo.Text = aliData.LocaleName;
                    reportInfo.Value = aliData.LocaleValue;

                    this.AutoLabelItemTypeReportInfo.Add(reportInfo);
                }

                // DateInfo
                foreach (AutoLabelItemData aliData in this.AutoLabelItemList.Where(child => child.ItemType == AutoLabelItemType.AutoLabelItemTypeDateInfo.ToString()))
                {
                    // Same mapping as the report list, filtered to the 6 date entries in catalogue
                    // order.
                    SelectListExItem dateInfo = new SelectListExItem();
                    dateInfo.Text = aliData.LocaleName;
                    dateInfo.Value = aliData.LocaleValue;

                    this.AutoLabelItemTypeDateInfo.Add(dateInfo);
                }

                // UserInfo
                foreach (AutoLabelItemData aliData in this.AutoLabelItemList.Where(child => child.ItemType == AutoLabelItemType.AutoLabelItemTypeUserInfo.ToString()))
                {
                    // Same mapping, filtered to the 2 user entries.
                    SelectListExItem userInfo = new SelectListExItem();
                    userInfo.Text = aliData.LocaleName;
                    userInfo.Value = aliData.LocaleValue;

                    this.AutoLabelItemTypeUserInfo.Add(userInfo);
                }

                // リンク情報ラベル名称ラベルValueリスト作成
                this.AutoLabelItemListString = string.Empty;

                // The separator starts empty and becomes a comma after the first item. This gives
                // a comma between entries but no leading or trailing comma. With 22 entries the
                // string holds 22 tokens and 21 commas, in catalogue order.
                string split = string.Empty;

                foreach (AutoLabelItemData aliData in this.AutoLabelItemList)
                {
                    // All entries are joined here, including the two cluster tokens that
                    // ReplaceLocale skips. The string lists every token a user can see, not only
                    // those that get converted.
                    this.AutoLabelItemListString = this.AutoLabelItemListString + split + aliData.LocaleValue;
                    split = ",";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// ローカル情報置換
        /// </summary>
        /// <param name="value">置換項目</param>
        /// <param name="reverse">C⇒L = true</param>
        /// <returns>変換した文字列を返します。</returns>
        public string ReplaceLocale(string value, bool reverse = false)
        {
            try
            {
                // Null and empty input both return string.Empty, so a caller never gets null back
                // from this method.
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                foreach (AutoLabelItemData aliData in this.AutoLabelItemList)
                {
                    // Flagged entries are skipped in both directions, so their tokens pass through
                    // unchanged.
                    if (aliData.IsEqualsItemAndLocaleValue)
                    {
                        continue;
                    }

                    if (reverse)
                    {
                        // With reverse set to true, internal tokens become localized ones. For
                        // example, "No.{report:repTopName}" would become "No.{Report}" if the
                        // resource for AutoLabelItemReportName were "Report".
                        value = value.Replace(aliData.ItemValue, aliData.LocaleValue);
                    }
                    else
                    {
                        // In the default direction, localized tokens typed or picked by the user
                        // become internal ones. Each entry replaces every occurrence of its token,
                        // in catalogue order. A localized token that no catalogue entry matches is
                        // left as it is.
                        value = value.Replace(aliData.LocaleValue, aliData.ItemValue);
                    }
                }

                // The result is the input after one pass over the catalogue. Text without any
                // token comes back unchanged.
                return value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    #endregion

    #region ページング

    /// <summary>
    /// ページ情報
    /// </summary>
    [Serializable]
    public class PageIndexModel : SortableListModel
    {
        /// <summary>
        /// 現在ページ
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 表示件数
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "pageSize")]
        public int PageSize { get; set; }

        /// <summary>
        /// 表示件数リスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// トータルページ
        /// </summary>
        public int TotalPage { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PageIndexModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm"></param>
        public PageIndexModel(ConnectionManager cm)
        {
            // The page-size choices come from the database through this connection.
            SelectListData selectListData = new SelectListData(cm);

            // リスト作成
            var listNumber = selectListData.GetList(SelectListData.Target.PAGE_SIZE, true);

            // 一覧画面表示件数
            this.PageSize = this.PageSize == 0 ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : this.PageSize;
            // PageSize was just set from the common master, because a new instance starts with
            // PageSize 0. Passing it here marks that value as selected in the dropdown.
            // GetMstCommon("DEFAULT_PAGE_SIZE").First() throws if the setting has no row, and
            // int.Parse throws if its com_value is not an integer.
            this.PageSizeList = new SelectListEx(listNumber, "Value", "Text", this.PageSize);
        }

        /// <summary>
        /// 表示件数更新
        /// </summary>
        /// <param name="cm">DB接続クラス</param>
        public void UpdatePage(ConnectionManager cm)
        {
            // Unlike the constructor, this keeps any non-zero PageSize already set, for example by
            // model binding. It reads the master default only when PageSize is still 0.
            SelectListData selectListData = new SelectListData(cm);

            // 表示件数初期値確認
            if (this.PageSize == 0) this.PageSize = this.PageSize == 0 ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : this.PageSize;

            // リスト作成
            var listNumber = selectListData.GetList(SelectListData.Target.PAGE_SIZE, true);
            // The dropdown is rebuilt on every call so that its selected value follows the current
            // PageSize.
            this.PageSizeList = new SelectListEx(listNumber, "Value", "Text", this.PageSize);
        }

        /// <summary>
        /// ソート情報作成
        /// </summary>
        /// <param name="sortColumn">カラム</param>
        /// <param name="sortDirection">Asc/Desc</param>
        public void UpdateSort(string sortColumn, string sortDirection)
        {
            // Both values are stored as given, without checking them against any allowed column or
            // direction.
            this.SortColumn = sortColumn;
            this.SortDirection = sortDirection;
        }
    }
    #endregion
    #region 帳票情報編集
    /// <summary>
    /// State for the document edit screen. It holds the document row, its labels, the group roles
    /// with their paging and search state, and flags for upload errors.
    /// </summary>
    [Serializable]
    public class LibraryEditModel : ModelBase
    {
        /// <summary>
        /// エラーフラグ
        /// </summary>
        public string FileError { get; set; }

        /// <summary>
        /// 詳細モード
        /// </summary>
        public enum DetailModeType
        {
            /// <summary>
            /// 検索時
            /// </summary>
            Search,

            /// <summary>
            /// 新規作成時
            /// </summary>
            Create,

            /// <summary>
            /// 編集時
            /// </summary>
            Edit
        }

        /// <summary>
        /// 詳細モード
        /// </summary>
        public DetailModeType DetailsMode { get; set; }

        /// <summary>
        /// アクション名
        /// </summary>
        public string act { get; set; }

        /// <summary>
        /// 結果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 編集モード
        /// </summary>
        public LabelList.ReportMode mode { get; set; }

        /// <summary>
        /// 帳票情報モデルデータ
        /// </summary>
        public mst_report_document Document { get; set; }

        /// <summary>
        /// ラベル情報リスト
        /// </summary>
        public List<Label> labels { get; set; }

        /// <summary>
        /// 参照先情報選択リスト
        /// </summary>
        public SelectListEx ReferenceTypeList { get; set; }

        /// <summary>
        /// 参照先情報（URL）選択リスト
        /// </summary>
        public SelectListEx ReferenceTypeListUrl { get; set; }

        /// <summary>
        /// 帳票保存先情報
        /// </summary>
        public string DocumentSaveTempPath { get; set; }

        /// <summary>
        /// 削除対象帳票ID
        /// </summary>
        public string DeleteObjectId { get; set; }

        /// <summary>
        /// 選択グループ選択状態情報
        /// </summary>
        public List<SelectListExItem> SelectRoleListItem { get; set; }

        /// <summary>
        /// ロール情報リスト
        /// </summary>
        public List<mst_group> GroupRole { get; set; }
        /// <summary>
        /// ページングリスト
        /// </summary>
        public PaginatedList<mst_group> GroupRolePage { get; set; }

        /// <summary>
        /// ページモデル
        /// </summary>
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// 検索データ
        /// </summary>
        public GropuSearchModel GroupSearchData { get; set; }

        /// <summary>
        /// ロール設定解除
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "NoneRoleSetting")]
        public bool IsRoleNone { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public string IrfdFileError { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LibraryEditModel()
        {
            // Every collection and sub-model is created here, so a view or a model binder finds
            // empty objects instead of null.
            this.Document = new mst_report_document();
            this.labels = new List<Label>();
            this.GroupRole = new List<mst_group>();
            this.SelectRoleListItem = new List<global::Wellarix.BrilaTra.Common.SelectListExItem>();
            // This uses the parameterless PageIndexModel constructor, so PageSize stays 0 and
            // PageSizeList stays null until UpdatePage is called with a connection.
            this.PageData = new PageIndexModel();
            this.GroupSearchData = new GropuSearchModel();
        }
    }
    #endregion
    #region 帳票ライブラリ一覧

    /// <summary>
    /// 帳票ライブラリ一覧
    /// </summary>
    [Serializable]
    public class LibraryIndexModel : SortableListModel, IValidatableObject
    {
        /// <summary>
        /// レポートモード
        /// </summary>
        public LabelList.ReportMode Mode { get; set; }

        /// <summary>
        /// アクション名
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// 帰りのアクション名
        /// </summary>
        public string ReturnAct { get; set; }

        /// <summary>
        /// アクションモード
        /// </summary>
        public string ActMode { get; set; }

        /// <summary>
        /// コントローラー名
        /// </summary>
        public string ControllerName { get; set; }

        /// <summary>
        /// 帰りの編集モード
        /// </summary>
        public LabelList.ReportMode RetrunMode { get; set; }

        /// <summary>
        /// 帰りのコントローラー名
        /// </summary>
        public string RetrunControllerName { get; set; }

        /// <summary>
        /// 帰りのアクションメソッド
        /// </summary>
        public string RetrunActionMethod { get; set; }

        /// <summary>
        /// 帰りのパラム
        /// </summary>
        public string RetrunParam { get; set; }

        /// <summary>
        /// トップID
        /// </summary>
        public string TopId { get; set; }

        /// <summary>
        /// ラベルID
        /// </summary>
        public string LabelID { get; set; }

        /// <summary>
        /// ラベルリスト
        /// </summary>
        public List<Label> Labels { get; set; }

        /// <summary>
        /// ラベル選択ID
        /// </summary>
        public string LabelSelectID { get; set; }

        /// <summary>
        /// ラベル情報モデルデータ
        /// </summary>
        public mst_label_def mst_label { get; set; }

        /// <summary>
        /// ラベルエラー
        /// </summary>
        public string IsLabelError { get; set; }

        /// <summary>
        /// ラベル処理モード
        /// </summary>
        public string LabelAct { get; set; }

        /// <summary>
        /// ラベル作成モード
        /// </summary>
        public string LabelCreateMode { get; set; }

        /// <summary>
        /// ラベル親情報
        /// </summary>
        public string LabelParentString { get; set; }

        /// <summary>
        /// ラベル処理モード
        /// </summary>
        public LabelList.ReportMode LabelMode { get; set; }

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// ページサイズ
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// ページサイズリスト
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// ライブラリ情報リスト
        /// </summary>
        public PaginatedList<LibraryData> LibraryList { get; set; }

        /// <summary>
        /// 選択帳票ID
        /// </summary>
        public string ChkDefTopID { get; set; }

        /// <summary>
        /// 期限切れ表示項目
        /// </summary>
        public string UseEndDate { get; set; }

        /// <summary>
        /// 期限切れ表示項目リスト
        /// </summary>
        public SelectListEx UseEndDateList { get; set; }

        /// <summary>
        /// 検索ラベル名
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "serach")]
        public string SearchLabelName { get; set; }

        /// <summary>
        /// リンクラベルリスト
        /// </summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>
        /// 選択ラベルID
        /// </summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>
        /// リンクラベルステータス
        /// </summary>
        public string LinkLabelStatus { get; set; }

        /// <summary>
        /// 検索帳票名
        /// </summary>
        public string SearchDocumentName { get; set; }

        /// <summary>
        /// 検索備考
        /// </summary>
        public string SearchRemarks { get; set; }

        /// <summary>
        /// 検索モバイル保存
        /// </summary>
        public string SearchMobileSave { get; set; }

        /// <summary>
        /// 検索モバイル保存リスト
        /// </summary>
        public SelectListEx SearchMobileSaveList { get; set; }

        /// <summary>
        /// 検索保存区分
        /// </summary>
        public string SearchSaveKbn { get; set; }

        /// <summary>
        /// 検索保存区分リスト
        /// </summary>
        public SelectListEx SearchSaveKbnList { get; set; }

        /// <summary>
        /// 検索登録者
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }

        /// <summary>
        /// 検索登録時間(FROM)
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }

        /// <summary>
        /// 検索登録時間(TO)
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 検索更新者
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }

        /// <summary>
        /// 検索更新時間(FROM)
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }

        /// <summary>
        /// 検索更新時間(TO)
        /// </summary>
        [Display(ResourceType = typeof(IRResources.IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// 検索帳票ID
        /// </summary>
        public int? SearchDefTopId { get; set; }

        /// <summary>
        /// 検索帳票名称
        /// </summary>
        public string SearchDefTopName { get; set; }

        /// <summary>
        /// 検索レポートID
        /// </summary>
        public int? SearchRepTopId { get; set; }

        /// <summary>
        /// 検索レポート名称
        /// </summary>
        public string SearchRepTopName { get; set; }

        /// <summary>
        /// 検索タグ
        /// </summary>
        public string SearchIrfdText { get; set; }

        /// <summary>
        /// 解析失敗したfIDリスト
        /// </summary>
        public List<string> WrongIdList { get; set; }

        /// <summary>
        /// 選択帳票リスト
        /// </summary>
        public string ChkSelectDocID { get; set; }

        /// <summary>
        /// グループロール管理
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// サムネイルの変更が行われたかどうか
        /// </summary>
        public bool IstTumbnail { get; set; }

        /// <summary>
        /// 自由描画のみの変更かどうか
        /// </summary>
        public bool IsFreeDrawOnly { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LibraryIndexModel()
        {
            // Labels and WrongIdList start empty, so code that appends to them needs no null
            // check. LinkLabels, LibraryList and the dropdown lists are not created here and stay
            // null until assigned.
            this.Labels = new List<Label>();
            this.WrongIdList = new List<string>();
            // ActMode starts as an empty string rather than null, so string comparisons on it do
            // not need a null check.
            this.ActMode = string.Empty;
            this.RoleManager = new GroupRoleManager();
            // These four column keys are passed to the SortableListModel base class as the ones
            // specific to this list.
            this.AddSpecificSortableColumns("DOCUMENT_ID", "DOCUMENT_NAME", "DOCUMENT_SAVE_KBN", "DOCUMENT_MOBILE_SAVE");
        }

        /// <summary>
        /// 入力精査（コントローラ内に記載しても動作しない）
        /// </summary> 
        /// <param name="validationContext">対象</param> 
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // 作成日時Fromｒ-Toの逆転チェック
            if (this.SearchRegistTimeFrom > this.SearchRegistTimeTo)
            {
                // Comparing two nullable DateTime values is false when either one is null. The
                // error is raised only when both dates are given and From is later than To. It is
                // attached to the From field.
                yield return new ValidationResult(IRResources.IRResource.entryDateError, new string[] { "SearchRegistTimeFrom" });
            }
            // 更新日時Fromｒ-Toの逆転チェック
            if (this.SearchUpdateTimeFrom > this.SearchUpdateTimeTo)
            {
                // The same rule applies to the update date range. Both errors can be returned
                // together, because each check yields its result independently.
                yield return new ValidationResult(IRResources.IRResource.updateDateError, new string[] { "SearchUpdateTimeFrom" });
            }
        }
    }

    /// <summary>
    /// ライブラリ一覧
    /// </summary>
    [Serializable]
    public class LibraryData : mst_report_document
    {
        /// <summary>
        /// ラベルデータ ver8.0.0.0
        /// </summary>
        public List<mst_label_def> labels { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LibraryData()
        {
            // The label list starts empty, so a document with no labels still has a usable
            // collection.
            this.labels = new List<mst_label_def>();
        }
    }
    #endregion
}

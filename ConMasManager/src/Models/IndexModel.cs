/*
 * Holds the MVC view models for custom menu settings, notice messages, direct-user links,
 * data-output cooperation views, and data-output editing and limits. Most classes are serializable
 * property bags whose constructors fill defaults or empty collections, so views can bind to them
 * straight away. DataOutputItemSelect and DefSheetList build their selectable field lists by
 * reflecting over the properties of DataOutput.TopField and DataOutput.SheetField and looking up
 * each display name in IRResource. DataOutputCooperationViewDetailModel also defines an XML shape
 * rooted at "view". DataOutputLimitModel reads output limits from a local XML file, or from a
 * common master lookup when that file is absent.
 */
namespace ConMasManager.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web.Mvc;
    using Wellarix.BrilaTra.Properties.IRResources;

    using System.IO;
    using System.Text;

    using Wellarix.BrilaTra.Common;
    using System.Configuration;
    using System.Xml.Serialization;

    using Wellarix.Standard;
    using System.Data;

    /// <summary>
    /// カスタムメニュー設定クラス
    /// </summary>
    [Serializable]
    public class custom_menu_setting
    {
        /// <summary>
        /// Null after the parameterless constructor. Only the int overload fills it, since
        /// SetDefault never touches this member.
        /// </summary>
        public int? custom_menu_id { get; set; }
        public int? custom_id { get; set; }
        /// <summary>
        /// Starts at 0 through SetDefault, as do customize_type, bold, mode, search_rule and the
        /// other integer flags below. No range check is made on any of them.
        /// </summary>
        public int logo_type { get; set; }
        public int customize_type { get; set; }
        public string menu_title { get; set; }
        /// <summary>
        /// SetDefault gives this 10, and device_font_size gets the same value.
        /// </summary>
        public int font_size { get; set; }
        public int bold { get; set; }
        public int mode { get; set; }
        public int search_rule { get; set; }
        /// <summary>
        /// Nullable, but SetDefault assigns 0, so a newly constructed instance never holds null
        /// here.
        /// </summary>
        public int? def_top_id { get; set; }
        public int decode_logic { get; set; }
        public int encoding_type { get; set; }
        public string uuid { get; set; }
        /// <summary>
        /// A plain string kept apart from the three booleans below. Nothing in this class converts
        /// between them.
        /// </summary>
        public string distance { get; set; }
        public int nfc_use_field { get; set; }
        /// <summary>
        /// The Display attribute takes the label from the IRResource entry BeaconDistance0. The
        /// next two booleans use BeaconDistance1 and BeaconDistance2 in the same way.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "BeaconDistance0")]
        public Boolean distance0 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "BeaconDistance1")]
        public Boolean distance1 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "BeaconDistance2")]
        public Boolean distance2 { get; set; }
        public int device_type { get; set; }
        /// <summary>
        /// None of the five system keys, nor their _from and _to variants, gets a default, so all
        /// stay null until bound.
        /// </summary>
        public string system_key1 { get; set; }
        public string system_key2 { get; set; }
        public string system_key3 { get; set; }
        public string system_key4 { get; set; }
        public string system_key5 { get; set; }
        public int? display_number { get; set; }

        public string remark { get; set; }
        public string font_color { get; set; }
        /// <summary>
        /// Raw image bytes. IsLogoImage is a separate flag that this class never derives from this
        /// array.
        /// </summary>
        public byte[] image_file { get; set; }
        public string sys_regist_term { get; set; }
        public string sys_regist_user { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an instance that was never filled reports DateTime.MinValue
        /// here, and the same holds for sys_update_time.
        /// </summary>
        public DateTime sys_regist_time { get; set; }
        public string sys_update_term { get; set; }
        public string sys_update_user { get; set; }
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// Set by its callers only. No member here reads or writes it.
        /// </summary>
        public bool IsLogoImage { get; set; }

        public string system_key1_from { get; set; }
        public string system_key2_from { get; set; }
        public string system_key3_from { get; set; }
        public string system_key4_from { get; set; }
        public string system_key5_from { get; set; }

        public string system_key1_to { get; set; }
        public string system_key2_to { get; set; }
        public string system_key3_to { get; set; }
        public string system_key4_to { get; set; }
        public string system_key5_to { get; set; }

        /// <summary>
        /// 端末起動時文字
        /// </summary>
        public string device_menu_title { get; set; }
        /// <summary>
        /// 端末起動時フォントサイズ
        /// </summary>
        public int device_font_size { get; set; }
        /// <summary>
        /// 端末起動時太文字
        /// </summary>
        public int device_bold { get; set; }
        /// <summary>
        /// 端末起動時文字色
        /// </summary>
        public string device_font_color { get; set; }

        /// <summary>
        /// Defaults to false, because SetDefault does not set it.
        /// </summary>
        public bool isSelected { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public custom_menu_setting()
        {
            // Fills the defaults listed in SetDefault. custom_menu_id stays null.
            this.SetDefault();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="customMenuId">カスタムメニューID</param>
        public custom_menu_setting(int customMenuId)
        {
            // Gives the same defaults as the parameterless constructor. The only difference is
            // custom_menu_id, which becomes the given value instead of null.
            this.SetDefault();
            this.custom_menu_id = customMenuId;
        }

        /// <summary>
        /// デフォルト値設定
        /// </summary>
        private void SetDefault()
        {
            // 置き換え情報IDを設定
            this.custom_id = 1;
            // カスタマイズ区分
            this.customize_type = 0;
            // ロゴ区分
            this.logo_type = 0;
            // 文字サイズ
            this.font_size = 10;
            // 太文字
            this.bold = 0;
            // 文字色
            this.font_color = "0,0,0";
            // モード
            this.mode = 0;
            // 検索ルール
            this.search_rule = 0;
            // トップID
            this.def_top_id = 0;
            // デコードロジック
            this.decode_logic = 0;
            // display_number is nullable but starts at 0 here, matching def_top_id.
            this.device_type = 0;
            this.display_number = 0;
            // エンコーディング
            this.encoding_type = 0;
            // NFCキー値
            this.nfc_use_field = 0;
            // 文字サイズ(端末起動時)
            this.device_font_size = 10;
            // 太文字(端末起動時)
            this.device_bold = 0;
            // 文字色(端末起動時)
            this.device_font_color = "0,0,0";
        }
    }

    /// <summary>
    /// DetailModel
    /// お知らせメッセージ
    /// </summary>
    [Serializable]
    public class mst_message
    {
        /// <summary>
        /// 種別
        /// </summary>
        public enum MessageType
        {
            /// <summary>
            /// The enum values are fixed at 0 and 1, so code that stores the number keeps meaning
            /// the same thing if members are reordered.
            /// </summary>
            DEF = 0,
            REP = 1,
        }
        /// <summary>
        /// SetDefault does not set Type. It starts as DEF only because DEF is the enum's zero
        /// value.
        /// </summary>
        public MessageType Type { get; set; }

        /// <summary>
        /// お知らせメッセージID
        /// </summary>
        public int? MessageId { get; set; }

        /// <summary>
        /// アイコン
        /// </summary>
        public int? Icon { get; set; }

        /// <summary>
        /// メッセージ見出し
        /// </summary>
        public string MessageHearder { get; set; }

        /// <summary>
        /// メッセージ本文
        /// </summary>
        public string MessageBody { get; set; }

        /// <summary>
        /// 画像見出し
        /// </summary>
        public string ImageHearder { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 掲示開始日
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? UseStartDate { get; set; }

        /// <summary>
        /// 掲示終了日
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true)]
        public DateTime? UseEndDate { get; set; }

        /// <summary>
        /// ファイル名 （アップロードされた画像ファイル）
        /// </summary>
        public string ImageFileName { get; set; }

        /// <summary>
        /// お知らせ画像ファイル
        /// </summary>
        public byte[] ImageFile { get; set; }

        /// <summary>
        /// 画像のお知らせかを表す（true:画像/false:文字）
        /// </summary>
        public bool IsImage { get; set; }

        /// <summary>
        /// 画像の変更有無を表す（ true:変更有り/false:変更無し）
        /// </summary>
        public bool IsImageUpdate { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// ユーザーID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// ターム名
        /// </summary>
        public string Term { get; set; }

        /// <summary>
        /// 表示対象組織ID
        /// </summary>
        public int? TopOrgId { get; set; }

        /// <summary>
        /// Applies SetDefault. Every other member keeps its CLR default, so the nullable IDs and
        /// dates start null.
        /// </summary>
        public mst_message()
        {
            this.SetDefault();
        }

        /// <summary>
        /// デフォルト値設定
        /// </summary>
        private void SetDefault()
        {
            // Icon is nullable, but a new message starts with 0, while MessageId and TopOrgId
            // start null.
            Icon = 0;
        }
    }

    /// <summary>
    /// DetailModel
    /// </summary>
    [Serializable]
    public class mst_direct_user
    {
        /// <summary>
        /// 利用者ID
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "user_id")]
        public string user_id { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_user1_domain_id { get; set; }

        /// <summary>
        /// メールアドレス(直接ユーザ用)
        /// </summary>
        public string direct_user1_mail_address { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_user2_domain_id { get; set; }

        /// <summary>
        /// メールアドレス(直接ユーザ用)
        /// </summary>
        public string direct_user2_mail_address { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_user3_domain_id { get; set; }

        /// <summary>
        /// メールアドレス(直接ユーザ用)
        /// </summary>
        public string direct_user3_mail_address { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_user4_domain_id { get; set; }

        /// <summary>
        /// メールアドレス(直接ユーザ用)
        /// </summary>
        public string direct_user4_mail_address { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_user5_domain_id { get; set; }

        /// <summary>
        /// メールアドレス(直接ユーザ用)
        /// </summary>
        public string direct_user5_mail_address { get; set; }

        /// <summary>
        /// ドメインID(直接ユーザ用)
        /// </summary>
        public string direct_group_talk_domain_id { get; set; }

        /// <summary>
        /// グループトークルーム(直接ユーザ用)
        /// </summary>
        public string direct_group_talk_id { get; set; }

        /// <summary>
        /// ターム名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        /// <summary>
        /// ユーザID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// ターム名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        /// <summary>
        /// ユーザID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// 更新日
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }
    }

    /// <summary>
    /// DataOutputCooperationViewDetailModel
    /// データ出力連携表示詳細
    /// </summary>
    [Serializable]
    [XmlRoot("view")]
    public class DataOutputCooperationViewDetailModel
    {
        /// <summary>
        /// The number of empty filter slots the constructor creates. Changing it changes how many
        /// filter entries a new model carries.
        /// </summary>
        private const int FILTER_COUNT = 10;

        #region プロパティ
        /// <summary>
        /// Serialized as the element "name". Members marked XmlIgnore are neither written nor read,
        /// so after deserialization they hold whatever the constructor assigned.
        /// </summary>
        [XmlElement("name")]
        public string PhysicalName { get; set; }

        /// <summary>
        /// XmlIgnore keeps this out of the XML, like Act, PageData and the other screen-only
        /// members.
        /// </summary>
        [XmlIgnore]
        public string TableName { get; set; }

        [XmlIgnore]
        public string Act { get; set; }

        /// <summary>
        /// Excluded from XML. Each new instance gets a fresh PageIndexModel from the constructor.
        /// </summary>
        [XmlIgnore]
        public PageIndexModel PageData { get; set; }

        /// <summary>
        /// Not initialized by the constructor, so it is null until assigned. Each row is a list of
        /// strings.
        /// </summary>
        [XmlIgnore]
        public PaginatedList<System.Collections.Generic.List<string>> ViewDataList { get; set; }

        /// <summary>
        /// Starts as an empty list and is never serialized.
        /// </summary>
        [XmlIgnore]
        public List<SelectListEx> ColumnSelectList { get; set; }

        /// <summary>
        /// Serialized as a "filters" element holding one "filter" child per entry.
        /// </summary>
        [XmlArray("filters")]
        [XmlArrayItem("filter")]
        public List<DataOutputReportViewFilter> Filters { get; set; }

        /// <summary>
        /// Serialized as a "fields" element holding one "field" child per entry. SortFields
        /// reorders this list in place.
        /// </summary>
        [XmlArray("fields")]
        [XmlArrayItem("field")]
        public List<DataOutputReportViewField> Fields { get; set; }

        /// <summary>
        /// Serialized as the element "mbcloud". The constructor creates an empty instance, so it is
        /// not null on a new model.
        /// </summary>
        [XmlElement("mbcloud")]
        public DataOutputReportViewMbCloud MbCloudSetting { get; set; }

        /// <summary>
        /// A comma-separated list of field physical names in the wanted order. SortFields consumes
        /// it and nothing else here reads it.
        /// </summary>
        [XmlIgnore]
        public string SortedFields { get; set; }

        /// <summary>
        /// A string that is not serialized. It sits beside EncodingList, whose item values are code
        /// page numbers as strings.
        /// </summary>
        [XmlIgnore]
        public string Codepage { get; set; }

        /// <summary>
        /// Builds a new two-item array on every read, so changes to the returned items are not kept
        /// between reads.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<SelectListExItem> EncodingList
        {
            get
            {
                // Each Value is a Windows code page number as a string and each Text is the
                // matching encoding name: 932 for shift_jis and 65001 for utf-8.
                return new SelectListExItem[]{
                    new SelectListExItem{ Value="932", Text="shift_jis" },
                    new SelectListExItem{ Value="65001", Text="utf-8" }
                };
            }
        }

        #endregion

        /// <summary>
        /// Sets up every collection and nested object, so a new or deserialized model has no null
        /// list to check before binding.
        /// </summary>
        public DataOutputCooperationViewDetailModel()
        {
            ColumnSelectList = new List<SelectListEx>();
            Filters = new List<DataOutputReportViewFilter>();
            Fields = new List<DataOutputReportViewField>();
            MbCloudSetting = new DataOutputReportViewMbCloud();

            // Adds exactly FILTER_COUNT, that is ten, empty filters, so a new model always starts
            // with ten filter entries.
            for (var i = 0; i < FILTER_COUNT; i++)
            {
                Filters.Add(new DataOutputReportViewFilter());
            }

            // Gets a fresh paging model. The column list passed to it is an empty array.
            PageData = new PageIndexModel();
            PageData.SetSpecificSortableColumns(new string[]{ 
            });
        }

        /// <summary>
        /// Reorders Fields to follow the names in SortedFields, using each name's position as the
        /// field's Order.
        /// </summary>
        public void SortFields()
        {
            // With no SortedFields, neither Order nor the list order changes.
            if (string.IsNullOrEmpty(SortedFields)) return;
            // Split does no trimming, so "a, b" yields " b", which matches only a field whose
            // physical name has that leading space.
            var names = SortedFields.Split(',');

            // index, key(physical name)
            var sortList = names.Select((name, idx) => new cp<int, string>(idx, name)).ToList();

            // Each name is paired with its zero-based position. For "colB,colA", colB gets Order 0
            // and colA gets Order 1.
            sortList.ForEach(v =>{
                // Only the first field with a matching physical name is updated. If a name appears
                // twice in SortedFields, its later position overwrites the earlier one.
                var fld = Fields.Where(r => r.FieldPhysicalName == v.name).FirstOrDefault();
                // Names with no matching field are skipped. Fields not named keep their previous
                // Order, which can equal a position given to a named field.
                if (fld != null) fld.Order = v.idx;
                });

            // Sorts ascending by Order. For the colB,colA example, colB comes first. List.Sort is
            // not stable, so fields with equal Order may come out in any relative order.
            Fields.Sort((f1, f2) => f1.Order - f2.Order);
        }
    }

    /// <summary>
    /// データ出力連携表示DetailModel一覧
    /// </summary>
    [Serializable]
    public class DataOutputCooperationViewListModel
    {
        #region プロパティ
        /// <summary>
        /// The top ID and name shown on the list screen. Nothing here validates them.
        /// </summary>
        public int DefTopId { get; set; }

        public string DefTopName { get; set; }

        public string Act { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// Not created by the constructor, so it is null until the controller assigns it, like
        /// CooperationViewList.
        /// </summary>
        public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 表示ファイル リスト
        /// </summary>
        public PaginatedList<CooperationViewInfo> CooperationViewList { get; set; }

        /// <summary>
        /// Only this member is created by the constructor. The paging values start at 0.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        #endregion

        #region コンストラクタ
        public DataOutputCooperationViewListModel()
        {
            // Gives the role manager an instance so views can query it without a null check.
            this.RoleManager = new GroupRoleManager();
        }
        #endregion
    }

    /// <summary>
    /// 連携表示情報
    /// </summary>
    [Serializable]
    public class CooperationViewInfo
    {
        /// <summary>
        /// Three display forms. GetViewTypeName maps each one to a resource label.
        /// </summary>
        public enum CooperationViewType
        {
            Single,
            Table,
            Pin,
        }

        /// <summary>
        /// 表示形態
        /// </summary>
        public CooperationViewType ViewType { get; set; }

        /// <summary>
        /// 物理名
        /// </summary>
        public string PhysicalName { get; set; }

        /// <summary>
        /// テーブル名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 別名連番
        /// </summary>
        public int ViewNo { get; set; }

        /// <summary>
        /// 表示形態区分名を取得する
        /// </summary>
        /// <returns>表示形態区分名</returns>
        public string GetViewTypeName()
        { 
            // Maps each display form to a localized resource string.
            switch (ViewType)
            { 
                case CooperationViewType.Single:
                    return IRResource.SingleForm;
                case CooperationViewType.Table:
                    return IRResource.TableForm;
                case CooperationViewType.Pin:
                    return IRResource.PinCoordinationTable;
                // A ViewType value outside the three named ones, for example a cast from 3, gives
                // an empty string rather than throwing.
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// データ出力編集DetailModel
    /// </summary>
    [Serializable]
    public class DataOutputEditModel
    {
        /// <summary>
        /// 要求トップID
        /// </summary>
        public int requestDefTopId { get; set; }
        
        /// <summary>
        /// 操作状態
        /// </summary>
        public string act { get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        public bool IsAutoOutput { get; set; }

        /// <summary>
        /// トップリスト
        /// </summary>
        public List<def_top> def_tops { get; set; }

        /// <summary>
        /// 出力項目選択情報
        /// </summary>
        public DataOutputItemSelect outputSelectData { get; set; }

        /// <summary>
        /// 選択項目
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SelectedRepNames")]
        public List<string> SelectedRepNames { get; set; }

        /// <summary>
        /// グループ権限情報
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// Creates every list and helper object, so after construction none of the reference
        /// members is null unless reassigned.
        /// </summary>
        public DataOutputEditModel()
        {
            this.def_tops = new List<def_top>();
            // Constructing DataOutputItemSelect already runs the TopField reflection, so each edit
            // model pays that cost once.
            this.outputSelectData = new DataOutputItemSelect();
            this.SelectedRepNames = new List<string>();
            this.RoleManager = new GroupRoleManager();
        }
    }

    /// <summary>
    /// 出力項目選択情報
    /// </summary>
    [Serializable]
    public class DataOutputItemSelect
    {
        /// <summary>
        /// 送信先フォルダ（簡易CSV連携）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareCsvFolder")]
        public string DocuShareCsvFolder { get; set; }

        /// <summary>
        /// 送信先フォルダ（PDF出力）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuSharePdfFolder")]
        public string DocuSharePdfFolder { get; set; }

        /// <summary>
        /// 送信先フォルダ（EXCEL出力）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareExcelFolder")]
        public string DocuShareExcelFolder { get; set; }

        /// <summary>
        /// 送信先フォルダ（XDW出力）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareXdwFolder")]
        public string DocuShareXdwFolder { get; set; }

        /// <summary>
        /// 出力ファイル名を日付付ける
        /// フォーマット（CSV出力）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareDateFormat")]
        public string DocuShareDateFormat { get; set; }

        /// <summary>
        /// 遠隔地の共有フォルダへ保存する
        /// 遠隔地の共有フォルダ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareSharedFolder")]
        public string DocuShareSharedFolder { get; set; }

        /// <summary>
        /// 遠隔地の共有フォルダへ保存する
        /// ログインユーザ名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareSharedFolderUser")]
        public string DocuShareSharedFolderUser { get; set; }

        /// <summary>
        /// 遠隔地の共有フォルダへ保存する
        /// パスワード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(IRResource), Name = "DocuShareSharedFolderPswd")]
        public string DocuShareSharedFolderPswd { get; set; }

        /// <summary>
        /// CSV出力
        /// CSVインターフェイスオプション
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsDocuShareInterface")]
        public bool IsDocuShareInterface { get; set; }

        /// <summary>
        /// 編集対象トップID
        /// </summary>
        public int defTopId { get; set; }

        /// <summary>
        /// 操作状態
        /// </summary>
        public string act { get; set; }

        /// <summary>
        /// トップ基本関連フィールド
        /// </summary>
        public List<SelectType> TopFields { get; set; }

        /// <summary>
        /// シート情報
        /// </summary>
        public List<DefSheetList> Sheets { get; set; }

        /// <summary>
        /// データ明細毎にファイル出力する
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsClusterDetails")]
        public bool IsClusterDetails { get; set; }

        #region 出力モードによる制御
        /// <summary>
        /// 出力モード
        /// </summary>
        public string OutputMode { get; set; }

        /// <summary>
        /// These flags are independent of OutputMode. Nothing in this class derives one from the
        /// other, and all of them start false.
        /// </summary>
        public bool IsPdfOutput { get; set; }

        public bool IsPdfLayerOutput { get; set; }

        public bool IsExcelOutput { get; set; }

        public bool IsWithImageOutput { get; set; }

        public bool IsWithPdfOutput { get; set; }

        public bool IsWithPdfLayerOutput { get; set; }

        /// <summary>
        /// The Remote attribute on PdfOutputSheetSelectNo below makes MVC client validation call
        /// the IsPdfOutputSheetSelectNo action on the Common controller.
        /// </summary>
        public bool IsWithExcelOutput { get; set; }

        #endregion

        /// <summary>
        /// PDF出力シート選択
        /// </summary>
        public string PdfOutputSheetSelect { get; set; }

        /// <summary>
        /// 悪意のあるチェック文字列入力抑止
        /// </summary>
        [Remote("IsPdfOutputSheetSelectNo", "Common", ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "IsPdfOutputSheetSelectNo")]
        public string PdfOutputSheetSelectNo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="System.Exception">想定外の例外エラーが発生した場合</exception>
        public DataOutputItemSelect()
        {
            // Fills TopFields from reflection, then sets the defaults. Any exception from
            // GetTopFields reaches the caller of this constructor.
            try
            {
                // トップ基本情報作成
                this.TopFields = this.GetTopFields();

                // Sheets starts empty. Callers add DefSheetList entries for the selected top.
                this.Sheets = new List<DefSheetList>();

                // デフォルト出力モード
                this.OutputMode = "0";

                // PDFシート選択
                PdfOutputSheetSelect = "0";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// トップ基本関連フィールドリストを取得する
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception">想定外の例外エラーが発生した場合</exception>
        private List<SelectType> GetTopFields()
        {
            try
            {
                #region DataOutput.TopField

                // One SelectType per property of DataOutput.TopField, each selected by default
                // through the SelectType constructor.
                var topFieldList = new List<SelectType>();

                // DataOutput.TopFieldのTypeを取得する。
                var topFieldType = typeof(DataOutput.TopField);

                // Propertyを取得する
                var topFieldMembers = topFieldType.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);

                // DeclaredOnly leaves out inherited properties. Fields, methods and nested types
                // are dropped by comparing the member kind's name with "Property". List order
                // follows what GetMembers returns.
                foreach (var child in topFieldMembers.Where((child) => child.MemberType.ToString() == "Property"))
                {
                    var topFieldInstance = child;

                    var s = new SelectType();
                    // FieldId is the property name itself, so code that matches on FieldId depends
                    // on the property names of DataOutput.TopField.
                    s.FieldId = topFieldInstance.Name;

                    // A fixed set of property names use a prefixed resource key. For every other
                    // property, the property name is the resource key.
                    switch (s.FieldId)
                    {
                        case "Top_auto_gen":
                        case "Top_auto_gen_name":
                        case "Top_auto_select_gen":
                        case "Top_mobile_save":
                        case "Top_mobile_save_name":
                        case "Top_remarks_edit":
                        case "Top_remarks_edit_name":
                        case "Top_report_type_name":
                        case "Top_sys_regist_term":
                        case "Top_sys_update_term":
                        case "Top_top_remarks2":
                            // For the property Top_auto_gen, the key looked up is
                            // "DataOutputResource-Top_auto_gen".
                            s.FieldName = ReplaceNullToEmpty(
                                IRResource.ResourceManager.GetString("DataOutputResource-" + topFieldInstance.Name)
                                );
                            break;
                        default:
                            // A property with no resource entry gets an empty FieldName rather
                            // than null.
                            s.FieldName = ReplaceNullToEmpty(
                                IRResource.ResourceManager.GetString(topFieldInstance.Name)
                                );
                            break;
                    }

                    // The field is added even when its name lookup came back empty.
                    topFieldList.Add(s);
                }

                // The whole list is rebuilt on every call, because nothing here caches it.
                return topFieldList;

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// nullを空文字に設定する
        /// </summary>
        /// <param name="value">置換前の文字列</param>
        /// <returns>置換後の文字列</returns>
        private string ReplaceNullToEmpty(string value)
        {
            // Returns string.Empty for both null and "", and the input unchanged otherwise, so
            // FieldName is never null.
            string newValue = value;
            if (string.IsNullOrEmpty(newValue))
            {
                newValue = string.Empty;
            }

            return newValue;
        }
    }

    /// <summary>
    /// 選択フィールドクラス
    /// </summary>
    [Serializable]
    public class SelectType
    {
        /// <summary>
        /// 選択状態を返す
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 送信ポストの際に、選択状態かをチェックする
        /// </summary>
        public bool IsSelectedPost { get; set; }

        /// <summary>
        /// フィールド名
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// フィールドID（DB名称）
        /// </summary>
        public string FieldId { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectType()
        {
            // Every field starts selected. IsSelectedPost starts false and is set separately.
            this.IsSelected = true;
        }
    }

    /// <summary>
    /// シート情報
    /// </summary>
    [Serializable]
    public class DefSheetList
    {
        /// <summary>
        /// シート情報
        /// </summary>
        public int SheetId { get; set; }

        /// <summary>
        /// シート情報
        /// 非サブシートの場合、SheetId の値
        /// </summary>
        public int? SheetIdSub { get; set; }

        /// <summary>
        /// シートNo.
        /// </summary>
        public string SheetNo { get; set; }

        /// <summary>
        /// 帳票管理ID
        /// </summary>
        public string RepSheetId { get; set; }

        /// <summary>
        /// 複写枚数
        /// </summary>
        public int MaxCopySheetCount { get; set; }

        /// <summary>
        /// 参加組織特定用フォルダ名
        /// </summary>
        public string SheetOrg { get; set; }

        /// <summary>
        /// シートフィールドリスト
        /// </summary>
        public List<SelectType> SheetFields { get; set; }

        /// <summary>
        /// クラスタリスト
        /// </summary>
        public List<DefClusterSelect> Clusters { get; set; }

        /// <summary>
        /// people Function 時の受取リスト
        /// </summary>
        public string ClusterSelectIdsPost { get; set; }

        /// <summary>
        /// people Function 時の受取リスト
        /// </summary>
        public string ClusterSelectValueIdsPost { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="System.Exception">想定外の例外エラーが発生した場合</exception>
        public DefSheetList()
        {
            // Clusters starts empty. SheetFields is built by reflection on every construction.
            this.Clusters = new List<DefClusterSelect>();
            // Each new DefSheetList repeats the reflection over DataOutput.SheetField, so a model
            // with many sheets does it once per sheet.
            this.SheetFields = this.GetSheetFields();
        }

        /// <summary>
        /// シートのフィールドリストを取得する
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception">想定外の例外エラーが発生した場合</exception>
        private List<SelectType> GetSheetFields()
        {
            // Works like GetTopFields, except that every property name is used directly as its
            // resource key, with no prefix.
            try
            {
                #region DataOutput.SheetField

                var sheetFieldList = new List<SelectType>();

                // DataOutput.SheetFieldのTypeを取得する。
                var sheetFieldClassType = typeof(DataOutput.SheetField);

                // Propertyを取得する
                var sheetFieldMembers = sheetFieldClassType.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);

                // Keeps only public properties declared on DataOutput.SheetField itself, in the
                // order GetMembers returns them.
                foreach (var child in sheetFieldMembers.Where((child) => child.MemberType.ToString() == "Property"))
                {
                    var sheetFieldInstance = child;

                    var s = new SelectType();
                    s.FieldId = sheetFieldInstance.Name;

                    // A missing resource entry turns into an empty FieldName.
                    s.FieldName = ReplaceNullToEmpty(
                        IRResource.ResourceManager.GetString(sheetFieldInstance.Name)
                        );
                    // FieldId holds the property name, and IsSelected starts true from the
                    // SelectType constructor.
                    sheetFieldList.Add(s);
                }

                return sheetFieldList;

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// nullを空文字に設定する
        /// </summary>
        /// <param name="value">置換前の文字列</param>
        /// <returns>置換後の文字列</returns>
        private string ReplaceNullToEmpty(string value)
        {
            // The same conversion as in DataOutputItemSelect: null or empty in, string.Empty out.
            string newValue = value;
            if (string.IsNullOrEmpty(newValue))
            {
                newValue = string.Empty;
            }

            return newValue;
        }
    }

    /// <summary>
    /// 選択クラスタクラス
    /// </summary>
    [Serializable]
    public class DefClusterSelect
    {
        /// <summary>
        /// クラスタ選択
        /// </summary>
        public bool selectCluster { get; set; }

        /// <summary>
        /// クラスタID
        /// </summary>
        public int ClusterId { get; set; }

        /// <summary>
        /// クラスタ名称
        /// </summary>
        public string ClusterName { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string ClusterSpare { get; set; }

        /// <summary>
        /// クラスタ値区分
        /// </summary>
        public string ClusterValueType { get; set; }

        /// <summary>
        /// クラスタ区分
        /// </summary>
        public string ClusterType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DefClusterSelect()
        {
            // トップクラス(-1)
            this.ClusterId = -1;
            // クラスタ値区分:単数
            this.ClusterValueType = "0";
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so ClusterId stays 0 and
        /// ClusterValueType null rather than -1 and "0". Only selectCluster comes from the
        /// arguments.
        /// </summary>
        public DefClusterSelect(def_cluster cr, bool select)
        {
            this.selectCluster = select;
        }
    }

    /// <summary>
    /// データ出力上限クラス
    /// </summary>
    [Serializable]
    public class DataOutputLimitModel
    {
        /// <summary>
        /// CSV(デフォルト0)表示上限レコード数
        /// </summary>
        public string CsvLimit { get; set; }

        /// <summary>
        /// CSV(画像CSV)表示上限レコード数
        /// </summary>
        public string CsvImageLimit { get; set; }

        /// <summary>
        /// PDF出力上限レコード数
        /// </summary>
        public string PdfLimit { get; set; }

        /// <summary>
        /// EXCEL出力上限レコード数
        /// </summary>
        public string ExcelLimit { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataOutputLimitModel()
        {
            // Every limit starts as the string "0". A limit keeps that value if neither source
            // supplies one.
            this.CsvLimit = "0";
            this.CsvImageLimit = "0";
            this.PdfLimit = "0";
            this.ExcelLimit = "0";

            // Loads the real limits right away, so constructing this model reads the file system
            // or the master table.
            this.OutputLimitValue();
        }

        /// <summary>
        /// リミットの値を出力する
        /// </summary>
        public void OutputLimitValue()
        {
            // ローカルファイルのデータ出力リミット
            var localSettingFile = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "cloudLimit.xml");
            // Path.Combine throws if the ClientSettings app setting is missing. When the file
            // exists, XElement.Load throws on malformed XML.
            System.Xml.Linq.XElement localSetting = null;
            // Whether this file exists decides the source for all four limits. If present, the
            // master table is never consulted, even for elements the file lacks.
            if (File.Exists(localSettingFile)) localSetting = System.Xml.Linq.XElement.Load(localSettingFile);

            // CSV(デフォルト+簡易CSV)出力上限
            // ローカルファイル読込
            if (localSetting != null)
            {
                // The element is looked up directly under the file's root. Its text is kept as a
                // string and is not parsed or checked as a number.
                if (localSetting.Element("dataoutputLimitCsv") != null)
                    this.CsvLimit = localSetting.Element("dataoutputLimitCsv").Value;
            }
            else
            {
                // The master lookup is called twice, once for the count and once for the value.
                // The first row's com_value is used, and with no rows the previous value stays.
                if (Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "CSV",
                    string.Empty).Count > 0)
                    this.CsvLimit = Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "CSV",
                    string.Empty).First().com_value;
            }
            // CSV(画像CSV・PDF出力時)出力上限
            // ローカルファイル読込
            if (localSetting != null)
            {
                // The same pattern as the CSV limit, using the element dataoutputLimitCsvImage or
                // the master code CSV_IMAGE.
                if (localSetting.Element("dataoutputLimitCsvImage") != null)
                    this.CsvImageLimit = localSetting.Element("dataoutputLimitCsvImage").Value;
            }
            else
            {
                if (Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "CSV_IMAGE",
                    string.Empty).Count > 0)
                    this.CsvImageLimit = Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "CSV_IMAGE",
                    string.Empty).First().com_value;
            }
            // PDF出力上限
            // ローカルファイル読込
            if (localSetting != null)
            {
                // The same pattern again, using the element dataoutputLimitPdf or the master code
                // PDF.
                if (localSetting.Element("dataoutputLimitPdf") != null)
                    this.PdfLimit = localSetting.Element("dataoutputLimitPdf").Value;
            }
            else
            {
                if (Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "PDF",
                    string.Empty).Count > 0)
                    this.PdfLimit = Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "PDF",
                    string.Empty).First().com_value;
            }
            // EXCEL出力上限
            // ローカルファイル読込
            if (localSetting != null)
            {
                // The last limit uses the element dataoutputLimitExcel or the master code EXCEL.
                // Calling OutputLimitValue again re-reads the sources and overwrites only the
                // values it finds.
                if (localSetting.Element("dataoutputLimitExcel") != null)
                    this.ExcelLimit = localSetting.Element("dataoutputLimitExcel").Value;
            }
            else
            {
                if (Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "EXCEL",
                    string.Empty).Count > 0)
                    this.ExcelLimit = Common.GetMstCommon(
                    "DATAOUTPUT_LIMIT",
                    string.Empty,
                    "EXCEL",
                    string.Empty).First().com_value;
            }
        }
    }
}

/*
 * Plain data classes carry label-search criteria, group and common master records, and the
 * label-list view state between controllers and views. LabelSearchData and LabelIndexModel set
 * their defaults in their constructors, so a freshly built instance is ready to use without
 * further setup. mst_group and mst_common get their captions and validation messages from
 * IRResource through DataAnnotations attributes, so changing a resource key changes what every
 * form shows. mst_group2 extends mst_group with a single extra path field. Every class is marked
 * serializable so runtime serializers that require the attribute will accept its instances.
 */
namespace ConMasManager.Models
{
    using Wellarix.BrilaTra.Properties.IRResources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Search and paging criteria for the label list; the constructor gives a new instance 20 rows
    /// per page with paging on, and PageIndex stays at 0 because the constructor never sets it.
    /// </summary>
    [System.SerializableAttribute()]
    public class LabelSearchData
    {
        public bool IsPaging { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public string LabelName { get; set; }

        public string LabelSearchType { get; set; }

        /// <summary>
        /// Nullable, unlike the other numeric criteria, so it can be left without a value; it is
        /// not set by the constructor and starts as null.
        /// </summary>
        public int? ReportId { get; set; }

        public string LabelCheckedType { get; set; }


        /// <summary>
        /// Defaults are set here rather than in property initializers, so any code that builds this
        /// class with the parameterless constructor (including model binding) starts from the same
        /// values.
        /// </summary>
        public LabelSearchData()
        {
            //--初期値の設定;
            this.PageSize = 20;
            // Both search-type strings start as "0" instead of null, so comparisons against them
            // never see a null value on a fresh instance.
            this.LabelSearchType = "0";
            this.IsPaging = true;

            this.LabelCheckedType = "0";
        }
    }

    /// <summary>
    /// Group master record; each Display attribute looks up its caption in IRResource by the Name
    /// key, and a property with no Display attribute falls back to its own property name as its
    /// caption.
    /// </summary>
    [Serializable]
    public class mst_group
    {
        /// <summary>
        /// A new instance holds 0 here until a stored group id is assigned.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "group_id")]
        public int group_id { get; set; }

        /// <summary>
        /// システム定義キー
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey { get; set; }

        /// <summary>
        /// Required with default settings rejects null, empty and whitespace-only names, and the
        /// error text comes from the MSG_REQUIRED resource entry.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "group_name")]
        public string group_name { get; set; }

        /// <summary>
        /// The parent id and the two path strings are plain stored values; nothing in this class
        /// keeps them consistent, so code that moves a group under another parent must update both
        /// paths itself.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "upper_group_id")]
        public int upper_group_id { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "group_id_path")]
        public string group_id_path { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "group_name_path")]
        public string group_name_path { get; set; }

        /// <summary>
        /// Each permission flag is a bool that defaults to false, so a new group starts with no
        /// permissions until they are set one by one.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_mst_read")]
        public bool role_mst_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_update")]
        public bool role_mst_update { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_create")]
        public bool role_mst_create { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_delete")]
        public bool role_mst_delete { get; set; }

        /// <summary>
        /// No Display attribute here, so any caption generated from metadata shows the raw property
        /// name instead of a resource string.
        /// </summary>
        public bool role_def_approve { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_def_read")]
        public bool role_def_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_def_update")]
        public bool role_def_update { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_def_create")]
        public bool role_def_create { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_def_delete")]
        public bool role_def_delete { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_rep_create")]
        public bool role_rep_create { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_rep_read")]
        public bool role_rep_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_rep_update")]
        public bool role_rep_update { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_rep_delete")]
        public bool role_rep_delete { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "group_remarks")]
        public string group_remarks { get; set; }

        /// <summary>
        /// Defaults to false, so a newly created group record is not flagged.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_deleted")]
        public bool deleted { get; set; }

        /// <summary>
        /// The registration and update audit fields are plain values filled by the caller; nothing
        /// here sets them automatically.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// The format shows the value only down to minutes, and ApplyFormatInEditMode applies the
        /// same format to edit inputs, so a value edited and posted back carries no seconds.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// DateTime is non-nullable, so an instance never given a value holds DateTime.MinValue,
        /// which this format still renders.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }

        /// <summary>
        /// The library flags reuse the role_mst_* resource keys, so they show the same captions as
        /// the master-maintenance flags, and changing those resource entries changes both.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_mst_read")]
        public bool role_library_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_update")]
        public bool role_library_update { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_create")]
        public bool role_library_create { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_delete")]
        public bool role_library_delete { get; set; }

        /// <summary>
        /// The schedule flags reuse the same role_mst_* captions as well.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_mst_read")]
        public bool role_schedule_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_update")]
        public bool role_schedule_update { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_create")]
        public bool role_schedule_create { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_delete")]
        public bool role_schedule_delete { get; set; }

        /// <summary>
        /// The custom flags reuse the read caption here and the update caption on the next flag.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_mst_read")]
        public bool role_custom_read { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_mst_update")]
        public bool role_custom_mentenance { get; set; }

        /// <summary>
        /// ユーザー情報の照会権限
        /// </summary>
        public bool role_mst_user_read { get; set; }

        /// <summary>
        /// ユーザー情報の新規登録権限
        /// </summary>
        public bool role_mst_user_create { get; set; }

        /// <summary>
        /// ユーザー情報の更新権限
        /// </summary>
        public bool role_mst_user_update { get; set; }

        /// <summary>
        /// ユーザー情報の削除権限
        /// </summary>
        public bool role_mst_user_delete { get; set; }

        /// <summary>
        /// 端末情報の照会権限
        /// </summary>
        public bool role_mst_terminal_read { get; set; }

        /// <summary>
        /// 端末情報の新規登録権限
        /// </summary>
        public bool role_mst_terminal_create { get; set; }

        /// <summary>
        /// 端末情報の更新権限
        /// </summary>
        public bool role_mst_terminal_update { get; set; }

        /// <summary>
        /// 端末情報の削除権限
        /// </summary>
        public bool role_mst_terminal_delete { get; set; }

        /// <summary>
        /// システム定義情報の照会権限
        /// </summary>
        public bool role_mst_system_read { get; set; }

        /// <summary>
        /// システム定義情報の新規登録権限
        /// </summary>
        public bool role_mst_system_create { get; set; }

        /// <summary>
        /// システム定義情報の更新権限
        /// </summary>
        public bool role_mst_system_update { get; set; }

        /// <summary>
        /// システム定義情報の削除権限
        /// </summary>
        public bool role_mst_system_delete { get; set; }

        /// <summary>
        /// 管理者向け帳票データ情報の照会権限
        /// </summary>
        public bool role_mst_data_read { get; set; }

        /// <summary>
        /// 管理者向け帳票データ情報の新規登録権限
        /// </summary>
        public bool role_mst_data_create { get; set; }

        /// <summary>
        /// 管理者向け帳票データ情報の更新権限
        /// </summary>
        public bool role_mst_data_update { get; set; }

        /// <summary>
        /// 管理者向け帳票データ情報の削除権限
        /// </summary>
        public bool role_mst_data_delete { get; set; }

        /// <summary>
        /// 帳票定義情報の照会権限
        /// </summary>
        public bool role_def_read_manager { get; set; }

        /// <summary>
        /// 帳票定義情報の更新権限
        /// </summary>
        public bool role_def_update_manager { get; set; }

        /// <summary>
        /// 帳票定義情報の削除権限
        /// </summary>
        public bool role_def_delete_manager { get; set; }

        /// <summary>
        /// 管理者向け帳票情報の照会権限
        /// </summary>
        public bool role_rep_read_manager { get; set; }

        /// <summary>
        /// 管理者向け帳票情報の更新権限
        /// </summary>
        public bool role_rep_update_manager { get; set; }

        /// <summary>
        /// 管理者向け帳票情報の削除権限
        /// </summary>
        public bool role_rep_delete_manager { get; set; }

        /// <summary>
        /// 管理者向け帳票情報の上書き権限
        /// </summary>
        public bool role_rep_super_manager { get; set; }

        /// <summary>
        /// データ出力権限
        /// </summary>
        public bool role_data_output { get; set; }

        /// <summary>
        /// 自動生成停止/再開権限
        /// </summary>
        public bool role_auto_generate { get; set; }

        /// <summary>
        /// 管理者向けラベル情報の照会権限
        /// </summary>
        public bool role_label_read_manager { get; set; }

        /// <summary>
        /// 管理者向けラベル情報の登録権限
        /// </summary>
        public bool role_label_create_manager { get; set; }

        /// <summary>
        /// 管理者向けラベル情報の更新権限
        /// </summary>
        public bool role_label_update_manager { get; set; }

        /// <summary>
        /// 管理者向けラベル情報の削除権限
        /// </summary>
        public bool role_label_delete_manager { get; set; }

        /// <summary>
        /// カスタムメニューの参照権限
        /// </summary>
        public bool role_custom_menu_read { get; set; }

        /// <summary>
        /// カスタムメニューの編集権限
        /// </summary>
        public bool role_custom_menu_update { get; set; }

        /// <summary>
        /// フォルダ管理の参照権限
        /// </summary>
        public bool role_binder_read { get; set; }

        /// <summary>
        /// フォルダ管理の編集権限
        /// </summary>
        public bool role_binder_update { get; set; }

        /// <summary>
        /// フォルダ管理の削除権限
        /// </summary>
        public bool role_binder_delete { get; set; }

        /// <summary>
        /// API実行権限
        /// </summary>
        public bool role_api_execute { get; set; }

        /// <summary>
        /// 入力代行権限
        /// </summary>
        public bool role_irfd_read { get; set; }

        /// <summary>
        /// 入力代行編集権限
        /// </summary>
        public bool role_irfd_update { get; set; }

        /// <summary>
        /// 公報源データ管理の参照権限
        /// </summary>
        public bool IsReferRole { get; set; }

        /// <summary>
        /// 公報源データ管理の編集権限
        /// </summary>
        public bool IsEditRole { get; set; }

        /// <summary>
        /// 公報源データ管理のテンプレートID
        /// </summary>
        public int IrfdTemplateId { get; set; }

        /// <summary>
        /// 公報源データ管理のテンプレート名
        /// </summary>
        public string IrfdTemplateName { get; set; }
    }

    /// <summary>
    /// Inherits every group field and permission flag and adds only the parent's name path, so an
    /// instance can be passed anywhere an mst_group is expected.
    /// </summary>
    [Serializable]
    public class mst_group2 : mst_group
    {
        /// <summary>
        /// A plain stored value, not derived from group_name_path or upper_group_id.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "upper_group_name_path")]
        public string upper_group_name_path { get; set; }
    }

    /// <summary>
    /// Common master record addressed by a key and an index, with a display name, a value and a
    /// locale, plus the same audit fields and display formats as the group record.
    /// </summary>
    [Serializable]
    public class mst_common
    {
        [Display(ResourceType = typeof(IRResource), Name = "com_id")]
        public int com_id { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only keys, using the MSG_REQUIRED message.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "com_key")]
        public string com_key { get; set; }

        /// <summary>
        /// Required on a non-nullable int has no null to reject, so a new instance passes this
        /// check with 0.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "com_index")]
        public int com_index { get; set; }

        /// <summary>
        /// The name is validated the same way as the key, while com_value and com_locale carry no
        /// Required attribute and may be left empty.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "com_name")]
        public string com_name { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "com_value")]
        public string com_value { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "com_locale")]
        public string com_locale { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }

        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }

        /// <summary>
        /// Same minute-level display and edit format as the registration time, so seconds are
        /// dropped in both places.
        /// </summary>
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }
        /// <summary>
        /// Carries no Display or validation attribute, so data-annotation validation does not check
        /// it.
        /// </summary>
        public SelectListEx localeList { get; set; }

        /// <summary>
        /// 出力先にサーバを指定可能
        /// </summary>
        public bool IsCloudOutputSetting { get; set; }

        /// <summary>
        /// 出力先サーバの固定パス（設定されている場合はパスを変更不可）
        /// </summary>
        public string CloudOutputFixedPathSetting { get; set; }
    }

    /// <summary>
    /// ラベル一覧ビュー用モデルクラス
    /// </summary>
    [Serializable]
    public class LabelIndexModel
    {
        /// <summary>
        /// View model state for the label list; most members are plain strings that the controller
        /// and view pass back and forth unchanged.
        /// </summary>
        public LabelList.ReportMode mode { get; set; }
        /// <summary>
        /// The flat list and the tree list are separate collections; the constructor creates both
        /// empty, so a view can loop over them without a null check.
        /// </summary>
        public List<Label> mst_labels { get; set; }
        public List<Label> mst_labels_tree { get; set; }
        public string LabelListDisplayType { get; set; }
        public string LabelSelectID { get; set; }
        /// <summary>
        /// Not created by the constructor, so it is null until a caller assigns the selected label
        /// definition.
        /// </summary>
        public mst_label_def mst_label { get; set; }
        /// <summary>
        /// Held as a string rather than a bool, so callers must compare text values to test it.
        /// </summary>
        public string IsLabelError { get; set; }
        public string LabelAct { get; set; }
        public string LabelCreateMode { get; set; }

        /// <summary>
        ///　新規作成時：選択階層ラベルのID
        /// </summary>
        public string LabelParentString { get; set; }

        /// <summary>
        /// Created in the constructor, so code reading permissions from a fresh model never meets a
        /// null manager.
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 戻る時に表示するページ
        /// </summary>
        public int LabelPageIndexBackup { get; set; }

        //ラベル一覧ビューで一旦切り替えてキャンセルでラベル一覧ビューに戻る場合にSearchname保持のために追加
        public string SearchNameLabelViewBackup { get; set; }

        /// <summary>
        /// 出図のみのテナントか
        /// </summary>
        public bool IsFreeDrawOnly { get; set; }

        /// <summary>
        /// Everything not set here keeps its language default: the strings and mst_label are null,
        /// mode is its default enum value, and IsFreeDrawOnly is false.
        /// </summary>
        public LabelIndexModel()
        {
            mst_labels = new List<Label>();
            mst_labels_tree = new List<Label>();
            // A fresh GroupRoleManager is built for each model, so instances do not share
            // permission state.
            this.RoleManager = new GroupRoleManager();
            //「戻る」を初期化時の1ページを見えるようにする
            LabelPageIndexBackup = 1;
        }
    }
}

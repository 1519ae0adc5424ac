/*
 * Defines serializable MVC view models for a report definition header, a definition-to-label link
 * and the report input edit screen. Data annotations on the properties drive form rendering and
 * validation: Display takes its caption from IRResource by key, Required adds a validation rule,
 * HiddenInput emits the value as a hidden field, and DisplayFormat fixes how dates are written.
 * Most members are plain auto-properties. The logic lives in def_top, where four wrapper
 * properties split use_start_date and use_end_date into date and time parts that share one stored
 * value, and where nullToEmptyString turns null remark strings into empty ones. The constructors
 * create nested objects, so callers can use those objects straight away without null checks.
 */
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common.Linkage;

namespace ConMasManager.Models
{
    /// <summary>
    /// Holds one definition header for editing and listing: stored columns with their validation
    /// and caption attributes first, then display text and settings for list screens, then further
    /// feature settings. Because the class is marked Serializable, binary serialization of an
    /// instance also needs every referenced type, such as OutputFilesXmlData, DefinitionApproveInfo
    /// and AutoNumberingXmlData, to be serializable.
    /// </summary>
    [Serializable]
    public class def_top
    {
        //編集用の項目
        [Required]
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        public int def_top_id { get; set; }
        /// <summary>
        /// As with def_top_id, Required on a non-nullable int never fails once a value is bound,
        /// not even for 0. The attribute only rejects null, and an int property cannot hold null.
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(IRResource), Name = "def_top_org")]
        public int def_top_org { get; set; }
        [Required]
        [Display(ResourceType = typeof(IRResource), Name = "rev_no")]
        public int rev_no { get; set; }

        /// <summary>
        /// On a string, Required by default rejects null, an empty string and a whitespace-only
        /// string, so a blank def_top_name fails validation.
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(IRResource), Name = "def_top_name")]
        public string def_top_name { get; set; }
        /// <summary>
        /// The stored columns from here on have no Required attribute. For the int ones this
        /// changes nothing in validation, since an int always holds a value and defaults to 0.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "report_type")]
        public int report_type { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_count")]
        public int def_sheet_count { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_gen")]
        public int auto_gen { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "public_status")]
        public int public_status { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen")]
        public int auto_select_gen { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "mobile_save")]
        public int mobile_save { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "remarks_edit")]
        public int remarks_edit { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_thumbnail")]
        public string thumbnail { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "xml_data")]
        public string xml_data { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name1")]
        public string top_remarks_name1 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name2")]
        public string top_remarks_name2 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name3")]
        public string top_remarks_name3 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name4")]
        public string top_remarks_name4 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name5")]
        public string top_remarks_name5 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name6")]
        public string top_remarks_name6 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name7")]
        public string top_remarks_name7 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name8")]
        public string top_remarks_name8 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name9")]
        public string top_remarks_name9 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name10")]
        public string top_remarks_name10 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks1")]
        public string top_remarks1 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks2")]
        public string top_remarks2 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks3")]
        public string top_remarks3 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks4")]
        public string top_remarks4 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks5")]
        public string top_remarks5 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks6")]
        public string top_remarks6 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks7")]
        public string top_remarks7 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks8")]
        public string top_remarks8 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks9")]
        public string top_remarks9 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks10")]
        public string top_remarks10 { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_deleted")]
        public int deleted { get; set; }

        /// <summary>
        /// The audit columns below are rendered by the MVC templates as hidden inputs with no
        /// visible text. An edit form therefore posts them back along with the rest of the record.
        /// </summary>
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        public string sys_regist_term { get; set; }
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }
        /// <summary>
        /// In .NET custom formats, "/" and ":" are placeholders for the current culture's date and
        /// time separators, so the text shown here follows the culture. ApplyFormatInEditMode also
        /// puts this text into edit boxes, and binding must then parse it back.
        /// </summary>
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        public string sys_update_term { get; set; }
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }
        /// <summary>
        /// This is non-nullable like sys_regist_time, so an unset value is DateTime.MinValue rather
        /// than null.
        /// </summary>
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }

        //一覧表示用の項目
        [Display(ResourceType = typeof(IRResource), Name = "report_type_name")]
        public string report_type_name { get; set; }
        /// <summary>
        /// These list-display strings are kept apart from the integer codes above, so a view can
        /// show text without translating codes. Nothing in this class fills them, so they stay null
        /// unless they are assigned.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "public_status_name")]
        public string public_status_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen_name")]
        public string auto_select_gen_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "auto_gen_name")]
        public string auto_gen_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "mobile_save_name")]
        public string mobile_save_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "remarks_edit_name")]
        public string remarks_edit_name { get; set; }
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user_name")]
        public string sys_regist_user_name { get; set; }
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user_name")]
        public string sys_update_user_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "role_update")]
        public string role_update { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "role_delete")]
        public string role_delete { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_locked")]
        public string locked { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "lock_user_id")]
        public string lock_user_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "lock_user_name")]
        public string lock_user_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "lock_date")]
        public string lock_date { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "complete_mail")]
        public string complete_mail { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "complete_mail_name")]
        public string complete_mail_name { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "output_setting")]
        public string output_setting { get; set; }

        /// <summary>
        /// Properties without a Display attribute, such as this one and output_files, are labelled
        /// by their property name in the default templates.
        /// </summary>
        public string output_setting_name { get; set; }
        public OutputFilesXmlData output_files { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "edit_output_setting")]
        public string edit_output_setting { get; set; }
        public string edit_output_setting_name { get; set; }
        public OutputFilesXmlData edit_output_files { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "role_create_mode")]
        public string role_create_mode { get; set; }

        public string role_create_name { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "mobile_report_save")]
        public int mobile_report_save { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "mobile_report_save_name")]
        public string mobile_report_save_name { get; set; }

        public string CurrentDefId { get; set; }
        public string CurrentDefName { get; set; }


        /// <summary>
        /// def_top_imageのサイズ
        /// </summary>
        public int? image_size { get; set; }

        /// <summary>
        /// excel_output
        /// </summary>
        public int excel_output { get; set; }

        /// <summary>
        /// PDFの添付ファイルとして送信出来る場合(1)、及び、画像形式のファイルを表示できる場合(2)、
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "can_send_mail_as_attachment")]
        public int can_send_mail_as_attachment { get; set; }
        public string can_send_mail_as_attachment_name { get; set; }

        /// <summary>
        /// メール送信時にPDFを開けるか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "can_open_as_pdf")]
        public int can_open_as_pdf { get; set; }
        public string can_open_as_pdf_name { get; set; }

        /// <summary>
        /// 共通定義情報：申請者が記入履歴の設定。
        /// </summary>
        public int use_applicant_lock { get; set; }
        public int use_input_history { get; set; }
        public int use_init_input_judge { get; set; }
        public string InitInputJudgeColor { get; set; }
        public string InitInputJudgeColorName { get; set; }
        public int use_exclusive_mode { get; set; }
        public int use_exclusive_mode_manager { get; set; }
        public int required_check_mode { get; set; }
        public int required_save_mode { get; set; }
        /// <summary>
        /// 出力対象のシートNo
        /// </summary>
        public string PdfAutoOutputSheetSelect { get; set; }
        public string PdfAutoOutputSheetSelectNo { get; set; }
        
        /// <summary>
        /// The five system keys are plain strings with no attributes. This class neither validates
        /// them nor changes them, and nullToEmptyString leaves them null.
        /// </summary>
        public string system_key1 { get; set; }
        public string system_key2 { get; set; }
        public string system_key3 { get; set; }
        public string system_key4 { get; set; }
        public string system_key5 { get; set; }

        /// <summary>
        /// Unlike the audit times, the colon here is escaped, so the time always shows a literal
        /// colon whatever the culture's time separator is. The "/" still follows the culture.
        /// </summary>
        [DisplayFormat(DataFormatString = @"{0:yyyy/MM/dd HH\:mm}", ApplyFormatInEditMode = true)]
        public DateTime? use_start_date { get; set; }
        [DisplayFormat(DataFormatString = @"{0:yyyy/MM/dd HH\:mm}", ApplyFormatInEditMode = true)]
        public DateTime? use_end_date { get; set; }

        /// <summary>
        /// Exposes only the calendar day of use_start_date; reading drops the time of day. Setting
        /// a day keeps the time of day already stored, read through UseStartTime before
        /// use_start_date is replaced. Setting null clears the whole value, time included.
        /// </summary>
        public DateTime? UseStartDate
        {
            get => use_start_date?.Date;
            set
            {
                if (value == null)
                {
                    use_start_date = null;
                }
                else
                {
                    // new TimeSpan() is zero, so a first date with no earlier value gives that day
                    // at 00:00. If 08:30 was already stored, the new day keeps 08:30.
                    var time = UseStartTime ?? new TimeSpan();
                    use_start_date = value.Value.Date.AddTicks(time.Ticks);
                }
            }
        }
        /// <summary>
        /// Mirrors UseStartDate for use_end_date, but a day set when no value is stored defaults to
        /// 23:59 instead of midnight.
        /// </summary>
        public DateTime? UseEndDate
        {
            get => use_end_date?.Date;
            set
            {
                if (value == null)
                {
                    use_end_date = null;
                }
                else
                {
                    // Example: with use_end_date null, setting a day stores that day at 23:59. The
                    // 23 h 59 min span adds 86,340 seconds, that is 863,400,000,000 ticks, to
                    // midnight.
                    var time = UseEndTime ?? new TimeSpan(23, 59, 0);
                    use_end_date = value.Value.Date.AddTicks(time.Ticks);
                }
            }
        }
        /// <summary>
        /// Exposes the time of day of use_start_date. The setter rewrites only the time and leaves
        /// the day alone; a null value is ignored and clears nothing.
        /// </summary>
        public TimeSpan? UseStartTime
        {
            get => use_start_date?.TimeOfDay;
            set
            {
                if (value == null) return;
                // With no stored date there is nothing to attach the time to, so it is dropped.
                // When both parts are assigned, the date must be set before the time, or the time
                // is lost.
                if (UseStartDate == null) return;
                // UseStartDate returns the stored day at midnight, so adding the ticks replaces
                // the old time instead of adding to it. For example, a stored 08:30 set to 17:00
                // becomes 17:00 on the same day.
                use_start_date = UseStartDate.Value.AddTicks(value.Value.Ticks);
            }
        }
        /// <summary>
        /// Same pattern for use_end_date: a null value is ignored, nothing happens without a stored
        /// end date, and otherwise only the time on the stored day is replaced.
        /// </summary>
        public TimeSpan? UseEndTime
        {
            get => use_end_date?.TimeOfDay;
            set
            {
                if (value == null) return;
                // Because of this check, an end time assigned before UseEndDate is discarded.
                // Setting UseEndDate first and then the time keeps both, while the reverse order
                // leaves the 23:59 default.
                if (UseEndDate == null) return;
                use_end_date = UseEndDate.Value.AddTicks(value.Value.Ticks);
            }
        }
        /// <summary>
        /// 複製チェック
        /// </summary>
        public int IsReportCopy { get; set; }


        /// <summary>
        /// 複写タイプ
        /// </summary>
        public int reportCopyType { get; set; }

        /// <summary>
        /// 改ページフラグ
        /// </summary>
        public string def_file_type { get; set; }

        /// <summary>
        /// 運用環境フラグ
        /// </summary>
        public string CurrentFlg { get; set; }

        /// <summary>
        /// 予約様式であるかどうか
        /// </summary>
        public bool IsReservedDef { get; set; }

        /// <summary>
        /// 運用環境で使用されている様式かどうか
        /// </summary>
        public bool IsOperatingDef { get; set; }

        /// <summary>
        /// 使用中の様式ID
        /// </summary>
        public int? OperatingDefId { get; set; }
        /// <summary>
        /// 記入不要
        /// </summary>
        public string no_need_to_fill_string { get; set; }
        /// <summary>
        /// 記入不要のメッセージタイプ
        /// </summary>
        public int no_need_to_fill_type { get; set; }
        /// <summary>
        /// 無判定基準外モード
        /// </summary>
        public int no_need_to_fill_out_mode { get; set; }
        /// <summary>
        /// 訂正理由必須
        /// </summary>
        public int use_change_reason { get; set; }

        /// <summary>
        /// 仕分け時の日報並び順
        /// </summary>
        public string is_sort_report { get; set; }

        /// <summary>
        /// 仕訳時の日報様式ID
        /// </summary>
        public string shiwake_def_top_id { get; set; }
        /// <summary>
        /// 全選択メニューからシート選択した時のIndex
        /// </summary>
        public string shiwake_sheet_no { get; set; }

        /// <summary>
        /// 全選択メニューからシート選択した時のシートIndex
        /// </summary>
        public string shiwake_cluster_id { get; set; }

        /// <summary>
        /// 日報ワークフロー承認情報
        /// </summary>
        public DefinitionApproveInfo DefApproveInfo { get; set; }
        /// <summary>
        /// 組織１メール、組織２メール取得情報
        /// </summary>
        public string edit_mail { get; set; }
        public string edit_mail_name { get; set; }

        /// <summary>
        /// 編集完了時の直接出力設定
        /// </summary>
        public string[] edit_direct { get; set; }
        public string edit_direct_name { get; set; }
        /// <summary>
        /// 編集完了時のWebhook設定
        /// </summary>
        public string edit_webhook { get; set; }
        /// <summary>
        /// 編集完了時のWebhook設定
        /// </summary>
        public string edit_webhook_name { get; set; }
        /// <summary>
        /// 報告完了時の直接出力設定
        /// </summary>
        public string[] complete_direct { get; set; }
        public string complete_direct_name { get; set; }
        /// <summary>
        /// 報告完了時のWebhook設定
        /// </summary>
        public string complete_webhook { get; set; }
        /// <summary>
        /// 報告完了時のWebhook設定
        /// </summary>
        public string complete_webhook_name { get; set; }
        /// <summary>
        /// 表示シート
        /// </summary>
        public int CurrentPageIndex { get; set; }
        /// <summary>
        /// 検索画面へ戻る際に使用
        /// </summary>
        public int ListIndex { get; set; }

        /// <summary>
        /// 計算モード
        /// </summary>
        public int CalculateMode { get; set; }

        //検索表示タイプ
        public int IndexType { get; set; }

        /// <summary>
        /// ボイス入力用入力終了時間設定
        /// </summary>
        public string VoiceInputEndTime { get; set; }
        public bool UseVoiceInputEndTime { get; set; }
        /// <summary>
        /// 画面ID・番号重複チェック設定
        /// </summary>
        public AutoNumberingXmlData AutoNumberingSetting { get; set; }

        /// <summary>
        /// 生体認証利用設定
        /// </summary>
        public string UseBiometrics { get; set; }

        /// <summary>
        /// 日報種別
        /// </summary>
        public int work_report_type { get; set; }

        /// <summary>
        /// ネットワーク回答モード
        /// <para>0:拡張アプリの標準通信の仕組みを使用</para>
        /// <para>1:WebサーバのWebAPIを使用 非同期モード</para>
        /// <para>2:WebサーバのWebAPIを使用 同期モード</para>
        /// </summary>
        public int NetworkAnswerbackMode { get; set; }

        /// <summary>
        /// 拡張アプリの様式を自動更新対象とするかを設定
        /// </summary>
        public string UpdateDefinitionApp { get; set; }

        /// <summary>
        /// 本人確認
        /// </summary>
        public int UseIdentification { get; set; }

        /// <summary>
        /// 連携画面項目管理の利用
        /// <para>0:未使用</para>
        /// <para>1:使用</para>
        /// </summary>
        public int CooperationTable { get; set; }

        /// <summary>
        /// 音声録音データのファイル形式
        /// </summary>
        public string AudioRecordingFileFormat { get; set; } = "m4a";

        /// <summary>
        /// Creates DefApproveInfo up front, so a newly built instance already has an approval info
        /// object. This includes an instance the MVC model binder creates through this
        /// parameterless constructor.
        /// </summary>
        public def_top()
        {

            DefApproveInfo = new DefinitionApproveInfo();
        }

        /// <summary>
        /// Replaces null with string.Empty in the ten remark name fields, the ten remark fields and
        /// complete_mail, 21 properties in all. IsNullOrEmpty also matches a string that is already
        /// empty, which is simply reassigned, so in effect only nulls change and calling the method
        /// again does nothing new. Other string properties, null ones included, are left untouched.
        /// </summary>
        public void nullToEmptyString()
        {
            if (string.IsNullOrEmpty(top_remarks_name1)) { top_remarks_name1 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name2)) { top_remarks_name2 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name3)) { top_remarks_name3 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name4)) { top_remarks_name4 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name5)) { top_remarks_name5 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name6)) { top_remarks_name6 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name7)) { top_remarks_name7 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name8)) { top_remarks_name8 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name9)) { top_remarks_name9 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks_name10)) { top_remarks_name10 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks1)) { top_remarks1 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks2)) { top_remarks2 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks3)) { top_remarks3 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks4)) { top_remarks4 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks5)) { top_remarks5 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks6)) { top_remarks6 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks7)) { top_remarks7 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks8)) { top_remarks8 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks9)) { top_remarks9 = string.Empty; }
            if (string.IsNullOrEmpty(top_remarks10)) { top_remarks10 = string.Empty; }
            if (string.IsNullOrEmpty(complete_mail)) { complete_mail = string.Empty; }
        }

    }

    /// <summary>
    /// Links a definition, by def_top_id, to an entry given by mst_label_id and carries the same
    /// audit columns as def_top. Here the audit fields have no HiddenInput, so the default
    /// templates render them as visible fields.
    /// </summary>
    [Serializable]
    public class def_label
    {
        [Required]
        [System.Web.Mvc.HiddenInput(DisplayValue = false)]
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        public int def_top_id { get; set; }
        [Required]
        [Display(ResourceType = typeof(IRResource), Name = "mst_label_id")]
        public int mst_label_id { get; set; }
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
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }
    }

    /// <summary>
    /// Gathers what the report input screen works with: the header in rep_top, its sheets, the page
    /// to open first, error and copy status, the controller, action and route values for going
    /// back, a GroupRoleManager instance, the enabled external output systems and an error code.
    /// </summary>
    [Serializable]
    public class InputReportEditModel
    {
        public rep_top rep_top { get; set; }
        public List<rep_sheet> rep_sheets { get; set; }
        /// <summary>
        /// This is nullable, so "no page given" can be told apart from page index 0.
        /// </summary>
        public int? initPageIndex { get; set; }
        /// <summary>
        /// 処理が実行できないときに表示するビュー
        /// </summary>
        public string errorViewName { get; set; }
        /// <summary>
        /// 複写失敗フラグ
        /// </summary>
        public bool CopyError { get; set; }
        public bool IsInitInputJudge { get; set; }
        /// <summary>
        /// 初回入力判定実行の機能です
        /// </summary>
        public string initDetailsFunction { get; set; }
        /// <summary>
        /// 様式入力処理へ戻る場合に使用
        /// </summary>
        public string BackController { get; set; }
        /// <summary>
        /// 様式入力処理へ戻る場合に使用
        /// </summary>
        public string BackAction { get; set; }
        /// <summary>
        /// 様式入力処理へ戻る場合に使用
        /// </summary>
        public System.Web.Routing.RouteValueDictionary BackRequestParam { get; set; }
        /// <summary>
        /// Leaves rep_sheets as an empty list and RoleManager as a new instance, so code can add
        /// sheets or read RoleManager without null checks. rep_top, BackRequestParam and the string
        /// members still start as null.
        /// </summary>
        public InputReportEditModel()
        {
            rep_sheets = new List<rep_sheet>();
            // A bool already defaults to false, so this assignment only spells out the starting
            // state of CopyError.
            CopyError = false;
            RoleManager = new GroupRoleManager();
        }

        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 報告完了時のに動作対象と設定されているシステム
        /// </summary>
        public ExternalOutputConstants.ExternalSystemType EnabledExternalOutputSystemTypes { get; set; }

        /// <summary>
        /// 言語設定プログラムエラーコード
        /// </summary>
        public string ErrorCode { get; set; }
    }
}

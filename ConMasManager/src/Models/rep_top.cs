/*
 * Carries one report template master record as a [Serializable] MVC model: stored columns such as
 * ids, revision, int-coded settings and XML text, matching *_name strings for display, audit
 * columns, lock, notification and output settings, plus screen state such as paging and the
 * current sheet. Display attributes take labels from IRResource, HiddenInput keeps ids and audit
 * columns out of display templates, and Required on rep_top_name fails validation with the
 * noSheetNameMessage resource when the name is null, empty or whitespace. Its only method,
 * nullToEmptyString, is never called from inside the class, so callers needing non-null remark and
 * complete_mail values must run it after filling them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.API.Xml;
using ReportXmlData = Wellarix.BrilaTra.API.Xml.ReportXmlData;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票雛形マスタ情報
    /// </summary>
    [Serializable]
    public class rep_top
    {
        #region プロパティ

        /// <summary>
        /// 帳票雛形ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_id")]
        [HiddenInput(DisplayValue = false)]
        public int rep_top_id { get; set; }

        /// <summary>
        /// 親となる雛形ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        [HiddenInput(DisplayValue = false)]
        public int def_top_id { get; set; }

        /// <summary>
        /// 帳票作成組織
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_org")]
        public int rep_top_org { get; set; }

        /// <summary>
        /// ﾘﾋﾞｼﾞｮﾝ番号
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rev_no")]
        public int rev_no { get; set; }

        /// <summary>
        /// 帳票名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_name")]
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "noSheetNameMessage")]
        public string rep_top_name { get; set; }

        /// <summary>
        /// 報告書種類
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "report_type")]
        public int report_type { get; set; }

        /// <summary>
        /// シート数
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_count")]
        [HiddenInput(DisplayValue = false)]
        public int rep_sheet_count { get; set; }

        /// <summary>
        /// 自動生成
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_gen")]
        public int auto_gen { get; set; }

        /// <summary>
        /// 選択時自動生成
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen")]
        public int auto_select_gen { get; set; }

        /// <summary>
        /// モバイル保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "mobile_save")]
        public int mobile_save { get; set; }

        /// <summary>
        /// 入力欄修正可否
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "remarks_edit")]
        public int remarks_edit { get; set; }

        /// <summary>
        /// 公開状態
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "public_status")]
        public int public_status { get; set; }

        /// <summary>
        /// 帳票サムネイル
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_thumbnail")]
        public string thumbnail { get; set; }

        /// <summary>
        /// 雛形のXMLデータ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "xml_data")]
        public string xml_data { get; set; }

        /// <summary>
        /// 注記欄名称1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name1")]
        public string top_remarks_name1 { get; set; }

        /// <summary>
        /// 注記欄名称2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name2")]
        public string top_remarks_name2 { get; set; }

        /// <summary>
        /// 注記欄名称3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name3")]
        public string top_remarks_name3 { get; set; }

        /// <summary>
        /// 注記欄名称4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name4")]
        public string top_remarks_name4 { get; set; }

        /// <summary>
        /// 注記欄名称5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name5")]
        public string top_remarks_name5 { get; set; }

        /// <summary>
        /// 注記欄名称6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name6")]
        public string top_remarks_name6 { get; set; }

        /// <summary>
        /// 注記欄名称7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name7")]
        public string top_remarks_name7 { get; set; }

        /// <summary>
        /// 注記欄名称8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name8")]
        public string top_remarks_name8 { get; set; }

        /// <summary>
        /// 注記欄名称9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name9")]
        public string top_remarks_name9 { get; set; }

        /// <summary>
        /// 注記欄名称10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks_name10")]
        public string top_remarks_name10 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks1")]
        public string top_remarks1 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks2")]
        public string top_remarks2 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks3")]
        public string top_remarks3 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks4")]
        public string top_remarks4 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks5")]
        public string top_remarks5 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks6")]
        public string top_remarks6 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks7")]
        public string top_remarks7 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks8")]
        public string top_remarks8 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks9")]
        public string top_remarks9 { get; set; }

        /// <summary>
        /// 明細欄デフォルト値10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks10")]
        public string top_remarks10 { get; set; }

        /// <summary>
        /// 編集参照状態
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "edit_refer_status")]
        public int edit_refer_status { get; set; }

        /// <summary>
        /// 削除
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_deleted")]
        public int deleted { get; set; }

        #region システム情報プロパティ

        /// <summary>
        /// システム登録端末
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_term")]
        [HiddenInput(DisplayValue = false)]
        public string sys_regist_term { get; set; }

        /// <summary>
        /// システム登録ユーザ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        [HiddenInput(DisplayValue = false)]
        public string sys_regist_user { get; set; }

        /// <summary>
        /// システム登録日時
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [HiddenInput(DisplayValue = false)]
        public DateTime sys_regist_time { get; set; }

        /// <summary>
        /// システム更新端末
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_term")]
        [HiddenInput(DisplayValue = false)]
        public string sys_update_term { get; set; }

        /// <summary>
        /// システム更新ユーザ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        [HiddenInput(DisplayValue = false)]
        public string sys_update_user { get; set; }

        /// <summary>
        /// システム更新日時
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        [DataType(DataType.DateTime)]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode = true)]
        [HiddenInput(DisplayValue = false)]
        public DateTime sys_update_time { get; set; }

        #endregion

        /// <summary>
        /// 報告書種類
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "report_type_name")]
        public string report_type_name { get; set; }

        /// <summary>
        /// 自動生成
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_gen_name")]
        public string auto_gen_name { get; set; }

        /// <summary>
        /// 選択時自動生成
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_select_gen_name")]
        public string auto_select_gen_name { get; set; }

        /// <summary>
        /// モバイル保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "mobile_save_name")]
        public string mobile_save_name { get; set; }

        /// <summary>
        /// 入力欄修正可否
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "remarks_edit_name")]
        public string remarks_edit_name { get; set; }

        /// <summary>
        /// 公開状態
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "public_status_name")]
        public string public_status_name { get; set; }

        /// <summary>
        /// 編集参照状態
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "edit_refer_status_name")]
        public string edit_refer_status_name { get; set; }

        /// <summary>
        /// システム登録ユーザFName + LName
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user_name")]
        [HiddenInput(DisplayValue = false)]
        public string sys_regist_user_name { get; set; }

        /// <summary>
        /// システム更新ユーザFName + LName
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user_name")]
        [HiddenInput(DisplayValue = false)]
        public string sys_update_user_name { get; set; }
        /// <summary>
        /// 帳票雛形の更新権限
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_update")]
        public string role_update { get; set; }
        /// <summary>
        /// 帳票雛形の削除権限
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "role_delete")]
        public string role_delete { get; set; }
        /// <summary>
        /// 帳票ロック
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_locked")]
        public string locked { get; set; }
        /// <summary>
        /// ロック者社員ID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "lock_user_id")]
        public string lock_user_id { get; set; }
        ///<summary>
        /// ロック者名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "lock_user_name")]
        public string lock_user_name { get; set; }
        /// <summary>
        /// CSVURL
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "csv_url")]
        public string csv_url { get; set; }
        /// <summary>
        /// PDFURL
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "pdf_url")]
        public string pdf_url { get; set; }
        /// <summary>
        /// 承認
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_approve")]
        public string approve { get; set; }
        /// <summary>
        /// ロック日時
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "lock_date")]
        public string lock_date { get; set; }
        #region 完了通知・編集通知

        /// <summary>
        /// 完了通知
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "complete_mail")]
        public string complete_mail { get; set; }

        /// <summary>
        /// 完了通知（名称）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "complete_mail_name")]
        public string complete_mail_name { get; set; }

        /// <summary>
        /// 編集通知
        /// </summary>
        public string edit_mail { get; set; }

        /// <summary>
        /// 編集通知（名称）
        /// </summary>
        public string edit_mail_name { get; set; }

        /// <summary>
        /// 編集ダイレクト
        /// </summary>
        public string[] edit_direct { get; set; }

        /// <summary>
        /// 編集ダイレクト（名称）
        /// </summary>
        public string edit_direct_name { get; set; }

        /// <summary>
        /// 完了ダイレクト
        /// </summary>
        public string[] complete_direct { get; set; }

        /// <summary>
        /// 完了ダイレクト（名称）
        /// </summary>
        public string complete_direct_name { get; set; }

        /// <summary>
        /// 編集WebHook
        /// </summary>
        public string edit_webhook { get; set; }

        /// <summary>
        /// 編集WebHook（名称）
        /// </summary>
        public string edit_webhook_name { get; set; }

        /// <summary>
        /// 完了WebHook
        /// </summary>
        public string complete_webhook { get; set; }

        /// <summary>
        /// 完了WebHook（名称）
        /// </summary>
        public string complete_webhook_name { get; set; }

        #endregion

        #region 定期自動作成設定

        /// <summary>
        /// 書出し設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "output_setting")]
        public string output_setting { get; set; }

        /// <summary>
        /// 書出し設定（名称）
        /// </summary>
        public string output_setting_name { get; set; }

        /// <summary>
        /// Typed counterpart of the output setting, held as a ReportXmlData.OutputFilesXmlData
        /// object next to the output_setting string. It has no Display attribute, so MVC label
        /// helpers fall back to the property name, and it stays null until something assigns it.
        /// edit_output_files below does the same for the edit-time settings, and nothing in this
        /// class keeps either object in step with its string.
        /// </summary>
        public ReportXmlData.OutputFilesXmlData output_files { get; set; }

        /// <summary>
        /// 書出し設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "edit_output_setting")]
        public string edit_output_setting { get; set; }

        /// <summary>
        /// 書出し設定（名称）
        /// </summary>
        public string edit_output_setting_name { get; set; }

        /// <summary>
        /// 編集時出力設定XMLデータ
        /// </summary>
        public ReportXmlData.OutputFilesXmlData edit_output_files { get; set; }

        #endregion

        /// <summary>
        /// モバイル報告書保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "mobile_report_save")]
        public int mobile_report_save { get; set; }

        /// <summary>
        /// モバイル報告書保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "mobile_report_save_name")]
        public string mobile_report_save_name { get; set; }

        /// <summary>
        /// デフォルトファイル形式
        /// </summary>
        public string def_file_type { get; set; }

        /// <summary>
        /// CurrentFlg値
        /// </summary>
        /// 1～10：注記欄 
        /// SheetData：シートデータ 
        /// SheetInitData：シート初期値
        public string CurrentFlg { get; set; }

        /// <summary>
        /// DisplaySheetNumber値
        /// </summary>
        public string DisplaySheetNumber { get; set; }

        /// <summary>
        /// AddNew値
        /// </summary>
        public int? AddNew { get; set; }

        /// <summary>
        /// 雛形名称（rep_top_id指定の場合）
        /// </summary>
        public string def_top_name { get; set; }

        /// <summary>
        /// 作成組織ID（rep_top_id指定の場合）
        /// </summary>
        public int def_top_org { get; set; }

        /// <summary>
        /// リビジョン番号（rep_top_id指定の場合）
        /// </summary>
        public int def_rev_no { get; set; }

        /// <summary>
        /// 画像サイズ
        /// </summary>
        public int? image_size { get; set; }

        /// <summary>
        /// Excel/PDF出力選択
        /// 0 : 拡張子での判定
        /// 1 : Excel出力選択時
        /// 2 : PDF出力選択時
        /// </summary>
        public int excel_output { get; set; }

        /// <summary>
        /// 添付ファイルとしてのメール送信可否
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "can_send_mail_as_attachment")]
        public int can_send_mail_as_attachment { get; set; }

        /// <summary>
        /// 添付ファイルとしてのメール送信可否（名称）
        /// </summary>
        public string can_send_mail_as_attachment_name { get; set; }

        /// <summary>
        /// Excel/PDFの選択肢を非表示にしてPDFファイルとして開くかの設定
        /// 0 : 利用しない
        /// 1 : 利用する
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "can_open_as_pdf")]
        public int can_open_as_pdf { get; set; }

        /// <summary>
        /// Excel/PDFの選択肢を非表示にしてPDFファイルとして開くかの設定
        /// 0 : 利用しない
        /// 1 : 利用する
        /// </summary>
        public string can_open_as_pdf_name { get; set; }
        /// <summary>
        /// Int-coded setting like auto_gen or mobile_save, but with no Display attribute and no
        /// matching *_name string. A new instance holds 0 until a caller sets it.
        /// </summary>
        public int use_applicant_lock { get; set; }
        /// <summary>
        /// Another int-coded flag without a resource label. Like every int property here it cannot
        /// be null, so an unset value and an explicit 0 look the same to callers.
        /// </summary>
        public int use_input_history { get; set; }

        /// <summary>
        /// This int, the colour string and the colour name string follow the value-plus-name
        /// pattern of pairs such as report_type and report_type_name. The class does not keep them
        /// in step, so whoever loads one must load the others.
        /// </summary>
        public int use_init_input_judge { get; set; }
        /// <summary>
        /// The colour is a free string with no format check in this class, so any text, an empty
        /// string or null is accepted as it is.
        /// </summary>
        public string InitInputJudgeColor { get; set; }
        public string InitInputJudgeColorName { get; set; }
        /// <summary>
        /// Plain bool, unlike the int-coded use_applicant_lock above, so a new instance starts
        /// false. Nothing in this class derives one value from the other.
        /// </summary>
        public bool IsApplicantLockStatus { get; set; }

        // 報告書編集モード用
        public int use_exclusive_mode { get; set; }
        /// <summary>
        /// Second int for the edit-mode setting named in the comment above. The two are independent
        /// properties, and nothing here forces them to agree.
        /// </summary>
        public int use_exclusive_mode_manager { get; set; }

        /// <summary>
        /// 終了理由
        /// </summary>
        public string finish_reason { get; set; }
        /// <summary>
        /// 終了理由入力必須
        /// </summary>
        public bool finish_compulsory_type { get; set; }
        /// <summary>
        /// required_check_mode and required_save_mode are separate int settings with no label or
        /// *_name text, and both start at 0.
        /// </summary>
        public int required_check_mode { get; set; }
        public int required_save_mode { get; set; }
        /// <summary>
        /// Five parallel system_key strings. nullToEmptyString does not touch them, so they can
        /// still be null after it runs and need a null check before calls such as Length or Trim.
        /// </summary>
        public string system_key1 { get; set; }
        public string system_key2 { get; set; }
        public string system_key3 { get; set; }
        public string system_key4 { get; set; }
        public string system_key5 { get; set; }
        /// <summary>
        /// The fill-out string and its two int modes carry no Display attribute. Like the
        /// system_key strings, the string is left out of nullToEmptyString and may be null.
        /// </summary>
        public string no_need_to_fill_string { get; set; }
        public int no_need_to_fill_type { get; set; }
        public int no_need_to_fill_out_mode { get; set; }
        /// <summary>
        /// Two separate ints with different casing styles. Nothing in this class ties one to the
        /// other, so both must be set by whoever fills the model.
        /// </summary>
        public int use_change_reason { get; set; }
        public int UseChangeReasonShow { get; set; }
        /// <summary>
        /// IsReportCopy is an int despite the Is prefix and sits beside reportCopyType.
        /// ReportCopySetting further down is a third, separate int.
        /// </summary>
        public int IsReportCopy { get; set; }
        public int reportCopyType { get; set; }
        /// <summary>
        /// is_sort_report is held as a string, while is_executable_sort_report below is a bool. The
        /// three shiwake_* values are strings too, so comparing them with int fields such as
        /// def_top_id needs a parse first.
        /// </summary>
        public string is_sort_report { get; set; }
        public string shiwake_def_top_id { get; set; }
        public string shiwake_sheet_no { get; set; }
        public string shiwake_cluster_id { get; set; }
        /// <summary>
        /// Being a bool, it reads false on a new instance even when is_sort_report already holds
        /// text. The class computes neither value from the other.
        /// </summary>
        public bool is_executable_sort_report { get; set; }

        /// <summary>
        /// 報告書リストの表示ページ
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// 現在編集している報告書のリストインデックス
        /// </summary>
        public int ListIndex { get; set; }
        /// <summary>
        /// Int mode with no label, placed among the list-paging fields. A new instance holds 0.
        /// </summary>
        public int CalculateMode { get; set; }
        /// <summary>
        /// 報告書の引用設定
        /// </summary>
        public int ReportCopySetting { get; set; }

        /// <summary>
        /// インデックスリスト形式
        /// </summary>
        public int IndexType { get; set; }

        /// <summary>
        /// 録音終了時間の表示
        /// </summary>
        public string VoiceInputEndTime { get; set; }

        /// <summary>
        /// 録音終了時間を表示するかどうか
        /// </summary>
        public bool UseVoiceInputEndTime { get; set; }

        // 現場指示書自動採番用
        /// <summary>
        /// 最大採番値
        /// </summary>
        public string auto_numbering_value { get; set; }
        /// <summary>
        /// 採番を実行した報告書を判断する為のメッセージ文
        /// </summary>
        public string auto_numbering_message { get; set; }
        /// <summary>
        /// 必要保存回数
        /// </summary>
        public int auto_numbering_save_count { get; set; }
        /// <summary>
        /// 必要保存回数（画面表示用）
        /// </summary>
        public string auto_numbering_display_save_count { get; set; }

        /// <summary>
        /// PdfAutoOutputSheetSelect and PdfAutoOutputSheetSelectNo are both strings, so any numeric
        /// content must be parsed before it can be used as a number.
        /// </summary>
        public string PdfAutoOutputSheetSelect { get; set; }
        /// <summary>
        /// This value is a separate string from the selection above, and the class does not
        /// cross-check the two.
        /// </summary>
        public string PdfAutoOutputSheetSelectNo { get; set; }
        /// <summary>
        /// 生体認証
        /// </summary>
        public string UseBiometrics { get; set; }

        /// <summary>
        /// モバイル報告書サーバ通信失敗時の動作
        /// 0：ローカルに書出し
        /// 1：保存しない
        /// </summary>
        public int NetworkAnswerbackMode { get; set; }

        /// <summary>
        /// ワークフロー使用
        /// true：使用
        /// false：使用しない
        /// </summary>
        public string workflowLock { get; set; }
        /// <summary>
        /// Like lock_date, this is a string rather than a DateTime. The yyyy/MM/dd HH:mm
        /// DisplayFormat used on the audit times therefore does not apply, and the text is shown
        /// exactly as stored.
        /// </summary>
        public string workflow_lock_date { get; set; }

        /// <summary>
        /// The only property with an initializer, so a new instance starts with "m4a" until it is
        /// overwritten. Binary deserialization of this [Serializable] type skips initializers and
        /// takes whatever value was serialized.
        /// </summary>
        public string AudioRecordingFileFormat { get; set; } = "m4a";
        /// <summary>
        /// 本人認証の利用可否
        /// 0:利用不可
        /// 1:利用可能
        /// </summary>
        public int UseIdentification { get; set; }
        #endregion
        /// <summary>
        /// Replaces null with string.Empty in twenty-one properties: top_remarks_name1 to 10,
        /// top_remarks1 to 10 and complete_mail. For example, top_remarks_name3 = null becomes "",
        /// while "A" stays "A". It is idempotent, and every other string, including edit_mail,
        /// thumbnail and system_key1 to 5, is left as it was.
        /// </summary>
        public void nullToEmptyString()
        {
            // IsNullOrEmpty also matches a string that is already empty, which is then assigned
            // the same empty value. The test only changes anything for null, and whitespace-only
            // text is kept as it is.
            if (string.IsNullOrEmpty(top_remarks_name1))
            {
                // Assigning string.Empty instead of leaving null lets later calls such as Length,
                // Trim or Equals run on the value without a null check.
                top_remarks_name1 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name2))
            {
                top_remarks_name2 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name3))
            {
                top_remarks_name3 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name4))
            {
                top_remarks_name4 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name5))
            {
                top_remarks_name5 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name6))
            {
                top_remarks_name6 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name7))
            {
                top_remarks_name7 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name8))
            {
                top_remarks_name8 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks_name9))
            {
                top_remarks_name9 = string.Empty;
            }
            // Last of the name blocks. Once top_remarks_name10 is covered, all ten remark names
            // from 1 to 10 end non-null.
            if (string.IsNullOrEmpty(top_remarks_name10))
            {
                top_remarks_name10 = string.Empty;
            }
            // The ten top_remarks defaults get the same treatment as the ten names above, with one
            // block per field and no loop. Adding an eleventh remark property therefore means
            // adding another block here.
            if (string.IsNullOrEmpty(top_remarks1))
            {
                top_remarks1 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks2))
            {
                top_remarks2 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks3))
            {
                top_remarks3 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks4))
            {
                top_remarks4 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks5))
            {
                top_remarks5 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks6))
            {
                top_remarks6 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks7))
            {
                top_remarks7 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks8))
            {
                top_remarks8 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks9))
            {
                top_remarks9 = string.Empty;
            }
            if (string.IsNullOrEmpty(top_remarks10))
            {
                top_remarks10 = string.Empty;
            }
            // complete_mail is the only field outside the remark sets that gets normalized.
            // complete_mail_name and the other notification strings are not, and neither are the
            // string arrays edit_direct and complete_direct.
            if (string.IsNullOrEmpty(complete_mail))
            {
                complete_mail = string.Empty;
            }
        }
    }
}

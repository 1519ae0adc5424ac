/*
 * Models for the content auto-generation screens. One model records the file type, encoding, mode
 * and flags chosen on the selection screen, another carries the outcome shown on the confirmation
 * screen, and a class of string constants names the session keys. The confirmation model holds a
 * list of per-definition check results, each nesting sheets (with their clusters and grammar
 * entries), documents, schedules and one message, and every level has its own IsError and
 * ErrorMessage pair. Constructors create collection properties as empty lists but leave most
 * strings null. All types are marked Serializable, and Display attributes take their labels from
 * IRResource by key.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// コンテンツ自動生成選択画面情報を保持するクラスClass that holds content auto-generation selection screen information.
    /// </summary>
    [Serializable]
    public class AutoGenerateFileSelectModel
    {

        #region Const

        /// <summary>
        /// DEFAULT_FILE_TYPE
        /// </summary>
        private const string DEFAULT_FILE_TYPE = "csv";

        /// <summary>
        /// DEFAULT_ENCODING
        /// </summary>
        private const string DEFAULT_ENCODING = "932";

        /// <summary>
        /// DEFAULT_MODE
        /// </summary>
        private const string DEFAULT_MODE = "";

        #endregion

        /// <summary>
        /// アクション
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// ファイル形式リスト
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "FileType")]
        public IEnumerable<SelectListExItem> FileTypeList
        {
            // Computed on every read and backed by no field, so field-based serialization under
            // Serializable does not store it and the property has no setter to replace it. Each
            // access builds new SelectListExItem instances, so edits to an item a caller received
            // are lost on the next read.
            get
            {
                // Six fixed options. The first reuses DEFAULT_FILE_TYPE, so a freshly constructed
                // model, whose type is set to that same constant, lines up with the first entry:
                // Value "csv", shown as "CSV". The Value strings are lower camel case while Text
                // is upper case with underscores. For example, "csvZipSimple" is shown as
                // "CSV_ZIP_SIMPLE".
                return (new[]{
                    new SelectListExItem() { Value = DEFAULT_FILE_TYPE, Text = "CSV" }
                    , new SelectListExItem() { Value = "xml", Text = "XML" }
                    , new SelectListExItem() { Value = "csvZip", Text = "CSV_ZIP" }
                    , new SelectListExItem() { Value = "xmlZip", Text = "XML_ZIP" }
                    , new SelectListExItem() { Value = "csvSimple", Text = "CSV_SIMPLE" }
                    , new SelectListExItem() { Value = "csvZipSimple", Text = "CSV_ZIP_SIMPLE" }
                });
            }
        }

        /// <summary>
        /// ファイル形式
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// エンコードリスト
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SystemResource_Encoding")]
        public IEnumerable<SelectListExItem> EncodingList
        {
            // Built the same way as FileTypeList, fresh from literals on each read. Only the
            // middle entry's Value comes from a constant, DEFAULT_ENCODING.
            get
            {
                // Three entries in order: Value "-1" with empty Text, then the DEFAULT_ENCODING
                // value labelled "shift_jis", then "65001" labelled "utf-8". Because the
                // constructor sets encoding to DEFAULT_ENCODING, a new model starts on the second
                // entry, not on the blank first one. Changing DEFAULT_ENCODING therefore also
                // changes which label that middle option carries.
                return (new[]{
                    new SelectListExItem() { Value = "-1", Text = string.Empty}
                    , new SelectListExItem() {Value = DEFAULT_ENCODING, Text = "shift_jis" }
                    , new SelectListExItem() { Value = "65001", Text = "utf-8"} }
                );
            }
        }

        /// <summary>
        /// エンコード
        /// </summary>
        public string encoding { get; set; }

        /// <summary>
        /// user モードフラグ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsUserMode")]
        public bool IsUserMode { get; set; }

        /// <summary>
        /// エラーのみ表示フラグ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "IsShowResultOnlyError")]
        public bool IsShowResultOnlyError { get; set; }

        /// <summary>
        /// 最下層フラグ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "bottom_layer")]
        public bool IsBottomLayer { get; set; }

        /// <summary>
        /// default-mode リスト
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "defaultMode")]
        public IEnumerable<SelectListExItem> DefaultModeList
        {
            // Rebuilt on each read like the other option lists. Its first Value is DEFAULT_MODE,
            // which is the empty string.
            get
            {
                // Four choices: an empty Value with empty Text, followed by "0", "1" and "2", each
                // shown as the same digit. The constructor sets defaultMode to DEFAULT_MODE, so a
                // new model starts on the blank first entry. If DEFAULT_MODE were changed without
                // adding a matching entry here, the default would no longer match any option.
                return (new[]{
                    new SelectListExItem() { Value = DEFAULT_MODE, Text = string.Empty}
                    ,new SelectListExItem() {Value = "0", Text = "0" }
                    ,new SelectListExItem() {Value = "1", Text = "1" }
                    ,new SelectListExItem() {Value = "2", Text = "2"}
                });
            }
        }

        /// <summary>
        /// default-mode
        /// </summary>
        public string defaultMode { get; set; }

        /// <summary>
        /// サムネイル更新フラグ
        /// </summary>
        public bool HasToUpdateThumbnail { get; set; }

        /// <summary>
        /// 選択したコンテンツ定義リスト
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SelectedDefList")]
        public List<def_top> SelectedDefTopList { get; set; }

        /// <summary>
        /// 計算可能フラグ
        /// </summary>
        public bool IsCalculateEnable { get; set; }

        /// <summary>
        /// is cluster-threshold
        /// </summary>
        public bool IsClusterThreshold { get; set; }

        /// <summary>
        /// ロールマネージャ
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// Sets the starting state of the selection screen. Each default constant picks out one
        /// entry of its option list, and the list and role-manager properties are created non-null.
        /// IsUserMode and IsBottomLayer are not assigned and so start false.
        /// </summary>
        public AutoGenerateFileSelectModel()
        {
            // Empty rather than null on a new instance, so reading Act before any assignment
            // yields a usable string.
            Act = string.Empty;
            // Starts on the first FileTypeList option, whose Value is the same constant.
            type = DEFAULT_FILE_TYPE;
            // Starts on the value listed with the "shift_jis" label, the second EncodingList
            // entry. The "-1" entry with empty text is not the default.
            encoding = DEFAULT_ENCODING;
            // Empty string, matching the first DefaultModeList entry, whose Text is also empty.
            defaultMode = DEFAULT_MODE;
            // Starts true here, while AutoGenerateConfirmModel starts its own
            // IsShowResultOnlyError at false. The two are separate properties, and nothing in this
            // file copies one into the other.
            IsShowResultOnlyError = true;
            // Starts true, unlike IsUserMode and IsBottomLayer, which keep the false default. A
            // caller must set it false explicitly.
            HasToUpdateThumbnail = true;
            // An empty list, not null, so selected def_top items can be added or the list iterated
            // right away without a null check.
            SelectedDefTopList = new List<def_top>();
            // Starts true, as does IsClusterThreshold on the next line. A new model has both flags
            // set until a caller clears them.
            IsCalculateEnable = true;
            IsClusterThreshold = true;
            // Each model gets its own GroupRoleManager, so two models share one only if a caller
            // assigns the same instance to both.
            RoleManager = new GroupRoleManager();
        }
    }

    /// <summary>
    /// セッションキーの管理クラスSession key management class
    /// </summary>
    [Serializable]
    public class AutoGenerateSessionConst
    {
        /// <summary>
        /// 選択したコンテンツ定義IDを保持するセッションのキー
        /// Session key to hold the selected content definition ID
        /// </summary>
        public const string SESSION_SELECT_DEF_ID = "SESSION_AUTO_GENERATE_SELECT_DEF_ID";

        /// <summary>
        /// コンテンツ自動生成 セッションキー
        /// Content autogenerated session key
        /// </summary>
        public const string SESSION_DEF_INDEX_MODEL = "AutoGenerateDefIndexModel";

        /// <summary>
        /// コンテンツ自動生成ファイル選択 セッションキー
        /// </summary>
        public const string SESSION_AUTO_GENRATE_FILE_SELECT_DATA = "SESSION_AUTO_GENRATE_FILE_SELECT_DATA";

        /// <summary>
        /// コンテンツ自動生成簡易ファイル選択 セッションキー
        /// </summary>
        public const string SESSION_AUTO_GENRATE_PARAM_DATA = "SESSION_AUTO_GENRATE_PARAM_DATA";

        /// <summary>
        /// コンテンツ自動生成チェック結果選択 セッションキー
        /// </summary>
        public const string SESSION_AUTO_GENRATE_CHECK_RESULT_DATA = "SESSION_AUTO_GENRATE_CHECK_RESULT_DATA";
    }

    /// <summary>
    /// コンテンツ自動生成確認画面のモデル
    /// </summary>
    [Serializable]
    public class AutoGenerateConfirmModel
    {
        /// <summary>
        /// モード
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// チェック結果情報
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "CheckResult")]
        public List<GenerateCheckResult> GenerateResult { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// 詳細エラー
        /// </summary>
        public bool IsDetailError { get; set; }

        /// <summary>
        /// 詳細エラーTop情報
        /// </summary>
        public bool IsDetailErrorTop { get; set; }

        /// <summary>
        /// 詳細エラー画面情報
        /// </summary>
        public bool IsDetailErrorSheet { get; set; }

        /// <summary>
        /// 詳細エラーcluster情報
        /// </summary>
        public bool IsDetailErrorCluster { get; set; }

        /// <summary>
        /// 詳細エラー文書情報
        /// </summary>
        public bool IsDetailErrorDocument { get; set; }

        /// <summary>
        /// 詳細エラー予定 情報
        /// </summary>
        public bool IsDetailErrorShedule { get; set; }

        /// <summary>
        /// 詳細エラーメッセージ
        /// </summary>
        public bool IsDetailErrorMessage { get; set; }

        /// <summary>
        /// エラーのみ表示フラグ
        /// </summary>
        public bool IsShowResultOnlyError { get; set; }

        /// <summary>
        /// 成功メッセージ
        /// </summary>
        public string SuccessMessage { get; set; }

        /// <summary>
        /// 失敗メッセージ
        /// </summary>
        public string FailureMessage { get; set; }

        /// <summary>
        /// データ入力結果
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DataInputResult")]
        public List<DataInputResult> DataInputResult { get; set; }

        /// <summary>
        /// プロセス モーダルモデル情報
        /// </summary>
        public ProcessingModalModel ProcessingModalModel { get; set; }

        /// <summary>
        /// ロール管理者
        /// </summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// Prepares an empty result. GenerateResult, DataInputResult, RoleManager and
        /// ProcessingModalModel are created non-null. Mode, ErrorMessage and FailureMessage stay
        /// null, and the IsDetailError* flags other than IsDetailError stay at false.
        /// </summary>
        public AutoGenerateConfirmModel()
        {
            // Empty list of per-definition check results. Each entry added later carries its own
            // sheets, documents, schedules and message.
            GenerateResult = new List<GenerateCheckResult>();
            // IsError and IsDetailError are written as false, the same as the bool default.
            // IsDetailErrorTop, Sheet, Cluster, Document, Shedule and Message rely on the default
            // alone.
            IsError = false;
            IsDetailError = false;
            // Empty, not null, so it can be enumerated even when no input results were added.
            DataInputResult = new List<DataInputResult>();
            // SuccessMessage starts empty, while FailureMessage and ErrorMessage start null. Code
            // that tests whether a message is present must treat both empty and null as absent.
            SuccessMessage = string.Empty;
            // Its own GroupRoleManager instance, as in the selection model.
            RoleManager = new GroupRoleManager();
            // Starts false, in contrast to the selection model's default of true. Nothing in this
            // file transfers the selection screen's choice into this property.
            IsShowResultOnlyError = false;
            // Created up front so members of ProcessingModalModel can be read or set on a new
            // model without a null check.
            ProcessingModalModel = new ProcessingModalModel();
        }
    }

    /// <summary>
    /// チェック結果情報
    /// </summary>
    [Serializable]
    public class GenerateCheckResult
    {

        /// <summary>
        /// コンテンツ定義ID：
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        public string DefTopId { get; set; }

        /// <summary>
        /// コンテンツ定義名：
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_name")]
        public string DefTopName { get; set; }

        /// <summary>
        /// コンテンツ生成名：
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_name")]
        public string RepTopName { get; set; }


        /// <summary>
        /// 備考値1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks1")]
        public string RemarksValue1 { get; set; }

        /// <summary>
        /// 備考値2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks2")]
        public string RemarksValue2 { get; set; }

        /// <summary>
        /// 備考値3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks3")]
        public string RemarksValue3 { get; set; }

        /// <summary>
        /// 備考値4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks4")]
        public string RemarksValue4 { get; set; }

        /// <summary>
        /// 備考値5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks5")]
        public string RemarksValue5 { get; set; }

        /// <summary>
        /// 備考値6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks6")]
        public string RemarksValue6 { get; set; }

        /// <summary>
        /// 備考値7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks7")]
        public string RemarksValue7 { get; set; }

        /// <summary>
        /// 備考値8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks8")]
        public string RemarksValue8 { get; set; }

        /// <summary>
        /// 備考値9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks9")]
        public string RemarksValue9 { get; set; }

        /// <summary>
        /// 備考値10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks10")]
        public string RemarksValue10 { get; set; }

        /// <summary>
        /// 生成ロールのモード
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "CreateRoleMode")]
        public string CreateRoleMode { get; set; }

        /// <summary>
        /// 作成ユーザーID
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "CreateUserId")]
        public string CreateUserId { get; set; }

        /// <summary>
        /// pdfページ置換設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "pdfReplacePage")]
        public string pdfReplacePage { get; set; }

        /// <summary>
        /// pdfファイル名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "pdfFileName")]
        public string pdfFileName { get; set; }

        /// <summary>
        /// システムkey
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey1 { get; set; }

        /// <summary>
        /// システムkey
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey2 { get; set; }

        /// <summary>
        /// システムkey
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey3 { get; set; }

        /// <summary>
        /// システムkey
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey4 { get; set; }

        /// <summary>
        /// システムkey
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "system_key")]
        public string systemKey5 { get; set; }

        /// <summary>
        /// 生成画面が含まれているか
        /// </summary>
        public List<GenerateResultSheet> Sheets { get; set; }

        /// <summary>
        /// 生成文書情報が含まれているか
        /// </summary>
        public List<GenerateResultDocument> Documents { get; set; }

        /// <summary>
        /// 生成予定情報が含まれているか
        /// </summary>
        public List<GenerateResultSchedule> Schesules { get; set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public GenerateResultMessage Message { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Creates the three child lists. Message is not created, so a check result that never
        /// receives one has Message null, and every name, remark, key and ErrorMessage string stays
        /// null until set.
        /// </summary>
        public GenerateCheckResult()
        {
            // Empty sheet list, ready for Add. Each GenerateResultSheet in turn creates its own
            // cluster, grammar and reference lists.
            Sheets = new List<GenerateResultSheet>();
            // Empty document list. GenerateResultDocument has no constructor, so its strings start
            // null.
            Documents = new List<GenerateResultDocument>();
            // Empty schedule list for the Schesules property. GenerateResultSchedule also has no
            // constructor, so its fields start null or false.
            Schesules = new List<GenerateResultSchedule>();
        }

    }

    /// <summary>
    /// 画面情報
    /// </summary>
    [Serializable]
    public class GenerateResultSheet
    {
        /// <summary>
        /// 画面Noが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_no")]
        public string SheetNo { get; set; }

        /// <summary>
        /// 画面名が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_name")]
        public string SheetName { get; set; }

        /// <summary>
        /// 備考値1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue1 { get; set; }

        /// <summary>
        /// 備考値2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue2 { get; set; }

        /// <summary>
        /// 備考値3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue3 { get; set; }

        /// <summary>
        /// 備考値4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue4 { get; set; }

        /// <summary>
        /// 備考値5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue5 { get; set; }

        /// <summary>
        /// 備考値6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue6 { get; set; }

        /// <summary>
        /// 備考値7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue7 { get; set; }

        /// <summary>
        /// 備考値8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue8 { get; set; }

        /// <summary>
        /// 備考値9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue9 { get; set; }

        /// <summary>
        /// 備考値10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue10 { get; set; }

        /// <summary>
        /// データ参照タイプ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reference_type")]
        public List<string> ReferenceTypes { get; set; }

        /// <summary>
        /// データ参照名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reference_name")]
        public List<string> ReferenceNames { get; set; }

        /// <summary>
        /// データ参照値
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "reference_value")]
        public List<string> ReferenceValues { get; set; }

        /// <summary>
        /// 使用部品が含まれているか
        /// </summary>
        public List<GenerateResultCluster> Clusters { get; set; }

        /// <summary>
        /// 音声認識辞書が含まれているか
        /// </summary>
        public List<GenerateResultGrammar> Grammars { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Creates every list the sheet holds: clusters, grammars and the three reference lists.
        /// SheetNo, SheetName, ErrorMessage and the remark strings stay null.
        /// </summary>
        public GenerateResultSheet()
        {
            // Cluster rows for this sheet. Each GenerateResultCluster also stores its own SheetNo
            // string, which is set separately from this sheet's SheetNo.
            Clusters = new List<GenerateResultCluster>();
            // Grammar rows. Each one likewise carries its own SheetNo, ClusterId and ClusterName
            // strings rather than a reference to a cluster object.
            Grammars = new List<GenerateResultGrammar>();
            // ReferenceTypes, ReferenceNames and ReferenceValues are three independent lists.
            // Nothing here keeps their lengths equal, so code that pairs them by index must check
            // each count first.
            ReferenceTypes = new List<string>();
            ReferenceNames = new List<string>();
            ReferenceValues = new List<string>();
        }
    }

    /// <summary>
    /// 使用部品情報
    /// </summary>
    [Serializable]
    public class GenerateResultCluster
    {
        /// <summary>
        /// 画面Noが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Sheet_rep_sheet_no")]
        public string SheetNo { get; set; }

        /// <summary>
        /// 使用部品IDが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_id")]
        public string ClusterId { get; set; }

        /// <summary>
        /// 使用部品名が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_name")]
        public string ClusterName { get; set; }

        /// <summary>
        /// 使用部品種類が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_type")]
        public string ClusterType { get; set; }

        /// <summary>
        /// 入力値が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "input_value")]
        public string InputValue { get; set; }

        /// <summary>
        /// 備考値1
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks1")]
        public string RemarksValue1 { get; set; }

        /// <summary>
        /// 備考値2
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks2")]
        public string RemarksValue2 { get; set; }

        /// <summary>
        /// 備考値3
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks3")]
        public string RemarksValue3 { get; set; }

        /// <summary>
        /// 備考値4
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks4")]
        public string RemarksValue4 { get; set; }

        /// <summary>
        /// 備考値5
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks5")]
        public string RemarksValue5 { get; set; }

        /// <summary>
        /// 備考値6
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks6")]
        public string RemarksValue6 { get; set; }

        /// <summary>
        /// 備考値7
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks7")]
        public string RemarksValue7 { get; set; }

        /// <summary>
        /// 備考値8
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks8")]
        public string RemarksValue8 { get; set; }

        /// <summary>
        /// 備考値9
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks9")]
        public string RemarksValue9 { get; set; }

        /// <summary>
        /// 備考値10
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks10")]
        public string RemarksValue10 { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DatabaseResource_comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Has no doc comment, no Display attribute and no default value. GenerateResultCluster has
        /// no constructor, so this string is null until assigned.
        /// </summary>
        public string ClusterNameChange { get; set; }

        /// <summary>
        /// モバイル一覧表示 No：
        /// </summary>
        public string MobileListDisplayNo { get; set; }

        /// <summary>
        /// Also lacks a Display attribute and a default. Like every string in this class, it starts
        /// null, and IsError starts false.
        /// </summary>
        public string MobileDisplay { get; set; }

        /// <summary>
        /// 最大値
        /// </summary>
        public string MaximumValue { get; set; }

        /// <summary>
        /// 最小値
        /// </summary>
        public string MinimumValue { get; set; }

        /// <summary>
        /// 正常上限値
        /// </summary>
        public string NormalMaximumValue { get; set; }

        /// <summary>
        /// 正常下限値
        /// </summary>
        public string NormalMinimumValue { get; set; }

        /// <summary>
        /// 編集ユーザID
        /// </summary>
        public string EditUser { get; set; }

        /// <summary>
        /// 編集ユーザー名
        /// </summary>
        public string EditUserName { get; set; }

        /// <summary>
        /// 最終更新日時
        /// </summary>
        public string EditTime { get; set; }

        /// <summary>
        /// GPS緯度
        /// </summary>
        public string GpsLat { get; set; }

        /// <summary>
        /// GPS経度
        /// </summary>
        public string GpsLon { get; set; }

        /// <summary>
        /// GPS高度
        /// </summary>
        public string GpsAlt { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// 音声認識辞書情報
    /// </summary>
    [Serializable]
    public class GenerateResultGrammar
    {
        /// <summary>
        /// 画面Noが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Sheet_rep_sheet_no")]
        public string SheetNo { get; set; }

        /// <summary>
        /// 使用部品IDが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_id")]
        public string ClusterId { get; set; }

        /// <summary>
        /// 使用部品名が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_name")]
        public string ClusterName { get; set; }

        /// <summary>
        /// 音声認識辞書単語
        /// </summary>
        public string Words { get; set; }

        /// <summary>
        /// 音声認識辞書解答
        /// </summary>
        public string Answerback { get; set; }

        /// <summary>
        /// 入力時の解答
        /// </summary>
        public string InputAnswerback { get; set; }

        /// <summary>
        /// 入力時の解答の接尾辞
        /// </summary>
        public string InputAnswerbackSuffix { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// 文書情報
    /// </summary>
    [Serializable]
    public class GenerateResultDocument
    {
        /// <summary>
        /// 文書名（元ファイル名）
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_name_org")]
        public string DocumentFileName { get; set; }

        /// <summary>
        /// 文書名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_name")]
        public string DocumentDisplayName { get; set; }

        /// <summary>
        /// アイコンが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_type")]
        public string DocumentIcon { get; set; }

        /// <summary>
        /// データ保存区分
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_save_kbn")]
        public string DocumentSaveType { get; set; }

        /// <summary>
        /// スマホ即時保存
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_mobile_save")]
        public string DocumentMobileSave { get; set; }

        /// <summary>
        /// 有効期限切れフラグ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "document_use_end_time")]
        public string DocumentUseEndTime { get; set; }

        /// <summary>
        /// 文書ロール
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "GroupRoleSetting")]
        public string DocumentReferRole { get; set; }

        /// <summary>
        /// ライブラリ分け
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "LibraryLabel")]
        public string DocumentLabel { get; set; }


        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }

    }

    /// <summary>
    /// 予定情報
    /// </summary>
    [Serializable]
    public class GenerateResultSchedule
    {
        /// <summary>
        /// 予定IDが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "task_id")]
        public string TaskId { get; set; }

        /// <summary>
        /// 予定担当が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "TaskUser")]
        public string TaskUser { get; set; }

        /// <summary>
        /// 予定開始が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "start_date")]
        public string StartDate { get; set; }

        /// <summary>
        /// 予定終了が含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "end_date")]
        public string EndDate { get; set; }

        /// <summary>
        /// 指示コメントが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "order_comment")]
        public string Comment1 { get; set; }

        /// <summary>
        /// 作業コメントが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "work_comment")]
        public string Comment2 { get; set; }

        /// <summary>
        /// 完了時にダウンロードするURLが含まれているか
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "auto_download")]
        public string AutoDownload { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// メッセージ情報
    /// </summary>
    [Serializable]
    public class GenerateResultMessage
    {
        /// <summary>
        /// メッセージアイコン
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageIcon")]
        public string icon { get; set; }

        /// <summary>
        /// メッセージヘッダー
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageHeader")]
        public string messageHeader { get; set; }

        /// <summary>
        /// メッセージ本文
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageBody")]
        public string messageBody { get; set; }

        /// <summary>
        /// 画像ヘッダー
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageImageHeader")]
        public string imageHeader { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageUrl")]
        public string url { get; set; }

        /// <summary>
        /// 表示期間開始日
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "use_start_time")]
        public string useStartDate { get; set; }

        /// <summary>
        /// 表示期間終了日
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "use_end_time")]
        public string useEndDate { get; set; }

        /// <summary>
        /// 画像ファイル
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "MessageImage")]
        public string imageFileName { get; set; }

        /// <summary>
        /// エラーフラグ
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "AutoGenerateResource_ErrorMessage")]
        public string ErrorMessage { get; set; }
    }
}

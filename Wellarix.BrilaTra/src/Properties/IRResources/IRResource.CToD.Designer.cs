namespace Wellarix.BrilaTra.Properties.IRResources {
    public partial class IRResource {
        
        /// <summary>
        ///   作成ソートテーブル に類似した文字列を検索します。
        /// </summary>
        public static string CreatingSortingTable {
            get {
                return ResourceManager.GetString("CreatingSortingTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作成除外条件 に類似した文字列を検索します。
        /// </summary>
        public static string CreationExclusionConditions {
            get {
                return ResourceManager.GetString("CreationExclusionConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クレデンシャル情報設定 に類似した文字列を検索します。
        /// </summary>
        public static string CredentialInformationSetting {
            get {
                return ResourceManager.GetString("CredentialInformationSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSVファイル[url] に類似した文字列を検索します。
        /// </summary>
        public static string csv_url {
            get {
                return ResourceManager.GetString("csv_url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   列タイプ に類似した文字列を検索します。
        /// </summary>
        public static string CsvAutoType {
            get {
                return ResourceManager.GetString("CsvAutoType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ出力方式 に類似した文字列を検索します。
        /// </summary>
        public static string CsvDataOutputType {
            get {
                return ResourceManager.GetString("CsvDataOutputType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2025-01-30 21:40:48) csvエラー。 に類似した文字列を検索します。
        /// </summary>
        public static string csvError {
            get {
                return ResourceManager.GetString("csvError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   横形式 に類似した文字列を検索します。
        /// </summary>
        public static string CsvHorizontal {
            get {
                return ResourceManager.GetString("CsvHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画像取込用CSVエラー。(インポート条件:{0}回) IRF<br />
        ///1. CSVファイルのアップロードエラー (ユニークキーが一致しません.<br />
        ///2. 保存フォルダにイメージファイルがアップロードされていません。<br />
        ///サポートチームにお問い合わせください。 に類似した文字列を検索します。
        /// </summary>
        public static string CsvImageLimit {
            get {
                return ResourceManager.GetString("CsvImageLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一括CSVエラー。処理可能件数({0}件)を超えました。<br />処理可能件数は機能ライセンスの契約に依存します。 に類似した文字列を検索します。
        /// </summary>
        public static string CsvLimit {
            get {
                return ResourceManager.GetString("CsvLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSV読込 に類似した文字列を検索します。
        /// </summary>
        public static string CsvLoad {
            get {
                return ResourceManager.GetString("CsvLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSV文字列 に類似した文字列を検索します。
        /// </summary>
        public static string CsvString {
            get {
                return ResourceManager.GetString("CsvString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSV登録 に類似した文字列を検索します。
        /// </summary>
        public static string CsvUpload {
            get {
                return ResourceManager.GetString("CsvUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   縦形式 に類似した文字列を検索します。
        /// </summary>
        public static string CsvVertical {
            get {
                return ResourceManager.GetString("CsvVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在 に類似した文字列を検索します。
        /// </summary>
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現行ライセンス情報 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentLicenseInfomation {
            get {
                return ResourceManager.GetString("CurrentLicenseInfomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   当月 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentMonth {
            get {
                return ResourceManager.GetString("CurrentMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在のパスワード に類似した文字列を検索します。
        /// </summary>
        public static string CurrentPassword {
            get {
                return ResourceManager.GetString("CurrentPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在のパスワードが間違っています。 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentPasswordError {
            get {
                return ResourceManager.GetString("CurrentPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在のパスワードは使用できません。 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentPasswordSameError {
            get {
                return ResourceManager.GetString("CurrentPasswordSameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   当週 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentWeek {
            get {
                return ResourceManager.GetString("CurrentWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   当年 に類似した文字列を検索します。
        /// </summary>
        public static string CurrentYear {
            get {
                return ResourceManager.GetString("CurrentYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタ に類似した文字列を検索します。
        /// </summary>
        public static string CustomMaster {
            get {
                return ResourceManager.GetString("CustomMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタ削除 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterDeleteMessage {
            get {
                return ResourceManager.GetString("CustomMasterDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目ファイル名 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterFieldsImageName {
            get {
                return ResourceManager.GetString("CustomMasterFieldsImageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目名 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterFieldsName {
            get {
                return ResourceManager.GetString("CustomMasterFieldsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目タイプ に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterFieldsType {
            get {
                return ResourceManager.GetString("CustomMasterFieldsType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタ情報 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterInfomation {
            get {
                return ResourceManager.GetString("CustomMasterInfomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効なマスタキーが入っています。マスタキーは有効な形式のクレデンシャルトークンである必要があります。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterInvalidMasterKey {
            get {
                return ResourceManager.GetString("CustomMasterInvalidMasterKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効なレコードキーが入っています。レコードキーは有効な形式のクレデンシャルトークンである必要があります。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterInvalidRecordKey {
            get {
                return ResourceManager.GetString("CustomMasterInvalidRecordKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無効なアクションタイプを受け取りました。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterInvlidActionType {
            get {
                return ResourceManager.GetString("CustomMasterInvlidActionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterLabel {
            get {
                return ResourceManager.GetString("CustomMasterLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタメンテナンス に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterMaintenance {
            get {
                return ResourceManager.GetString("CustomMasterMaintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理番号 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterManagement {
            get {
                return ResourceManager.GetString("CustomMasterManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスタキー に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterMasterKey {
            get {
                return ResourceManager.GetString("CustomMasterMasterKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスタ名 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterMasterName {
            get {
                return ResourceManager.GetString("CustomMasterMasterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスタタイプ に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterMasterType {
            get {
                return ResourceManager.GetString("CustomMasterMasterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メンテナンス に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterMentenance {
            get {
                return ResourceManager.GetString("CustomMasterMentenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタ【{0}】の一括削除に失敗しました。
        ///[{1}]をご利用のお客様は[ChangeableDB]を[True]に設定してください。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterRecordAllDelete {
            get {
                return ResourceManager.GetString("CustomMasterRecordAllDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マスタから行データ削除 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterRecordDeleteMessage {
            get {
                return ResourceManager.GetString("CustomMasterRecordDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムマスタ一覧 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMasterReport {
            get {
                return ResourceManager.GetString("CustomMasterReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムメニュ- に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenu {
            get {
                return ResourceManager.GetString("CustomMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   イベント設定 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuActionSetting {
            get {
                return ResourceManager.GetString("CustomMenuActionSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン配置 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonLayout {
            get {
                return ResourceManager.GetString("CustomMenuButtonLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   12ボタン に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonLayout12 {
            get {
                return ResourceManager.GetString("CustomMenuButtonLayout12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   20ボタン に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonLayout20 {
            get {
                return ResourceManager.GetString("CustomMenuButtonLayout20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   6ボタン に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonLayout6 {
            get {
                return ResourceManager.GetString("CustomMenuButtonLayout6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン配置種別 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonOver1 {
            get {
                return ResourceManager.GetString("CustomMenuButtonOver1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン表示数 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonOver2 {
            get {
                return ResourceManager.GetString("CustomMenuButtonOver2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタン上限エラー に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuButtonOverMessage {
            get {
                return ResourceManager.GetString("CustomMenuButtonOverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定をコピー に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuCopy {
            get {
                return ResourceManager.GetString("CustomMenuCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー操作 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuCopyNoCheckMessage {
            get {
                return ResourceManager.GetString("CustomMenuCopyNoCheckMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー操作 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuCopySelectOneOnlyMessage {
            get {
                return ResourceManager.GetString("CustomMenuCopySelectOneOnlyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ定義数
        ///に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuCount {
            get {
                return ResourceManager.GetString("CustomMenuCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テーブル作成 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuCreate {
            get {
                return ResourceManager.GetString("CustomMenuCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コード分割種別 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDeviceCodeDivideType {
            get {
                return ResourceManager.GetString("CustomMenuDeviceCodeDivideType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コード文字コード に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDeviceEncoding {
            get {
                return ResourceManager.GetString("CustomMenuDeviceEncoding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーションの種類 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDeviceType {
            get {
                return ResourceManager.GetString("CustomMenuDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示設定 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDisplaySetting {
            get {
                return ResourceManager.GetString("CustomMenuDisplaySetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示有効 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDisplayValidMessage {
            get {
                return ResourceManager.GetString("CustomMenuDisplayValidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2025-01-30 21:40:44) [表示有効] が [無効] で登録されているため、表示内容が何も設定されていません。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuDisplayValueMessage2 {
            get {
                return ResourceManager.GetString("CustomMenuDisplayValueMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   有効設定 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuEnable {
            get {
                return ResourceManager.GetString("CustomMenuEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レイアウト に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuLayout {
            get {
                return ResourceManager.GetString("CustomMenuLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロゴ画像指定 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuLogoLayout {
            get {
                return ResourceManager.GetString("CustomMenuLogoLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムメニュー管理 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuManage {
            get {
                return ResourceManager.GetString("CustomMenuManage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムメニュー管理 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuManager {
            get {
                return ResourceManager.GetString("CustomMenuManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録件数エラー に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuMaxError {
            get {
                return ResourceManager.GetString("CustomMenuMaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   モード に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuMode {
            get {
                return ResourceManager.GetString("CustomMenuMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   絞込条件 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSearchRule {
            get {
                return ResourceManager.GetString("CustomMenuSearchRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メニュー設定 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSettings {
            get {
                return ResourceManager.GetString("CustomMenuSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キー開始位置 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyByte {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyByte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開始 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyByteFrom {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyByteFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyByteTo {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyByteTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キー列名 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyColumn {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [Bytes to]が0の場合、6バイト文字列で検索を行います。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyDescription1 {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   少なくとも開始と終了の間の[Bytes to]-[Bytes from]の反映日時を反映します。
        ///({0}(バイト)を超えると検索エラーが発生します。
        ///【文字列置換サンプル】
        ///・[IRF:JOBTANTOCD*]
        ///・[IRF:JOBTANTOCD,9,15] に類似した文字列を検索します。
        /// </summary>
        public static string CustomMenuSystemKeyDescription2 {
            get {
                return ResourceManager.GetString("CustomMenuSystemKeyDescription2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   カスタムレコード削除 に類似した文字列を検索します。
        /// </summary>
        public static string CustomRecordDeleteDeleteMessage {
            get {
                return ResourceManager.GetString("CustomRecordDeleteDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   もし、パラメータ&quot;CustomRecordKey&quot;をリクエストに含んでいない場合、この値がパラメータとなります。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomRecordKeyDefault {
            get {
                return ResourceManager.GetString("CustomRecordKeyDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   もし、パラメータ&quot;CustomRecordValue&quot;をリクエストに含んでいない場合、この値がパラメータとなります。 に類似した文字列を検索します。
        /// </summary>
        public static string CustomRecordValueDefault {
            get {
                return ResourceManager.GetString("CustomRecordValueDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ボタンフォントサイズ の類似した文字列を検索します。
        /// </summary>
        public static string CutomMenuButtonFontSize {
            get {
                return ResourceManager.GetString("CutomMenuButtonFontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日次報告書 に類似した文字列を検索します。
        /// </summary>
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   月次転記 に類似した文字列を検索します。
        /// </summary>
        public static string Daily2Monthly {
            get {
                return ResourceManager.GetString("Daily2Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   週次転記 に類似した文字列を検索します。
        /// </summary>
        public static string Daily2Weekly {
            get {
                return ResourceManager.GetString("Daily2Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日次報告書 に類似した文字列を検索します。
        /// </summary>
        public static string DailyReport {
            get {
                return ResourceManager.GetString("DailyReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の applicant_name に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_applicant_name {
            get {
                return ResourceManager.GetString("DatabaseResource-applicant_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の apply_mail に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_apply_mail {
            get {
                return ResourceManager.GetString("DatabaseResource-apply_mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の approve に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_approve {
            get {
                return ResourceManager.GetString("DatabaseResource-approve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の approve_mail に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_approve_mail {
            get {
                return ResourceManager.GetString("DatabaseResource-approve_mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の approver_name に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_approver_name {
            get {
                return ResourceManager.GetString("DatabaseResource-approver_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の change_mail に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_change_mail {
            get {
                return ResourceManager.GetString("DatabaseResource-change_mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の comment に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_comment {
            get {
                return ResourceManager.GetString("DatabaseResource-comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の def_applicant に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_def_applicant {
            get {
                return ResourceManager.GetString("DatabaseResource-def_applicant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の def_approver に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_def_approver {
            get {
                return ResourceManager.GetString("DatabaseResource-def_approver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の deleted に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_deleted {
            get {
                return ResourceManager.GetString("DatabaseResource-deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の edit_time に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_edit_time {
            get {
                return ResourceManager.GetString("DatabaseResource-edit_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の edit_user に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_edit_user {
            get {
                return ResourceManager.GetString("DatabaseResource-edit_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の edit_user_name に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_edit_user_name {
            get {
                return ResourceManager.GetString("DatabaseResource-edit_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の GPS に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_GPS {
            get {
                return ResourceManager.GetString("DatabaseResource-GPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の locked に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_locked {
            get {
                return ResourceManager.GetString("DatabaseResource-locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の remand_mail に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_remand_mail {
            get {
                return ResourceManager.GetString("DatabaseResource-remand_mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の thumbnail に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseResource_thumbnail {
            get {
                return ResourceManager.GetString("DatabaseResource-thumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データベース格納サイズ に類似した文字列を検索します。
        /// </summary>
        public static string DatabaseStrageSize {
            get {
                return ResourceManager.GetString("DatabaseStrageSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ入力 に類似した文字列を検索します。
        /// </summary>
        public static string DataInput {
            get {
                return ResourceManager.GetString("DataInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017-01-31 05:32:14) 画像データのみアップロードが可能です。 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputImageFileMessage {
            get {
                return ResourceManager.GetString("DataInputImageFileMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ入力管理 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputManagement {
            get {
                return ResourceManager.GetString("DataInputManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017-01-31 05:32:12) ファイルがアップロードされていません。 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputNoFileMessage {
            get {
                return ResourceManager.GetString("DataInputNoFileMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017-01-31 05:32:16) ファイルの拡張子が不正です {0}。着信PDFファイル:{1}。 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputNoFileTypeMessage {
            get {
                return ResourceManager.GetString("DataInputNoFileTypeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017-01-31 05:32:15) データ入力方式が不正です。 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputNoInputTypeMessage {
            get {
                return ResourceManager.GetString("DataInputNoInputTypeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017-01-31 05:32:13) ファイルサイズがありません。 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputNothingMessage {
            get {
                return ResourceManager.GetString("DataInputNothingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   結果 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputResult {
            get {
                return ResourceManager.GetString("DataInputResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ取込結果コード に類似した文字列を検索します。
        /// </summary>
        public static string DataInputResultCode {
            get {
                return ResourceManager.GetString("DataInputResultCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ入力結果備考 に類似した文字列を検索します。
        /// </summary>
        public static string DataInputResultRemark {
            get {
                return ResourceManager.GetString("DataInputResultRemark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ入力方式: に類似した文字列を検索します。
        /// </summary>
        public static string DataInputType {
            get {
                return ResourceManager.GetString("DataInputType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データが存在しません。 に類似した文字列を検索します。
        /// </summary>
        public static string dataNotFound {
            get {
                return ResourceManager.GetString("dataNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力機能 に類似した文字列を検索します。
        /// </summary>
        public static string DataOuputFunction {
            get {
                return ResourceManager.GetString("DataOuputFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ出力 に類似した文字列を検索します。
        /// </summary>
        public static string DataOutput {
            get {
                return ResourceManager.GetString("DataOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタからデータ出力時の固定のキーの後に続く区切り文字として使用できるパラメータです。 に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputClusterValueHint {
            get {
                return ResourceManager.GetString("DataOutputClusterValueHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の DefTopId に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_DefTopId {
            get {
                return ResourceManager.GetString("DataOutputResource-DefTopId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の IsImageAdd に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_IsImageAdd {
            get {
                return ResourceManager.GetString("DataOutputResource-IsImageAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の RepTopId に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_RepTopId {
            get {
                return ResourceManager.GetString("DataOutputResource-RepTopId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_auto_gen に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_auto_gen {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_auto_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_auto_gen_name に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_auto_gen_name {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_auto_gen_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_auto_gen に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_auto_select_gen {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_auto_select_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_mobile_save に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_mobile_save {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_mobile_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_mobile_save_name に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_mobile_save_name {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_mobile_save_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_remarks_edit に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_remarks_edit {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_remarks_edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_remarks_edit_name に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_remarks_edit_name {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_remarks_edit_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_report_type_name に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_report_type_name {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_report_type_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_sys_regist_term に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_sys_regist_term {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_sys_regist_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_sys_update_term に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_sys_update_term {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_sys_update_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の Top_top_remarks2 に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputResource_Top_top_remarks2 {
            get {
                return ResourceManager.GetString("DataOutputResource-Top_top_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ出力設定 に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputSetting {
            get {
                return ResourceManager.GetString("DataOutputSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動出力設定 に類似した文字列を検索します。
        /// </summary>
        public static string DataOutputSettingAuto {
            get {
                return ResourceManager.GetString("DataOutputSettingAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ格納場所 に類似した文字列を検索します。
        /// </summary>
        public static string DataStorageName {
            get {
                return ResourceManager.GetString("DataStorageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日付 に類似した文字列を検索します。
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   測定日 に類似した文字列を検索します。
        /// </summary>
        public static string DateOfMeasurement {
            get {
                return ResourceManager.GetString("DateOfMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日時 に類似した文字列を検索します。
        /// </summary>
        public static string DateTimeFormat {
            get {
                return ResourceManager.GetString("DateTimeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日 に類似した文字列を検索します。
        /// </summary>
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「yyyyMM/dd」と入力 に類似した文字列を検索します。
        /// </summary>
        public static string DayFormat {
            get {
                return ResourceManager.GetString("DayFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コメント に類似した文字列を検索します。
        /// </summary>
        public static string def_applicant_comment {
            get {
                return ResourceManager.GetString("def_applicant_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請日 に類似した文字列を検索します。
        /// </summary>
        public static string def_applicant_date {
            get {
                return ResourceManager.GetString("def_applicant_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請者 に類似した文字列を検索します。
        /// </summary>
        public static string def_applicant_name {
            get {
                return ResourceManager.GetString("def_applicant_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コメント に類似した文字列を検索します。
        /// </summary>
        public static string def_approver_comment {
            get {
                return ResourceManager.GetString("def_approver_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認日 に類似した文字列を検索します。
        /// </summary>
        public static string def_approver_date {
            get {
                return ResourceManager.GetString("def_approver_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者 に類似した文字列を検索します。
        /// </summary>
        public static string def_approver_name {
            get {
                return ResourceManager.GetString("def_approver_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票原本作成モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_role_create_mode {
            get {
                return ResourceManager.GetString("def_role_create_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シートのカウントを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_sheet_count {
            get {
                return ResourceManager.GetString("def_sheet_count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シートのIdを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_sheet_id {
            get {
                return ResourceManager.GetString("def_sheet_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   標準シート名 に類似した文字列を検索します。
        /// </summary>
        public static string def_sheet_name {
            get {
                return ResourceManager.GetString("def_sheet_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シートのYOを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_sheet_no {
            get {
                return ResourceManager.GetString("def_sheet_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認様式名を登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_top_id {
            get {
                return ResourceManager.GetString("def_top_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認様式名を登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_top_name {
            get {
                return ResourceManager.GetString("def_top_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   組織IDを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_top_org {
            get {
                return ResourceManager.GetString("def_top_org", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票原本更新モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string def_update_role {
            get {
                return ResourceManager.GetString("def_update_role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請デフォルト設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefApplyShortCut {
            get {
                return ResourceManager.GetString("DefApplyShortCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認デフォルト設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefApproveShortCut {
            get {
                return ResourceManager.GetString("DefApproveShortCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2025-01-30 21:40:57) 「申請デフォルト」ボタンを最初に押して下さい。 に類似した文字列を検索します。
        /// </summary>
        public static string DefApproveTestMessage {
            get {
                return ResourceManager.GetString("DefApproveTestMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照 に類似した文字列を検索します。
        /// </summary>
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力可能量を超えています。 に類似した文字列を検索します。
        /// </summary>
        public static string Default2 {
            get {
                return ResourceManager.GetString("Default2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の descript に類似した文字列を検索します。
        /// </summary>
        public static string DefaultDefRole {
            get {
                return ResourceManager.GetString("DefaultDefRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FileStoreMaster の textdat に類似した文字列を検索します。
        /// </summary>
        public static string DefaultIrfdRole {
            get {
                return ResourceManager.GetString("DefaultIrfdRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string defaultMode {
            get {
                return ResourceManager.GetString("defaultMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全ての帳票原本作成モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string DefaultMode0 {
            get {
                return ResourceManager.GetString("DefaultMode0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票原本存在有り作成モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string DefaultMode1 {
            get {
                return ResourceManager.GetString("DefaultMode1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票原本存在無し作成モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string DefaultMode2 {
            get {
                return ResourceManager.GetString("DefaultMode2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   モードを登録 に類似した文字列を検索します。
        /// </summary>
        public static string DefaultRepCreateRoleMode {
            get {
                return ResourceManager.GetString("DefaultRepCreateRoleMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テンプレートを登録 に類似した文字列を検索します。
        /// </summary>
        public static string defaultTemp {
            get {
                return ResourceManager.GetString("defaultTemp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2025-01-30 21:40:55) 選択されていない夕陽は準備されたテンプレート名を10行で入力してください。 に類似した文字列を検索します。
        /// </summary>
        public static string DefaultTemplateNote {
            get {
                return ResourceManager.GetString("DefaultTemplateNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   戻る に類似した文字列を検索します。
        /// </summary>
        public static string DefBackName {
            get {
                return ResourceManager.GetString("DefBackName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式ロールのデフォルト値設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefDefaultRoleSetting {
            get {
                return ResourceManager.GetString("DefDefaultRoleSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請テンプレート指定 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionApplyTempleteSetting {
            get {
                return ResourceManager.GetString("DefinitionApplyTempleteSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認テンプレート指定 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionApproveTempleteSetting {
            get {
                return ResourceManager.GetString("DefinitionApproveTempleteSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionForm {
            get {
                return ResourceManager.GetString("DefinitionForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認様式設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionFormLog {
            get {
                return ResourceManager.GetString("DefinitionFormLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式名 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionFormName {
            get {
                return ResourceManager.GetString("DefinitionFormName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   差戻テンプレート指定 に類似した文字列を検索します。
        /// </summary>
        public static string DefinitionRemandTempleteSetting {
            get {
                return ResourceManager.GetString("DefinitionRemandTempleteSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   definition に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_define {
            get {
                return ResourceManager.GetString("DefReportResource-define", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エントリ日付 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_entryDate {
            get {
                return ResourceManager.GetString("DefReportResource-entryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エントリユーザ に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_entryUser {
            get {
                return ResourceManager.GetString("DefReportResource-entryUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力方針 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_input {
            get {
                return ResourceManager.GetString("DefReportResource-input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_remark {
            get {
                return ResourceManager.GetString("DefReportResource-remark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポート名 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_reportName {
            get {
                return ResourceManager.GetString("DefReportResource-reportName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新日付 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_updateDate {
            get {
                return ResourceManager.GetString("DefReportResource-updateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新ユーザ に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_updateUser {
            get {
                return ResourceManager.GetString("DefReportResource-updateUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2025-01-30 21:40:52) 物理的に間違った使用レポートの削除リンク。 に類似した文字列を検索します。
        /// </summary>
        public static string DefReportResource_WrongPhysicalDeleteMessage {
            get {
                return ResourceManager.GetString("DefReportResource-WrongPhysicalDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式ロール に類似した文字列を検索します。
        /// </summary>
        public static string DefRole {
            get {
                return ResourceManager.GetString("DefRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択 に類似した文字列を検索します。
        /// </summary>
        public static string DefSelect {
            get {
                return ResourceManager.GetString("DefSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存期限設定 に類似した文字列を検索します。
        /// </summary>
        public static string DefTermSetting {
            get {
                return ResourceManager.GetString("DefTermSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   申請様式ID に類似した文字列を検索します。
        /// </summary>
        public static string DefTopId {
            get {
                return ResourceManager.GetString("DefTopId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式に登録 に類似した文字列を検索します。
        /// </summary>
        public static string DefTopName {
            get {
                return ResourceManager.GetString("DefTopName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   様式（申請）のデフォルト値 に類似した文字列を検索します。
        /// </summary>
        public static string DefViewTitle {
            get {
                return ResourceManager.GetString("DefViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似した文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全てのリビジョン削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteAllRevision {
            get {
                return ResourceManager.GetString("DeleteAllRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動出力ファイル削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteAutoOutputFiles {
            get {
                return ResourceManager.GetString("DeleteAutoOutputFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除されたもの に類似した文字列を検索します。
        /// </summary>
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除日数 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteDays {
            get {
                return ResourceManager.GetString("DeleteDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル削除 に類似した文字列を検索します。
        /// </summary>
        public static string deleteLabel {
            get {
                return ResourceManager.GetString("deleteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル(マスタ)を削除してもよろしいですか。 に類似した文字列を検索します。
        /// </summary>
        public static string deleteLabelMessage {
            get {
                return ResourceManager.GetString("deleteLabelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象のログを削除しますか？ に類似した文字列を検索します。
        /// </summary>
        public static string DeleteLogConfirmMessage {
            get {
                return ResourceManager.GetString("DeleteLogConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除日数定義 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteLogDays {
            get {
                return ResourceManager.GetString("DeleteLogDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログの選択がありません に類似した文字列を検索します。
        /// </summary>
        public static string DeleteLogNoCheckMessage {
            get {
                return ResourceManager.GetString("DeleteLogNoCheckMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除しますか？ に類似した文字列を検索します。
        /// </summary>
        public static string DeleteMessage {
            get {
                return ResourceManager.GetString("DeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログの削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteOperationLog {
            get {
                return ResourceManager.GetString("DeleteOperationLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除対象件数 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteOperationLogNumber {
            get {
                return ResourceManager.GetString("DeleteOperationLogNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除結果 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteOperationLogResult {
            get {
                return ResourceManager.GetString("DeleteOperationLogResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リビジョン削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteRevision {
            get {
                return ResourceManager.GetString("DeleteRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteUser {
            get {
                return ResourceManager.GetString("DeleteUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ワーキンググループ削除 に類似した文字列を検索します。
        /// </summary>
        public static string DeleteWorkingGroup {
            get {
                return ResourceManager.GetString("DeleteWorkingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ワーキンググループにユーザが所属しています。削除を停止します に類似した文字列を検索します。
        /// </summary>
        public static string DeleteWorkingUser {
            get {
                return ResourceManager.GetString("DeleteWorkingUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   印影登録権限 に類似した文字列を検索します。
        /// </summary>
        public static string DesignerRole {
            get {
                return ResourceManager.GetString("DesignerRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先クラスタ に類似した文字列を検索します。
        /// </summary>
        public static string DestCluster {
            get {
                return ResourceManager.GetString("DestCluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先様式 に類似した文字列を検索します。
        /// </summary>
        public static string DestDefinition {
            get {
                return ResourceManager.GetString("DestDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先 に類似した文字列を検索します。
        /// </summary>
        public static string Destination {
            get {
                return ResourceManager.GetString("Destination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   トークグループID に類似した文字列を検索します。
        /// </summary>
        public static string DestinationGroupTalkId {
            get {
                return ResourceManager.GetString("DestinationGroupTalkId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先メールアドレス に類似した文字列を検索します。
        /// </summary>
        public static string DestinationMailAddress {
            get {
                return ResourceManager.GetString("DestinationMailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先種別 に類似した文字列を検索します。
        /// </summary>
        public static string DestinationType {
            get {
                return ResourceManager.GetString("DestinationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先帳票 に類似した文字列を検索します。
        /// </summary>
        public static string DestReport {
            get {
                return ResourceManager.GetString("DestReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   宛先シート に類似した文字列を検索します。
        /// </summary>
        public static string DestSheet {
            get {
                return ResourceManager.GetString("DestSheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   詳細テンプレート に類似した文字列を検索します。
        /// </summary>
        public static string DetailTemplate {
            get {
                return ResourceManager.GetString("DetailTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバイス種別 に類似した文字列を検索します。
        /// </summary>
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} と一致した場合、ここで指定したコードを使用します。 に類似した文字列を検索します。
        /// </summary>
        public static string DeviceCodeHint1 {
            get {
                return ResourceManager.GetString("DeviceCodeHint1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   { 0 }バイト目から1byte
        ///{1}バイト目から1byte
        ///{2}バイト目から{3}byte
        ///のデータをこちらで指定したエンコードで文字に変換します。 に類似した文字列を検索します。
        /// </summary>
        public static string DeviceCodeHint2 {
            get {
                return ResourceManager.GetString("DeviceCodeHint2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバイスメニュー設定 に類似した文字列を検索します。
        /// </summary>
        public static string DeviceMenuSetting {
            get {
                return ResourceManager.GetString("DeviceMenuSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーションの種類
        ///
        ///「MOBILE」
        ///PDAブラウザのアクセスの場合(PC同様に感知)。
        ///また、モバイル端末を開発者ツールなどで判定する際に主に使用。
        ///
        ///「WEB_BROWSER」
        ///PCブラウザの場合(MOBILE同様に感知)。
        ///
        ///「STAND_ALONE」
        ///VisualBasic、C#独自のアプリケーションからのアクセスの場合。
        ///「OUTLOOK_ADD_IN」
        ///Outlookから起動した場合。
        ///
        ///「WORD_ADD_IN」
        ///Wordから起動した場合。
        ///
        ///「EXCEL_ADD_IN」
        ///Excelから起動した場合。
        ///
        ///「IRTALK_TASK_TYPE」
        ///トークからの起動。
        ///に類似した文字列を検索します。
        /// </summary>
        public static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル に類似した文字列を検索します。
        /// </summary>
        public static string DialogButtonCancel {
            get {
                return ResourceManager.GetString("DialogButtonCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OK に類似した文字列を検索します。
        /// </summary>
        public static string DialogButtonOK {
            get {
                return ResourceManager.GetString("DialogButtonOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   桁 に類似した文字列を検索します。
        /// </summary>
        public static string Digit {
            get {
                return ResourceManager.GetString("Digit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (2017073101522091_2650)この番号を含めて12文字以下で日付の後ろに記載される登録番号。 に類似した文字列を検索します。
        /// </summary>
        public static string diplay_number {
            get {
                return ResourceManager.GetString("diplay_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダイレクト に類似した文字列を検索します。
        /// </summary>
        public static string direct {
            get {
                return ResourceManager.GetString("direct", resourceCulture);
            }
        }
    }
}

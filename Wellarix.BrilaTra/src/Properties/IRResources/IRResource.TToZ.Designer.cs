namespace Wellarix.BrilaTra.Properties.IRResources {
    using System;
    
    
    public partial class IRResource {
        
        /// <summary>
        ///   リビジョン番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rev_no {
            get {
                return ResourceManager.GetString("Top_rev_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サーバーバージョン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_server_version {
            get {
                return ResourceManager.GetString("Top_server_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム登録端末 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_regist_term {
            get {
                return ResourceManager.GetString("Top_sys_regist_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム登録日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_regist_time {
            get {
                return ResourceManager.GetString("Top_sys_regist_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム登録者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_regist_user {
            get {
                return ResourceManager.GetString("Top_sys_regist_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム登録者氏名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_regist_user_name {
            get {
                return ResourceManager.GetString("Top_sys_regist_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム更新端末 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_update_term {
            get {
                return ResourceManager.GetString("Top_sys_update_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム更新日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_update_time {
            get {
                return ResourceManager.GetString("Top_sys_update_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム更新者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_update_user {
            get {
                return ResourceManager.GetString("Top_sys_update_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム更新者氏名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_sys_update_user_name {
            get {
                return ResourceManager.GetString("Top_sys_update_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name1 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name10 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name2 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name3 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name4 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name5 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name6 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name7 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name8 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名称9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks_name9 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks1 {
            get {
                return ResourceManager.GetString("Top_top_remarks1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks10 {
            get {
                return ResourceManager.GetString("Top_top_remarks10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks2 {
            get {
                return ResourceManager.GetString("Top_top_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks3 {
            get {
                return ResourceManager.GetString("Top_top_remarks3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks4 {
            get {
                return ResourceManager.GetString("Top_top_remarks4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks5 {
            get {
                return ResourceManager.GetString("Top_top_remarks5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks6 {
            get {
                return ResourceManager.GetString("Top_top_remarks6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks7 {
            get {
                return ResourceManager.GetString("Top_top_remarks7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks8 {
            get {
                return ResourceManager.GetString("Top_top_remarks8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_remarks9 {
            get {
                return ResourceManager.GetString("Top_top_remarks9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サムネール に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_top_thumbnail {
            get {
                return ResourceManager.GetString("Top_top_thumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ※置換対象値：２、__MULTIPARAM_CDK_JSON_REAL__ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToReplece {
            get {
                return ResourceManager.GetString("ToReplece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_approve {
            get {
                return ResourceManager.GetString("Trail_approve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認待ち に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_ApproveWait {
            get {
                return ResourceManager.GetString("Trail_ApproveWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   履歴表示変更理由 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_change_reason {
            get {
                return ResourceManager.GetString("Trail_change_reason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ名リビジョン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_cluster_name {
            get {
                return ResourceManager.GetString("Trail_cluster_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_comment {
            get {
                return ResourceManager.GetString("Trail_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規作成 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_Create {
            get {
                return ResourceManager.GetString("Trail_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日時 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_datetume {
            get {
                return ResourceManager.GetString("Trail_datetume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GPS位置情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_gps {
            get {
                return ResourceManager.GetString("Trail_gps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認検査 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_Inspect {
            get {
                return ResourceManager.GetString("Trail_Inspect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   履歴表示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_page_title {
            get {
                return ResourceManager.GetString("Trail_page_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   差戻し に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_remand {
            get {
                return ResourceManager.GetString("Trail_remand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票名称 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_sheet_name {
            get {
                return ResourceManager.GetString("Trail_sheet_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーID（氏名） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_user {
            get {
                return ResourceManager.GetString("Trail_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   金額 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Trail_value {
            get {
                return ResourceManager.GetString("Trail_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゴミ箱 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string trash {
            get {
                return ResourceManager.GetString("trash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   火 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目タイプ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   非承認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Unapproved {
            get {
                return ResourceManager.GetString("Unapproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   認証されていないリクエストです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnAuthenticated {
            get {
                return ResourceManager.GetString("UnAuthenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゴミ箱に入れるには、クラスタを設定する必要があります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string unDeleteCheckMessage {
            get {
                return ResourceManager.GetString("unDeleteCheckMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   存在しないフォームIDです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnexistingFormId {
            get {
                return ResourceManager.GetString("UnexistingFormId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不明 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未リンク に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Unlink {
            get {
                return ResourceManager.GetString("Unlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロック解除 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnLock {
            get {
                return ResourceManager.GetString("UnLock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロックを解除してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnLockMessage {
            get {
                return ResourceManager.GetString("UnLockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不要なファイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnnecessaryFile {
            get {
                return ResourceManager.GetString("UnnecessaryFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未登録データ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnregisteredData {
            get {
                return ResourceManager.GetString("UnregisteredData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   印刷レイアウトファイルが未登録です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UnregistPrintLayoutFile {
            get {
                return ResourceManager.GetString("UnregistPrintLayoutFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更　新 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateClusterRoleMessage {
            get {
                return ResourceManager.GetString("updateClusterRoleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   2月31日（平年）の更新はできません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDateError {
            get {
                return ResourceManager.GetString("updateDateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クラスタ定義権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDefClusterRoleMessage {
            get {
                return ResourceManager.GetString("updateDefClusterRoleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定義情報更新処理が実行中です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateDefinitionApp {
            get {
                return ResourceManager.GetString("UpdateDefinitionApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル定義権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDefLabelMessage {
            get {
                return ResourceManager.GetString("updateDefLabelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票定義権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDefReportMessage {
            get {
                return ResourceManager.GetString("updateDefReportMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロール定義権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDefRoleMessage {
            get {
                return ResourceManager.GetString("updateDefRoleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート定義権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateDefSheetMessage {
            get {
                return ResourceManager.GetString("updateDefSheetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラベル権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateLabelMessage {
            get {
                return ResourceManager.GetString("updateLabelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   再編集時の自動採番をする に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateNumberingForReedit {
            get {
                return ResourceManager.GetString("UpdateNumberingForReedit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番ルール を更新する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateNumberingRule {
            get {
                return ResourceManager.GetString("UpdateNumberingRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateReport {
            get {
                return ResourceManager.GetString("updateReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定した設定を更新する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateResetSetting {
            get {
                return ResourceManager.GetString("UpdateResetSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロール権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateRoleMessage {
            get {
                return ResourceManager.GetString("updateRoleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択されたアイテム に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateSelectItem {
            get {
                return ResourceManager.GetString("UpdateSelectItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート権限を更新してよろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string updateSheetMessage {
            get {
                return ResourceManager.GetString("updateSheetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サムネールを更新 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateThumbnail {
            get {
                return ResourceManager.GetString("UpdateThumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AmiVoice利用設定を変更する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatetUserAmiVoiceEnable {
            get {
                return ResourceManager.GetString("UpdatetUserAmiVoiceEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認印を反映する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatetUserApprovalSign {
            get {
                return ResourceManager.GetString("UpdatetUserApprovalSign", resourceCulture);
            }
        }
        
        public static string UpdatetUserEmail {
            get {
                return ResourceManager.GetString("UpdatetUserEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   2017/10/30 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatetUserEndTime {
            get {
                return ResourceManager.GetString("UpdatetUserEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーグループ を更新する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatetUserGroup {
            get {
                return ResourceManager.GetString("UpdatetUserGroup", resourceCulture);
            }
        }
        
        public static string UpdatetUserName {
            get {
                return ResourceManager.GetString("UpdatetUserName", resourceCulture);
            }
        }
        
        public static string UpdatetUserPassWd {
            get {
                return ResourceManager.GetString("UpdatetUserPassWd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   2016/04/01 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatetUserStartTime {
            get {
                return ResourceManager.GetString("UpdatetUserStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーID を更新する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdateUserID {
            get {
                return ResourceManager.GetString("UpdateUserID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Excelファイル一括出力 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UploadInnerExcel {
            get {
                return ResourceManager.GetString("UploadInnerExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アップロード管理 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UploadManagement {
            get {
                return ResourceManager.GetString("UploadManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上位グループID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string upper_group_id {
            get {
                return ResourceManager.GetString("upper_group_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上位グループ名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string upper_group_name_path {
            get {
                return ResourceManager.GetString("upper_group_name_path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上位ラベルID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string upper_label_id {
            get {
                return ResourceManager.GetString("upper_label_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リンクURL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string url {
            get {
                return ResourceManager.GetString("url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利　用 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用終了時刻 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string use_end_time {
            get {
                return ResourceManager.GetString("use_end_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録編集モード排他設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string use_exclusive_mode {
            get {
                return ResourceManager.GetString("use_exclusive_mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録編集権限に関わらずロック 管理者推奨ロック（承認申請済の再編集時に上長がロックしつつ、画面キャプチャ等を行う為） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string use_exclusive_mode_manager {
            get {
                return ResourceManager.GetString("use_exclusive_mode_manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用開始時刻 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string use_start_time {
            get {
                return ResourceManager.GetString("use_start_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   生体認証を使用する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseBiometrics {
            get {
                return ResourceManager.GetString("UseBiometrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   生体認証の設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseBiometricsSetting {
            get {
                return ResourceManager.GetString("UseBiometricsSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用しているクラスタ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UsedCluster {
            get {
                return ResourceManager.GetString("UsedCluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用終了日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseEndDate {
            get {
                return ResourceManager.GetString("UseEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用不可期間:終 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseEndTime {
            get {
                return ResourceManager.GetString("UseEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string USER_ACCOUNT_LOCKED {
            get {
                return ResourceManager.GetString("USER_ACCOUNT_LOCKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   User1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string user_id {
            get {
                return ResourceManager.GetString("user_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検証作成者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string user_name {
            get {
                return ResourceManager.GetString("user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログ.ユーザーアカウント:アップロード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UserAccountLog {
            get {
                return ResourceManager.GetString("UserAccountLog", resourceCulture);
            }
        }
        
        /// <summary>
        /// （本日の日付より先を指定してください） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userExpirationDateOverError {
            get {
                return ResourceManager.GetString("userExpirationDateOverError", resourceCulture);
            }
        }
        
        /// <summary>
        ///    は使用できます。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userIdAvailableMessage {
            get {
                return ResourceManager.GetString("userIdAvailableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーラベル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userLabel {
            get {
                return ResourceManager.GetString("userLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録人数が登録限度人数  を超えています  管理者に問い合わせてください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userLimitOverMessage {
            get {
                return ResourceManager.GetString("userLimitOverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザー管理 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UserManagement {
            get {
                return ResourceManager.GetString("UserManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーのme-ID認証設定を変更します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UserMeIdSettingInformation {
            get {
                return ResourceManager.GetString("UserMeIdSettingInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検証者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userName {
            get {
                return ResourceManager.GetString("userName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string userPasswordError {
            get {
                return ResourceManager.GetString("userPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザー設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UserSetting {
            get {
                return ResourceManager.GetString("UserSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存回数指定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseSaveCount {
            get {
                return ResourceManager.GetString("UseSaveCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バーコードライブラリにScanditを使用 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseScandit {
            get {
                return ResourceManager.GetString("UseScandit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用開始日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseStartDate {
            get {
                return ResourceManager.GetString("UseStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   使用不可期間:始 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UseStartTime {
            get {
                return ResourceManager.GetString("UseStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Valk設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ValkSetting {
            get {
                return ResourceManager.GetString("ValkSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動的にナンバリングした値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ValueByAutoNumbering {
            get {
                return ResourceManager.GetString("ValueByAutoNumbering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動採番値文字列 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ValueOfAutoNumbering {
            get {
                return ResourceManager.GetString("ValueOfAutoNumbering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追加モードへ 変更但し自動採番データ修正の場合が有り得ますので確認の上修正してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VarifiedMessage {
            get {
                return ResourceManager.GetString("VarifiedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検査検証 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VerifiedString {
            get {
                return ResourceManager.GetString("VerifiedString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表　示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表形式に切替 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ViewChangeGrid {
            get {
                return ResourceManager.GetString("ViewChangeGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   階層構造に切替 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ViewChangeTree {
            get {
                return ResourceManager.GetString("ViewChangeTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表　示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ViewPhysicalName {
            get {
                return ResourceManager.GetString("ViewPhysicalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）でキャンセル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommon_cancel {
            get {
                return ResourceManager.GetString("VoiceCommon_cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）でOK に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommon_ok {
            get {
                return ResourceManager.GetString("VoiceCommon_ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）でやり直し に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommon_redo {
            get {
                return ResourceManager.GetString("VoiceCommon_redo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）で再試行 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommon_retry {
            get {
                return ResourceManager.GetString("VoiceCommon_retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）で戻る に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommon_undo {
            get {
                return ResourceManager.GetString("VoiceCommon_undo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   <![CDATA[<?xml version="1.0" ?><grammar mode="voice" root="voiceCommon_undo | voiceCommon_ok | voiceCommon_redo | voiceCommon_cancel | voiceCommon_retry" tag-format="semantics/1.0-literal" version="1.0" xml:lang="ja-JP" xmlns="http://www.w3.org/2001/06/grammar"><rule id="voiceCommon_undo" scope="public"><item>この音声入力をキャンセル</item></rule><rule id="voiceCommon_ok" scope="public"><item>設定</item></rule><rule id="voiceCommon_redo" scope="public"><item>再開</item></rule><rule id="voiceCommon_cancel" scope="public"><item>この音声入力をキャンセル</item></rule><rule id="voiceCommon_retry" scope="public"><item>再開</item></rule></grammar>]]> に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceCommonGrammar {
            get {
                return ResourceManager.GetString("VoiceCommonGrammar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (停止時刻 を経過したため、)音声入力は終了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceInputEndTime {
            get {
                return ResourceManager.GetString("VoiceInputEndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力言語が日本語のため音声認識に失敗しました。(レスポンスの INPUT-INFO 入力言語が restart のとき)  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceLocaleWarning {
            get {
                return ResourceManager.GetString("VoiceLocaleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   <![CDATA[<?xml version="1.0" ?><grammar mode="voice" root="valueAdd | valueBlank | innerValue |  valueDelete" tag-format="semantics/1.0-literal" version="1.0" xml:lang="ja-JP" xmlns="http://www.w3.org/2001/06/grammar"><rule id="valueAdd" scope="public"><one-of><item>足す</item><item>プラス</item><item>倍加</item><item>追加</item><item>増加</item><item>増やす</item><item>加える</item><item>加え足す</item><item>ふやす</item><item>加算</item><item>累算</item><item>アドプラス</item><item>×2<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>2×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×３<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>３×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×４<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>４×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×５<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>５×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×６<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>６×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×７<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>７×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×８<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>８×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×９<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>９×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×１０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>１０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×２０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>２０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×３０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>３０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×４０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>４０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×５０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>５０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×６０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>６０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×７０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>７０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×８０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>８０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×９０<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>９０×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>×１００<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>１００×<item repeat="1-"> <one-of><item>倍</item><item>バイ</item></one-of></item></item><item>ぷらす</item></one-of></rule><rule id="valueBlank" scope="public"><one-of><item>削除</item><item>取る</item><item>変わる</item><item>変</item><item>変更</item><item>書き換え</item><item>入力しなおし</item></one-of></rule><rule id="innerValue" scope="public"><one-of><item>１<item repeat="0-2">．<item repeat="1-"><one-of><item xml:lang="en-US">\u0031</item><item xml:lang="en-US">\u0032</item><item xml:lang="en-US">\u0033</item><item xml:lang="en-US">\u0034</item><item xml:lang="en-US">\u0035</item><item xml:lang="en-US">\u0036</item><item xml:lang="en-US">\u0037</item><item xml:lang="en-US">\u0038</item><item xml:lang="en-US">\u0039</item><item xml:lang="en-US">\u0030</item></one-of></item></item></item><item>2</item><item>3</item><item>4</item><item>5</item><item>6</item><item>7</item><item>8</item><item>9</item><item>0</item><item>点<item repeat="1-"><one-of><item xml:lang="en-US">\u0031</item><item xml:lang="en-US">\u0032</item><item xml:lang="en-US">\u0033</item><item xml:lang="en-US">\u0034</item><item xml:lang="en-US">\u0035</item><item xml:lang="en-US">\u0036</item><item xml:lang="en-US">\u0037</item><item xml:lang="en-US">\u0038</item><item xml:lang="en-US">\u0039</item><item xml:lang="en-US">\u0030</item></one-of></item></item><item>０<item repeat="1-"><one-of><item xml:lang="en-US">\u0031</item><item xml:lang="en-US">\u0032</item><item xml:lang="en-US">\u0033</item><item xml:lang="en-US">\u0034</item><item xml:lang="en-US">\u0035</item><item xml:lang="en-US">\u0036</item><item xml:lang="en-US">\u0037</item><item xml:lang="en-US">\u0038</item><item xml:lang="en-US">\u0039</item><item xml:lang="en-US">\u0030</item></one-of></item></item></one-of></rule><rule id="valueDelete" scope="public"><one-of><item>引く</item><item>引き去る</item><item>引き算</item><item>マイナス</item><item>差し引く</item><item>減らす</item><item>減算</item><item>減じる</item><item>次減</item><item>控除</item></one-of></rule></grammar>]]> に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceValue {
            get {
                return ResourceManager.GetString("VoiceValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）でこの音声入力をキャンセル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceValueCancelHelp {
            get {
                return ResourceManager.GetString("VoiceValueCancelHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）で次の音声文法をセットする|足す|マイナス|変更|引く|削除等の文言を表示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceValueHelp {
            get {
                return ResourceManager.GetString("VoiceValueHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声入力（値）で設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceValueOKHelp {
            get {
                return ResourceManager.GetString("VoiceValueOKHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認待ち に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WaitingForApproval {
            get {
                return ResourceManager.GetString("WaitingForApproval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Web API に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebApi {
            get {
                return ResourceManager.GetString("WebApi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook作成 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WEBHOOK_CREATE {
            get {
                return ResourceManager.GetString("WEBHOOK_CREATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook一覧 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WEBHOOK_LIST {
            get {
                return ResourceManager.GetString("WEBHOOK_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook名  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string webhookName {
            get {
                return ResourceManager.GetString("webhookName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通知先アドレス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookNotifyAddress {
            get {
                return ResourceManager.GetString("WebhookNotifyAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   送信するパラメータ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookParam {
            get {
                return ResourceManager.GetString("WebhookParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   webhookパラメータ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string webhookParameterContent {
            get {
                return ResourceManager.GetString("webhookParameterContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   送信リクエスト名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookRequest {
            get {
                return ResourceManager.GetString("WebhookRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook送信ログ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookSendLog {
            get {
                return ResourceManager.GetString("WebhookSendLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookSetting {
            get {
                return ResourceManager.GetString("WebhookSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   webhook設定名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookSettingName {
            get {
                return ResourceManager.GetString("WebhookSettingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhookトークン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookToken {
            get {
                return ResourceManager.GetString("WebhookToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Webhook URL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WebhookUrl {
            get {
                return ResourceManager.GetString("WebhookUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   水 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Wednesday {
            get {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   週間 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   週間帳票 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WeeklyReport {
            get {
                return ResourceManager.GetString("WeeklyReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   第{0}週 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WeekNumberFormat {
            get {
                return ResourceManager.GetString("WeekNumberFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認コメント に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string work_comment {
            get {
                return ResourceManager.GetString("work_comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認ルート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Workflow {
            get {
                return ResourceManager.GetString("Workflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認ルート機能 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WorkFlowEnable {
            get {
                return ResourceManager.GetString("WorkFlowEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認ルートライセンス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WorkFlowLicense {
            get {
                return ResourceManager.GetString("WorkFlowLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作業中のユーザー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WorkingUser {
            get {
                return ResourceManager.GetString("WorkingUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   XMLデータ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string xml_data {
            get {
                return ResourceManager.GetString("xml_data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   年表記 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string YearFormat {
            get {
                return ResourceManager.GetString("YearFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   いいえ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string YES_NO_STATE_NO {
            get {
                return ResourceManager.GetString("YES_NO_STATE_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   はい に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string YES_NO_STATE_YES {
            get {
                return ResourceManager.GetString("YES_NO_STATE_YES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゼロパディング に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ZeroPadding {
            get {
                return ResourceManager.GetString("ZeroPadding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ZeroReadingMaru {
            get {
                return ResourceManager.GetString("ZeroReadingMaru", resourceCulture);
            }
        }
        
        /// <summary>
        ///   零 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ZeroReadingZero {
            get {
                return ResourceManager.GetString("ZeroReadingZero", resourceCulture);
            }
        }
    }
}

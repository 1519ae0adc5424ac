namespace Wellarix.BrilaTra.Properties.IRResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または removeする場合は、.ResX ファイルを編集して、
    // /str オプションと共に ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    public partial class IRResource {
        
        /// <summary>
        ///   イメージ情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_input_image {
            get {
                return ResourceManager.GetString("Sheet_input_image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レイヤ値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_layer_input_value {
            get {
                return ResourceManager.GetString("Sheet_layer_input_value", resourceCulture);
            }
        }
    
        /// <summary>
        ///   備考名-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name1 {
            get {
                return ResourceManager.GetString("sheet_remarks_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name10 {
            get {
                return ResourceManager.GetString("sheet_remarks_name10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name2 {
            get {
                return ResourceManager.GetString("sheet_remarks_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name3 {
            get {
                return ResourceManager.GetString("sheet_remarks_name3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name4 {
            get {
                return ResourceManager.GetString("sheet_remarks_name4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name5 {
            get {
                return ResourceManager.GetString("sheet_remarks_name5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name6 {
            get {
                return ResourceManager.GetString("sheet_remarks_name6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name7 {
            get {
                return ResourceManager.GetString("sheet_remarks_name7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name8 {
            get {
                return ResourceManager.GetString("sheet_remarks_name8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考名-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks_name9 {
            get {
                return ResourceManager.GetString("sheet_remarks_name9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks1 {
            get {
                return ResourceManager.GetString("sheet_remarks1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks10 {
            get {
                return ResourceManager.GetString("sheet_remarks10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks2 {
            get {
                return ResourceManager.GetString("sheet_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks3 {
            get {
                return ResourceManager.GetString("sheet_remarks3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks4 {
            get {
                return ResourceManager.GetString("sheet_remarks4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks5 {
            get {
                return ResourceManager.GetString("sheet_remarks5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks6 {
            get {
                return ResourceManager.GetString("sheet_remarks6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks7 {
            get {
                return ResourceManager.GetString("sheet_remarks7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks8 {
            get {
                return ResourceManager.GetString("sheet_remarks8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheet_remarks9 {
            get {
                return ResourceManager.GetString("sheet_remarks9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面ID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_rep_sheet_id {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_rep_sheet_name {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_rep_sheet_no {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面番号(変更前) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_no_org {
            get {
                return ResourceManager.GetString("Sheet_sheet_no_org", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name1 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name10 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name2 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name3 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name4 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name5 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name6 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name7 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name8 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-項目名-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks_name9 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks1 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks10 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks2 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks3 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks4 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks5 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks6 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks7 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks8 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_remarks9 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サムネイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sheet_thumbnail {
            get {
                return ResourceManager.GetString("Sheet_sheet_thumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録者に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_regist_term {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録時刻に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_regist_time {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   s_user に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_regist_user {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録者(名前) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_regist_user_name {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新者に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_update_term {
            get {
                return ResourceManager.GetString("Sheet_sys_update_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新時刻に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_update_time {
            get {
                return ResourceManager.GetString("Sheet_sys_update_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_update_user {
            get {
                return ResourceManager.GetString("Sheet_sys_update_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新者(名前) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sheet_sys_update_user_name {
            get {
                return ResourceManager.GetString("Sheet_sys_update_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面件数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SheetCount {
            get {
                return ResourceManager.GetString("SheetCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SheetInformation {
            get {
                return ResourceManager.GetString("SheetInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面情報の図面名が最大文字数をオーバーしました。
        ///&lt;br/&gt;
        ///以降は、項目登録が保存されません。
        /// に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sheetNameLengthOverMessage {
            get {
                return ResourceManager.GetString("sheetNameLengthOverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SheetNo {
            get {
                return ResourceManager.GetString("SheetNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードを表示する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ShowPassword {
            get {
                return ResourceManager.GetString("ShowPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   署名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string signature {
            get {
                return ResourceManager.GetString("signature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   類似したパスワードエラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SimilarPasswordError {
            get {
                return ResourceManager.GetString("SimilarPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新しいパスワードを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SimilarPasswordErrorMsg1 {
            get {
                return ResourceManager.GetString("SimilarPasswordErrorMsg1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードを前回と同じパスワードに設定することはできません。
        ///&lt;br /&gt;
        ///パスワードを再入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SimilarPasswordErrorMsg2 {
            get {
                return ResourceManager.GetString("SimilarPasswordErrorMsg2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   類似したパスワードエラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SimilarPasswordErrorMsg3 {
            get {
                return ResourceManager.GetString("SimilarPasswordErrorMsg3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SinceFrom に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SinceFrom {
            get {
                return ResourceManager.GetString("SinceFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SingleForm に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SingleForm {
            get {
                return ResourceManager.GetString("SingleForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   認証 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SMTPAuthentication {
            get {
                return ResourceManager.GetString("SMTPAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並び順 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sorting {
            get {
                return ResourceManager.GetString("Sorting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SortingForm に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortingForm {
            get {
                return ResourceManager.GetString("SortingForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並べ替えを行う表 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortingTable {
            get {
                return ResourceManager.GetString("SortingTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並べ替えを行う表は、定義時と同じ並び順になります。」 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortingTableInfo {
            get {
                return ResourceManager.GetString("SortingTableInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並び順設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortingTableSetting {
            get {
                return ResourceManager.GetString("SortingTableSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並び順設定を保存しました! に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortingTableSuccess {
            get {
                return ResourceManager.GetString("SortingTableSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   並び順No に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortNo {
            get {
                return ResourceManager.GetString("SortNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票並び順設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SortReportSetting {
            get {
                return ResourceManager.GetString("SortReportSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照クラスター に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SrcCluster {
            get {
                return ResourceManager.GetString("SrcCluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照定義 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SrcDefinition {
            get {
                return ResourceManager.GetString("SrcDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SrcReport {
            get {
                return ResourceManager.GetString("SrcReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号化接続 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ssl {
            get {
                return ResourceManager.GetString("ssl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用開始日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string start_date {
            get {
                return ResourceManager.GetString("start_date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開始日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開始値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StartValue {
            get {
                return ResourceManager.GetString("StartValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   週取得開始日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StartWeekFormat {
            get {
                return ResourceManager.GetString("StartWeekFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状況 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   容量計測 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StrageMeasurement {
            get {
                return ResourceManager.GetString("StrageMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   容量計測中... に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string StrageMeasuring {
            get {
                return ResourceManager.GetString("StrageMeasuring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   成功 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string success {
            get {
                return ResourceManager.GetString("success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ入力が成功しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SuccessDataInput {
            get {
                return ResourceManager.GetString("SuccessDataInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   成功/失敗 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SuccessOrFailure {
            get {
                return ResourceManager.GetString("SuccessOrFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接尾語 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Suffix {
            get {
                return ResourceManager.GetString("Suffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   返信先アドレス の接尾語 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SuffixAnswerback {
            get {
                return ResourceManager.GetString("SuffixAnswerback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   提案型 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SuggestCustomMasterSync {
            get {
                return ResourceManager.GetString("SuggestCustomMasterSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日曜日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Sunday {
            get {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SuspendLink に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SuspendLink {
            get {
                return ResourceManager.GetString("SuspendLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   切り替え に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Switched {
            get {
                return ResourceManager.GetString("Switched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   切替時に以下の設定を行います に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SwitchingSetting {
            get {
                return ResourceManager.GetString("SwitchingSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   me.idログイン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SwitchMeIdLogin {
            get {
                return ResourceManager.GetString("SwitchMeIdLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}に切り替わります に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SwitchToMeIdLogin {
            get {
                return ResourceManager.GetString("SwitchToMeIdLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}に切り替わります に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SwitchToStandardLogin {
            get {
                return ResourceManager.GetString("SwitchToStandardLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録者に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_regist_term {
            get {
                return ResourceManager.GetString("sys_regist_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録時刻に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_regist_time {
            get {
                return ResourceManager.GetString("sys_regist_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   s_user に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_regist_user {
            get {
                return ResourceManager.GetString("sys_regist_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録者(名前) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_regist_user_name {
            get {
                return ResourceManager.GetString("sys_regist_user_name", resourceCulture);
            }
        }

        /// <summary>
        ///   システム更新情報 の類似ローカライズ文字列を検索します
        /// </summary>
        public static string sys_update_info
        {
            get {
                return ResourceManager.GetString("sys_update_info", resourceCulture);
            }
        }

        /// <summary>
        ///   更新者に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_update_term {
            get {
                return ResourceManager.GetString("sys_update_term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新時刻に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_update_time {
            get {
                return ResourceManager.GetString("sys_update_time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_update_user {
            get {
                return ResourceManager.GetString("sys_update_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新者(名前) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string sys_update_user_name {
            get {
                return ResourceManager.GetString("sys_update_user_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タグとキーの組み合わせ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string system_key {
            get {
                return ResourceManager.GetString("system_key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データメンテナンス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemDataManagement {
            get {
                return ResourceManager.GetString("SystemDataManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定義の投稿・需要データの投稿 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemDefRoleMode1 {
            get {
                return ResourceManager.GetString("SystemDefRoleMode1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   管理機能 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemManageFunction {
            get {
                return ResourceManager.GetString("SystemManageFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票の投稿 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemRepRoleMode1 {
            get {
                return ResourceManager.GetString("SystemRepRoleMode1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   承認者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_approver {
            get {
                return ResourceManager.GetString("SystemResource-approver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   dateTime に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_dateTime {
            get {
                return ResourceManager.GetString("SystemResource-dateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エンコード方式 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_Encoding {
            get {
                return ResourceManager.GetString("SystemResource-Encoding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メールグループ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_group {
            get {
                return ResourceManager.GetString("SystemResource-group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   id に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_id {
            get {
                return ResourceManager.GetString("SystemResource-id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新しいパスワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_newPassword {
            get {
                return ResourceManager.GetString("SystemResource-newPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   重要度 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_priority {
            get {
                return ResourceManager.GetString("SystemResource-priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   合計件数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_recordCount {
            get {
                return ResourceManager.GetString("SystemResource-recordCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サイズ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_size {
            get {
                return ResourceManager.GetString("SystemResource-size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_subject {
            get {
                return ResourceManager.GetString("SystemResource-subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アップロード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemResource_upload {
            get {
                return ResourceManager.GetString("SystemResource-upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動投稿 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemRoleModeAutoType {
            get {
                return ResourceManager.GetString("SystemRoleModeAutoType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   定義編集と権限設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemSettingManagement {
            get {
                return ResourceManager.GetString("SystemSettingManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TableForm に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TableForm {
            get {
                return ResourceManager.GetString("TableForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TableName {
            get {
                return ResourceManager.GetString("TableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TableNo {
            get {
                return ResourceManager.GetString("TableNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表編集 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TableSetting {
            get {
                return ResourceManager.GetString("TableSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   談話室名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string talk_name {
            get {
                return ResourceManager.GetString("talk_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   談話室ID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TalkId {
            get {
                return ResourceManager.GetString("TalkId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   談話室名(出力対象) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TalkName {
            get {
                return ResourceManager.GetString("TalkName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力対象 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Targeted {
            get {
                return ResourceManager.GetString("Targeted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「出力対象」 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TargetOf {
            get {
                return ResourceManager.GetString("TargetOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目を出力するか を指定します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TargetToOutput {
            get {
                return ResourceManager.GetString("TargetToOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報登録 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TASK_CREATE {
            get {
                return ResourceManager.GetString("TASK_CREATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報を削除しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TASK_DELETE_CONFIRM_MSG {
            get {
                return ResourceManager.GetString("TASK_DELETE_CONFIRM_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string task_display_number {
            get {
                return ResourceManager.GetString("task_display_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   任意案件番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string task_id {
            get {
                return ResourceManager.GetString("task_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報一覧 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TASK_LIST {
            get {
                return ResourceManager.GetString("TASK_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡管理 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TASK_MANAGE {
            get {
                return ResourceManager.GetString("TASK_MANAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タスク名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string task_name {
            get {
                return ResourceManager.GetString("task_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   備考 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string task_remark {
            get {
                return ResourceManager.GetString("task_remark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報更新 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TASK_UPDATE {
            get {
                return ResourceManager.GetString("TASK_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡マスタ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TaskMaster {
            get {
                return ResourceManager.GetString("TaskMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報 参照 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TaskReferenceTitle {
            get {
                return ResourceManager.GetString("TaskReferenceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡情報 登録 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TaskRegistTitle {
            get {
                return ResourceManager.GetString("TaskRegistTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   連絡者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TaskUser {
            get {
                return ResourceManager.GetString("TaskUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テンプレート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テンプレートを削除しますか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TemplateDeleteMessage {
            get {
                return ResourceManager.GetString("TemplateDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   帳票テンプレートのファイル名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string tempName {
            get {
                return ResourceManager.GetString("tempName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テナント に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Tenant {
            get {
                return ResourceManager.GetString("Tenant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テナントID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TenantId {
            get {
                return ResourceManager.GetString("TenantId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   term_id に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string term_id {
            get {
                return ResourceManager.GetString("term_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   term_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string term_name {
            get {
                return ResourceManager.GetString("term_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   term_remarks に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string term_remarks {
            get {
                return ResourceManager.GetString("term_remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   term_type に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string term_type {
            get {
                return ResourceManager.GetString("term_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   term_type_name に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string term_type_name {
            get {
                return ResourceManager.GetString("term_type_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作成者承認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TermApproveMessage {
            get {
                return ResourceManager.GetString("TermApproveMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string terminal {
            get {
                return ResourceManager.GetString("terminal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者の申請 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string terminal_applicant {
            get {
                return ResourceManager.GetString("terminal_applicant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者設定申請承認テンプレート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TerminalApproveTemplete {
            get {
                return ResourceManager.GetString("TerminalApproveTemplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者アプリケーションバージョン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TerminalAppVersion {
            get {
                return ResourceManager.GetString("TerminalAppVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者件数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TerminalCount {
            get {
                return ResourceManager.GetString("TerminalCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者管理 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TerminalManagement {
            get {
                return ResourceManager.GetString("TerminalManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   利用者設定申請テンプレート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TerminalTemplete {
            get {
                return ResourceManager.GetString("TerminalTemplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TermType {
            get {
                return ResourceManager.GetString("TermType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テスト に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   送信アドレス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TestDestination {
            get {
                return ResourceManager.GetString("TestDestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メールアドレス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string testMailAddress {
            get {
                return ResourceManager.GetString("testMailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テスト通知 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TestNotification {
            get {
                return ResourceManager.GetString("TestNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テスト出力 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TestOutput {
            get {
                return ResourceManager.GetString("TestOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テスト送信 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TestSend {
            get {
                return ResourceManager.GetString("TestSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テキスト内容 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TextContent {
            get {
                return ResourceManager.GetString("TextContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文字列項目情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TextInfo {
            get {
                return ResourceManager.GetString("TextInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バックアップファイルはありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ThereAreNoBackupFiles {
            get {
                return ResourceManager.GetString("ThereAreNoBackupFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サムネイルビュー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ThumbnailView {
            get {
                return ResourceManager.GetString("ThumbnailView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   木曜日 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Thursday {
            get {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーで紐づけられた集計列名の一覧 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToBeError {
            get {
                return ResourceManager.GetString("ToBeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   集計列名と正常に紐づけられた項目の一覧 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToBeSuccess {
            get {
                return ResourceManager.GetString("ToBeSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToChange {
            get {
                return ResourceManager.GetString("ToChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ＜＝数値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToCondiitonEqualSmaller {
            get {
                return ResourceManager.GetString("ToCondiitonEqualSmaller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ＜数値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToCondiitonSmaller {
            get {
                return ResourceManager.GetString("ToCondiitonSmaller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   トークン に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Token {
            get {
                return ResourceManager.GetString("Token", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リンク に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToLink {
            get {
                return ResourceManager.GetString("ToLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通知する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ToNotify {
            get {
                return ResourceManager.GetString("ToNotify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_auto_gen {
            get {
                return ResourceManager.GetString("Top_auto_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_auto_gen_name {
            get {
                return ResourceManager.GetString("Top_auto_gen_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動採番値 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_auto_numbering_value {
            get {
                return ResourceManager.GetString("Top_auto_numbering_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動選択 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_auto_select_gen {
            get {
                return ResourceManager.GetString("Top_auto_select_gen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動選択名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_auto_select_gen_name {
            get {
                return ResourceManager.GetString("Top_auto_select_gen_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面ID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_def_top_id {
            get {
                return ResourceManager.GetString("Top_def_top_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_def_top_name {
            get {
                return ResourceManager.GetString("Top_def_top_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_deleted {
            get {
                return ResourceManager.GetString("Top_deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面番り番号表示設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_display_sheet_number {
            get {
                return ResourceManager.GetString("Top_display_sheet_number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照編集状況 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_edit_refer_status {
            get {
                return ResourceManager.GetString("Top_edit_refer_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照編集状況名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_edit_refer_status_name {
            get {
                return ResourceManager.GetString("Top_edit_refer_status_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スマフォ図面保存する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_mobile_save {
            get {
                return ResourceManager.GetString("Top_mobile_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スマフォ図面保存名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_mobile_save_name {
            get {
                return ResourceManager.GetString("Top_mobile_save_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   正面起点(x) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_pin_point {
            get {
                return ResourceManager.GetString("Top_pin_point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   位置ピン点(x) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_pin_x {
            get {
                return ResourceManager.GetString("Top_pin_x", resourceCulture);
            }
        }
        
        /// <summary>
        ///   位置ピン点(y) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_pin_y {
            get {
                return ResourceManager.GetString("Top_pin_y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面検索の項目位置 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_position {
            get {
                return ResourceManager.GetString("top_position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状況設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_public_status {
            get {
                return ResourceManager.GetString("Top_public_status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状況設定状態名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_public_status_name {
            get {
                return ResourceManager.GetString("Top_public_status_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面編集備考格納する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_remarks_edit {
            get {
                return ResourceManager.GetString("Top_remarks_edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面編集備考格納名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_remarks_edit_name {
            get {
                return ResourceManager.GetString("Top_remarks_edit_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name1 {
            get {
                return ResourceManager.GetString("top_remarks_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name10 {
            get {
                return ResourceManager.GetString("top_remarks_name10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name2 {
            get {
                return ResourceManager.GetString("top_remarks_name2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name3 {
            get {
                return ResourceManager.GetString("top_remarks_name3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name4 {
            get {
                return ResourceManager.GetString("top_remarks_name4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name5 {
            get {
                return ResourceManager.GetString("top_remarks_name5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name6 {
            get {
                return ResourceManager.GetString("top_remarks_name6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name7 {
            get {
                return ResourceManager.GetString("top_remarks_name7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name8 {
            get {
                return ResourceManager.GetString("top_remarks_name8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks_name9 {
            get {
                return ResourceManager.GetString("top_remarks_name9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks1 {
            get {
                return ResourceManager.GetString("top_remarks1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-10 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks10 {
            get {
                return ResourceManager.GetString("top_remarks10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks2 {
            get {
                return ResourceManager.GetString("top_remarks2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-3 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks3 {
            get {
                return ResourceManager.GetString("top_remarks3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-4 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks4 {
            get {
                return ResourceManager.GetString("top_remarks4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-5 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks5 {
            get {
                return ResourceManager.GetString("top_remarks5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-6 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks6 {
            get {
                return ResourceManager.GetString("top_remarks6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-7 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks7 {
            get {
                return ResourceManager.GetString("top_remarks7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-8 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks8 {
            get {
                return ResourceManager.GetString("top_remarks8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面自動登録項-9 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string top_remarks9 {
            get {
                return ResourceManager.GetString("top_remarks9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票行名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_row_name {
            get {
                return ResourceManager.GetString("Top_rep_row_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票行番号 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_row_no {
            get {
                return ResourceManager.GetString("Top_rep_row_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票図面枚数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_sheet_count {
            get {
                return ResourceManager.GetString("Top_rep_sheet_count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票図面ID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_top_id {
            get {
                return ResourceManager.GetString("Top_rep_top_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票図面名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_top_name {
            get {
                return ResourceManager.GetString("Top_rep_top_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票団体 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_top_org {
            get {
                return ResourceManager.GetString("Top_rep_top_org", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照帳票団体名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_rep_top_org_name {
            get {
                return ResourceManager.GetString("Top_rep_top_org_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面帳票出力形式 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_report_type {
            get {
                return ResourceManager.GetString("Top_report_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   図面帳票出力形式名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Top_report_type_name {
            get {
                return ResourceManager.GetString("Top_report_type_name", resourceCulture);
            }
        }
    }
}

namespace Wellarix.BrilaTra.Biz.API.APIResources {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DataOutputResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataOutputResource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wellarix.BrilaTra.Biz.API.APIResources.DataOutputResource", typeof(DataOutputResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、
        ///   すべての検索リソースの現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActionType {
            get {
                return ResourceManager.GetString("ActionType", resourceCulture);
            }
        }
        
        internal static string applicant {
            get {
                return ResourceManager.GetString("applicant", resourceCulture);
            }
        }
        
        internal static string applicant_comment {
            get {
                return ResourceManager.GetString("applicant_comment", resourceCulture);
            }
        }
        
        internal static string applicant_date {
            get {
                return ResourceManager.GetString("applicant_date", resourceCulture);
            }
        }
        
        internal static string applicant_name {
            get {
                return ResourceManager.GetString("applicant_name", resourceCulture);
            }
        }
        
        internal static string approve {
            get {
                return ResourceManager.GetString("approve", resourceCulture);
            }
        }
        
        internal static string approver_comment {
            get {
                return ResourceManager.GetString("approver_comment", resourceCulture);
            }
        }
        
        internal static string approver_date {
            get {
                return ResourceManager.GetString("approver_date", resourceCulture);
            }
        }
        
        internal static string approver_name {
            get {
                return ResourceManager.GetString("approver_name", resourceCulture);
            }
        }
        
        internal static string Cluster_applicant {
            get {
                return ResourceManager.GetString("Cluster_applicant", resourceCulture);
            }
        }
        
        internal static string Cluster_applicant_comment {
            get {
                return ResourceManager.GetString("Cluster_applicant_comment", resourceCulture);
            }
        }
        
        internal static string Cluster_applicant_date {
            get {
                return ResourceManager.GetString("Cluster_applicant_date", resourceCulture);
            }
        }
        
        internal static string Cluster_applicant_name {
            get {
                return ResourceManager.GetString("Cluster_applicant_name", resourceCulture);
            }
        }
        
        internal static string Cluster_approver {
            get {
                return ResourceManager.GetString("Cluster_approver", resourceCulture);
            }
        }
        
        internal static string Cluster_approver_comment {
            get {
                return ResourceManager.GetString("Cluster_approver_comment", resourceCulture);
            }
        }
        
        internal static string Cluster_approver_date {
            get {
                return ResourceManager.GetString("Cluster_approver_date", resourceCulture);
            }
        }
        
        internal static string Cluster_approver_name {
            get {
                return ResourceManager.GetString("Cluster_approver_name", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks1 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks1", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks10 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks10", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks2 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks2", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks3 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks3", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks4 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks4", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks5 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks5", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks6 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks6", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks7 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks7", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks8 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks8", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_remarks9 {
            get {
                return ResourceManager.GetString("Cluster_cluster_remarks9", resourceCulture);
            }
        }
        
        internal static string Cluster_cluster_type {
            get {
                return ResourceManager.GetString("Cluster_cluster_type", resourceCulture);
            }
        }
        
        internal static string Cluster_comment_value {
            get {
                return ResourceManager.GetString("Cluster_comment_value", resourceCulture);
            }
        }
        
        internal static string Cluster_edit_time {
            get {
                return ResourceManager.GetString("Cluster_edit_time", resourceCulture);
            }
        }
        
        internal static string Cluster_edit_user {
            get {
                return ResourceManager.GetString("Cluster_edit_user", resourceCulture);
            }
        }
        
        internal static string Cluster_edit_user_name {
            get {
                return ResourceManager.GetString("Cluster_edit_user_name", resourceCulture);
            }
        }
        
        internal static string Cluster_gps_alt {
            get {
                return ResourceManager.GetString("Cluster_gps_alt", resourceCulture);
            }
        }
        
        internal static string Cluster_gps_lat {
            get {
                return ResourceManager.GetString("Cluster_gps_lat", resourceCulture);
            }
        }
        
        internal static string Cluster_gps_lon {
            get {
                return ResourceManager.GetString("Cluster_gps_lon", resourceCulture);
            }
        }
        
        internal static string cluster_remarks1 {
            get {
                return ResourceManager.GetString("cluster_remarks1", resourceCulture);
            }
        }
        
        internal static string cluster_remarks10 {
            get {
                return ResourceManager.GetString("cluster_remarks10", resourceCulture);
            }
        }
        
        internal static string cluster_remarks2 {
            get {
                return ResourceManager.GetString("cluster_remarks2", resourceCulture);
            }
        }
        
        internal static string cluster_remarks3 {
            get {
                return ResourceManager.GetString("cluster_remarks3", resourceCulture);
            }
        }
        
        internal static string cluster_remarks4 {
            get {
                return ResourceManager.GetString("cluster_remarks4", resourceCulture);
            }
        }
        
        internal static string cluster_remarks5 {
            get {
                return ResourceManager.GetString("cluster_remarks5", resourceCulture);
            }
        }
        
        internal static string cluster_remarks6 {
            get {
                return ResourceManager.GetString("cluster_remarks6", resourceCulture);
            }
        }
        
        internal static string cluster_remarks7 {
            get {
                return ResourceManager.GetString("cluster_remarks7", resourceCulture);
            }
        }
        
        internal static string cluster_remarks8 {
            get {
                return ResourceManager.GetString("cluster_remarks8", resourceCulture);
            }
        }
        
        internal static string cluster_remarks9 {
            get {
                return ResourceManager.GetString("cluster_remarks9", resourceCulture);
            }
        }
        
        internal static string Cluster_report_value {
            get {
                return ResourceManager.GetString("Cluster_report_value", resourceCulture);
            }
        }
        
        internal static string cluster_type {
            get {
                return ResourceManager.GetString("cluster_type", resourceCulture);
            }
        }
        
        internal static string comment {
            get {
                return ResourceManager.GetString("comment", resourceCulture);
            }
        }
        
        internal static string CustomMasterFieldsImageName {
            get {
                return ResourceManager.GetString("CustomMasterFieldsImageName", resourceCulture);
            }
        }
        
        internal static string CustomMasterFieldsName {
            get {
                return ResourceManager.GetString("CustomMasterFieldsName", resourceCulture);
            }
        }
        
        internal static string CustomMasterFieldsType {
            get {
                return ResourceManager.GetString("CustomMasterFieldsType", resourceCulture);
            }
        }
        
        internal static string CustomMasterMasterKey {
            get {
                return ResourceManager.GetString("CustomMasterMasterKey", resourceCulture);
            }
        }
        
        internal static string CustomMasterMasterName {
            get {
                return ResourceManager.GetString("CustomMasterMasterName", resourceCulture);
            }
        }
        
        internal static string CustomMasterMasterType {
            get {
                return ResourceManager.GetString("CustomMasterMasterType", resourceCulture);
            }
        }
        
        internal static string CustomRecordKeyDefault {
            get {
                return ResourceManager.GetString("CustomRecordKeyDefault", resourceCulture);
            }
        }
        
        internal static string CustomRecordValueDefault {
            get {
                return ResourceManager.GetString("CustomRecordValueDefault", resourceCulture);
            }
        }
        
        internal static string display_value {
            get {
                return ResourceManager.GetString("display_value", resourceCulture);
            }
        }
        
        internal static string DisplayNumber {
            get {
                return ResourceManager.GetString("DisplayNumber", resourceCulture);
            }
        }
        
        internal static string DownloadType {
            get {
                return ResourceManager.GetString("DownloadType", resourceCulture);
            }
        }
        
        internal static string edit_time {
            get {
                return ResourceManager.GetString("edit_time", resourceCulture);
            }
        }
        
        internal static string edit_user {
            get {
                return ResourceManager.GetString("edit_user", resourceCulture);
            }
        }
        
        internal static string edit_user_name {
            get {
                return ResourceManager.GetString("edit_user_name", resourceCulture);
            }
        }
        
        internal static string Expire {
            get {
                return ResourceManager.GetString("Expire", resourceCulture);
            }
        }
        
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        internal static string gps_alt {
            get {
                return ResourceManager.GetString("gps_alt", resourceCulture);
            }
        }
        
        internal static string gps_lat {
            get {
                return ResourceManager.GetString("gps_lat", resourceCulture);
            }
        }
        
        internal static string gps_lon {
            get {
                return ResourceManager.GetString("gps_lon", resourceCulture);
            }
        }
        
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        internal static string LabelMode {
            get {
                return ResourceManager.GetString("LabelMode", resourceCulture);
            }
        }
        
        internal static string LicenseExpireOver {
            get {
                return ResourceManager.GetString("LicenseExpireOver", resourceCulture);
            }
        }
        
        internal static string LicenseLimitMessage {
            get {
                return ResourceManager.GetString("LicenseLimitMessage", resourceCulture);
            }
        }
        
        internal static string LicenseNormal {
            get {
                return ResourceManager.GetString("LicenseNormal", resourceCulture);
            }
        }
        
        internal static string LifeTime {
            get {
                return ResourceManager.GetString("LifeTime", resourceCulture);
            }
        }
        
        internal static string MobileSave {
            get {
                return ResourceManager.GetString("MobileSave", resourceCulture);
            }
        }
        
        internal static string Remark {
            get {
                return ResourceManager.GetString("Remark", resourceCulture);
            }
        }
        
        internal static string RoleGroup {
            get {
                return ResourceManager.GetString("RoleGroup", resourceCulture);
            }
        }
        
        internal static string Sheet_background_image {
            get {
                return ResourceManager.GetString("Sheet_background_image", resourceCulture);
            }
        }
        
        internal static string Sheet_def_sheet_id {
            get {
                return ResourceManager.GetString("Sheet_def_sheet_id", resourceCulture);
            }
        }
        
        internal static string Sheet_def_sheet_name {
            get {
                return ResourceManager.GetString("Sheet_def_sheet_name", resourceCulture);
            }
        }
        
        internal static string Sheet_input_image {
            get {
                return ResourceManager.GetString("Sheet_input_image", resourceCulture);
            }
        }
        
        internal static string Sheet_layer_input_value {
            get {
                return ResourceManager.GetString("Sheet_layer_input_value", resourceCulture);
            }
        }
        
        internal static string Sheet_rep_sheet_id {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_id", resourceCulture);
            }
        }
        
        internal static string Sheet_rep_sheet_name {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_name", resourceCulture);
            }
        }
        
        internal static string Sheet_rep_sheet_no {
            get {
                return ResourceManager.GetString("Sheet_rep_sheet_no", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_no_org {
            get {
                return ResourceManager.GetString("Sheet_sheet_no_org", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name1 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name1", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name10 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name10", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name2 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name2", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name3 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name3", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name4 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name4", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name5 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name5", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name6 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name6", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name7 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name7", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name8 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name8", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks_name9 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks_name9", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks1 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks1", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks10 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks10", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks2 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks2", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks3 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks3", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks4 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks4", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks5 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks5", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks6 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks6", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks7 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks7", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks8 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks8", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_remarks9 {
            get {
                return ResourceManager.GetString("Sheet_sheet_remarks9", resourceCulture);
            }
        }
        
        internal static string Sheet_sheet_thumbnail {
            get {
                return ResourceManager.GetString("Sheet_sheet_thumbnail", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_regist_term {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_term", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_regist_time {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_time", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_regist_user {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_user", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_regist_user_name {
            get {
                return ResourceManager.GetString("Sheet_sys_regist_user_name", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_update_term {
            get {
                return ResourceManager.GetString("Sheet_sys_update_term", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_update_time {
            get {
                return ResourceManager.GetString("Sheet_sys_update_time", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_update_user {
            get {
                return ResourceManager.GetString("Sheet_sys_update_user", resourceCulture);
            }
        }
        
        internal static string Sheet_sys_update_user_name {
            get {
                return ResourceManager.GetString("Sheet_sys_update_user_name", resourceCulture);
            }
        }
        
        internal static string Top_auto_gen {
            get {
                return ResourceManager.GetString("Top_auto_gen", resourceCulture);
            }
        }
        
        internal static string Top_auto_gen_name {
            get {
                return ResourceManager.GetString("Top_auto_gen_name", resourceCulture);
            }
        }
        
        internal static string Top_auto_numbering_value {
            get {
                return ResourceManager.GetString("Top_auto_numbering_value", resourceCulture);
            }
        }
        
        internal static string Top_auto_select_gen {
            get {
                return ResourceManager.GetString("Top_auto_select_gen", resourceCulture);
            }
        }
        
        internal static string Top_auto_select_gen_name {
            get {
                return ResourceManager.GetString("Top_auto_select_gen_name", resourceCulture);
            }
        }
        
        internal static string Top_def_top_id {
            get {
                return ResourceManager.GetString("Top_def_top_id", resourceCulture);
            }
        }
        
        internal static string Top_def_top_name {
            get {
                return ResourceManager.GetString("Top_def_top_name", resourceCulture);
            }
        }
        
        internal static string Top_deleted {
            get {
                return ResourceManager.GetString("Top_deleted", resourceCulture);
            }
        }
        
        internal static string Top_display_sheet_number {
            get {
                return ResourceManager.GetString("Top_display_sheet_number", resourceCulture);
            }
        }
        
        internal static string Top_edit_refer_status {
            get {
                return ResourceManager.GetString("Top_edit_refer_status", resourceCulture);
            }
        }
        
        internal static string Top_edit_refer_status_name {
            get {
                return ResourceManager.GetString("Top_edit_refer_status_name", resourceCulture);
            }
        }
        
        internal static string Top_mobile_save {
            get {
                return ResourceManager.GetString("Top_mobile_save", resourceCulture);
            }
        }
        
        internal static string Top_mobile_save_name {
            get {
                return ResourceManager.GetString("Top_mobile_save_name", resourceCulture);
            }
        }
        
        internal static string Top_pin_point {
            get {
                return ResourceManager.GetString("Top_pin_point", resourceCulture);
            }
        }
        
        internal static string Top_pin_x {
            get {
                return ResourceManager.GetString("Top_pin_x", resourceCulture);
            }
        }
        
        internal static string Top_pin_y {
            get {
                return ResourceManager.GetString("Top_pin_y", resourceCulture);
            }
        }
        
        internal static string Top_public_status {
            get {
                return ResourceManager.GetString("Top_public_status", resourceCulture);
            }
        }
        
        internal static string Top_public_status_name {
            get {
                return ResourceManager.GetString("Top_public_status_name", resourceCulture);
            }
        }
        
        internal static string Top_remarks_edit {
            get {
                return ResourceManager.GetString("Top_remarks_edit", resourceCulture);
            }
        }
        
        internal static string Top_remarks_edit_name {
            get {
                return ResourceManager.GetString("Top_remarks_edit_name", resourceCulture);
            }
        }
        
        internal static string Top_rep_row_name {
            get {
                return ResourceManager.GetString("Top_rep_row_name", resourceCulture);
            }
        }
        
        internal static string Top_rep_row_no {
            get {
                return ResourceManager.GetString("Top_rep_row_no", resourceCulture);
            }
        }
        
        internal static string Top_rep_sheet_count {
            get {
                return ResourceManager.GetString("Top_rep_sheet_count", resourceCulture);
            }
        }
        
        internal static string Top_rep_top_id {
            get {
                return ResourceManager.GetString("Top_rep_top_id", resourceCulture);
            }
        }
        
        internal static string Top_rep_top_name {
            get {
                return ResourceManager.GetString("Top_rep_top_name", resourceCulture);
            }
        }
        
        internal static string Top_rep_top_org {
            get {
                return ResourceManager.GetString("Top_rep_top_org", resourceCulture);
            }
        }
        
        internal static string Top_rep_top_org_name {
            get {
                return ResourceManager.GetString("Top_rep_top_org_name", resourceCulture);
            }
        }
        
        internal static string Top_report_type {
            get {
                return ResourceManager.GetString("Top_report_type", resourceCulture);
            }
        }
        
        internal static string Top_report_type_name {
            get {
                return ResourceManager.GetString("Top_report_type_name", resourceCulture);
            }
        }
        
        internal static string Top_rev_no {
            get {
                return ResourceManager.GetString("Top_rev_no", resourceCulture);
            }
        }
        
        internal static string Top_server_version {
            get {
                return ResourceManager.GetString("Top_server_version", resourceCulture);
            }
        }
        
        internal static string Top_sys_regist_term {
            get {
                return ResourceManager.GetString("Top_sys_regist_term", resourceCulture);
            }
        }
        
        internal static string Top_sys_regist_time {
            get {
                return ResourceManager.GetString("Top_sys_regist_time", resourceCulture);
            }
        }
        
        internal static string Top_sys_regist_user {
            get {
                return ResourceManager.GetString("Top_sys_regist_user", resourceCulture);
            }
        }
        
        internal static string Top_sys_regist_user_name {
            get {
                return ResourceManager.GetString("Top_sys_regist_user_name", resourceCulture);
            }
        }
        
        internal static string Top_sys_update_term {
            get {
                return ResourceManager.GetString("Top_sys_update_term", resourceCulture);
            }
        }
        
        internal static string Top_sys_update_time {
            get {
                return ResourceManager.GetString("Top_sys_update_time", resourceCulture);
            }
        }
        
        internal static string Top_sys_update_user {
            get {
                return ResourceManager.GetString("Top_sys_update_user", resourceCulture);
            }
        }
        
        internal static string Top_sys_update_user_name {
            get {
                return ResourceManager.GetString("Top_sys_update_user_name", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name1 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name1", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name10 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name10", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name2 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name2", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name3 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name3", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name4 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name4", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name5 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name5", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name6 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name6", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name7 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name7", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name8 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name8", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks_name9 {
            get {
                return ResourceManager.GetString("Top_top_remarks_name9", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks1 {
            get {
                return ResourceManager.GetString("Top_top_remarks1", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks10 {
            get {
                return ResourceManager.GetString("Top_top_remarks10", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks2 {
            get {
                return ResourceManager.GetString("Top_top_remarks2", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks3 {
            get {
                return ResourceManager.GetString("Top_top_remarks3", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks4 {
            get {
                return ResourceManager.GetString("Top_top_remarks4", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks5 {
            get {
                return ResourceManager.GetString("Top_top_remarks5", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks6 {
            get {
                return ResourceManager.GetString("Top_top_remarks6", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks7 {
            get {
                return ResourceManager.GetString("Top_top_remarks7", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks8 {
            get {
                return ResourceManager.GetString("Top_top_remarks8", resourceCulture);
            }
        }
        
        internal static string Top_top_remarks9 {
            get {
                return ResourceManager.GetString("Top_top_remarks9", resourceCulture);
            }
        }
        
        internal static string Top_top_thumbnail {
            get {
                return ResourceManager.GetString("Top_top_thumbnail", resourceCulture);
            }
        }
        
        internal static string Trail_approve {
            get {
                return ResourceManager.GetString("Trail_approve", resourceCulture);
            }
        }
        
        internal static string Trail_ApproveWait {
            get {
                return ResourceManager.GetString("Trail_ApproveWait", resourceCulture);
            }
        }
        
        internal static string Trail_change_reason {
            get {
                return ResourceManager.GetString("Trail_change_reason", resourceCulture);
            }
        }
        
        internal static string Trail_cluster_name {
            get {
                return ResourceManager.GetString("Trail_cluster_name", resourceCulture);
            }
        }
        
        internal static string Trail_comment {
            get {
                return ResourceManager.GetString("Trail_comment", resourceCulture);
            }
        }
        
        internal static string Trail_Create {
            get {
                return ResourceManager.GetString("Trail_Create", resourceCulture);
            }
        }
        
        internal static string Trail_datetume {
            get {
                return ResourceManager.GetString("Trail_datetume", resourceCulture);
            }
        }
        
        internal static string Trail_gps {
            get {
                return ResourceManager.GetString("Trail_gps", resourceCulture);
            }
        }
        
        internal static string Trail_Inspect {
            get {
                return ResourceManager.GetString("Trail_Inspect", resourceCulture);
            }
        }
        
        internal static string Trail_page_title {
            get {
                return ResourceManager.GetString("Trail_page_title", resourceCulture);
            }
        }
        
        internal static string Trail_remand {
            get {
                return ResourceManager.GetString("Trail_remand", resourceCulture);
            }
        }
        
        internal static string Trail_sheet_name {
            get {
                return ResourceManager.GetString("Trail_sheet_name", resourceCulture);
            }
        }
        
        internal static string Trail_user {
            get {
                return ResourceManager.GetString("Trail_user", resourceCulture);
            }
        }
        
        internal static string Trail_value {
            get {
                return ResourceManager.GetString("Trail_value", resourceCulture);
            }
        }
        
        internal static string VerifiedString {
            get {
                return ResourceManager.GetString("VerifiedString", resourceCulture);
            }
        }
    }
}

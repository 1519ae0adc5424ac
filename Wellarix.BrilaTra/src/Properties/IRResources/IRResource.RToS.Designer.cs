namespace Wellarix.BrilaTra.Properties.IRResources {
    public partial class IRResource {
        
        public static string RequiredCheckMode {
            get {
                return ResourceManager.GetString("RequiredCheckMode", resourceCulture);
            }
        }
        
        public static string RequiredElementMessageFormat {
            get {
                return ResourceManager.GetString("RequiredElementMessageFormat", resourceCulture);
            }
        }
        
        public static string requiredMessage {
            get {
                return ResourceManager.GetString("requiredMessage", resourceCulture);
            }
        }
        
        public static string RequiredSaveMode {
            get {
                return ResourceManager.GetString("RequiredSaveMode", resourceCulture);
            }
        }
        
        public static string RequiredStringColor {
            get {
                return ResourceManager.GetString("RequiredStringColor", resourceCulture);
            }
        }
        
        public static string Rerun {
            get {
                return ResourceManager.GetString("Rerun", resourceCulture);
            }
        }
        
        public static string Resend {
            get {
                return ResourceManager.GetString("Resend", resourceCulture);
            }
        }
        
        public static string ResendConfirmMessage {
            get {
                return ResourceManager.GetString("ResendConfirmMessage", resourceCulture);
            }
        }
        
        public static string Reservation {
            get {
                return ResourceManager.GetString("Reservation", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string ResetAt {
            get {
                return ResourceManager.GetString("ResetAt", resourceCulture);
            }
        }
        
        public static string RestoreForm {
            get {
                return ResourceManager.GetString("RestoreForm", resourceCulture);
            }
        }
        
        public static string RestoreInitialSettingMessage {
            get {
                return ResourceManager.GetString("RestoreInitialSettingMessage", resourceCulture);
            }
        }
        
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        public static string RetryCnt {
            get {
                return ResourceManager.GetString("RetryCnt", resourceCulture);
            }
        }
        
        public static string Rev {
            get {
                return ResourceManager.GetString("Rev", resourceCulture);
            }
        }
        
        public static string rev_no {
            get {
                return ResourceManager.GetString("rev_no", resourceCulture);
            }
        }
        
        public static string RevertInEditing {
            get {
                return ResourceManager.GetString("RevertInEditing", resourceCulture);
            }
        }
        
        public static string RevertInEditingMessage {
            get {
                return ResourceManager.GetString("RevertInEditingMessage", resourceCulture);
            }
        }
        
        public static string RevName {
            get {
                return ResourceManager.GetString("RevName", resourceCulture);
            }
        }
        
        public static string right_position {
            get {
                return ResourceManager.GetString("right_position", resourceCulture);
            }
        }
        
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        public static string role_create_mode {
            get {
                return ResourceManager.GetString("role_create_mode", resourceCulture);
            }
        }
        
        public static string role_def_create {
            get {
                return ResourceManager.GetString("role_def_create", resourceCulture);
            }
        }
        
        public static string role_def_delete {
            get {
                return ResourceManager.GetString("role_def_delete", resourceCulture);
            }
        }
        
        public static string role_def_delete1 {
            get {
                return ResourceManager.GetString("role_def_delete1", resourceCulture);
            }
        }
        
        public static string role_def_read {
            get {
                return ResourceManager.GetString("role_def_read", resourceCulture);
            }
        }
        
        public static string role_def_read1 {
            get {
                return ResourceManager.GetString("role_def_read1", resourceCulture);
            }
        }
        
        public static string role_def_update {
            get {
                return ResourceManager.GetString("role_def_update", resourceCulture);
            }
        }
        
        public static string role_def_update1 {
            get {
                return ResourceManager.GetString("role_def_update1", resourceCulture);
            }
        }
        
        public static string role_delete {
            get {
                return ResourceManager.GetString("role_delete", resourceCulture);
            }
        }
        
        public static string role_mst_create {
            get {
                return ResourceManager.GetString("role_mst_create", resourceCulture);
            }
        }
        
        public static string role_mst_delete {
            get {
                return ResourceManager.GetString("role_mst_delete", resourceCulture);
            }
        }
        
        public static string role_mst_read {
            get {
                return ResourceManager.GetString("role_mst_read", resourceCulture);
            }
        }
        
        public static string role_mst_update {
            get {
                return ResourceManager.GetString("role_mst_update", resourceCulture);
            }
        }
        
        public static string role_rep_create {
            get {
                return ResourceManager.GetString("role_rep_create", resourceCulture);
            }
        }
        
        public static string role_rep_create1 {
            get {
                return ResourceManager.GetString("role_rep_create1", resourceCulture);
            }
        }
        
        public static string role_rep_delete {
            get {
                return ResourceManager.GetString("role_rep_delete", resourceCulture);
            }
        }
        
        public static string role_rep_delete1 {
            get {
                return ResourceManager.GetString("role_rep_delete1", resourceCulture);
            }
        }
        
        public static string role_rep_read {
            get {
                return ResourceManager.GetString("role_rep_read", resourceCulture);
            }
        }
        
        public static string role_rep_read1 {
            get {
                return ResourceManager.GetString("role_rep_read1", resourceCulture);
            }
        }
        
        public static string role_rep_update {
            get {
                return ResourceManager.GetString("role_rep_update", resourceCulture);
            }
        }
        
        public static string role_rep_update1 {
            get {
                return ResourceManager.GetString("role_rep_update1", resourceCulture);
            }
        }
        
        public static string role_update {
            get {
                return ResourceManager.GetString("role_update", resourceCulture);
            }
        }
        
        public static string RoleError {
            get {
                return ResourceManager.GetString("RoleError", resourceCulture);
            }
        }
        
        public static string RoleGroup {
            get {
                return ResourceManager.GetString("RoleGroup", resourceCulture);
            }
        }
        
        public static string RoleRepManager {
            get {
                return ResourceManager.GetString("RoleRepManager", resourceCulture);
            }
        }
        
        public static string Saturday {
            get {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAutoDataOutputLayout {
            get {
                return ResourceManager.GetString("SaveAutoDataOutputLayout", resourceCulture);
            }
        }
        
        public static string SaveCount {
            get {
                return ResourceManager.GetString("SaveCount", resourceCulture);
            }
        }
        
        public static string SaveDefinition {
            get {
                return ResourceManager.GetString("SaveDefinition", resourceCulture);
            }
        }
        
        public static string SaveDefOutputField {
            get {
                return ResourceManager.GetString("SaveDefOutputField", resourceCulture);
            }
        }
        
        public static string SavedFilterDeleteMessage {
            get {
                return ResourceManager.GetString("SavedFilterDeleteMessage", resourceCulture);
            }
        }
        
        public static string ScanditLicense {
            get {
                return ResourceManager.GetString("ScanditLicense", resourceCulture);
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string schedule_id {
            get {
                return ResourceManager.GetString("schedule_id", resourceCulture);
            }
        }
        
        public static string schedule_user {
            get {
                return ResourceManager.GetString("schedule_user", resourceCulture);
            }
        }
        
        public static string ScheduledForAnotherDay {
            get {
                return ResourceManager.GetString("ScheduledForAnotherDay", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string SearchCancel {
            get {
                return ResourceManager.GetString("SearchCancel", resourceCulture);
            }
        }
        
        public static string SearchGroupLabel {
            get {
                return ResourceManager.GetString("SearchGroupLabel", resourceCulture);
            }
        }
        
        public static string SearchImageEnable {
            get {
                return ResourceManager.GetString("SearchImageEnable", resourceCulture);
            }
        }
        
        public static string SearchInputValue {
            get {
                return ResourceManager.GetString("SearchInputValue", resourceCulture);
            }
        }
        
        public static string SearchLabel {
            get {
                return ResourceManager.GetString("SearchLabel", resourceCulture);
            }
        }
        
        public static string SearchRegistTimeFrom {
            get {
                return ResourceManager.GetString("SearchRegistTimeFrom", resourceCulture);
            }
        }
        
        public static string SearchRegistUser {
            get {
                return ResourceManager.GetString("SearchRegistUser", resourceCulture);
            }
        }
        
        public static string SearchRemarks {
            get {
                return ResourceManager.GetString("SearchRemarks", resourceCulture);
            }
        }
        
        public static string SearchReportName {
            get {
                return ResourceManager.GetString("SearchReportName", resourceCulture);
            }
        }
        
        public static string SearchUpdateTimeFrom {
            get {
                return ResourceManager.GetString("SearchUpdateTimeFrom", resourceCulture);
            }
        }
        
        public static string SearchUpdateUser {
            get {
                return ResourceManager.GetString("SearchUpdateUser", resourceCulture);
            }
        }
        
        public static string SearchUserLabel {
            get {
                return ResourceManager.GetString("SearchUserLabel", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectClusterForSorting {
            get {
                return ResourceManager.GetString("SelectClusterForSorting", resourceCulture);
            }
        }
        
        public static string SelectCondiitonEqual {
            get {
                return ResourceManager.GetString("SelectCondiitonEqual", resourceCulture);
            }
        }
        
        public static string SelectCondiitonInclude {
            get {
                return ResourceManager.GetString("SelectCondiitonInclude", resourceCulture);
            }
        }
        
        public static string SelectCondiitonNotEqual {
            get {
                return ResourceManager.GetString("SelectCondiitonNotEqual", resourceCulture);
            }
        }
        
        public static string SelectCondiitonNotInclude {
            get {
                return ResourceManager.GetString("SelectCondiitonNotInclude", resourceCulture);
            }
        }
        
        public static string SelectCooperationView {
            get {
                return ResourceManager.GetString("SelectCooperationView", resourceCulture);
            }
        }
        
        public static string SelectDataMessage {
            get {
                return ResourceManager.GetString("SelectDataMessage", resourceCulture);
            }
        }
        
        public static string SelectDef {
            get {
                return ResourceManager.GetString("SelectDef", resourceCulture);
            }
        }
        
        public static string SelectDefLibrary {
            get {
                return ResourceManager.GetString("SelectDefLibrary", resourceCulture);
            }
        }
        
        public static string SELECTED_AVAILABLE_NO {
            get {
                return ResourceManager.GetString("SELECTED_AVAILABLE_NO", resourceCulture);
            }
        }
        
        public static string SELECTED_AVAILABLE_YES {
            get {
                return ResourceManager.GetString("SELECTED_AVAILABLE_YES", resourceCulture);
            }
        }
        
        public static string SELECTED_CHECKED_STATE_CHECKED {
            get {
                return ResourceManager.GetString("SELECTED_CHECKED_STATE_CHECKED", resourceCulture);
            }
        }
        
        public static string SELECTED_CHECKED_STATE_DEFAULT {
            get {
                return ResourceManager.GetString("SELECTED_CHECKED_STATE_DEFAULT", resourceCulture);
            }
        }
        
        public static string SELECTED_CHECKED_STATE_UNCHECKED {
            get {
                return ResourceManager.GetString("SELECTED_CHECKED_STATE_UNCHECKED", resourceCulture);
            }
        }
        
        public static string SELECTED_CLUSTER_HISTORY_LEVEL_0 {
            get {
                return ResourceManager.GetString("SELECTED_CLUSTER_HISTORY_LEVEL_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CLUSTER_HISTORY_LEVEL_1 {
            get {
                return ResourceManager.GetString("SELECTED_CLUSTER_HISTORY_LEVEL_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CLUSTER_HISTORY_LEVEL_2 {
            get {
                return ResourceManager.GetString("SELECTED_CLUSTER_HISTORY_LEVEL_2", resourceCulture);
            }
        }
        
        public static string SELECTED_CODE_DECODE_LOGIC_0 {
            get {
                return ResourceManager.GetString("SELECTED_CODE_DECODE_LOGIC_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CODE_DECODE_LOGIC_1 {
            get {
                return ResourceManager.GetString("SELECTED_CODE_DECODE_LOGIC_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CODE_DECODE_LOGIC_2 {
            get {
                return ResourceManager.GetString("SELECTED_CODE_DECODE_LOGIC_2", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_ALL {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_ALL", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_GROUP_ONLY {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_GROUP_ONLY", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_OVER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_OVER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT {
            get {
                return ResourceManager.GetString("SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_DEVICE_TYPE_0 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_DEVICE_TYPE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_DEVICE_TYPE_1 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_DEVICE_TYPE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_DEVICE_TYPE_2 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_DEVICE_TYPE_2", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_DEVICE_TYPE_3 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_DEVICE_TYPE_3", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_DEVICE_TYPE_4 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_DEVICE_TYPE_4", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_LOGO_0 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_LOGO_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_LOGO_1 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_LOGO_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_LOGO_2 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_LOGO_2", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_SEARCH_MODE_0 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_SEARCH_MODE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOM_MENU_SEARCH_MODE_1 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOM_MENU_SEARCH_MODE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_SETTING_TYPE_0 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_SETTING_TYPE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_SETTING_TYPE_1 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_SETTING_TYPE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_SETTING_TYPE_2 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_SETTING_TYPE_2", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_TYPE_0 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_TYPE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_TYPE_1 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_TYPE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_CUSTOMIZE_TYPE_2 {
            get {
                return ResourceManager.GetString("SELECTED_CUSTOMIZE_TYPE_2", resourceCulture);
            }
        }
        
        public static string SELECTED_DEF_CREATE_ROLE_STATE_ALL {
            get {
                return ResourceManager.GetString("SELECTED_DEF_CREATE_ROLE_STATE_ALL", resourceCulture);
            }
        }
        
        public static string SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY {
            get {
                return ResourceManager.GetString("SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY", resourceCulture);
            }
        }
        
        public static string SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_FD_ROLE_STATE_ALL_USER {
            get {
                return ResourceManager.GetString("SELECTED_FD_ROLE_STATE_ALL_USER", resourceCulture);
            }
        }
        
        public static string SELECTED_FD_ROLE_STATE_GROUP_ONLY {
            get {
                return ResourceManager.GetString("SELECTED_FD_ROLE_STATE_GROUP_ONLY", resourceCulture);
            }
        }
        
        public static string SELECTED_FD_ROLE_STATE_OVER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_FD_ROLE_STATE_OVER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_FONT_BOLD_0 {
            get {
                return ResourceManager.GetString("SELECTED_FONT_BOLD_0", resourceCulture);
            }
        }
        
        public static string SELECTED_FONT_BOLD_1 {
            get {
                return ResourceManager.GetString("SELECTED_FONT_BOLD_1", resourceCulture);
            }
        }
        
        public static string SELECTED_REP_CREATE_ROLE_STATE_ALL {
            get {
                return ResourceManager.GetString("SELECTED_REP_CREATE_ROLE_STATE_ALL", resourceCulture);
            }
        }
        
        public static string SELECTED_REP_CREATE_ROLE_STATE_ALL_USER {
            get {
                return ResourceManager.GetString("SELECTED_REP_CREATE_ROLE_STATE_ALL_USER", resourceCulture);
            }
        }
        
        public static string SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY {
            get {
                return ResourceManager.GetString("SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY", resourceCulture);
            }
        }
        
        public static string SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP {
            get {
                return ResourceManager.GetString("SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP", resourceCulture);
            }
        }
        
        public static string SELECTED_REQUIRED_CHECK_MODE_0 {
            get {
                return ResourceManager.GetString("SELECTED_REQUIRED_CHECK_MODE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_REQUIRED_CHECK_MODE_1 {
            get {
                return ResourceManager.GetString("SELECTED_REQUIRED_CHECK_MODE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_REQUIRED_SAVE_MODE_0 {
            get {
                return ResourceManager.GetString("SELECTED_REQUIRED_SAVE_MODE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_REQUIRED_SAVE_MODE_1 {
            get {
                return ResourceManager.GetString("SELECTED_REQUIRED_SAVE_MODE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_ROLE_STATE_EDIT {
            get {
                return ResourceManager.GetString("SELECTED_ROLE_STATE_EDIT", resourceCulture);
            }
        }
        
        public static string SELECTED_ROLE_STATE_REFER {
            get {
                return ResourceManager.GetString("SELECTED_ROLE_STATE_REFER", resourceCulture);
            }
        }
        
        public static string SELECTED_ROLE_STATE_REFER_NO {
            get {
                return ResourceManager.GetString("SELECTED_ROLE_STATE_REFER_NO", resourceCulture);
            }
        }
        
        public static string SELECTED_ROLE_STATE_REFER_YES {
            get {
                return ResourceManager.GetString("SELECTED_ROLE_STATE_REFER_YES", resourceCulture);
            }
        }
        
        public static string SELECTED_ROLE_STATE_UNREFER {
            get {
                return ResourceManager.GetString("SELECTED_ROLE_STATE_UNREFER", resourceCulture);
            }
        }
        
        public static string SELECTED_SAVE_KBN {
            get {
                return ResourceManager.GetString("SELECTED_SAVE_KBN", resourceCulture);
            }
        }
        
        public static string SELECTED_SAVE_KBN_FD {
            get {
                return ResourceManager.GetString("SELECTED_SAVE_KBN_FD", resourceCulture);
            }
        }
        
        public static string SELECTED_SAVE_KBN_FILE {
            get {
                return ResourceManager.GetString("SELECTED_SAVE_KBN_FILE", resourceCulture);
            }
        }
        
        public static string SELECTED_SAVE_KBN_URL {
            get {
                return ResourceManager.GetString("SELECTED_SAVE_KBN_URL", resourceCulture);
            }
        }
        
        public static string SELECTED_SELECTED_AVAILABLE2_0 {
            get {
                return ResourceManager.GetString("SELECTED_SELECTED_AVAILABLE2_0", resourceCulture);
            }
        }
        
        public static string SELECTED_SELECTED_AVAILABLE2_1 {
            get {
                return ResourceManager.GetString("SELECTED_SELECTED_AVAILABLE2_1", resourceCulture);
            }
        }
        
        public static string SELECTED_SYSTEM_ROLE_AUTO_TYPE_0 {
            get {
                return ResourceManager.GetString("SELECTED_SYSTEM_ROLE_AUTO_TYPE_0", resourceCulture);
            }
        }
        
        public static string SELECTED_SYSTEM_ROLE_AUTO_TYPE_1 {
            get {
                return ResourceManager.GetString("SELECTED_SYSTEM_ROLE_AUTO_TYPE_1", resourceCulture);
            }
        }
        
        public static string SELECTED_USE_END_TIME_IN {
            get {
                return ResourceManager.GetString("SELECTED_USE_END_TIME_IN", resourceCulture);
            }
        }
        
        public static string SELECTED_USE_END_TIME_NONE {
            get {
                return ResourceManager.GetString("SELECTED_USE_END_TIME_NONE", resourceCulture);
            }
        }
        
        public static string SELECTED_USE_END_TIME_ONLY {
            get {
                return ResourceManager.GetString("SELECTED_USE_END_TIME_ONLY", resourceCulture);
            }
        }
        
        public static string SelectedCluster {
            get {
                return ResourceManager.GetString("SelectedCluster", resourceCulture);
            }
        }
        
        public static string SelectedDefList {
            get {
                return ResourceManager.GetString("SelectedDefList", resourceCulture);
            }
        }
        
        public static string SelectedRepNames {
            get {
                return ResourceManager.GetString("SelectedRepNames", resourceCulture);
            }
        }
        
        public static string SelectFiles {
            get {
                return ResourceManager.GetString("SelectFiles", resourceCulture);
            }
        }
        
        public static string SelectFor {
            get {
                return ResourceManager.GetString("SelectFor", resourceCulture);
            }
        }
        
        public static string SelectItem {
            get {
                return ResourceManager.GetString("SelectItem", resourceCulture);
            }
        }
        
        public static string SelectItemVoiceSettingMemo {
            get {
                return ResourceManager.GetString("SelectItemVoiceSettingMemo", resourceCulture);
            }
        }
        
        public static string SelectLabel {
            get {
                return ResourceManager.GetString("SelectLabel", resourceCulture);
            }
        }
        
        public static string SelectLibraryList {
            get {
                return ResourceManager.GetString("SelectLibraryList", resourceCulture);
            }
        }
        
        public static string SelectOutputBaseFolder {
            get {
                return ResourceManager.GetString("SelectOutputBaseFolder", resourceCulture);
            }
        }
        
        public static string SelectRepLibrary {
            get {
                return ResourceManager.GetString("SelectRepLibrary", resourceCulture);
            }
        }
        
        public static string SelectValue {
            get {
                return ResourceManager.GetString("SelectValue", resourceCulture);
            }
        }
        
        public static string SendFailure {
            get {
                return ResourceManager.GetString("SendFailure", resourceCulture);
            }
        }
        
        public static string SendLog {
            get {
                return ResourceManager.GetString("SendLog", resourceCulture);
            }
        }
        
        public static string SendSuccess {
            get {
                return ResourceManager.GetString("SendSuccess", resourceCulture);
            }
        }
        
        public static string SendTime {
            get {
                return ResourceManager.GetString("SendTime", resourceCulture);
            }
        }
        
        public static string SequenceResetSetting {
            get {
                return ResourceManager.GetString("SequenceResetSetting", resourceCulture);
            }
        }
        
        public static string SequenceRule {
            get {
                return ResourceManager.GetString("SequenceRule", resourceCulture);
            }
        }
        
        public static string serach {
            get {
                return ResourceManager.GetString("serach", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string server {
            get {
                return ResourceManager.GetString("server", resourceCulture);
            }
        }
        
        public static string server_version {
            get {
                return ResourceManager.GetString("server_version", resourceCulture);
            }
        }
        
        public static string serverError {
            get {
                return ResourceManager.GetString("serverError", resourceCulture);
            }
        }
        
        public static string ServerLastUpdateDate {
            get {
                return ResourceManager.GetString("ServerLastUpdateDate", resourceCulture);
            }
        }
        
        public static string ServerLog {
            get {
                return ResourceManager.GetString("ServerLog", resourceCulture);
            }
        }
        
        public static string ServerLogDeleteErrorMessage {
            get {
                return ResourceManager.GetString("ServerLogDeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string ServerLogDeleteMessage {
            get {
                return ResourceManager.GetString("ServerLogDeleteMessage", resourceCulture);
            }
        }
        
        public static string ServerLogIsNone {
            get {
                return ResourceManager.GetString("ServerLogIsNone", resourceCulture);
            }
        }
        
        public static string ServerLogName {
            get {
                return ResourceManager.GetString("ServerLogName", resourceCulture);
            }
        }
        
        public static string ServerLogSize {
            get {
                return ResourceManager.GetString("ServerLogSize", resourceCulture);
            }
        }
        
        public static string ServerStrageLicenseSize {
            get {
                return ResourceManager.GetString("ServerStrageLicenseSize", resourceCulture);
            }
        }
        
        public static string ServerStrageSize {
            get {
                return ResourceManager.GetString("ServerStrageSize", resourceCulture);
            }
        }
        
        public static string ServerStrageUsedSize {
            get {
                return ResourceManager.GetString("ServerStrageUsedSize", resourceCulture);
            }
        }
        
        public static string ServiceAccount {
            get {
                return ResourceManager.GetString("ServiceAccount", resourceCulture);
            }
        }
        
        public static string ServiceAccountCredential {
            get {
                return ResourceManager.GetString("ServiceAccountCredential", resourceCulture);
            }
        }
        
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        public static string SetCompleteWhenAllSrcRepComplete {
            get {
                return ResourceManager.GetString("SetCompleteWhenAllSrcRepComplete", resourceCulture);
            }
        }
        
        public static string SetDefault {
            get {
                return ResourceManager.GetString("SetDefault", resourceCulture);
            }
        }
        
        public static string SetEditing {
            get {
                return ResourceManager.GetString("SetEditing", resourceCulture);
            }
        }
        
        public static string SetPage {
            get {
                return ResourceManager.GetString("SetPage", resourceCulture);
            }
        }
        
        public static string SetPageSample {
            get {
                return ResourceManager.GetString("SetPageSample", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string SettingName {
            get {
                return ResourceManager.GetString("SettingName", resourceCulture);
            }
        }
        
        public static string SettingPerFile {
            get {
                return ResourceManager.GetString("SettingPerFile", resourceCulture);
            }
        }
        
        public static string SettingSystemFile {
            get {
                return ResourceManager.GetString("SettingSystemFile", resourceCulture);
            }
        }
        
        public static string SettingValue {
            get {
                return ResourceManager.GetString("SettingValue", resourceCulture);
            }
        }
        
        public static string SetValkAnswerback1 {
            get {
                return ResourceManager.GetString("SetValkAnswerback1", resourceCulture);
            }
        }
        
        public static string SetValkAnswerback2 {
            get {
                return ResourceManager.GetString("SetValkAnswerback2", resourceCulture);
            }
        }
        
        public static string SharedDrives {
            get {
                return ResourceManager.GetString("SharedDrives", resourceCulture);
            }
        }
        
        public static string Sheet {
            get {
                return ResourceManager.GetString("Sheet", resourceCulture);
            }
        }
        
        public static string Sheet_background_image {
            get {
                return ResourceManager.GetString("Sheet_background_image", resourceCulture);
            }
        }
        
        public static string Sheet_def_sheet_id {
            get {
                return ResourceManager.GetString("Sheet_def_sheet_id", resourceCulture);
            }
        }
        
        public static string Sheet_def_sheet_name {
            get {
                return ResourceManager.GetString("Sheet_def_sheet_name", resourceCulture);
            }
        }
    }
}

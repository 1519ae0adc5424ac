namespace Wellarix.BrilaTra.Properties.IRResources {
    public partial class IRResource {
        
        public static string NotEditable {
            get {
                return ResourceManager.GetString("NotEditable", resourceCulture);
            }
        }
        
        public static string notEditLabelMessage {
            get {
                return ResourceManager.GetString("notEditLabelMessage", resourceCulture);
            }
        }
        
        public static string NotExsistEditRoleReport {
            get {
                return ResourceManager.GetString("NotExsistEditRoleReport", resourceCulture);
            }
        }
        
        public static string notification_apply {
            get {
                return ResourceManager.GetString("notification_apply", resourceCulture);
            }
        }
        
        public static string notification_approve {
            get {
                return ResourceManager.GetString("notification_approve", resourceCulture);
            }
        }
        
        public static string notification_change {
            get {
                return ResourceManager.GetString("notification_change", resourceCulture);
            }
        }
        
        public static string notification_complete {
            get {
                return ResourceManager.GetString("notification_complete", resourceCulture);
            }
        }
        
        public static string notification_def_apply {
            get {
                return ResourceManager.GetString("notification_def_apply", resourceCulture);
            }
        }
        
        public static string notification_def_approve {
            get {
                return ResourceManager.GetString("notification_def_approve", resourceCulture);
            }
        }
        
        public static string notification_def_remand {
            get {
                return ResourceManager.GetString("notification_def_remand", resourceCulture);
            }
        }
        
        public static string notification_edit {
            get {
                return ResourceManager.GetString("notification_edit", resourceCulture);
            }
        }
        
        public static string notification_remand {
            get {
                return ResourceManager.GetString("notification_remand", resourceCulture);
            }
        }
        
        public static string notification_terminal {
            get {
                return ResourceManager.GetString("notification_terminal", resourceCulture);
            }
        }
        
        public static string NotificationSchedule {
            get {
                return ResourceManager.GetString("NotificationSchedule", resourceCulture);
            }
        }
        
        public static string NotificationSettings {
            get {
                return ResourceManager.GetString("NotificationSettings", resourceCulture);
            }
        }
        
        public static string NotificationTerminalApprove {
            get {
                return ResourceManager.GetString("NotificationTerminalApprove", resourceCulture);
            }
        }
        
        public static string NotificationType {
            get {
                return ResourceManager.GetString("NotificationType", resourceCulture);
            }
        }
        
        public static string NotLinked {
            get {
                return ResourceManager.GetString("NotLinked", resourceCulture);
            }
        }
        
        public static string notLockedReport {
            get {
                return ResourceManager.GetString("notLockedReport", resourceCulture);
            }
        }
        
        public static string NotNotify {
            get {
                return ResourceManager.GetString("NotNotify", resourceCulture);
            }
        }
        
        public static string notPasswordMessage {
            get {
                return ResourceManager.GetString("notPasswordMessage", resourceCulture);
            }
        }
        
        public static string notRegistLabelMessage {
            get {
                return ResourceManager.GetString("notRegistLabelMessage", resourceCulture);
            }
        }
        
        public static string NotSaveDefinition {
            get {
                return ResourceManager.GetString("NotSaveDefinition", resourceCulture);
            }
        }
        
        public static string NotSelectLabelMessge {
            get {
                return ResourceManager.GetString("NotSelectLabelMessge", resourceCulture);
            }
        }
        
        public static string NotSetSortingForm {
            get {
                return ResourceManager.GetString("NotSetSortingForm", resourceCulture);
            }
        }
        
        public static string NotSwitched {
            get {
                return ResourceManager.GetString("NotSwitched", resourceCulture);
            }
        }
        
        public static string NotTargeted {
            get {
                return ResourceManager.GetString("NotTargeted", resourceCulture);
            }
        }
        
        public static string NotToLink {
            get {
                return ResourceManager.GetString("NotToLink", resourceCulture);
            }
        }
        
        public static string notUnLockedMessage {
            get {
                return ResourceManager.GetString("notUnLockedMessage", resourceCulture);
            }
        }
        
        public static string notUpdateClusterRoleMessage {
            get {
                return ResourceManager.GetString("notUpdateClusterRoleMessage", resourceCulture);
            }
        }
        
        public static string notUpdateDefClusterRoleMessage {
            get {
                return ResourceManager.GetString("notUpdateDefClusterRoleMessage", resourceCulture);
            }
        }
        
        public static string notUpdateDefLabelMessage {
            get {
                return ResourceManager.GetString("notUpdateDefLabelMessage", resourceCulture);
            }
        }
        
        public static string notUpdateDefReportMessage {
            get {
                return ResourceManager.GetString("notUpdateDefReportMessage", resourceCulture);
            }
        }
        
        public static string notUpdateDefRoleMessage {
            get {
                return ResourceManager.GetString("notUpdateDefRoleMessage", resourceCulture);
            }
        }
        
        public static string notUpdateDefSheetMessage {
            get {
                return ResourceManager.GetString("notUpdateDefSheetMessage", resourceCulture);
            }
        }
        
        public static string notUpdateLabelMessage {
            get {
                return ResourceManager.GetString("notUpdateLabelMessage", resourceCulture);
            }
        }
        
        public static string notUpdateReport {
            get {
                return ResourceManager.GetString("notUpdateReport", resourceCulture);
            }
        }
        
        public static string notUpdateRoleMessage {
            get {
                return ResourceManager.GetString("notUpdateRoleMessage", resourceCulture);
            }
        }
        
        public static string notUseDateMessage {
            get {
                return ResourceManager.GetString("notUseDateMessage", resourceCulture);
            }
        }
        
        public static string noUserMessage {
            get {
                return ResourceManager.GetString("noUserMessage", resourceCulture);
            }
        }
        
        public static string NumberingColon {
            get {
                return ResourceManager.GetString("NumberingColon", resourceCulture);
            }
        }
        
        public static string NumberingCyclicEnabled {
            get {
                return ResourceManager.GetString("NumberingCyclicEnabled", resourceCulture);
            }
        }
        
        public static string NumberingErrorColon {
            get {
                return ResourceManager.GetString("NumberingErrorColon", resourceCulture);
            }
        }
        
        public static string NumberingForReeditFromComplete {
            get {
                return ResourceManager.GetString("NumberingForReeditFromComplete", resourceCulture);
            }
        }
        
        public static string NumberingTiming {
            get {
                return ResourceManager.GetString("NumberingTiming", resourceCulture);
            }
        }
        
        public static string NumberingTimingAutoGenerate {
            get {
                return ResourceManager.GetString("NumberingTimingAutoGenerate", resourceCulture);
            }
        }
        
        public static string NumberingTimingFinalSave {
            get {
                return ResourceManager.GetString("NumberingTimingFinalSave", resourceCulture);
            }
        }
        
        public static string NumberingTimingFirstSave {
            get {
                return ResourceManager.GetString("NumberingTimingFirstSave", resourceCulture);
            }
        }
        
        public static string NumericReadingGrain {
            get {
                return ResourceManager.GetString("NumericReadingGrain", resourceCulture);
            }
        }
        
        public static string NumericReadingGrainExample {
            get {
                return ResourceManager.GetString("NumericReadingGrainExample", resourceCulture);
            }
        }
        
        public static string NumericReadingUnit {
            get {
                return ResourceManager.GetString("NumericReadingUnit", resourceCulture);
            }
        }
        
        public static string NumericReadingUnitExample {
            get {
                return ResourceManager.GetString("NumericReadingUnitExample", resourceCulture);
            }
        }
        
        public static string nXProjectHubCooperationInfo {
            get {
                return ResourceManager.GetString("nXProjectHubCooperationInfo", resourceCulture);
            }
        }
        
        public static string NXProjectHubLicense {
            get {
                return ResourceManager.GetString("NXProjectHubLicense", resourceCulture);
            }
        }
        
        public static string nXProjectHubSchedule {
            get {
                return ResourceManager.GetString("nXProjectHubSchedule", resourceCulture);
            }
        }
        
        public static string OAuth2Credential {
            get {
                return ResourceManager.GetString("OAuth2Credential", resourceCulture);
            }
        }
        
        public static string ObjectId {
            get {
                return ResourceManager.GetString("ObjectId", resourceCulture);
            }
        }
        
        public static string OnceADay {
            get {
                return ResourceManager.GetString("OnceADay", resourceCulture);
            }
        }
        
        public static string OnceAWeek {
            get {
                return ResourceManager.GetString("OnceAWeek", resourceCulture);
            }
        }
        
        public static string Operating {
            get {
                return ResourceManager.GetString("Operating", resourceCulture);
            }
        }
        
        public static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        public static string OperationContent {
            get {
                return ResourceManager.GetString("OperationContent", resourceCulture);
            }
        }
        
        public static string OperationLog {
            get {
                return ResourceManager.GetString("OperationLog", resourceCulture);
            }
        }
        
        public static string OperationType {
            get {
                return ResourceManager.GetString("OperationType", resourceCulture);
            }
        }
        
        public static string Option {
            get {
                return ResourceManager.GetString("Option", resourceCulture);
            }
        }
        
        public static string OptionLicense {
            get {
                return ResourceManager.GetString("OptionLicense", resourceCulture);
            }
        }
        
        public static string order_code {
            get {
                return ResourceManager.GetString("order_code", resourceCulture);
            }
        }
        
        public static string order_comment {
            get {
                return ResourceManager.GetString("order_comment", resourceCulture);
            }
        }
        
        public static string order_name {
            get {
                return ResourceManager.GetString("order_name", resourceCulture);
            }
        }
        
        public static string OrderCode {
            get {
                return ResourceManager.GetString("OrderCode", resourceCulture);
            }
        }
        
        public static string OrderName {
            get {
                return ResourceManager.GetString("OrderName", resourceCulture);
            }
        }
        
        public static string OrgId {
            get {
                return ResourceManager.GetString("OrgId", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OtherAppOpen {
            get {
                return ResourceManager.GetString("OtherAppOpen", resourceCulture);
            }
        }
        
        public static string output_setting {
            get {
                return ResourceManager.GetString("output_setting", resourceCulture);
            }
        }
        
        public static string OutputBaseFolder {
            get {
                return ResourceManager.GetString("OutputBaseFolder", resourceCulture);
            }
        }
        
        public static string OutputBaseFolderDetailSetting {
            get {
                return ResourceManager.GetString("OutputBaseFolderDetailSetting", resourceCulture);
            }
        }
        
        public static string OutputBaseFolderSetting {
            get {
                return ResourceManager.GetString("OutputBaseFolderSetting", resourceCulture);
            }
        }
        
        public static string OutputCooperationView {
            get {
                return ResourceManager.GetString("OutputCooperationView", resourceCulture);
            }
        }
        
        public static string OutputDestinationToLinkage {
            get {
                return ResourceManager.GetString("OutputDestinationToLinkage", resourceCulture);
            }
        }
        
        public static string OutputFieldSetting {
            get {
                return ResourceManager.GetString("OutputFieldSetting", resourceCulture);
            }
        }
        
        public static string OutputFile {
            get {
                return ResourceManager.GetString("OutputFile", resourceCulture);
            }
        }
        
        public static string OutputGroup {
            get {
                return ResourceManager.GetString("OutputGroup", resourceCulture);
            }
        }
        
        public static string OutputGroupAffiliation {
            get {
                return ResourceManager.GetString("OutputGroupAffiliation", resourceCulture);
            }
        }
        
        public static string OutputLimitMessage {
            get {
                return ResourceManager.GetString("OutputLimitMessage", resourceCulture);
            }
        }
        
        public static string OutputOption {
            get {
                return ResourceManager.GetString("OutputOption", resourceCulture);
            }
        }
        
        public static string OutputPdfExcel {
            get {
                return ResourceManager.GetString("OutputPdfExcel", resourceCulture);
            }
        }
        
        public static string OutputPdfPage {
            get {
                return ResourceManager.GetString("OutputPdfPage", resourceCulture);
            }
        }
        
        public static string OutputTerminal {
            get {
                return ResourceManager.GetString("OutputTerminal", resourceCulture);
            }
        }
        
        public static string OutputType {
            get {
                return ResourceManager.GetString("OutputType", resourceCulture);
            }
        }
        
        public static string OutputUser {
            get {
                return ResourceManager.GetString("OutputUser", resourceCulture);
            }
        }
        
        public static string OutputUserMeId {
            get {
                return ResourceManager.GetString("OutputUserMeId", resourceCulture);
            }
        }
        
        public static string pageSize {
            get {
                return ResourceManager.GetString("pageSize", resourceCulture);
            }
        }
        
        public static string PaginationItemSupplement {
            get {
                return ResourceManager.GetString("PaginationItemSupplement", resourceCulture);
            }
        }
        
        public static string PaginationSizeSupplement {
            get {
                return ResourceManager.GetString("PaginationSizeSupplement", resourceCulture);
            }
        }
        
        public static string ParameterInfo {
            get {
                return ResourceManager.GetString("ParameterInfo", resourceCulture);
            }
        }
        
        public static string ParentLabel {
            get {
                return ResourceManager.GetString("ParentLabel", resourceCulture);
            }
        }
        
        public static string ParentLabelField {
            get {
                return ResourceManager.GetString("ParentLabelField", resourceCulture);
            }
        }
        
        public static string PartialMatchSearch {
            get {
                return ResourceManager.GetString("PartialMatchSearch", resourceCulture);
            }
        }
        
        public static string pass {
            get {
                return ResourceManager.GetString("pass", resourceCulture);
            }
        }
        
        public static string password {
            get {
                return ResourceManager.GetString("password", resourceCulture);
            }
        }
        
        public static string PasswordChange {
            get {
                return ResourceManager.GetString("PasswordChange", resourceCulture);
            }
        }
        
        public static string PasswordChangesDisabled {
            get {
                return ResourceManager.GetString("PasswordChangesDisabled", resourceCulture);
            }
        }
        
        public static string passwordCheckMessage {
            get {
                return ResourceManager.GetString("passwordCheckMessage", resourceCulture);
            }
        }
        
        public static string PasswordExpireChangeMessage {
            get {
                return ResourceManager.GetString("PasswordExpireChangeMessage", resourceCulture);
            }
        }
        
        public static string PasswordExpireMessage {
            get {
                return ResourceManager.GetString("PasswordExpireMessage", resourceCulture);
            }
        }
        
        public static string passwordLabel {
            get {
                return ResourceManager.GetString("passwordLabel", resourceCulture);
            }
        }
        
        public static string PasswordLengthError {
            get {
                return ResourceManager.GetString("PasswordLengthError", resourceCulture);
            }
        }
        
        public static string PatchExcel {
            get {
                return ResourceManager.GetString("PatchExcel", resourceCulture);
            }
        }
        
        public static string PatchExcelFileNotExists {
            get {
                return ResourceManager.GetString("PatchExcelFileNotExists", resourceCulture);
            }
        }
        
        public static string PatchExcelNotExcelFile {
            get {
                return ResourceManager.GetString("PatchExcelNotExcelFile", resourceCulture);
            }
        }
        
        public static string pdf_url {
            get {
                return ResourceManager.GetString("pdf_url", resourceCulture);
            }
        }
        
        public static string PdfAutoOutputSheetSetting {
            get {
                return ResourceManager.GetString("PdfAutoOutputSheetSetting", resourceCulture);
            }
        }
        
        public static string PdfFile {
            get {
                return ResourceManager.GetString("PdfFile", resourceCulture);
            }
        }
        
        public static string pdfFileName {
            get {
                return ResourceManager.GetString("pdfFileName", resourceCulture);
            }
        }
        
        public static string PdfFontSizeDeductionAmount {
            get {
                return ResourceManager.GetString("PdfFontSizeDeductionAmount", resourceCulture);
            }
        }
        
        public static string PdfLayer {
            get {
                return ResourceManager.GetString("PdfLayer", resourceCulture);
            }
        }
        
        public static string PDFLimit {
            get {
                return ResourceManager.GetString("PDFLimit", resourceCulture);
            }
        }
        
        public static string PdfOutputPage {
            get {
                return ResourceManager.GetString("PdfOutputPage", resourceCulture);
            }
        }
        
        public static string pdfReplacePage {
            get {
                return ResourceManager.GetString("pdfReplacePage", resourceCulture);
            }
        }
        
        public static string PeriodicalReportType {
            get {
                return ResourceManager.GetString("PeriodicalReportType", resourceCulture);
            }
        }
        
        public static string PeriodicExecution {
            get {
                return ResourceManager.GetString("PeriodicExecution", resourceCulture);
            }
        }
        
        public static string PersonMonthSchedule {
            get {
                return ResourceManager.GetString("PersonMonthSchedule", resourceCulture);
            }
        }
        
        public static string PersonWeekSchedule {
            get {
                return ResourceManager.GetString("PersonWeekSchedule", resourceCulture);
            }
        }
        
        public static string Physical {
            get {
                return ResourceManager.GetString("Physical", resourceCulture);
            }
        }
        
        public static string physical_id {
            get {
                return ResourceManager.GetString("physical_id", resourceCulture);
            }
        }
        
        public static string PhysicalDeleteButton {
            get {
                return ResourceManager.GetString("PhysicalDeleteButton", resourceCulture);
            }
        }
        
        public static string PhysicalDeleteOfDeleted {
            get {
                return ResourceManager.GetString("PhysicalDeleteOfDeleted", resourceCulture);
            }
        }
        
        public static string pin_point {
            get {
                return ResourceManager.GetString("pin_point", resourceCulture);
            }
        }
        
        public static string pin_x {
            get {
                return ResourceManager.GetString("pin_x", resourceCulture);
            }
        }
        
        public static string pin_y {
            get {
                return ResourceManager.GetString("pin_y", resourceCulture);
            }
        }
        
        public static string PinCoordinationTable {
            get {
                return ResourceManager.GetString("PinCoordinationTable", resourceCulture);
            }
        }
        
        public static string port {
            get {
                return ResourceManager.GetString("port", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewDisplay {
            get {
                return ResourceManager.GetString("PreviewDisplay", resourceCulture);
            }
        }
        
        public static string PrevMonth {
            get {
                return ResourceManager.GetString("PrevMonth", resourceCulture);
            }
        }
        
        public static string PrevWeek {
            get {
                return ResourceManager.GetString("PrevWeek", resourceCulture);
            }
        }
        
        public static string PrevYear {
            get {
                return ResourceManager.GetString("PrevYear", resourceCulture);
            }
        }
        
        public static string process_code {
            get {
                return ResourceManager.GetString("process_code", resourceCulture);
            }
        }
        
        public static string process_name {
            get {
                return ResourceManager.GetString("process_name", resourceCulture);
            }
        }
        
        public static string ProcessCode {
            get {
                return ResourceManager.GetString("ProcessCode", resourceCulture);
            }
        }
        
        public static string ProcessName {
            get {
                return ResourceManager.GetString("ProcessName", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string project_code {
            get {
                return ResourceManager.GetString("project_code", resourceCulture);
            }
        }
        
        public static string project_name {
            get {
                return ResourceManager.GetString("project_name", resourceCulture);
            }
        }
        
        public static string ProjectCode {
            get {
                return ResourceManager.GetString("ProjectCode", resourceCulture);
            }
        }
        
        public static string ProjectId {
            get {
                return ResourceManager.GetString("ProjectId", resourceCulture);
            }
        }
        
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        public static string Provider {
            get {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        public static string public_status {
            get {
                return ResourceManager.GetString("public_status", resourceCulture);
            }
        }
        
        public static string public_status_name {
            get {
                return ResourceManager.GetString("public_status_name", resourceCulture);
            }
        }
        
        public static string PublicRole {
            get {
                return ResourceManager.GetString("PublicRole", resourceCulture);
            }
        }
        
        public static string PublicStatus {
            get {
                return ResourceManager.GetString("PublicStatus", resourceCulture);
            }
        }
        
        public static string Published {
            get {
                return ResourceManager.GetString("Published", resourceCulture);
            }
        }
        
        public static string RealtimeExecution {
            get {
                return ResourceManager.GetString("RealtimeExecution", resourceCulture);
            }
        }
        
        public static string RecordCount {
            get {
                return ResourceManager.GetString("RecordCount", resourceCulture);
            }
        }
        
        public static string recordError {
            get {
                return ResourceManager.GetString("recordError", resourceCulture);
            }
        }
        
        public static string recordErrorDb {
            get {
                return ResourceManager.GetString("recordErrorDb", resourceCulture);
            }
        }
        
        public static string recordErrorFormat {
            get {
                return ResourceManager.GetString("recordErrorFormat", resourceCulture);
            }
        }
        
        public static string RedirectUrl {
            get {
                return ResourceManager.GetString("RedirectUrl", resourceCulture);
            }
        }
        
        public static string Refer {
            get {
                return ResourceManager.GetString("Refer", resourceCulture);
            }
        }
        
        public static string reference_id {
            get {
                return ResourceManager.GetString("reference_id", resourceCulture);
            }
        }
        
        public static string reference_name {
            get {
                return ResourceManager.GetString("reference_name", resourceCulture);
            }
        }
        
        public static string reference_type {
            get {
                return ResourceManager.GetString("reference_type", resourceCulture);
            }
        }
        
        public static string reference_value {
            get {
                return ResourceManager.GetString("reference_value", resourceCulture);
            }
        }
        
        public static string ReferencesTop10Setting {
            get {
                return ResourceManager.GetString("ReferencesTop10Setting", resourceCulture);
            }
        }
        
        public static string ReferLog {
            get {
                return ResourceManager.GetString("ReferLog", resourceCulture);
            }
        }
        
        public static string regist_time {
            get {
                return ResourceManager.GetString("regist_time", resourceCulture);
            }
        }
        
        public static string RegistCommon {
            get {
                return ResourceManager.GetString("RegistCommon", resourceCulture);
            }
        }
        
        public static string RegistDefenitionLabel {
            get {
                return ResourceManager.GetString("RegistDefenitionLabel", resourceCulture);
            }
        }
        
        public static string RegistDefenitionLabelMaster {
            get {
                return ResourceManager.GetString("RegistDefenitionLabelMaster", resourceCulture);
            }
        }
        
        public static string RegistDefenitionReference {
            get {
                return ResourceManager.GetString("RegistDefenitionReference", resourceCulture);
            }
        }
        
        public static string RegistDefinitionRole {
            get {
                return ResourceManager.GetString("RegistDefinitionRole", resourceCulture);
            }
        }
        
        public static string RegistGroup {
            get {
                return ResourceManager.GetString("RegistGroup", resourceCulture);
            }
        }
        
        public static string RegistGroupAffiliation {
            get {
                return ResourceManager.GetString("RegistGroupAffiliation", resourceCulture);
            }
        }
        
        public static string registLabelMessage {
            get {
                return ResourceManager.GetString("registLabelMessage", resourceCulture);
            }
        }
        
        public static string RegistrationInformation {
            get {
                return ResourceManager.GetString("RegistrationInformation", resourceCulture);
            }
        }
        
        public static string RegistReference {
            get {
                return ResourceManager.GetString("RegistReference", resourceCulture);
            }
        }
        
        public static string RegistReportLabel {
            get {
                return ResourceManager.GetString("RegistReportLabel", resourceCulture);
            }
        }
        
        public static string RegistReportLabelDefenition {
            get {
                return ResourceManager.GetString("RegistReportLabelDefenition", resourceCulture);
            }
        }
        
        public static string RegistReportLabelMaster {
            get {
                return ResourceManager.GetString("RegistReportLabelMaster", resourceCulture);
            }
        }
        
        public static string RegistReportReference {
            get {
                return ResourceManager.GetString("RegistReportReference", resourceCulture);
            }
        }
        
        public static string RegistReportRole {
            get {
                return ResourceManager.GetString("RegistReportRole", resourceCulture);
            }
        }
        
        public static string RegistTemplate {
            get {
                return ResourceManager.GetString("RegistTemplate", resourceCulture);
            }
        }
        
        public static string RegistUserMeId {
            get {
                return ResourceManager.GetString("RegistUserMeId", resourceCulture);
            }
        }
        
        public static string Rejected {
            get {
                return ResourceManager.GetString("Rejected", resourceCulture);
            }
        }
        
        public static string ReleaseAll {
            get {
                return ResourceManager.GetString("ReleaseAll", resourceCulture);
            }
        }
        
        public static string ReleaseAllMessage {
            get {
                return ResourceManager.GetString("ReleaseAllMessage", resourceCulture);
            }
        }
        
        public static string ReleaseString {
            get {
                return ResourceManager.GetString("ReleaseString", resourceCulture);
            }
        }
        
        public static string remand_mail_name {
            get {
                return ResourceManager.GetString("remand_mail_name", resourceCulture);
            }
        }
        
        public static string RemandCheckMessage {
            get {
                return ResourceManager.GetString("RemandCheckMessage", resourceCulture);
            }
        }
        
        public static string RemandDirect {
            get {
                return ResourceManager.GetString("RemandDirect", resourceCulture);
            }
        }
        
        public static string RemandWebhook {
            get {
                return ResourceManager.GetString("RemandWebhook", resourceCulture);
            }
        }
        
        public static string Remark {
            get {
                return ResourceManager.GetString("Remark", resourceCulture);
            }
        }
        
        public static string remarks_edit {
            get {
                return ResourceManager.GetString("remarks_edit", resourceCulture);
            }
        }
        
        public static string remarks_edit_name {
            get {
                return ResourceManager.GetString("remarks_edit_name", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string Renumbering {
            get {
                return ResourceManager.GetString("Renumbering", resourceCulture);
            }
        }
        
        public static string rep_cluster_draw {
            get {
                return ResourceManager.GetString("rep_cluster_draw", resourceCulture);
            }
        }
        
        public static string rep_create_role {
            get {
                return ResourceManager.GetString("rep_create_role", resourceCulture);
            }
        }
        
        public static string rep_layer_draw {
            get {
                return ResourceManager.GetString("rep_layer_draw", resourceCulture);
            }
        }
        
        public static string rep_role_create_mode {
            get {
                return ResourceManager.GetString("rep_role_create_mode", resourceCulture);
            }
        }
        
        public static string rep_row_name {
            get {
                return ResourceManager.GetString("rep_row_name", resourceCulture);
            }
        }
        
        public static string rep_row_no {
            get {
                return ResourceManager.GetString("rep_row_no", resourceCulture);
            }
        }
        
        public static string rep_sheet_count {
            get {
                return ResourceManager.GetString("rep_sheet_count", resourceCulture);
            }
        }
        
        public static string rep_sheet_id {
            get {
                return ResourceManager.GetString("rep_sheet_id", resourceCulture);
            }
        }
        
        public static string rep_sheet_name {
            get {
                return ResourceManager.GetString("rep_sheet_name", resourceCulture);
            }
        }
        
        public static string rep_sheet_no {
            get {
                return ResourceManager.GetString("rep_sheet_no", resourceCulture);
            }
        }
        
        public static string rep_top_id {
            get {
                return ResourceManager.GetString("rep_top_id", resourceCulture);
            }
        }
        
        public static string rep_top_name {
            get {
                return ResourceManager.GetString("rep_top_name", resourceCulture);
            }
        }
        
        public static string rep_top_org {
            get {
                return ResourceManager.GetString("rep_top_org", resourceCulture);
            }
        }
        
        public static string RepBackName {
            get {
                return ResourceManager.GetString("RepBackName", resourceCulture);
            }
        }
        
        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string report_cluster_value {
            get {
                return ResourceManager.GetString("report_cluster_value", resourceCulture);
            }
        }
        
        public static string report_remarks1 {
            get {
                return ResourceManager.GetString("report_remarks1", resourceCulture);
            }
        }
        
        public static string report_remarks10 {
            get {
                return ResourceManager.GetString("report_remarks10", resourceCulture);
            }
        }
        
        public static string report_remarks2 {
            get {
                return ResourceManager.GetString("report_remarks2", resourceCulture);
            }
        }
        
        public static string report_remarks3 {
            get {
                return ResourceManager.GetString("report_remarks3", resourceCulture);
            }
        }
        
        public static string report_remarks4 {
            get {
                return ResourceManager.GetString("report_remarks4", resourceCulture);
            }
        }
        
        public static string report_remarks5 {
            get {
                return ResourceManager.GetString("report_remarks5", resourceCulture);
            }
        }
        
        public static string report_remarks6 {
            get {
                return ResourceManager.GetString("report_remarks6", resourceCulture);
            }
        }
        
        public static string report_remarks7 {
            get {
                return ResourceManager.GetString("report_remarks7", resourceCulture);
            }
        }
        
        public static string report_remarks8 {
            get {
                return ResourceManager.GetString("report_remarks8", resourceCulture);
            }
        }
        
        public static string report_remarks9 {
            get {
                return ResourceManager.GetString("report_remarks9", resourceCulture);
            }
        }
        
        public static string report_role_holder {
            get {
                return ResourceManager.GetString("report_role_holder", resourceCulture);
            }
        }
        
        public static string report_type {
            get {
                return ResourceManager.GetString("report_type", resourceCulture);
            }
        }
        
        public static string report_type_name {
            get {
                return ResourceManager.GetString("report_type_name", resourceCulture);
            }
        }
        
        public static string reportCompleted {
            get {
                return ResourceManager.GetString("reportCompleted", resourceCulture);
            }
        }
        
        public static string ReportCopyDisableError {
            get {
                return ResourceManager.GetString("ReportCopyDisableError", resourceCulture);
            }
        }
        
        public static string ReportCopyEnable {
            get {
                return ResourceManager.GetString("ReportCopyEnable", resourceCulture);
            }
        }
        
        public static string ReportCopyType {
            get {
                return ResourceManager.GetString("ReportCopyType", resourceCulture);
            }
        }
        
        public static string ReportCustomMaster {
            get {
                return ResourceManager.GetString("ReportCustomMaster", resourceCulture);
            }
        }
        
        public static string ReportDocument {
            get {
                return ResourceManager.GetString("ReportDocument", resourceCulture);
            }
        }
        
        public static string ReportInheritType {
            get {
                return ResourceManager.GetString("ReportInheritType", resourceCulture);
            }
        }
        
        public static string ReportLib {
            get {
                return ResourceManager.GetString("ReportLib", resourceCulture);
            }
        }
        
        public static string ReportMessage {
            get {
                return ResourceManager.GetString("ReportMessage", resourceCulture);
            }
        }
        
        public static string ReportNumPerSet {
            get {
                return ResourceManager.GetString("ReportNumPerSet", resourceCulture);
            }
        }
        
        public static string ReportRole {
            get {
                return ResourceManager.GetString("ReportRole", resourceCulture);
            }
        }
        
        public static string ReportType {
            get {
                return ResourceManager.GetString("ReportType", resourceCulture);
            }
        }
        
        public static string reportTypeBook {
            get {
                return ResourceManager.GetString("reportTypeBook", resourceCulture);
            }
        }
        
        public static string ReportTypeDef {
            get {
                return ResourceManager.GetString("ReportTypeDef", resourceCulture);
            }
        }
        
        public static string ReportTypeReport {
            get {
                return ResourceManager.GetString("ReportTypeReport", resourceCulture);
            }
        }
        
        public static string reportTypeSet {
            get {
                return ResourceManager.GetString("reportTypeSet", resourceCulture);
            }
        }
        
        public static string reportTypeSheet {
            get {
                return ResourceManager.GetString("reportTypeSheet", resourceCulture);
            }
        }
        
        public static string RepSaveStateIfLinkageError {
            get {
                return ResourceManager.GetString("RepSaveStateIfLinkageError", resourceCulture);
            }
        }
        
        public static string RepSelect {
            get {
                return ResourceManager.GetString("RepSelect", resourceCulture);
            }
        }
        
        public static string RepShow {
            get {
                return ResourceManager.GetString("RepShow", resourceCulture);
            }
        }
        
        public static string RepTopId {
            get {
                return ResourceManager.GetString("RepTopId", resourceCulture);
            }
        }
        
        public static string RepTopName {
            get {
                return ResourceManager.GetString("RepTopName", resourceCulture);
            }
        }
        
        public static string RepViewTitle {
            get {
                return ResourceManager.GetString("RepViewTitle", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
    }
}

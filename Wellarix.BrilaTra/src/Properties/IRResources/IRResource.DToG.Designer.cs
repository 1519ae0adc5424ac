namespace Wellarix.BrilaTra.Properties.IRResources {
    public partial class IRResource {
        
        public static string DirectAppLinkage {
            get {
                return ResourceManager.GetString("DirectAppLinkage", resourceCulture);
            }
        }
        
        public static string DirectChatSetting {
            get {
                return ResourceManager.GetString("DirectChatSetting", resourceCulture);
            }
        }
        
        public static string DirectGroupTalk {
            get {
                return ResourceManager.GetString("DirectGroupTalk", resourceCulture);
            }
        }
        
        public static string DirectGroupTalkSearch {
            get {
                return ResourceManager.GetString("DirectGroupTalkSearch", resourceCulture);
            }
        }
        
        public static string DirectLinkage {
            get {
                return ResourceManager.GetString("DirectLinkage", resourceCulture);
            }
        }
        
        public static string DirectLinkageDeleteMessage {
            get {
                return ResourceManager.GetString("DirectLinkageDeleteMessage", resourceCulture);
            }
        }
        
        public static string DirectoryStrageHint {
            get {
                return ResourceManager.GetString("DirectoryStrageHint", resourceCulture);
            }
        }
        
        public static string DirectoryStrageHintFreeDrawOnly {
            get {
                return ResourceManager.GetString("DirectoryStrageHintFreeDrawOnly", resourceCulture);
            }
        }
        
        public static string DirectoryStrageSize {
            get {
                return ResourceManager.GetString("DirectoryStrageSize", resourceCulture);
            }
        }
        
        public static string DirectSendLog {
            get {
                return ResourceManager.GetString("DirectSendLog", resourceCulture);
            }
        }
        
        public static string DirectUser {
            get {
                return ResourceManager.GetString("DirectUser", resourceCulture);
            }
        }
        
        public static string DirectUserSearch {
            get {
                return ResourceManager.GetString("DirectUserSearch", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string display_sheet_number {
            get {
                return ResourceManager.GetString("display_sheet_number", resourceCulture);
            }
        }
        
        public static string display_value {
            get {
                return ResourceManager.GetString("display_value", resourceCulture);
            }
        }
        
        public static string DisplayCount {
            get {
                return ResourceManager.GetString("DisplayCount", resourceCulture);
            }
        }
        
        public static string DisplayNumber {
            get {
                return ResourceManager.GetString("DisplayNumber", resourceCulture);
            }
        }
        
        public static string DisplayOnOff {
            get {
                return ResourceManager.GetString("DisplayOnOff", resourceCulture);
            }
        }
        
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        public static string document_id {
            get {
                return ResourceManager.GetString("document_id", resourceCulture);
            }
        }
        
        public static string document_life_time {
            get {
                return ResourceManager.GetString("document_life_time", resourceCulture);
            }
        }
        
        public static string document_manual_download {
            get {
                return ResourceManager.GetString("document_manual_download", resourceCulture);
            }
        }
        
        public static string document_mobile_save {
            get {
                return ResourceManager.GetString("document_mobile_save", resourceCulture);
            }
        }
        
        public static string document_name {
            get {
                return ResourceManager.GetString("document_name", resourceCulture);
            }
        }
        
        public static string document_name_org {
            get {
                return ResourceManager.GetString("document_name_org", resourceCulture);
            }
        }
        
        public static string document_path {
            get {
                return ResourceManager.GetString("document_path", resourceCulture);
            }
        }
        
        public static string document_save_kbn {
            get {
                return ResourceManager.GetString("document_save_kbn", resourceCulture);
            }
        }
        
        public static string document_type {
            get {
                return ResourceManager.GetString("document_type", resourceCulture);
            }
        }
        
        public static string document_use_end_time {
            get {
                return ResourceManager.GetString("document_use_end_time", resourceCulture);
            }
        }
        
        public static string DocumentAssign {
            get {
                return ResourceManager.GetString("DocumentAssign", resourceCulture);
            }
        }
        
        public static string DocumentDeleteMessage {
            get {
                return ResourceManager.GetString("DocumentDeleteMessage", resourceCulture);
            }
        }
        
        public static string DocuShareCsvFolder {
            get {
                return ResourceManager.GetString("DocuShareCsvFolder", resourceCulture);
            }
        }
        
        public static string DocuShareDateFormat {
            get {
                return ResourceManager.GetString("DocuShareDateFormat", resourceCulture);
            }
        }
        
        public static string DocuShareExcelFolder {
            get {
                return ResourceManager.GetString("DocuShareExcelFolder", resourceCulture);
            }
        }
        
        public static string DocuShareInterface {
            get {
                return ResourceManager.GetString("DocuShareInterface", resourceCulture);
            }
        }
        
        public static string DocuSharePdfFolder {
            get {
                return ResourceManager.GetString("DocuSharePdfFolder", resourceCulture);
            }
        }
        
        public static string DocuShareSharedFolder {
            get {
                return ResourceManager.GetString("DocuShareSharedFolder", resourceCulture);
            }
        }
        
        public static string DocuShareSharedFolderPswd {
            get {
                return ResourceManager.GetString("DocuShareSharedFolderPswd", resourceCulture);
            }
        }
        
        public static string DocuShareSharedFolderUser {
            get {
                return ResourceManager.GetString("DocuShareSharedFolderUser", resourceCulture);
            }
        }
        
        public static string DocuShareXdwFolder {
            get {
                return ResourceManager.GetString("DocuShareXdwFolder", resourceCulture);
            }
        }
        
        public static string Domain {
            get {
                return ResourceManager.GetString("Domain", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DownloadCsv {
            get {
                return ResourceManager.GetString("DownloadCsv", resourceCulture);
            }
        }
        
        public static string DownLoadInnerExcel {
            get {
                return ResourceManager.GetString("DownLoadInnerExcel", resourceCulture);
            }
        }
        
        public static string DownloadLog {
            get {
                return ResourceManager.GetString("DownloadLog", resourceCulture);
            }
        }
        
        public static string DownloadType {
            get {
                return ResourceManager.GetString("DownloadType", resourceCulture);
            }
        }
        
        public static string DropFiles {
            get {
                return ResourceManager.GetString("DropFiles", resourceCulture);
            }
        }
        
        public static string DuplicationError {
            get {
                return ResourceManager.GetString("DuplicationError", resourceCulture);
            }
        }
        
        public static string e_mail {
            get {
                return ResourceManager.GetString("e_mail", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string edit_mail {
            get {
                return ResourceManager.GetString("edit_mail", resourceCulture);
            }
        }
        
        public static string edit_mail_name {
            get {
                return ResourceManager.GetString("edit_mail_name", resourceCulture);
            }
        }
        
        public static string edit_output_setting {
            get {
                return ResourceManager.GetString("edit_output_setting", resourceCulture);
            }
        }
        
        public static string edit_refer_status {
            get {
                return ResourceManager.GetString("edit_refer_status", resourceCulture);
            }
        }
        
        public static string edit_refer_status_name {
            get {
                return ResourceManager.GetString("edit_refer_status_name", resourceCulture);
            }
        }
        
        public static string edit_time {
            get {
                return ResourceManager.GetString("edit_time", resourceCulture);
            }
        }
        
        public static string edit_user {
            get {
                return ResourceManager.GetString("edit_user", resourceCulture);
            }
        }
        
        public static string edit_user_name {
            get {
                return ResourceManager.GetString("edit_user_name", resourceCulture);
            }
        }
        
        public static string Editable {
            get {
                return ResourceManager.GetString("Editable", resourceCulture);
            }
        }
        
        public static string EditConcurrently {
            get {
                return ResourceManager.GetString("EditConcurrently", resourceCulture);
            }
        }
        
        public static string EditDirectTemplete {
            get {
                return ResourceManager.GetString("EditDirectTemplete", resourceCulture);
            }
        }
        
        public static string EditHoliday {
            get {
                return ResourceManager.GetString("EditHoliday", resourceCulture);
            }
        }
        
        public static string EditIrfdTemplate {
            get {
                return ResourceManager.GetString("EditIrfdTemplate", resourceCulture);
            }
        }
        
        public static string editLabelMessage {
            get {
                return ResourceManager.GetString("editLabelMessage", resourceCulture);
            }
        }
        
        public static string EditMailTempleteSetting {
            get {
                return ResourceManager.GetString("EditMailTempleteSetting", resourceCulture);
            }
        }
        
        public static string EditReferStatus {
            get {
                return ResourceManager.GetString("EditReferStatus", resourceCulture);
            }
        }
        
        public static string EditRoleCluster {
            get {
                return ResourceManager.GetString("EditRoleCluster", resourceCulture);
            }
        }
        
        public static string EditRoleSettingGroup {
            get {
                return ResourceManager.GetString("EditRoleSettingGroup", resourceCulture);
            }
        }
        
        public static string EditStatusForDestReport {
            get {
                return ResourceManager.GetString("EditStatusForDestReport", resourceCulture);
            }
        }
        
        public static string EditStatusTypeError {
            get {
                return ResourceManager.GetString("EditStatusTypeError", resourceCulture);
            }
        }
        
        public static string EditTemplate {
            get {
                return ResourceManager.GetString("EditTemplate", resourceCulture);
            }
        }
        
        public static string EditWebhookTemplete {
            get {
                return ResourceManager.GetString("EditWebhookTemplete", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        public static string end_date {
            get {
                return ResourceManager.GetString("end_date", resourceCulture);
            }
        }
        
        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        public static string entryDateError {
            get {
                return ResourceManager.GetString("entryDateError", resourceCulture);
            }
        }
        
        public static string errorBelowLengthMessage {
            get {
                return ResourceManager.GetString("errorBelowLengthMessage", resourceCulture);
            }
        }
        
        public static string ErrorContentFraud {
            get {
                return ResourceManager.GetString("ErrorContentFraud", resourceCulture);
            }
        }
        
        public static string ErrorCsv {
            get {
                return ResourceManager.GetString("ErrorCsv", resourceCulture);
            }
        }
        
        public static string ErrorCsvOpen {
            get {
                return ResourceManager.GetString("ErrorCsvOpen", resourceCulture);
            }
        }
        
        public static string ErrorCsvRead {
            get {
                return ResourceManager.GetString("ErrorCsvRead", resourceCulture);
            }
        }
        
        public static string ErrorCsvRow {
            get {
                return ResourceManager.GetString("ErrorCsvRow", resourceCulture);
            }
        }
        
        public static string ErrorDate {
            get {
                return ResourceManager.GetString("ErrorDate", resourceCulture);
            }
        }
        
        public static string ErrorDateFormat {
            get {
                return ResourceManager.GetString("ErrorDateFormat", resourceCulture);
            }
        }
        
        public static string ErrorDuplicationTask {
            get {
                return ResourceManager.GetString("ErrorDuplicationTask", resourceCulture);
            }
        }
        
        public static string ErrorEditCommonMasterCloludPath {
            get {
                return ResourceManager.GetString("ErrorEditCommonMasterCloludPath", resourceCulture);
            }
        }
        
        public static string ErrorExpand {
            get {
                return ResourceManager.GetString("ErrorExpand", resourceCulture);
            }
        }
        
        public static string ErrorFailedAuthorize {
            get {
                return ResourceManager.GetString("ErrorFailedAuthorize", resourceCulture);
            }
        }
        
        public static string ErrorFormatJson {
            get {
                return ResourceManager.GetString("ErrorFormatJson", resourceCulture);
            }
        }
        
        public static string ErrorGreaterInt {
            get {
                return ResourceManager.GetString("ErrorGreaterInt", resourceCulture);
            }
        }
        
        public static string ErrorHolidayDup {
            get {
                return ResourceManager.GetString("ErrorHolidayDup", resourceCulture);
            }
        }
        
        public static string ErrorInteger {
            get {
                return ResourceManager.GetString("ErrorInteger", resourceCulture);
            }
        }
        
        public static string ErrorInvalidCredentialFileFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidCredentialFileFormat", resourceCulture);
            }
        }
        
        public static string ErrorLocalSave {
            get {
                return ResourceManager.GetString("ErrorLocalSave", resourceCulture);
            }
        }
        
        public static string ErrorMaximum {
            get {
                return ResourceManager.GetString("ErrorMaximum", resourceCulture);
            }
        }
        
        public static string ErrorMaxLengthOver {
            get {
                return ResourceManager.GetString("ErrorMaxLengthOver", resourceCulture);
            }
        }
        
        public static string errorMessage {
            get {
                return ResourceManager.GetString("errorMessage", resourceCulture);
            }
        }
        
        public static string ErrorMinimum {
            get {
                return ResourceManager.GetString("ErrorMinimum", resourceCulture);
            }
        }
        
        public static string ErrorMinimumMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumMaximumWithin", resourceCulture);
            }
        }
        
        public static string ErrorMinimumNomalMaxWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumNomalMaxWithin", resourceCulture);
            }
        }
        
        public static string ErrorMinimumNomalMiniWithin {
            get {
                return ResourceManager.GetString("ErrorMinimumNomalMiniWithin", resourceCulture);
            }
        }
        
        public static string ErrorNomalMaxMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMaxMaximumWithin", resourceCulture);
            }
        }
        
        public static string ErrorNomalMiniMaximumWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMiniMaximumWithin", resourceCulture);
            }
        }
        
        public static string ErrorNomalMiniNomalMaxWithin {
            get {
                return ResourceManager.GetString("ErrorNomalMiniNomalMaxWithin", resourceCulture);
            }
        }
        
        public static string ErrorNoneAutoGen {
            get {
                return ResourceManager.GetString("ErrorNoneAutoGen", resourceCulture);
            }
        }
        
        public static string ErrorNoneClusterAutoGen {
            get {
                return ResourceManager.GetString("ErrorNoneClusterAutoGen", resourceCulture);
            }
        }
        
        public static string ErrorNoneCredential {
            get {
                return ResourceManager.GetString("ErrorNoneCredential", resourceCulture);
            }
        }
        
        public static string ErrorNoneCsv {
            get {
                return ResourceManager.GetString("ErrorNoneCsv", resourceCulture);
            }
        }
        
        public static string ErrorNoneExsistMessage {
            get {
                return ResourceManager.GetString("ErrorNoneExsistMessage", resourceCulture);
            }
        }
        
        public static string ErrorNoneImage {
            get {
                return ResourceManager.GetString("ErrorNoneImage", resourceCulture);
            }
        }
        
        public static string ErrorNoneXml {
            get {
                return ResourceManager.GetString("ErrorNoneXml", resourceCulture);
            }
        }
        
        public static string errorNotApplicantDate {
            get {
                return ResourceManager.GetString("errorNotApplicantDate", resourceCulture);
            }
        }
        
        public static string errorNotApplicantUser {
            get {
                return ResourceManager.GetString("errorNotApplicantUser", resourceCulture);
            }
        }
        
        public static string errorNotApproveDate {
            get {
                return ResourceManager.GetString("errorNotApproveDate", resourceCulture);
            }
        }
        
        public static string errorNotApproveUser {
            get {
                return ResourceManager.GetString("errorNotApproveUser", resourceCulture);
            }
        }
        
        public static string errorNotCreateDate {
            get {
                return ResourceManager.GetString("errorNotCreateDate", resourceCulture);
            }
        }
        
        public static string errorNotCreateUser {
            get {
                return ResourceManager.GetString("errorNotCreateUser", resourceCulture);
            }
        }
        
        public static string errorNotDate {
            get {
                return ResourceManager.GetString("errorNotDate", resourceCulture);
            }
        }
        
        public static string ErrorNotEditableKeypadMode {
            get {
                return ResourceManager.GetString("ErrorNotEditableKeypadMode", resourceCulture);
            }
        }
        
        public static string ErrorNotEntry {
            get {
                return ResourceManager.GetString("ErrorNotEntry", resourceCulture);
            }
        }
        
        public static string errorNotImage {
            get {
                return ResourceManager.GetString("errorNotImage", resourceCulture);
            }
        }
        
        public static string errorNotInspectDate {
            get {
                return ResourceManager.GetString("errorNotInspectDate", resourceCulture);
            }
        }
        
        public static string errorNotInspectUser {
            get {
                return ResourceManager.GetString("errorNotInspectUser", resourceCulture);
            }
        }
        
        public static string errorNotNumberMessage {
            get {
                return ResourceManager.GetString("errorNotNumberMessage", resourceCulture);
            }
        }
        
        public static string errorNotNumberTime {
            get {
                return ResourceManager.GetString("errorNotNumberTime", resourceCulture);
            }
        }
        
        public static string errorNotRemandDate {
            get {
                return ResourceManager.GetString("errorNotRemandDate", resourceCulture);
            }
        }
        
        public static string errorNotSign {
            get {
                return ResourceManager.GetString("errorNotSign", resourceCulture);
            }
        }
        
        public static string errorNotTime {
            get {
                return ResourceManager.GetString("errorNotTime", resourceCulture);
            }
        }
        
        public static string ErrorNotUser {
            get {
                return ResourceManager.GetString("ErrorNotUser", resourceCulture);
            }
        }
        
        public static string errorNumberBelowLengthMessage {
            get {
                return ResourceManager.GetString("errorNumberBelowLengthMessage", resourceCulture);
            }
        }
        
        public static string ErrorNumeric {
            get {
                return ResourceManager.GetString("ErrorNumeric", resourceCulture);
            }
        }
        
        public static string ErrorOccur {
            get {
                return ResourceManager.GetString("ErrorOccur", resourceCulture);
            }
        }
        
        public static string errorOverLengthMessage {
            get {
                return ResourceManager.GetString("errorOverLengthMessage", resourceCulture);
            }
        }
        
        public static string ErrorPdfFileName {
            get {
                return ResourceManager.GetString("ErrorPdfFileName", resourceCulture);
            }
        }
        
        public static string ErrorPdfObject {
            get {
                return ResourceManager.GetString("ErrorPdfObject", resourceCulture);
            }
        }
        
        public static string ErrorPdfPageInfo {
            get {
                return ResourceManager.GetString("ErrorPdfPageInfo", resourceCulture);
            }
        }
        
        public static string ErrorRangeInt {
            get {
                return ResourceManager.GetString("ErrorRangeInt", resourceCulture);
            }
        }
        
        public static string ErrorReferenceClusterMaximum {
            get {
                return ResourceManager.GetString("ErrorReferenceClusterMaximum", resourceCulture);
            }
        }
        
        public static string ErrorReferenceClusterMinimum {
            get {
                return ResourceManager.GetString("ErrorReferenceClusterMinimum", resourceCulture);
            }
        }
        
        public static string ErrorRepEditingOrCompleted {
            get {
                return ResourceManager.GetString("ErrorRepEditingOrCompleted", resourceCulture);
            }
        }
        
        public static string ErrorRequired {
            get {
                return ResourceManager.GetString("ErrorRequired", resourceCulture);
            }
        }
        
        public static string ErrorRoleCreate {
            get {
                return ResourceManager.GetString("ErrorRoleCreate", resourceCulture);
            }
        }
        
        public static string ErrorRoleFolderEdit {
            get {
                return ResourceManager.GetString("ErrorRoleFolderEdit", resourceCulture);
            }
        }
        
        public static string ErrorSelectDefTask {
            get {
                return ResourceManager.GetString("ErrorSelectDefTask", resourceCulture);
            }
        }
        
        public static string ErrorSelectedDef {
            get {
                return ResourceManager.GetString("ErrorSelectedDef", resourceCulture);
            }
        }
        
        public static string ErrorSelectedItem {
            get {
                return ResourceManager.GetString("ErrorSelectedItem", resourceCulture);
            }
        }
        
        public static string ErrorSelectRepTask {
            get {
                return ResourceManager.GetString("ErrorSelectRepTask", resourceCulture);
            }
        }
        
        public static string ErrorSelectRepTask1 {
            get {
                return ResourceManager.GetString("ErrorSelectRepTask1", resourceCulture);
            }
        }
        
        public static string ErrorTime {
            get {
                return ResourceManager.GetString("ErrorTime", resourceCulture);
            }
        }
        
        public static string ErrorTimeFormat {
            get {
                return ResourceManager.GetString("ErrorTimeFormat", resourceCulture);
            }
        }
        
        public static string ErrorTopSortReport {
            get {
                return ResourceManager.GetString("ErrorTopSortReport", resourceCulture);
            }
        }
        
        public static string ErrorUnExsistDef {
            get {
                return ResourceManager.GetString("ErrorUnExsistDef", resourceCulture);
            }
        }
        
        public static string ErrorVerified {
            get {
                return ResourceManager.GetString("ErrorVerified", resourceCulture);
            }
        }
        
        public static string ErrorWrongDefId {
            get {
                return ResourceManager.GetString("ErrorWrongDefId", resourceCulture);
            }
        }
        
        public static string ErrorWrongSheetNo {
            get {
                return ResourceManager.GetString("ErrorWrongSheetNo", resourceCulture);
            }
        }
        
        public static string ErrorXmlElementWrong {
            get {
                return ResourceManager.GetString("ErrorXmlElementWrong", resourceCulture);
            }
        }
        
        public static string ErrorXmlLoad {
            get {
                return ResourceManager.GetString("ErrorXmlLoad", resourceCulture);
            }
        }
        
        public static string ErrorXmlWrong {
            get {
                return ResourceManager.GetString("ErrorXmlWrong", resourceCulture);
            }
        }
        
        public static string eventTriggerCheckMessage {
            get {
                return ResourceManager.GetString("eventTriggerCheckMessage", resourceCulture);
            }
        }
        
        public static string ExactMatchSearch {
            get {
                return ResourceManager.GetString("ExactMatchSearch", resourceCulture);
            }
        }
        
        public static string ExcelLimit {
            get {
                return ResourceManager.GetString("ExcelLimit", resourceCulture);
            }
        }
        
        public static string exclusiveError {
            get {
                return ResourceManager.GetString("exclusiveError", resourceCulture);
            }
        }
        
        public static string ExecuteDatetime {
            get {
                return ResourceManager.GetString("ExecuteDatetime", resourceCulture);
            }
        }
        
        public static string ExecuteDay {
            get {
                return ResourceManager.GetString("ExecuteDay", resourceCulture);
            }
        }
        
        public static string ExecuteMonth {
            get {
                return ResourceManager.GetString("ExecuteMonth", resourceCulture);
            }
        }
        
        public static string ExecuteTime {
            get {
                return ResourceManager.GetString("ExecuteTime", resourceCulture);
            }
        }
        
        public static string ExecuteWeek {
            get {
                return ResourceManager.GetString("ExecuteWeek", resourceCulture);
            }
        }
        
        public static string ExsistLockReport {
            get {
                return ResourceManager.GetString("ExsistLockReport", resourceCulture);
            }
        }
        
        public static string ExternalLinkageSetting {
            get {
                return ResourceManager.GetString("ExternalLinkageSetting", resourceCulture);
            }
        }
        
        public static string ExternalOutputDestinationSetting {
            get {
                return ResourceManager.GetString("ExternalOutputDestinationSetting", resourceCulture);
            }
        }
        
        public static string ExternalOutputLog {
            get {
                return ResourceManager.GetString("ExternalOutputLog", resourceCulture);
            }
        }
        
        public static string ExternalOutputSetting {
            get {
                return ResourceManager.GetString("ExternalOutputSetting", resourceCulture);
            }
        }
        
        public static string ExternalSystemLinkageSettings {
            get {
                return ResourceManager.GetString("ExternalSystemLinkageSettings", resourceCulture);
            }
        }
        
        public static string Failure {
            get {
                return ResourceManager.GetString("Failure", resourceCulture);
            }
        }
        
        public static string FailureCount {
            get {
                return ResourceManager.GetString("FailureCount", resourceCulture);
            }
        }
        
        public static string FailureDataInput {
            get {
                return ResourceManager.GetString("FailureDataInput", resourceCulture);
            }
        }
        
        public static string FdDefaultRoleSetting {
            get {
                return ResourceManager.GetString("FdDefaultRoleSetting", resourceCulture);
            }
        }
        
        public static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        public static string fieldError {
            get {
                return ResourceManager.GetString("fieldError", resourceCulture);
            }
        }
        
        public static string fieldErrorDatetime {
            get {
                return ResourceManager.GetString("fieldErrorDatetime", resourceCulture);
            }
        }
        
        public static string fieldErrorInput {
            get {
                return ResourceManager.GetString("fieldErrorInput", resourceCulture);
            }
        }
        
        public static string fieldErrorNoValue {
            get {
                return ResourceManager.GetString("fieldErrorNoValue", resourceCulture);
            }
        }
        
        public static string fieldErrorNumeric {
            get {
                return ResourceManager.GetString("fieldErrorNumeric", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileClear {
            get {
                return ResourceManager.GetString("FileClear", resourceCulture);
            }
        }
        
        public static string FileFormat {
            get {
                return ResourceManager.GetString("FileFormat", resourceCulture);
            }
        }
        
        public static string fileName {
            get {
                return ResourceManager.GetString("fileName", resourceCulture);
            }
        }
        
        public static string FileNotUploadedMessage {
            get {
                return ResourceManager.GetString("FileNotUploadedMessage", resourceCulture);
            }
        }
        
        public static string fileOpenError {
            get {
                return ResourceManager.GetString("fileOpenError", resourceCulture);
            }
        }
        
        public static string fileReadError {
            get {
                return ResourceManager.GetString("fileReadError", resourceCulture);
            }
        }
        
        public static string FileSelect {
            get {
                return ResourceManager.GetString("FileSelect", resourceCulture);
            }
        }
        
        public static string FileType {
            get {
                return ResourceManager.GetString("FileType", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FilterConditions {
            get {
                return ResourceManager.GetString("FilterConditions", resourceCulture);
            }
        }
        
        public static string FinishReason {
            get {
                return ResourceManager.GetString("FinishReason", resourceCulture);
            }
        }
        
        public static string FirstPage {
            get {
                return ResourceManager.GetString("FirstPage", resourceCulture);
            }
        }
        
        public static string Fix {
            get {
                return ResourceManager.GetString("Fix", resourceCulture);
            }
        }
        
        public static string FolderId {
            get {
                return ResourceManager.GetString("FolderId", resourceCulture);
            }
        }
        
        public static string FollowingDateNotCreateDailyMonthlyReport {
            get {
                return ResourceManager.GetString("FollowingDateNotCreateDailyMonthlyReport", resourceCulture);
            }
        }
        
        public static string FollowingDateNotCreateDailyWeeklyReport {
            get {
                return ResourceManager.GetString("FollowingDateNotCreateDailyWeeklyReport", resourceCulture);
            }
        }
        
        public static string FollowingWeekNotCreateMonthlyReport {
            get {
                return ResourceManager.GetString("FollowingWeekNotCreateMonthlyReport", resourceCulture);
            }
        }
        
        public static string FollowingWeekNotCreateWeeklyReport {
            get {
                return ResourceManager.GetString("FollowingWeekNotCreateWeeklyReport", resourceCulture);
            }
        }
        
        public static string font_size {
            get {
                return ResourceManager.GetString("font_size", resourceCulture);
            }
        }
        
        public static string FontColor {
            get {
                return ResourceManager.GetString("FontColor", resourceCulture);
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string formCannotBeEdited {
            get {
                return ResourceManager.GetString("formCannotBeEdited", resourceCulture);
            }
        }
        
        public static string FreeDrawLicense {
            get {
                return ResourceManager.GetString("FreeDrawLicense", resourceCulture);
            }
        }
        
        public static string FreeDrawText {
            get {
                return ResourceManager.GetString("FreeDrawText", resourceCulture);
            }
        }
        
        public static string Friday {
            get {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }
        
        public static string FromCondiitonBigger {
            get {
                return ResourceManager.GetString("FromCondiitonBigger", resourceCulture);
            }
        }
        
        public static string FromCondiitonEqual {
            get {
                return ResourceManager.GetString("FromCondiitonEqual", resourceCulture);
            }
        }
        
        public static string FromCondiitonEqualBigger {
            get {
                return ResourceManager.GetString("FromCondiitonEqualBigger", resourceCulture);
            }
        }
        
        public static string FromIsScheduledDay {
            get {
                return ResourceManager.GetString("FromIsScheduledDay", resourceCulture);
            }
        }
        
        public static string FromIsScheduledGroup {
            get {
                return ResourceManager.GetString("FromIsScheduledGroup", resourceCulture);
            }
        }
        
        public static string FromIsScheduledUser {
            get {
                return ResourceManager.GetString("FromIsScheduledUser", resourceCulture);
            }
        }
        
        public static string FullOrHarfWhiteSpace {
            get {
                return ResourceManager.GetString("FullOrHarfWhiteSpace", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GoogleCredentialSetting {
            get {
                return ResourceManager.GetString("GoogleCredentialSetting", resourceCulture);
            }
        }
        
        public static string GoogleDrive {
            get {
                return ResourceManager.GetString("GoogleDrive", resourceCulture);
            }
        }
        
        public static string GoogleDriveLinkage {
            get {
                return ResourceManager.GetString("GoogleDriveLinkage", resourceCulture);
            }
        }
        
        public static string GoogleDriveOutputLog {
            get {
                return ResourceManager.GetString("GoogleDriveOutputLog", resourceCulture);
            }
        }
        
        public static string GoogleDriveOutputSetting {
            get {
                return ResourceManager.GetString("GoogleDriveOutputSetting", resourceCulture);
            }
        }
        
        public static string gps_alt {
            get {
                return ResourceManager.GetString("gps_alt", resourceCulture);
            }
        }
        
        public static string gps_lat {
            get {
                return ResourceManager.GetString("gps_lat", resourceCulture);
            }
        }
        
        public static string gps_lon {
            get {
                return ResourceManager.GetString("gps_lon", resourceCulture);
            }
        }
        
        public static string GrammarDeleteMessage {
            get {
                return ResourceManager.GetString("GrammarDeleteMessage", resourceCulture);
            }
        }
        
        public static string GrammarSetting {
            get {
                return ResourceManager.GetString("GrammarSetting", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string group_id {
            get {
                return ResourceManager.GetString("group_id", resourceCulture);
            }
        }
        
        public static string group_id_path {
            get {
                return ResourceManager.GetString("group_id_path", resourceCulture);
            }
        }
        
        public static string group_name {
            get {
                return ResourceManager.GetString("group_name", resourceCulture);
            }
        }
        
        public static string group_name_path {
            get {
                return ResourceManager.GetString("group_name_path", resourceCulture);
            }
        }
        
        public static string group_remarks {
            get {
                return ResourceManager.GetString("group_remarks", resourceCulture);
            }
        }
        
        public static string groupId {
            get {
                return ResourceManager.GetString("groupId", resourceCulture);
            }
        }
        
        public static string groupListHead {
            get {
                return ResourceManager.GetString("groupListHead", resourceCulture);
            }
        }
        
        public static string GroupManagement {
            get {
                return ResourceManager.GetString("GroupManagement", resourceCulture);
            }
        }
        
        public static string GroupRoleSetting {
            get {
                return ResourceManager.GetString("GroupRoleSetting", resourceCulture);
            }
        }
    }
}

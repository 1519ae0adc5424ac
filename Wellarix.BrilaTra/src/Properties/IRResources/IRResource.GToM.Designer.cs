namespace Wellarix.BrilaTra.Properties.IRResources {
    public partial class IRResource {
        
        public static string GroupToApplyIrfdRole {
            get {
                return ResourceManager.GetString("GroupToApplyIrfdRole", resourceCulture);
            }
        }
        
        public static string groupUser {
            get {
                return ResourceManager.GetString("groupUser", resourceCulture);
            }
        }
        
        public static string GroupWeekSchedule {
            get {
                return ResourceManager.GetString("GroupWeekSchedule", resourceCulture);
            }
        }
        
        public static string GuideAudioTag {
            get {
                return ResourceManager.GetString("GuideAudioTag", resourceCulture);
            }
        }
        
        public static string HiddenDisplay {
            get {
                return ResourceManager.GetString("HiddenDisplay", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string holiday_from {
            get {
                return ResourceManager.GetString("holiday_from", resourceCulture);
            }
        }
        
        public static string holiday_name {
            get {
                return ResourceManager.GetString("holiday_name", resourceCulture);
            }
        }
        
        public static string holiday_to {
            get {
                return ResourceManager.GetString("holiday_to", resourceCulture);
            }
        }
        
        public static string HolidayConditionNotCreateDailyMonthlyReport {
            get {
                return ResourceManager.GetString("HolidayConditionNotCreateDailyMonthlyReport", resourceCulture);
            }
        }
        
        public static string HolidayConditionNotCreateDailyWeeklyReport {
            get {
                return ResourceManager.GetString("HolidayConditionNotCreateDailyWeeklyReport", resourceCulture);
            }
        }
        
        public static string HolidayCsvLoad {
            get {
                return ResourceManager.GetString("HolidayCsvLoad", resourceCulture);
            }
        }
        
        public static string HolidayList {
            get {
                return ResourceManager.GetString("HolidayList", resourceCulture);
            }
        }
        
        public static string HolidayView {
            get {
                return ResourceManager.GetString("HolidayView", resourceCulture);
            }
        }
        
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        public static string HubId {
            get {
                return ResourceManager.GetString("HubId", resourceCulture);
            }
        }
        
        public static string HubName {
            get {
                return ResourceManager.GetString("HubName", resourceCulture);
            }
        }
        
        public static string IconError {
            get {
                return ResourceManager.GetString("IconError", resourceCulture);
            }
        }
        
        public static string IconInformation {
            get {
                return ResourceManager.GetString("IconInformation", resourceCulture);
            }
        }
        
        public static string IconWarning {
            get {
                return ResourceManager.GetString("IconWarning", resourceCulture);
            }
        }
        
        public static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        public static string IdentificationCode {
            get {
                return ResourceManager.GetString("IdentificationCode", resourceCulture);
            }
        }
        
        public static string IdentificationForApproval {
            get {
                return ResourceManager.GetString("IdentificationForApproval", resourceCulture);
            }
        }
        
        public static string image_url {
            get {
                return ResourceManager.GetString("image_url", resourceCulture);
            }
        }
        
        public static string ImageFormatError {
            get {
                return ResourceManager.GetString("ImageFormatError", resourceCulture);
            }
        }
        
        public static string ImageLib {
            get {
                return ResourceManager.GetString("ImageLib", resourceCulture);
            }
        }
        
        public static string IncludeImageAndRecordingFile {
            get {
                return ResourceManager.GetString("IncludeImageAndRecordingFile", resourceCulture);
            }
        }
        
        public static string IncludeMixedCaseError {
            get {
                return ResourceManager.GetString("IncludeMixedCaseError", resourceCulture);
            }
        }
        
        public static string IncludeNumbersError {
            get {
                return ResourceManager.GetString("IncludeNumbersError", resourceCulture);
            }
        }
        
        public static string IncludeSymbolsError {
            get {
                return ResourceManager.GetString("IncludeSymbolsError", resourceCulture);
            }
        }
        
        public static string Increment {
            get {
                return ResourceManager.GetString("Increment", resourceCulture);
            }
        }
        
        public static string IndexType {
            get {
                return ResourceManager.GetString("IndexType", resourceCulture);
            }
        }
        
        public static string InEditing {
            get {
                return ResourceManager.GetString("InEditing", resourceCulture);
            }
        }
        
        public static string Infomation {
            get {
                return ResourceManager.GetString("Infomation", resourceCulture);
            }
        }
        
        public static string InheritFromCompletedRep {
            get {
                return ResourceManager.GetString("InheritFromCompletedRep", resourceCulture);
            }
        }
        
        public static string InitInputJudgeSetting {
            get {
                return ResourceManager.GetString("InitInputJudgeSetting", resourceCulture);
            }
        }
        
        public static string InitInputJudgeSettingOff {
            get {
                return ResourceManager.GetString("InitInputJudgeSettingOff", resourceCulture);
            }
        }
        
        public static string InitInputJudgeSettingOn {
            get {
                return ResourceManager.GetString("InitInputJudgeSettingOn", resourceCulture);
            }
        }
        
        public static string InnerImageInfo {
            get {
                return ResourceManager.GetString("InnerImageInfo", resourceCulture);
            }
        }
        
        public static string input_image {
            get {
                return ResourceManager.GetString("input_image", resourceCulture);
            }
        }
        
        public static string input_parameter {
            get {
                return ResourceManager.GetString("input_parameter", resourceCulture);
            }
        }
        
        public static string input_value {
            get {
                return ResourceManager.GetString("input_value", resourceCulture);
            }
        }
        
        public static string InputBaseFolderId {
            get {
                return ResourceManager.GetString("InputBaseFolderId", resourceCulture);
            }
        }
        
        public static string InputHistory {
            get {
                return ResourceManager.GetString("InputHistory", resourceCulture);
            }
        }
        
        public static string InputReport {
            get {
                return ResourceManager.GetString("InputReport", resourceCulture);
            }
        }
        
        public static string InputReportLog {
            get {
                return ResourceManager.GetString("InputReportLog", resourceCulture);
            }
        }
        
        public static string InputReportName {
            get {
                return ResourceManager.GetString("InputReportName", resourceCulture);
            }
        }
        
        public static string InputReportResource_search {
            get {
                return ResourceManager.GetString("InputReportResource-search", resourceCulture);
            }
        }
        
        public static string InputReportResource_WrongPhysicalDeleteMessage {
            get {
                return ResourceManager.GetString("InputReportResource-WrongPhysicalDeleteMessage", resourceCulture);
            }
        }
        
        public static string InputSuccess {
            get {
                return ResourceManager.GetString("InputSuccess", resourceCulture);
            }
        }
        
        public static string InputType {
            get {
                return ResourceManager.GetString("InputType", resourceCulture);
            }
        }
        
        public static string InputTypeChat {
            get {
                return ResourceManager.GetString("InputTypeChat", resourceCulture);
            }
        }
        
        public static string InputTypeReport {
            get {
                return ResourceManager.GetString("InputTypeReport", resourceCulture);
            }
        }
        
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        public static string Inspect {
            get {
                return ResourceManager.GetString("Inspect", resourceCulture);
            }
        }
        
        public static string InspectDate {
            get {
                return ResourceManager.GetString("InspectDate", resourceCulture);
            }
        }
        
        public static string InspectDirect {
            get {
                return ResourceManager.GetString("InspectDirect", resourceCulture);
            }
        }
        
        public static string InspectMail {
            get {
                return ResourceManager.GetString("InspectMail", resourceCulture);
            }
        }
        
        public static string InspectUser {
            get {
                return ResourceManager.GetString("InspectUser", resourceCulture);
            }
        }
        
        public static string InspectWebhook {
            get {
                return ResourceManager.GetString("InspectWebhook", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string InvalidError {
            get {
                return ResourceManager.GetString("InvalidError", resourceCulture);
            }
        }
        
        public static string inValidMessage {
            get {
                return ResourceManager.GetString("inValidMessage", resourceCulture);
            }
        }
        
        public static string InvalidMinMaxCustomizeValuesMessage {
            get {
                return ResourceManager.GetString("InvalidMinMaxCustomizeValuesMessage", resourceCulture);
            }
        }
        
        public static string InValidMobileDisplay {
            get {
                return ResourceManager.GetString("InValidMobileDisplay", resourceCulture);
            }
        }
        
        public static string InValidMobileListDisplayNo {
            get {
                return ResourceManager.GetString("InValidMobileListDisplayNo", resourceCulture);
            }
        }
        
        public static string InvalidPortMessage {
            get {
                return ResourceManager.GetString("InvalidPortMessage", resourceCulture);
            }
        }
        
        public static string InvalidValueMessageFormat {
            get {
                return ResourceManager.GetString("InvalidValueMessageFormat", resourceCulture);
            }
        }
        
        public static string IRepoChatLicense {
            get {
                return ResourceManager.GetString("IRepoChatLicense", resourceCulture);
            }
        }
        
        public static string IRepoLinkLicense {
            get {
                return ResourceManager.GetString("IRepoLinkLicense", resourceCulture);
            }
        }
        
        public static string IReporterAppSetting {
            get {
                return ResourceManager.GetString("IReporterAppSetting", resourceCulture);
            }
        }
        
        public static string IReporterAppSettingDescription {
            get {
                return ResourceManager.GetString("IReporterAppSettingDescription", resourceCulture);
            }
        }
        
        public static string IReporterUser {
            get {
                return ResourceManager.GetString("IReporterUser", resourceCulture);
            }
        }
        
        public static string IRepoScanLimitedLicense {
            get {
                return ResourceManager.GetString("IRepoScanLimitedLicense", resourceCulture);
            }
        }
        
        public static string IRepoWebLicense {
            get {
                return ResourceManager.GetString("IRepoWebLicense", resourceCulture);
            }
        }
        
        public static string IrfdFIle {
            get {
                return ResourceManager.GetString("IrfdFIle", resourceCulture);
            }
        }
        
        public static string IrfdHistory {
            get {
                return ResourceManager.GetString("IrfdHistory", resourceCulture);
            }
        }
        
        public static string IrfdTemplate {
            get {
                return ResourceManager.GetString("IrfdTemplate", resourceCulture);
            }
        }
        
        public static string IrfdTemplateId {
            get {
                return ResourceManager.GetString("IrfdTemplateId", resourceCulture);
            }
        }
        
        public static string IrfdText {
            get {
                return ResourceManager.GetString("IrfdText", resourceCulture);
            }
        }
        
        public static string IsAllOutput {
            get {
                return ResourceManager.GetString("IsAllOutput", resourceCulture);
            }
        }
        
        public static string IsAllRequired {
            get {
                return ResourceManager.GetString("IsAllRequired", resourceCulture);
            }
        }
        
        public static string IsAllRevision {
            get {
                return ResourceManager.GetString("IsAllRevision", resourceCulture);
            }
        }
        
        public static string IsAutoDelete {
            get {
                return ResourceManager.GetString("IsAutoDelete", resourceCulture);
            }
        }
        
        public static string IsAutoGroupSetting {
            get {
                return ResourceManager.GetString("IsAutoGroupSetting", resourceCulture);
            }
        }
        
        public static string IsClusterDetails {
            get {
                return ResourceManager.GetString("IsClusterDetails", resourceCulture);
            }
        }
        
        public static string IsCopyRepLabel {
            get {
                return ResourceManager.GetString("IsCopyRepLabel", resourceCulture);
            }
        }
        
        public static string IsCopyReportLibrary {
            get {
                return ResourceManager.GetString("IsCopyReportLibrary", resourceCulture);
            }
        }
        
        public static string IsDocuShareInterface {
            get {
                return ResourceManager.GetString("IsDocuShareInterface", resourceCulture);
            }
        }
        
        public static string IsEmpty {
            get {
                return ResourceManager.GetString("IsEmpty", resourceCulture);
            }
        }
        
        public static string IsExcelAdd {
            get {
                return ResourceManager.GetString("IsExcelAdd", resourceCulture);
            }
        }
        
        public static string IsKeyboardEnable {
            get {
                return ResourceManager.GetString("IsKeyboardEnable", resourceCulture);
            }
        }
        
        public static string IsLabelUnderSearch {
            get {
                return ResourceManager.GetString("IsLabelUnderSearch", resourceCulture);
            }
        }
        
        public static string IsPdfAdd {
            get {
                return ResourceManager.GetString("IsPdfAdd", resourceCulture);
            }
        }
        
        public static string IsPdfLayerAdd {
            get {
                return ResourceManager.GetString("IsPdfLayerAdd", resourceCulture);
            }
        }
        
        public static string IsPdfOutputSheetSelectNo {
            get {
                return ResourceManager.GetString("IsPdfOutputSheetSelectNo", resourceCulture);
            }
        }
        
        public static string IsReportUpdateType {
            get {
                return ResourceManager.GetString("IsReportUpdateType", resourceCulture);
            }
        }
        
        public static string IsShowResultOnlyError {
            get {
                return ResourceManager.GetString("IsShowResultOnlyError", resourceCulture);
            }
        }
        
        public static string IsSortingForm {
            get {
                return ResourceManager.GetString("IsSortingForm", resourceCulture);
            }
        }
        
        public static string IsUserMode {
            get {
                return ResourceManager.GetString("IsUserMode", resourceCulture);
            }
        }
        
        public static string ItemName {
            get {
                return ResourceManager.GetString("ItemName", resourceCulture);
            }
        }
        
        public static string IWproAttributeName {
            get {
                return ResourceManager.GetString("IWproAttributeName", resourceCulture);
            }
        }
        
        public static string IWproAttributeTemplate {
            get {
                return ResourceManager.GetString("IWproAttributeTemplate", resourceCulture);
            }
        }
        
        public static string IWproAttributeType {
            get {
                return ResourceManager.GetString("IWproAttributeType", resourceCulture);
            }
        }
        
        public static string IWproAttributeValue {
            get {
                return ResourceManager.GetString("IWproAttributeValue", resourceCulture);
            }
        }
        
        public static string IWproCabinetId {
            get {
                return ResourceManager.GetString("IWproCabinetId", resourceCulture);
            }
        }
        
        public static string IWproCustomAttribute {
            get {
                return ResourceManager.GetString("IWproCustomAttribute", resourceCulture);
            }
        }
        
        public static string IWproCustomAttributeSetting {
            get {
                return ResourceManager.GetString("IWproCustomAttributeSetting", resourceCulture);
            }
        }
        
        public static string IWproDrawerIdOrFolderId {
            get {
                return ResourceManager.GetString("IWproDrawerIdOrFolderId", resourceCulture);
            }
        }
        
        public static string IWproDrawerOrFolder {
            get {
                return ResourceManager.GetString("IWproDrawerOrFolder", resourceCulture);
            }
        }
        
        public static string IWproInputBaseFolderId {
            get {
                return ResourceManager.GetString("IWproInputBaseFolderId", resourceCulture);
            }
        }
        
        public static string IWproLinkageLog {
            get {
                return ResourceManager.GetString("IWproLinkageLog", resourceCulture);
            }
        }
        
        public static string IWproLinkageSetting {
            get {
                return ResourceManager.GetString("IWproLinkageSetting", resourceCulture);
            }
        }
        
        public static string IWproOfficeId {
            get {
                return ResourceManager.GetString("IWproOfficeId", resourceCulture);
            }
        }
        
        public static string IWproOutputBaseFolderDetailSetting {
            get {
                return ResourceManager.GetString("IWproOutputBaseFolderDetailSetting", resourceCulture);
            }
        }
        
        public static string IWproOutputBaseFolderSetting {
            get {
                return ResourceManager.GetString("IWproOutputBaseFolderSetting", resourceCulture);
            }
        }
        
        public static string IWproOutputFolder {
            get {
                return ResourceManager.GetString("IWproOutputFolder", resourceCulture);
            }
        }
        
        public static string IWproOutputSetting {
            get {
                return ResourceManager.GetString("IWproOutputSetting", resourceCulture);
            }
        }
        
        public static string JoinedUser {
            get {
                return ResourceManager.GetString("JoinedUser", resourceCulture);
            }
        }
        
        public static string JumpOperatingDef {
            get {
                return ResourceManager.GetString("JumpOperatingDef", resourceCulture);
            }
        }
        
        public static string JumpSlectItemVoiceSetting {
            get {
                return ResourceManager.GetString("JumpSlectItemVoiceSetting", resourceCulture);
            }
        }
        
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        public static string Keyword {
            get {
                return ResourceManager.GetString("Keyword", resourceCulture);
            }
        }
        
        public static string label_back_color {
            get {
                return ResourceManager.GetString("label_back_color", resourceCulture);
            }
        }
        
        public static string label_fore_color {
            get {
                return ResourceManager.GetString("label_fore_color", resourceCulture);
            }
        }
        
        public static string label_icon_id {
            get {
                return ResourceManager.GetString("label_icon_id", resourceCulture);
            }
        }
        
        public static string label_id_path {
            get {
                return ResourceManager.GetString("label_id_path", resourceCulture);
            }
        }
        
        public static string label_name {
            get {
                return ResourceManager.GetString("label_name", resourceCulture);
            }
        }
        
        public static string label_name_path {
            get {
                return ResourceManager.GetString("label_name_path", resourceCulture);
            }
        }
        
        public static string label_remarks {
            get {
                return ResourceManager.GetString("label_remarks", resourceCulture);
            }
        }
        
        public static string LabelBottomLayerMessage {
            get {
                return ResourceManager.GetString("LabelBottomLayerMessage", resourceCulture);
            }
        }
        
        public static string LabelChecked0 {
            get {
                return ResourceManager.GetString("LabelChecked0", resourceCulture);
            }
        }
        
        public static string LabelChecked1 {
            get {
                return ResourceManager.GetString("LabelChecked1", resourceCulture);
            }
        }
        
        public static string LabelChecked2 {
            get {
                return ResourceManager.GetString("LabelChecked2", resourceCulture);
            }
        }
        
        public static string LabelCheckedProparty {
            get {
                return ResourceManager.GetString("LabelCheckedProparty", resourceCulture);
            }
        }
        
        public static string LabelCreateMode0 {
            get {
                return ResourceManager.GetString("LabelCreateMode0", resourceCulture);
            }
        }
        
        public static string LabelCreateMode1 {
            get {
                return ResourceManager.GetString("LabelCreateMode1", resourceCulture);
            }
        }
        
        public static string LabelDefHiddenMode {
            get {
                return ResourceManager.GetString("LabelDefHiddenMode", resourceCulture);
            }
        }
        
        public static string LabelDeleteMessage {
            get {
                return ResourceManager.GetString("LabelDeleteMessage", resourceCulture);
            }
        }
        
        public static string labelDisplayNumber {
            get {
                return ResourceManager.GetString("labelDisplayNumber", resourceCulture);
            }
        }
        
        public static string LabelFunction {
            get {
                return ResourceManager.GetString("LabelFunction", resourceCulture);
            }
        }
        
        public static string labelId {
            get {
                return ResourceManager.GetString("labelId", resourceCulture);
            }
        }
        
        public static string labelIdPath {
            get {
                return ResourceManager.GetString("labelIdPath", resourceCulture);
            }
        }
        
        public static string LabelMode {
            get {
                return ResourceManager.GetString("LabelMode", resourceCulture);
            }
        }
        
        public static string labelName {
            get {
                return ResourceManager.GetString("labelName", resourceCulture);
            }
        }
        
        public static string labelNamePath {
            get {
                return ResourceManager.GetString("labelNamePath", resourceCulture);
            }
        }
        
        public static string LabelNoCreateMessage {
            get {
                return ResourceManager.GetString("LabelNoCreateMessage", resourceCulture);
            }
        }
        
        public static string LabelNoDeleteMessage {
            get {
                return ResourceManager.GetString("LabelNoDeleteMessage", resourceCulture);
            }
        }
        
        public static string LabelNormalMode {
            get {
                return ResourceManager.GetString("LabelNormalMode", resourceCulture);
            }
        }
        
        public static string LabelNoUnderCreateMessage {
            get {
                return ResourceManager.GetString("LabelNoUnderCreateMessage", resourceCulture);
            }
        }
        
        public static string LabelOff {
            get {
                return ResourceManager.GetString("LabelOff", resourceCulture);
            }
        }
        
        public static string LabelOn {
            get {
                return ResourceManager.GetString("LabelOn", resourceCulture);
            }
        }
        
        public static string labelRemark {
            get {
                return ResourceManager.GetString("labelRemark", resourceCulture);
            }
        }
        
        public static string LabelReportHiddenMode {
            get {
                return ResourceManager.GetString("LabelReportHiddenMode", resourceCulture);
            }
        }
        
        public static string LabelRoleLegend01 {
            get {
                return ResourceManager.GetString("LabelRoleLegend01", resourceCulture);
            }
        }
        
        public static string LabelRoleLegend02 {
            get {
                return ResourceManager.GetString("LabelRoleLegend02", resourceCulture);
            }
        }
        
        public static string LabelType {
            get {
                return ResourceManager.GetString("LabelType", resourceCulture);
            }
        }
        
        public static string LastDay {
            get {
                return ResourceManager.GetString("LastDay", resourceCulture);
            }
        }
        
        public static string LastPage {
            get {
                return ResourceManager.GetString("LastPage", resourceCulture);
            }
        }
        
        public static string LastUpdateDate {
            get {
                return ResourceManager.GetString("LastUpdateDate", resourceCulture);
            }
        }
        
        public static string LastUpdateUser {
            get {
                return ResourceManager.GetString("LastUpdateUser", resourceCulture);
            }
        }
        
        public static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        public static string LayerInputValue {
            get {
                return ResourceManager.GetString("LayerInputValue", resourceCulture);
            }
        }
        
        public static string LayerOff {
            get {
                return ResourceManager.GetString("LayerOff", resourceCulture);
            }
        }
        
        public static string LayerOn {
            get {
                return ResourceManager.GetString("LayerOn", resourceCulture);
            }
        }
        
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        public static string LayoutFile {
            get {
                return ResourceManager.GetString("LayoutFile", resourceCulture);
            }
        }
        
        public static string left_position {
            get {
                return ResourceManager.GetString("left_position", resourceCulture);
            }
        }
        
        public static string LibraryCommon {
            get {
                return ResourceManager.GetString("LibraryCommon", resourceCulture);
            }
        }
        
        public static string LibraryFunction {
            get {
                return ResourceManager.GetString("LibraryFunction", resourceCulture);
            }
        }
        
        public static string LibraryLabel {
            get {
                return ResourceManager.GetString("LibraryLabel", resourceCulture);
            }
        }
        
        public static string LibraryLicense {
            get {
                return ResourceManager.GetString("LibraryLicense", resourceCulture);
            }
        }
        
        public static string LibraryMultiFileUploadMessage {
            get {
                return ResourceManager.GetString("LibraryMultiFileUploadMessage", resourceCulture);
            }
        }
        
        public static string LibraryReport {
            get {
                return ResourceManager.GetString("LibraryReport", resourceCulture);
            }
        }
        
        public static string licenceError {
            get {
                return ResourceManager.GetString("licenceError", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string LicenseActivateExpireError {
            get {
                return ResourceManager.GetString("LicenseActivateExpireError", resourceCulture);
            }
        }
        
        public static string LicenseDefinition {
            get {
                return ResourceManager.GetString("LicenseDefinition", resourceCulture);
            }
        }
        
        public static string LicenseDesignerr {
            get {
                return ResourceManager.GetString("LicenseDesignerr", resourceCulture);
            }
        }
        
        public static string LicenseDocument {
            get {
                return ResourceManager.GetString("LicenseDocument", resourceCulture);
            }
        }
        
        public static string LicenseDocumentError {
            get {
                return ResourceManager.GetString("LicenseDocumentError", resourceCulture);
            }
        }
        
        public static string LicenseError {
            get {
                return ResourceManager.GetString("LicenseError", resourceCulture);
            }
        }
        
        public static string LicenseErrorScanditCount {
            get {
                return ResourceManager.GetString("LicenseErrorScanditCount", resourceCulture);
            }
        }
        
        public static string LicenseExcel {
            get {
                return ResourceManager.GetString("LicenseExcel", resourceCulture);
            }
        }
        
        public static string licenseExpirationDateOverError {
            get {
                return ResourceManager.GetString("licenseExpirationDateOverError", resourceCulture);
            }
        }
        
        public static string LicenseExpireOver {
            get {
                return ResourceManager.GetString("LicenseExpireOver", resourceCulture);
            }
        }
        
        public static string LicenseIPad {
            get {
                return ResourceManager.GetString("LicenseIPad", resourceCulture);
            }
        }
        
        public static string LicenseLimitMessage {
            get {
                return ResourceManager.GetString("LicenseLimitMessage", resourceCulture);
            }
        }
        
        public static string LicenseNormal {
            get {
                return ResourceManager.GetString("LicenseNormal", resourceCulture);
            }
        }
        
        public static string LicenseNotExsist {
            get {
                return ResourceManager.GetString("LicenseNotExsist", resourceCulture);
            }
        }
        
        public static string LicenseOff {
            get {
                return ResourceManager.GetString("LicenseOff", resourceCulture);
            }
        }
        
        public static string LicenseOn {
            get {
                return ResourceManager.GetString("LicenseOn", resourceCulture);
            }
        }
        
        public static string LicenseReport {
            get {
                return ResourceManager.GetString("LicenseReport", resourceCulture);
            }
        }
        
        public static string LicenseReportError {
            get {
                return ResourceManager.GetString("LicenseReportError", resourceCulture);
            }
        }
        
        public static string LicenseTab {
            get {
                return ResourceManager.GetString("LicenseTab", resourceCulture);
            }
        }
        
        public static string LicenseUnauthorized1 {
            get {
                return ResourceManager.GetString("LicenseUnauthorized1", resourceCulture);
            }
        }
        
        public static string LicenseUnauthorized2 {
            get {
                return ResourceManager.GetString("LicenseUnauthorized2", resourceCulture);
            }
        }
        
        public static string LicenseUpdate {
            get {
                return ResourceManager.GetString("LicenseUpdate", resourceCulture);
            }
        }
        
        public static string LicenseUser {
            get {
                return ResourceManager.GetString("LicenseUser", resourceCulture);
            }
        }
        
        public static string LifeTime {
            get {
                return ResourceManager.GetString("LifeTime", resourceCulture);
            }
        }
        
        public static string LimitError {
            get {
                return ResourceManager.GetString("LimitError", resourceCulture);
            }
        }
        
        public static string LimitErrorMessage {
            get {
                return ResourceManager.GetString("LimitErrorMessage", resourceCulture);
            }
        }
        
        public static string LimitOverCsv {
            get {
                return ResourceManager.GetString("LimitOverCsv", resourceCulture);
            }
        }
        
        public static string LimitOverCsvImage {
            get {
                return ResourceManager.GetString("LimitOverCsvImage", resourceCulture);
            }
        }
        
        public static string LimitOverExcel {
            get {
                return ResourceManager.GetString("LimitOverExcel", resourceCulture);
            }
        }
        
        public static string LimitOverPdf {
            get {
                return ResourceManager.GetString("LimitOverPdf", resourceCulture);
            }
        }
        
        public static string LineColor {
            get {
                return ResourceManager.GetString("LineColor", resourceCulture);
            }
        }
        
        public static string LinkageLog {
            get {
                return ResourceManager.GetString("LinkageLog", resourceCulture);
            }
        }
        
        public static string LinkageProjectSelect {
            get {
                return ResourceManager.GetString("LinkageProjectSelect", resourceCulture);
            }
        }
        
        public static string Linked {
            get {
                return ResourceManager.GetString("Linked", resourceCulture);
            }
        }
        
        public static string LinkedFile {
            get {
                return ResourceManager.GetString("LinkedFile", resourceCulture);
            }
        }
        
        public static string LinkedFolder {
            get {
                return ResourceManager.GetString("LinkedFolder", resourceCulture);
            }
        }
        
        public static string LinkFailure {
            get {
                return ResourceManager.GetString("LinkFailure", resourceCulture);
            }
        }
        
        public static string LinkRetrying {
            get {
                return ResourceManager.GetString("LinkRetrying", resourceCulture);
            }
        }
        
        public static string LinkSuccess {
            get {
                return ResourceManager.GetString("LinkSuccess", resourceCulture);
            }
        }
        
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        public static string LocationInfo {
            get {
                return ResourceManager.GetString("LocationInfo", resourceCulture);
            }
        }
        
        public static string lock_date {
            get {
                return ResourceManager.GetString("lock_date", resourceCulture);
            }
        }
        
        public static string lock_user_id {
            get {
                return ResourceManager.GetString("lock_user_id", resourceCulture);
            }
        }
        
        public static string lock_user_name {
            get {
                return ResourceManager.GetString("lock_user_name", resourceCulture);
            }
        }
        
        public static string LockDate {
            get {
                return ResourceManager.GetString("LockDate", resourceCulture);
            }
        }
        
        public static string Locked {
            get {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }
        
        public static string LockListSearch {
            get {
                return ResourceManager.GetString("LockListSearch", resourceCulture);
            }
        }
        
        public static string LockManagement {
            get {
                return ResourceManager.GetString("LockManagement", resourceCulture);
            }
        }
        
        public static string LockMessage {
            get {
                return ResourceManager.GetString("LockMessage", resourceCulture);
            }
        }
        
        public static string LockRepleceString {
            get {
                return ResourceManager.GetString("LockRepleceString", resourceCulture);
            }
        }
        
        public static string LockTerm {
            get {
                return ResourceManager.GetString("LockTerm", resourceCulture);
            }
        }
        
        public static string LockUser {
            get {
                return ResourceManager.GetString("LockUser", resourceCulture);
            }
        }
        
        public static string LoggedIn {
            get {
                return ResourceManager.GetString("LoggedIn", resourceCulture);
            }
        }
        
        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        public static string login_user {
            get {
                return ResourceManager.GetString("login_user", resourceCulture);
            }
        }
        
        public static string LoginAuthError {
            get {
                return ResourceManager.GetString("LoginAuthError", resourceCulture);
            }
        }
        
        public static string LoginError {
            get {
                return ResourceManager.GetString("LoginError", resourceCulture);
            }
        }
        
        public static string LoginLockError {
            get {
                return ResourceManager.GetString("LoginLockError", resourceCulture);
            }
        }
        
        public static string LoginLog {
            get {
                return ResourceManager.GetString("LoginLog", resourceCulture);
            }
        }
        
        public static string LoginSuccess {
            get {
                return ResourceManager.GetString("LoginSuccess", resourceCulture);
            }
        }
        
        public static string LoginTerminalApplyError {
            get {
                return ResourceManager.GetString("LoginTerminalApplyError", resourceCulture);
            }
        }
        
        public static string LoginTerminalApproveError {
            get {
                return ResourceManager.GetString("LoginTerminalApproveError", resourceCulture);
            }
        }
        
        public static string loginUserId {
            get {
                return ResourceManager.GetString("loginUserId", resourceCulture);
            }
        }
        
        public static string LoginVersionError {
            get {
                return ResourceManager.GetString("LoginVersionError", resourceCulture);
            }
        }
        
        public static string LogoImage {
            get {
                return ResourceManager.GetString("LogoImage", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string LogoutTimeout {
            get {
                return ResourceManager.GetString("LogoutTimeout", resourceCulture);
            }
        }
        
        public static string LogRefer {
            get {
                return ResourceManager.GetString("LogRefer", resourceCulture);
            }
        }
        
        public static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        public static string mail {
            get {
                return ResourceManager.GetString("mail", resourceCulture);
            }
        }
        
        public static string MailAddress {
            get {
                return ResourceManager.GetString("MailAddress", resourceCulture);
            }
        }
        
        public static string mailErrorMessage {
            get {
                return ResourceManager.GetString("mailErrorMessage", resourceCulture);
            }
        }
    }
}

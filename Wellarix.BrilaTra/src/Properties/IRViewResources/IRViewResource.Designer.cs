namespace Wellarix.BrilaTra.Properties.IRViewResources {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta de segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo ResX e execute ResGen novamente
    // com a opção /str ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class IRViewResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal IRViewResource() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Wellarix.BrilaTra.Properties.IRViewResources.IRViewResource", typeof(IRViewResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam esta classe de recurso de tipo de alta de segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _default {
            get {
                return ResourceManager.GetString("default", resourceCulture);
            }
        }
        
        public static string AccountLogOn_title {
            get {
                return ResourceManager.GetString("AccountLogOn-title", resourceCulture);
            }
        }
        
        public static string add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        
        public static string addItem {
            get {
                return ResourceManager.GetString("addItem", resourceCulture);
            }
        }
        
        public static string applicant {
            get {
                return ResourceManager.GetString("applicant", resourceCulture);
            }
        }
        
        public static string applicantComment {
            get {
                return ResourceManager.GetString("applicantComment", resourceCulture);
            }
        }
        
        public static string applicantDate {
            get {
                return ResourceManager.GetString("applicantDate", resourceCulture);
            }
        }
        
        public static string applicantName {
            get {
                return ResourceManager.GetString("applicantName", resourceCulture);
            }
        }
        
        public static string applicantUser {
            get {
                return ResourceManager.GetString("applicantUser", resourceCulture);
            }
        }
        
        public static string apply {
            get {
                return ResourceManager.GetString("apply", resourceCulture);
            }
        }
        
        public static string apply_mail {
            get {
                return ResourceManager.GetString("apply_mail", resourceCulture);
            }
        }
        
        public static string approve_mail {
            get {
                return ResourceManager.GetString("approve_mail", resourceCulture);
            }
        }
        
        public static string approveCheckMessage {
            get {
                return ResourceManager.GetString("approveCheckMessage", resourceCulture);
            }
        }
        
        public static string approveDate {
            get {
                return ResourceManager.GetString("approveDate", resourceCulture);
            }
        }
        
        public static string approveDialog {
            get {
                return ResourceManager.GetString("approveDialog", resourceCulture);
            }
        }
        
        public static string approveMailTemplate {
            get {
                return ResourceManager.GetString("approveMailTemplate", resourceCulture);
            }
        }
        
        public static string approveName {
            get {
                return ResourceManager.GetString("approveName", resourceCulture);
            }
        }
        
        public static string approveSheet {
            get {
                return ResourceManager.GetString("approveSheet", resourceCulture);
            }
        }
        
        public static string approveTerm {
            get {
                return ResourceManager.GetString("approveTerm", resourceCulture);
            }
        }
        
        public static string approveTop {
            get {
                return ResourceManager.GetString("approveTop", resourceCulture);
            }
        }
        
        public static string approveUser {
            get {
                return ResourceManager.GetString("approveUser", resourceCulture);
            }
        }
        
        public static string AutoGenerate_allUnChecked {
            get {
                return ResourceManager.GetString("AutoGenerate-allUnChecked", resourceCulture);
            }
        }
        
        public static string AutoGenerateConfirm_ok {
            get {
                return ResourceManager.GetString("AutoGenerateConfirm-ok", resourceCulture);
            }
        }
        
        public static string AutoGenerateConfirm_viewTitle {
            get {
                return ResourceManager.GetString("AutoGenerateConfirm-viewTitle", resourceCulture);
            }
        }
        
        public static string AutoGenerateConfitm_backIndex {
            get {
                return ResourceManager.GetString("AutoGenerateConfitm-backIndex", resourceCulture);
            }
        }
        
        public static string AutoGenerateFileSelect_viewTitle {
            get {
                return ResourceManager.GetString("AutoGenerateFileSelect-viewTitle", resourceCulture);
            }
        }
        
        public static string autoGenerateFunction {
            get {
                return ResourceManager.GetString("autoGenerateFunction", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndex_downloadCsv {
            get {
                return ResourceManager.GetString("AutoGenerateIndex-downloadCsv", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndex_notSelectMessage {
            get {
                return ResourceManager.GetString("AutoGenerateIndex-notSelectMessage", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndex_title {
            get {
                return ResourceManager.GetString("AutoGenerateIndex-title", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndexList_autoGenField {
            get {
                return ResourceManager.GetString("AutoGenerateIndexList-autoGenField", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndexList_entryDateField {
            get {
                return ResourceManager.GetString("AutoGenerateIndexList-entryDateField", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndexList_reportNameField {
            get {
                return ResourceManager.GetString("AutoGenerateIndexList-reportNameField", resourceCulture);
            }
        }
        
        public static string AutoGenerateIndexList_updateDateField {
            get {
                return ResourceManager.GetString("AutoGenerateIndexList-updateDateField", resourceCulture);
            }
        }
        
        public static string autoGenField {
            get {
                return ResourceManager.GetString("autoGenField", resourceCulture);
            }
        }
        
        public static string autoLabel {
            get {
                return ResourceManager.GetString("autoLabel", resourceCulture);
            }
        }
        
        public static string autoLabelField {
            get {
                return ResourceManager.GetString("autoLabelField", resourceCulture);
            }
        }
        
        public static string autoLabelTitle {
            get {
                return ResourceManager.GetString("autoLabelTitle", resourceCulture);
            }
        }
        
        public static string backIndexList {
            get {
                return ResourceManager.GetString("backIndexList", resourceCulture);
            }
        }
        
        public static string basicInformation {
            get {
                return ResourceManager.GetString("basicInformation", resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", resourceCulture);
            }
        }
        
        public static string cancelLabel {
            get {
                return ResourceManager.GetString("cancelLabel", resourceCulture);
            }
        }
        
        public static string change {
            get {
                return ResourceManager.GetString("change", resourceCulture);
            }
        }
        
        public static string change_mail {
            get {
                return ResourceManager.GetString("change_mail", resourceCulture);
            }
        }
        
        public static string cluster {
            get {
                return ResourceManager.GetString("cluster", resourceCulture);
            }
        }
        
        public static string clusterField {
            get {
                return ResourceManager.GetString("clusterField", resourceCulture);
            }
        }
        
        public static string clusterInfomation {
            get {
                return ResourceManager.GetString("clusterInfomation", resourceCulture);
            }
        }
        
        public static string clusterName {
            get {
                return ResourceManager.GetString("clusterName", resourceCulture);
            }
        }
        
        public static string clusterNameField {
            get {
                return ResourceManager.GetString("clusterNameField", resourceCulture);
            }
        }
        
        public static string clusterParameter {
            get {
                return ResourceManager.GetString("clusterParameter", resourceCulture);
            }
        }
        
        public static string clusterparameter1 {
            get {
                return ResourceManager.GetString("clusterparameter1", resourceCulture);
            }
        }
        
        public static string clusterParameterField {
            get {
                return ResourceManager.GetString("clusterParameterField", resourceCulture);
            }
        }
        
        public static string clusters {
            get {
                return ResourceManager.GetString("clusters", resourceCulture);
            }
        }
        
        public static string clusterType {
            get {
                return ResourceManager.GetString("clusterType", resourceCulture);
            }
        }
        
        public static string clusterTypeField {
            get {
                return ResourceManager.GetString("clusterTypeField", resourceCulture);
            }
        }
        
        public static string comIndex {
            get {
                return ResourceManager.GetString("comIndex", resourceCulture);
            }
        }
        
        public static string comKey {
            get {
                return ResourceManager.GetString("comKey", resourceCulture);
            }
        }
        
        public static string comLocale {
            get {
                return ResourceManager.GetString("comLocale", resourceCulture);
            }
        }
        
        public static string comment {
            get {
                return ResourceManager.GetString("comment", resourceCulture);
            }
        }
        
        public static string comName {
            get {
                return ResourceManager.GetString("comName", resourceCulture);
            }
        }
        
        public static string complete {
            get {
                return ResourceManager.GetString("complete", resourceCulture);
            }
        }
        
        public static string comValue {
            get {
                return ResourceManager.GetString("comValue", resourceCulture);
            }
        }
        
        public static string copy {
            get {
                return ResourceManager.GetString("copy", resourceCulture);
            }
        }
        
        public static string copyFailureMessage {
            get {
                return ResourceManager.GetString("copyFailureMessage", resourceCulture);
            }
        }
        
        public static string copyMessage {
            get {
                return ResourceManager.GetString("copyMessage", resourceCulture);
            }
        }
        
        public static string create {
            get {
                return ResourceManager.GetString("create", resourceCulture);
            }
        }
        
        public static string createDate {
            get {
                return ResourceManager.GetString("createDate", resourceCulture);
            }
        }
        
        public static string createUser {
            get {
                return ResourceManager.GetString("createUser", resourceCulture);
            }
        }
        
        public static string csvSearch {
            get {
                return ResourceManager.GetString("csvSearch", resourceCulture);
            }
        }
        
        public static string currentGroup {
            get {
                return ResourceManager.GetString("currentGroup", resourceCulture);
            }
        }
        
        public static string currentLabel {
            get {
                return ResourceManager.GetString("currentLabel", resourceCulture);
            }
        }
        
        public static string currentRoleGroup {
            get {
                return ResourceManager.GetString("currentRoleGroup", resourceCulture);
            }
        }
        
        public static string dataInput {
            get {
                return ResourceManager.GetString("dataInput", resourceCulture);
            }
        }
        
        public static string DataOutput_allUnChecked {
            get {
                return ResourceManager.GetString("DataOutput-allUnChecked", resourceCulture);
            }
        }
        
        public static string DataOutputConfirm_backIndex {
            get {
                return ResourceManager.GetString("DataOutputConfirm-backIndex", resourceCulture);
            }
        }
        
        public static string DataOutputConfirm_outputCsv {
            get {
                return ResourceManager.GetString("DataOutputConfirm-outputCsv", resourceCulture);
            }
        }
        
        public static string DataOutputConfirm_viewTitle {
            get {
                return ResourceManager.GetString("DataOutputConfirm-viewTitle", resourceCulture);
            }
        }
        
        public static string DataOutputDetails_backIndex {
            get {
                return ResourceManager.GetString("DataOutputDetails-backIndex", resourceCulture);
            }
        }
        
        public static string DataOutputDetails_viewTitle {
            get {
                return ResourceManager.GetString("DataOutputDetails-viewTitle", resourceCulture);
            }
        }
        
        public static string dataOutputFunction {
            get {
                return ResourceManager.GetString("dataOutputFunction", resourceCulture);
            }
        }
        
        public static string DataOutputIndex_notSelectMessage {
            get {
                return ResourceManager.GetString("DataOutputIndex-notSelectMessage", resourceCulture);
            }
        }
        
        public static string DataOutputIndex_title {
            get {
                return ResourceManager.GetString("DataOutputIndex-title", resourceCulture);
            }
        }
        
        public static string DataOutputIndexList_reportNameField {
            get {
                return ResourceManager.GetString("DataOutputIndexList-reportNameField", resourceCulture);
            }
        }
        
        public static string DataOutputRepIndex_backIndex {
            get {
                return ResourceManager.GetString("DataOutputRepIndex-backIndex", resourceCulture);
            }
        }
        
        public static string DataOutputRepIndex_noCsvErrorMessage {
            get {
                return ResourceManager.GetString("DataOutputRepIndex-noCsvErrorMessage", resourceCulture);
            }
        }
        
        public static string DataOutputRepIndex_ouputCsv {
            get {
                return ResourceManager.GetString("DataOutputRepIndex-ouputCsv", resourceCulture);
            }
        }
        
        public static string DataOutputRepIndex_title {
            get {
                return ResourceManager.GetString("DataOutputRepIndex-title", resourceCulture);
            }
        }
        
        public static string dateTime {
            get {
                return ResourceManager.GetString("dateTime", resourceCulture);
            }
        }
        
        public static string define {
            get {
                return ResourceManager.GetString("define", resourceCulture);
            }
        }
        
        public static string defines {
            get {
                return ResourceManager.GetString("defines", resourceCulture);
            }
        }
        
        public static string defName {
            get {
                return ResourceManager.GetString("defName", resourceCulture);
            }
        }
        
        public static string DefReportDetails_viewTitle {
            get {
                return ResourceManager.GetString("DefReportDetails-viewTitle", resourceCulture);
            }
        }
        
        public static string DefReportDetailsSheet_clusterNameField {
            get {
                return ResourceManager.GetString("DefReportDetailsSheet-clusterNameField", resourceCulture);
            }
        }
        
        public static string DefReportDetailsSheet_clusterTypeField {
            get {
                return ResourceManager.GetString("DefReportDetailsSheet-clusterTypeField", resourceCulture);
            }
        }
        
        public static string DefReportDetailsTop_search {
            get {
                return ResourceManager.GetString("DefReportDetailsTop-search", resourceCulture);
            }
        }
        
        public static string defReportFunction {
            get {
                return ResourceManager.GetString("defReportFunction", resourceCulture);
            }
        }
        
        public static string DefReportIndex_csv {
            get {
                return ResourceManager.GetString("DefReportIndex-csv", resourceCulture);
            }
        }
        
        public static string DefReportIndex_noCsvErrorMessage {
            get {
                return ResourceManager.GetString("DefReportIndex-noCsvErrorMessage", resourceCulture);
            }
        }
        
        public static string DefReportIndex_physicalDeleteCheckMessage {
            get {
                return ResourceManager.GetString("DefReportIndex-physicalDeleteCheckMessage", resourceCulture);
            }
        }
        
        public static string DefReportIndex_requestDelete {
            get {
                return ResourceManager.GetString("DefReportIndex-requestDelete", resourceCulture);
            }
        }
        
        public static string DefReportIndex_selectPhysicalDeleteReportMessage {
            get {
                return ResourceManager.GetString("DefReportIndex-selectPhysicalDeleteReportMessage", resourceCulture);
            }
        }
        
        public static string DefReportIndex_selectUnDeleteReportMessage {
            get {
                return ResourceManager.GetString("DefReportIndex-selectUnDeleteReportMessage", resourceCulture);
            }
        }
        
        public static string DefReportIndex_title {
            get {
                return ResourceManager.GetString("DefReportIndex-title", resourceCulture);
            }
        }
        
        public static string DefReportIndex_unDeleteCheckMessage {
            get {
                return ResourceManager.GetString("DefReportIndex-unDeleteCheckMessage", resourceCulture);
            }
        }
        
        public static string DefReportIndexList_reportNameField {
            get {
                return ResourceManager.GetString("DefReportIndexList-reportNameField", resourceCulture);
            }
        }
        
        public static string defRole {
            get {
                return ResourceManager.GetString("defRole", resourceCulture);
            }
        }
        
        public static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        
        public static string deleteCheckMessage {
            get {
                return ResourceManager.GetString("deleteCheckMessage", resourceCulture);
            }
        }
        
        public static string deleteCommonKeyMessage {
            get {
                return ResourceManager.GetString("deleteCommonKeyMessage", resourceCulture);
            }
        }
        
        public static string deleteConfirmMessage {
            get {
                return ResourceManager.GetString("deleteConfirmMessage", resourceCulture);
            }
        }
        
        public static string deleteGroupMessage {
            get {
                return ResourceManager.GetString("deleteGroupMessage", resourceCulture);
            }
        }
        
        public static string deleteMailMessage {
            get {
                return ResourceManager.GetString("deleteMailMessage", resourceCulture);
            }
        }
        
        public static string deleteMessage {
            get {
                return ResourceManager.GetString("deleteMessage", resourceCulture);
            }
        }
        
        public static string deleteReportMessage {
            get {
                return ResourceManager.GetString("deleteReportMessage", resourceCulture);
            }
        }
        
        public static string deleteTerminalMessage {
            get {
                return ResourceManager.GetString("deleteTerminalMessage", resourceCulture);
            }
        }
        
        public static string deleteUserMessage {
            get {
                return ResourceManager.GetString("deleteUserMessage", resourceCulture);
            }
        }
        
        public static string downloadExcel {
            get {
                return ResourceManager.GetString("downloadExcel", resourceCulture);
            }
        }
        
        public static string downloadPdf {
            get {
                return ResourceManager.GetString("downloadPdf", resourceCulture);
            }
        }
        
        public static string downloadSimpleCsv {
            get {
                return ResourceManager.GetString("downloadSimpleCsv", resourceCulture);
            }
        }
        
        public static string downloadXdw {
            get {
                return ResourceManager.GetString("downloadXdw", resourceCulture);
            }
        }
        
        public static string downloadXml {
            get {
                return ResourceManager.GetString("downloadXml", resourceCulture);
            }
        }
        
        public static string edit {
            get {
                return ResourceManager.GetString("edit", resourceCulture);
            }
        }
        
        public static string edit0 {
            get {
                return ResourceManager.GetString("edit0", resourceCulture);
            }
        }
        
        public static string edit1 {
            get {
                return ResourceManager.GetString("edit1", resourceCulture);
            }
        }
        
        public static string edit2 {
            get {
                return ResourceManager.GetString("edit2", resourceCulture);
            }
        }
        
        public static string edit4 {
            get {
                return ResourceManager.GetString("edit4", resourceCulture);
            }
        }
        
        public static string editStatus {
            get {
                return ResourceManager.GetString("editStatus", resourceCulture);
            }
        }
        
        public static string editUser {
            get {
                return ResourceManager.GetString("editUser", resourceCulture);
            }
        }
        
        public static string entryDate {
            get {
                return ResourceManager.GetString("entryDate", resourceCulture);
            }
        }
        
        public static string entryDateField {
            get {
                return ResourceManager.GetString("entryDateField", resourceCulture);
            }
        }
        
        public static string entryUpload {
            get {
                return ResourceManager.GetString("entryUpload", resourceCulture);
            }
        }
        
        public static string entryUser {
            get {
                return ResourceManager.GetString("entryUser", resourceCulture);
            }
        }
        
        public static string entryUserField {
            get {
                return ResourceManager.GetString("entryUserField", resourceCulture);
            }
        }
        
        public static string excel {
            get {
                return ResourceManager.GetString("excel", resourceCulture);
            }
        }
        
        public static string existApproveRoleMessage {
            get {
                return ResourceManager.GetString("existApproveRoleMessage", resourceCulture);
            }
        }
        
        public static string existDeleteNoRoleMessage {
            get {
                return ResourceManager.GetString("existDeleteNoRoleMessage", resourceCulture);
            }
        }
        
        public static string existLockedReportMessage {
            get {
                return ResourceManager.GetString("existLockedReportMessage", resourceCulture);
            }
        }
        
        public static string existUpdateNoRoleMessage {
            get {
                return ResourceManager.GetString("existUpdateNoRoleMessage", resourceCulture);
            }
        }
        
        public static string exit {
            get {
                return ResourceManager.GetString("exit", resourceCulture);
            }
        }
        
        public static string exsistLockReport {
            get {
                return ResourceManager.GetString("exsistLockReport", resourceCulture);
            }
        }
        
        public static string file {
            get {
                return ResourceManager.GetString("file", resourceCulture);
            }
        }
        
        public static string fileName {
            get {
                return ResourceManager.GetString("fileName", resourceCulture);
            }
        }
        
        public static string fix {
            get {
                return ResourceManager.GetString("fix", resourceCulture);
            }
        }
        
        public static string fixLabel {
            get {
                return ResourceManager.GetString("fixLabel", resourceCulture);
            }
        }
        
        public static string group {
            get {
                return ResourceManager.GetString("group", resourceCulture);
            }
        }
        
        public static string groupName {
            get {
                return ResourceManager.GetString("groupName", resourceCulture);
            }
        }
        
        public static string groupRole {
            get {
                return ResourceManager.GetString("groupRole", resourceCulture);
            }
        }
        
        public static string groupUser {
            get {
                return ResourceManager.GetString("groupUser", resourceCulture);
            }
        }
        
        public static string headerTitle {
            get {
                return ResourceManager.GetString("headerTitle", resourceCulture);
            }
        }
        
        public static string icon {
            get {
                return ResourceManager.GetString("icon", resourceCulture);
            }
        }
        
        public static string iconField {
            get {
                return ResourceManager.GetString("iconField", resourceCulture);
            }
        }
        
        public static string id {
            get {
                return ResourceManager.GetString("id", resourceCulture);
            }
        }
        
        public static string input {
            get {
                return ResourceManager.GetString("input", resourceCulture);
            }
        }
        
        public static string InputReportDetails_remandCheckMessage {
            get {
                return ResourceManager.GetString("InputReportDetails-remandCheckMessage", resourceCulture);
            }
        }
        
        public static string InputReportDetails_viewTitle {
            get {
                return ResourceManager.GetString("InputReportDetails-viewTitle", resourceCulture);
            }
        }
        
        public static string InputReportDetailsSheet_edit4 {
            get {
                return ResourceManager.GetString("InputReportDetailsSheet-edit4", resourceCulture);
            }
        }
        
        public static string InputReportDetailsTop_approveState {
            get {
                return ResourceManager.GetString("InputReportDetailsTop-approveState", resourceCulture);
            }
        }
        
        public static string InputReportDetailsTop_csv {
            get {
                return ResourceManager.GetString("InputReportDetailsTop-csv", resourceCulture);
            }
        }
        
        public static string InputReportDetailsTop_downloadCsv {
            get {
                return ResourceManager.GetString("InputReportDetailsTop-downloadCsv", resourceCulture);
            }
        }
        
        public static string InputReportEditTop_approveState {
            get {
                return ResourceManager.GetString("InputReportEditTop-approveState", resourceCulture);
            }
        }
        
        public static string inputReportFunction {
            get {
                return ResourceManager.GetString("inputReportFunction", resourceCulture);
            }
        }
        
        public static string InputReportIndex_physicalDeleteCheckMessage {
            get {
                return ResourceManager.GetString("InputReportIndex-physicalDeleteCheckMessage", resourceCulture);
            }
        }
        
        public static string InputReportIndex_remandCheckMessage {
            get {
                return ResourceManager.GetString("InputReportIndex-remandCheckMessage", resourceCulture);
            }
        }
        
        public static string InputReportIndex_selectPhysicalDeleteReportMessage {
            get {
                return ResourceManager.GetString("InputReportIndex-selectPhysicalDeleteReportMessage", resourceCulture);
            }
        }
        
        public static string InputReportIndex_selectUnDeleteReportMessage {
            get {
                return ResourceManager.GetString("InputReportIndex-selectUnDeleteReportMessage", resourceCulture);
            }
        }
        
        public static string InputReportIndex_unDeleteCheckMessage {
            get {
                return ResourceManager.GetString("InputReportIndex-unDeleteCheckMessage", resourceCulture);
            }
        }
        
        public static string inputRole {
            get {
                return ResourceManager.GetString("inputRole", resourceCulture);
            }
        }
        
        public static string inputValue {
            get {
                return ResourceManager.GetString("inputValue", resourceCulture);
            }
        }
        
        public static string inspect {
            get {
                return ResourceManager.GetString("inspect", resourceCulture);
            }
        }
        
        public static string inspectDate {
            get {
                return ResourceManager.GetString("inspectDate", resourceCulture);
            }
        }
        
        public static string inspectUser {
            get {
                return ResourceManager.GetString("inspectUser", resourceCulture);
            }
        }
        
        public static string isComplete {
            get {
                return ResourceManager.GetString("isComplete", resourceCulture);
            }
        }
        
        public static string itemName {
            get {
                return ResourceManager.GetString("itemName", resourceCulture);
            }
        }
        
        public static string label {
            get {
                return ResourceManager.GetString("label", resourceCulture);
            }
        }
        
        public static string LabelCreate_parentLabelField {
            get {
                return ResourceManager.GetString("LabelCreate-parentLabelField", resourceCulture);
            }
        }
        
        public static string LabelCreate_viewTitle {
            get {
                return ResourceManager.GetString("LabelCreate-viewTitle", resourceCulture);
            }
        }
        
        public static string LabelCreate_viewTitleAuto {
            get {
                return ResourceManager.GetString("LabelCreate-viewTitleAuto", resourceCulture);
            }
        }
        
        public static string LabelDetails_requestDelete {
            get {
                return ResourceManager.GetString("LabelDetails-requestDelete", resourceCulture);
            }
        }
        
        public static string LabelEdit_parentLabelField {
            get {
                return ResourceManager.GetString("LabelEdit-parentLabelField", resourceCulture);
            }
        }
        
        public static string LabelEdit_viewTitle {
            get {
                return ResourceManager.GetString("LabelEdit-viewTitle", resourceCulture);
            }
        }
        
        public static string LabelEdit_viewTitleAuto {
            get {
                return ResourceManager.GetString("LabelEdit-viewTitleAuto", resourceCulture);
            }
        }
        
        public static string labelField {
            get {
                return ResourceManager.GetString("labelField", resourceCulture);
            }
        }
        
        public static string labelIdField {
            get {
                return ResourceManager.GetString("labelIdField", resourceCulture);
            }
        }
        
        public static string LabelIndex_input {
            get {
                return ResourceManager.GetString("LabelIndex-input", resourceCulture);
            }
        }
        
        public static string LabelIndex_viewTitle {
            get {
                return ResourceManager.GetString("LabelIndex-viewTitle", resourceCulture);
            }
        }
        
        public static string LabelIndexList_define {
            get {
                return ResourceManager.GetString("LabelIndexList-define", resourceCulture);
            }
        }
        
        public static string LabelIndexList_input {
            get {
                return ResourceManager.GetString("LabelIndexList-input", resourceCulture);
            }
        }
        
        public static string LabelIndexList_viewTitle {
            get {
                return ResourceManager.GetString("LabelIndexList-viewTitle", resourceCulture);
            }
        }
        
        public static string labelManagerFunction {
            get {
                return ResourceManager.GetString("labelManagerFunction", resourceCulture);
            }
        }
        
        public static string labelNameField {
            get {
                return ResourceManager.GetString("labelNameField", resourceCulture);
            }
        }
        
        public static string labelSetting {
            get {
                return ResourceManager.GetString("labelSetting", resourceCulture);
            }
        }
        
        public static string labelTitle {
            get {
                return ResourceManager.GetString("labelTitle", resourceCulture);
            }
        }
        
        public static string lastUpdateDate {
            get {
                return ResourceManager.GetString("lastUpdateDate", resourceCulture);
            }
        }
        
        public static string lastUpdateUser {
            get {
                return ResourceManager.GetString("lastUpdateUser", resourceCulture);
            }
        }
        
        public static string legendAutoGen {
            get {
                return ResourceManager.GetString("legendAutoGen", resourceCulture);
            }
        }
        
        public static string locked {
            get {
                return ResourceManager.GetString("locked", resourceCulture);
            }
        }
        
        public static string lockMessage {
            get {
                return ResourceManager.GetString("lockMessage", resourceCulture);
            }
        }
        
        public static string logIn {
            get {
                return ResourceManager.GetString("logIn", resourceCulture);
            }
        }
        
        public static string loginButtonLabel {
            get {
                return ResourceManager.GetString("loginButtonLabel", resourceCulture);
            }
        }
        
        public static string loginError {
            get {
                return ResourceManager.GetString("loginError", resourceCulture);
            }
        }
        
        public static string logOff {
            get {
                return ResourceManager.GetString("logOff", resourceCulture);
            }
        }
        
        public static string logOn {
            get {
                return ResourceManager.GetString("logOn", resourceCulture);
            }
        }
        
        public static string mailAddress {
            get {
                return ResourceManager.GetString("mailAddress", resourceCulture);
            }
        }
        
        public static string mailTemplate {
            get {
                return ResourceManager.GetString("mailTemplate", resourceCulture);
            }
        }
        
        public static string master {
            get {
                return ResourceManager.GetString("master", resourceCulture);
            }
        }
        
        public static string masterRole {
            get {
                return ResourceManager.GetString("masterRole", resourceCulture);
            }
        }
        
        public static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        
        public static string next {
            get {
                return ResourceManager.GetString("next", resourceCulture);
            }
        }
        
        public static string nextError {
            get {
                return ResourceManager.GetString("nextError", resourceCulture);
            }
        }
        
        public static string nextPage {
            get {
                return ResourceManager.GetString("nextPage", resourceCulture);
            }
        }
        
        public static string no {
            get {
                return ResourceManager.GetString("no", resourceCulture);
            }
        }
        
        public static string noDeleteErrorMessage {
            get {
                return ResourceManager.GetString("noDeleteErrorMessage", resourceCulture);
            }
        }
        
        public static string noField {
            get {
                return ResourceManager.GetString("noField", resourceCulture);
            }
        }
        
        public static string nonSheetName {
            get {
                return ResourceManager.GetString("nonSheetName", resourceCulture);
            }
        }
        
        public static string notExsistDeleteRoleReport {
            get {
                return ResourceManager.GetString("notExsistDeleteRoleReport", resourceCulture);
            }
        }
        
        public static string notExsistEditRoleReport {
            get {
                return ResourceManager.GetString("notExsistEditRoleReport", resourceCulture);
            }
        }
        
        public static string notNotify {
            get {
                return ResourceManager.GetString("notNotify", resourceCulture);
            }
        }
        
        public static string notSelectLabelMessge {
            get {
                return ResourceManager.GetString("notSelectLabelMessge", resourceCulture);
            }
        }
        
        public static string notSelectReport {
            get {
                return ResourceManager.GetString("notSelectReport", resourceCulture);
            }
        }
        
        public static string notShowDeletedTerm {
            get {
                return ResourceManager.GetString("notShowDeletedTerm", resourceCulture);
            }
        }
        
        public static string notUse {
            get {
                return ResourceManager.GetString("notUse", resourceCulture);
            }
        }
        
        public static string notUseSSL {
            get {
                return ResourceManager.GetString("notUseSSL", resourceCulture);
            }
        }
        
        public static string numberAbbreviation {
            get {
                return ResourceManager.GetString("numberAbbreviation", resourceCulture);
            }
        }
        
        public static string orderField {
            get {
                return ResourceManager.GetString("orderField", resourceCulture);
            }
        }
        
        public static string outputDefId {
            get {
                return ResourceManager.GetString("outputDefId", resourceCulture);
            }
        }
        
        public static string outputDefName {
            get {
                return ResourceManager.GetString("outputDefName", resourceCulture);
            }
        }
        
        public static string outputItemSelect {
            get {
                return ResourceManager.GetString("outputItemSelect", resourceCulture);
            }
        }
        
        public static string outputRepId {
            get {
                return ResourceManager.GetString("outputRepId", resourceCulture);
            }
        }
        
        public static string outputRepName {
            get {
                return ResourceManager.GetString("outputRepName", resourceCulture);
            }
        }
        
        public static string parentGroupName {
            get {
                return ResourceManager.GetString("parentGroupName", resourceCulture);
            }
        }
        
        public static string pdf {
            get {
                return ResourceManager.GetString("pdf", resourceCulture);
            }
        }
        
        public static string prev {
            get {
                return ResourceManager.GetString("prev", resourceCulture);
            }
        }
        
        public static string priority {
            get {
                return ResourceManager.GetString("priority", resourceCulture);
            }
        }
        
        public static string recordCount {
            get {
                return ResourceManager.GetString("recordCount", resourceCulture);
            }
        }
        
        public static string refer {
            get {
                return ResourceManager.GetString("refer", resourceCulture);
            }
        }
        
        public static string reference {
            get {
                return ResourceManager.GetString("reference", resourceCulture);
            }
        }
        
        public static string remand_mail {
            get {
                return ResourceManager.GetString("remand_mail", resourceCulture);
            }
        }
        
        public static string remandInputReport {
            get {
                return ResourceManager.GetString("remandInputReport", resourceCulture);
            }
        }
        
        public static string remandMailTemplate {
            get {
                return ResourceManager.GetString("remandMailTemplate", resourceCulture);
            }
        }
        
        public static string remark {
            get {
                return ResourceManager.GetString("remark", resourceCulture);
            }
        }
        
        public static string remarkField {
            get {
                return ResourceManager.GetString("remarkField", resourceCulture);
            }
        }
        
        public static string replaceCode {
            get {
                return ResourceManager.GetString("replaceCode", resourceCulture);
            }
        }
        
        public static string replaceList {
            get {
                return ResourceManager.GetString("replaceList", resourceCulture);
            }
        }
        
        public static string replaceName {
            get {
                return ResourceManager.GetString("replaceName", resourceCulture);
            }
        }
        
        public static string reportId {
            get {
                return ResourceManager.GetString("reportId", resourceCulture);
            }
        }
        
        public static string reportIdField {
            get {
                return ResourceManager.GetString("reportIdField", resourceCulture);
            }
        }
        
        public static string reportName {
            get {
                return ResourceManager.GetString("reportName", resourceCulture);
            }
        }
        
        public static string resultForm {
            get {
                return ResourceManager.GetString("resultForm", resourceCulture);
            }
        }
        
        public static string revival {
            get {
                return ResourceManager.GetString("revival", resourceCulture);
            }
        }
        
        public static string rivive {
            get {
                return ResourceManager.GetString("rivive", resourceCulture);
            }
        }
        
        public static string role {
            get {
                return ResourceManager.GetString("role", resourceCulture);
            }
        }
        
        public static string roleGroup {
            get {
                return ResourceManager.GetString("roleGroup", resourceCulture);
            }
        }
        
        public static string roleSetting {
            get {
                return ResourceManager.GetString("roleSetting", resourceCulture);
            }
        }
        
        public static string search {
            get {
                return ResourceManager.GetString("search", resourceCulture);
            }
        }
        
        public static string select {
            get {
                return ResourceManager.GetString("select", resourceCulture);
            }
        }
        
        public static string selectApproveReportMessage {
            get {
                return ResourceManager.GetString("selectApproveReportMessage", resourceCulture);
            }
        }
        
        public static string selectDeleteReportMessage {
            get {
                return ResourceManager.GetString("selectDeleteReportMessage", resourceCulture);
            }
        }
        
        public static string selectLabelMessage {
            get {
                return ResourceManager.GetString("selectLabelMessage", resourceCulture);
            }
        }
        
        public static string selectReportMessage {
            get {
                return ResourceManager.GetString("selectReportMessage", resourceCulture);
            }
        }
        
        public static string sessionTimeOut {
            get {
                return ResourceManager.GetString("sessionTimeOut", resourceCulture);
            }
        }
        
        public static string setLabel {
            get {
                return ResourceManager.GetString("setLabel", resourceCulture);
            }
        }
        
        public static string setLabelMessage {
            get {
                return ResourceManager.GetString("setLabelMessage", resourceCulture);
            }
        }
        
        public static string sheetEdit3 {
            get {
                return ResourceManager.GetString("sheetEdit3", resourceCulture);
            }
        }
        
        public static string sheetField {
            get {
                return ResourceManager.GetString("sheetField", resourceCulture);
            }
        }
        
        public static string sheetInfomation {
            get {
                return ResourceManager.GetString("sheetInfomation", resourceCulture);
            }
        }
        
        public static string sheetInformation {
            get {
                return ResourceManager.GetString("sheetInformation", resourceCulture);
            }
        }
        
        public static string sheetNo {
            get {
                return ResourceManager.GetString("sheetNo", resourceCulture);
            }
        }
        
        public static string showDeletedTerm {
            get {
                return ResourceManager.GetString("showDeletedTerm", resourceCulture);
            }
        }
        
        public static string size {
            get {
                return ResourceManager.GetString("size", resourceCulture);
            }
        }
        
        public static string status {
            get {
                return ResourceManager.GetString("status", resourceCulture);
            }
        }
        
        public static string subject {
            get {
                return ResourceManager.GetString("subject", resourceCulture);
            }
        }
        
        public static string submit {
            get {
                return ResourceManager.GetString("submit", resourceCulture);
            }
        }
        
        public static string SystemComList_add {
            get {
                return ResourceManager.GetString("SystemComList-add", resourceCulture);
            }
        }
        
        public static string SystemComList_viewTitle {
            get {
                return ResourceManager.GetString("SystemComList-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemCreateCom_viewTitle {
            get {
                return ResourceManager.GetString("SystemCreateCom-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemCreateGroup_viewTitle {
            get {
                return ResourceManager.GetString("SystemCreateGroup-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemCreateMailTemplate_defaultTempNote {
            get {
                return ResourceManager.GetString("SystemCreateMailTemplate-defaultTempNote", resourceCulture);
            }
        }
        
        public static string SystemCreateMailTemplate_send {
            get {
                return ResourceManager.GetString("SystemCreateMailTemplate-send", resourceCulture);
            }
        }
        
        public static string SystemCreateMailTemplate_testSend {
            get {
                return ResourceManager.GetString("SystemCreateMailTemplate-testSend", resourceCulture);
            }
        }
        
        public static string SystemCreateMailTemplate_viewTitle {
            get {
                return ResourceManager.GetString("SystemCreateMailTemplate-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemCreateTerm_viewTitle {
            get {
                return ResourceManager.GetString("SystemCreateTerm-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemCreateUpload_mstCommonManagement {
            get {
                return ResourceManager.GetString("SystemCreateUpload-mstCommonManagement", resourceCulture);
            }
        }
        
        public static string SystemCreateUser_entryUser {
            get {
                return ResourceManager.GetString("SystemCreateUser-entryUser", resourceCulture);
            }
        }
        
        public static string SystemDataInput_fix {
            get {
                return ResourceManager.GetString("SystemDataInput-fix", resourceCulture);
            }
        }
        
        public static string SystemDataInput_ok {
            get {
                return ResourceManager.GetString("SystemDataInput-ok", resourceCulture);
            }
        }
        
        public static string SystemDetails_mailManagement {
            get {
                return ResourceManager.GetString("SystemDetails-mailManagement", resourceCulture);
            }
        }
        
        public static string SystemDetails_terminalManagement {
            get {
                return ResourceManager.GetString("SystemDetails-terminalManagement", resourceCulture);
            }
        }
        
        public static string SystemDetails_uploadCommonManagement {
            get {
                return ResourceManager.GetString("SystemDetails-uploadCommonManagement", resourceCulture);
            }
        }
        
        public static string SystemDetailsCom_delete {
            get {
                return ResourceManager.GetString("SystemDetailsCom-delete", resourceCulture);
            }
        }
        
        public static string SystemDetailsCom_viewTitle {
            get {
                return ResourceManager.GetString("SystemDetailsCom-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemDetailsGroup_endUseDate {
            get {
                return ResourceManager.GetString("SystemDetailsGroup-endUseDate", resourceCulture);
            }
        }
        
        public static string SystemDetailsGroup_startUseDate {
            get {
                return ResourceManager.GetString("SystemDetailsGroup-startUseDate", resourceCulture);
            }
        }
        
        public static string SystemDetailsGroup_viewTitle {
            get {
                return ResourceManager.GetString("SystemDetailsGroup-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemDetailsMailTemplate_send {
            get {
                return ResourceManager.GetString("SystemDetailsMailTemplate-send", resourceCulture);
            }
        }
        
        public static string SystemDetailsMailTemplate_viewTitle {
            get {
                return ResourceManager.GetString("SystemDetailsMailTemplate-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemDetailsTerm_viewTitle {
            get {
                return ResourceManager.GetString("SystemDetailsTerm-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemDetailsUser_viewTitle {
            get {
                return ResourceManager.GetString("SystemDetailsUser-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditCom_viewTitle {
            get {
                return ResourceManager.GetString("SystemEditCom-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditGroup_viewTitle {
            get {
                return ResourceManager.GetString("SystemEditGroup-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditMailBase_viewTitle {
            get {
                return ResourceManager.GetString("SystemEditMailBase-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditMailTemplate_defaultTempNote {
            get {
                return ResourceManager.GetString("SystemEditMailTemplate-defaultTempNote", resourceCulture);
            }
        }
        
        public static string SystemEditMailTemplate_send {
            get {
                return ResourceManager.GetString("SystemEditMailTemplate-send", resourceCulture);
            }
        }
        
        public static string SystemEditMailTemplate_testSend {
            get {
                return ResourceManager.GetString("SystemEditMailTemplate-testSend", resourceCulture);
            }
        }
        
        public static string SystemEditMailTemplate_viewTitle {
            get {
                return ResourceManager.GetString("SystemEditMailTemplate-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditTerm_viewTitle {
            get {
                return ResourceManager.GetString("SystemEditTerm-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemEditUser_groupManagement {
            get {
                return ResourceManager.GetString("SystemEditUser-groupManagement", resourceCulture);
            }
        }
        
        public static string SystemEditUser_userManagement {
            get {
                return ResourceManager.GetString("SystemEditUser-userManagement", resourceCulture);
            }
        }
        
        public static string SystemGroupList_viewTitle {
            get {
                return ResourceManager.GetString("SystemGroupList-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemIndex_groupManagement {
            get {
                return ResourceManager.GetString("SystemIndex-groupManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_mailManagement {
            get {
                return ResourceManager.GetString("SystemIndex-mailManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_mstCommonManagement {
            get {
                return ResourceManager.GetString("SystemIndex-mstCommonManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_terminalManagement {
            get {
                return ResourceManager.GetString("SystemIndex-terminalManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_uploadCommonManagement {
            get {
                return ResourceManager.GetString("SystemIndex-uploadCommonManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_userManagement {
            get {
                return ResourceManager.GetString("SystemIndex-userManagement", resourceCulture);
            }
        }
        
        public static string SystemIndex_viewTitle {
            get {
                return ResourceManager.GetString("SystemIndex-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemMailList_viewTitle {
            get {
                return ResourceManager.GetString("SystemMailList-viewTitle", resourceCulture);
            }
        }
        
        public static string systemManageList {
            get {
                return ResourceManager.GetString("systemManageList", resourceCulture);
            }
        }
        
        public static string systemManagerFunction {
            get {
                return ResourceManager.GetString("systemManagerFunction", resourceCulture);
            }
        }
        
        public static string SystemSearchUser_viewTitle {
            get {
                return ResourceManager.GetString("SystemSearchUser-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemTermList_viewTitle {
            get {
                return ResourceManager.GetString("SystemTermList-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemUploadList_viewTitle {
            get {
                return ResourceManager.GetString("SystemUploadList-viewTitle", resourceCulture);
            }
        }
        
        public static string SystemUserList_endUseDate {
            get {
                return ResourceManager.GetString("SystemUserList-endUseDate", resourceCulture);
            }
        }
        
        public static string SystemUserList_startUseDate {
            get {
                return ResourceManager.GetString("SystemUserList-startUseDate", resourceCulture);
            }
        }
        
        public static string SystemUserList_viewTitle {
            get {
                return ResourceManager.GetString("SystemUserList-viewTitle", resourceCulture);
            }
        }
        
        public static string tempApplySetting {
            get {
                return ResourceManager.GetString("tempApplySetting", resourceCulture);
            }
        }
        
        public static string tempApproveSetting {
            get {
                return ResourceManager.GetString("tempApproveSetting", resourceCulture);
            }
        }
        
        public static string tempChangeSetting {
            get {
                return ResourceManager.GetString("tempChangeSetting", resourceCulture);
            }
        }
        
        public static string tempCompleteSetting {
            get {
                return ResourceManager.GetString("tempCompleteSetting", resourceCulture);
            }
        }
        
        public static string templateName {
            get {
                return ResourceManager.GetString("templateName", resourceCulture);
            }
        }
        
        public static string tempRemandSetting {
            get {
                return ResourceManager.GetString("tempRemandSetting", resourceCulture);
            }
        }
        
        public static string terminalId {
            get {
                return ResourceManager.GetString("terminalId", resourceCulture);
            }
        }
        
        public static string terminalKind {
            get {
                return ResourceManager.GetString("terminalKind", resourceCulture);
            }
        }
        
        public static string terminalName {
            get {
                return ResourceManager.GetString("terminalName", resourceCulture);
            }
        }
        
        public static string terminalRemark {
            get {
                return ResourceManager.GetString("terminalRemark", resourceCulture);
            }
        }
        
        public static string testMailAddressRequired {
            get {
                return ResourceManager.GetString("testMailAddressRequired", resourceCulture);
            }
        }
        
        public static string thumbnail {
            get {
                return ResourceManager.GetString("thumbnail", resourceCulture);
            }
        }
        
        public static string toNotify {
            get {
                return ResourceManager.GetString("toNotify", resourceCulture);
            }
        }
        
        public static string topEdit3 {
            get {
                return ResourceManager.GetString("topEdit3", resourceCulture);
            }
        }
        
        public static string toUse {
            get {
                return ResourceManager.GetString("toUse", resourceCulture);
            }
        }
        
        public static string toUseSSL {
            get {
                return ResourceManager.GetString("toUseSSL", resourceCulture);
            }
        }
        
        public static string unLock {
            get {
                return ResourceManager.GetString("unLock", resourceCulture);
            }
        }
        
        public static string unLockedMessage {
            get {
                return ResourceManager.GetString("unLockedMessage", resourceCulture);
            }
        }
        
        public static string unLockMessage {
            get {
                return ResourceManager.GetString("unLockMessage", resourceCulture);
            }
        }
        
        public static string unselectMessage {
            get {
                return ResourceManager.GetString("unselectMessage", resourceCulture);
            }
        }
        
        public static string updateDate {
            get {
                return ResourceManager.GetString("updateDate", resourceCulture);
            }
        }
        
        public static string updateDateField {
            get {
                return ResourceManager.GetString("updateDateField", resourceCulture);
            }
        }
        
        public static string updateUser {
            get {
                return ResourceManager.GetString("updateUser", resourceCulture);
            }
        }
        
        public static string updateUserField {
            get {
                return ResourceManager.GetString("updateUserField", resourceCulture);
            }
        }
        
        public static string uploadManagement {
            get {
                return ResourceManager.GetString("uploadManagement", resourceCulture);
            }
        }
        
        public static string url {
            get {
                return ResourceManager.GetString("url", resourceCulture);
            }
        }
        
        public static string validErrorAutoLabelEndSlash {
            get {
                return ResourceManager.GetString("validErrorAutoLabelEndSlash", resourceCulture);
            }
        }
        
        public static string validErrorAutoLabelNull {
            get {
                return ResourceManager.GetString("validErrorAutoLabelNull", resourceCulture);
            }
        }
        
        public static string validErrorAutoLabelProhibitedChar {
            get {
                return ResourceManager.GetString("validErrorAutoLabelProhibitedChar", resourceCulture);
            }
        }
        
        public static string validErrorAutoLabelTopSlash {
            get {
                return ResourceManager.GetString("validErrorAutoLabelTopSlash", resourceCulture);
            }
        }
        
        public static string viewErrorTitle {
            get {
                return ResourceManager.GetString("viewErrorTitle", resourceCulture);
            }
        }
        
        public static string viewResultTitle {
            get {
                return ResourceManager.GetString("viewResultTitle", resourceCulture);
            }
        }
        
        public static string viewTitleInputReportList {
            get {
                return ResourceManager.GetString("viewTitleInputReportList", resourceCulture);
            }
        }
        
        public static string viewTitleSystemManagement {
            get {
                return ResourceManager.GetString("viewTitleSystemManagement", resourceCulture);
            }
        }
        
        public static string xdw {
            get {
                return ResourceManager.GetString("xdw", resourceCulture);
            }
        }
    }
}

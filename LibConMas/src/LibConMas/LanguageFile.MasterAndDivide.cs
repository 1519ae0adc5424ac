/*
 * Exposes each piece of interface text as a public string property whose getter returns, and whose
 * setter overwrites, one field with the same name in lower camel case. The properties share no
 * state and run no logic, so they can be read or written in any order and any number of times.
 * Nothing checks a value: null, an empty string, or text equal to another property's is stored and
 * returned unchanged. No setter raises a change notification, so a control already showing the old
 * text is not told about a new one.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace LibConMas
{
    public partial class LanguageFile
    {

        /// <summary>
        /// Every property below follows this pattern: a plain field read and a plain field write. A
        /// value read back is exactly the last value set, or the field's starting value if nothing
        /// was set yet. If the stored value is null, C# concatenation such as "No. " + BtnSettingNo
        /// yields "No. " without throwing. A member access such as BtnSettingNo.Length would throw.
        /// </summary>
        public string BtnSettingNo { get { return btnSettingNo; } set { btnSettingNo = value; } }
        /// <summary>
        /// The OK, Cancel and auto-select texts for the total label each have their own field.
        /// Setting BtnOkSelectLabelTotal leaves BtnOkSelectLabelDeno and BtnOkSelectLabelOutside as
        /// they were. A language that wants the same wording on all three must set each one.
        /// </summary>
        public string BtnOkSelectLabelTotal { get { return btnOkSelectLabelTotal; } set { btnOkSelectLabelTotal = value; } }
        public string BtnCancelSelectLabelTotal { get { return btnCancelSelectLabelTotal; } set { btnCancelSelectLabelTotal = value; } }
        public string LblAutoSelectLabelTotal { get { return lblAutoSelectLabelTotal; } set { lblAutoSelectLabelTotal = value; } }
        /// <summary>
        /// LblOutsideTotal and LblOutsideLabelTotal differ only by the word Label and hold
        /// unrelated values. Reading the wrong one returns a different string with no error, so the
        /// exact property name matters.
        /// </summary>
        public string LblOutsideTotal { get { return lblOutsideTotal; } set { lblOutsideTotal = value; } }
        public string LblOutsideLabelTotal { get { return lblOutsideLabelTotal; } set { lblOutsideLabelTotal = value; } }
        /// <summary>
        /// The Deno texts mirror the Total texts member for member: OK, Cancel, auto-select and two
        /// outside labels. Each is still its own field, so changing a Total text never changes its
        /// Deno twin.
        /// </summary>
        public string BtnOkSelectLabelDeno { get { return btnOkSelectLabelDeno; } set { btnOkSelectLabelDeno = value; } }
        public string BtnCancelSelectLabelDeno { get { return btnCancelSelectLabelDeno; } set { btnCancelSelectLabelDeno = value; } }
        public string LblAutoSelectLabelDeno { get { return lblAutoSelectLabelDeno; } set { lblAutoSelectLabelDeno = value; } }
        public string LblOutsideDeno { get { return lblOutsideDeno; } set { lblOutsideDeno = value; } }
        public string LblOutsideLabelDeno { get { return lblOutsideLabelDeno; } set { lblOutsideLabelDeno = value; } }
        /// <summary>
        /// The Outside group has only OK, Cancel and auto-select texts. Unlike the Total and Deno
        /// groups, it has no pair of outside labels.
        /// </summary>
        public string BtnOkSelectLabelOutside { get { return btnOkSelectLabelOutside; } set { btnOkSelectLabelOutside = value; } }
        public string BtnCancelSelectLabelOutside { get { return btnCancelSelectLabelOutside; } set { btnCancelSelectLabelOutside = value; } }
        public string LblAutoSelectLabelOutside { get { return lblAutoSelectLabelOutside; } set { lblAutoSelectLabelOutside = value; } }

        /// <summary>
        /// The digit suffix is the only link between each text and its place. No member maps an
        /// index to a property, so a caller needs a name per index, for example a switch sending 1
        /// to DataToggleGridData1 and 2 to DataToggleGridData2.
        /// </summary>
        public string DataToggleGridData1 { get { return dataToggleGridData1; } set { dataToggleGridData1 = value; } }
        public string DataToggleGridData2 { get { return dataToggleGridData2; } set { dataToggleGridData2 = value; } }

        /// <summary>
        /// The three progress texts are set one at a time. Setting LblProgress2 to "b" leaves
        /// LblProgress1 and LblProgress3 untouched. If a sequence of sets stops partway, the unset
        /// ones keep their earlier text, which can leave a mix of old and new wording.
        /// </summary>
        public string LblProgress1 { get { return lblProgress1; } set { lblProgress1 = value; } }
        public string LblProgress2 { get { return lblProgress2; } set { lblProgress2 = value; } }
        public string LblProgress3 { get { return lblProgress3; } set { lblProgress3 = value; } }

        /// <summary>
        /// The group ID texts are spelled ButtonAutoGroupId and ButtonGroupId, but
        /// MenuItemAutoGroupID and MenuItemGroupID. Lookup by property name, such as
        /// Type.GetProperty with default flags, is case-sensitive, so MenuItemGroupID cannot be
        /// found as MenuItemGroupId.
        /// </summary>
        public string LblGroupIdMode { get { return lblGroupIdMode; } set { lblGroupIdMode = value; } }
        public string ButtonAutoGroupId { get { return buttonAutoGroupId; } set { buttonAutoGroupId = value; } }
        public string ButtonGroupId { get { return buttonGroupId; } set { buttonGroupId = value; } }
        public string MenuItemAutoGroupID { get { return menuItemAutoGroupID; } set { menuItemAutoGroupID = value; } }
        public string MenuItemGroupID { get { return menuItemGroupID; } set { menuItemGroupID = value; } }
        public string BtnSaveGroupId { get { return btnSaveGroupId; } set { btnSaveGroupId = value; } }

        /// <summary>
        /// The title of the required grid, the title of the preceding cluster list and the save
        /// button text are three independent values. Saving or changing one has no effect on the
        /// others.
        /// </summary>
        public string LblGridRequiredTitle { get { return lblGridRequiredTitle; } set { lblGridRequiredTitle = value; } }
        public string LblPreClusterTitle { get { return lblPreClusterTitle; } set { lblPreClusterTitle = value; } }
        public string BtnSaveRequired { get { return btnSaveRequired; } set { btnSaveRequired = value; } }

        /// <summary>
        /// The required-link grid has five texts, numbered one to five. There is no sixth member,
        /// so any indexed access must stay within 1 to 5 or it has nothing to read.
        /// </summary>
        public string DataRequiredLinkGridData1 { get { return dataRequiredLinkGridData1; } set { dataRequiredLinkGridData1 = value; } }
        public string DataRequiredLinkGridData2 { get { return dataRequiredLinkGridData2; } set { dataRequiredLinkGridData2 = value; } }
        public string DataRequiredLinkGridData3 { get { return dataRequiredLinkGridData3; } set { dataRequiredLinkGridData3 = value; } }
        public string DataRequiredLinkGridData4 { get { return dataRequiredLinkGridData4; } set { dataRequiredLinkGridData4 = value; } }
        public string DataRequiredLinkGridData5 { get { return dataRequiredLinkGridData5; } set { dataRequiredLinkGridData5 = value; } }

        /// <summary>
        /// A single text for the custom master mode button. Nothing else in this class reads or
        /// derives from it.
        /// </summary>
        public string ButtonCustomMasterMode { get { return buttonCustomMasterMode; } set { buttonCustomMasterMode = value; } }

        /// <summary>
        /// The parent and child field-setting labels are separate fields. Giving both the same text
        /// is allowed and would make the two labels look alike on screen.
        /// </summary>
        public string LblFieldSettingParent { get { return lblFieldSettingParent; } set { lblFieldSettingParent = value; } }
        public string LblFieldSettingChild { get { return lblFieldSettingChild; } set { lblFieldSettingChild = value; } }

        /// <summary>
        /// The copy and paste menu texts for custom master data are separate from the pin-setting
        /// copy and paste texts further down. A translation must set both pairs even when the words
        /// match.
        /// </summary>
        public string MenuItemCustomMasterCopy { get { return menuItemCustomMasterCopy; } set { menuItemCustomMasterCopy = value; } }
        public string MenuItemCustomMasterPaste { get { return menuItemCustomMasterPaste; } set { menuItemCustomMasterPaste = value; } }

        public string LabelCustomMasterGridTitle { get { return labelCustomMasterGridTitle; } set { labelCustomMasterGridTitle = value; } }
        public string MenuItemEditCustomMaster { get { return menuItemEditCustomMaster; } set { menuItemEditCustomMaster = value; } }
        public string MenuItemDeleteCustomMaster { get { return menuItemDeleteCustomMaster; } set { menuItemDeleteCustomMaster = value; } }
        
        /// <summary>
        /// The pin-setting menu texts are independent of the custom master menu texts above.
        /// Changing MenuItemCustomMasterCopy does not change MenuItemPinSettingCopy.
        /// </summary>
        public string MenuItemPinSettingCopy { get { return menuItemPinSettingCopy; } set { menuItemPinSettingCopy = value; } }
        public string MenuItemPinSettingPaste { get { return menuItemPinSettingPaste; } set { menuItemPinSettingPaste = value; } }
        public string MenuItemDeletePinSetting { get { return menuItemDeletePinSetting; } set { menuItemDeletePinSetting = value; } }

        /// <summary>
        /// The custom master data grid has eight texts, numbered one to eight. The parent grid has
        /// ten and the child grid two. An index valid for one series, such as 9 for the parent
        /// grid, has no property in the data or child series.
        /// </summary>
        public string XamDataGridCustomMasterData1 { get { return xamDataGridCustomMasterData1; } set { xamDataGridCustomMasterData1 = value; } }
        public string XamDataGridCustomMasterData2 { get { return xamDataGridCustomMasterData2; } set { xamDataGridCustomMasterData2 = value; } }
        public string XamDataGridCustomMasterData3 { get { return xamDataGridCustomMasterData3; } set { xamDataGridCustomMasterData3 = value; } }
        public string XamDataGridCustomMasterData4 { get { return xamDataGridCustomMasterData4; } set { xamDataGridCustomMasterData4 = value; } }
        public string XamDataGridCustomMasterData5 { get { return xamDataGridCustomMasterData5; } set { xamDataGridCustomMasterData5 = value; } }
        public string XamDataGridCustomMasterData6 { get { return xamDataGridCustomMasterData6; } set { xamDataGridCustomMasterData6 = value; } }
        public string XamDataGridCustomMasterData7 { get { return xamDataGridCustomMasterData7; } set { xamDataGridCustomMasterData7 = value; } }
        public string XamDataGridCustomMasterData8 { get { return xamDataGridCustomMasterData8; } set { xamDataGridCustomMasterData8 = value; } }

        /// <summary>
        /// The ten parent-grid texts run from XamDataGridCustomMasterParent1 to
        /// XamDataGridCustomMasterParent10. The number in the name is the only order they have.
        /// </summary>
        public string XamDataGridCustomMasterParent1 { get { return xamDataGridCustomMasterParent1; } set { xamDataGridCustomMasterParent1 = value; } }
        public string XamDataGridCustomMasterParent2 { get { return xamDataGridCustomMasterParent2; } set { xamDataGridCustomMasterParent2 = value; } }
        public string XamDataGridCustomMasterParent3 { get { return xamDataGridCustomMasterParent3; } set { xamDataGridCustomMasterParent3 = value; } }
        public string XamDataGridCustomMasterParent4 { get { return xamDataGridCustomMasterParent4; } set { xamDataGridCustomMasterParent4 = value; } }
        public string XamDataGridCustomMasterParent5 { get { return xamDataGridCustomMasterParent5; } set { xamDataGridCustomMasterParent5 = value; } }
        public string XamDataGridCustomMasterParent6 { get { return xamDataGridCustomMasterParent6; } set { xamDataGridCustomMasterParent6 = value; } }
        public string XamDataGridCustomMasterParent7 { get { return xamDataGridCustomMasterParent7; } set { xamDataGridCustomMasterParent7 = value; } }
        public string XamDataGridCustomMasterParent8 { get { return xamDataGridCustomMasterParent8; } set { xamDataGridCustomMasterParent8 = value; } }
        public string XamDataGridCustomMasterParent9 { get { return xamDataGridCustomMasterParent9; } set { xamDataGridCustomMasterParent9 = value; } }
        public string XamDataGridCustomMasterParent10 { get { return xamDataGridCustomMasterParent10; } set { xamDataGridCustomMasterParent10 = value; } }

        /// <summary>
        /// Only two child-grid texts exist, so any loop over them stops at
        /// XamDataGridCustomMasterChild2.
        /// </summary>
        public string XamDataGridCustomMasterChild1 { get { return xamDataGridCustomMasterChild1; } set { xamDataGridCustomMasterChild1 = value; } }
        public string XamDataGridCustomMasterChild2 { get { return xamDataGridCustomMasterChild2; } set { xamDataGridCustomMasterChild2 = value; } }

        /// <summary>
        /// This holds only the caption text for an update-date field. Nothing here formats, parses
        /// or checks a date value.
        /// </summary>
        public string LblFieldUpdateDate { get { return lblFieldUpdateDate; } set { lblFieldUpdateDate = value; } }

        /// <summary>
        /// The select-master texts cover the title, save, tree close and open, table and field
        /// buttons. Each is a lone field, so BtnTreeClose and BtnTreeOpen can be set to different
        /// languages without complaint.
        /// </summary>
        public string LblSelectMasterTitle { get { return lblSelectMasterTitle; } set { lblSelectMasterTitle = value; } }
        public string BtnSaveSelectMaster { get { return btnSaveSelectMaster; } set { btnSaveSelectMaster = value; } }
        public string BtnTreeClose { get { return btnTreeClose; } set { btnTreeClose = value; } }
        public string BtnTreeOpen { get { return btnTreeOpen; } set { btnTreeOpen = value; } }
        public string BtnSelectMasterTable { get { return btnSelectMasterTable; } set { btnSelectMasterTable = value; } }
        public string BtnSelectMasterField { get { return btnSelectMasterField; } set { btnSelectMasterField = value; } }
        /// <summary>
        /// RbtnPartialMatch and RbtnExactMatch are stored separately. Nothing ensures they differ,
        /// so identical strings would show two radio buttons with the same caption.
        /// </summary>
        public string LblSearchMatchType { get { return lblSearchMatchType; } set { lblSearchMatchType = value; } }
        public string RbtnPartialMatch { get { return rbtnPartialMatch; } set { rbtnPartialMatch = value; } }
        public string RbtnExactMatch { get { return rbtnExactMatch; } set { rbtnExactMatch = value; } }
        public string CbxDisplayNotFoundRecord { get { return cbxDisplayNotFoundRecord; } set { cbxDisplayNotFoundRecord = value; } }
        /// <summary>
        /// Each label-and-checkbox pair, such as LblChildEditable and CbxChildEditable, is two
        /// fields. Setting the label does not fill the checkbox text, and the reverse is also true.
        /// </summary>
        public string LblChildEditable { get { return lblChildEditable; } set { lblChildEditable = value; } }
        public string CbxChildEditable { get { return cbxChildEditable; } set { cbxChildEditable = value; } }
        public string LblSingleItemMode { get { return lblSingleItemMode; } set { lblSingleItemMode = value; } }
        public string CbxSingleItemMode { get { return cbxSingleItemMode; } set { cbxSingleItemMode = value; } }
        /// <summary>
        /// The gateway option texts are numbered from zero, unlike the one-based series elsewhere
        /// in this class. The name is the only link between each text and its option.
        /// </summary>
        public string LblGatewayMode { get { return lblGatewayMode; } set { lblGatewayMode = value; } }
        public string RbtnGatewayMode0 { get { return rbtnGatewayMode0; } set { rbtnGatewayMode0 = value; } }
        public string RbtnGatewayMode1 { get { return rbtnGatewayMode1; } set { rbtnGatewayMode1 = value; } }

        /// <summary>
        /// The post texts hold the title, the confirm and cancel buttons, a character label, and
        /// the parameter and type items. All are independent strings with no length or content
        /// check.
        /// </summary>
        public string LblSelectMasterPost { get { return lblSelectMasterPost; } set { lblSelectMasterPost = value; } }
        public string BtnSelectMasterPost { get { return btnSelectMasterPost; } set { btnSelectMasterPost = value; } }
        public string BtnSelectMasterPostCancel { get { return btnSelectMasterPostCancel; } set { btnSelectMasterPostCancel = value; } }
        public string LblSelectMasterPostChar { get { return lblSelectMasterPostChar; } set { lblSelectMasterPostChar = value; } }
        public string ItemPostParameter { get { return itemPostParameter; } set { itemPostParameter = value; } }
        public string ItemPostType { get { return itemPostType; } set { itemPostType = value; } }

        /// <summary>
        /// The group-index label and its menu item are separate fields, so they can carry different
        /// wording for the same feature.
        /// </summary>
        public string LblGroupIndexSelectMaster { get { return lblGroupIndexSelectMaster; } set { lblGroupIndexSelectMaster = value; } }
        public string MenuItemSelectMasterGroupIndex { get { return menuItemSelectMasterGroupIndex; } set { menuItemSelectMasterGroupIndex = value; } }

        /// <summary>
        /// The two numbering menu texts, position and cluster index, are stored independently of
        /// the sort and count texts further down.
        /// </summary>
        public string MenuItemNumberingPosition { get { return menuItemNumberingPosition; } set { menuItemNumberingPosition = value; } }
        public string MenuItemNumberingClusterIndex { get { return menuItemNumberingClusterIndex; } set { menuItemNumberingClusterIndex = value; } }

        /// <summary>
        /// The on and off texts for saving custom master data on the mobile device are two fields.
        /// Nothing prevents both from holding the same string.
        /// </summary>
        public string TxtCustomMasterMobileSaveOn { get { return txtCustomMasterMobileSaveOn; } set { txtCustomMasterMobileSaveOn = value; } }
        public string TxtCustomMasterMobileSaveOff { get { return txtCustomMasterMobileSaveOff; } set { txtCustomMasterMobileSaveOff = value; } }

        /// <summary>
        /// TreeNodeAll and TreeNodeNothing hold only display text. A caller that compares a node's
        /// caption with one of them sees a match only if the strings are equal at that moment, so
        /// changing either breaks such a comparison until it is re-read.
        /// </summary>
        public string TreeNodeAll { get { return treeNodeAll; } set { treeNodeAll = value; } }
        public string TreeNodeNothing { get { return treeNodeNothing; } set { treeNodeNothing = value; } }

        /// <summary>
        /// The hide-used-field checkbox text and the cluster type field label are unrelated values
        /// that sit next to each other.
        /// </summary>
        public string CbxHideUsedField { get { return cbxHideUsedField; } set { cbxHideUsedField = value; } }
        public string LblClusterTypeField { get { return lblClusterTypeField; } set { lblClusterTypeField = value; } }

        /// <summary>
        /// Both cluster-name texts are plain labels. Neither holds or checks an actual cluster
        /// name.
        /// </summary>
        public string LblChangeClusterName { get { return lblChangeClusterName; } set { lblChangeClusterName = value; } }
        public string LblNameChangeClusterName { get { return lblNameChangeClusterName; } set { lblNameChangeClusterName = value; } }

        /// <summary>
        /// The sort mode label and the two sort checkbox texts, index and location, are three
        /// fields with no link between them.
        /// </summary>
        public string LblSortMode { get { return lblSortMode; } set { lblSortMode = value; } }
        public string CheckSortIndex { get { return checkSortIndex; } set { checkSortIndex = value; } }
        public string CheckSortLocation { get { return checkSortLocation; } set { checkSortLocation = value; } }

        /// <summary>
        /// The count-up, index, start-number and parent texts are plain captions. LblStartNumber
        /// holds words, not a number, so nothing here parses or limits a start value.
        /// </summary>
        public string ItemCountUp { get { return itemCountUp; } set { itemCountUp = value; } }
        public string ItemIndex { get { return itemIndex; } set { itemIndex = value; } }
        public string LblStartNumber { get { return lblStartNumber; } set { lblStartNumber = value; } }
        public string ItemParent { get { return itemParent; } set { itemParent = value; } }

        /// <summary>
        /// Nothing rejects an empty or whitespace value for DefaultClusterName. Any check that the
        /// default name is usable has to happen where it is read.
        /// </summary>
        public string DefaultClusterName { get { return defaultClusterName; } set { defaultClusterName = value; } }

        /// <summary>
        /// UrlOnlineHelp is a plain string, not a Uri, and the setter does no format check. A value
        /// that is not an absolute URI fails only where it is converted, for example new Uri
        /// throwing UriFormatException.
        /// </summary>
        public string UrlOnlineHelp { get { return urlOnlineHelp; } set { urlOnlineHelp = value; } }

        /// <summary>
        /// The select-all label text has no tie to any checkbox state.
        /// </summary>
        public string LblAllCheck { get { return lblAllCheck; } set { lblAllCheck = value; } }

        /// <summary>
        /// The five dialog answer texts are independent. A language may give MsgYes and MsgOk the
        /// same wording, and this class will not object.
        /// </summary>
        public string MsgYes { get { return msgYes; } set { msgYes = value; } }
        public string MsgNo { get { return msgNo; } set { msgNo = value; } }
        public string MsgAllYes { get { return msgAllYes; } set { msgAllYes = value; } }
        public string MsgOk { get { return msgOk; } set { msgOk = value; } }
        public string MsgCancel { get { return msgCancel; } set { msgCancel = value; } }

        /// <summary>
        /// The sheet text is stored without checks. Length limits or forbidden characters for a
        /// spreadsheet sheet name are not enforced here.
        /// </summary>
        public string ExcelConMasSheet { get { return excelConMasSheet; } set { excelConMasSheet = value; } }

        /// <summary>
        /// SettingFolder is stored as given. It is not trimmed or normalised, and nothing checks
        /// that the folder exists. LblCopyright is likewise any string.
        /// </summary>
        public string SettingFolder { get { return settingFolder; } set { settingFolder = value; } }
        public string LblCopyright { get { return lblCopyright; } set { lblCopyright = value; } }

        /// <summary>
        /// There are three cluster move/copy texts and two general move/copy texts, numbered
        /// separately. ItemMoveCopy1 and ItemMoveCopyCluster1 are different fields even though
        /// their numbers match.
        /// </summary>
        public string ItemMoveCopyCluster1 { get { return itemMoveCopyCluster1; } set { itemMoveCopyCluster1 = value; } }
        public string ItemMoveCopyCluster2 { get { return itemMoveCopyCluster2; } set { itemMoveCopyCluster2 = value; } }
        public string ItemMoveCopyCluster3 { get { return itemMoveCopyCluster3; } set { itemMoveCopyCluster3 = value; } }
        public string ItemMoveCopy1 { get { return itemMoveCopy1; } set { itemMoveCopy1 = value; } }
        public string ItemMoveCopy2 { get { return itemMoveCopy2; } set { itemMoveCopy2 = value; } }

        /// <summary>
        /// The QR divide-setting series has twelve texts and the DPM series further down has four.
        /// The two series share no fields, so index 5 exists only in the QR series.
        /// </summary>
        public string QrDivideSetting1 { get { return qrDivideSetting1; } set { qrDivideSetting1 = value; } }
        public string QrDivideSetting2 { get { return qrDivideSetting2; } set { qrDivideSetting2 = value; } }
        public string QrDivideSetting3 { get { return qrDivideSetting3; } set { qrDivideSetting3 = value; } }
        public string QrDivideSetting4 { get { return qrDivideSetting4; } set { qrDivideSetting4 = value; } }
        public string QrDivideSetting5 { get { return qrDivideSetting5; } set { qrDivideSetting5 = value; } }
        public string QrDivideSetting6 { get { return qrDivideSetting6; } set { qrDivideSetting6 = value; } }
        public string QrDivideSetting7 { get { return qrDivideSetting7; } set { qrDivideSetting7 = value; } }
        public string QrDivideSetting8 { get { return qrDivideSetting8; } set { qrDivideSetting8 = value; } }
        public string QrDivideSetting9 { get { return qrDivideSetting9; } set { qrDivideSetting9 = value; } }
        public string QrDivideSetting10 { get { return qrDivideSetting10; } set { qrDivideSetting10 = value; } }
        public string QrDivideSetting11 { get { return qrDivideSetting11; } set { qrDivideSetting11 = value; } }
        public string QrDivideSetting12 { get { return qrDivideSetting12; } set { qrDivideSetting12 = value; } }

        public string DpmDivideSetting1 { get { return dpmDivideSetting1; } set { dpmDivideSetting1 = value; } }
        public string DpmDivideSetting2 { get { return dpmDivideSetting2; } set { dpmDivideSetting2 = value; } }
        public string DpmDivideSetting3 { get { return dpmDivideSetting3; } set { dpmDivideSetting3 = value; } }
        public string DpmDivideSetting4 { get { return dpmDivideSetting4; } set { dpmDivideSetting4 = value; } }

        /// <summary>
        /// The device code divide texts cover a grid title, three menu items, a settings title and
        /// an action-token menu item. Clearing or deleting here refers only to wording; these
        /// properties hold no data.
        /// </summary>
        public string LabelDeviceCodeDivideGridTitle { get { return labelDeviceCodeDivideGridTitle; } set { labelDeviceCodeDivideGridTitle = value; } }
        public string MenuItemDeviceCodeDivideWindow { get { return menuItemDeviceCodeDivideWindow; } set { menuItemDeviceCodeDivideWindow = value; } }
        public string MenuItemDeleteDeviceCodeDivide { get { return menuItemDeleteDeviceCodeDivide; } set { menuItemDeleteDeviceCodeDivide = value; } }
        public string MenuItemDeviceCodeAllClear { get { return menuItemDeviceCodeAllClear; } set { menuItemDeviceCodeAllClear = value; } }
        public string DcDivideSettingTitle { get { return dcDivideSettingTitle; } set { dcDivideSettingTitle = value; } }
        public string MenuItemActionToken { get { return menuItemActionToken; } set { menuItemActionToken = value; } }

        /// <summary>
        /// The cluster remarks and back-to-list texts use the property names exactly as spelled,
        /// including BtnBakcClusterList. Any lookup by name must match that spelling.
        /// </summary>
        public string BtnClusterRemarksList { get { return btnClusterRemarksList; } set { btnClusterRemarksList = value; } }
        public string BtnBakcClusterList { get { return btnBakcClusterList; } set { btnBakcClusterList = value; } }
        public string MenuItemClusterRemarksClear { get { return menuItemClusterRemarksClear; } set { menuItemClusterRemarksClear = value; } }
        public string MenuItemClusterRemarksPaste { get { return menuItemClusterRemarksPaste; } set { menuItemClusterRemarksPaste = value; } }
        /// <summary>
        /// The mobile edit type has a label and three radio texts: select, report type and list.
        /// Each is set on its own.
        /// </summary>
        public string LblMobileEditType { get { return lblMobileEditType; } set { lblMobileEditType = value; } }
        public string RbtnMobileEditSelect { get { return rbtnMobileEditSelect; } set { rbtnMobileEditSelect = value; } }
        public string RbtnMobileEditReportType { get { return rbtnMobileEditReportType; } set { rbtnMobileEditReportType = value; } }
        public string RbtnMobileEditList { get { return rbtnMobileEditList; } set { rbtnMobileEditList = value; } }
        /// <summary>
        /// The history texts pair a group-box caption and a label with three radio options. The
        /// initial-input judge, history colour, change-reason and applicant-lock texts that follow
        /// are separate label and radio pairs.
        /// </summary>
        public string GbClusterHistory { get { return gbClusterHistory; } set { gbClusterHistory = value; } }
        public string LblClusterHistory { get { return lblClusterHistory; } set { lblClusterHistory = value; } }
        public string RbtnNoHistory { get { return rbtnNoHistory; } set { rbtnNoHistory = value; } }
        public string RbtnImageNoHistory { get { return rbtnImageNoHistory; } set { rbtnImageNoHistory = value; } }
        public string RbtnAllHistory { get { return rbtnAllHistory; } set { rbtnAllHistory = value; } }
        public string LblInitInputJudge { get { return lblInitInputJudge; } set { lblInitInputJudge = value; } }
        public string RbtnInitInputNotJudge { get { return rbtnInitInputNotJudge; } set { rbtnInitInputNotJudge = value; } }
        public string RbtnInitInputJudge { get { return rbtnInitInputJudge; } set { rbtnInitInputJudge = value; } }
        public string LblClusterHistoryColor { get { return lblClusterHistoryColor; } set { lblClusterHistoryColor = value; } }
        public string LblUseChangeReason { get { return lblUseChangeReason; } set { lblUseChangeReason = value; } }
        public string RbtnNotUseChangeReason { get { return rbtnNotUseChangeReason; } set { rbtnNotUseChangeReason = value; } }
        public string RbtnUseChangeReason { get { return rbtnUseChangeReason; } set { rbtnUseChangeReason = value; } }
        public string LblApplicantLock { get { return lblApplicantLock; } set { lblApplicantLock = value; } }
        public string RbtnNotApplicantLock { get { return rbtnNotApplicantLock; } set { rbtnNotApplicantLock = value; } }
        public string RbtnApplicantLock { get { return rbtnApplicantLock; } set { rbtnApplicantLock = value; } }
        /// <summary>
        /// The exclusive mode has three labels, for tablet, general and manager, but only two radio
        /// texts, off and on. All three labels share those two option texts.
        /// </summary>
        public string LblExclusiveModeTablet { get { return lblExclusiveModeTablet; } set { lblExclusiveModeTablet = value; } }
        public string LblExclusiveMode { get { return lblExclusiveMode; } set { lblExclusiveMode = value; } }
        public string LblExclusiveModeManager { get { return lblExclusiveModeManager; } set { lblExclusiveModeManager = value; } }
        public string RbtnExclusiveModeOff { get { return rbtnExclusiveModeOff; } set { rbtnExclusiveModeOff = value; } }
        public string RbtnExclusiveModeOn { get { return rbtnExclusiveModeOn; } set { rbtnExclusiveModeOn = value; } }
        /// <summary>
        /// The retina, re-edit and iPhone list texts each stand alone. Setting RbtnRetinaMode does
        /// not alter RbtnNotRetinaMode.
        /// </summary>
        public string LblRetinaMode { get { return lblRetinaMode; } set { lblRetinaMode = value; } }
        public string RbtnNotRetinaMode { get { return rbtnNotRetinaMode; } set { rbtnNotRetinaMode = value; } }
        public string RbtnRetinaMode { get { return rbtnRetinaMode; } set { rbtnRetinaMode = value; } }
        public string LblReEditDisable { get { return lblReEditDisable; } set { lblReEditDisable = value; } }
        public string RbtnReEditAble { get { return rbtnReEditAble; } set { rbtnReEditAble = value; } }
        public string RbtnReEditDisable { get { return rbtnReEditDisable; } set { rbtnReEditDisable = value; } }
        public string ButtoniPhoneListOk { get { return buttoniPhoneListOk; } set { buttoniPhoneListOk = value; } }

        /// <summary>
        /// The mobile display texts cover a label, a checkbox and a menu with on and off entries.
        /// That is five fields with no shared value.
        /// </summary>
        public string LblMobileDisplay { get { return lblMobileDisplay; } set { lblMobileDisplay = value; } }
        public string CbxMobileDisplay { get { return cbxMobileDisplay; } set { cbxMobileDisplay = value; } }
        public string MenuItemMobileDisplay { get { return menuItemMobileDisplay; } set { menuItemMobileDisplay = value; } }
        public string MenuItemMobileDisplayOn { get { return menuItemMobileDisplayOn; } set { menuItemMobileDisplayOn = value; } }
        public string MenuItemMobileDisplayOff { get { return menuItemMobileDisplayOff; } set { menuItemMobileDisplayOff = value; } }

        /// <summary>
        /// The sort target has four radio texts under GbSortTarget, and the sort type has two under
        /// GbSortType. Each caption is independent of the group-box caption above it.
        /// </summary>
        public string GbSortTarget { get { return gbSortTarget; } set { gbSortTarget = value; } }
        public string RbtnSortReportName { get { return rbtnSortReportName; } set { rbtnSortReportName = value; } }
        public string RbtnSortRegist { get { return rbtnSortRegist; } set { rbtnSortRegist = value; } }
        public string RbtnSortUpdate { get { return rbtnSortUpdate; } set { rbtnSortUpdate = value; } }
        public string RbtnSortTopId { get { return rbtnSortTopId; } set { rbtnSortTopId = value; } }
        public string GbSortType { get { return gbSortType; } set { gbSortType = value; } }
        public string RbtnSortAsc { get { return rbtnSortAsc; } set { rbtnSortAsc = value; } }
        public string RbtnSortDesc { get { return rbtnSortDesc; } set { rbtnSortDesc = value; } }

        /// <summary>
        /// The search button texts cover search, cancel, and searching by name, ID, remarks or all.
        /// None of them affects how a search runs.
        /// </summary>
        public string BtnSearchList { get { return btnSearchList; } set { btnSearchList = value; } }
        public string BtnCancelSearchList { get { return btnCancelSearchList; } set { btnCancelSearchList = value; } }
        public string BtnSearchName { get { return btnSearchName; } set { btnSearchName = value; } }
        public string BtnSearchId { get { return btnSearchId; } set { btnSearchId = value; } }
        public string BtnSearchRemarks { get { return btnSearchRemarks; } set { btnSearchRemarks = value; } }
        public string BtnSearchAll { get { return btnSearchAll; } set { btnSearchAll = value; } }

        /// <summary>
        /// The applying and remand status texts are display strings only. A caller that compares a
        /// status against them depends on the current language's wording.
        /// </summary>
        public string TxtEditStatusApplying { get { return txtEditStatusApplying; } set { txtEditStatusApplying = value; } }
        public string TxtEditStatusRemand { get { return txtEditStatusRemand; } set { txtEditStatusRemand = value; } }

        /// <summary>
        /// A single caption for the copy-to-clipboard button. It does not copy anything itself.
        /// </summary>
        public string BtnCopyToClipboard { get { return btnCopyToClipboard; } set { btnCopyToClipboard = value; } }

        /// <summary>
        /// The grammar setting button and its three tab captions are four unrelated fields.
        /// </summary>
        public string ButtonGrammarSetting { get { return buttonGrammarSetting; } set { buttonGrammarSetting = value; } }
        public string TabItemMoveClusterWordsSetting { get { return tabItemMoveClusterWordsSetting; } set { tabItemMoveClusterWordsSetting = value; } }
        public string TabItemSelectItemWordsSetting { get { return tabItemSelectItemWordsSetting; } set { tabItemSelectItemWordsSetting = value; } }
        public string TabItemCommonGrammarSetting { get { return tabItemCommonGrammarSetting; } set { tabItemCommonGrammarSetting = value; } }

        /// <summary>
        /// The last three texts are the select-item search label and the move-cluster search and
        /// clear buttons. They follow the same field read and write as every property above.
        /// </summary>
        public string LblSearchSelectItem { get { return lblSearchSelectItem; } set { lblSearchSelectItem = value; } }
        public string BtnSearchMoveCluster { get { return btnSearchMoveCluster; } set { btnSearchMoveCluster = value; } }
        public string BtnSearchClearMoveCluster { get { return btnSearchClearMoveCluster; } set { btnSearchClearMoveCluster = value; } }
    }
}

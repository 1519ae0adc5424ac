/*
 * Keeps one caption string per screen element as a private field behind a public get/set property,
 * so one LanguageFile instance is a shared store that a loading step fills and the windows then
 * read. Every field starts as an empty string, so a caption that is never assigned reads as ""
 * rather than null. The properties do no checking, trimming or conversion: a getter returns
 * exactly what its setter last received, null included. Captions are independent of one another,
 * so they can be assigned in any order, but a screen that reads one before it is assigned gets the
 * empty default.
 */
namespace LibConMas
{
    public partial class LanguageFile
    {
        /// <summary>
        /// Holds the current language as plain text. Nothing in this class checks it against known
        /// languages or reloads the other captions when it changes, so changing it alone leaves
        /// every caption as it was.
        /// </summary>
        public string Language
        {
            // Before any assignment this returns the empty string from the field initializer.
            // After Language = null it returns null, so a caller comparing it should allow for
            // both.
            get { return language; }
            // Stores the value as given, with no comparison to the old one. The last write wins,
            // and writing the same text again changes nothing a reader can see.
            set { language = value; }
        }

        /// <summary>
        /// Title of the main screen. The class supplies no fallback text, so if this is never
        /// assigned the title reads as the empty string.
        /// </summary>
        public string LblAppTitle
        {
            get { return lblAppTitle; }
            set { lblAppTitle = value; }
        }

        /// <summary>
        /// Each window title has its own field, so setting this one leaves LblAppTitle and
        /// LblAppTitleForEdgeOCR untouched. A screen that wants the main title must read
        /// LblAppTitle itself.
        /// </summary>
        public string LblAppTitleForScan
        {
            get { return lblAppTitleForScan; }
            set { lblAppTitleForScan = value; }
        }

        /// <summary>
        /// Stored and returned unchanged, like every other caption here. It is empty until
        /// assigned.
        /// </summary>
        public string LblAppTitleForEdgeOCR
        {
            get { return lblAppTitleForEdgeOCR; }
            set { lblAppTitleForEdgeOCR = value; }
        }

        /// <summary>
        /// Independent state with an empty-string default. Assigning it affects no other caption.
        /// </summary>
        public string LblBrImageTitleName
        {
            get { return lblBrImageTitleName; }
            set { lblBrImageTitleName = value; }
        }

        /// <summary>
        /// Caption for the history area. It is a plain stored string, and no value is derived from
        /// it or from any other member.
        /// </summary>
        public string LblHisitory
        {
            get { return lblHisitory; }
            set { lblHisitory = value; }
        }

        /// <summary>
        /// The menu summary above covers MenuNewReport through MenuImport. These four captions
        /// share no state, so filling one never fills the others.
        /// </summary>
        public string MenuNewReport
        {
            get { return menuNewReport; }
            set { menuNewReport = value; }
        }
        public string MenuEdit
        {
            get { return menuEdit; }
            set { menuEdit = value; }
        }
        public string MenuCopy
        {
            get { return menuCopy; }
            set { menuCopy = value; }
        }
        public string MenuImport
        {
            get { return menuImport; }
            set { menuImport = value; }
        }

        /// <summary>
        /// Starts the thumbnail-frame text group, which runs through TxtRemandComment. These
        /// properties only store text and format nothing, so a date, count or revision shown next
        /// to one is not produced by these members.
        /// </summary>
        public string TxtTopId
        {
            get { return txtTopId; }
            set { txtTopId = value; }
        }
        public string TxtThumbnailTitle
        {
            get { return txtThumbnailTitle; }
            set { txtThumbnailTitle = value; }
        }
        public string TxtClusterCount
        {
            get { return txtClusterCount; }
            set { txtClusterCount = value; }
        }
        public string TxtCreateDate
        {
            get { return txtCreateDate; }
            set { txtCreateDate = value; }
        }
        public string TxtUpdate
        {
            get { return txtUpdate; }
            set { txtUpdate = value; }
        }
        public string TxtRevision
        {
            get { return txtRevision; }
            set { txtRevision = value; }
        }
        public string TxtRemandComment
        {
            get { return txtRemandComment; }
            set { txtRemandComment = value; }
        }

        /// <summary>
        /// Starts the group for the form display window, BtnClosedReport through BtnOpenReport.
        /// These are three button captions with no link between them.
        /// </summary>
        public string BtnClosedReport
        {
            get { return btnClosedReport; }
            set { btnClosedReport = value; }
        }
        public string BtnTestReport
        {
            get { return btnTestReport; }
            set { btnTestReport = value; }
        }
        public string BtnOpenReport
        {
            get { return btnOpenReport; }
            set { btnOpenReport = value; }
        }

        /// <summary>
        /// First member under the window-duplication menu summary. No later summary closes this
        /// group, so the captions that follow it are grouped only by their position in the file.
        /// </summary>
        public string TabItemDesigner
        {
            get { return tabItemDesigner; }
            set { tabItemDesigner = value; }
        }
        public string MenuSaveTemporary
        {
            get { return menuSaveTemporary; }
            set { menuSaveTemporary = value; }
        }
        public string MenuSaveAndExit
        {
            get { return menuSaveAndExit; }
            set { menuSaveAndExit = value; }
        }
        public string MenuSavePublicAndExit
        {
            get { return menuSavePublicAndExit; }
            set { menuSavePublicAndExit = value; }
        }
        public string MenuSaveTestAndExit
        {
            get { return menuSaveTestAndExit; }
            set { menuSaveTestAndExit = value; }
        }
        public string MenuExport
        {
            get { return menuExport; }
            set { menuExport = value; }
        }
        public string MenuDeleteExit
        {
            get { return menuDeleteExit; }
            set { menuDeleteExit = value; }
        }
        public string MenuItemSheet
        {
            get { return menuItemSheet; }
            set { menuItemSheet = value; }
        }
        public string MenuItemSheetReturn
        {
            get { return menuItemSheetReturn; }
            set { menuItemSheetReturn = value; }
        }
        public string MenuItemDesignerEx
        {
            get { return menuItemDesignerEx; }
            set { menuItemDesignerEx = value; }
        }
        public string MenuItemDesignerExReturn
        {
            get { return menuItemDesignerExReturn; }
            set { menuItemDesignerExReturn = value; }
        }

        public string MenuOutputExcel
        {
            get { return menuOutputExcel; }
            set { menuOutputExcel = value; }
        }

        public string LblSheets
        {
            get { return lblSheets; }
            set { lblSheets = value; }
        }
        public string LblZoomable
        {
            get { return lblZoomable; }
            set { lblZoomable = value; }
        }
        public string LblClusterMode
        {
            get { return lblClusterMode; }
            set { lblClusterMode = value; }
        }

        public string ButtonArrangeMode
        {
            get { return buttonArrangeMode; }
            set { buttonArrangeMode = value; }
        }
        public string ButtonSelectMode
        {
            get { return buttonSelectMode; }
            set { buttonSelectMode = value; }
        }
        public string ButtonNotMove
        {
            get { return buttonNotMove; }
            set { buttonNotMove = value; }
        }
        public string ButtonHandMode
        {
            get { return buttonHandMode; }
            set { buttonHandMode = value; }
        }
        public string ButtonNetworkMode
        {
            get { return buttonNetworkMode; }
            set { buttonNetworkMode = value; }
        }
        public string ButtonCarbonCopyMode
        {
            get { return buttonCarbonCopyMode; }
            set { buttonCarbonCopyMode = value; }
        }
        public string ButtonMoveCopyMode
        {
            get { return buttonMoveCopyMode; }
            set { buttonMoveCopyMode = value; }
        }
        public string ButtonQrDivideMode
        {
            get { return buttonQrDivideMode; }
            set { buttonQrDivideMode = value; }
        }
        public string ButtonDeviceDivideMode
        {
            get { return buttonDeviceDivideMode; }
            set { buttonDeviceDivideMode = value; }
        }
        public string ButtonPreviewMode
        {
            get { return buttonPreviewMode; }
            set { buttonPreviewMode = value; }
        }
        public string ButtonChangeName
        {
            get { return buttonChangeName; }
            set { buttonChangeName = value; }
        }

        public string LblCopyMode
        {
            get { return lblCopyMode; }
            set { lblCopyMode = value; }
        }
        public string ButtonCopyVertical
        {
            get { return buttonCopyVertical; }
            set { buttonCopyVertical = value; }
        }
        public string ButtonCopyHorizontal
        {
            get { return buttonCopyHorizontal; }
            set { buttonCopyHorizontal = value; }
        }
        public string ButtonReportInfo
        {
            get { return buttonReportInfo; }
            set { buttonReportInfo = value; }
        }
        public string ButtonAllSheetCopyAble
        {
            get { return buttonAllSheetCopyAble; }
            set { buttonAllSheetCopyAble = value; }
        }
        public string ButtonAllSheetCopyDisable
        {
            get { return buttonAllSheetCopyDisable; }
            set { buttonAllSheetCopyDisable = value; }
        }

        public string LabelGridTitle
        {
            get { return labelGridTitle; }
            set { labelGridTitle = value; }
        }
        public string LabelClusterReamrks
        {
            get { return labelClusterReamrks; }
            set { labelClusterReamrks = value; }
        }
        public string LabelNetworkGridTitle
        {
            get { return labelNetworkGridTitle; }
            set { labelNetworkGridTitle = value; }
        }
        public string LabelCarbonCopyGridTitle
        {
            get { return labelCarbonCopyGridTitle; }
            set { labelCarbonCopyGridTitle = value; }
        }
        public string LabelMoveCopyGridTitle
        {
            get { return labelMoveCopyGridTitle; }
            set { labelMoveCopyGridTitle = value; }
        }
        public string MenuItemCopyVertical
        {
            get { return menuItemCopyVertical; }
            set { menuItemCopyVertical = value; }
        }
        public string MenuItemCopyHorizontal
        {
            get { return menuItemCopyHorizontal; }
            set { menuItemCopyHorizontal = value; }
        }
        public string MenuItemCopy
        {
            get { return menuItemCopy; }
            set { menuItemCopy = value; }
        }
        public string MenuItemPaste
        {
            get { return menuItemPaste; }
            set { menuItemPaste = value; }
        }
        public string MenuItemPasteAll
        {
            get { return menuItemPasteAll; }
            set { menuItemPasteAll = value; }
        }
        public string MenuItemSettingCopy
        {
            get { return menuItemSettingCopy; }
            set { menuItemSettingCopy = value; }
        }
        public string MenuItemSettingPaste
        {
            get { return menuItemSettingPaste; }
            set { menuItemSettingPaste = value; }
        }
        public string MenuItemSettingPasteSetting
        {
            get { return menuItemSettingPasteSetting; }
            set { menuItemSettingPasteSetting = value; }
        }
        public string MenuItemSettingPasteCalculate
        {
            get { return menuItemSettingPasteCalculate; }
            set { menuItemSettingPasteCalculate = value; }
        }
        public string MenuItemSettingPasteNote
        {
            get { return menuItemSettingPasteNote; }
            set { menuItemSettingPasteNote = value; }
        }
        public string MenuItemSettingPasteFont
        {
            get { return menuItemSettingPasteFont; }
            set { menuItemSettingPasteFont = value; }
        }
        public string MenuItemClusterCopyPaste
        {
            get { return menuItemClusterCopyPaste; }
            set { menuItemClusterCopyPaste = value; }
        }
        public string MenuItemAllSettingCopy
        {
            get { return menuItemAllSettingCopy; }
            set { menuItemAllSettingCopy = value; }
        }
        public string MenuItemAllSettingPaste
        {
            get { return menuItemAllSettingPaste; }
            set { menuItemAllSettingPaste = value; }
        }
        public string MenuItemTimeCalculateMode
        {
            get { return menuItemTimeCalculateMode; }
            set { menuItemTimeCalculateMode = value; }
        }
        public string MenuItemTimeCalculateModeCancel
        {
            get { return menuItemTimeCalculateModeCancel; }
            set { menuItemTimeCalculateModeCancel = value; }
        }
        public string MenuItemActionBatchClear
        {
            get { return menuItemActionBatchClear; }
            set { menuItemActionBatchClear = value; }
        }
        public string MenuItemMasterDirectInput
        {
            get { return menuItemMasterDirectInput; }
            set { menuItemMasterDirectInput = value; }
        }
        public string MenuItemMasterDirectInput1
        {
            get { return menuItemMasterDirectInput1; }
            set { menuItemMasterDirectInput1 = value; }
        }
        public string MenuItemMasterDirectInput0
        {
            get { return menuItemMasterDirectInput0; }
            set { menuItemMasterDirectInput0 = value; }
        }
        public string MenuItemRequired
        {
            get { return menuItemRequired; }
            set { menuItemRequired = value; }
        }
        public string MenuItemRequiredOn
        {
            get { return menuItemRequiredOn; }
            set { menuItemRequiredOn = value; }
        }
        public string MenuItemRequiredOff
        {
            get { return menuItemRequiredOff; }
            set { menuItemRequiredOff = value; }
        }
        public string MenuItemMoveCopy
        {
            get { return menuItemMoveCopy; }
            set { menuItemMoveCopy = value; }
        }
        public string MenuItemMoveCopyNotClear
        {
            get { return menuItemMoveCopyNotClear; }
            set { menuItemMoveCopyNotClear = value; }
        }
        public string MenuItemMoveCopyClear
        {
            get { return menuItemMoveCopyClear; }
            set { menuItemMoveCopyClear = value; }
        }
        public string MenuItemMoveCopyClearAndDefault
        {
            get { return menuItemMoveCopyClearAndDefault; }
            set { menuItemMoveCopyClearAndDefault = value; }
        }
        public string MenuItemMoveCopyNotClearAll
        {
            get { return menuItemMoveCopyNotClearAll; }
            set { menuItemMoveCopyNotClearAll = value; }
        }
        public string MenuItemMoveCopyClearAll
        {
            get { return menuItemMoveCopyClearAll; }
            set { menuItemMoveCopyClearAll = value; }
        }
        public string MenuItemMoveCopyClearAndDefaultAll
        {
            get { return menuItemMoveCopyClearAndDefaultAll; }
            set { menuItemMoveCopyClearAndDefaultAll = value; }
        }


        public string MenuItemCooperationCluster
        {
            get { return menuItemCooperationCluster; }
            set { menuItemCooperationCluster = value; }
        }
        public string MenuItemCooperationClusterOn
        {
            get { return menuItemCooperationClusterOn; }
            set { menuItemCooperationClusterOn = value; }
        }
        public string MenuItemCooperationClusterOff
        {
            get { return menuItemCooperationClusterOff; }
            set { menuItemCooperationClusterOff = value; }
        }
        public string MenuItemExternal
        {
            get { return menuItemExternal; }
            set { menuItemExternal = value; }
        }
        public string MenuItemExternalOn
        {
            get { return menuItemExternalOn; }
            set { menuItemExternalOn = value; }
        }
        public string MenuItemExternalEditOn
        {
            get { return menuItemExternalEditOn; }
            set { menuItemExternalEditOn = value; }
        }
        public string MenuItemExternalnOff
        {
            get { return menuItemExternalnOff; }
            set { menuItemExternalnOff = value; }
        }
        public string MenuItemExcelOutputValue
        {
            get { return menuItemExcelOutputValue; }
            set { menuItemExcelOutputValue = value; }
        }
        public string MenuItemExcelOutputValue1
        {
            get { return menuItemExcelOutputValue1; }
            set { menuItemExcelOutputValue1 = value; }
        }
        public string MenuItemExcelOutputValue0
        {
            get { return menuItemExcelOutputValue0; }
            set { menuItemExcelOutputValue0 = value; }
        }
        public string MenuItemValueToRemarksAndSystemKey
        {
            get { return menuItemValueToRemarksAndSystemKey; }
            set { menuItemValueToRemarksAndSystemKey = value; }
        }
        public string MenuItemUndo
        {
            get { return menuItemUndo; }
            set { menuItemUndo = value; }
        }
        public string MenuItemDelete
        {
            get { return menuItemDelete; }
            set { menuItemDelete = value; }
        }
        public string MenuItemEditParameter
        {
            get { return menuItemEditParameter; }
            set { menuItemEditParameter = value; }
        }
        public string MenuItemDeleteListDisplay
        {
            get { return menuItemDeleteListDisplay; }
            set { menuItemDeleteListDisplay = value; }
        }
        public string MenuItemDeleteRecord
        {
            get { return menuItemDeleteRecord; }
            set { menuItemDeleteRecord = value; }
        }
        public string MenuItemValueLink
        {
            get { return menuItemValueLink; }
            set { menuItemValueLink = value; }
        }
        public string MenuItemInequality
        {
            get { return menuItemInequality; }
            set { menuItemInequality = value; }
        }
        public string MenuItemNetworkRequired
        {
            get { return menuItemNetworkRequired; }
            set { menuItemNetworkRequired = value; }
        }
        public string MenuItemMasterNetwork
        {
            get { return menuItemMasterNetwork; }
            set { menuItemMasterNetwork = value; }
        }
        public string MenuItemNetworkCopy
        {
            get { return menuItemNetworkCopy; }
            set { menuItemNetworkCopy = value; }
        }
        public string MenuItemNetworkPaste
        {
            get { return menuItemNetworkPaste; }
            set { menuItemNetworkPaste = value; }
        }
        public string MenuItemNetworkSettingPaste
        {
            get { return menuItemNetworkSettingPaste; }
            set { menuItemNetworkSettingPaste = value; }
        }
        public string MenuItemNetworkDelete
        {
            get { return menuItemNetworkDelete; }
            set { menuItemNetworkDelete = value; }
        }
        public string MenuItemDeleteNetwork
        {
            get { return menuItemDeleteNetwork; }
            set { menuItemDeleteNetwork = value; }
        }
        public string MenuItemDeleteCarbonCopy
        {
            get { return menuItemDeleteCarbonCopy; }
            set { menuItemDeleteCarbonCopy = value; }
        }
        public string MenuItemDeleteSheet
        {
            get { return menuItemDeleteSheet; }
            set { menuItemDeleteSheet = value; }
        }
        public string MenuItemFileInsertUp
        {
            get { return menuItemFileInsertUp; }
            set { menuItemFileInsertUp = value; }
        }
        public string MenuItemFileInsertUnder
        {
            get { return menuItemFileInsertUnder; }
            set { menuItemFileInsertUnder = value; }
        }
        public string MenuItemFileInsertUpSheet
        {
            get { return menuItemFileInsertUpSheet; }
            set { menuItemFileInsertUpSheet = value; }
        }
        public string MenuItemMultiInsertUpSheet
        {
            get { return menuItemMultiInsertUpSheet; }
            set { menuItemMultiInsertUpSheet = value; }
        }
        public string MenuItemFileInsertUnderSheet
        {
            get { return menuItemFileInsertUnderSheet; }
            set { menuItemFileInsertUnderSheet = value; }
        }
        public string MenuItemMultiInsertUnderSheet
        {
            get { return menuItemMultiInsertUnderSheet; }
            set { menuItemMultiInsertUnderSheet = value; }
        }
        public string MenuItemSheetSettingCopy
        {
            get { return menuItemSheetSettingCopy; }
            set { menuItemSheetSettingCopy = value; }
        }
        public string MenuItemSheetSettingPaste
        {
            get { return menuItemSheetSettingPaste; }
            set { menuItemSheetSettingPaste = value; }
        }
        public string MenuItemDeleteMoveCopy
        {
            get { return menuItemDeleteMoveCopy; }
            set { menuItemDeleteMoveCopy = value; }
        }
        public string MenuItemCustomMasterModeOn
        {
            get { return menuItemCustomMasterModeOn; }
            set { menuItemCustomMasterModeOn = value; }
        }
        public string MenuItemCustomMasterModeOff
        {
            get { return menuItemCustomMasterModeOff; }
            set { menuItemCustomMasterModeOff = value; }
        }

        /// <summary>
        /// First of fourteen numbered headings for the frame grid, XamDataGridClustersData1 to
        /// XamDataGridClustersData14. The numbers are part of the names only, and no array or index
        /// maps them. A caller that needs heading n must name that property, and adding a fifteenth
        /// heading means adding a new field and property pair.
        /// </summary>
        public string XamDataGridClustersData1
        {
            get { return xamDataGridClustersData1; }
            set { xamDataGridClustersData1 = value; }
        }
        public string XamDataGridClustersData2
        {
            get { return xamDataGridClustersData2; }
            set { xamDataGridClustersData2 = value; }
        }
        public string XamDataGridClustersData3
        {
            get { return xamDataGridClustersData3; }
            set { xamDataGridClustersData3 = value; }
        }
        public string XamDataGridClustersData4
        {
            get { return xamDataGridClustersData4; }
            set { xamDataGridClustersData4 = value; }
        }
        public string XamDataGridClustersData5
        {
            get { return xamDataGridClustersData5; }
            set { xamDataGridClustersData5 = value; }
        }
        public string XamDataGridClustersData6
        {
            get { return xamDataGridClustersData6; }
            set { xamDataGridClustersData6 = value; }
        }
        public string XamDataGridClustersData7
        {
            get { return xamDataGridClustersData7; }
            set { xamDataGridClustersData7 = value; }
        }
        public string XamDataGridClustersData8
        {
            get { return xamDataGridClustersData8; }
            set { xamDataGridClustersData8 = value; }
        }
        public string XamDataGridClustersData9
        {
            get { return xamDataGridClustersData9; }
            set { xamDataGridClustersData9 = value; }
        }
        public string XamDataGridClustersData10
        {
            get { return xamDataGridClustersData10; }
            set { xamDataGridClustersData10 = value; }
        }
        public string XamDataGridClustersData11
        {
            get { return xamDataGridClustersData11; }
            set { xamDataGridClustersData11 = value; }
        }
        public string XamDataGridClustersData12
        {
            get { return xamDataGridClustersData12; }
            set { xamDataGridClustersData12 = value; }
        }
        public string XamDataGridClustersData13
        {
            get { return xamDataGridClustersData13; }
            set { xamDataGridClustersData13 = value; }
        }
        public string XamDataGridClustersData14
        {
            get { return xamDataGridClustersData14; }
            set { xamDataGridClustersData14 = value; }
        }

        /// <summary>
        /// Twelve headings for the grid of frames that move together. The count differs from the
        /// frame grid's fourteen, and nothing checks either count against the grid that shows it.
        /// </summary>
        public string XamDataGridNetworksData1
        {
            get { return xamDataGridNetworksData1; }
            set { xamDataGridNetworksData1 = value; }
        }
        public string XamDataGridNetworksData2
        {
            get { return xamDataGridNetworksData2; }
            set { xamDataGridNetworksData2 = value; }
        }
        public string XamDataGridNetworksData3
        {
            get { return xamDataGridNetworksData3; }
            set { xamDataGridNetworksData3 = value; }
        }
        public string XamDataGridNetworksData4
        {
            get { return xamDataGridNetworksData4; }
            set { xamDataGridNetworksData4 = value; }
        }
        public string XamDataGridNetworksData5
        {
            get { return xamDataGridNetworksData5; }
            set { xamDataGridNetworksData5 = value; }
        }
        public string XamDataGridNetworksData6
        {
            get { return xamDataGridNetworksData6; }
            set { xamDataGridNetworksData6 = value; }
        }
        public string XamDataGridNetworksData7
        {
            get { return xamDataGridNetworksData7; }
            set { xamDataGridNetworksData7 = value; }
        }
        public string XamDataGridNetworksData8
        {
            get { return xamDataGridNetworksData8; }
            set { xamDataGridNetworksData8 = value; }
        }
        public string XamDataGridNetworksData9
        {
            get { return xamDataGridNetworksData9; }
            set { xamDataGridNetworksData9 = value; }
        }
        public string XamDataGridNetworksData10
        {
            get { return xamDataGridNetworksData10; }
            set { xamDataGridNetworksData10 = value; }
        }
        public string XamDataGridNetworksData11
        {
            get { return xamDataGridNetworksData11; }
            set { xamDataGridNetworksData11 = value; }
        }
        public string XamDataGridNetworksData12
        {
            get { return xamDataGridNetworksData12; }
            set { xamDataGridNetworksData12 = value; }
        }

        /// <summary>
        /// Seven headings for the carbon-copy remarks grid, numbered 1 to 7.
        /// </summary>
        public string XamDataGridCarbonCopysData1
        {
            get { return xamDataGridCarbonCopysData1; }
            set { xamDataGridCarbonCopysData1 = value; }
        }
        public string XamDataGridCarbonCopysData2
        {
            get { return xamDataGridCarbonCopysData2; }
            set { xamDataGridCarbonCopysData2 = value; }
        }
        public string XamDataGridCarbonCopysData3
        {
            get { return xamDataGridCarbonCopysData3; }
            set { xamDataGridCarbonCopysData3 = value; }
        }
        public string XamDataGridCarbonCopysData4
        {
            get { return xamDataGridCarbonCopysData4; }
            set { xamDataGridCarbonCopysData4 = value; }
        }
        public string XamDataGridCarbonCopysData5
        {
            get { return xamDataGridCarbonCopysData5; }
            set { xamDataGridCarbonCopysData5 = value; }
        }
        public string XamDataGridCarbonCopysData6
        {
            get { return xamDataGridCarbonCopysData6; }
            set { xamDataGridCarbonCopysData6 = value; }
        }
        public string XamDataGridCarbonCopysData7
        {
            get { return xamDataGridCarbonCopysData7; }
            set { xamDataGridCarbonCopysData7 = value; }
        }

        /// <summary>
        /// Also seven headings, like the CarbonCopys group, but the two groups share no fields.
        /// Matching numbers in their names do not mean matching text.
        /// </summary>
        public string XamDataGridReportCopysData1
        {
            get { return xamDataGridReportCopysData1; }
            set { xamDataGridReportCopysData1 = value; }
        }
        public string XamDataGridReportCopysData2
        {
            get { return xamDataGridReportCopysData2; }
            set { xamDataGridReportCopysData2 = value; }
        }
        public string XamDataGridReportCopysData3
        {
            get { return xamDataGridReportCopysData3; }
            set { xamDataGridReportCopysData3 = value; }
        }
        public string XamDataGridReportCopysData4
        {
            get { return xamDataGridReportCopysData4; }
            set { xamDataGridReportCopysData4 = value; }
        }
        public string XamDataGridReportCopysData5
        {
            get { return xamDataGridReportCopysData5; }
            set { xamDataGridReportCopysData5 = value; }
        }
        public string XamDataGridReportCopysData6
        {
            get { return xamDataGridReportCopysData6; }
            set { xamDataGridReportCopysData6 = value; }
        }
        public string XamDataGridReportCopysData7
        {
            get { return xamDataGridReportCopysData7; }
            set { xamDataGridReportCopysData7 = value; }
        }

        /// <summary>
        /// Nine headings for the QR device divide grid, numbered 1 to 9. Each is empty until
        /// assigned.
        /// </summary>
        public string XamDataGridQrDividesData1
        {
            get { return xamDataGridQrDividesData1; }
            set { xamDataGridQrDividesData1 = value; }
        }
        public string XamDataGridQrDividesData2
        {
            get { return xamDataGridQrDividesData2; }
            set { xamDataGridQrDividesData2 = value; }
        }
        public string XamDataGridQrDividesData3
        {
            get { return xamDataGridQrDividesData3; }
            set { xamDataGridQrDividesData3 = value; }
        }
        public string XamDataGridQrDividesData4
        {
            get { return xamDataGridQrDividesData4; }
            set { xamDataGridQrDividesData4 = value; }
        }
        public string XamDataGridQrDividesData5
        {
            get { return xamDataGridQrDividesData5; }
            set { xamDataGridQrDividesData5 = value; }
        }
        public string XamDataGridQrDividesData6
        {
            get { return xamDataGridQrDividesData6; }
            set { xamDataGridQrDividesData6 = value; }
        }
        public string XamDataGridQrDividesData7
        {
            get { return xamDataGridQrDividesData7; }
            set { xamDataGridQrDividesData7 = value; }
        }
        public string XamDataGridQrDividesData8
        {
            get { return xamDataGridQrDividesData8; }
            set { xamDataGridQrDividesData8 = value; }
        }
        public string XamDataGridQrDividesData9
        {
            get { return xamDataGridQrDividesData9; }
            set { xamDataGridQrDividesData9 = value; }
        }

        /// <summary>
        /// Seven headings for the device code divide grid. The two EditItem captions after them
        /// form a separate pair.
        /// </summary>
        public string XamDataGridDeviceCodeDividesData1
        {
            get { return xamDataGridDeviceCodeDividesData1; }
            set { xamDataGridDeviceCodeDividesData1 = value; }
        }
        public string XamDataGridDeviceCodeDividesData2
        {
            get { return xamDataGridDeviceCodeDividesData2; }
            set { xamDataGridDeviceCodeDividesData2 = value; }
        }
        public string XamDataGridDeviceCodeDividesData3
        {
            get { return xamDataGridDeviceCodeDividesData3; }
            set { xamDataGridDeviceCodeDividesData3 = value; }
        }
        public string XamDataGridDeviceCodeDividesData4
        {
            get { return xamDataGridDeviceCodeDividesData4; }
            set { xamDataGridDeviceCodeDividesData4 = value; }
        }
        public string XamDataGridDeviceCodeDividesData5
        {
            get { return xamDataGridDeviceCodeDividesData5; }
            set { xamDataGridDeviceCodeDividesData5 = value; }
        }
        public string XamDataGridDeviceCodeDividesData6
        {
            get { return xamDataGridDeviceCodeDividesData6; }
            set { xamDataGridDeviceCodeDividesData6 = value; }
        }
        public string XamDataGridDeviceCodeDividesData7
        {
            get { return xamDataGridDeviceCodeDividesData7; }
            set { xamDataGridDeviceCodeDividesData7 = value; }
        }
        public string XamDataGridDeviceCodeDividesEditItem1
        {
            get { return xamDataGridDeviceCodeDividesEditItem1; }
            set { xamDataGridDeviceCodeDividesEditItem1 = value; }
        }
        public string XamDataGridDeviceCodeDividesEditItem2
        {
            get { return xamDataGridDeviceCodeDividesEditItem2; }
            set { xamDataGridDeviceCodeDividesEditItem2 = value; }
        }
        //TOP画面
        /// <summary>
        /// Starts the top-screen captions, marked by the TOP screen comment above.
        /// </summary>
        public string TabItemTopSetting
        {
            get { return tabItemTopSetting; }
            set { tabItemTopSetting = value; }
        }

        //--------ボタン
        /// <summary>
        /// BtnFromFile and BtnFromMultiPageFile are separate button captions.
        /// </summary>
        public string BtnFromFile
        {
            get { return btnFromFile; }
            set { btnFromFile = value; }
        }
        public string BtnFromMultiPageFile
        {
            get { return btnFromMultiPageFile; }
            set { btnFromMultiPageFile = value; }
        }
        public string BtnImportDefinition
        {
            get { return btnImportDefinition; }
            set { btnImportDefinition = value; }
        }
        public string BtnFromHistory
        {
            get { return btnFromHistory; }
            set { btnFromHistory = value; }
        }
        public string BtnBackHistory
        {
            get { return btnBackHistory; }
            set { btnBackHistory = value; }
        }
        public string BtnCancel
        {
            get { return btnCancel; }
            set { btnCancel = value; }
        }
        public string CbxImportDefinitionExcelCom
        {
            get { return cbxImportDefinitionExcelCom; }
            set { cbxImportDefinitionExcelCom = value; }
        }

        public string LblTopTitle
        {
            get { return lblTopTitle; }
            set { lblTopTitle = value; }
        }
        public string TxtDefaultTopTitle
        {
            get { return txtDefaultTopTitle; }
            set { txtDefaultTopTitle = value; }
        }
        public string StatusBarNoTopTitle
        {
            get { return statusBarNoTopTitle; }
            set { statusBarNoTopTitle = value; }
        }
        public string LblAutoTitle
        {
            get { return lblAutoTitle; }
            set { lblAutoTitle = value; }
        }
        public string BtnAutoTitleNewPreview
        {
            get { return btnAutoTitleNewPreview; }
            set { btnAutoTitleNewPreview = value; }
        }
        public string BtnAutoTitleSetting
        {
            get { return btnAutoTitleSetting; }
            set { btnAutoTitleSetting = value; }
        }

        public string LblReportType
        {
            get { return lblReportType; }
            set { lblReportType = value; }
        }

        //------ラジオボタン
        /// <summary>
        /// RbtnSheet, RbtnSet and RbtnBook hold the radio button captions. The selected option is
        /// not stored here.
        /// </summary>
        public string RbtnSheet
        {
            get { return rbtnSheet; }
            set { rbtnSheet = value; }
        }
        public string RbtnSet
        {
            get { return rbtnSet; }
            set { rbtnSet = value; }
        }
        public string RbtnBook
        {
            get { return rbtnBook; }
            set { rbtnBook = value; }
        }

        //------ラベル
        /// <summary>
        /// LblPage and LblLifeTime are the last labels in the class. Any page or lifetime value
        /// shown with them is held elsewhere.
        /// </summary>
        public string LblPage
        {
            get { return lblPage; }
            set { lblPage = value; }
        }
        public string LblLifeTime
        {
            get { return lblLifeTime; }
            // As with every setter in the class, the value is stored without trimming, so leading
            // or trailing spaces in the assigned text are returned to readers as is.
            set { lblLifeTime = value; }
        }
    }
}

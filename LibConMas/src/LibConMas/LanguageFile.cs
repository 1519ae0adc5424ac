/*
 * Stores every display text of the designer as a separate private instance field of LanguageFile
 * and fills them through one call to ReadLanguageFile in the constructor. C# runs all field
 * initializers before the constructor body, so ReadLanguageFile always starts from the declared
 * values and may overwrite any of them. excelConMasSheet is the one field declared with a
 * non-empty value. Fields are grouped by window or feature, and within a group the names usually
 * carry sequence numbers, as in mainMessageEdit1 to mainMessageEdit134. Because every field is
 * private, only members of LanguageFile can read or write them.
 */
using System.Windows;
using System.IO.Compression;
using System.Security.Policy;

namespace LibConMas
{
	/// <summary>
	/// 言語設定ファイルクラス
	/// </summary>
	public partial class LanguageFile
    {
        /// <summary>
        /// These are all instance fields, not static ones. Each LanguageFile object therefore
        /// carries its own copy of well over two thousand strings. Each construction also repeats
        /// the ReadLanguageFile call in the constructor instead of sharing one loaded set between
        /// objects.
        /// </summary>
        private string language = "";
        private string lblAppTitle = "";
        private string lblAppTitleForScan = "";
        private string lblAppTitleForEdgeOCR = "";
        private string lblBrImageTitleName = "";
        private string lblHisitory = "";
        private string menuNewReport = "";
        private string menuEdit = "";
        private string menuCopy = "";
        private string menuImport = "";
        private string txtTopId = "";
        private string txtThumbnailTitle = "";
        private string txtClusterCount = "";
        private string txtCreateDate = "";
        private string txtUpdate = "";
        private string txtRevision = "";
        private string txtRemandComment = "";
        private string btnClosedReport = "";
        private string btnTestReport = "";
        private string btnOpenReport = "";
        private string tabItemDesigner = "";
        private string menuSaveTemporary = "";
        private string menuSaveAndExit = "";
        private string menuSavePublicAndExit = "";
        private string menuSaveTestAndExit = "";
        private string menuExport = "";
        private string menuDeleteExit = "";
        private string menuItemSheet = "";
        private string menuItemSheetReturn = "";
        private string menuItemDesignerEx = "";
        private string menuItemDesignerExReturn = "";
        private string menuOutputExcel = "";
        private string lblSheets = "";
        private string lblZoomable = "";
        private string lblClusterMode = "";
        private string buttonArrangeMode = "";
        private string buttonSelectMode = "";
        private string buttonNotMove = "";
        private string buttonHandMode = "";
        private string buttonNetworkMode = "";
        private string buttonCarbonCopyMode = "";
        private string buttonMoveCopyMode = "";
        private string buttonQrDivideMode = "";
        private string buttonDeviceDivideMode = "";
        private string buttonPreviewMode = "";
        private string buttonChangeName = "";
        private string lblCopyMode = "";
        private string buttonCopyVertical = "";
        private string buttonCopyHorizontal = "";
        private string buttonReportInfo = "";
        private string buttonAllSheetCopyAble = "";
        private string buttonAllSheetCopyDisable = "";
        private string labelGridTitle = "";
        private string labelClusterReamrks = "";
        private string labelNetworkGridTitle = "";
        private string labelCarbonCopyGridTitle = "";
        private string labelMoveCopyGridTitle = "";
        private string menuItemCopyVertical = "";
        private string menuItemCopyHorizontal = "";
        private string menuItemCopy = "";
        private string menuItemPaste = "";
        private string menuItemPasteAll = "";
        private string menuItemSettingCopy = "";
        private string menuItemSettingPaste = "";
        private string menuItemSettingPasteSetting = "";
        private string menuItemSettingPasteCalculate = "";
        private string menuItemSettingPasteNote = "";
        private string menuItemSettingPasteFont = "";
        private string menuItemClusterCopyPaste = "";
        private string menuItemAllSettingCopy = "";
        private string menuItemAllSettingPaste = "";
        private string menuItemTimeCalculateMode = "";
        private string menuItemTimeCalculateModeCancel = "";
        private string menuItemActionBatchClear = "";
        private string menuItemMasterDirectInput = "";
        private string menuItemMasterDirectInput1 = "";
        private string menuItemMasterDirectInput0 = "";
        private string menuItemRequired = "";
        private string menuItemRequiredOn = "";
        private string menuItemRequiredOff = "";
        private string menuItemMoveCopy = "";
        private string menuItemMoveCopyNotClear = "";
        private string menuItemMoveCopyClear = "";
        private string menuItemMoveCopyClearAndDefault = "";
        private string menuItemMoveCopyNotClearAll = "";
        private string menuItemMoveCopyClearAll = "";
        private string menuItemMoveCopyClearAndDefaultAll = "";
        private string menuItemCooperationCluster = "";
        private string menuItemCooperationClusterOn = "";
        private string menuItemCooperationClusterOff = "";
        private string menuItemExternal = "";
        private string menuItemExternalOn = "";
        private string menuItemExternalEditOn = "";
        private string menuItemExternalnOff = "";
        private string menuItemExcelOutputValue = "";
        private string menuItemExcelOutputValue1 = "";
        private string menuItemExcelOutputValue0 = "";
        private string menuItemValueToRemarksAndSystemKey = "";
        private string menuItemUndo = "";
        private string menuItemDelete = "";
        private string menuItemEditParameter = "";
        private string menuItemDeleteListDisplay = "";
        private string menuItemDeleteRecord = "";
        private string menuItemValueLink = "";
        private string menuItemInequality = "";
        private string menuItemNetworkRequired = "";
        private string menuItemMasterNetwork = "";
        private string menuItemNetworkCopy = "";
        private string menuItemNetworkPaste = "";
        private string menuItemNetworkSettingPaste = "";
        private string menuItemNetworkDelete = "";
        private string menuItemDeleteNetwork = "";
        private string menuItemDeleteCarbonCopy = "";
        private string menuItemDeleteSheet = "";
        private string menuItemFileInsertUp = "";
        private string menuItemFileInsertUnder = "";
        private string menuItemFileInsertUpSheet = "";
        private string menuItemMultiInsertUpSheet = "";
        private string menuItemFileInsertUnderSheet = "";
        private string menuItemMultiInsertUnderSheet = "";
        private string menuItemSheetSettingCopy = "";
        private string menuItemSheetSettingPaste = "";
        private string menuItemDeleteMoveCopy = "";
        private string menuItemCustomMasterModeOn = "";
        private string menuItemCustomMasterModeOff = "";
        /// <summary>
        /// Fourteen header texts, xamDataGridClustersData1 to 14, numbered from 1. The number is
        /// only part of the identifier and indexes no array or list, so a grid column has to name
        /// its field directly. A new column needs a new field with the next number, 15.
        /// </summary>
        private string xamDataGridClustersData1 = "";
        private string xamDataGridClustersData2 = "";
        private string xamDataGridClustersData3 = "";
        private string xamDataGridClustersData4 = "";
        private string xamDataGridClustersData5 = "";
        private string xamDataGridClustersData6 = "";
        private string xamDataGridClustersData7 = "";
        private string xamDataGridClustersData8 = "";
        private string xamDataGridClustersData9 = "";
        private string xamDataGridClustersData10 = "";
        private string xamDataGridClustersData11 = "";
        private string xamDataGridClustersData12 = "";
        private string xamDataGridClustersData13 = "";
        private string xamDataGridClustersData14 = "";
        /// <summary>
        /// Twelve network-grid headers numbered 1 to 12, in the same scheme as the fourteen
        /// cluster-grid headers above. The two series are independent, so the same number in each
        /// names two unrelated fields.
        /// </summary>
        private string xamDataGridNetworksData1 = "";
        private string xamDataGridNetworksData2 = "";
        private string xamDataGridNetworksData3 = "";
        private string xamDataGridNetworksData4 = "";
        private string xamDataGridNetworksData5 = "";
        private string xamDataGridNetworksData6 = "";
        private string xamDataGridNetworksData7 = "";
        private string xamDataGridNetworksData8 = "";
        private string xamDataGridNetworksData9 = "";
        private string xamDataGridNetworksData10 = "";
        private string xamDataGridNetworksData11 = "";
        private string xamDataGridNetworksData12 = "";
        /// <summary>
        /// The CarbonCopys series here and the ReportCopys series that follows both have seven
        /// headers, numbered 1 to 7. They are the same length but share no fields, so changing one
        /// grid's texts never changes the other's.
        /// </summary>
        private string xamDataGridCarbonCopysData1 = "";
        private string xamDataGridCarbonCopysData2 = "";
        private string xamDataGridCarbonCopysData3 = "";
        private string xamDataGridCarbonCopysData4 = "";
        private string xamDataGridCarbonCopysData5 = "";
        private string xamDataGridCarbonCopysData6 = "";
        private string xamDataGridCarbonCopysData7 = "";
        private string xamDataGridReportCopysData1 = "";
        private string xamDataGridReportCopysData2 = "";
        private string xamDataGridReportCopysData3 = "";
        private string xamDataGridReportCopysData4 = "";
        private string xamDataGridReportCopysData5 = "";
        private string xamDataGridReportCopysData6 = "";
        private string xamDataGridReportCopysData7 = "";
        /// <summary>
        /// Nine QR-divide headers, numbered 1 to 9. They are counted separately from the twelve
        /// qrDivideSetting texts declared further down, so the two series do not pair up by number.
        /// </summary>
        private string xamDataGridQrDividesData1 = "";
        private string xamDataGridQrDividesData2 = "";
        private string xamDataGridQrDividesData3 = "";
        private string xamDataGridQrDividesData4 = "";
        private string xamDataGridQrDividesData5 = "";
        private string xamDataGridQrDividesData6 = "";
        private string xamDataGridQrDividesData7 = "";
        private string xamDataGridQrDividesData8 = "";
        private string xamDataGridQrDividesData9 = "";
        /// <summary>
        /// Seven device-code-divide headers come first. They are followed by two EditItem texts
        /// numbered 1 and 2, which form a separate series, so the header series still ends at 7.
        /// </summary>
        private string xamDataGridDeviceCodeDividesData1 = "";
        private string xamDataGridDeviceCodeDividesData2 = "";
        private string xamDataGridDeviceCodeDividesData3 = "";
        private string xamDataGridDeviceCodeDividesData4 = "";
        private string xamDataGridDeviceCodeDividesData5 = "";
        private string xamDataGridDeviceCodeDividesData6 = "";
        private string xamDataGridDeviceCodeDividesData7 = "";
        private string xamDataGridDeviceCodeDividesEditItem1 = "";
        private string xamDataGridDeviceCodeDividesEditItem2 = "";
        private string tabItemTopSetting = "";
        private string btnFromFile = "";
        private string btnFromMultiPageFile = "";
        private string btnImportDefinition = "";
        private string btnFromHistory = "";
        private string btnBackHistory = "";
        private string btnCancel = "";
        private string cbxImportDefinitionExcelCom = "";
        private string lblTopTitle = "";
        private string txtDefaultTopTitle = "";
        private string statusBarNoTopTitle = "";
        private string lblAutoTitle = "";
        private string btnAutoTitleNewPreview = "";
        private string btnAutoTitleSetting = "";
        private string lblReportType = "";
        private string rbtnSheet = "";
        private string rbtnSet = "";
        private string rbtnBook = "";
        private string lblPage = "";
        private string lblLifeTime = "";
        private string lblLifeTimeDay = "";
        private string lblLifeTimeTime = "";
        private string lblLifeTimeMin = "";
        private string gbdisplaySaveMenu = "";
        private string lblDisplaySaveMenu = "";
        private string cbxLocalSave = "";
        private string cbxSavePdf = "";
        private string cbxSaveExcel = "";
        private string lblTabletSave = "";
        private string rbtnTabletNotSave = "";
        private string rbtnTabletSave = "";
        private string lblReportNoteTitle = "";
        private string lblReportNoteNameTitle = "";
        private string lblReportNoteDataTitle = "";
        /// <summary>
        /// Ten report-note labels numbered 1 to 10, preceded by a title and a name and data heading
        /// pair. The sheet notes and cluster notes further down repeat this shape with ten numbered
        /// labels each, so the three sets stay alike only if an entry is added to all three.
        /// </summary>
        private string lblReportNote1 = "";
        private string lblReportNote2 = "";
        private string lblReportNote3 = "";
        private string lblReportNote4 = "";
        private string lblReportNote5 = "";
        private string lblReportNote6 = "";
        private string lblReportNote7 = "";
        private string lblReportNote8 = "";
        private string lblReportNote9 = "";
        private string lblReportNote10 = "";
        private string lblSystemKeyCluster = "";
        private string lblReportNoteCluster = "";
        private string lblCalculateMode = "";
        private string rbtncalculateModeOff = "";
        private string rbtncalculateModeOn = "";
        private string lblSortReport = "";
        private string rbtnNotSortReport = "";
        private string rbtnSortReport = "";
        private string lblPinSetting = "";
        private string lblJournalizingDefinition = "";
        private string lblPinCooperationSelectCluster = "";
        private string lblFinishCreateSortedReport = "";
        private string rbtnFinishCreateSortedReportOff = "";
        private string rbtnFinishCreateSortedReportOn = "";
        /// <summary>
        /// Five system-key cluster labels numbered 1 to 5. Here the number sits inside the name, as
        /// in lblSystemKey1Cluster, instead of at the end as in most numbered series in this class.
        /// </summary>
        private string lblSystemKey1Cluster = "";
        private string lblSystemKey2Cluster = "";
        private string lblSystemKey3Cluster = "";
        private string lblSystemKey4Cluster = "";
        private string lblSystemKey5Cluster = "";
        private string lblRenumberedIndex = "";
        private string cbxRenumberedIndex = "";
        private string notDisplayRenumberedIndex = "";
        private string lblTabletEditNote = "";
        private string rbtnMobileNotEditReport = "";
        private string rbtnMobileEditReport = "";
        private string lblRemarksClearCooperation = "";
        private string rbtnRemarksNotClearCooperation = "";
        private string rbtnRemarksClearCooperation = "";
        private string lblIndexType = "";
        private string rbtnIndexTypeClusterId = "";
        private string rbtnIndexTypeMobileDisplay = "";
        private string lblVoiceInputEndTime = "";
        private string rbtnSetVoiceInputEndTime = "";
        private string rbtnNotSetVoiceInputEndTime = "";
        private string lblNetworkAnswerbackMode = "";
        private string rbtnNetworkAnswerbackOff = "";
        private string rbtnNetworkAnswerbackOn = "";
        private string lblAudioRecordingFileFormat = "";
        private string lblChangeXlsx = "";
        private string cbxChangeXlsx = "";
        private string cbxNotChangeXlsx = "";
        private string lblFinishOutput = "";
        private string rbtnFinishOutput = "";
        private string rbtnFinishNotOutput = "";
        private string rbtnFinishOutputFiles = "";
        /// <summary>
        /// Ten output-file option texts, told apart by descriptive suffixes such as Csv, Xml or Pdf
        /// rather than by numbers. Their order of declaration carries no meaning.
        /// </summary>
        private string outputFilesCsv = "";
        private string outputFilesCsvImageAudio = "";
        private string outputFilesCsvZip = "";
        private string outputFilesDataOutputCsv = "";
        private string outputFilesDataOutputCsvImageAudio = "";
        private string outputFilesXml = "";
        private string outputFilesPdf = "";
        private string outputFilesPdfLayer = "";
        private string outputFilesDocuworks = "";
        private string outputFilesExcel = "";
        private string lblEditOutput = "";
        private string rbtnEditOutput = "";
        private string rbtnEditNotOutput = "";
        private string rbtnEditOutputFiles = "";
        private string lblAutoReportTitle = "";
        private string lblAutoCreateTitle = "";
        private string rbtnNotAutoReport = "";
        private string rbtnAutoReport = "";
        private string lblAutoGetSelectTitle = "";
        private string rbtnNotAutoGetSelect = "";
        private string rbtnAutoGetSelect = "";
        private string lblNameEditable = "";
        private string lblNameRegenerate = "";
        private string rbtnNameNotEdit = "";
        private string rbtnNameEdit = "";
        private string rbtnNotRegenerate = "";
        private string rbtnRegenerate = "";
        private string cbxBook = "";
        private string lblSafeKeeping = "";
        private string rbtnReportDelete = "";
        private string rbtnReportSave = "";
        private string lblSaveToServerReopen = "";
        private string rbtnSaveToServerClose = "";
        private string rbtnSaveToServerReopen = "";
        private string lblMobileReportSave = "";
        private string rbtnMobileReportSave = "";
        private string rbtnMobileReportNotSave = "";
        private string lblFreeDrawPick = "";
        private string lblFreeDrawWhole = "";
        private string rbtnPickDisplay = "";
        private string rbtnPickOriginal = "";
        private string lblSaveIndividuallyImage = "";
        private string rbtnSaveIndividuallyImage = "";
        private string rbtnNotSaveIndividuallyImage = "";
        private string lblLockMode = "";
        private string lblLockModeDisclaimer = "";
        private string rbtnLockModeOff = "";
        private string rbtnLockModeOn = "";
        private string lblSendMailMode = "";
        private string rbtnSendMailModeOff = "";
        private string rbtnSendMailModeOn = "";
        private string lblOpenAsPdf = "";
        private string rbtnOpenAsPdfOff = "";
        private string rbtnOpenAsPdfOn = "";
        private string lblExcelOutput = "";
        private string rbtnExcelNotOutput = "";
        private string rbtnExcelOutput = "";
        private string lblTrailOutput = "";
        private string rbtnTrailOutputOff = "";
        private string rbtnTrailOutputOn = "";
        private string btnSampleExcelOutput = "";
        private string lblSaveLocalCameraImage = "";
        private string rbtnNotSaveLocalCameraImage = "";
        private string rbtnSaveLocalCameraImage = "";
        private string lblNoNeedMark = "";
        /// <summary>
        /// Eight txtNoNeedMark texts numbered 0 to 7. They are zero-based, unlike most series here,
        /// which start at 1, so any code that builds these names from an index must start at 0 and
        /// stop at 7.
        /// </summary>
        private string txtNoNeedMark0 = "";
        private string txtNoNeedMark1 = "";
        private string txtNoNeedMark2 = "";
        private string txtNoNeedMark3 = "";
        private string txtNoNeedMark4 = "";
        private string txtNoNeedMark5 = "";
        private string txtNoNeedMark6 = "";
        private string txtNoNeedMark7 = "";
        private string lblNoNeedToFillOut = "";
        private string rbtnNoNeedToFillOutNo = "";
        private string rbtnNoNeedToFillOutAll = "";
        private string rbtnNoNeedToFillOutRequired = "";
        private string lblNoNeedToFillOutMode = "";
        /// <summary>
        /// rbtnNoNeedToFillOutMode0 and 1 are zero-based too, giving two values.
        /// rbtnNoNeedToFillOutNo, All and Required above use word suffixes instead of numbers.
        /// </summary>
        private string rbtnNoNeedToFillOutMode0 = "";
        private string rbtnNoNeedToFillOutMode1 = "";
        private string lblCooperationTable = "";
        private string rbtnCooperationTableNotOutput = "";
        private string rbtnCooperationTableOutput = "";
        private string itemCooperationOutputClusterValue = "";
        private string itemCooperationOutputTableValue = "";
        private string lblCooperationOutput = "";
        private string lblUseNetworkAutoInputStart = "";
        private string rbtnNotUseNetworkAutoInputStart = "";
        private string rbtnUseNetworkAutoInputStart = "";
        private string lblUseReportCopy = "";
        private string rbtnNotUseReportCopy = "";
        private string rbtnUseReportCopy = "";
        private string lblReportCopyType = "";
        private string rbtnReportCopyType0 = "";
        private string rbtnReportCopyType1 = "";
        private string rbtnReportCopyType2 = "";
        private string lblRequiredCheckMode = "";
        private string rbtnRequiredCheckFinish = "";
        private string rbtnRequiredCheckAll = "";
        private string lblRequiredSaveMode = "";
        private string rbtnRequiredSaveCheck = "";
        private string rbtnRequiredNotSave = "";
        private string lblRequiredCheckPrint = "";
        private string rbtnNotRequiredCheckPrint = "";
        private string rbtnRequiredCheckPrint = "";
        private string lblFontAutoResizingMode = "";
        private string rbtnResizeNormal = "";
        private string rbtnOnlyShrink = "";
        private string lblUseBiometrics = "";
        private string rbtnNotUseBiometrics = "";
        private string rbtnUseBiometrics = "";
        private string lblUseIdentification = "";
        private string rbtnNotUseIdentification = "";
        private string rbtnUseIdentification = "";
        private string lblMinimumEditSize = "";
        private string rbtnNoMinimumEdit = "";
        private string rbtnMinimumEdit = "";
        private string lblMinimumEditSizeBite = "";
        /// <summary>
        /// Thirty-eight item type names, from itemKeyboardText to itemEdgeOCR. The default series
        /// near the end of the class uses the same thirty-eight suffixes, but TimeCalculate comes
        /// tenth here and sixth there, so match the two series by suffix and not by position.
        /// </summary>
        private string itemKeyboardText = "";
        private string itemHandwriting = "";
        private string itemFixedText = "";
        private string itemFreeText = "";
        private string itemFreeDraw = "";
        private string itemNumeric = "";
        private string itemInputNumeric = "";
        private string itemNumberHours = "";
        private string itemCalculate = "";
        private string itemTimeCalculate = "";
        private string itemDate = "";
        private string itemCalendarDate = "";
        private string itemTime = "";
        private string itemCheck = "";
        private string itemMultipleChoiceNumber = "";
        private string itemMCNCalculate = "";
        private string itemSelect = "";
        private string itemMultiSelect = "";
        private string itemImage = "";
        private string itemCreate = "";
        private string itemInspect = "";
        private string itemApprove = "";
        private string itemRegistration = "";
        private string itemRegistrationDate = "";
        private string itemLatestUpdate = "";
        private string itemLatestUpdateDate = "";
        private string itemQRCode = "";
        private string itemCodeReader = "";
        private string itemGps = "";
        private string itemSelectMaster = "";
        private string itemAction = "";
        private string itemLoginUser = "";
        private string itemDrawingImage = "";
        private string itemDrawingPinNo = "";
        private string itemPinItemTableNo = "";
        private string itemAudioRecording = "";
        private string itemScandit = "";
        private string itemEdgeOCR = "";
        /// <summary>
        /// Four select-grid headers numbered 1 to 4, followed by six MCN-grid headers numbered 1 to
        /// 6. Both series are 1-based and independent of each other.
        /// </summary>
        private string dataSelectGridData1 = "";
        private string dataSelectGridData2 = "";
        private string dataSelectGridData3 = "";
        private string dataSelectGridData4 = "";
        private string dataMCNGridData1 = "";
        private string dataMCNGridData2 = "";
        private string dataMCNGridData3 = "";
        private string dataMCNGridData4 = "";
        private string dataMCNGridData5 = "";
        private string dataMCNGridData6 = "";
        private string lblLineWidth = "";
        private string lblLineColor = "";
        private string lblPaintColor = "";
        private string lblBackGround = "";
        private string lblOpacity = "";
        private string lblPaint = "";
        private string lblUseAllowMin = "";
        private string txtUseAllowMin = "";
        private string lblAllowMinValue = "";
        private string lblAllowMinParameter = "";
        private string lblBackgroundColor = "";
        private string lblUseAllowMax = "";
        private string txtUseAllowMax = "";
        private string lblAllowMaxValue = "";
        private string lblAllowMaxParameter = "";
        private string txtUseInvalidMessage = "";
        private string cbxReferenceCluster = "";
        private string itemBackgroundColorNoFill = "";
        private string lblClusterNameParam = "";
        private string lblTimeCalculateType = "";
        private string checkTimeCalculateType0 = "";
        private string checkTimeCalculateType1 = "";
        private string timeCalculateSecond = "";
        private string timeCalculateMillisecond = "";
        private string btnIntermission = "";
        private string checkHour = "";
        private string checkMinute = "";
        private string lblMoveCopyClear = "";
        private string cbxMoveCopyClear = "";
        private string cbxDisplayDefaultValue = "";
        private string lblCooperationCluster = "";
        private string cbxCooperationCluster = "";
        private string lblFocusClusterIndex = "";
        private string cbxFocusClusterIndex = "";
        private string lblFocusClusterGatewayVersion = "";
        private string lblExcelOutputValue = "";
        private string cbxExcelOutputValue = "";
        private string tabItemExInput = "";
        private string lblClusterName = "";
        private string lblClusterType = "";
        private string buttonDialogOk = "";
        private string buttonDialogCancel = "";
        private string cbxSaveInputParameterDefault = "";
        private string cbxEnableAutoFontSize = "";
        private string lblRequired = "";
        private string txtRequired = "";
        private string lblLines = "";
        private string lblAlign = "";
        private string lblVerticalAlign = "";
        private string lblFont = "";
        private string lblDateFormat = "";
        private string lblTimeFormat = "";
        private string lblFontSize = "";
        private string lblWeight = "";
        private string lblColor = "";
        private string gbExternal = "";
        private string lblExternal = "";
        private string txtExternal = "";
        private string lblEditName = "";
        private string txtEdit = "";
        private string lblInputRestriction = "";
        private string lblProhibitedChar = "";
        private string lblMaxChar = "";
        private string lblPadding = "";
        private string lblPaddingChar = "";
        private string lblMax = "";
        private string lblMin = "";
        private string lblDecimal = "";
        private string lblStep = "";
        private string lblPercentCheck = "";
        private string txtPercentCheck = "";
        private string lblComma = "";
        private string txtComma = "";
        private string lblTruncateZeroMode = "";
        private string cbxTruncateZeroMode = "";
        private string lblPrefix = "";
        private string lblSuffix = "";
        private string lblKeypadMode = "";
        private string cbxKeypadMode = "";
        private string cbxKeypadMode2 = "";
        private string lblTerminationCode = "";
        private string cbxTerminationCode = "";
        private string lblMarker = "";
        private string lblGroupId = "";
        private string lblGroupIdString = "";
        private string lblClearOptionMultipleChoiceNumber = "";
        private string cbxMultipleChoiceNumberClearOption = "";
        private string lblTotalLabels = "";
        private string lblDenominatorLabel = "";
        private string lblOutsideLabels = "";
        private string lblTypeMCNCalculate = "";
        private string lblTotalType = "";
        private string lblDenominatorType = "";
        private string lblCycle = "";
        private string lblOval = "";
        private string lblCheckBox = "";
        private string lblCheck = "";
        private string lblFillOval = "";
        private string lblFillRect = "";
        private string lblHorizontalLine = "";
        private string lblHorizontalDouble = "";
        private string lblCross = "";
        private string lblStretchCross = "";
        private string lblDefaultCheck = "";
        private string txtDefaultCheck = "";
        private string lblDefaultUseNumeric = "";
        private string cbxDefaultUseNumeric = "";
        private string lblSelectedNumeric = "";
        private string lblLineSettingMode = "";
        private string lblLineSelectMode = "";
        private string lblLineFontSize = "";
        private string lblLineDisplayAllMode = "";
        private string cbxLineSelectItemMode = "";
        /// <summary>
        /// rbtnLineFontSize0 to 2 are three zero-based values. The nearby cbx and lbl fields of the
        /// same line settings carry no numbers.
        /// </summary>
        private string rbtnLineFontSize0 = "";
        private string rbtnLineFontSize1 = "";
        private string rbtnLineFontSize2 = "";
        private string cbxLineDisplay = "";
        private string cbxGatewaySelect = "";
        private string lblDisplay = "";
        private string itemDisplayLabels = "";
        private string itemDisplayItems = "";
        private string itemDisplayItemsAndLabels = "";
        private string lblSelectItem = "";
        private string lblAutoInput = "";
        private string lblItemNotAuto = "";
        private string lblItemAuto = "";
        private string lblItemTap = "";
        private string lblItemAutoDate = "";
        private string lblItemTapDate = "";
        private string txtFirstOnlyCheck = "";
        private string lblFirstOnlyCheck = "";
        private string txtDialogCheck = "";
        private string lblCalculateText = "";
        private string lblValidation = "";
        private string lblValidationSignal = "";
        private string lblValidationStrict = "";
        private string lblNzCheck = "";
        private string txtNzCheck = "";
        private string lblInputType = "";
        private string lblSignType = "";
        private string lblStamp = "";
        private string lblSign = "";
        private string lblSignShortcut = "";
        private string cbxSignShortcut = "";
        private string lblDisplayUser = "";
        private string lblDisplayUserName = "";
        private string lblDisplayUserID = "";
        private string lblDisplayUserIDandName = "";
        private string lblDateDay = "";
        private string txtDateDay = "";
        private string lblDateFormatDateTime = "";
        private string txtDateDayTime = "";
        /// <summary>
        /// Thirty-six date-format texts, txtDateFormat1 to 36, followed by five time formats and
        /// three number-hours formats. Each series starts again at 1, so txtTimeFormat1 and
        /// txtDateFormat1 are unrelated.
        /// </summary>
        private string txtDateFormat1 = "";
        private string txtDateFormat2 = "";
        private string txtDateFormat3 = "";
        private string txtDateFormat4 = "";
        private string txtDateFormat5 = "";
        private string txtDateFormat6 = "";
        private string txtDateFormat7 = "";
        private string txtDateFormat8 = "";
        private string txtDateFormat9 = "";
        private string txtDateFormat10 = "";
        private string txtDateFormat11 = "";
        private string txtDateFormat12 = "";
        private string txtDateFormat13 = "";
        private string txtDateFormat14 = "";
        private string txtDateFormat15 = "";
        private string txtDateFormat16 = "";
        private string txtDateFormat17 = "";
        private string txtDateFormat18 = "";
        private string txtDateFormat19 = "";
        private string txtDateFormat20 = "";
        private string txtDateFormat21 = "";
        private string txtDateFormat22 = "";
        private string txtDateFormat23 = "";
        private string txtDateFormat24 = "";
        private string txtDateFormat25 = "";
        private string txtDateFormat26 = "";
        private string txtDateFormat27 = "";
        private string txtDateFormat28 = "";
        private string txtDateFormat29 = "";
        private string txtDateFormat30 = "";
        private string txtDateFormat31 = "";
        private string txtDateFormat32 = "";
        private string txtDateFormat33 = "";
        private string txtDateFormat34 = "";
        private string txtDateFormat35 = "";
        private string txtDateFormat36 = "";
        private string txtTimeFormat1 = "";
        private string txtTimeFormat2 = "";
        private string txtTimeFormat3 = "";
        private string txtTimeFormat4 = "";
        private string txtTimeFormat5 = "";
        private string txtNumberHoursFormat1 = "";
        private string txtNumberHoursFormat2 = "";
        private string txtNumberHoursFormat3 = "";
        private string lblOriginalImage = "";
        private string txtOriginalImage = "";
        private string cbxFreeDrawDefault = "";
        private string lblImageSize = "";
        /// <summary>
        /// Image sizes use zero-based series: three rbtnImageSizeMode values (0 to 2) and four
        /// rbtnImageSize values (0 to 3). A separate Whole series of three mode values follows
        /// below. Because the counts differ, an index valid in one series can fall outside another,
        /// for example 3.
        /// </summary>
        private string rbtnImageSizeMode0 = "";
        private string rbtnImageSizeMode1 = "";
        private string rbtnImageSizeMode2 = "";
        private string rbtnImageSize0 = "";
        private string rbtnImageSize1 = "";
        private string rbtnImageSize2 = "";
        private string rbtnImageSize3 = "";
        private string lblImageSizePick = "";
        private string cbxFreeDrawDefaultWhole = "";
        private string lblImageSizeWhole = "";
        private string rbtnImageSizeModeWhole0 = "";
        private string rbtnImageSizeModeWhole1 = "";
        private string rbtnImageSizeModeWhole2 = "";
        private string lblUseKeyboard = "";
        private string cbxUseKeyboard = "";
        private string lblKeyboardType = "";
        /// <summary>
        /// Four keyboard-type texts numbered 1 to 4, which is 1-based. The radio-button series
        /// nearby, such as rbtnTextMode0 to 2 and rbtnUseExternalDevice0 to 2, start at 0 instead.
        /// </summary>
        private string txtKeyboardType1 = "";
        private string txtKeyboardType2 = "";
        private string txtKeyboardType3 = "";
        private string txtKeyboardType4 = "";
        private string btnCalculateClear = "";
        private string lblMessageAllowMin = "";
        private string cbxMessageAllowMin = "";
        private string lblMessageAllowMax = "";
        private string cbxMessageAllowMax = "";
        private string lblToggleInputSelect = "";
        private string rbtnRollSelect = "";
        private string rbtnToggleSelect = "";
        private string rbtnLineSelect = "";
        private string lblHiddenCluster = "";
        private string cbxHiddenCluster = "";
        private string cbxEditLabel = "";
        private string lblShortcutCamera = "";
        private string cbxShortcutCamera = "";
        private string lblDefaultText = "";
        private string lblTextMode = "";
        private string rbtnTextMode0 = "";
        private string rbtnTextMode1 = "";
        private string rbtnTextMode2 = "";
        private string cbxSelectComma = "";
        private string cbxSelectNewLine = "";
        private string lblIsNumeric = "";
        private string cbxIsNumeric = "";
        private string lblColorManageCluster = "";
        private string cbxColorManageCluster = "";
        private string lblIsNumericQr = "";
        private string cbxIsNumericQr = "";
        private string lblUseExternalDevice = "";
        private string rbtnUseExternalDevice0 = "";
        private string rbtnUseExternalDevice1 = "";
        private string rbtnUseExternalDevice2 = "";
        private string lblDefaultCamera = "";
        private string rbtnRearCamera = "";
        private string rbtnFrontCamera = "";
        private string lblPhotoDate = "";
        private string cbxPhotoDate = "";
        private string cbxPhotoDate2 = "";
        private string cbxFreeDrawAutoStartCamera = "";
        private string lblPickView = "";
        private string cbxPickView = "";
        private string lblImageFormat = "";
        private string lblFreeDrawMinimumEditTop = "";
        private string txtFreeDrawMinimumEdit = "";
        private string gbFreeDrawSettingiOS = "";
        private string lblQuickSave = "";
        private string cbxQuickSave = "";
        private string lblPinTypeDrawingPinNo = "";
        private string rbtnPinNoType0 = "";
        private string rbtnPinNoType1 = "";
        private string lblColorDrawingImage = "";
        private string lblAlignDrawingImage = "";
        private string lblVerticalAlignDrawingImage = "";
        private string lblEnableShortcutDrawingImage = "";
        /// <summary>
        /// rbtnImageMenuMode0 to 3 give four zero-based values, so the highest valid suffix is 3,
        /// not 4.
        /// </summary>
        private string rbtnImageMenuMode0 = "";
        private string rbtnImageMenuMode1 = "";
        private string rbtnImageMenuMode2 = "";
        private string rbtnImageMenuMode3 = "";
        private string lblOutputVisible = "";
        private string cbxOutputVisible = "";
        private string lblButtonMode = "";
        private string cbxButtonMode = "";
        private string lblLineVisibleAction = "";
        private string cbxLineVisibleAction = "";
        private string lblDisplayString = "";
        private string lblButtonImagePath = "";
        private string lblButtonAlign = "";
        private string lblActionButtonBackColor = "";
        private string lblTextModeActionButton = "";
        private string lblActionButtonFontAlign = "";
        private string lblActionButtonFontVerticalAlign = "";
        private string lblActionButtonFont = "";
        private string lblActionButtonFontSize = "";
        private string lblActionButtonWeight = "";
        private string lblActionButtonColor = "";
        private string cbxWindowsModeAction = "";
        private string lblDisplayAction = "";
        /// <summary>
        /// Twelve action-type names run from itemDocumentAction to itemBackToLibrary.
        /// itemActionMovie and itemActionSound are declared apart from this run, so the full set of
        /// action-type names covers both places: fourteen in all.
        /// </summary>
        private string itemDocumentAction = "";
        private string itemShettJumpAction = "";
        private string itemMenuAction = "";
        private string itemSheetCopy = "";
        private string itemURLToOpen = "";
        private string itemCig = "";
        private string itemActionTimerStart = "";
        private string itemCreateQRCode = "";
        private string itemRunCommand = "";
        private string itemOutputText = "";
        private string itemActionAutoInput = "";
        private string itemBackToLibrary = "";
        private string cbxOutputFileName = "";
        private string lblOutputFileName = "";
        private string lblOutputText = "";
        private string lblOutputTextMode = "";
        private string cbxMultipleExecution = "";
        private string cbxReturnValue = "";
        private string lblReturnValue = "";
        private string lblReturnErrorMessage = "";
        private string cbxDeleteFile = "";
        private string cbxAutoInputEditable = "";
        private string rbtnOutputTextMode0 = "";
        private string rbtnOutputTextMode1 = "";
        private string lblActionAutoInput = "";
        private string lblRunCommand = "";
        private string itemActionMovie = "";
        private string itemActionSound = "";
        private string lblDocumentIdAction = "";
        private string lblActionSheetNo = "";
        private string lblServerMenu = "";
        private string lblActionURL = "";
        private string lblActionServerMenuURL = "";
        /// <summary>
        /// Fifteen entries declared as one run, from itemMenuLocalSave to
        /// itemMenuContinuationSavePrint. Some of them, such as itemSaveReportContinuation and
        /// itemContinuationServerSave, lack the itemMenu prefix but still belong to the same run.
        /// </summary>
        private string itemMenuLocalSave = "";
        private string itemMenuLocalSaveWindows = "";
        private string itemSaveReportContinuation = "";
        private string itemMenuServerSave = "";
        private string itemMenuFinishSave = "";
        private string itemContinuationServerSave = "";
        private string itemContinuationFinishSave = "";
        private string itemMenuMailImage = "";
        private string itemMenuMailPdf = "";
        private string itemMenuOpenApp = "";
        private string itemMenuPrint = "";
        private string itemMenuSavePdf = "";
        private string itemMenuSaveExcel = "";
        private string itemMenuPrintReceipt = "";
        private string itemMenuContinuationSavePrint = "";
        private string lblSheetCopyCount = "";
        private string lblSheetCopyValue = "";
        private string cbxSheetCopyValue = "";
        private string cbxUseReportCopySetting = "";
        private string lblSheetCopyPlace = "";
        private string rbtnSheetCopyPlaceBack = "";
        private string rbtnSheetCopyPlaceFront = "";
        private string lblTextModeAction = "";
        private string lblActionFontAlign = "";
        private string lblActionFontVerticalAlign = "";
        private string lblActionFont = "";
        private string lblActionFontSize = "";
        private string lblActionWeight = "";
        private string lblActionColor = "";
        private string lblActionDocumentMessage = "";
        private string lblActionMovieMessage = "";
        private string lblActionSoundeMessage = "";
        private string itemPutNoNeedMark = "";
        private string lblToken = "";
        private string lblGatewayMethod = "";
        private string lblGatewayPost = "";
        private string lblScheduledTime = "";
        private string lblQRCodeFrom = "";
        private string lblQRCodeTo = "";
        private string cbxQRCodeMessage = "";
        private string itemBiometrics = "";
        private string cbxBmSetLoginUserId = "";
        private string lblBmSuccessMessage = "";
        private string itemBatchClear = "";
        private string cbxActionClearConfirmDialog = "";
        private string cbxActionClearConfirmMode = "";
        private string btnBatchClearLine = "";
        private string btnBatchClearSheet = "";
        private string btnBatchClearAll = "";
        private string lblClearClusters = "";
        private string lblPutNoNeedMark = "";
        private string btnClear = "";
        private string btnImageSetting = "";
        private string masterUseKeyboard = "";
        private string directInput = "";
        private string lblNumericCounter = "";
        private string cbxCounterMode1 = "";
        private string cbxCounterMode2 = "";
        private string rbtnDateStartAuto = "";
        private string rbtnTimeStartAuto = "";
        private string txtDateTapEdit = "";
        private string lblApproveRequiredCheck = "";
        private string cbxApproveRequiredCheck = "";
        private string lblIfConditionString = "";
        private string cbxIfConditionString = "";
        private string rbtnLoginUserStartAuto = "";
        private string rbtnLoginUserAuto = "";
        private string rbtnLoginUserTap = "";
        private string lblLoginUserFirst = "";
        private string cbxLoginUserFirst = "";
        private string lblCalculateDataType = "";
        private string lblCalculateDataType0 = "";
        private string lblCalculateDataType1 = "";
        private string lblCalculateDataType2 = "";
        private string lblCalculateErrorType = "";
        private string lblCalculateErrorType0 = "";
        private string lblCalculateErrorType1 = "";
        private string lblCalculateDateFormat = "";
        private string lblCalculateDateDay = "";
        private string lblCalculateAcrossDay = "";
        private string cbxCalculateAcrossDay = "";
        private string lblCalculateAcrossDayComment = "";
        private string lblAutoNumberingKeyboard = "";
        private string cbxAutoNumbering = "";
        private string lblRecordingTime = "";
        private string lblDisplayModeRecording = "";
        private string rbtnIconMode = "";
        private string rbtnTextMode = "";
        private string lblRecordingBefore = "";
        private string lblRecordingMessage = "";
        private string lblRecorded = "";
        private string lblRecordedMessage = "";
        private string lblAudioRecordingEnableAutoFontSize = "";
        /// <summary>
        /// The per-window groups begin here and are separated only by blank lines. All fields
        /// belong to one class and share one set of names, so declaring a name a second time
        /// anywhere in LanguageFile is a compile error.
        /// </summary>
        private string titleLoginWindow = "";
        private string lblUserId = "";
        private string lblPassword = "";
        private string btnLogin = "";
        private string btnLoginCancel = "";
        private string lblLogin = "";
        private string lblLogout = "";
        private string titleLoginRequestWindow = "";
        private string lblRequestComment = "";
        private string btnRequest = "";
        private string btnRequestCancel = "";

        private string titleApplyPublishingWindow = "";
        private string lblApplyPublishing1 = "";
        private string lblApplyPublishing2 = "";

        /// <summary>
        /// Thirty-three fields for the setup window, from titleSetupWindow to lblDisplayMessage.
        /// Authentication choices come as three radio texts: Normal, AD and MEID.
        /// </summary>
        private string titleSetupWindow = "";
        private string btnSettingOk = "";
        private string btnSettingCancel = "";
        private string tabItemSetting = "";
        private string lblUrlSetting = "";
        private string cbxExpect100Continue = "";
        private string cbxProxySetting = "";
        private string lblProxyIp = "";
        private string lblProxyPort = "";
        private string lblProxyUserId = "";
        private string lblProxyPasswordTitle = "";
        private string lblRequestTimeout = "";
        private string gboxLoginSetting = "";
        private string lblLoginSetting = "";
        private string rbtnUseNormalAuthentication = "";
        private string rbtnUseADAuthentication = "";
        private string rbtnUseMEIDAuthentication = "";
        private string lblMeidLogin = "";
        private string btnConnectTest = "";
        private string lblClusterNameCheck = "";
        private string rbtnNothingNameCheck = "";
        private string rbtnSheetOnlyNameCheck = "";
        private string rbtnAllNameCheck = "";
        private string tabItemAbout = "";
        private string textBlockLicenses = "";
        private string txtAboutLicenses = "";
        private string cbxExcelFontCheck = "";
        private string cbxExcelInputMessageCheck = "";
        private string cbxChangeNewExcelFunction = "";
        private string cbxSettingVisible = "";
        private string btnLoadSettingFile = "";
        private string cbxSaveUserIdPassword = "";
        private string lblDisplayMessage = "";

        /// <summary>
        /// Thirteen fields for the multi-page window, from its title to txtReport. They include the
        /// three report-type words Book, Sheet and Set.
        /// </summary>
        private string titleMultiPageWindow = "";
        private string lblTitleMultiPage = "";
        private string lblPageMultiPage = "";
        private string lblSheetsMultiPage = "";
        private string lblPixelSize = "";
        private string menuItemMultiPageDelete = "";
        private string btnMultiPageOk = "";
        private string btnMultiPageCancel = "";
        private string txtSettingPageCount = "";
        private string txtBookType = "";
        private string txtSheetType = "";
        private string txtSetType = "";
        private string txtReport = "";

        private string titlePdfPageWindow = "";
        private string lblTitlePdfPage = "";
        private string btnPdfPageOk = "";
        private string btnPdfPageCancel = "";
        private string titleBlankReportInfoWindow = "";
        private string lblSheetTitle = "";
        private string lblSheetNote = "";
        private string lblSheetNoteName = "";
        private string lblSheetNoteData = "";
        /// <summary>
        /// Ten sheet-note labels numbered 1 to 10. They match the ten report-note labels declared
        /// earlier, so both sets offer the same count of note slots.
        /// </summary>
        private string lblSheetNote1 = "";
        private string lblSheetNote2 = "";
        private string lblSheetNote3 = "";
        private string lblSheetNote4 = "";
        private string lblSheetNote5 = "";
        private string lblSheetNote6 = "";
        private string lblSheetNote7 = "";
        private string lblSheetNote8 = "";
        private string lblSheetNote9 = "";
        private string lblSheetNote10 = "";
        private string btnChangeImage = "";
        private string btnChangeImageMulti = "";
        private string btnBlankReportInfoOK = "";
        private string btnBlankReportInfoCancel = "";
        private string lblCopyDisable = "";
        private string rbtnCopyAble = "";
        private string rbtnCopyDisable = "";

        /// <summary>
        /// The value-link group has a title and four buttons, then two header series: Pre 1 to 3
        /// and Sec 1 to 3. A plain ValueLinkData series with two headers follows, so it is one
        /// shorter than Pre and Sec.
        /// </summary>
        private string lblGridValueLinkTitle = "";
        private string btnAddValueLink = "";
        private string btnEditValueLink = "";
        private string btnDeleteValueLink = "";
        private string btnSaveValueLink = "";
        private string xamDataGridValueLinkPreData1 = "";
        private string xamDataGridValueLinkPreData2 = "";
        private string xamDataGridValueLinkPreData3 = "";
        private string xamDataGridValueLinkSecData1 = "";
        private string xamDataGridValueLinkSecData2 = "";
        private string xamDataGridValueLinkSecData3 = "";
        private string xamDataGridValueLinkData1 = "";
        private string xamDataGridValueLinkData2 = "";


        private string lblInequalityTitle = "";
        private string lblNetworkSettingTitle = "";
        private string lblPreInequality = "";
        private string lblSecInequality = "";
        private string checkNetworkSkipOk = "";
        private string checkNetworkWarn = "";
        private string checkNetworkSkipNg = "";
        private string btnInequalityOk = "";
        private string lblNextAutoInputStartTitle = "";
        private string txtNoNeedToFillOut = "";
        private string rbtnNoNeedNext = "";
        private string rbtnNoNeedOther = "";
        private string lblCheckGroupIdModeTitle = "";
        private string rbtnCheckGroupIdMode0 = "";
        private string rbtnCheckGroupIdMode1 = "";
        private string txtNextAutoInput = "";
        private string txtNextAutoInputRemarks = "";
        private string txtNextAutoInputIn = "";
        private string txtNextAutoInputClear = "";
        private string rbtnNextAutoInput = "";
        private string rbtnNextAutoClear = "";
        private string rbtnNextAutoInputNo = "";
        private string cbxNextAutoInputEdit = "";

        private string lblCopyReportTitle = "";
        private string lblCopyReport = "";
        private string btnPromptOk = "";
        private string btnPromptCancel = "";
        private string lblExtension = "";
        private string lblExtensionAll = "";

        /// <summary>
        /// Twelve preview texts, told apart only by suffix (Year, Month, Day and so on) and not by
        /// number.
        /// </summary>
        private string previewYear = "";
        private string previewMonth = "";
        private string previewDay = "";
        private string previewTime = "";
        private string previewMinute = "";
        private string previewSecond = "";
        private string previewNumericHour = "";
        private string previewText = "";
        private string previewUserName = "";
        private string previewUserId = "";
        private string previewUserIDandName = "";
        private string previewAutoNumber = "";
        private string clusterSelect = "";
        private string clusterExternal = "";
        private string clusterCopyPre = "";
        private string clusterCopySec = "";
        private string clusterNetworkPre = "";
        private string clusterNetworkSec = "";
        private string clusterMoveCopyPre = "";
        private string clusterMoveCopySec = "";
        private string clusterTimeCalculatePre = "";
        private string clusterTimeCalculateSec = "";
        private string clusterQr = "";
        private string clusterQrPre = "";
        private string clusterQrSec = "";
        private string clusterDpm = "";
        private string clusterDeviceCode = "";

        private string tabItemExClusterNotes = "";
        private string lblClusterNote = "";
        private string lblClusterNoteName = "";
        private string lblClusterNoteData = "";
        /// <summary>
        /// Ten cluster-note labels numbered 1 to 10. This is the third ten-entry note set,
        /// alongside the report notes and sheet notes.
        /// </summary>
        private string lblClusterNote1 = "";
        private string lblClusterNote2 = "";
        private string lblClusterNote3 = "";
        private string lblClusterNote4 = "";
        private string lblClusterNote5 = "";
        private string lblClusterNote6 = "";
        private string lblClusterNote7 = "";
        private string lblClusterNote8 = "";
        private string lblClusterNote9 = "";
        private string lblClusterNote10 = "";

        /// <summary>
        /// Eight autoTitleType texts numbered 1 to 8. The thirty-four autoTitleValue texts below
        /// are numbered 1 to 34. The counts differ, so a type number and a value number do not pair
        /// one to one.
        /// </summary>
        private string autoTitleType1 = "";
        private string autoTitleType2 = "";
        private string autoTitleType3 = "";
        private string autoTitleType4 = "";
        private string autoTitleType5 = "";
        private string autoTitleType6 = "";
        private string autoTitleType7 = "";
        private string autoTitleType8 = "";

        private string lblAutoNumberingWindow = "";
        private string autoNumberingType1 = "";
        private string autoNumberingType2 = "";
        private string cbxUseSaveCount = "";
        private string lblSaveCount = "";
        private string cbxNumberingCyclicEnabled = "";

        private string autoTitleValue1 = "";
        private string autoTitleValue2 = "";
        private string autoTitleValue3 = "";
        private string autoTitleValue4 = "";
        private string autoTitleValue5 = "";
        private string autoTitleValue6 = "";
        private string autoTitleValue7 = "";
        private string autoTitleValue8 = "";
        private string autoTitleValue9 = "";
        private string autoTitleValue10 = "";
        private string autoTitleValue11 = "";
        private string autoTitleValue12 = "";
        private string autoTitleValue13 = "";
        private string autoTitleValue14 = "";
        private string autoTitleValue15 = "";
        private string autoTitleValue16 = "";
        private string autoTitleValue17 = "";
        private string autoTitleValue18 = "";
        private string autoTitleValue19 = "";
        private string autoTitleValue20 = "";
        private string autoTitleValue21 = "";
        private string autoTitleValue22 = "";
        private string autoTitleValue23 = "";
        private string autoTitleValue24 = "";
        private string autoTitleValue25 = "";
        private string autoTitleValue26 = "";
        private string autoTitleValue27 = "";
        private string autoTitleValue28 = "";
        private string autoTitleValue29 = "";
        private string autoTitleValue30 = "";
        private string autoTitleValue31 = "";
        private string autoTitleValue32 = "";
        private string autoTitleValue33 = "";
        private string autoTitleValue34 = "";
        private string btnOkAutoTitle = "";
        private string btnCancelAutoTitle = "";
        private string lblAutoTitlePreview = "";
        private string lblAutoTitleWindow = "";
        private string dataAutoTitleGridItem1 = "";
        private string dataAutoTitleGridItem2 = "";

        private string titleSetupDesignerWindow = "";
        private string btnSettingYes = "";
        private string btnSettingNo = "";

        /// <summary>
        /// Three parallel sets follow, for Total, Deno and Outside. Each has an Ok text, a Cancel
        /// text and an AutoSelect label. Total and Deno each add two outside labels, so they have
        /// five fields while Outside has three.
        /// </summary>
        private string btnOkSelectLabelTotal = "";
        private string btnCancelSelectLabelTotal = "";
        private string lblAutoSelectLabelTotal = "";
        private string lblOutsideTotal = "";
        private string lblOutsideLabelTotal = "";
        private string btnOkSelectLabelDeno = "";
        private string btnCancelSelectLabelDeno = "";
        private string lblAutoSelectLabelDeno = "";
        private string lblOutsideDeno = "";
        private string lblOutsideLabelDeno = "";
        private string btnOkSelectLabelOutside = "";
        private string btnCancelSelectLabelOutside = "";
        private string lblAutoSelectLabelOutside = "";
        private string dataToggleGridData1 = "";
        private string dataToggleGridData2 = "";

        private string lblProgress1 = "";
        private string lblProgress2 = "";
        private string lblProgress3 = "";

        private string lblGroupIdMode = "";
        private string buttonAutoGroupId = "";
        private string buttonGroupId = "";
        private string menuItemAutoGroupID = "";
        private string menuItemGroupID = "";
        private string btnSaveGroupId = "";

        private string lblGridRequiredTitle = "";
        private string lblPreClusterTitle = "";
        private string btnSaveRequired = "";
        private string dataRequiredLinkGridData1 = "";
        private string dataRequiredLinkGridData2 = "";
        private string dataRequiredLinkGridData3 = "";
        private string dataRequiredLinkGridData4 = "";
        private string dataRequiredLinkGridData5 = "";

        private string buttonCustomMasterMode = "";
        private string lblFieldSettingParent = "";
        private string lblFieldSettingChild = "";
        private string menuItemCustomMasterCopy = "";
        private string menuItemCustomMasterPaste = "";
        private string labelCustomMasterGridTitle = "";
        private string menuItemEditCustomMaster = "";
        private string menuItemDeleteCustomMaster = "";
        private string menuItemPinSettingCopy = "";
        private string menuItemPinSettingPaste = "";
        private string menuItemDeletePinSetting = "";
        /// <summary>
        /// The custom-master grid texts form three series: Data 1 to 8, Parent 1 to 10 and Child 1
        /// to 2. A header number is meaningful only within its own series.
        /// </summary>
        private string xamDataGridCustomMasterData1 = "";
        private string xamDataGridCustomMasterData2 = "";
        private string xamDataGridCustomMasterData3 = "";
        private string xamDataGridCustomMasterData4 = "";
        private string xamDataGridCustomMasterData5 = "";
        private string xamDataGridCustomMasterData6 = "";
        private string xamDataGridCustomMasterData7 = "";
        private string xamDataGridCustomMasterData8 = "";
        private string xamDataGridCustomMasterParent1 = "";
        private string xamDataGridCustomMasterParent2 = "";
        private string xamDataGridCustomMasterParent3 = "";
        private string xamDataGridCustomMasterParent4 = "";
        private string xamDataGridCustomMasterParent5 = "";
        private string xamDataGridCustomMasterParent6 = "";
        private string xamDataGridCustomMasterParent7 = "";
        private string xamDataGridCustomMasterParent8 = "";
        private string xamDataGridCustomMasterParent9 = "";
        private string xamDataGridCustomMasterParent10 = "";
        private string xamDataGridCustomMasterChild1 = "";
        private string xamDataGridCustomMasterChild2 = "";
        private string lblFieldUpdateDate = "";

        private string lblSelectMasterTitle = "";
        private string btnSaveSelectMaster = "";
        private string btnTreeClose = "";
        private string btnTreeOpen = "";
        private string btnSelectMasterTable = "";
        private string btnSelectMasterField = "";
        private string lblSearchMatchType = "";
        private string rbtnPartialMatch = "";
        private string rbtnExactMatch = "";
        private string cbxDisplayNotFoundRecord = "";
        private string lblChildEditable = "";
        private string cbxChildEditable = "";
        private string lblSingleItemMode = "";
        private string cbxSingleItemMode = "";

        private string lblGatewayMode = "";
        private string rbtnGatewayMode0 = "";
        private string rbtnGatewayMode1 = "";
        private string lblSelectMasterPost = "";
        private string btnSelectMasterPost = "";
        private string btnSelectMasterPostCancel = "";
        private string lblSelectMasterPostChar = "";
        private string itemPostParameter = "";
        private string itemPostType = "";
        private string lblGroupIndexSelectMaster = "";
        private string menuItemSelectMasterGroupIndex = "";
        private string menuItemNumberingPosition = "";
        private string menuItemNumberingClusterIndex = "";

        private string txtCustomMasterMobileSaveOn = "";
        private string txtCustomMasterMobileSaveOff = "";

        private string treeNodeAll = "";
        private string treeNodeNothing = "";
        private string cbxHideUsedField = "";

        private string lblClusterTypeField = "";
        private string lblChangeClusterName = "";
        private string lblNameChangeClusterName = "";

        private string lblSortMode = "";
        private string checkSortIndex = "";
        private string checkSortLocation = "";
        private string itemCountUp = "";
        private string itemIndex = "";
        private string lblStartNumber = "";

        private string itemParent = "";

        /// <summary>
        /// defaultClusterName is a single field. It is not part of the thirty-eight-entry default
        /// type series at the end of the class.
        /// </summary>
        private string defaultClusterName = "";
        private string urlOnlineHelp = "";
        private string lblAllCheck = "";

        /// <summary>
        /// Five general dialog button captions. They are separate fields from other OK and Cancel
        /// texts such as buttonDialogOk or btnPromptOk, so each one can hold a different value.
        /// </summary>
        private string msgYes = "";
        private string msgNo = "";
        private string msgAllYes = "";
        private string msgOk = "";
        private string msgCancel = "";

        /// <summary>
        /// This is the only field with a non-empty initializer. It holds "ConMas" from the moment
        /// the object is built and keeps that value unless the ReadLanguageFile call in the
        /// constructor assigns it.
        /// </summary>
        private string excelConMasSheet = "ConMas";
        private string settingFolder = "";
        private string lblCopyright = "";

        private string itemMoveCopyCluster1 = "";
        private string itemMoveCopyCluster2 = "";
        private string itemMoveCopyCluster3 = "";
        private string itemMoveCopy1 = "";
        private string itemMoveCopy2 = "";

        /// <summary>
        /// Twelve qrDivideSetting texts numbered 1 to 12, followed by four dpmDivideSetting texts
        /// numbered 1 to 4. Each series is 1-based.
        /// </summary>
        private string qrDivideSetting1 = "";
        private string qrDivideSetting2 = "";
        private string qrDivideSetting3 = "";
        private string qrDivideSetting4 = "";
        private string qrDivideSetting5 = "";
        private string qrDivideSetting6 = "";
        private string qrDivideSetting7 = "";
        private string qrDivideSetting8 = "";
        private string qrDivideSetting9 = "";
        private string qrDivideSetting10 = "";
        private string qrDivideSetting11 = "";
        private string qrDivideSetting12 = "";

        private string dpmDivideSetting1 = "";
        private string dpmDivideSetting2 = "";
        private string dpmDivideSetting3 = "";
        private string dpmDivideSetting4 = "";

        private string labelDeviceCodeDivideGridTitle = "";
        private string menuItemDeviceCodeDivideWindow = "";
        private string menuItemDeleteDeviceCodeDivide = "";
        private string menuItemDeviceCodeAllClear = "";
        private string dcDivideSettingTitle = "";

        private string menuItemActionToken = "";

        private string btnClusterRemarksList = "";
        private string btnBakcClusterList = "";
        private string menuItemClusterRemarksClear = "";
        private string menuItemClusterRemarksPaste = "";
        private string lblMobileEditType = "";
        private string rbtnMobileEditSelect = "";
        private string rbtnMobileEditReportType = "";
        private string rbtnMobileEditList = "";
        private string gbClusterHistory = "";
        private string lblClusterHistory = "";
        private string rbtnNoHistory = "";
        private string rbtnImageNoHistory = "";
        private string rbtnAllHistory = "";
        private string lblInitInputJudge = "";
        private string rbtnInitInputNotJudge = "";
        private string rbtnInitInputJudge = "";
        private string lblClusterHistoryColor = "";
        private string lblUseChangeReason = "";
        private string rbtnNotUseChangeReason = "";
        private string rbtnUseChangeReason = "";
        private string lblApplicantLock = "";
        private string rbtnNotApplicantLock = "";
        private string rbtnApplicantLock = "";
        private string lblExclusiveModeTablet = "";
        private string lblExclusiveMode = "";
        private string lblExclusiveModeManager = "";
        private string rbtnExclusiveModeOff = "";
        private string rbtnExclusiveModeOn = "";
        private string lblRetinaMode = "";
        private string rbtnNotRetinaMode = "";
        private string rbtnRetinaMode = "";
        private string lblReEditDisable = "";
        private string rbtnReEditAble = "";
        private string rbtnReEditDisable = "";

        private string buttoniPhoneListOk = "";

        private string lblMobileDisplay = "";
        private string cbxMobileDisplay = "";
        private string menuItemMobileDisplay = "";
        private string menuItemMobileDisplayOn = "";
        private string menuItemMobileDisplayOff = "";

        private string gbSortTarget = "";
        private string rbtnSortReportName = "";
        private string rbtnSortRegist = "";
        private string rbtnSortUpdate = "";

        private string rbtnSortTopId = "";
        private string gbSortType = "";
        private string rbtnSortAsc = "";
        private string rbtnSortDesc = "";
        private string btnSearchList = "";
        private string btnCancelSearchList = "";
        private string btnSearchName = "";
        private string btnSearchId = "";
        private string btnSearchRemarks = "";
        private string btnSearchAll = "";
        private string txtEditStatusApplying = "";
        private string txtEditStatusRemand = "";
        private string btnCopyToClipboard = "";

        private string buttonGrammarSetting = "";
        private string tabItemMoveClusterWordsSetting = "";
        private string tabItemSelectItemWordsSetting = "";
        private string tabItemCommonGrammarSetting = "";
        private string lblSearchSelectItem = "";
        private string btnSearchMoveCluster = "";
        private string btnSearchClearMoveCluster = "";
        private string btnSearchCheck = "";
        private string btnCreateAnswerBack = "";
        private string btnClearGrammar = "";
        private string cbxInputAnswerBackAllCheck = "";
        private string cbxAllCheck = "";
        private string menuItemAddWordsCopy = "";
        private string menuItemAnswerBackCopy = "";
        private string menuItemAddWordsOverwritePaste = "";
        private string menuItemAddWordsPostscriptPaste = "";
        private string menuItemAnswerBackOverwritePaste = "";

        /// <summary>
        /// Fifteen voice-grid headers, xamDataGridVoice1 to 15. The five commonGrammarKey texts
        /// below form their own series, numbered 1 to 5.
        /// </summary>
        private string xamDataGridVoice1 = "";
        private string xamDataGridVoice2 = "";
        private string xamDataGridVoice3 = "";
        private string xamDataGridVoice4 = "";
        private string xamDataGridVoice5 = "";
        private string xamDataGridVoice6 = "";
        private string xamDataGridVoice7 = "";
        private string xamDataGridVoice8 = "";
        private string xamDataGridVoice9 = "";
        private string xamDataGridVoice10 = "";
        private string xamDataGridVoice11 = "";
        private string xamDataGridVoice12 = "";
        private string xamDataGridVoice13 = "";
        private string xamDataGridVoice14 = "";
        private string xamDataGridVoice15 = "";

        private string lblAddWordMoveClusters = "";
        private string btnSaveMoveClusterWords = "";
        private string btnCloseMoveClusterWords = "";
        private string commonGrammarKey1 = "";
        private string commonGrammarKey2 = "";
        private string commonGrammarKey3 = "";
        private string commonGrammarKey4 = "";
        private string commonGrammarKey5 = "";

        private string tabItemAutoNumbering = "";
        private string lblAutoNumbering = "";
        private string lblAutoNumberingStartValue = "";
        private string lblAutoNumberingIncrement = "";
        private string lblAutoNumberingDigit = "";
        private string lblAutoNumberingDigit2 = "";
        private string cbxAutoNumberingZeroPadding = "";
        private string lblNumberingTiming = "";
        /// <summary>
        /// itemNumberingTiming1 to 3 give three choices numbered from 1.
        /// </summary>
        private string itemNumberingTiming1 = "";
        private string itemNumberingTiming2 = "";
        private string itemNumberingTiming3 = "";

        private string buttonTableDataSetting = "";
        private string lblTableList = "";
        private string lblTableNumber = "";
        private string lblTableName = "";
        private string cbxCooperationTable = "";
        private string lblColumnName = "";
        private string lblColumnKey = "";
        private string lblColumnType = "";
        private string lblRowName = "";
        private string txtActionClusterDisplay = "";
        private string tableTypeText = "";
        private string tableTypeNumeric = "";
        private string tableTypeDate = "";
        private string tableTypeInterval = "";

        private string lblAutoNumberingSet = "";
        private string lblNumberingForReeditFromComplete = "";
        private string rbtnNumberingForReeditFromCompleteOff = "";
        private string rbtnNumberingForReeditFromCompleteOn = "";
        private string cbxAutoNumberingUseReset = "";
        private string cbxAutoNumberingEveryDay = "";
        private string cbxAutoNumberingEveryWeek = "";
        private string cbxAutoNumberingEveryMonth = "";
        private string gboxAutoNumberingResetSetting = "";
        private string lblResetStartDate = "";
        private string btnResetStartDateCalendar = "";
        private string lblResetExecuteTime = "";
        private string lblResetInterval = "";
        private string lblResetWeek = "";
        /// <summary>
        /// Seven weekday texts in calendar order from Sun to Sat, so the week starts on Sunday.
        /// Twelve month texts from Jan to Dec follow below.
        /// </summary>
        private string cbxAutoNumberingSun = "";
        private string cbxAutoNumberingMon = "";
        private string cbxAutoNumberingTue = "";
        private string cbxAutoNumberingWed = "";
        private string cbxAutoNumberingThu = "";
        private string cbxAutoNumberingFri = "";
        private string cbxAutoNumberingSat = "";
        private string lblResetMonth = "";
        private string cbxAutoNumberingJan = "";
        private string cbxAutoNumberingFeb = "";
        private string cbxAutoNumberingMar = "";
        private string cbxAutoNumberingApr = "";
        private string cbxAutoNumberingMay = "";
        private string cbxAutoNumberingJun = "";
        private string cbxAutoNumberingJul = "";
        private string cbxAutoNumberingAug = "";
        private string cbxAutoNumberingSep = "";
        private string cbxAutoNumberingOct = "";
        private string cbxAutoNumberingNov = "";
        private string cbxAutoNumberingDec = "";
        private string lblResetDay = "";
        private string textLastDay = "";

        private string tabItemWorkReport = "";
        /// <summary>
        /// rbtnWorkReportType0 to 3 give four zero-based choices. The daily, weekly and monthly
        /// labels that follow use word suffixes instead of numbers.
        /// </summary>
        private string rbtnWorkReportType0 = "";
        private string rbtnWorkReportType1 = "";
        private string rbtnWorkReportType2 = "";
        private string rbtnWorkReportType3 = "";
        private string lblDailyReport = "";
        private string lblWeekReport = "";
        private string lblMonthReport = "";

        private string tabItemScanSetting = "";
        private string lblUseScandit = "";
        private string cbxUseScandit = "";
        private string cbxNotUseScandit = "";
        private string lblOverlaySetting = "";
        private string cbxUseDefinitionOverlaySetting = "";
        private string cbxUseApplicationOverlaySetting = "";
        private string lblSettingForRepeatingMode0 = "";
        private string lblSettingForRepeatingMode1 = "";
        private string expScannable = "";
        private string expMatchingError = "";
        private string expDuplicateError = "";
        private string expDuplicateErrorForTheSameSession = "";
        private string expBarcodeLengthError = "";
        private string expCircledNumber = "";
        private string expCircledLargestNumber = "";
        private string expCheckmark = "";
        private string expNotAbleToOutputError = "";
        private string cbxCustomScanSetting = "";
        private string cbxDefaultScanSetting = "";
        private string lblColorScanSetting = "";
        private string lblBackgroundColorScanSetting = "";
        private string lblTintColorScanSetting = "";
        private string lblSizeScanSetting = "";
        private string lblShapeScanSetting = "";
        private string cbxSquareScanSetting = "";
        private string cbxCrossScanSetting = "";
        private string tabItemConmasadminSetting = "";
        private string gbExcelTemplateSetting = "";
        private string lblUseSensitivityLabel = "";
        private string btnExportExcelTemplate = "";
        private string btnImportExcelTemplate = "";
        private string lblScanditMode = "";
        private string lblDisplayStringScandit = "";
        private string lblOrientationScandit = "";
        private string rbtnRowScandit = "";
        private string rbtnColumnScandit = "";
        private string lblRepeatingMode = "";
        private string rbtnNgRepeating = "";
        private string lblReadedMark = "";
        private string lblNgRepeating = "";
        private string rbtnOkRepeating = "";
        private string lblOkRepeating = "";
        private string lblMatchingTableNoScandit = "";
        private string lblScanditItemSelect = "";
        private string lblScanditBarcodeType = "";
        private string lblOutputTableNoScandit = "";
        private string btnScanditOutputSetting = "";
        private string menuItemDeleteScanditDividedSetting = "";
        /// <summary>
        /// Three matrix-scan grid headers numbered 1 to 3. Further down, matrixScanDividedData runs
        /// from 1 to 13, and the two DividedItem texts form a third series.
        /// </summary>
        private string matrixScanGridData1 = "";
        private string matrixScanGridData2 = "";
        private string matrixScanGridData3 = "";
        private string matrixScanDividedItem1 = "";
        private string matrixScanDividedItem2 = "";
        private string settingMatrixModeWindow = "";
        private string lblDelimiterType = "";
        private string lblAddWordSelectItem = "";
        private string rbtnRepeatingModeType0 = "";
        private string rbtnRepeatingModeType1 = "";
        private string cbxAllCheckJudgmentRepeating = "";
        private string matrixScanDividedData1 = "";
        private string matrixScanDividedData2 = "";
        private string matrixScanDividedData3 = "";
        private string matrixScanDividedData4 = "";
        private string matrixScanDividedData5 = "";
        private string matrixScanDividedData6 = "";
        private string matrixScanDividedData7 = "";
        private string matrixScanDividedData8 = "";
        private string matrixScanDividedData9 = "";
        private string matrixScanDividedData10 = "";
        private string matrixScanDividedData11 = "";
        private string matrixScanDividedData12 = "";
        private string matrixScanDividedData13 = "";
        private string labelDpmDivideGridTitle = "";
        /// <summary>
        /// rbtnReadedMark0 to 2 give three zero-based values, and rbtndividedType0 to 1 give two.
        /// Both start at 0, unlike the 1-based matrixScan series above.
        /// </summary>
        private string rbtnReadedMark0 = "";
        private string rbtnReadedMark1 = "";
        private string rbtnReadedMark2 = "";
        private string lbldividedType = "";
        private string rbtndividedType0 = "";
        private string rbtndividedType1 = "";
        private string lblOutputTargetNo = "";
        private string lblCountTargetNo = "";
        private string lblMatchingByte = "";
        private string lblMatchingByteMin = "";
        private string lblMatchingByteMax = "";
        private string lblRelatedOutputTables = "";
        private string lblRelatedOutputTablesAny = "";
        private string lblRelatedOutputTableNo = "";
        private string lblRelatedScandit = "";
        private string lblScanditUnmatchedDataTables = "";
        private string rbtnNotUseUnmatchedDataTables = "";
        private string rbtnUseUnmatchedDataTables = "";
        private string lblUnmatchedDataTableNoScandit = "";
        private string lblScanditUnmatchedDataTableBarcodeType = "";
        private string cbxContainsGTIN = "";
        private string lblContainsGTIN = "";

        #region メッセージ

        /// <summary>
        /// Message texts grouped by feature begin here. The mainMessage groups hold 260 fields in
        /// all: First 4, Login 10, Unlock 7, Load 13, Edit 134, Network 25, Copy 34, Save 23,
        /// GroupId 1 and Etc 9, each numbered from 1.
        /// </summary>
        private string mainMessageFirst1 = "";
        private string mainMessageFirst2 = "";
        private string mainMessageFirst3 = "";
        private string mainMessageFirst4 = "";
        private string mainMessageLogin1 = "";
        private string mainMessageLogin2 = "";
        private string mainMessageLogin3 = "";
        private string mainMessageLogin4 = "";
        private string mainMessageLogin5 = "";
        private string mainMessageLogin6 = "";
        private string mainMessageLogin7 = "";
        private string mainMessageLogin8 = "";
        private string mainMessageLogin9 = "";
        private string mainMessageLogin10 = "";
        private string mainMessageUnlock1 = "";
        private string mainMessageUnlock2 = "";
        private string mainMessageUnlock3 = "";
        private string mainMessageUnlock4 = "";
        private string mainMessageUnlock5 = "";
        private string mainMessageUnlock6 = "";
        private string mainMessageUnlock7 = "";
        private string mainMessageLoad1 = "";
        private string mainMessageLoad2 = "";
        private string mainMessageLoad3 = "";
        private string mainMessageLoad4 = "";
        private string mainMessageLoad5 = "";
        private string mainMessageLoad6 = "";
        private string mainMessageLoad7 = "";
        private string mainMessageLoad8 = "";
        private string mainMessageLoad9 = "";
        private string mainMessageLoad10 = "";
        private string mainMessageLoad11 = "";
        private string mainMessageLoad12 = "";
        private string mainMessageLoad13 = "";
        /// <summary>
        /// mainMessageEdit is the largest main-message series, at 134 fields. Each number is part
        /// of a field name and indexes nothing, so a new text continues the sequence at 135.
        /// </summary>
        private string mainMessageEdit1 = "";
        private string mainMessageEdit2 = "";
        private string mainMessageEdit3 = "";
        private string mainMessageEdit4 = "";
        private string mainMessageEdit5 = "";
        private string mainMessageEdit6 = "";
        private string mainMessageEdit7 = "";
        private string mainMessageEdit8 = "";
        private string mainMessageEdit9 = "";
        private string mainMessageEdit10 = "";
        private string mainMessageEdit11 = "";
        private string mainMessageEdit12 = "";
        private string mainMessageEdit13 = "";
        private string mainMessageEdit14 = "";
        private string mainMessageEdit15 = "";
        private string mainMessageEdit16 = "";
        private string mainMessageEdit17 = "";
        private string mainMessageEdit18 = "";
        private string mainMessageEdit19 = "";
        private string mainMessageEdit20 = "";
        private string mainMessageEdit21 = "";
        private string mainMessageEdit22 = "";
        private string mainMessageEdit23 = "";
        private string mainMessageEdit24 = "";
        private string mainMessageEdit25 = "";
        private string mainMessageEdit26 = "";
        private string mainMessageEdit27 = "";
        private string mainMessageEdit28 = "";
        private string mainMessageEdit29 = "";
        private string mainMessageEdit30 = "";
        private string mainMessageEdit31 = "";
        private string mainMessageEdit32 = "";
        private string mainMessageEdit33 = "";
        private string mainMessageEdit34 = "";
        private string mainMessageEdit35 = "";
        private string mainMessageEdit36 = "";
        private string mainMessageEdit37 = "";
        private string mainMessageEdit38 = "";
        private string mainMessageEdit39 = "";
        private string mainMessageEdit40 = "";
        private string mainMessageEdit41 = "";
        private string mainMessageEdit42 = "";
        private string mainMessageEdit43 = "";
        private string mainMessageEdit44 = "";
        private string mainMessageEdit45 = "";
        private string mainMessageEdit46 = "";
        private string mainMessageEdit47 = "";
        private string mainMessageEdit48 = "";
        private string mainMessageEdit49 = "";
        private string mainMessageEdit50 = "";
        private string mainMessageEdit51 = "";
        private string mainMessageEdit52 = "";
        private string mainMessageEdit53 = "";
        private string mainMessageEdit54 = "";
        private string mainMessageEdit55 = "";
        private string mainMessageEdit56 = "";
        private string mainMessageEdit57 = "";
        private string mainMessageEdit58 = "";
        private string mainMessageEdit59 = "";
        private string mainMessageEdit60 = "";
        private string mainMessageEdit61 = "";
        private string mainMessageEdit62 = "";
        private string mainMessageEdit63 = "";
        private string mainMessageEdit64 = "";
        private string mainMessageEdit65 = "";
        private string mainMessageEdit66 = "";
        private string mainMessageEdit67 = "";
        private string mainMessageEdit68 = "";
        private string mainMessageEdit69 = "";
        private string mainMessageEdit70 = "";
        private string mainMessageEdit71 = "";
        private string mainMessageEdit72 = "";
        private string mainMessageEdit73 = "";
        private string mainMessageEdit74 = "";
        private string mainMessageEdit75 = "";
        private string mainMessageEdit76 = "";
        private string mainMessageEdit77 = "";
        private string mainMessageEdit78 = "";
        private string mainMessageEdit79 = "";
        private string mainMessageEdit80 = "";
        private string mainMessageEdit81 = "";
        private string mainMessageEdit82 = "";
        private string mainMessageEdit83 = "";
        private string mainMessageEdit84 = "";
        private string mainMessageEdit85 = "";
        private string mainMessageEdit86 = "";
        private string mainMessageEdit87 = "";
        private string mainMessageEdit88 = "";
        private string mainMessageEdit89 = "";
        private string mainMessageEdit90 = "";
        private string mainMessageEdit91 = "";
        private string mainMessageEdit92 = "";
        private string mainMessageEdit93 = "";
        private string mainMessageEdit94 = "";
        private string mainMessageEdit95 = "";
        private string mainMessageEdit96 = "";
        private string mainMessageEdit97 = "";
        private string mainMessageEdit98 = "";
        private string mainMessageEdit99 = "";
        private string mainMessageEdit100 = "";
        private string mainMessageEdit101 = "";
        private string mainMessageEdit102 = "";
        private string mainMessageEdit103 = "";
        private string mainMessageEdit104 = "";
        private string mainMessageEdit105 = "";
        private string mainMessageEdit106 = "";
        private string mainMessageEdit107 = "";
        private string mainMessageEdit108 = "";
        private string mainMessageEdit109 = "";
        private string mainMessageEdit110 = "";
        private string mainMessageEdit111 = "";
        private string mainMessageEdit112 = "";
        private string mainMessageEdit113 = "";
        private string mainMessageEdit114 = "";
        private string mainMessageEdit115 = "";
        private string mainMessageEdit116 = "";
        private string mainMessageEdit117 = "";
        private string mainMessageEdit118 = "";
        private string mainMessageEdit119 = "";
        private string mainMessageEdit120 = "";
        private string mainMessageEdit121 = "";
        private string mainMessageEdit122 = "";
        private string mainMessageEdit123 = "";
        private string mainMessageEdit124 = "";
        private string mainMessageEdit125 = "";
        private string mainMessageEdit126 = "";
        private string mainMessageEdit127 = "";
        private string mainMessageEdit128 = "";
        private string mainMessageEdit129 = "";
        private string mainMessageEdit130 = "";
        private string mainMessageEdit131 = "";
        private string mainMessageEdit132 = "";
        private string mainMessageEdit133 = "";
        private string mainMessageEdit134 = "";
        private string mainMessageNetwork1 = "";
        private string mainMessageNetwork2 = "";
        private string mainMessageNetwork3 = "";
        private string mainMessageNetwork4 = "";
        private string mainMessageNetwork5 = "";
        private string mainMessageNetwork6 = "";
        private string mainMessageNetwork7 = "";
        private string mainMessageNetwork8 = "";
        private string mainMessageNetwork9 = "";
        private string mainMessageNetwork10 = "";
        private string mainMessageNetwork11 = "";
        private string mainMessageNetwork12 = "";
        private string mainMessageNetwork13 = "";
        private string mainMessageNetwork14 = "";
        private string mainMessageNetwork15 = "";
        private string mainMessageNetwork16 = "";
        private string mainMessageNetwork17 = "";
        private string mainMessageNetwork18 = "";
        private string mainMessageNetwork19 = "";
        private string mainMessageNetwork20 = "";
        private string mainMessageNetwork21 = "";
        private string mainMessageNetwork22 = "";
        private string mainMessageNetwork23 = "";
        private string mainMessageNetwork24 = "";
        private string mainMessageNetwork25 = "";
        private string mainMessageCopy1 = "";
        private string mainMessageCopy2 = "";
        private string mainMessageCopy3 = "";
        private string mainMessageCopy4 = "";
        private string mainMessageCopy5 = "";
        private string mainMessageCopy6 = "";
        private string mainMessageCopy7 = "";
        private string mainMessageCopy8 = "";
        private string mainMessageCopy9 = "";
        private string mainMessageCopy10 = "";
        private string mainMessageCopy11 = "";
        private string mainMessageCopy12 = "";
        private string mainMessageCopy13 = "";
        private string mainMessageCopy14 = "";
        private string mainMessageCopy15 = "";
        private string mainMessageCopy16 = "";
        private string mainMessageCopy17 = "";
        private string mainMessageCopy18 = "";
        private string mainMessageCopy19 = "";
        private string mainMessageCopy20 = "";
        private string mainMessageCopy21 = "";
        private string mainMessageCopy22 = "";
        private string mainMessageCopy23 = "";
        private string mainMessageCopy24 = "";
        private string mainMessageCopy25 = "";
        private string mainMessageCopy26 = "";
        private string mainMessageCopy27 = "";
        private string mainMessageCopy28 = "";
        private string mainMessageCopy29 = "";
        private string mainMessageCopy30 = "";
        private string mainMessageCopy31 = "";
        private string mainMessageCopy32 = "";
        private string mainMessageCopy33 = "";
        private string mainMessageCopy34 = "";
        private string mainMessageSave1 = "";
        private string mainMessageSave2 = "";
        private string mainMessageSave3 = "";
        private string mainMessageSave4 = "";
        private string mainMessageSave5 = "";
        private string mainMessageSave6 = "";
        private string mainMessageSave7 = "";
        private string mainMessageSave8 = "";
        private string mainMessageSave9 = "";
        private string mainMessageSave10 = "";
        private string mainMessageSave11 = "";
        private string mainMessageSave12 = "";
        private string mainMessageSave13 = "";
        private string mainMessageSave14 = "";
        private string mainMessageSave15 = "";
        private string mainMessageSave16 = "";
        private string mainMessageSave17 = "";
        private string mainMessageSave18 = "";
        private string mainMessageSave19 = "";
        private string mainMessageSave20 = "";
        private string mainMessageSave21 = "";
        private string mainMessageSave22 = "";
        private string mainMessageSave23 = "";
        private string mainMessageGroupId1 = "";
        private string mainMessageEtc1 = "";
        private string mainMessageEtc2 = "";
        private string mainMessageEtc3 = "";
        private string mainMessageEtc4 = "";
        private string mainMessageEtc5 = "";
        private string mainMessageEtc6 = "";
        private string mainMessageEtc7 = "";
        private string mainMessageEtc8 = "";
        private string mainMessageEtc9 = "";
        /// <summary>
        /// Twenty-four login messages, followed by eight setting messages, eleven sheet-info,
        /// eleven sheet-setting, eight multi-page, twelve PDF-page and seven logout messages. Each
        /// series starts again at 1.
        /// </summary>
        private string loginMessage1 = "";
        private string loginMessage2 = "";
        private string loginMessage3 = "";
        private string loginMessage4 = "";
        private string loginMessage5 = "";
        private string loginMessage6 = "";
        private string loginMessage7 = "";
        private string loginMessage8 = "";
        private string loginMessage9 = "";
        private string loginMessage10 = "";
        private string loginMessage11 = "";
        private string loginMessage12 = "";
        private string loginMessage13 = "";
        private string loginMessage14 = "";
        private string loginMessage15 = "";
        private string loginMessage16 = "";
        private string loginMessage17 = "";
        private string loginMessage18 = "";
        private string loginMessage19 = "";
        private string loginMessage20 = "";
        private string loginMessage21 = "";
        private string loginMessage22 = "";
        private string loginMessage23 = "";
        private string loginMessage24 = "";
        private string settingMessage1 = "";
        private string settingMessage2 = "";
        private string settingMessage3 = "";
        private string settingMessage4 = "";
        private string settingMessage5 = "";
        private string settingMessage6 = "";
        private string settingMessage7 = "";
        private string settingMessage8 = "";
        private string sheetInfoMessage1 = "";
        private string sheetInfoMessage2 = "";
        private string sheetInfoMessage3 = "";
        private string sheetInfoMessage4 = "";
        private string sheetInfoMessage5 = "";
        private string sheetInfoMessage6 = "";
        private string sheetInfoMessage7 = "";
        private string sheetInfoMessage8 = "";
        private string sheetInfoMessage9 = "";
        private string sheetInfoMessage10 = "";
        private string sheetInfoMessage11 = "";
        private string sheetSettingMessage1 = "";
        private string sheetSettingMessage2 = "";
        private string sheetSettingMessage3 = "";
        private string sheetSettingMessage4 = "";
        private string sheetSettingMessage5 = "";
        private string sheetSettingMessage6 = "";
        private string sheetSettingMessage7 = "";
        private string sheetSettingMessage8 = "";
        private string sheetSettingMessage9 = "";
        private string sheetSettingMessage10 = "";
        private string sheetSettingMessage11 = "";
        private string multiPageMessage1 = "";
        private string multiPageMessage2 = "";
        private string multiPageMessage3 = "";
        private string multiPageMessage4 = "";
        private string multiPageMessage5 = "";
        private string multiPageMessage6 = "";
        private string multiPageMessage7 = "";
        private string multiPageMessage8 = "";
        private string pdfPageMessage1 = "";
        private string pdfPageMessage2 = "";
        private string pdfPageMessage3 = "";
        private string pdfPageMessage4 = "";
        private string pdfPageMessage5 = "";
        private string pdfPageMessage6 = "";
        private string pdfPageMessage7 = "";
        private string pdfPageMessage8 = "";
        private string pdfPageMessage9 = "";
        private string pdfPageMessage10 = "";
        private string pdfPageMessage11 = "";
        private string pdfPageMessage12 = "";
        private string logoutMessage1 = "";
        private string logoutMessage2 = "";
        private string logoutMessage3 = "";
        private string logoutMessage4 = "";
        private string logoutMessage5 = "";
        private string logoutMessage6 = "";
        private string logoutMessage7 = "";

        /// <summary>
        /// clusterMessageTitle stands apart from the numbered run clusterMessage1 to 54, so there
        /// are fifty-four numbered cluster messages, not fifty-five.
        /// </summary>
        private string clusterMessageTitle = "";
        private string clusterMessage1 = "";
        private string clusterMessage2 = "";
        private string clusterMessage3 = "";
        private string clusterMessage4 = "";
        private string clusterMessage5 = "";
        private string clusterMessage6 = "";
        private string clusterMessage7 = "";
        private string clusterMessage8 = "";
        private string clusterMessage9 = "";
        private string clusterMessage10 = "";
        private string clusterMessage11 = "";
        private string clusterMessage12 = "";
        private string clusterMessage13 = "";
        private string clusterMessage14 = "";
        private string clusterMessage15 = "";
        private string clusterMessage16 = "";
        private string clusterMessage17 = "";
        private string clusterMessage18 = "";
        private string clusterMessage19 = "";
        private string clusterMessage20 = "";
        private string clusterMessage21 = "";
        private string clusterMessage22 = "";
        private string clusterMessage23 = "";
        private string clusterMessage24 = "";
        private string clusterMessage25 = "";
        private string clusterMessage26 = "";
        private string clusterMessage27 = "";
        private string clusterMessage28 = "";
        private string clusterMessage29 = "";
        private string clusterMessage30 = "";
        private string clusterMessage31 = "";
        private string clusterMessage32 = "";
        private string clusterMessage33 = "";
        private string clusterMessage34 = "";
        private string clusterMessage35 = "";
        private string clusterMessage36 = "";
        private string clusterMessage37 = "";
        private string clusterMessage38 = "";
        private string clusterMessage39 = "";
        private string clusterMessage40 = "";
        private string clusterMessage41 = "";
        private string clusterMessage42 = "";
        private string clusterMessage43 = "";
        private string clusterMessage44 = "";
        private string clusterMessage45 = "";
        private string clusterMessage46 = "";
        private string clusterMessage47 = "";
        private string clusterMessage48 = "";
        private string clusterMessage49 = "";
        private string clusterMessage50 = "";
        private string clusterMessage51 = "";
        private string clusterMessage52 = "";
        private string clusterMessage53 = "";
        private string clusterMessage54 = "";

        /// <summary>
        /// Seven thumbnail messages, nine autoTitle messages and seven lblDLMessage texts, each
        /// series numbered from 1.
        /// </summary>
        private string thumbnailMessage1 = "";
        private string thumbnailMessage2 = "";
        private string thumbnailMessage3 = "";
        private string thumbnailMessage4 = "";
        private string thumbnailMessage5 = "";
        private string thumbnailMessage6 = "";
        private string thumbnailMessage7 = "";

        private string autoTitleMessage1 = "";
        private string autoTitleMessage2 = "";
        private string autoTitleMessage3 = "";
        private string autoTitleMessage4 = "";
        private string autoTitleMessage5 = "";
        private string autoTitleMessage6 = "";
        private string autoTitleMessage7 = "";
        private string autoTitleMessage8 = "";
        private string autoTitleMessage9 = "";

        private string lblDLMessage1 = "";
        private string lblDLMessage2 = "";
        private string lblDLMessage3 = "";
        private string lblDLMessage4 = "";
        private string lblDLMessage5 = "";
        private string lblDLMessage6 = "";
        private string lblDLMessage7 = "";

        /// <summary>
        /// Sixty-four Excel message fields: excelMessage1 to 62, plus excelMessageSub1 and 2, which
        /// are declared between 58 and 59. Every initializer here is the same constant, so
        /// declaration order changes no value and only affects reading.
        /// </summary>
        private string excelMessage1 = "";
        private string excelMessage2 = "";
        private string excelMessage3 = "";
        private string excelMessage4 = "";
        private string excelMessage5 = "";
        private string excelMessage6 = "";
        private string excelMessage7 = "";
        private string excelMessage8 = "";
        private string excelMessage9 = "";
        private string excelMessage10 = "";
        private string excelMessage11 = "";
        private string excelMessage12 = "";
        private string excelMessage13 = "";
        private string excelMessage14 = "";
        private string excelMessage15 = "";
        private string excelMessage16 = "";
        private string excelMessage17 = "";
        private string excelMessage18 = "";
        private string excelMessage19 = "";
        private string excelMessage20 = "";
        private string excelMessage21 = "";
        private string excelMessage22 = "";
        private string excelMessage23 = "";
        private string excelMessage24 = "";
        private string excelMessage25 = "";
        private string excelMessage26 = "";
        private string excelMessage27 = "";
        private string excelMessage28 = "";
        private string excelMessage29 = "";
        private string excelMessage30 = "";
        private string excelMessage31 = "";
        private string excelMessage32 = "";
        private string excelMessage33 = "";
        private string excelMessage34 = "";
        private string excelMessage35 = "";
        private string excelMessage36 = "";
        private string excelMessage37 = "";
        private string excelMessage38 = "";
        private string excelMessage39 = "";
        private string excelMessage40 = "";
        private string excelMessage41 = "";
        private string excelMessage42 = "";
        private string excelMessage43 = "";
        private string excelMessage44 = "";
        private string excelMessage45 = "";
        private string excelMessage46 = "";
        private string excelMessage47 = "";
        private string excelMessage48 = "";
        private string excelMessage49 = "";
        private string excelMessage50 = "";
        private string excelMessage51 = "";
        private string excelMessage52 = "";
        private string excelMessage53 = "";
        private string excelMessage54 = "";
        private string excelMessage55 = "";
        private string excelMessage56 = "";
        private string excelMessage57 = "";
        private string excelMessage58 = "";
        private string excelMessageSub1 = "";
        private string excelMessageSub2 = "";
        private string excelMessage59 = "";
        private string excelMessage60 = "";
        private string excelMessage61 = "";
        private string excelMessage62 = "";

        /// <summary>
        /// Twelve toggle messages numbered 1 to 12, then six proxy messages numbered 1 to 6.
        /// </summary>
        private string toggleMessage1 = "";
        private string toggleMessage2 = "";
        private string toggleMessage3 = "";
        private string toggleMessage4 = "";
        private string toggleMessage5 = "";
        private string toggleMessage6 = "";
        private string toggleMessage7 = "";
        private string toggleMessage8 = "";
        private string toggleMessage9 = "";
        private string toggleMessage10 = "";
        private string toggleMessage11 = "";
        private string toggleMessage12 = "";
        private string proxyMessage1 = "";
        private string proxyMessage2 = "";
        private string proxyMessage3 = "";
        private string proxyMessage4 = "";
        private string proxyMessage5 = "";
        private string proxyMessage6 = "";

        /// <summary>
        /// Fifteen report-copy messages, followed by ten xml messages and two sheet-copy messages,
        /// each series 1-based.
        /// </summary>
        private string reportCopyMessage1 = "";
        private string reportCopyMessage2 = "";
        private string reportCopyMessage3 = "";
        private string reportCopyMessage4 = "";
        private string reportCopyMessage5 = "";
        private string reportCopyMessage6 = "";
        private string reportCopyMessage7 = "";
        private string reportCopyMessage8 = "";
        private string reportCopyMessage9 = "";
        private string reportCopyMessage10 = "";
        private string reportCopyMessage11 = "";
        private string reportCopyMessage12 = "";
        private string reportCopyMessage13 = "";
        private string reportCopyMessage14 = "";
        private string reportCopyMessage15 = "";

        private string xmlMessage1 = "";
        private string xmlMessage2 = "";
        private string xmlMessage3 = "";
        private string xmlMessage4 = "";
        private string xmlMessage5 = "";
        private string xmlMessage6 = "";
        private string xmlMessage7 = "";
        private string xmlMessage8 = "";
        private string xmlMessage9 = "";
        private string xmlMessage10 = "";

        private string sheetCopyMessage1 = "";
        private string sheetCopyMessage2 = "";

        /// <summary>
        /// Forty-eight action messages, actionMessage1 to 48, declared as one unbroken run.
        /// </summary>
        private string actionMessage1 = "";
        private string actionMessage2 = "";
        private string actionMessage3 = "";
        private string actionMessage4 = "";
        private string actionMessage5 = "";
        private string actionMessage6 = "";
        private string actionMessage7 = "";
        private string actionMessage8 = "";
        private string actionMessage9 = "";
        private string actionMessage10 = "";
        private string actionMessage11 = "";
        private string actionMessage12 = "";
        private string actionMessage13 = "";
        private string actionMessage14 = "";
        private string actionMessage15 = "";
        private string actionMessage16 = "";
        private string actionMessage17 = "";
        private string actionMessage18 = "";
        private string actionMessage19 = "";
        private string actionMessage20 = "";
        private string actionMessage21 = "";
        private string actionMessage22 = "";
        private string actionMessage23 = "";
        private string actionMessage24 = "";
        private string actionMessage25 = "";
        private string actionMessage26 = "";
        private string actionMessage27 = "";
        private string actionMessage28 = "";
        private string actionMessage29 = "";
        private string actionMessage30 = "";
        private string actionMessage31 = "";
        private string actionMessage32 = "";
        private string actionMessage33 = "";
        private string actionMessage34 = "";
        private string actionMessage35 = "";
        private string actionMessage36 = "";
        private string actionMessage37 = "";
        private string actionMessage38 = "";
        private string actionMessage39 = "";
        private string actionMessage40 = "";
        private string actionMessage41 = "";
        private string actionMessage42 = "";
        private string actionMessage43 = "";
        private string actionMessage44 = "";
        private string actionMessage45 = "";
        private string actionMessage46 = "";
        private string actionMessage47 = "";
        private string actionMessage48 = "";

        /// <summary>
        /// Thirty-one QR-divide messages, followed by seven dpm-divide messages. The two series use
        /// separate numbering.
        /// </summary>
        private string qrDivideMessage1 = "";
        private string qrDivideMessage2 = "";
        private string qrDivideMessage3 = "";
        private string qrDivideMessage4 = "";
        private string qrDivideMessage5 = "";
        private string qrDivideMessage6 = "";
        private string qrDivideMessage7 = "";
        private string qrDivideMessage8 = "";
        private string qrDivideMessage9 = "";
        private string qrDivideMessage10 = "";
        private string qrDivideMessage11 = "";
        private string qrDivideMessage12 = "";
        private string qrDivideMessage13 = "";
        private string qrDivideMessage14 = "";
        private string qrDivideMessage15 = "";
        private string qrDivideMessage16 = "";
        private string qrDivideMessage17 = "";
        private string qrDivideMessage18 = "";
        private string qrDivideMessage19 = "";
        private string qrDivideMessage20 = "";
        private string qrDivideMessage21 = "";
        private string qrDivideMessage22 = "";
        private string qrDivideMessage23 = "";
        private string qrDivideMessage24 = "";
        private string qrDivideMessage25 = "";
        private string qrDivideMessage26 = "";
        private string qrDivideMessage27 = "";
        private string qrDivideMessage28 = "";
        private string qrDivideMessage29 = "";
        private string qrDivideMessage30 = "";
        private string qrDivideMessage31 = "";

        private string dpmDivideMessage1 = "";
        private string dpmDivideMessage2 = "";
        private string dpmDivideMessage3 = "";
        private string dpmDivideMessage4 = "";
        private string dpmDivideMessage5 = "";
        private string dpmDivideMessage6 = "";
        private string dpmDivideMessage7 = "";

        /// <summary>
        /// Forty-two custom-master messages, then twelve device-code-divide messages, each numbered
        /// from 1.
        /// </summary>
        private string customMasterMessage1 = "";
        private string customMasterMessage2 = "";
        private string customMasterMessage3 = "";
        private string customMasterMessage4 = "";
        private string customMasterMessage5 = "";
        private string customMasterMessage6 = "";
        private string customMasterMessage7 = "";
        private string customMasterMessage8 = "";
        private string customMasterMessage9 = "";
        private string customMasterMessage10 = "";
        private string customMasterMessage11 = "";
        private string customMasterMessage12 = "";
        private string customMasterMessage13 = "";
        private string customMasterMessage14 = "";
        private string customMasterMessage15 = "";
        private string customMasterMessage16 = "";
        private string customMasterMessage17 = "";
        private string customMasterMessage18 = "";
        private string customMasterMessage19 = "";
        private string customMasterMessage20 = "";
        private string customMasterMessage21 = "";
        private string customMasterMessage22 = "";
        private string customMasterMessage23 = "";
        private string customMasterMessage24 = "";
        private string customMasterMessage25 = "";
        private string customMasterMessage26 = "";
        private string customMasterMessage27 = "";
        private string customMasterMessage28 = "";
        private string customMasterMessage29 = "";
        private string customMasterMessage30 = "";
        private string customMasterMessage31 = "";
        private string customMasterMessage32 = "";
        private string customMasterMessage33 = "";
        private string customMasterMessage34 = "";
        private string customMasterMessage35 = "";
        private string customMasterMessage36 = "";
        private string customMasterMessage37 = "";
        private string customMasterMessage38 = "";
        private string customMasterMessage39 = "";
        private string customMasterMessage40 = "";
        private string customMasterMessage41 = "";
        private string customMasterMessage42 = "";

        private string deviceCodeDivideMessage1 = "";
        private string deviceCodeDivideMessage2 = "";
        private string deviceCodeDivideMessage3 = "";
        private string deviceCodeDivideMessage4 = "";
        private string deviceCodeDivideMessage5 = "";
        private string deviceCodeDivideMessage6 = "";
        private string deviceCodeDivideMessage7 = "";
        private string deviceCodeDivideMessage8 = "";
        private string deviceCodeDivideMessage9 = "";
        private string deviceCodeDivideMessage10 = "";
        private string deviceCodeDivideMessage11 = "";
        private string deviceCodeDivideMessage12 = "";

        private string checkVersionMessage1 = "";
        private string checkVersionMessage2 = "";
        private string checkVersionMessage3 = "";
        private string lblVerMessage3 = "";
        private string lblVerMessage4 = "";
        private string lblVerMessage5 = "";
        private string lblVerMessage6 = "";
        private string lblVerMessage7 = "";
        private string lblVerLatestEdition = "";
        /// <summary>
        /// Three searchSort messages and seven changeName messages, each series numbered from 1.
        /// </summary>
        private string searchSortMessage1 = "";
        private string searchSortMessage2 = "";
        private string searchSortMessage3 = "";
        private string changeNameMessage1 = "";
        private string changeNameMessage2 = "";
        private string changeNameMessage3 = "";
        private string changeNameMessage4 = "";
        private string changeNameMessage5 = "";
        private string changeNameMessage6 = "";
        private string changeNameMessage7 = "";
        /// <summary>
        /// Forty-one pin-setting messages, pinSettingMessage1 to 41, declared in one unbroken run.
        /// </summary>
        private string pinSettingMessage1 = "";
        private string pinSettingMessage2 = "";
        private string pinSettingMessage3 = "";
        private string pinSettingMessage4 = "";
        private string pinSettingMessage5 = "";
        private string pinSettingMessage6 = "";
        private string pinSettingMessage7 = "";
        private string pinSettingMessage8 = "";
        private string pinSettingMessage9 = "";
        private string pinSettingMessage10 = "";
        private string pinSettingMessage11 = "";
        private string pinSettingMessage12 = "";
        private string pinSettingMessage13 = "";
        private string pinSettingMessage14 = "";
        private string pinSettingMessage15 = "";
        private string pinSettingMessage16 = "";
        private string pinSettingMessage17 = "";
        private string pinSettingMessage18 = "";
        private string pinSettingMessage19 = "";
        private string pinSettingMessage20 = "";
        private string pinSettingMessage21 = "";
        private string pinSettingMessage22 = "";
        private string pinSettingMessage23 = "";
        private string pinSettingMessage24 = "";
        private string pinSettingMessage25 = "";
        private string pinSettingMessage26 = "";
        private string pinSettingMessage27 = "";
        private string pinSettingMessage28 = "";
        private string pinSettingMessage29 = "";
        private string pinSettingMessage30 = "";
        private string pinSettingMessage31 = "";
        private string pinSettingMessage32 = "";
        private string pinSettingMessage33 = "";
        private string pinSettingMessage34 = "";
        private string pinSettingMessage35 = "";
        private string pinSettingMessage36 = "";
        private string pinSettingMessage37 = "";
        private string pinSettingMessage38 = "";
        private string pinSettingMessage39 = "";
        private string pinSettingMessage40 = "";
        private string pinSettingMessage41 = "";

        private string lblReadOnlyCommonGrammarMessage = "";

        /// <summary>
        /// Twenty-eight voice-setting messages, then fifty-four autoNumbering messages after the
        /// blank line.
        /// </summary>
        private string voiceSettingMessage1 = "";
        private string voiceSettingMessage2 = "";
        private string voiceSettingMessage3 = "";
        private string voiceSettingMessage4 = "";
        private string voiceSettingMessage5 = "";
        private string voiceSettingMessage6 = "";
        private string voiceSettingMessage7 = "";
        private string voiceSettingMessage8 = "";
        private string voiceSettingMessage9 = "";
        private string voiceSettingMessage10 = "";
        private string voiceSettingMessage11 = "";
        private string voiceSettingMessage12 = "";
        private string voiceSettingMessage13 = "";
        private string voiceSettingMessage14 = "";
        private string voiceSettingMessage15 = "";
        private string voiceSettingMessage16 = "";
        private string voiceSettingMessage17 = "";
        private string voiceSettingMessage18 = "";
        private string voiceSettingMessage19 = "";
        private string voiceSettingMessage20 = "";
        private string voiceSettingMessage21 = "";
        private string voiceSettingMessage22 = "";
        private string voiceSettingMessage23 = "";
        private string voiceSettingMessage24 = "";
        private string voiceSettingMessage25 = "";
        private string voiceSettingMessage26 = "";
        private string voiceSettingMessage27 = "";
        private string voiceSettingMessage28 = "";

        private string autoNumberingMessage1 = "";
        private string autoNumberingMessage2 = "";
        private string autoNumberingMessage3 = "";
        private string autoNumberingMessage4 = "";
        private string autoNumberingMessage5 = "";
        private string autoNumberingMessage6 = "";
        private string autoNumberingMessage7 = "";
        private string autoNumberingMessage8 = "";
        private string autoNumberingMessage9 = "";
        private string autoNumberingMessage10 = "";
        private string autoNumberingMessage11 = "";
        private string autoNumberingMessage12 = "";
        private string autoNumberingMessage13 = "";
        private string autoNumberingMessage14 = "";
        private string autoNumberingMessage15 = "";
        private string autoNumberingMessage16 = "";
        private string autoNumberingMessage17 = "";
        private string autoNumberingMessage18 = "";
        private string autoNumberingMessage19 = "";
        private string autoNumberingMessage20 = "";
        private string autoNumberingMessage21 = "";
        private string autoNumberingMessage22 = "";
        private string autoNumberingMessage23 = "";
        private string autoNumberingMessage24 = "";
        private string autoNumberingMessage25 = "";
        private string autoNumberingMessage26 = "";
        private string autoNumberingMessage27 = "";
        private string autoNumberingMessage28 = "";
        private string autoNumberingMessage29 = "";
        private string autoNumberingMessage30 = "";
        private string autoNumberingMessage31 = "";
        private string autoNumberingMessage32 = "";
        private string autoNumberingMessage33 = "";
        private string autoNumberingMessage34 = "";
        private string autoNumberingMessage35 = "";
        private string autoNumberingMessage36 = "";
        private string autoNumberingMessage37 = "";
        private string autoNumberingMessage38 = "";
        private string autoNumberingMessage39 = "";
        private string autoNumberingMessage40 = "";
        private string autoNumberingMessage41 = "";
        private string autoNumberingMessage42 = "";
        private string autoNumberingMessage43 = "";
        private string autoNumberingMessage44 = "";
        private string autoNumberingMessage45 = "";
        private string autoNumberingMessage46 = "";
        private string autoNumberingMessage47 = "";
        private string autoNumberingMessage48 = "";
        private string autoNumberingMessage49 = "";
        private string autoNumberingMessage50 = "";
        private string autoNumberingMessage51 = "";
        private string autoNumberingMessage52 = "";
        private string autoNumberingMessage53 = "";
        private string autoNumberingMessage54 = "";

        private string numCheckMessage1 = "";
        private string numCheckMessage2 = "";
        private string numCheckMessage3 = "";
        private string numCheckMessage4 = "";
        private string numCheckMessage5 = "";
        private string numCheckMessage6 = "";
        private string numCheckMessage7 = "";
        private string numCheckMessage8 = "";
        private string numCheckMessage9 = "";
        private string numCheckMessage10 = "";
        private string numCheckMessage11 = "";
        private string numCheckMessage12 = "";
        private string numCheckMessage13 = "";
        private string numCheckMessage14 = "";
        private string numCheckMessage15 = "";
        private string numCheckMessage16 = "";
        private string numCheckMessage17 = "";
        private string numCheckMessage18 = "";
        private string numCheckMessage20 = "";

        /// <summary>
        /// Twelve table-setting messages, seventeen createQRCode messages, eight binder messages
        /// and eighteen referenceCluster messages, each series 1-based.
        /// </summary>
        private string tableSettingMessage1 = "";
        private string tableSettingMessage2 = "";
        private string tableSettingMessage3 = "";
        private string tableSettingMessage4 = "";
        private string tableSettingMessage5 = "";
        private string tableSettingMessage6 = "";
        private string tableSettingMessage7 = "";
        private string tableSettingMessage8 = "";
        private string tableSettingMessage9 = "";
        private string tableSettingMessage10 = "";
        private string tableSettingMessage11 = "";
        private string tableSettingMessage12 = "";

        private string createQRCodeMessage1 = "";
        private string createQRCodeMessage2 = "";
        private string createQRCodeMessage3 = "";
        private string createQRCodeMessage4 = "";
        private string createQRCodeMessage5 = "";
        private string createQRCodeMessage6 = "";
        private string createQRCodeMessage7 = "";
        private string createQRCodeMessage8 = "";
        private string createQRCodeMessage9 = "";
        private string createQRCodeMessage10 = "";
        private string createQRCodeMessage11 = "";
        private string createQRCodeMessage12 = "";
        private string createQRCodeMessage13 = "";
        private string createQRCodeMessage14 = "";
        private string createQRCodeMessage15 = "";
        private string createQRCodeMessage16 = "";
        private string createQRCodeMessage17 = "";

        private string binderMessage1 = "";
        private string binderMessage2 = "";
        private string binderMessage3 = "";
        private string binderMessage4 = "";
        private string binderMessage5 = "";
        private string binderMessage6 = "";
        private string binderMessage7 = "";
        private string binderMessage8 = "";

        private string referenceClusterMessage1 = "";
        private string referenceClusterMessage2 = "";
        private string referenceClusterMessage3 = "";
        private string referenceClusterMessage4 = "";
        private string referenceClusterMessage5 = "";
        private string referenceClusterMessage6 = "";
        private string referenceClusterMessage7 = "";
        private string referenceClusterMessage8 = "";
        private string referenceClusterMessage9 = "";
        private string referenceClusterMessage10 = "";
        private string referenceClusterMessage11 = "";
        private string referenceClusterMessage12 = "";
        private string referenceClusterMessage13 = "";
        private string referenceClusterMessage14 = "";
        private string referenceClusterMessage15 = "";
        private string referenceClusterMessage16 = "";
        private string referenceClusterMessage17 = "";
        private string referenceClusterMessage18 = "";

        /// <summary>
        /// scanditClusterMessage1 to 159 is the longest numbered series in the class, at 159
        /// fields. Each name carries its own index, so look a field up by its number rather than by
        /// its position.
        /// </summary>
        private string scanditClusterMessage1 = "";
        private string scanditClusterMessage2 = "";
        private string scanditClusterMessage3 = "";
        private string scanditClusterMessage4 = "";
        private string scanditClusterMessage5 = "";
        private string scanditClusterMessage6 = "";
        private string scanditClusterMessage7 = "";
        private string scanditClusterMessage8 = "";
        private string scanditClusterMessage9 = "";
        private string scanditClusterMessage10 = "";
        private string scanditClusterMessage11 = "";
        private string scanditClusterMessage12 = "";
        private string scanditClusterMessage13 = "";
        private string scanditClusterMessage14 = "";
        private string scanditClusterMessage15 = "";
        private string scanditClusterMessage16 = "";
        private string scanditClusterMessage17 = "";
        private string scanditClusterMessage18 = "";
        private string scanditClusterMessage19 = "";
        private string scanditClusterMessage20 = "";
        private string scanditClusterMessage21 = "";
        private string scanditClusterMessage22 = "";
        private string scanditClusterMessage23 = "";
        private string scanditClusterMessage24 = "";
        private string scanditClusterMessage25 = "";
        private string scanditClusterMessage26 = "";
        private string scanditClusterMessage27 = "";
        private string scanditClusterMessage28 = "";
        private string scanditClusterMessage29 = "";
        private string scanditClusterMessage30 = "";
        private string scanditClusterMessage31 = "";
        private string scanditClusterMessage32 = "";
        private string scanditClusterMessage33 = "";
        private string scanditClusterMessage34 = "";
        private string scanditClusterMessage35 = "";
        private string scanditClusterMessage36 = "";
        private string scanditClusterMessage37 = "";
        private string scanditClusterMessage38 = "";
        private string scanditClusterMessage39 = "";
        private string scanditClusterMessage40 = "";
        private string scanditClusterMessage41 = "";
        private string scanditClusterMessage42 = "";
        private string scanditClusterMessage43 = "";
        private string scanditClusterMessage44 = "";
        private string scanditClusterMessage45 = "";
        private string scanditClusterMessage46 = "";
        private string scanditClusterMessage47 = "";
        private string scanditClusterMessage48 = "";
        private string scanditClusterMessage49 = "";
        private string scanditClusterMessage50 = "";
        private string scanditClusterMessage51 = "";
        private string scanditClusterMessage52 = "";
        private string scanditClusterMessage53 = "";
        private string scanditClusterMessage54 = "";
        private string scanditClusterMessage55 = "";
        private string scanditClusterMessage56 = "";
        private string scanditClusterMessage57 = "";
        private string scanditClusterMessage58 = "";
        private string scanditClusterMessage59 = "";
        private string scanditClusterMessage60 = "";
        private string scanditClusterMessage61 = "";
        private string scanditClusterMessage62 = "";
        private string scanditClusterMessage63 = "";
        private string scanditClusterMessage64 = "";
        private string scanditClusterMessage65 = "";
        private string scanditClusterMessage66 = "";
        private string scanditClusterMessage67 = "";
        private string scanditClusterMessage68 = "";
        private string scanditClusterMessage69 = "";
        private string scanditClusterMessage70 = "";
        private string scanditClusterMessage71 = "";
        private string scanditClusterMessage72 = "";
        private string scanditClusterMessage73 = "";
        private string scanditClusterMessage74 = "";
        private string scanditClusterMessage75 = "";
        private string scanditClusterMessage76 = "";
        private string scanditClusterMessage77 = "";
        private string scanditClusterMessage78 = "";
        private string scanditClusterMessage79 = "";
        private string scanditClusterMessage80 = "";
        private string scanditClusterMessage81 = "";
        private string scanditClusterMessage82 = "";
        private string scanditClusterMessage83 = "";
        private string scanditClusterMessage84 = "";
        private string scanditClusterMessage85 = "";
        private string scanditClusterMessage86 = "";
        private string scanditClusterMessage87 = "";
        private string scanditClusterMessage88 = "";
        private string scanditClusterMessage89 = "";
        private string scanditClusterMessage90 = "";
        private string scanditClusterMessage91 = "";
        private string scanditClusterMessage92 = "";
        private string scanditClusterMessage93 = "";
        private string scanditClusterMessage94 = "";
        private string scanditClusterMessage95 = "";
        private string scanditClusterMessage96 = "";
        private string scanditClusterMessage97 = "";
        private string scanditClusterMessage98 = "";
        private string scanditClusterMessage99 = "";
        private string scanditClusterMessage100 = "";
        private string scanditClusterMessage101 = "";
        private string scanditClusterMessage102 = "";
        private string scanditClusterMessage103 = "";
        private string scanditClusterMessage104 = "";
        private string scanditClusterMessage105 = "";
        private string scanditClusterMessage106 = "";
        private string scanditClusterMessage107 = "";
        private string scanditClusterMessage108 = "";
        private string scanditClusterMessage109 = "";
        private string scanditClusterMessage110 = "";
        private string scanditClusterMessage111 = "";
        private string scanditClusterMessage112 = "";
        private string scanditClusterMessage113 = "";
        private string scanditClusterMessage114 = "";
        private string scanditClusterMessage115 = "";
        private string scanditClusterMessage116 = "";
        private string scanditClusterMessage117 = "";
        private string scanditClusterMessage118 = "";
        private string scanditClusterMessage119 = "";
        private string scanditClusterMessage120 = "";
        private string scanditClusterMessage121 = "";
        private string scanditClusterMessage122 = "";
        private string scanditClusterMessage123 = "";
        private string scanditClusterMessage124 = "";
        private string scanditClusterMessage125 = "";
        private string scanditClusterMessage126 = "";
        private string scanditClusterMessage127 = "";
        private string scanditClusterMessage128 = "";
        private string scanditClusterMessage129 = "";
        private string scanditClusterMessage130 = "";
        private string scanditClusterMessage131 = "";
        private string scanditClusterMessage132 = "";
        private string scanditClusterMessage133 = "";
        private string scanditClusterMessage134 = "";
        private string scanditClusterMessage135 = "";
        private string scanditClusterMessage136 = "";
        private string scanditClusterMessage137 = "";
        private string scanditClusterMessage138 = "";
        private string scanditClusterMessage139 = "";
        private string scanditClusterMessage140 = "";
        private string scanditClusterMessage141 = "";
        private string scanditClusterMessage142 = "";
        private string scanditClusterMessage143 = "";
        private string scanditClusterMessage144 = "";
        private string scanditClusterMessage145 = "";
        private string scanditClusterMessage146 = "";
        private string scanditClusterMessage147 = "";
        private string scanditClusterMessage148 = "";
        private string scanditClusterMessage149 = "";
        private string scanditClusterMessage150 = "";
        private string scanditClusterMessage151 = "";
        private string scanditClusterMessage152 = "";
        private string scanditClusterMessage153 = "";
        private string scanditClusterMessage154 = "";
        private string scanditClusterMessage155 = "";
        private string scanditClusterMessage156 = "";
        private string scanditClusterMessage157 = "";
        private string scanditClusterMessage158 = "";
        private string scanditClusterMessage159 = "";

        /// <summary>
        /// Nine character-type detail texts, followed by edgeOCRnone and edgeOCRcanbe, which are
        /// named without the CharacterTypeDetail part.
        /// </summary>
        private string edgeOCRCharacterTypeDetailUpperCase = "";
        private string edgeOCRCharacterTypeDetailLowerCase = "";
        private string edgeOCRCharacterTypeDetailAlphabet = "";
        private string edgeOCRCharacterTypeDetailDigit = "";
        private string edgeOCRCharacterTypeDetailAlphanumeric = "";
        private string edgeOCRCharacterTypeDetailSymbol = "";
        private string edgeOCRCharacterTypeDetailKatakana = "";
        private string edgeOCRCharacterTypeDetailHiragana = "";
        private string edgeOCRCharacterTypeDetailWildCard = "";
        private string edgeOCRnone = "";
        private string edgeOCRcanbe = "";

        private string titleSettingMatchingRulesCharacterTypeWin = "";
        private string lblCheckCharacterTypeText = "";
        private string headReadingRules = "";
        private string headCharacterTypeDetail = "";
        private string headCharacterTypeLength = "";
        private string lblLength = "";
        private string ruleConfirmationResultOK = "";
        private string ruleConfirmationResultNG = "";

        /// <summary>
        /// Four edgeOCRCharacterTypeMessage texts numbered 1 to 4. Further down,
        /// edgeOCRDividedMessage runs from 1 to 5 on its own numbering.
        /// </summary>
        private string edgeOCRCharacterTypeMessage1 = "";
        private string edgeOCRCharacterTypeMessage2 = "";
        private string edgeOCRCharacterTypeMessage3 = "";
        private string edgeOCRCharacterTypeMessage4 = "";

        private string titleDividedEdgeOCRWindow = "";
        private string lblBarcodeDecompositon = "";
        private string lblNo = "";
        private string lblReadingCategoryTxt = "";
        private string lblReadingRuleTxt = "";
        private string lblMasterDataTxt = "";
        private string lblDo = "";
        private string lblDoNot = "";
        private string lblDivideEncode = "";
        private string lblEdgeOCRDivideNumber = "";
        private string lblEdgeOCRDelimiterType = "";
        private string lblDivideMethod = "";
        private string lblReadableBarcode = "";
        private string lblMinlength = "";
        private string lblMaxlength = "";
        private string lblEdgeOCRContainsGTIN = "";

        private string edgeOCRDividedMessage1 = "";
        private string edgeOCRDividedMessage2 = "";
        private string edgeOCRDividedMessage3 = "";
        private string edgeOCRDividedMessage4 = "";
        private string edgeOCRDividedMessage5 = "";

        private string timeDecisionSettingWindowTitle = "";
        private string lblTimeJudgmentMode = "";
        private string lblSpecifyingTimeRange = "";
        private string lblBasedOnTimeOfReading = "";
        private string lblEarliestDate = "";
        private string lblLatestDate = "";
        private string lblS1C0 = "";
        private string lblTimeUnit = "";
        private string lblTimeValidationStatus = "";
        private string lblEarliest = "";
        private string lblLatest = "";
        private string lblNumberS1C0 = "";

        /// <summary>
        /// Three time-decision example texts numbered 1 to 3. The three format texts that follow
        /// are named Day, DayTime and DayTimeSecond, each name extending the one before.
        /// </summary>
        private string edgeOCRTimeDecisionExample1 = "";
        private string edgeOCRTimeDecisionExample2 = "";
        private string edgeOCRTimeDecisionExample3 = "";

        private string edgeOCRDayFormat = "";
        private string edgeOCRDayTimeFormat = "";
        private string edgeOCRDayTimeSecondFormat = "";

        private string edgeOCRTimeDecisionDay = "";
        private string edgeOCRTimeDecisionTime = "";
        private string edgeOCRTimeDecisionBefore = "";
        private string edgeOCRTimeDecisionAfter = "";

        /// <summary>
        /// Ten time-decision messages, edgeOCRTimeDecisionMessage1 to 10.
        /// </summary>
        private string edgeOCRTimeDecisionMessage1 = "";
        private string edgeOCRTimeDecisionMessage2 = "";
        private string edgeOCRTimeDecisionMessage3 = "";
        private string edgeOCRTimeDecisionMessage4 = "";
        private string edgeOCRTimeDecisionMessage5 = "";
        private string edgeOCRTimeDecisionMessage6 = "";
        private string edgeOCRTimeDecisionMessage7 = "";
        private string edgeOCRTimeDecisionMessage8 = "";
        private string edgeOCRTimeDecisionMessage9 = "";
        private string edgeOCRTimeDecisionMessage10 = "";

        private string edgeOCRClusterOutputTable = "";
        private string edgeOCRClusterCollationDataTable = "";
        private string edgeOCRClusterVerificationErrorDataTable = "";
        private string edgeOCRClusterDateTimeJudgmentErrorDataTable = "";
        private string edgeOCRClusterMessage1 = "";
        private string edgeOCRClusterMessage2 = "";
        private string edgeOCRClusterMessage3 = "";
        private string edgeOCRClusterMessage4 = "";
        private string edgeOCRClusterMessage9 = "";
        private string edgeOCRClusterMessage10 = "";
        private string edgeOCRClusterMessage11 = "";

        /// <summary>
        /// Three mapping warning messages, then five mapping error messages, each series starting
        /// at 1.
        /// </summary>
        private string edgeOCRMappingWarnMessage1 = "";
        private string edgeOCRMappingWarnMessage2 = "";
        private string edgeOCRMappingWarnMessage3 = "";

        private string edgeOCRMappingErrMessage1 = "";
        private string edgeOCRMappingErrMessage2 = "";
        private string edgeOCRMappingErrMessage3 = "";
        private string edgeOCRMappingErrMessage4 = "";
        private string edgeOCRMappingErrMessage5 = "";

        private string edgeOCRMappingNoTarget = "";
        private string edgeOCRMappingSheetNo = "";
        private string edgeOCROutputTableColumnNo = "";
        private string edgeOCRMappingClusterTypeDefault = "";
        private string edgeOCRMappingClusterTypeDate = "";
        private string edgeOCRMappingClusterTypeTime = "";

        /// <summary>
        /// Eight header texts. headerDividedNo and headerDividedNo_GS are two separate fields that
        /// differ only by the _GS suffix.
        /// </summary>
        private string headerDividedNo = "";
        private string headerDividedNo_GS = "";
        private string headerStartByte = "";
        private string headerBytes = "";
        private string headerApplicationId = "";
        private string headerLength = "";
        private string headerMatchingByteMin = "";
        private string headerMatchingByteMax = "";

        /// <summary>
        /// Forty-nine selectMasaterMessage fields numbered 1 to 49, declared as one unbroken run.
        /// </summary>
        private string selectMasaterMessage1 = "";
        private string selectMasaterMessage2 = "";
        private string selectMasaterMessage3 = "";
        private string selectMasaterMessage4 = "";
        private string selectMasaterMessage5 = "";
        private string selectMasaterMessage6 = "";
        private string selectMasaterMessage7 = "";
        private string selectMasaterMessage8 = "";
        private string selectMasaterMessage9 = "";
        private string selectMasaterMessage10 = "";
        private string selectMasaterMessage11 = "";
        private string selectMasaterMessage12 = "";
        private string selectMasaterMessage13 = "";
        private string selectMasaterMessage14 = "";
        private string selectMasaterMessage15 = "";
        private string selectMasaterMessage16 = "";
        private string selectMasaterMessage17 = "";
        private string selectMasaterMessage18 = "";
        private string selectMasaterMessage19 = "";
        private string selectMasaterMessage20 = "";
        private string selectMasaterMessage21 = "";
        private string selectMasaterMessage22 = "";
        private string selectMasaterMessage23 = "";
        private string selectMasaterMessage24 = "";
        private string selectMasaterMessage25 = "";
        private string selectMasaterMessage26 = "";
        private string selectMasaterMessage27 = "";
        private string selectMasaterMessage28 = "";
        private string selectMasaterMessage29 = "";
        private string selectMasaterMessage30 = "";
        private string selectMasaterMessage31 = "";
        private string selectMasaterMessage32 = "";
        private string selectMasaterMessage33 = "";
        private string selectMasaterMessage34 = "";
        private string selectMasaterMessage35 = "";
        private string selectMasaterMessage36 = "";
        private string selectMasaterMessage37 = "";
        private string selectMasaterMessage38 = "";
        private string selectMasaterMessage39 = "";
        private string selectMasaterMessage40 = "";
        private string selectMasaterMessage41 = "";
        private string selectMasaterMessage42 = "";
        private string selectMasaterMessage43 = "";
        private string selectMasaterMessage44 = "";
        private string selectMasaterMessage45 = "";
        private string selectMasaterMessage46 = "";
        private string selectMasaterMessage47 = "";
        private string selectMasaterMessage48 = "";
        private string selectMasaterMessage49 = "";

        /// <summary>
        /// Two license texts with word suffixes, followed by four licenseMessage texts numbered 1
        /// to 4.
        /// </summary>
        private string licenseiRepoScan = "";
        private string licenseiRepoEdgeOCR = "";
        private string licenseMessage1 = "";
        private string licenseMessage2 = "";
        private string licenseMessage3 = "";
        private string licenseMessage4 = "";

        /// <summary>
        /// Eight admin-setting messages numbered 1 to 8.
        /// </summary>
        private string adminSettingMessage1 = "";
        private string adminSettingMessage2 = "";
        private string adminSettingMessage3 = "";
        private string adminSettingMessage4 = "";
        private string adminSettingMessage5 = "";
        private string adminSettingMessage6 = "";
        private string adminSettingMessage7 = "";
        private string adminSettingMessage8 = "";

        /// <summary>
        /// Here TimeCalculate comes directly after FreeDraw and before Numeric, unlike its place in
        /// the item run. All thirty-eight suffixes still have one partner each.
        /// </summary>
        private string defaultKeyboardText = "";
        private string defaultHandwriting = "";
        private string defaultFixedText = "";
        private string defaultFreeText = "";
        private string defaultFreeDraw = "";
        private string defaultTimeCalculate = "";
        private string defaultNumeric = "";
        private string defaultInputNumeric = "";
        private string defaultNumberHours = "";
        private string defaultCalculate = "";
        private string defaultDate = "";
        private string defaultCalendarDate = "";
        private string defaultTime = "";
        private string defaultCheck = "";
        private string defaultMultipleChoiceNumber = "";
        private string defaultMCNCalculate = "";
        private string defaultSelect = "";
        private string defaultMultiSelect = "";
        private string defaultImage = "";
        private string defaultCreate = "";
        private string defaultInspect = "";
        private string defaultApprove = "";
        private string defaultRegistration = "";
        private string defaultRegistrationDate = "";
        private string defaultLatestUpdate = "";
        private string defaultLatestUpdateDate = "";
        private string defaultQRCode = "";
        private string defaultCodeReader = "";
        private string defaultGps = "";
        private string defaultSelectMaster = "";
        private string defaultAction = "";
        private string defaultLoginUser = "";
        private string defaultDrawingImage = "";
        private string defaultDrawingPinNo = "";
        private string defaultPinItemTableNo = "";
        private string defaultAudioRecording = "";
        private string defaultScandit = "";
        private string defaultEdgeOCR = "";

        /// <summary>
        /// Four terminalId messages and four excelProcessor messages, each numbered 1 to 4.
        /// </summary>
        private string terminalIdMessage1 = "";
        private string terminalIdMessage2 = "";
        private string terminalIdMessage3 = "";
        private string terminalIdMessage4 = "";

        private string excelProcessorMessage1 = "";
        private string excelProcessorMessage2 = "";
        private string excelProcessorMessage3 = "";
        private string excelProcessorMessage4 = "";
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LanguageFile()
        {

            // This is the only statement in the constructor, so every new LanguageFile makes this
            // call once. The field initializers have already run by this point. If the call
            // throws, the exception propagates out of the new expression and the caller gets no
            // instance.
            ReadLanguageFile();

        }
    }
}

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
		/// 言語
		/// </summary>
        string language = "";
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
		/// 主画面タイトル
		/// </summary>
        string lblAppTitle = "";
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
		/// スキャン取込画面タイトル
		/// </summary>
        string lblAppTitleForScan = "";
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
		/// エッジOCR設定画面
		/// </summary>
        string lblAppTitleForEdgeOCR = "";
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
		/// 印刷イメージ枠タイトル
		/// </summary>
        string lblBrImageTitleName = "";
        /// <summary>
        /// Independent state with an empty-string default. Assigning it affects no other caption.
        /// </summary>
        public string LblBrImageTitleName
        {
            get { return lblBrImageTitleName; }
            set { lblBrImageTitleName = value; }
        }

        /// <summary>
		/// 履歴
		/// </summary>
        string lblHisitory = "";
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
		/// メニュー
		/// </summary>
		string menuNewReport = "";
        /// <summary>
        /// The menu summary above covers MenuNewReport through MenuImport. These four captions
        /// share no state, so filling one never fills the others.
        /// </summary>
        public string MenuNewReport
        {
            get { return menuNewReport; }
            set { menuNewReport = value; }
        }
        /// <summary>
        /// Edit menu caption. It is empty until assigned.
        /// </summary>
        string menuEdit = "";
        public string MenuEdit
        {
            get { return menuEdit; }
            set { menuEdit = value; }
        }
        string menuCopy = "";
        public string MenuCopy
        {
            get { return menuCopy; }
            set { menuCopy = value; }
        }
        /// <summary>
        /// Has a public setter like its neighbours, so the caption can be replaced at run time. The
        /// getter always reflects the latest assignment.
        /// </summary>
        string menuImport = "";
        public string MenuImport
        {
            get { return menuImport; }
            set { menuImport = value; }
        }

        /// <summary>
		/// サムネイル枠外表示テキスト
		/// </summary>
        string txtTopId = "";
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
        string txtThumbnailTitle = "";
        public string TxtThumbnailTitle
        {
            get { return txtThumbnailTitle; }
            set { txtThumbnailTitle = value; }
        }
        /// <summary>
        /// Caption string only. If a string that already contains a number is assigned, it is
        /// stored and returned as is, because the setter neither parses nor validates.
        /// </summary>
        string txtClusterCount = "";
        public string TxtClusterCount
        {
            get { return txtClusterCount; }
            set { txtClusterCount = value; }
        }
        /// <summary>
        /// TxtCreateDate and TxtUpdate are separate captions with separate fields, so each one
        /// needs its own assignment.
        /// </summary>
        string txtCreateDate = "";
        public string TxtCreateDate
        {
            get { return txtCreateDate; }
            set { txtCreateDate = value; }
        }
        string txtUpdate = "";
        public string TxtUpdate
        {
            get { return txtUpdate; }
            set { txtUpdate = value; }
        }
        string txtRevision = "";
        public string TxtRevision
        {
            get { return txtRevision; }
            set { txtRevision = value; }
        }
        /// <summary>
        /// Last caption in the thumbnail group. Like the others, it holds null if null is assigned.
        /// </summary>
        string txtRemandComment = "";
        public string TxtRemandComment
        {
            get { return txtRemandComment; }
            set { txtRemandComment = value; }
        }

        /// <summary>
		/// 書式表示ウィンドウ
		/// </summary>
        string btnClosedReport = "";
        /// <summary>
        /// Starts the group for the form display window, BtnClosedReport through BtnOpenReport.
        /// These are three button captions with no link between them.
        /// </summary>
        public string BtnClosedReport
        {
            get { return btnClosedReport; }
            set { btnClosedReport = value; }
        }
        string btnTestReport = "";
        public string BtnTestReport
        {
            get { return btnTestReport; }
            set { btnTestReport = value; }
        }
        string btnOpenReport = "";
        public string BtnOpenReport
        {
            get { return btnOpenReport; }
            set { btnOpenReport = value; }
        }

        /// <summary>
		/// ウィンドウ複製時のメニュー
		/// </summary>
        string tabItemDesigner = "";
        /// <summary>
        /// First member under the window-duplication menu summary. No later summary closes this
        /// group, so the captions that follow it are grouped only by their position in the file.
        /// </summary>
        public string TabItemDesigner
        {
            get { return tabItemDesigner; }
            set { tabItemDesigner = value; }
        }
        /// <summary>
        /// MenuSaveTemporary, MenuSaveAndExit, MenuSavePublicAndExit and MenuSaveTestAndExit are
        /// four separate strings. Nothing here keeps their wording consistent, so a loader that
        /// fills only some of them leaves the rest empty.
        /// </summary>
        string menuSaveTemporary = "";
        public string MenuSaveTemporary
        {
            get { return menuSaveTemporary; }
            set { menuSaveTemporary = value; }
        }
        string menuSaveAndExit = "";
        public string MenuSaveAndExit
        {
            get { return menuSaveAndExit; }
            set { menuSaveAndExit = value; }
        }
        string menuSavePublicAndExit = "";
        public string MenuSavePublicAndExit
        {
            get { return menuSavePublicAndExit; }
            set { menuSavePublicAndExit = value; }
        }
        string menuSaveTestAndExit = "";
        public string MenuSaveTestAndExit
        {
            get { return menuSaveTestAndExit; }
            set { menuSaveTestAndExit = value; }
        }
        /// <summary>
        /// Export menu caption. It is independent of MenuImport, and neither is derived from the
        /// other.
        /// </summary>
        string menuExport = "";
        public string MenuExport
        {
            get { return menuExport; }
            set { menuExport = value; }
        }
        string menuDeleteExit = "";
        public string MenuDeleteExit
        {
            get { return menuDeleteExit; }
            set { menuDeleteExit = value; }
        }
        /// <summary>
        /// MenuItemSheet and MenuItemSheetReturn are stored separately. The class does not switch
        /// between them, so the caller chooses which one a menu shows.
        /// </summary>
        string menuItemSheet = "";
        public string MenuItemSheet
        {
            get { return menuItemSheet; }
            set { menuItemSheet = value; }
        }
        string menuItemSheetReturn = "";
        public string MenuItemSheetReturn
        {
            get { return menuItemSheetReturn; }
            set { menuItemSheetReturn = value; }
        }
        /// <summary>
        /// MenuItemDesignerEx and MenuItemDesignerExReturn follow the same pattern as the Sheet
        /// pair above: two fields, and no logic that selects one.
        /// </summary>
        string menuItemDesignerEx = "";
        public string MenuItemDesignerEx
        {
            get { return menuItemDesignerEx; }
            set { menuItemDesignerEx = value; }
        }
        string menuItemDesignerExReturn = "";
        public string MenuItemDesignerExReturn
        {
            get { return menuItemDesignerExReturn; }
            set { menuItemDesignerExReturn = value; }
        }

        /// <summary>
        /// Menu caption for Excel output. It is a plain string with an empty default.
        /// </summary>
        string menuOutputExcel = "";
        public string MenuOutputExcel
        {
            get { return menuOutputExcel; }
            set { menuOutputExcel = value; }
        }

        /// <summary>
        /// LblSheets, LblZoomable and LblClusterMode are label texts only. Any sheet count, zoom
        /// level or mode state shown with them is held outside these members.
        /// </summary>
        string lblSheets = "";
        public string LblSheets
        {
            get { return lblSheets; }
            set { lblSheets = value; }
        }
        string lblZoomable = "";
        public string LblZoomable
        {
            get { return lblZoomable; }
            set { lblZoomable = value; }
        }
        string lblClusterMode = "";
        public string LblClusterMode
        {
            get { return lblClusterMode; }
            set { lblClusterMode = value; }
        }

        /// <summary>
        /// Starts the mode button captions, ButtonArrangeMode through ButtonPreviewMode. They are
        /// texts only, and this class does not track which mode is active.
        /// </summary>
        string buttonArrangeMode = "";
        public string ButtonArrangeMode
        {
            get { return buttonArrangeMode; }
            set { buttonArrangeMode = value; }
        }
        string buttonSelectMode = "";
        public string ButtonSelectMode
        {
            get { return buttonSelectMode; }
            set { buttonSelectMode = value; }
        }
        /// <summary>
        /// Button caption. Like the mode captions around it, it carries no state beyond its text.
        /// </summary>
        string buttonNotMove = "";
        public string ButtonNotMove
        {
            get { return buttonNotMove; }
            set { buttonNotMove = value; }
        }
        string buttonHandMode = "";
        public string ButtonHandMode
        {
            get { return buttonHandMode; }
            set { buttonHandMode = value; }
        }
        /// <summary>
        /// ButtonNetworkMode, ButtonCarbonCopyMode and ButtonMoveCopyMode have similarly named grid
        /// titles further down: LabelNetworkGridTitle, LabelCarbonCopyGridTitle and
        /// LabelMoveCopyGridTitle. The class links them only by name and shares no field between
        /// them.
        /// </summary>
        string buttonNetworkMode = "";
        public string ButtonNetworkMode
        {
            get { return buttonNetworkMode; }
            set { buttonNetworkMode = value; }
        }
        string buttonCarbonCopyMode = "";
        public string ButtonCarbonCopyMode
        {
            get { return buttonCarbonCopyMode; }
            set { buttonCarbonCopyMode = value; }
        }
        string buttonMoveCopyMode = "";
        public string ButtonMoveCopyMode
        {
            get { return buttonMoveCopyMode; }
            set { buttonMoveCopyMode = value; }
        }
        /// <summary>
        /// ButtonQrDivideMode and ButtonDeviceDivideMode have similarly named heading groups below,
        /// XamDataGridQrDividesData and XamDataGridDeviceCodeDividesData. Each caption is still
        /// filled separately.
        /// </summary>
        string buttonQrDivideMode = "";
        public string ButtonQrDivideMode
        {
            get { return buttonQrDivideMode; }
            set { buttonQrDivideMode = value; }
        }
        string buttonDeviceDivideMode = "";
        public string ButtonDeviceDivideMode
        {
            get { return buttonDeviceDivideMode; }
            set { buttonDeviceDivideMode = value; }
        }
        string buttonPreviewMode = "";
        public string ButtonPreviewMode
        {
            get { return buttonPreviewMode; }
            set { buttonPreviewMode = value; }
        }
        /// <summary>
        /// Button caption. It is empty until assigned, and it is returned unchanged.
        /// </summary>
        string buttonChangeName = "";
        public string ButtonChangeName
        {
            get { return buttonChangeName; }
            set { buttonChangeName = value; }
        }

        /// <summary>
        /// LblCopyMode labels the copy-mode controls. The two captions after it are the vertical
        /// and horizontal button texts.
        /// </summary>
        string lblCopyMode = "";
        public string LblCopyMode
        {
            get { return lblCopyMode; }
            set { lblCopyMode = value; }
        }
        /// <summary>
        /// ButtonCopyVertical and ButtonCopyHorizontal are separate from MenuItemCopyVertical and
        /// MenuItemCopyHorizontal further down. A button and a menu entry can therefore carry
        /// different wording, and all four must be assigned.
        /// </summary>
        string buttonCopyVertical = "";
        public string ButtonCopyVertical
        {
            get { return buttonCopyVertical; }
            set { buttonCopyVertical = value; }
        }
        string buttonCopyHorizontal = "";
        public string ButtonCopyHorizontal
        {
            get { return buttonCopyHorizontal; }
            set { buttonCopyHorizontal = value; }
        }
        string buttonReportInfo = "";
        public string ButtonReportInfo
        {
            get { return buttonReportInfo; }
            set { buttonReportInfo = value; }
        }
        /// <summary>
        /// ButtonAllSheetCopyAble and ButtonAllSheetCopyDisable are two stored captions. The class
        /// holds no flag that picks between them, so the caller decides which text to show.
        /// </summary>
        string buttonAllSheetCopyAble = "";
        public string ButtonAllSheetCopyAble
        {
            get { return buttonAllSheetCopyAble; }
            set { buttonAllSheetCopyAble = value; }
        }
        string buttonAllSheetCopyDisable = "";
        public string ButtonAllSheetCopyDisable
        {
            get { return buttonAllSheetCopyDisable; }
            set { buttonAllSheetCopyDisable = value; }
        }

        /// <summary>
        /// Starts the grid titles. Each one is independent of the grid heading groups further down.
        /// </summary>
        string labelGridTitle = "";
        public string LabelGridTitle
        {
            get { return labelGridTitle; }
            set { labelGridTitle = value; }
        }
        /// <summary>
        /// Remarks caption for the frame grid. It is a plain stored string.
        /// </summary>
        string labelClusterReamrks = "";
        public string LabelClusterReamrks
        {
            get { return labelClusterReamrks; }
            set { labelClusterReamrks = value; }
        }
        string labelNetworkGridTitle = "";
        public string LabelNetworkGridTitle
        {
            get { return labelNetworkGridTitle; }
            set { labelNetworkGridTitle = value; }
        }
        string labelCarbonCopyGridTitle = "";
        public string LabelCarbonCopyGridTitle
        {
            get { return labelCarbonCopyGridTitle; }
            set { labelCarbonCopyGridTitle = value; }
        }
        string labelMoveCopyGridTitle = "";
        public string LabelMoveCopyGridTitle
        {
            get { return labelMoveCopyGridTitle; }
            set { labelMoveCopyGridTitle = value; }
        }
        /// <summary>
        /// Menu versions of the vertical and horizontal copy captions. They are kept apart from the
        /// button captions, which have the same words in their names.
        /// </summary>
        string menuItemCopyVertical = "";
        public string MenuItemCopyVertical
        {
            get { return menuItemCopyVertical; }
            set { menuItemCopyVertical = value; }
        }
        string menuItemCopyHorizontal = "";
        public string MenuItemCopyHorizontal
        {
            get { return menuItemCopyHorizontal; }
            set { menuItemCopyHorizontal = value; }
        }
        /// <summary>
        /// MenuItemCopy, MenuItemPaste and MenuItemPasteAll are plain captions. Copying and pasting
        /// themselves happen outside this class.
        /// </summary>
        string menuItemCopy = "";
        public string MenuItemCopy
        {
            get { return menuItemCopy; }
            set { menuItemCopy = value; }
        }
        string menuItemPaste = "";
        public string MenuItemPaste
        {
            get { return menuItemPaste; }
            set { menuItemPaste = value; }
        }
        string menuItemPasteAll = "";
        public string MenuItemPasteAll
        {
            get { return menuItemPasteAll; }
            set { menuItemPasteAll = value; }
        }
        /// <summary>
        /// MenuItemSettingCopy and MenuItemSettingPaste hold the setting copy and paste captions.
        /// </summary>
        string menuItemSettingCopy = "";
        public string MenuItemSettingCopy
        {
            get { return menuItemSettingCopy; }
            set { menuItemSettingCopy = value; }
        }
        string menuItemSettingPaste = "";
        public string MenuItemSettingPaste
        {
            get { return menuItemSettingPaste; }
            set { menuItemSettingPaste = value; }
        }
        /// <summary>
        /// The four captions from here add Setting, Calculate, Note and Font to the
        /// MenuItemSettingPaste name. They are stored independently, so each needs its own entry.
        /// </summary>
        string menuItemSettingPasteSetting = "";
        public string MenuItemSettingPasteSetting
        {
            get { return menuItemSettingPasteSetting; }
            set { menuItemSettingPasteSetting = value; }
        }
        string menuItemSettingPasteCalculate = "";
        public string MenuItemSettingPasteCalculate
        {
            get { return menuItemSettingPasteCalculate; }
            set { menuItemSettingPasteCalculate = value; }
        }
        string menuItemSettingPasteNote = "";
        public string MenuItemSettingPasteNote
        {
            get { return menuItemSettingPasteNote; }
            set { menuItemSettingPasteNote = value; }
        }
        string menuItemSettingPasteFont = "";
        public string MenuItemSettingPasteFont
        {
            get { return menuItemSettingPasteFont; }
            set { menuItemSettingPasteFont = value; }
        }
        /// <summary>
        /// Menu caption. It is empty until assigned.
        /// </summary>
        string menuItemClusterCopyPaste = "";
        public string MenuItemClusterCopyPaste
        {
            get { return menuItemClusterCopyPaste; }
            set { menuItemClusterCopyPaste = value; }
        }
        /// <summary>
        /// MenuItemAllSettingCopy and MenuItemAllSettingPaste are a separate pair from
        /// MenuItemSettingCopy and MenuItemSettingPaste. Filling one pair never fills the other.
        /// </summary>
        string menuItemAllSettingCopy = "";
        public string MenuItemAllSettingCopy
        {
            get { return menuItemAllSettingCopy; }
            set { menuItemAllSettingCopy = value; }
        }
        string menuItemAllSettingPaste = "";
        public string MenuItemAllSettingPaste
        {
            get { return menuItemAllSettingPaste; }
            set { menuItemAllSettingPaste = value; }
        }
        /// <summary>
        /// MenuItemTimeCalculateMode and MenuItemTimeCalculateModeCancel are two captions. The
        /// class keeps no mode flag, so the caller chooses which one is shown.
        /// </summary>
        string menuItemTimeCalculateMode = "";
        public string MenuItemTimeCalculateMode
        {
            get { return menuItemTimeCalculateMode; }
            set { menuItemTimeCalculateMode = value; }
        }
        string menuItemTimeCalculateModeCancel = "";
        public string MenuItemTimeCalculateModeCancel
        {
            get { return menuItemTimeCalculateModeCancel; }
            set { menuItemTimeCalculateModeCancel = value; }
        }
        /// <summary>
        /// Menu caption. It is a plain string.
        /// </summary>
        string menuItemActionBatchClear = "";
        public string MenuItemActionBatchClear
        {
            get { return menuItemActionBatchClear; }
            set { menuItemActionBatchClear = value; }
        }
        /// <summary>
        /// MenuItemMasterDirectInput1 and MenuItemMasterDirectInput0 differ from this caption only
        /// by a trailing digit. The class attaches no meaning to the digit, so callers must pick
        /// the property they need by name.
        /// </summary>
        string menuItemMasterDirectInput = "";
        public string MenuItemMasterDirectInput
        {
            get { return menuItemMasterDirectInput; }
            set { menuItemMasterDirectInput = value; }
        }
        string menuItemMasterDirectInput1 = "";
        public string MenuItemMasterDirectInput1
        {
            get { return menuItemMasterDirectInput1; }
            set { menuItemMasterDirectInput1 = value; }
        }
        string menuItemMasterDirectInput0 = "";
        public string MenuItemMasterDirectInput0
        {
            get { return menuItemMasterDirectInput0; }
            set { menuItemMasterDirectInput0 = value; }
        }
        /// <summary>
        /// MenuItemRequired is followed by separate On and Off captions. None of the three is built
        /// from another.
        /// </summary>
        string menuItemRequired = "";
        public string MenuItemRequired
        {
            get { return menuItemRequired; }
            set { menuItemRequired = value; }
        }
        string menuItemRequiredOn = "";
        public string MenuItemRequiredOn
        {
            get { return menuItemRequiredOn; }
            set { menuItemRequiredOn = value; }
        }
        string menuItemRequiredOff = "";
        public string MenuItemRequiredOff
        {
            get { return menuItemRequiredOff; }
            set { menuItemRequiredOff = value; }
        }
        /// <summary>
        /// Six captions follow this one: NotClear, Clear and ClearAndDefault, each in a plain form
        /// and an All form. All six are stored separately and none is derived from another. For
        /// example, assigning MenuItemMoveCopyClear = "x" leaves MenuItemMoveCopyClearAll at its
        /// previous value, which is "" if it was never set.
        /// </summary>
        string menuItemMoveCopy = "";
        public string MenuItemMoveCopy
        {
            get { return menuItemMoveCopy; }
            set { menuItemMoveCopy = value; }
        }
        string menuItemMoveCopyNotClear = "";
        public string MenuItemMoveCopyNotClear
        {
            get { return menuItemMoveCopyNotClear; }
            set { menuItemMoveCopyNotClear = value; }
        }
        string menuItemMoveCopyClear = "";
        public string MenuItemMoveCopyClear
        {
            get { return menuItemMoveCopyClear; }
            set { menuItemMoveCopyClear = value; }
        }
        string menuItemMoveCopyClearAndDefault = "";
        public string MenuItemMoveCopyClearAndDefault
        {
            get { return menuItemMoveCopyClearAndDefault; }
            set { menuItemMoveCopyClearAndDefault = value; }
        }
        /// <summary>
        /// The All forms start here, with the same three endings as the plain forms above.
        /// </summary>
        string menuItemMoveCopyNotClearAll = "";
        public string MenuItemMoveCopyNotClearAll
        {
            get { return menuItemMoveCopyNotClearAll; }
            set { menuItemMoveCopyNotClearAll = value; }
        }
        string menuItemMoveCopyClearAll = "";
        public string MenuItemMoveCopyClearAll
        {
            get { return menuItemMoveCopyClearAll; }
            set { menuItemMoveCopyClearAll = value; }
        }
        string menuItemMoveCopyClearAndDefaultAll = "";        
        public string MenuItemMoveCopyClearAndDefaultAll
        {
            get { return menuItemMoveCopyClearAndDefaultAll; }
            set { menuItemMoveCopyClearAndDefaultAll = value; }
        }


        /// <summary>
        /// MenuItemCooperationCluster is followed by separate On and Off captions, in the same
        /// pattern as MenuItemRequired.
        /// </summary>
        string menuItemCooperationCluster = "";
        public string MenuItemCooperationCluster
        {
            get { return menuItemCooperationCluster; }
            set { menuItemCooperationCluster = value; }
        }
        string menuItemCooperationClusterOn = "";
        public string MenuItemCooperationClusterOn
        {
            get { return menuItemCooperationClusterOn; }
            set { menuItemCooperationClusterOn = value; }
        }
        string menuItemCooperationClusterOff = "";
        public string MenuItemCooperationClusterOff
        {
            get { return menuItemCooperationClusterOff; }
            set { menuItemCooperationClusterOff = value; }
        }
        /// <summary>
        /// MenuItemExternal is followed by three independent captions: MenuItemExternalOn,
        /// MenuItemExternalEditOn and MenuItemExternalnOff. A caller must use each name exactly as
        /// declared.
        /// </summary>
        string menuItemExternal = "";
        public string MenuItemExternal
        {
            get { return menuItemExternal; }
            set { menuItemExternal = value; }
        }
        string menuItemExternalOn = "";
        public string MenuItemExternalOn
        {
            get { return menuItemExternalOn; }
            set { menuItemExternalOn = value; }
        }
        string menuItemExternalEditOn = "";
        public string MenuItemExternalEditOn
        {
            get { return menuItemExternalEditOn; }
            set { menuItemExternalEditOn = value; }
        }
        string menuItemExternalnOff = "";
        public string MenuItemExternalnOff
        {
            get { return menuItemExternalnOff; }
            set { menuItemExternalnOff = value; }
        }
        /// <summary>
        /// MenuItemExcelOutputValue is followed by captions ending in 1 and 0. As with
        /// MenuItemMasterDirectInput, the digits are part of the names only.
        /// </summary>
        string menuItemExcelOutputValue = "";
        public string MenuItemExcelOutputValue
        {
            get { return menuItemExcelOutputValue; }
            set { menuItemExcelOutputValue = value; }
        }
        string menuItemExcelOutputValue1 = "";
        public string MenuItemExcelOutputValue1
        {
            get { return menuItemExcelOutputValue1; }
            set { menuItemExcelOutputValue1 = value; }
        }
        string menuItemExcelOutputValue0 = "";
        public string MenuItemExcelOutputValue0
        {
            get { return menuItemExcelOutputValue0; }
            set { menuItemExcelOutputValue0 = value; }
        }
        /// <summary>
        /// Menu caption. It is a plain stored string.
        /// </summary>
        string menuItemValueToRemarksAndSystemKey = "";
        public string MenuItemValueToRemarksAndSystemKey
        {
            get { return menuItemValueToRemarksAndSystemKey; }
            set { menuItemValueToRemarksAndSystemKey = value; }
        }
        /// <summary>
        /// MenuItemUndo and MenuItemDelete store text only. Any undo or delete work is done
        /// elsewhere.
        /// </summary>
        string menuItemUndo = "";
        public string MenuItemUndo
        {
            get { return menuItemUndo; }
            set { menuItemUndo = value; }
        }
        string menuItemDelete = "";
        public string MenuItemDelete
        {
            get { return menuItemDelete; }
            set { menuItemDelete = value; }
        }
        string menuItemEditParameter = "";
        public string MenuItemEditParameter
        {
            get { return menuItemEditParameter; }
            set { menuItemEditParameter = value; }
        }
        /// <summary>
        /// MenuItemDeleteListDisplay and MenuItemDeleteRecord are two separate delete-related
        /// captions.
        /// </summary>
        string menuItemDeleteListDisplay = "";
        public string MenuItemDeleteListDisplay
        {
            get { return menuItemDeleteListDisplay; }
            set { menuItemDeleteListDisplay = value; }
        }
        string menuItemDeleteRecord = "";
        public string MenuItemDeleteRecord
        {
            get { return menuItemDeleteRecord; }
            set { menuItemDeleteRecord = value; }
        }
        /// <summary>
        /// MenuItemValueLink and MenuItemInequality are menu captions. They are empty until
        /// assigned.
        /// </summary>
        string menuItemValueLink = "";
        public string MenuItemValueLink
        {
            get { return menuItemValueLink; }
            set { menuItemValueLink = value; }
        }
        string menuItemInequality = "";
        public string MenuItemInequality
        {
            get { return menuItemInequality; }
            set { menuItemInequality = value; }
        }
        /// <summary>
        /// Starts the network menu captions.
        /// </summary>
        string menuItemNetworkRequired = "";
        public string MenuItemNetworkRequired
        {
            get { return menuItemNetworkRequired; }
            set { menuItemNetworkRequired = value; }
        }
        string menuItemMasterNetwork = "";
        public string MenuItemMasterNetwork
        {
            get { return menuItemMasterNetwork; }
            set { menuItemMasterNetwork = value; }
        }
        /// <summary>
        /// MenuItemNetworkCopy, MenuItemNetworkPaste and MenuItemNetworkSettingPaste are
        /// independent of the general copy and paste captions above.
        /// </summary>
        string menuItemNetworkCopy = "";
        public string MenuItemNetworkCopy
        {
            get { return menuItemNetworkCopy; }
            set { menuItemNetworkCopy = value; }
        }
        string menuItemNetworkPaste = "";
        public string MenuItemNetworkPaste
        {
            get { return menuItemNetworkPaste; }
            set { menuItemNetworkPaste = value; }
        }
        string menuItemNetworkSettingPaste = "";
        public string MenuItemNetworkSettingPaste
        {
            get { return menuItemNetworkSettingPaste; }
            set { menuItemNetworkSettingPaste = value; }
        }
        /// <summary>
        /// MenuItemNetworkDelete and MenuItemDeleteNetwork have the same words in a different
        /// order, but they are two properties with their own fields. Assigning one does not assign
        /// the other.
        /// </summary>
        string menuItemNetworkDelete = "";
        public string MenuItemNetworkDelete
        {
            get { return menuItemNetworkDelete; }
            set { menuItemNetworkDelete = value; }
        }
        string menuItemDeleteNetwork = "";
        public string MenuItemDeleteNetwork
        {
            get { return menuItemDeleteNetwork; }
            set { menuItemDeleteNetwork = value; }
        }
        /// <summary>
        /// MenuItemDeleteCarbonCopy and MenuItemDeleteSheet are separate delete captions. The class
        /// holds nothing that chooses between them.
        /// </summary>
        string menuItemDeleteCarbonCopy = "";
        public string MenuItemDeleteCarbonCopy
        {
            get { return menuItemDeleteCarbonCopy; }
            set { menuItemDeleteCarbonCopy = value; }
        }
        string menuItemDeleteSheet = "";
        public string MenuItemDeleteSheet
        {
            get { return menuItemDeleteSheet; }
            set { menuItemDeleteSheet = value; }
        }
        /// <summary>
        /// Insert captions: FileInsertUp and FileInsertUnder, followed by sheet and multi variants
        /// of each. Every variant has its own field, so a new variant needs a new field and
        /// property pair.
        /// </summary>
        string menuItemFileInsertUp = "";
        public string MenuItemFileInsertUp
        {
            get { return menuItemFileInsertUp; }
            set { menuItemFileInsertUp = value; }
        }
        string menuItemFileInsertUnder = "";
        public string MenuItemFileInsertUnder
        {
            get { return menuItemFileInsertUnder; }
            set { menuItemFileInsertUnder = value; }
        }
        string menuItemFileInsertUpSheet = "";
        public string MenuItemFileInsertUpSheet
        {
            get { return menuItemFileInsertUpSheet; }
            set { menuItemFileInsertUpSheet = value; }
        }
        string menuItemMultiInsertUpSheet = "";
        public string MenuItemMultiInsertUpSheet
        {
            get { return menuItemMultiInsertUpSheet; }
            set { menuItemMultiInsertUpSheet = value; }
        }
        string menuItemFileInsertUnderSheet = "";
        public string MenuItemFileInsertUnderSheet
        {
            get { return menuItemFileInsertUnderSheet; }
            set { menuItemFileInsertUnderSheet = value; }
        }
        string menuItemMultiInsertUnderSheet = "";
        public string MenuItemMultiInsertUnderSheet
        {
            get { return menuItemMultiInsertUnderSheet; }
            set { menuItemMultiInsertUnderSheet = value; }
        }
        /// <summary>
        /// MenuItemSheetSettingCopy and MenuItemSheetSettingPaste are stored apart from the general
        /// setting copy and paste captions.
        /// </summary>
        string menuItemSheetSettingCopy = "";
        public string MenuItemSheetSettingCopy
        {
            get { return menuItemSheetSettingCopy; }
            set { menuItemSheetSettingCopy = value; }
        }
        string menuItemSheetSettingPaste = "";
        public string MenuItemSheetSettingPaste
        {
            get { return menuItemSheetSettingPaste; }
            set { menuItemSheetSettingPaste = value; }
        }
        /// <summary>
        /// Menu caption. It is a plain string.
        /// </summary>
        string menuItemDeleteMoveCopy = "";
        public string MenuItemDeleteMoveCopy
        {
            get { return menuItemDeleteMoveCopy; }
            set { menuItemDeleteMoveCopy = value; }
        }
        /// <summary>
        /// MenuItemCustomMasterModeOn and MenuItemCustomMasterModeOff are a pair of captions. No
        /// mode state is held here.
        /// </summary>
        string menuItemCustomMasterModeOn = "";
        public string MenuItemCustomMasterModeOn
        {
            get { return menuItemCustomMasterModeOn; }
            set { menuItemCustomMasterModeOn = value; }
        }
        string menuItemCustomMasterModeOff = "";
        public string MenuItemCustomMasterModeOff
        {
            get { return menuItemCustomMasterModeOff; }
            set { menuItemCustomMasterModeOff = value; }
        }

        /// <summary>
		/// サムネイル枠表示グリッドデータ
		/// </summary>
        string xamDataGridClustersData1 = "";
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
        string xamDataGridClustersData2 = "";
        public string XamDataGridClustersData2
        {
            get { return xamDataGridClustersData2; }
            set { xamDataGridClustersData2 = value; }
        }
        string xamDataGridClustersData3 = "";
        public string XamDataGridClustersData3
        {
            get { return xamDataGridClustersData3; }
            set { xamDataGridClustersData3 = value; }
        }
        string xamDataGridClustersData4 = "";
        public string XamDataGridClustersData4
        {
            get { return xamDataGridClustersData4; }
            set { xamDataGridClustersData4 = value; }
        }
        string xamDataGridClustersData5 = "";
        public string XamDataGridClustersData5
        {
            get { return xamDataGridClustersData5; }
            set { xamDataGridClustersData5 = value; }
        }
        string xamDataGridClustersData6 = "";
        public string XamDataGridClustersData6
        {
            get { return xamDataGridClustersData6; }
            set { xamDataGridClustersData6 = value; }
        }
        string xamDataGridClustersData7 = "";
        public string XamDataGridClustersData7
        {
            get { return xamDataGridClustersData7; }
            set { xamDataGridClustersData7 = value; }
        }
        string xamDataGridClustersData8 = "";
        public string XamDataGridClustersData8
        {
            get { return xamDataGridClustersData8; }
            set { xamDataGridClustersData8 = value; }
        }
        string xamDataGridClustersData9 = "";
        public string XamDataGridClustersData9
        {
            get { return xamDataGridClustersData9; }
            set { xamDataGridClustersData9 = value; }
        }
        /// <summary>
        /// Data10 onward follow the same pattern. Because these are separate properties, a loop
        /// over the numbers can reach them only through reflection.
        /// </summary>
        string xamDataGridClustersData10 = "";
        public string XamDataGridClustersData10
        {
            get { return xamDataGridClustersData10; }
            set { xamDataGridClustersData10 = value; }
        }
        string xamDataGridClustersData11 = "";
        public string XamDataGridClustersData11
        {
            get { return xamDataGridClustersData11; }
            set { xamDataGridClustersData11 = value; }
        }
        string xamDataGridClustersData12 = "";
        public string XamDataGridClustersData12
        {
            get { return xamDataGridClustersData12; }
            set { xamDataGridClustersData12 = value; }
        }
        string xamDataGridClustersData13 = "";
        public string XamDataGridClustersData13
        {
            get { return xamDataGridClustersData13; }
            set { xamDataGridClustersData13 = value; }
        }
        string xamDataGridClustersData14 = "";
        public string XamDataGridClustersData14
        {
            get { return xamDataGridClustersData14; }
            set { xamDataGridClustersData14 = value; }
        }

        /// <summary>
		/// 連動して移動する枠設定表示のグリッドデータ
		/// </summary>
        string xamDataGridNetworksData1 = "";
        /// <summary>
        /// Twelve headings for the grid of frames that move together. The count differs from the
        /// frame grid's fourteen, and nothing checks either count against the grid that shows it.
        /// </summary>
        public string XamDataGridNetworksData1
        {
            get { return xamDataGridNetworksData1; }
            set { xamDataGridNetworksData1 = value; }
        }
        string xamDataGridNetworksData2 = "";
        public string XamDataGridNetworksData2
        {
            get { return xamDataGridNetworksData2; }
            set { xamDataGridNetworksData2 = value; }
        }
        string xamDataGridNetworksData3 = "";
        public string XamDataGridNetworksData3
        {
            get { return xamDataGridNetworksData3; }
            set { xamDataGridNetworksData3 = value; }
        }
        string xamDataGridNetworksData4 = "";
        public string XamDataGridNetworksData4
        {
            get { return xamDataGridNetworksData4; }
            set { xamDataGridNetworksData4 = value; }
        }
        string xamDataGridNetworksData5 = "";
        public string XamDataGridNetworksData5
        {
            get { return xamDataGridNetworksData5; }
            set { xamDataGridNetworksData5 = value; }
        }
        string xamDataGridNetworksData6 = "";
        public string XamDataGridNetworksData6
        {
            get { return xamDataGridNetworksData6; }
            set { xamDataGridNetworksData6 = value; }
        }
        string xamDataGridNetworksData7 = "";
        public string XamDataGridNetworksData7
        {
            get { return xamDataGridNetworksData7; }
            set { xamDataGridNetworksData7 = value; }
        }
        string xamDataGridNetworksData8 = "";
        public string XamDataGridNetworksData8
        {
            get { return xamDataGridNetworksData8; }
            set { xamDataGridNetworksData8 = value; }
        }
        string xamDataGridNetworksData9 = "";
        public string XamDataGridNetworksData9
        {
            get { return xamDataGridNetworksData9; }
            set { xamDataGridNetworksData9 = value; }
        }
        string xamDataGridNetworksData10 = "";
        public string XamDataGridNetworksData10
        {
            get { return xamDataGridNetworksData10; }
            set { xamDataGridNetworksData10 = value; }
        }
        string xamDataGridNetworksData11 = "";
        public string XamDataGridNetworksData11
        {
            get { return xamDataGridNetworksData11; }
            set { xamDataGridNetworksData11 = value; }
        }
        string xamDataGridNetworksData12 = "";
        public string XamDataGridNetworksData12
        {
            get { return xamDataGridNetworksData12; }
            set { xamDataGridNetworksData12 = value; }
        }

        /// <summary>
		/// 連動備考の枠表示のグリッドデータ
		/// </summary>
        string xamDataGridCarbonCopysData1 = "";
        /// <summary>
        /// Seven headings for the carbon-copy remarks grid, numbered 1 to 7.
        /// </summary>
        public string XamDataGridCarbonCopysData1
        {
            get { return xamDataGridCarbonCopysData1; }
            set { xamDataGridCarbonCopysData1 = value; }
        }
        string xamDataGridCarbonCopysData2 = "";
        public string XamDataGridCarbonCopysData2
        {
            get { return xamDataGridCarbonCopysData2; }
            set { xamDataGridCarbonCopysData2 = value; }
        }
        string xamDataGridCarbonCopysData3 = "";
        public string XamDataGridCarbonCopysData3
        {
            get { return xamDataGridCarbonCopysData3; }
            set { xamDataGridCarbonCopysData3 = value; }
        }
        string xamDataGridCarbonCopysData4 = "";
        public string XamDataGridCarbonCopysData4
        {
            get { return xamDataGridCarbonCopysData4; }
            set { xamDataGridCarbonCopysData4 = value; }
        }
        string xamDataGridCarbonCopysData5 = "";
        public string XamDataGridCarbonCopysData5
        {
            get { return xamDataGridCarbonCopysData5; }
            set { xamDataGridCarbonCopysData5 = value; }
        }
        string xamDataGridCarbonCopysData6 = "";
        public string XamDataGridCarbonCopysData6
        {
            get { return xamDataGridCarbonCopysData6; }
            set { xamDataGridCarbonCopysData6 = value; }
        }
        string xamDataGridCarbonCopysData7 = "";
        public string XamDataGridCarbonCopysData7
        {
            get { return xamDataGridCarbonCopysData7; }
            set { xamDataGridCarbonCopysData7 = value; }
        }

        /// <summary>
		/// 移動コピー枠表示グリッドデータ
		/// </summary>
        string xamDataGridReportCopysData1 = "";
        /// <summary>
        /// Also seven headings, like the CarbonCopys group, but the two groups share no fields.
        /// Matching numbers in their names do not mean matching text.
        /// </summary>
        public string XamDataGridReportCopysData1
        {
            get { return xamDataGridReportCopysData1; }
            set { xamDataGridReportCopysData1 = value; }
        }
        string xamDataGridReportCopysData2 = "";
        public string XamDataGridReportCopysData2
        {
            get { return xamDataGridReportCopysData2; }
            set { xamDataGridReportCopysData2 = value; }
        }
        string xamDataGridReportCopysData3 = "";
        public string XamDataGridReportCopysData3
        {
            get { return xamDataGridReportCopysData3; }
            set { xamDataGridReportCopysData3 = value; }
        }
        string xamDataGridReportCopysData4 = "";
        public string XamDataGridReportCopysData4
        {
            get { return xamDataGridReportCopysData4; }
            set { xamDataGridReportCopysData4 = value; }
        }
        string xamDataGridReportCopysData5 = "";
        public string XamDataGridReportCopysData5
        {
            get { return xamDataGridReportCopysData5; }
            set { xamDataGridReportCopysData5 = value; }
        }
        string xamDataGridReportCopysData6 = "";
        public string XamDataGridReportCopysData6
        {
            get { return xamDataGridReportCopysData6; }
            set { xamDataGridReportCopysData6 = value; }
        }
        string xamDataGridReportCopysData7 = "";
        public string XamDataGridReportCopysData7
        {
            get { return xamDataGridReportCopysData7; }
            set { xamDataGridReportCopysData7 = value; }
        }

        /// <summary>
		/// QRデバイス分割表示グリッドデータ
		/// </summary>
        string xamDataGridQrDividesData1 = "";
        /// <summary>
        /// Nine headings for the QR device divide grid, numbered 1 to 9. Each is empty until
        /// assigned.
        /// </summary>
        public string XamDataGridQrDividesData1
        {
            get { return xamDataGridQrDividesData1; }
            set { xamDataGridQrDividesData1 = value; }
        }
        string xamDataGridQrDividesData2 = "";
        public string XamDataGridQrDividesData2
        {
            get { return xamDataGridQrDividesData2; }
            set { xamDataGridQrDividesData2 = value; }
        }
        string xamDataGridQrDividesData3 = "";
        public string XamDataGridQrDividesData3
        {
            get { return xamDataGridQrDividesData3; }
            set { xamDataGridQrDividesData3 = value; }
        }
        string xamDataGridQrDividesData4 = "";
        public string XamDataGridQrDividesData4
        {
            get { return xamDataGridQrDividesData4; }
            set { xamDataGridQrDividesData4 = value; }
        }
        string xamDataGridQrDividesData5 = "";
        public string XamDataGridQrDividesData5
        {
            get { return xamDataGridQrDividesData5; }
            set { xamDataGridQrDividesData5 = value; }
        }
        string xamDataGridQrDividesData6 = "";
        public string XamDataGridQrDividesData6
        {
            get { return xamDataGridQrDividesData6; }
            set { xamDataGridQrDividesData6 = value; }
        }
        string xamDataGridQrDividesData7 = "";
        public string XamDataGridQrDividesData7
        {
            get { return xamDataGridQrDividesData7; }
            set { xamDataGridQrDividesData7 = value; }
        }
        string xamDataGridQrDividesData8 = "";
        public string XamDataGridQrDividesData8
        {
            get { return xamDataGridQrDividesData8; }
            set { xamDataGridQrDividesData8 = value; }
        }
        string xamDataGridQrDividesData9 = "";
        public string XamDataGridQrDividesData9
        {
            get { return xamDataGridQrDividesData9; }
            set { xamDataGridQrDividesData9 = value; }
        }

        /// <summary>
		/// デバイス分割データ編集
		/// </summary>
        string xamDataGridDeviceCodeDividesData1 = "";
        /// <summary>
        /// Seven headings for the device code divide grid. The two EditItem captions after them
        /// form a separate pair.
        /// </summary>
        public string XamDataGridDeviceCodeDividesData1
        {
            get { return xamDataGridDeviceCodeDividesData1; }
            set { xamDataGridDeviceCodeDividesData1 = value; }
        }
        string xamDataGridDeviceCodeDividesData2 = "";
        public string XamDataGridDeviceCodeDividesData2
        {
            get { return xamDataGridDeviceCodeDividesData2; }
            set { xamDataGridDeviceCodeDividesData2 = value; }
        }
        string xamDataGridDeviceCodeDividesData3 = "";
        public string XamDataGridDeviceCodeDividesData3
        {
            get { return xamDataGridDeviceCodeDividesData3; }
            set { xamDataGridDeviceCodeDividesData3 = value; }
        }
        string xamDataGridDeviceCodeDividesData4 = "";
        public string XamDataGridDeviceCodeDividesData4
        {
            get { return xamDataGridDeviceCodeDividesData4; }
            set { xamDataGridDeviceCodeDividesData4 = value; }
        }
        string xamDataGridDeviceCodeDividesData5 = "";
        public string XamDataGridDeviceCodeDividesData5
        {
            get { return xamDataGridDeviceCodeDividesData5; }
            set { xamDataGridDeviceCodeDividesData5 = value; }
        }
        string xamDataGridDeviceCodeDividesData6 = "";
        public string XamDataGridDeviceCodeDividesData6
        {
            get { return xamDataGridDeviceCodeDividesData6; }
            set { xamDataGridDeviceCodeDividesData6 = value; }
        }
        string xamDataGridDeviceCodeDividesData7 = "";
        public string XamDataGridDeviceCodeDividesData7
        {
            get { return xamDataGridDeviceCodeDividesData7; }
            set { xamDataGridDeviceCodeDividesData7 = value; }
        }
        /// <summary>
        /// XamDataGridDeviceCodeDividesEditItem1 and XamDataGridDeviceCodeDividesEditItem2 are
        /// stored like the headings, with no link to the numbered Data properties.
        /// </summary>
        string xamDataGridDeviceCodeDividesEditItem1 = "";
        public string XamDataGridDeviceCodeDividesEditItem1
        {
            get { return xamDataGridDeviceCodeDividesEditItem1; }
            set { xamDataGridDeviceCodeDividesEditItem1 = value; }
        }
        string xamDataGridDeviceCodeDividesEditItem2 = "";
        public string XamDataGridDeviceCodeDividesEditItem2
        {
            get { return xamDataGridDeviceCodeDividesEditItem2; }
            set { xamDataGridDeviceCodeDividesEditItem2 = value; }
        }
        //TOP画面
        string tabItemTopSetting = "";
        /// <summary>
        /// Starts the top-screen captions, marked by the TOP screen comment above.
        /// </summary>
        public string TabItemTopSetting
        {
            get { return tabItemTopSetting; }
            set { tabItemTopSetting = value; }
        }

        //--------ボタン
        string btnFromFile = "";
        /// <summary>
        /// BtnFromFile and BtnFromMultiPageFile are separate button captions.
        /// </summary>
        public string BtnFromFile
        {
            get { return btnFromFile; }
            set { btnFromFile = value; }
        }
        string btnFromMultiPageFile = "";
        public string BtnFromMultiPageFile
        {
            get { return btnFromMultiPageFile; }
            set { btnFromMultiPageFile = value; }
        }
        /// <summary>
        /// Button caption. It is a plain string.
        /// </summary>
        string btnImportDefinition = "";
        public string BtnImportDefinition
        {
            get { return btnImportDefinition; }
            set { btnImportDefinition = value; }
        }
        /// <summary>
        /// BtnFromHistory and BtnBackHistory are stored separately, and nothing here relates one to
        /// the other.
        /// </summary>
        string btnFromHistory = "";
        public string BtnFromHistory
        {
            get { return btnFromHistory; }
            set { btnFromHistory = value; }
        }
        string btnBackHistory = "";
        public string BtnBackHistory
        {
            get { return btnBackHistory; }
            set { btnBackHistory = value; }
        }
        /// <summary>
        /// Cancel button caption. It is held only in this top-screen group, so another window that
        /// wants a cancel text must read this same property.
        /// </summary>
        string btnCancel = "";
        public string BtnCancel
        {
            get { return btnCancel; }
            set { btnCancel = value; }
        }
        /// <summary>
        /// Checkbox caption. The checked state is not stored here.
        /// </summary>
        string cbxImportDefinitionExcelCom = "";
        public string CbxImportDefinitionExcelCom
        {
            get { return cbxImportDefinitionExcelCom; }
            set { cbxImportDefinitionExcelCom = value; }
        }

        /// <summary>
        /// LblTopTitle labels the title field.
        /// </summary>
        string lblTopTitle = "";
        public string LblTopTitle
        {
            get { return lblTopTitle; }
            set { lblTopTitle = value; }
        }
        /// <summary>
        /// TxtDefaultTopTitle is a separate string from LblTopTitle. This class does not copy one
        /// into the other, so a default title must be applied by whoever uses it.
        /// </summary>
        string txtDefaultTopTitle = "";
        public string TxtDefaultTopTitle
        {
            get { return txtDefaultTopTitle; }
            set { txtDefaultTopTitle = value; }
        }
        /// <summary>
        /// Status bar message text. The class holds no condition for when it is shown.
        /// </summary>
        string statusBarNoTopTitle = "";
        public string StatusBarNoTopTitle
        {
            get { return statusBarNoTopTitle; }
            set { statusBarNoTopTitle = value; }
        }
        /// <summary>
        /// LblAutoTitle and the two BtnAutoTitle captions after it are independent strings.
        /// </summary>
        string lblAutoTitle = "";
        public string LblAutoTitle
        {
            get { return lblAutoTitle; }
            set { lblAutoTitle = value; }
        }
        string btnAutoTitleNewPreview = "";
        public string BtnAutoTitleNewPreview
        {
            get { return btnAutoTitleNewPreview; }
            set { btnAutoTitleNewPreview = value; }
        }
        string btnAutoTitleSetting = "";
        public string BtnAutoTitleSetting
        {
            get { return btnAutoTitleSetting; }
            set { btnAutoTitleSetting = value; }
        }

        /// <summary>
        /// Label for the report type choice. The three radio button captions follow it.
        /// </summary>
        string lblReportType = "";
        public string LblReportType
        {
            get { return lblReportType; }
            set { lblReportType = value; }
        }

        //------ラジオボタン
        string rbtnSheet = "";
        /// <summary>
        /// RbtnSheet, RbtnSet and RbtnBook hold the radio button captions. The selected option is
        /// not stored here.
        /// </summary>
        public string RbtnSheet
        {
            get { return rbtnSheet; }
            set { rbtnSheet = value; }
        }
        string rbtnSet = "";
        public string RbtnSet
        {
            get { return rbtnSet; }
            set { rbtnSet = value; }
        }
        string rbtnBook = "";
        public string RbtnBook
        {
            get { return rbtnBook; }
            set { rbtnBook = value; }
        }

        //------ラベル
        string lblPage = "";
        /// <summary>
        /// LblPage and LblLifeTime are the last labels in the class. Any page or lifetime value
        /// shown with them is held elsewhere.
        /// </summary>
        public string LblPage
        {
            get { return lblPage; }
            set { lblPage = value; }
        }
        string lblLifeTime = "";
        public string LblLifeTime
        {
            get { return lblLifeTime; }
            // As with every setter in the class, the value is stored without trimming, so leading
            // or trailing spaces in the assigned text are returned to readers as is.
            set { lblLifeTime = value; }
        }
    }
}

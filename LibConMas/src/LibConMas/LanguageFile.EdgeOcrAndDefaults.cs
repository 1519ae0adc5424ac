/*
 * Every display text is a read-write instance property over its own string field: the getter
 * returns the stored reference and the setter replaces it, with no formatting, checks or default.
 * Null or empty assignments therefore pass straight through, and readers always see the last value
 * written to that instance. Two static properties stand apart and are shared by all instances.
 * BaseDirectory caches a root folder, falling back to the user's application-data folder.
 * UserConfigDirectory builds a settings path under that root from an app setting and makes sure
 * the folder exists on every read, so assigning BaseDirectory first is what redirects it.
 */
using System;
using System.Configuration;
using System.IO;

namespace LibConMas
{
    /// <summary>
    /// 言語ファイルクラス
    /// </summary>
    public partial class LanguageFile
    {
        #region EdgeOCR 言語ファイル

        /// <summary>
        /// The time-decision texts below share one pattern: nothing here validates them, and
        /// assigning a property twice keeps only the second value. Because these are instance
        /// properties, two LanguageFile instances can hold different wording for the same key.
        /// </summary>
        public string EdgeOCRTimeDecisionTime
        {
            get { return edgeOCRTimeDecisionTime; }
            set { edgeOCRTimeDecisionTime = value; }
        }

        public string EdgeOCRTimeDecisionBefore
        {
            get { return edgeOCRTimeDecisionBefore; }
            set { edgeOCRTimeDecisionBefore = value; }
        }

        public string EdgeOCRTimeDecisionAfter
        {
            get { return edgeOCRTimeDecisionAfter; }
            set { edgeOCRTimeDecisionAfter = value; }
        }

        /// <summary>
        /// The Message1 to Message10 numbering exists only in the property names. Nothing in this
        /// class maps a number to a property, so each caller picks its text by the exact name, and
        /// renaming one means changing every reader of it.
        /// </summary>
        public string EdgeOCRTimeDecisionMessage1
        {
            get { return edgeOCRTimeDecisionMessage1; }
            set { edgeOCRTimeDecisionMessage1 = value; }
        }

        public string EdgeOCRTimeDecisionMessage2
        {
            get { return edgeOCRTimeDecisionMessage2; }
            set { edgeOCRTimeDecisionMessage2 = value; }
        }

        public string EdgeOCRTimeDecisionMessage3
        {
            get { return edgeOCRTimeDecisionMessage3; }
            set { edgeOCRTimeDecisionMessage3 = value; }
        }

        public string EdgeOCRTimeDecisionMessage4
        {
            get { return edgeOCRTimeDecisionMessage4; }
            set { edgeOCRTimeDecisionMessage4 = value; }
        }

        public string EdgeOCRTimeDecisionMessage5
        {
            get { return edgeOCRTimeDecisionMessage5; }
            set { edgeOCRTimeDecisionMessage5 = value; }
        }

        public string EdgeOCRTimeDecisionMessage6
        {
            get { return edgeOCRTimeDecisionMessage6; }
            set { edgeOCRTimeDecisionMessage6 = value; }
        }

        public string EdgeOCRTimeDecisionMessage7
        {
            get { return edgeOCRTimeDecisionMessage7; }
            set { edgeOCRTimeDecisionMessage7 = value; }
        }

        public string EdgeOCRTimeDecisionMessage8
        {
            get { return edgeOCRTimeDecisionMessage8; }
            set { edgeOCRTimeDecisionMessage8 = value; }
        }

        public string EdgeOCRTimeDecisionMessage9
        {
            get { return edgeOCRTimeDecisionMessage9; }
            set { edgeOCRTimeDecisionMessage9 = value; }
        }

        public string EdgeOCRTimeDecisionMessage10
        {
            get { return edgeOCRTimeDecisionMessage10; }
            set { edgeOCRTimeDecisionMessage10 = value; }
        }
        #endregion

        #region EdgeOCRクラスター用 言語ファイル

        /// <summary>
        /// The four Table texts are plain strings with no placeholder handling of their own. Any
        /// format markers inside them are filled only if a reader passes the value to a formatting
        /// call.
        /// </summary>
        public string EdgeOCRClusterOutputTable
        {
            get { return edgeOCRClusterOutputTable; }
            set { edgeOCRClusterOutputTable = value; }
        }

        public string EdgeOCRClusterCollationDataTable
        {
            get { return edgeOCRClusterCollationDataTable; }
            set { edgeOCRClusterCollationDataTable = value; }
        }

        public string EdgeOCRClusterVerificationErrorDataTable
        {
            get { return edgeOCRClusterVerificationErrorDataTable; }
            set { edgeOCRClusterVerificationErrorDataTable = value; }
        }

        public string EdgeOCRClusterDateTimeJudgmentErrorDataTable
        {
            get { return edgeOCRClusterDateTimeJudgmentErrorDataTable; }
            set { edgeOCRClusterDateTimeJudgmentErrorDataTable = value; }
        }

        /// <summary>
        /// The numbered cluster messages are independent properties. Nothing in the class
        /// enumerates them, so a new message needs its own property and field, and its reader must
        /// name it directly.
        /// </summary>
        public string EdgeOCRClusterMessage1
        {
            get { return edgeOCRClusterMessage1; }
            set { edgeOCRClusterMessage1 = value; }
        }

        public string EdgeOCRClusterMessage2
        {
            get { return edgeOCRClusterMessage2; }
            set { edgeOCRClusterMessage2 = value; }
        }

        public string EdgeOCRClusterMessage3
        {
            get { return edgeOCRClusterMessage3; }
            set { edgeOCRClusterMessage3 = value; }
        }

        public string EdgeOCRClusterMessage4
        {
            get { return edgeOCRClusterMessage4; }
            set { edgeOCRClusterMessage4 = value; }
        }

        public string EdgeOCRClusterMessage9
        {
            get { return edgeOCRClusterMessage9; }
            set { edgeOCRClusterMessage9 = value; }
        }

        public string EdgeOCRClusterMessage10
        {
            get { return edgeOCRClusterMessage10; }
            set { edgeOCRClusterMessage10 = value; }
        }

        public string EdgeOCRClusterMessage11
        {
            get { return edgeOCRClusterMessage11; }
            set { edgeOCRClusterMessage11 = value; }
        }

        #endregion

        #region EdgeOCR項目マッピング用 言語ファイル

        /// <summary>
        /// Mapping warnings and errors are kept as two separate numbered series, WarnMessage1 to 3
        /// and ErrMessage1 to 5. The class attaches no severity to either, so the difference lies
        /// only in which property a caller reads.
        /// </summary>
        public string EdgeOCRMappingWarnMessage1
        {
            get { return edgeOCRMappingWarnMessage1; }
            set { edgeOCRMappingWarnMessage1 = value; }
        }

        public string EdgeOCRMappingWarnMessage2
        {
            get { return edgeOCRMappingWarnMessage2; }
            set { edgeOCRMappingWarnMessage2 = value; }
        }

        public string EdgeOCRMappingWarnMessage3
        {
            get { return edgeOCRMappingWarnMessage3; }
            set { edgeOCRMappingWarnMessage3 = value; }
        }

        public string EdgeOCRMappingErrMessage1
        {
            get { return edgeOCRMappingErrMessage1; }
            set { edgeOCRMappingErrMessage1 = value; }
        }

        public string EdgeOCRMappingErrMessage2
        {
            get { return edgeOCRMappingErrMessage2; }
            set { edgeOCRMappingErrMessage2 = value; }
        }

        public string EdgeOCRMappingErrMessage3
        {
            get { return edgeOCRMappingErrMessage3; }
            set { edgeOCRMappingErrMessage3 = value; }
        }

        public string EdgeOCRMappingErrMessage4
        {
            get { return edgeOCRMappingErrMessage4; }
            set { edgeOCRMappingErrMessage4 = value; }
        }

        public string EdgeOCRMappingErrMessage5
        {
            get { return edgeOCRMappingErrMessage5; }
            set { edgeOCRMappingErrMessage5 = value; }
        }

        /// <summary>
        /// NoTarget, SheetNo and OutputTableColumnNo are single labels rather than numbered
        /// messages. EdgeOCROutputTableColumnNo sits in this region but lacks the Mapping part of
        /// its neighbours' names, so search for it by its exact name when tracing readers.
        /// </summary>
        public string EdgeOCRMappingNoTarget
        {
            get { return edgeOCRMappingNoTarget; }
            set { edgeOCRMappingNoTarget = value; }
        }

        public string EdgeOCRMappingSheetNo
        {
            get { return edgeOCRMappingSheetNo; }
            set { edgeOCRMappingSheetNo = value; }
        }

        public string EdgeOCROutputTableColumnNo
        {
            get { return edgeOCROutputTableColumnNo; }
            set { edgeOCROutputTableColumnNo = value; }
        }

        /// <summary>
        /// The three ClusterType texts are free strings. Two of them can be given the same text,
        /// and nothing here stops a list built from them from showing duplicate entries.
        /// </summary>
        public string EdgeOCRMappingClusterTypeDefault
        {
            get { return edgeOCRMappingClusterTypeDefault; }
            set { edgeOCRMappingClusterTypeDefault = value; }
        }

        public string EdgeOCRMappingClusterTypeDate
        {
            get { return edgeOCRMappingClusterTypeDate; }
            set { edgeOCRMappingClusterTypeDate = value; }
        }

        public string EdgeOCRMappingClusterTypeTime
        {
            get { return edgeOCRMappingClusterTypeTime; }
            set { edgeOCRMappingClusterTypeTime = value; }
        }

        #endregion

        #region ヘッダー情報表示用 言語ファイル

        /// <summary>
        /// HeaderDividedNo and HeaderDividedNo_GS have separate backing fields. Writing one never
        /// changes the other, so each needs its own value.
        /// </summary>
        public string HeaderDividedNo
        {
            get { return headerDividedNo; }
            set { headerDividedNo = value; }
        }

        public string HeaderDividedNo_GS
        {
            get { return headerDividedNo_GS; }
            set { headerDividedNo_GS = value; }
        }

        /// <summary>
        /// StartByte, Bytes and Length hold label text only, never numbers. Any offset or length
        /// shown beside them comes from the caller, not from this class.
        /// </summary>
        public string HeaderStartByte
        {
            get { return headerStartByte; }
            set { headerStartByte = value; }
        }

        public string HeaderBytes
        {
            get { return headerBytes; }
            set { headerBytes = value; }
        }

        public string HeaderApplicationId
        {
            get { return headerApplicationId; }
            set { headerApplicationId = value; }
        }

        public string HeaderLength
        {
            get { return headerLength; }
            set { headerLength = value; }
        }

        /// <summary>
        /// The Min and Max labels are stored independently. Nothing ties or orders them, so the
        /// property name is the only thing that tells them apart.
        /// </summary>
        public string HeaderMatchingByteMin
        {
            get { return headerMatchingByteMin; }
            set { headerMatchingByteMin = value; }
        }

        public string HeaderMatchingByteMax
        {
            get { return headerMatchingByteMax; }
            set { headerMatchingByteMax = value; }
        }
        #endregion

        #region マスタ選択時のチェックメッセージ 言語ファイル

        /// <summary>
        /// This is the longest numbered series: forty-nine master-selection check texts, all using
        /// the same unchecked get and set. Each member is a separate identifier that callers bind
        /// to at compile time.
        /// </summary>
        public string SelectMasaterMessage1
        {
            get { return selectMasaterMessage1; }
            set { selectMasaterMessage1 = value; }
        }

        public string SelectMasaterMessage2
        {
            get { return selectMasaterMessage2; }
            set { selectMasaterMessage2 = value; }
        }

        public string SelectMasaterMessage3
        {
            get { return selectMasaterMessage3; }
            set { selectMasaterMessage3 = value; }
        }

        public string SelectMasaterMessage4
        {
            get { return selectMasaterMessage4; }
            set { selectMasaterMessage4 = value; }
        }

        public string SelectMasaterMessage5
        {
            get { return selectMasaterMessage5; }
            set { selectMasaterMessage5 = value; }
        }

        public string SelectMasaterMessage6
        {
            get { return selectMasaterMessage6; }
            set { selectMasaterMessage6 = value; }
        }

        public string SelectMasaterMessage7
        {
            get { return selectMasaterMessage7; }
            set { selectMasaterMessage7 = value; }
        }

        public string SelectMasaterMessage8
        {
            get { return selectMasaterMessage8; }
            set { selectMasaterMessage8 = value; }
        }

        public string SelectMasaterMessage9
        {
            get { return selectMasaterMessage9; }
            set { selectMasaterMessage9 = value; }
        }

        public string SelectMasaterMessage10
        {
            get { return selectMasaterMessage10; }
            set { selectMasaterMessage10 = value; }
        }

        public string SelectMasaterMessage11
        {
            get { return selectMasaterMessage11; }
            set { selectMasaterMessage11 = value; }
        }

        public string SelectMasaterMessage12
        {
            get { return selectMasaterMessage12; }
            set { selectMasaterMessage12 = value; }
        }

        public string SelectMasaterMessage13
        {
            get { return selectMasaterMessage13; }
            set { selectMasaterMessage13 = value; }
        }

        public string SelectMasaterMessage14
        {
            get { return selectMasaterMessage14; }
            set { selectMasaterMessage14 = value; }
        }

        public string SelectMasaterMessage15
        {
            get { return selectMasaterMessage15; }
            set { selectMasaterMessage15 = value; }
        }

        public string SelectMasaterMessage16
        {
            get { return selectMasaterMessage16; }
            set { selectMasaterMessage16 = value; }
        }

        public string SelectMasaterMessage17
        {
            get { return selectMasaterMessage17; }
            set { selectMasaterMessage17 = value; }
        }

        public string SelectMasaterMessage18
        {
            get { return selectMasaterMessage18; }
            set { selectMasaterMessage18 = value; }
        }

        public string SelectMasaterMessage19
        {
            get { return selectMasaterMessage19; }
            set { selectMasaterMessage19 = value; }
        }

        public string SelectMasaterMessage20
        {
            get { return selectMasaterMessage20; }
            set { selectMasaterMessage20 = value; }
        }

        public string SelectMasaterMessage21
        {
            get { return selectMasaterMessage21; }
            set { selectMasaterMessage21 = value; }
        }

        public string SelectMasaterMessage22
        {
            get { return selectMasaterMessage22; }
            set { selectMasaterMessage22 = value; }
        }

        public string SelectMasaterMessage23
        {
            get { return selectMasaterMessage23; }
            set { selectMasaterMessage23 = value; }
        }

        public string SelectMasaterMessage24
        {
            get { return selectMasaterMessage24; }
            set { selectMasaterMessage24 = value; }
        }

        /// <summary>
        /// Callers cannot reach a member of this series by computing its number. Adding a text
        /// means declaring another property and its field in this class.
        /// </summary>
        public string SelectMasaterMessage25
        {
            get { return selectMasaterMessage25; }
            set { selectMasaterMessage25 = value; }
        }

        public string SelectMasaterMessage26
        {
            get { return selectMasaterMessage26; }
            set { selectMasaterMessage26 = value; }
        }

        public string SelectMasaterMessage27
        {
            get { return selectMasaterMessage27; }
            set { selectMasaterMessage27 = value; }
        }

        public string SelectMasaterMessage28
        {
            get { return selectMasaterMessage28; }
            set { selectMasaterMessage28 = value; }
        }

        public string SelectMasaterMessage29
        {
            get { return selectMasaterMessage29; }
            set { selectMasaterMessage29 = value; }
        }

        public string SelectMasaterMessage30
        {
            get { return selectMasaterMessage30; }
            set { selectMasaterMessage30 = value; }
        }

        public string SelectMasaterMessage31
        {
            get { return selectMasaterMessage31; }
            set { selectMasaterMessage31 = value; }
        }

        public string SelectMasaterMessage32
        {
            get { return selectMasaterMessage32; }
            set { selectMasaterMessage32 = value; }
        }

        public string SelectMasaterMessage33
        {
            get { return selectMasaterMessage33; }
            set { selectMasaterMessage33 = value; }
        }

        public string SelectMasaterMessage34
        {
            get { return selectMasaterMessage34; }
            set { selectMasaterMessage34 = value; }
        }

        public string SelectMasaterMessage35
        {
            get { return selectMasaterMessage35; }
            set { selectMasaterMessage35 = value; }
        }

        public string SelectMasaterMessage36
        {
            get { return selectMasaterMessage36; }
            set { selectMasaterMessage36 = value; }
        }

        public string SelectMasaterMessage37
        {
            get { return selectMasaterMessage37; }
            set { selectMasaterMessage37 = value; }
        }

        public string SelectMasaterMessage38
        {
            get { return selectMasaterMessage38; }
            set { selectMasaterMessage38 = value; }
        }

        public string SelectMasaterMessage39
        {
            get { return selectMasaterMessage39; }
            set { selectMasaterMessage39 = value; }
        }

        public string SelectMasaterMessage40
        {
            get { return selectMasaterMessage40; }
            set { selectMasaterMessage40 = value; }
        }

        public string SelectMasaterMessage41
        {
            get { return selectMasaterMessage41; }
            set { selectMasaterMessage41 = value; }
        }

        public string SelectMasaterMessage42
        {
            get { return selectMasaterMessage42; }
            set { selectMasaterMessage42 = value; }
        }

        public string SelectMasaterMessage43
        {
            get { return selectMasaterMessage43; }
            set { selectMasaterMessage43 = value; }
        }

        public string SelectMasaterMessage44
        {
            get { return selectMasaterMessage44; }
            set { selectMasaterMessage44 = value; }
        }

        public string SelectMasaterMessage45
        {
            get { return selectMasaterMessage45; }
            set { selectMasaterMessage45 = value; }
        }

        public string SelectMasaterMessage46
        {
            get { return selectMasaterMessage46; }
            set { selectMasaterMessage46 = value; }
        }

        public string SelectMasaterMessage47
        {
            get { return selectMasaterMessage47; }
            set { selectMasaterMessage47 = value; }
        }

        public string SelectMasaterMessage48
        {
            get { return selectMasaterMessage48; }
            set { selectMasaterMessage48 = value; }
        }

        public string SelectMasaterMessage49
        {
            get { return selectMasaterMessage49; }
            set { selectMasaterMessage49 = value; }
        }

        #endregion
        #region リポジトリ参照エラーメッセージ 言語ファイル

        /// <summary>
        /// The two repository texts and the four numbered licence messages form one group. Like
        /// every text here, each returns exactly the reference last assigned, including null.
        /// </summary>
        public string LicenseiRepoScan
        {
            get { return licenseiRepoScan; }
            set { licenseiRepoScan = value; }
        }

        public string LicenseiRepoEdgeOCR
        {
            get { return licenseiRepoEdgeOCR; }
            set { licenseiRepoEdgeOCR = value; }
        }

        public string LicenseMessage1
        {
            get { return licenseMessage1; }
            set { licenseMessage1 = value; }
        }

        public string LicenseMessage2
        {
            get { return licenseMessage2; }
            set { licenseMessage2 = value; }
        }

        public string LicenseMessage3
        {
            get { return licenseMessage3; }
            set { licenseMessage3 = value; }
        }

        public string LicenseMessage4
        {
            get { return licenseMessage4; }
            set { licenseMessage4 = value; }
        }
        #endregion

        #region 管理者向け設定用 言語ファイル

        /// <summary>
        /// The eight admin-setting texts carry wording only. The class holds no flag or state about
        /// which admin condition is being reported.
        /// </summary>
        public string AdminSettingMessage1
        {
            get { return adminSettingMessage1; }
            set { adminSettingMessage1 = value; }
        }

        public string AdminSettingMessage2
        {
            get { return adminSettingMessage2; }
            set { adminSettingMessage2 = value; }
        }

        public string AdminSettingMessage3
        {
            get { return adminSettingMessage3; }
            set { adminSettingMessage3 = value; }
        }

        public string AdminSettingMessage4
        {
            get { return adminSettingMessage4; }
            set { adminSettingMessage4 = value; }
        }

        public string AdminSettingMessage5
        {
            get { return adminSettingMessage5; }
            set { adminSettingMessage5 = value; }
        }

        public string AdminSettingMessage6
        {
            get { return adminSettingMessage6; }
            set { adminSettingMessage6 = value; }
        }

        public string AdminSettingMessage7
        {
            get { return adminSettingMessage7; }
            set { adminSettingMessage7 = value; }
        }

        public string AdminSettingMessage8
        {
            get { return adminSettingMessage8; }
            set { adminSettingMessage8 = value; }
        }
        #endregion

        #region 入力エリア 言語ファイル

        /// <summary>
        /// These texts serve as default names for new input fields, one per field type. Strings are
        /// immutable and the setter only swaps the reference, so a name already read from one of
        /// these properties keeps its old text after a later assignment.
        /// </summary>
        public string DefaultKeyboardText
        {
            get { return defaultKeyboardText; }
            set { defaultKeyboardText = value; }
        }

        public string DefaultHandwriting
        {
            get { return defaultHandwriting; }
            set { defaultHandwriting = value; }
        }

        public string DefaultFixedText
        {
            get { return defaultFixedText; }
            set { defaultFixedText = value; }
        }

        public string DefaultFreeText
        {
            get { return defaultFreeText; }
            set { defaultFreeText = value; }
        }

        public string DefaultFreeDraw
        {
            get { return defaultFreeDraw; }
            set { defaultFreeDraw = value; }
        }

        public string DefaultTimeCalculate
        {
            get { return defaultTimeCalculate; }
            set { defaultTimeCalculate = value; }
        }

        public string DefaultNumeric
        {
            get { return defaultNumeric; }
            set { defaultNumeric = value; }
        }

        public string DefaultInputNumeric
        {
            get { return defaultInputNumeric; }
            set { defaultInputNumeric = value; }
        }

        public string DefaultNumberHours
        {
            get { return defaultNumberHours; }
            set { defaultNumberHours = value; }
        }

        public string DefaultCalculate
        {
            get { return defaultCalculate; }
            set { defaultCalculate = value; }
        }

        public string DefaultDate
        {
            get { return defaultDate; }
            set { defaultDate = value; }
        }

        public string DefaultCalendarDate
        {
            get { return defaultCalendarDate; }
            set { defaultCalendarDate = value; }
        }

        public string DefaultTime
        {
            get { return defaultTime; }
            set { defaultTime = value; }
        }

        public string DefaultCheck
        {
            get { return defaultCheck; }
            set { defaultCheck = value; }
        }

        public string DefaultMultipleChoiceNumber
        {
            get { return defaultMultipleChoiceNumber; }
            set { defaultMultipleChoiceNumber = value; }
        }

        public string DefaultMCNCalculate
        {
            get { return defaultMCNCalculate; }
            set { defaultMCNCalculate = value; }
        }

        public string DefaultSelect
        {
            get { return defaultSelect; }
            set { defaultSelect = value; }
        }

        public string DefaultMultiSelect
        {
            get { return defaultMultiSelect; }
            set { defaultMultiSelect = value; }
        }

        public string DefaultImage
        {
            get { return defaultImage; }
            set { defaultImage = value; }
        }

        /// <summary>
        /// Create, Inspect and Approve are separate texts from the Registration and LatestUpdate
        /// pairs. Within each pair, setting the plain property leaves its Date variant untouched,
        /// and the reverse is also true.
        /// </summary>
        public string DefaultCreate
        {
            get { return defaultCreate; }
            set { defaultCreate = value; }
        }

        public string DefaultInspect
        {
            get { return defaultInspect; }
            set { defaultInspect = value; }
        }

        public string DefaultApprove
        {
            get { return defaultApprove; }
            set { defaultApprove = value; }
        }

        public string DefaultRegistration
        {
            get { return defaultRegistration; }
            set { defaultRegistration = value; }
        }

        public string DefaultRegistrationDate
        {
            get { return defaultRegistrationDate; }
            set { defaultRegistrationDate = value; }
        }

        public string DefaultLatestUpdate
        {
            get { return defaultLatestUpdate; }
            set { defaultLatestUpdate = value; }
        }

        public string DefaultLatestUpdateDate
        {
            get { return defaultLatestUpdateDate; }
            set { defaultLatestUpdateDate = value; }
        }

        /// <summary>
        /// DefaultQRCode and DefaultCodeReader are distinct properties with distinct fields, so
        /// each must be set on its own.
        /// </summary>
        public string DefaultQRCode
        {
            get { return defaultQRCode; }
            set { defaultQRCode = value; }
        }

        public string DefaultCodeReader
        {
            get { return defaultCodeReader; }
            set { defaultCodeReader = value; }
        }

        public string DefaultGps
        {
            get { return defaultGps; }
            set { defaultGps = value; }
        }

        public string DefaultSelectMaster
        {
            get { return defaultSelectMaster; }
            set { defaultSelectMaster = value; }
        }

        public string DefaultAction
        {
            get { return defaultAction; }
            set { defaultAction = value; }
        }

        public string DefaultLoginUser
        {
            get { return defaultLoginUser; }
            set { defaultLoginUser = value; }
        }

        public string DefaultDrawingImage
        {
            get { return defaultDrawingImage; }
            set { defaultDrawingImage = value; }
        }

        public string DefaultDrawingPinNo
        {
            get { return defaultDrawingPinNo; }
            set { defaultDrawingPinNo = value; }
        }

        public string DefaultPinItemTableNo
        {
            get { return defaultPinItemTableNo; }
            set { defaultPinItemTableNo = value; }
        }

        public string DefaultAudioRecording
        {
            get { return defaultAudioRecording; }
            set { defaultAudioRecording = value; }
        }

        public string DefaultScandit
        {
            get { return defaultScandit; }
            set { defaultScandit = value; }
        }

        /// <summary>
        /// This is the last default field name. It shares the EdgeOCR prefix with the regions above
        /// but has its own field, so changing a time-decision or mapping text never affects it.
        /// </summary>
        public string DefaultEdgeOCR
        {
            get { return defaultEdgeOCR; }
            set { defaultEdgeOCR = value; }
        }

        #endregion

        #region 端末識別ID再設定確認 言語ファイル

        /// <summary>
        /// These four texts word the terminal-ID reset confirmation. The class keeps no state about
        /// whether a reset has been requested or done.
        /// </summary>
        public string TerminalIdMessage1
        {
            get { return terminalIdMessage1; }
            set { terminalIdMessage1 = value; }
        }

        public string TerminalIdMessage2
        {
            get { return terminalIdMessage2; }
            set { terminalIdMessage2 = value; }
        }

        public string TerminalIdMessage3
        {
            get { return terminalIdMessage3; }
            set { terminalIdMessage3 = value; }
        }

        public string TerminalIdMessage4
        {
            get { return terminalIdMessage4; }
            set { terminalIdMessage4 = value; }
        }
        #endregion

        #region エクセル出力 言語ファイル

        /// <summary>
        /// The four export texts end the instance properties. Everything after this region is
        /// static and shared by all instances.
        /// </summary>
        public string ExcelProcessorMessage1
        {
            get { return excelProcessorMessage1; }
            set { excelProcessorMessage1 = value; }
        }

        public string ExcelProcessorMessage2
        {
            get { return excelProcessorMessage2; }
            set { excelProcessorMessage2 = value; }
        }

        public string ExcelProcessorMessage3
        {
            get { return excelProcessorMessage3; }
            set { excelProcessorMessage3 = value; }
        }

        public string ExcelProcessorMessage4
        {
            get { return excelProcessorMessage4; }
            set { excelProcessorMessage4 = value; }
        }

        #endregion

        #region ユーザー設定ディレクトリパス　用

        /// <summary>
        /// ユーザー設定ディレクトリパス（存在しない場合は作成）
        /// </summary>
        public static string UserConfigDirectory
        {
            // Each read repeats the whole job: it rereads the app setting, recombines the path and
            // asks for the directory to be created. A caller that needs the path repeatedly, say
            // in a loop, should keep the returned string rather than reading the property again.
            get
            {
                // AppSettings returns null when the key is absent from the configuration file, and
                // the next check treats that the same as an empty value.
                string directoryName = ConfigurationManager.AppSettings["UserConfigDirectoryName"];
                // Only null or an exact empty string triggers the fallback. A value made of spaces
                // passes this check and is used as the folder name unchanged.
                if (string.IsNullOrEmpty(directoryName))
                {
                    // The fixed fallback name means a missing or empty setting still produces a
                    // usable folder.
                    directoryName = "ConMasDesigner";
                }
                // Example: with BaseDirectory D:\Data and setting Forms, the result is D:\Data,
                // then the fixed middle folder, then Forms. If the setting is a rooted path such
                // as E:\Cfg, Path.Combine discards the earlier parts and returns E:\Cfg. Reading
                // BaseDirectory here also fills its fallback on first use.
                string directoryPath = Path.Combine(BaseDirectory, "WELLARIX", directoryName);
                // CreateDirectory builds every missing level of the path and changes nothing when
                // the folder already exists, so repeated reads cost only the check. It throws for
                // invalid characters, over-long paths or denied access, and in that case the
                // getter returns no path.
                Directory.CreateDirectory(directoryPath);
                // The path is returned exactly as Path.Combine built it. It is not expanded to a
                // full path and no trailing separator is added, so callers should join file names
                // with Path.Combine.
                return directoryPath;
            }
        }

        /// <summary>
        /// ベースディレクトリ（未設定時はアプリケーションデータフォルダ）
        /// </summary>
        public static string BaseDirectory
        {
            // The root lives in a static field shared by every instance and thread, with no lock.
            // Two simultaneous first reads may both look up the folder, and each stores the same
            // result.
            get
            {
                // Only the exact empty string counts as unset. A null stored through the setter is
                // returned as it is, and Path.Combine in UserConfigDirectory then throws
                // ArgumentNullException.
                if (baseDirectory == "")
                {
                    // On Windows this is the current user's roaming application-data folder.
                    // GetFolderPath returns an empty string if the folder cannot be resolved,
                    // which leaves the field unset so the next read tries again.
                    baseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                }
                return baseDirectory;
            }
            // Assigning a path moves where UserConfigDirectory builds and creates its folder,
            // starting from the next read. The value is stored without checks, and assigning an
            // empty string brings back the application-data fallback on the following read.
            set
            {
                baseDirectory = value;
            }
        }
        #endregion
    }
}

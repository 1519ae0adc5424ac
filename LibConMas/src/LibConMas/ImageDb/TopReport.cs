/*
 * Holds one form definition's top-level settings as a mutable set of values: identity, sheet
 * count, save and menu switches, output and lock modes, required-input checks, remarks, images and
 * audit fields. Most switches are ints used as flags, and their defaults live in the field
 * initializers, so a freshly constructed instance already carries the options that start enabled.
 * The class has no logic of its own: callers fill it through the accessors and read it back. A
 * topId of -1 marks a definition that is not yet stored, and the int constructor instead targets
 * an existing definition by id.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media.Imaging;

using Mono.Data.Sqlite;

using LibConMas;
using LibConMas.Utility;
using LibConMas.Imaging;
using System.Windows.Media.Media3D;
using System.Security.Policy;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Every public property reads and writes its backing field directly, with no validation, range
    /// check or change notification, so any int, including negatives or values outside a flag's
    /// intended 0/1, is accepted and kept as given.
    /// </summary>
    public class TopReport
    {
        /// <summary>
        /// TopReportを構成する値とメソッド
        /// </summary>

        #region 変数の定義

        public static readonly int NotesCount = 10;

        /// <summary>
        /// No initializer, so this holds the enum's default (zero) value until ReportType is
        /// assigned.
        /// </summary>
        private ReportType reportType;
        /// <summary>
        /// -1 is the unsaved value, which the parameterless constructor sets again; TopReport(int)
        /// replaces it with the given id.
        /// </summary>
        private int topId = -1;
        /// <summary>
        /// Also starts at -1. Nothing in this class copies topId into it or keeps the two in step;
        /// only TopIdCopy reads or writes it.
        /// </summary>
        private int topIdCopy = -1;
        private Permission permission = new Permission(); // 2015/07/28 TopReport,BlankReport,BlankClusterを囲むPermiossionにactionRestrictionの権限管理ビットを増設
        private string topName = "";
        /// <summary>
        /// Int flag starting at 0; the class attaches no meaning to other values.
        /// </summary>
        private int isSortReport = 0;

        private int notDisplayRenumberedIndex = 0;

        /// <summary>
        /// Starts at 0 and is not derived from any collection here, so callers must keep it equal
        /// to the real page count themselves.
        /// </summary>
        private int sheetCount = 0;
        private int autoGen = 0;
        private int autoSelectGen = 0;
        private int mobileSave = 0;
        /// <summary>
        /// One of the few switches that starts at 1 rather than 0, so a new definition has it on
        /// unless a caller clears it.
        /// </summary>
        private int mobileReportSave = 1;
        private int useBiometrics = 0;
        private int useIdentification = 0;
        private int safeKeeping = 0;
        private int nameEditable = 0;
        private int nameRegenerate = 0;
        private int remarksEditable = 0;
        private int indexType = 0;
        /// <summary>
        /// Starts at 1 like mobileReportSave, so it is on by default for a new definition.
        /// </summary>
        private int remarksClearCooperation = 1;
        private int finishOutput = 1; // 2015/10/28 入力完了時帳表出力の初期値は許可 2020/01/17 連動
        /// <summary>
        /// Kept as a plain string that starts empty; no time format is parsed or checked here.
        /// </summary>
        private string voiceInputEndTime = "";
        /// <summary>
        /// Defaults to 1, unlike most other mode fields, which start at 0.
        /// </summary>
        private int fontAutoResizingMode = 1;
        private int networkAnswerbackMode = 0;
        private int audioRecordingFileFormat = 0;
        private int useReferencedCluster = 0;
        private int editOutput = 0;
        private int excelOutput = 0;
        private int lockMode = 0;
        private int canSendMailAsAttachment = 0;
        private int canOpenAsPdf = 0;
        private int saveToServerReopen = 0;
        private int saveLocalCameraImage = 0;
        private int trailOutput = 0;
        private int cooperationTable = 0;
        /// <summary>
        /// String that starts empty; only ExistReportMaster reads or writes it.
        /// </summary>
        private string existReportMaster = "";
        private int requiredCheckMode = 0;
        private int requiredSaveMode = 0;
        private int requiredCheckPrint = 0;
        private int minimumEditSize = 0;
        /// <summary>
        /// Defaults to 1, so a new definition has this image-saving option on.
        /// </summary>
        private int saveIndividuallyImage = 1;
        private int finishCreateSortedReport = 0;
        private int useReportCopy = 0;
        private int reportCopyType = 0;
        private int mobileEditType = 0;
        private int useNetworkAutoInputStart = 0;
        /// <summary>
        /// The definition file's type, name and value are three independent strings that start
        /// empty; nothing here checks that they describe the same file.
        /// </summary>
        private string definitionFileType = "";
        private string definitionFileName = "";
        private string definitionFileValue = "";
        /// <summary>
        /// Both remark arrays are created with NotesCount (10) slots whose entries start null.
        /// Their setters can swap in an array of any length, so code indexing 0 to 9 cannot rely on
        /// the length once a caller has replaced one.
        /// </summary>
        private string[] remarksName = new string[NotesCount];
        private string[] remarksValue = new string[NotesCount];
        private int readOnly = 0; // サーバーキャビネット専用機能(ドメインリクエストGetTops)
        private int locked = 0;   // サーバーキャビネット専用機能(ドメインリクエストGetTops)
        /// <summary>
        /// Both images stay null until assigned; nothing in this class loads or creates them.
        /// </summary>
        private BitmapImage thumbnail = null;
        private BitmapImage backGroundImage = null;
        private int editStatus = 0;
        private int publicStatus = 0; // サーバーキャビネット専用機能(ドメインリクエストGetTops)

        /// <summary>
        /// Image size and resolution settings are plain ints starting at 0, with no unit or range
        /// enforced here.
        /// </summary>
        private int picOriginalResolution = 0;
        private int picImageSize = 0;
        private int isOriginalWhole = 0;
        private int wholeImageSize = 0;

        /// <summary>
        /// Mail and time fields start null while the user fields start as empty strings, so readers
        /// must handle both null and empty among these audit values.
        /// </summary>
        private string editMail = null;
        private string completeMail = null;
        private string registUser = "";
        private string registUserName = "";
        private string registTime = null;
        private string updateUser = "";
        private string updateUserName = "";
        private string updatedTime = null;

        /// <summary>
        /// Starts empty and is stored as given; no version parsing happens here.
        /// </summary>
        private string serverVersion = "";
        private int useApplicantLock = 0;
        private int useExclusiveMode = 0;
        private int useExclusiveModeManager = 0;
        /// <summary>
        /// Each of these modes has an int field and a separate string field (starting "0"). Setting
        /// one never updates the other, so callers that use both must keep them consistent.
        /// </summary>
        private int retinaMode = 0;
        private string retinaModeNew = "0";
        private int calculateMode = 0;
        private string calculateModeNew = "0";
        private int reEditDisable = 0;
        /// <summary>
        /// The usage start and end times are strings starting empty, with no format or order check
        /// between them.
        /// </summary>
        private string useStartTime = "";
        private string useEndTime = "";
        /// <summary>
        /// Five independent string keys, all starting empty and stored as given.
        /// </summary>
        private string systemKey1 = "";
        private string systemKey2 = "";
        private string systemKey3 = "";
        private string systemKey4 = "";
        private string systemKey5 = "";
        /// <summary>
        /// The no-need-to-fill-out settings are four int flags plus a string, all starting at 0 or
        /// empty, with no relation among them enforced here.
        /// </summary>
        private int noNeedToFillOut = 0;
        private int noNeedToFillOutCluster = 0;
        private int noNeedToFillOutMode = 0;
        private int noNeedToFillOutType = 0;
        private string noNeedToFillOutString = "";
        private int useInputHistory = 0; //入力履歴使用（サーバー上永久保管）2021/09/06
        private int useInitInputJudge = 0; //定型文（データ入力開始時に入力可能パターン表示）2021/09/06
        /// <summary>
        /// Colors are held as strings: the font color starts as "Red" and the back color as a
        /// single space, not an empty string. Neither is parsed here.
        /// </summary>
        private string useInitInputJudgeFontcolor = "Red"; //定型文（フォントカラー
        private string useInitInputJudgeBackColor = " "; //定型文（背景色
        private int useChangeReason = 0; //入力変更理由記入欄使用 2022/03/30
        private int workReportType = 0; //連絡帳対象種別 2024/08/08（0=対象外、1=日報、2=息子調査票
        private string dailyReportCluster = ""; //日報対応要素
        private string workReportTableNo = ""; //息子調査票管理テーブル番号

        #region アップドローダー開発・縫込フォーム用
        /// <summary>
        /// A list of ids held in one string; this class neither splits nor checks it.
        /// </summary>
        private string journalizingDefTopId = ""; //仕訳プロジェクトへのtop_idリスト
        /// <summary>
        /// Starts empty and is stored as given.
        /// </summary>
        private string pinCooperationSelectCluster = "";

        //  mobile 2021/10/28
        private int menu_localSave = 1;           // メニュー　localSave表示
        /// <summary>
        /// This and the other menu flags all start at 1, so every menu entry is on for a new
        /// definition until a caller sets its flag to 0.
        /// </summary>
        private int menu_continuationSave = 1;    // メニュー　continuationSave表示
        private int menu_serverSave = 1;          // メニュー　serverSave表示
        private int menu_finishSave = 1;          // メニュー　finishSave表示
        private int menu_continuationServerSave = 1; // メニュー　continuationServerSave表示
        private int menu_continuationFinishSave = 1; // メニュー　continuationFinishSave表示
        private int menu_mailImage = 1;           // メニュー　mailImage表示
        private int menu_mailPdf = 1;             // メニュー　mailPdf表示
        private int menu_openApp = 1;             // メニュー　openApp表示
        private int menu_print = 1;               // メニュー　print表示
        private int menu_printReceipt = 1;        // メニュー　printReceipt表示
        private int menu_savePdf = 1;             // メニュー　savePdf表示
        private int menu_saveExcel = 1;             // メニュー　saveExcel表示

        #endregion
        #endregion

        #region アクセサ
        /// <summary>
        /// Like every accessor below, a direct pass-through to the backing field.
        /// </summary>
        public int TopId { get { return topId; } set { topId = value; } }
        public int TopIdCopy { get { return topIdCopy; } set { topIdCopy = value; } }
        public string TopName { get { return topName; } set { topName = value; } }
        public int IsSortReport { get { return isSortReport; } set { isSortReport = value; } }
        public int NotDisplayRenumberedIndex { get { return notDisplayRenumberedIndex; } set { notDisplayRenumberedIndex = value; } }
        /// <summary>
        /// Exposes the enum field, which has no initializer and so starts at the enum's zero value.
        /// </summary>
        public ReportType ReportType { get { return reportType; } set { reportType = value; } }
        public int SheetCount { get { return sheetCount; } set { sheetCount = value; } }
        public int AutoGen { get { return autoGen; } set { autoGen = value; } }
        public int RemarksEditable { get { return remarksEditable; } set { remarksEditable = value; } }
        public int RemarksClearCooperation { get { return remarksClearCooperation; } set { remarksClearCooperation = value; } }
        public int AutoSelectGen { get { return autoSelectGen; } set { autoSelectGen = value; } }
        public int MobileSave { get { return mobileSave; } set { mobileSave = value; } }
        public int MobileReportSave { get { return mobileReportSave; } set { mobileReportSave = value; } }
        public int UseBiometrics { get { return useBiometrics; } set { useBiometrics = value; } }
        public int UseIdentification { get { return useIdentification; } set { useIdentification = value; } }
        public int SafeKeeping { get { return safeKeeping; } set { safeKeeping = value; } }
        public int NameEditable { get { return nameEditable; } set { nameEditable = value; } }
        public int NameRegenerate { get { return nameRegenerate; } set { nameRegenerate = value; } }
        public int ReadOnly { get { return readOnly; } set { readOnly = value; } }
        public int Locked { get { return locked; } set { locked = value; } }
        public int IndexType { get { return indexType; } set { indexType = value; } }
        public string VoiceInputEndTime { get { return voiceInputEndTime; } set { voiceInputEndTime = value; } }
        public int NetworkAnswerbackMode { get { return networkAnswerbackMode; } set { networkAnswerbackMode = value; } }
        public int AudioRecordingFileFormat { get { return audioRecordingFileFormat; } set { audioRecordingFileFormat = value; } }
        public int FontAutoResizingMode { get { return fontAutoResizingMode; } set { fontAutoResizingMode = value; } }
        public int UseReferencedCluster { get { return useReferencedCluster; } set { useReferencedCluster = value; } }
        public int FinishOutput { get { return finishOutput; } set { finishOutput = value; } }
        public int EditOutput { get { return editOutput; } set { editOutput = value; } }
        public int ExcelOutput { get { return excelOutput; } set { excelOutput = value; } }
        public int LockMode { get { return lockMode; } set { lockMode = value; } }
        public int CanSendMailAsAttachment { get { return canSendMailAsAttachment; } set { canSendMailAsAttachment = value; } }
        public int CanOpenAsPdf { get { return canOpenAsPdf; } set { canOpenAsPdf = value; } }
        public int SaveToServerReopen { get { return saveToServerReopen; } set { saveToServerReopen = value; } }
        public int SaveLocalCameraImage { get { return saveLocalCameraImage; } set { saveLocalCameraImage = value; } }
        public int TrailOutput { get { return trailOutput; } set { trailOutput = value; } }
        public int CooperationTable { get { return cooperationTable; } set { cooperationTable = value; } }
        public int FinishCreateSortedReport { get { return finishCreateSortedReport; } set { finishCreateSortedReport = value; } }
        public int RequiredCheckMode { get { return requiredCheckMode; } set { requiredCheckMode = value; } }
        public int RequiredSaveMode { get { return requiredSaveMode; } set { requiredSaveMode = value; } }
        public int RequiredCheckPrint { get { return requiredCheckPrint; } set { requiredCheckPrint = value; } }
        public int MinimumEditSize { get { return minimumEditSize; } set { minimumEditSize = value; } }
        public int UseReportCopy { get { return useReportCopy; } set { useReportCopy = value; } }
        public int ReportCopyType { get { return reportCopyType; } set { reportCopyType = value; } }
        public int MobileEditType { get { return mobileEditType; } set { mobileEditType = value; } }
        public int UseNetworkAutoInputStart { get { return useNetworkAutoInputStart; } set { useNetworkAutoInputStart = value; } }

        /// <summary>
        /// Stored as given; starts as an empty string.
        /// </summary>
        public string ExistReportMaster { get { return existReportMaster; } set { existReportMaster = value; } } //かえる君確認用にサーバ用PropertyからTopReportに移動  2020/11/26

        public int EditStatus { get { return editStatus; } set { editStatus = value; } }
        public int PublicStatus { get { return publicStatus; } set { publicStatus = value; } }

        public int PicOriginalResolution { get { return picOriginalResolution; } set { picOriginalResolution = value; } }
        public int PicImageSize { get { return picImageSize; } set { picImageSize = value; } }
        public int IsOriginalWhole { get { return isOriginalWhole; } set { isOriginalWhole = value; } }
        public int WholeImageSize { get { return wholeImageSize; } set { wholeImageSize = value; } }
        public int SaveIndividuallyImage { get { return saveIndividuallyImage; } set { saveIndividuallyImage = value; } }

        public int UseApplicantLock { get { return useApplicantLock; } set { useApplicantLock = value; } }
        public int UseExclusiveMode { get { return useExclusiveMode; } set { useExclusiveMode = value; } }
        public int UseExclusiveModeManager { get { return useExclusiveModeManager; } set { useExclusiveModeManager = value; } }
        public int RetinaMode { get { return retinaMode; } set { retinaMode = value; } }
        public string RetinaModeNew { get { return retinaModeNew; } set { retinaModeNew = value; } }
        public int CalculateMode { get { return calculateMode; } set { calculateMode = value; } }
        public string CalculateModeNew { get { return calculateModeNew; } set { calculateModeNew = value; } }
        public int ReEditDisable { get { return reEditDisable; } set { reEditDisable = value; } }
        public string UseStartTime { get { return useStartTime; } set { useStartTime = value; } }
        public string UseEndTime { get { return useEndTime; } set { useEndTime = value; } }
        public string SystemKey1 { get { return systemKey1; } set { systemKey1 = value; } }
        public string SystemKey2 { get { return systemKey2; } set { systemKey2 = value; } }
        public string SystemKey3 { get { return systemKey3; } set { systemKey3 = value; } }
        public string SystemKey4 { get { return systemKey4; } set { systemKey4 = value; } }
        public string SystemKey5 { get { return systemKey5; } set { systemKey5 = value; } }

        public int NoNeedToFillOut { get { return noNeedToFillOut; } set { noNeedToFillOut = value; } }
        public int NoNeedToFillOutMode { get { return noNeedToFillOutMode; } set { noNeedToFillOutMode = value; } }
        public int NoNeedToFillOutCluster { get { return noNeedToFillOutCluster; } set { noNeedToFillOutCluster = value; } }
        public int NoNeedToFillOutType { get { return noNeedToFillOutType; } set { noNeedToFillOutType = value; } }
        public string NoNeedToFillOutString { get { return noNeedToFillOutString; } set { noNeedToFillOutString = value; } }

        public int UseInputHistory { get { return useInputHistory; } set { useInputHistory = value; } }
        public int UseInitInputJudge { get { return useInitInputJudge; } set { useInitInputJudge = value; } }
        public string UseInitInputJudgeFontcolor { get { return useInitInputJudgeFontcolor; } set { useInitInputJudgeFontcolor = value; } }
        public string UseInitInputJudgeBackColor { get { return useInitInputJudgeBackColor; } set { useInitInputJudgeBackColor = value; } }
        public int UseChangeReason { get { return useChangeReason; } set { useChangeReason = value; } }

        public string DefinitionFileType { get { return definitionFileType; } set { definitionFileType = value; } }
        public string DefinitionFileName { get { return definitionFileName; } set { definitionFileName = value; } }
        public string DefinitionFileValue { get { return definitionFileValue; } set { definitionFileValue = value; } }

        /// <summary>
        /// Keeps the property name BackGroundIamge as spelled; it reads and writes backGroundImage.
        /// </summary>
        public BitmapImage BackGroundIamge { get { return backGroundImage; } set { backGroundImage = value; } }
        public BitmapImage Thumbnail { get { return thumbnail; } set { thumbnail = value; } }

        /// <summary>
        /// The getter returns the stored array itself, so writing an element through it changes
        /// this instance. The setter stores the caller's array without copying it, so later edits
        /// by the caller show up here too.
        /// </summary>
        public string[] RemarksName { get { return remarksName; } set { remarksName = value; } }
        /// <summary>
        /// Same rules as RemarksName: no copy on get or set, and no length check.
        /// </summary>
        public string[] RemarksValue { get { return remarksValue; } set { remarksValue = value; } }

        public string EditMail { get { return editMail; } set { editMail = value; } }
        public string CompleteMail { get { return completeMail; } set { completeMail = value; } }

        public string RegistTime { get { return registTime; } set { registTime = value; } }
        public string RegistUser { get { return registUser; } set { registUser = value; } }
        public string RegistUserName { get { return registUserName; } set { registUserName = value; } }

        public string UpdatedTime { get { return updatedTime; } set { updatedTime = value; } }
        public string UpdateUser { get { return updateUser; } set { updateUser = value; } }
        public string UpdateUserName { get { return updateUserName; } set { updateUserName = value; } }

        /// <summary>
        /// A nonzero value keeps the entry on; every menu flag starts at 1 and is stored as given.
        /// </summary>
        public int Menu_localSave { get { return menu_localSave; } set { menu_localSave = value; } }
        public int Menu_continuationSave { get { return menu_continuationSave; } set { menu_continuationSave = value; } }
        public int Menu_serverSave { get { return menu_serverSave; } set { menu_serverSave = value; } }
        public int Menu_finishSave { get { return menu_finishSave; } set { menu_finishSave = value; } }
        public int Menu_continuationServerSave { get { return menu_continuationServerSave; } set { menu_continuationServerSave = value; } }
        public int Menu_continuationFinishSave { get { return menu_continuationFinishSave; } set { menu_continuationFinishSave = value; } }
        public int Menu_mailImage { get { return menu_mailImage; } set { menu_mailImage = value; } }
        public int Menu_mailPdf { get { return menu_mailPdf; } set { menu_mailPdf = value; } }
        public int Menu_openApp { get { return menu_openApp; } set { menu_openApp = value; } }
        public int Menu_print { get { return menu_print; } set { menu_print = value; } }
        public int Menu_printReceipt { get { return menu_printReceipt; } set { menu_printReceipt = value; } }
        public int Menu_savePdf { get { return menu_savePdf; } set { menu_savePdf = value; } }
        public int Menu_saveExcel { get { return menu_saveExcel; } set { menu_saveExcel = value; } }

        public int WorkReportType { get { return workReportType; } set { workReportType = value; } }
        public string DailyReportCluster { get { return dailyReportCluster; } set { dailyReportCluster = value; } }
        public string WorkReportTableNo { get { return workReportTableNo; } set { workReportTableNo = value; } }
        /// <summary>
        /// Stored as given; starts as an empty string.
        /// </summary>
        public string ServerVersion { get { return serverVersion; } set { serverVersion = value; } }


        public string JournalizingDefTopId { get { return journalizingDefTopId; } set { journalizingDefTopId = value; } }
        public string PinCooperationSelectCluster { get { return pinCooperationSelectCluster; } set { pinCooperationSelectCluster = value; } }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 新規インスタンス
        /// </summary>
        public TopReport()
        {
            // Repeats the field initializer. All other fields keep their initializer defaults, so
            // the new instance has every default switch in place.
            topId = -1; // 2015/08/21  topId=-1で新規作成
        }

        /// <summary>
        /// 論理ID指定によるアクセス用インスタンスの新規作成
        /// </summary>
        /// <param name="topId">論理ID</param>
        public TopReport(int topId)
        {
            // Only the id is set. Every other setting keeps its initializer default, so the caller
            // must load or assign the remaining values.
            this.topId = topId;
        }

        #endregion

    }
}

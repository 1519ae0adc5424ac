/*
 * Wraps a LibConMas.ImageDb.TopReport record so that almost every template setting reads and
 * writes straight through to it. Sheets, tables, labels, naming parts, device codes and numbering
 * rules are kept in this object's own fields instead. Either constructor has to set TopReportData
 * before any delegating property is used, because each of those accessors dereferences it. The
 * edge-OCR cluster list is derived lazily from Sheets on first read, by collecting every cluster
 * of the edge-OCR type across all sheets, and is cached until it is replaced or found empty.
 * Nothing here validates, converts or cross-checks the stored flags and strings; values pass
 * through unchanged.
 */
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using LibConMas.ImageDb;

namespace ConMasClient.Data
{
    /// <summary>
    /// TOPレポートデータクラス
    /// </summary>
    public class TopReport
    {
        /// <summary>
        /// TOPレポート情報
        /// </summary>
        public LibConMas.ImageDb.TopReport TopReportData
        {
            // Auto-implemented and replaceable at any time. Assigning a different record redirects
            // every delegating property below to it at once. The list fields, the device code, the
            // numbering rules and the cached edge-OCR list are not part of the record, so they
            // keep their current contents.
            get;
            set;
        }

        /// <summary>
        /// TOPレポートのID
        /// </summary>
        public int TopId
        {
            // This is the pattern for every delegating property: read and write the wrapped record
            // directly, with no local copy. A write is therefore visible to anyone else holding
            // the same record. If TopReportData is null, this and every other delegating accessor
            // throws NullReferenceException.
            get { return TopReportData.TopId; }
            set { TopReportData.TopId = value; }
        }

        /// <summary>
        /// TOPレポートコピーのID
        /// </summary>
        public int TopIdCopy
        {
            // Stored independently of TopId; this class enforces no relation between the two IDs.
            get { return TopReportData.TopIdCopy; }
            set { TopReportData.TopIdCopy = value; }
        }

        /// <summary>
        /// TOPレポートの名称
        /// </summary>
        public string TopName
        {
            // Passed through as is, with no trimming, null check or length limit applied here.
            get { return TopReportData.TopName; }
            set { TopReportData.TopName = value; }
        }

        /// <summary>
        /// ソート用レポートかどうか
        /// </summary>
        public int IsSortReport
        {
            // Held as an int rather than a bool, so whatever value the record holds comes back
            // unchanged; this class gives no meaning to particular values.
            get { return TopReportData.IsSortReport; }
            set { TopReportData.IsSortReport = value; }
        }

        /// <summary>
        /// 連動した再採番レポートのインデックス番号を表示するかどうか
        /// </summary>
        public int NotDisplayRenumberedIndex
        {
            get { return TopReportData.NotDisplayRenumberedIndex; }
            set { TopReportData.NotDisplayRenumberedIndex = value; }
        }

        /// <summary>
        /// TOPレポートの種類
        /// </summary>
        public ReportType ReportType
        {
            // The enum value is passed through without a range check, so an undefined numeric
            // value stored in the record is returned as it is.
            get { return TopReportData.ReportType; }
            set { TopReportData.ReportType = value; }
        }

        /// <summary>
        /// TOPレポートのシートの合計数
        /// </summary>
        public int SheetCount
        {
            // Stored on the wrapped record and not computed from Sheets. It can differ from
            // Sheets.Count unless the code that fills both keeps them in step.
            get { return TopReportData.SheetCount; }
            set { TopReportData.SheetCount = value; }
        }

        /// <summary>
        //  自動生成しているかどうか
        /// </summary>
        public int AutoGen
        {
            // AutoGen and AutoSelectGen are separate fields of the record. Nothing in this class
            // keeps them from both being set at once.
            get { return TopReportData.AutoGen; }
            set { TopReportData.AutoGen = value; }
        }

        /// <summary>
        //  自動選択生成しているかどうか
        /// </summary>
        public int AutoSelectGen
        {
            get { return TopReportData.AutoSelectGen; }
            set { TopReportData.AutoSelectGen = value; }
        }

        /// <summary>
        /// モバイルでの編集を許可しているかどうか
        /// </summary>
        public int MobileSave
        {
            // MobileSave and MobileReportSave are separate settings. Changing one here never
            // changes the other.
            get { return TopReportData.MobileSave; }
            set { TopReportData.MobileSave = value; }
        }

        /// <summary>
        /// 原寸大で表示するかどうか
        /// </summary>
        public int PicOriginalResolution
        {
            // The four image-display values that start here are stored independently. This class
            // does not tie PicImageSize or WholeImageSize to PicOriginalResolution or
            // IsOriginalWhole.
            get { return TopReportData.PicOriginalResolution; }
            set { TopReportData.PicOriginalResolution = value; }
        }

        /// <summary>
        /// 編集速度向上のためにレポートの画像を縮小するかどうか
        /// </summary>
        public int PicImageSize
        {
            get { return TopReportData.PicImageSize; }
            set { TopReportData.PicImageSize = value; }
        }

        /// <summary>
        /// フル画面で表示するかどうか
        /// </summary>
        public int IsOriginalWhole
        {
            get { return TopReportData.IsOriginalWhole; }
            set { TopReportData.IsOriginalWhole = value; }
        }

        /// <summary>
        /// フル画面で表示する場合の画像縮小率
        /// </summary>
        public int WholeImageSize
        {
            // Kept even when IsOriginalWhole is off; no setter here clears or adjusts it.
            get { return TopReportData.WholeImageSize; }
            set { TopReportData.WholeImageSize = value; }
        }

        /// <summary>
        /// 投函振込用紙、受領通知書のイメージ保存機能の設定
        /// </summary>
        public int SaveIndividuallyImage
        {
            get { return TopReportData.SaveIndividuallyImage; }
            set { TopReportData.SaveIndividuallyImage = value; }
        }

        /// <summary>
        /// モバイルでの編集時にレポートオリジナルをダウンするかどうか
        /// </summary>
        public int MobileReportSave
        {
            get { return TopReportData.MobileReportSave; }
            set { TopReportData.MobileReportSave = value; }
        }

        /// <summary>
        // 生体入力および追加情報を行うかどうか
        /// </summary>
        public int UseBiometrics
        {
            // UseBiometrics and UseIdentification are independent flags on the record, with no
            // dependency enforced between them here.
            get { return TopReportData.UseBiometrics; }
            set { TopReportData.UseBiometrics = value; }
        }

        /// <summary>
        // 本人生体入力利用、本人確認入力を行うかどうか
        /// </summary>
        public int UseIdentification
        {
            get { return TopReportData.UseIdentification; }
            set { TopReportData.UseIdentification = value; }
        }

        /// <summary>
        // 記入者本人を保管するレポートかどうか
        /// </summary>
        public int SafeKeeping
        {
            get { return TopReportData.SafeKeeping; }
            set { TopReportData.SafeKeeping = value; }
        }

        /// <summary>
        // 備考の通信携帯以降の編集を許可するかどうか
        /// </summary>
        public int RemarksEditable
        {
            // RemarksEditable and RemarksClearCooperation are stored separately, so a clear
            // setting can remain while editing is switched off.
            get { return TopReportData.RemarksEditable; }
            set { TopReportData.RemarksEditable = value; }
        }

        /// <summary>
        // 備考の通信携帯入力後にクリア行為を許可するかどうか
        /// </summary>
        public int RemarksClearCooperation
        {
            get { return TopReportData.RemarksClearCooperation; }
            set { TopReportData.RemarksClearCooperation = value; }
        }

        /// <summary>
        // ロックモード
        /// </summary>
        public int LockMode
        {
            // An int mode value is passed through unchanged; its allowed range is not checked in
            // this class.
            get { return TopReportData.LockMode; }
            set { TopReportData.LockMode = value; }
        }

        /// <summary>
        /// レポートイメージを添付ファイルとしてメール送信して良いかどうか
        /// </summary>
        public int CanSendMailAsAttachment
        {
            get { return TopReportData.CanSendMailAsAttachment; }
            set { TopReportData.CanSendMailAsAttachment = value; }
        }

        /// <summary>
        /// PDF化して表示して良いかどうか
        /// </summary>
        public int CanOpenAsPdf
        {
            get { return TopReportData.CanOpenAsPdf; }
            set { TopReportData.CanOpenAsPdf = value; }
        }

        /// <summary>
        // 途中保存した原稿の再オープン時のブレ補正をスキップするかどうか
        /// </summary>
        public int SaveToServerReopen
        {
            get { return TopReportData.SaveToServerReopen; }
            set { TopReportData.SaveToServerReopen = value; }
        }

        /// <summary>
        /// カメラで撮影した画像をモバイルローカルに保存するかどうか
        /// </summary>
        public int SaveLocalCameraImage
        {
            get { return TopReportData.SaveLocalCameraImage; }
            set { TopReportData.SaveLocalCameraImage = value; }
        }

        /// <summary>
        /// トレース出力を許可するかどうか
        /// </summary>
        public int TrailOutput
        {
            get { return TopReportData.TrailOutput; }
            set { TopReportData.TrailOutput = value; }
        }

        /// <summary>
        // TOP版の操作
        // 連動テーブル編集
        /// <summary>
        public int CooperationTable
        {
            get { return TopReportData.CooperationTable; }
            set { TopReportData.CooperationTable = value; }
        }

        /// <summary>
        /// 必須チェックモード
        /// </summary>
        public int RequiredCheckMode
        {
            // RequiredCheckMode, RequiredSaveMode and RequiredCheckPrint are three separate
            // fields. Setting one here does not change the others.
            get { return TopReportData.RequiredCheckMode; }
            set { TopReportData.RequiredCheckMode = value; }
        }

        /// <summary>
        /// 必須入力チェックでOK以外でも保存を実行するかどうか
        /// </summary>
        public int RequiredSaveMode
        {
            get { return TopReportData.RequiredSaveMode; }
            set { TopReportData.RequiredSaveMode = value; }
        }

        /// <summary>
        /// 印刷時に必須入力チェックを行うかどうか
        /// </summary>
        public int RequiredCheckPrint
        {
            get { return TopReportData.RequiredCheckPrint; }
            set { TopReportData.RequiredCheckPrint = value; }
        }

        /// <summary>
        /// 最小編集サイズ（これ以下だと編集パレット非表示）
        /// </summary>
        public int MinimumEditSize
        {
            get { return TopReportData.MinimumEditSize; }
            set { TopReportData.MinimumEditSize = value; }
        }

        /// <summary>
        /// ソート用レポートを作成出来るかどうか
        /// </summary>
        public int FinishCreateSortedReport
        {
            get { return TopReportData.FinishCreateSortedReport; }
            set { TopReportData.FinishCreateSortedReport = value; }
        }

        /// <summary>
        /// レポート複写を許可するかどうか
        /// </summary>
        public int UseReportCopy
        {
            get { return TopReportData.UseReportCopy; }
            set { TopReportData.UseReportCopy = value; }
        }

        /// <summary>
        /// レポート複写タイプ
        /// </summary>
        public int ReportCopyType
        {
            // Keeps its value even when UseReportCopy is off; nothing here resets it.
            get { return TopReportData.ReportCopyType; }
            set { TopReportData.ReportCopyType = value; }
        }

        /// <summary>
        /// 編集／登録権限
        /// </summary>
        public int MobileEditType
        {
            // Passed through as a plain int; any meaning of individual values is outside this
            // class.
            get { return TopReportData.MobileEditType; }
            set { TopReportData.MobileEditType = value; }
        }

        /// <summary>
        /// 通信携帯自動入力時の自動起動を利用するかどうか
        /// </summary>
        public int UseNetworkAutoInputStart
        {
            get { return TopReportData.UseNetworkAutoInputStart; }
            set { TopReportData.UseNetworkAutoInputStart = value; }
        }

        /// <summary>
        /// 申請者ロック機能を利用するかどうか
        /// </summary>
        public int UseApplicantLock
        {
            get { return TopReportData.UseApplicantLock; }
            set { TopReportData.UseApplicantLock = value; }
        }

        /// <summary>
        /// 原稿の再編集禁止機能を利用するかどうか
        /// </summary>
        public int ReEditDisable
        {
            get { return TopReportData.ReEditDisable; }
            set { TopReportData.ReEditDisable = value; }
        }

        /// <summary>
        /// 専有モードを利用するかどうか
        /// </summary>
        public int UseExclusiveMode
        {
            // UseExclusiveMode and UseExclusiveModeManager are stored separately; the manager
            // setting is not cleared when exclusive mode is off.
            get { return TopReportData.UseExclusiveMode; }
            set { TopReportData.UseExclusiveMode = value; }
        }

        /// <summary>
        /// 管理者のみ専有を解除できるのかどうか
        /// </summary>
        public int UseExclusiveModeManager
        {
            get { return TopReportData.UseExclusiveModeManager; }
            set { TopReportData.UseExclusiveModeManager = value; }
        }

        /// <summary>
        /// レチナモードタイプ
        /// </summary>
        public int RetinaMode
        {
            // The int RetinaMode and the string RetinaModeNew are two separate fields of the
            // record. Writing one leaves the other as it was, so callers that use both must set
            // both.
            get { return TopReportData.RetinaMode; }
            set { TopReportData.RetinaMode = value; }
        }

        /// <summary>
        /// レチナモード
        /// </summary>
        public string RetinaModeNew
        {
            get { return TopReportData.RetinaModeNew; }
            set { TopReportData.RetinaModeNew = value; }
        }

        /// <summary>
        /// 演算モード
        /// </summary>
        public int CalculateMode
        {
            // CalculateMode and CalculateModeNew follow the same pattern as the retina pair: an
            // int and a string that are stored apart and never synchronised here.
            get { return TopReportData.CalculateMode; }
            set { TopReportData.CalculateMode = value; }
        }

        /// <summary>
        /// 演算モードの選択値
        /// </summary>
        public string CalculateModeNew
        {
            get { return TopReportData.CalculateModeNew; }
            set { TopReportData.CalculateModeNew = value; }
        }

        /// <summary>
        /// 利用開始時刻
        /// </summary>
        public string UseStartTime
        {
            // The start and end times are kept as strings with no parsing or ordering check, so an
            // end earlier than the start is accepted as is.
            get { return TopReportData.UseStartTime; }
            set { TopReportData.UseStartTime = value; }
        }

        /// <summary>
        /// 利用終了時刻
        /// </summary>
        public string UseEndTime
        {
            get { return TopReportData.UseEndTime; }
            set { TopReportData.UseEndTime = value; }
        }

        /// <summary>
        /// システムキー設定（自由文字列） 種別1
        /// </summary>
        public string SystemKey1
        {
            // The five SystemKey values are independent free-text slots that are passed through
            // unchanged.
            get { return TopReportData.SystemKey1; }
            set { TopReportData.SystemKey1 = value; }
        }

        /// <summary>
        /// システムキー設定（自由文字列） 種別2
        /// </summary>
        public string SystemKey2
        {
            get { return TopReportData.SystemKey2; }
            set { TopReportData.SystemKey2 = value; }
        }

        /// <summary>
        /// システムキー設定（自由文字列） 種別3
        /// </summary>
        public string SystemKey3
        {
            get { return TopReportData.SystemKey3; }
            set { TopReportData.SystemKey3 = value; }
        }

        /// <summary>
        /// システムキー設定（自由文字列） 種別4
        /// </summary>
        public string SystemKey4
        {
            get { return TopReportData.SystemKey4; }
            set { TopReportData.SystemKey4 = value; }
        }

        /// <summary>
        /// システムキー設定（自由文字列） 種別5
        /// </summary>
        public string SystemKey5
        {
            get { return TopReportData.SystemKey5; }
            set { TopReportData.SystemKey5 = value; }
        }

        /// <summary>
        // TOPターミナル OCR記入不要指定機能　チェック方法
        /// </summary>
        public int NoNeedToFillOut
        {
            // The five NoNeedToFillOut settings that start here form one group on the record, but
            // each is stored on its own. This class does not check that they are consistent with
            // one another.
            get { return TopReportData.NoNeedToFillOut; }
            set { TopReportData.NoNeedToFillOut = value; }
        }

        /// <summary>
        // TOPターミナル OCR記入不要指定機能 指定方法
        /// <summary>
        public int NoNeedToFillOutMode
        {
            get { return TopReportData.NoNeedToFillOutMode; }
            set { TopReportData.NoNeedToFillOutMode = value; }
        }

        /// <summary>
        // TOPターミナル OCR記入不要指定機能 クラスタ番号
        /// <summary>
        public int NoNeedToFillOutCluster
        {
            get { return TopReportData.NoNeedToFillOutCluster; }
            set { TopReportData.NoNeedToFillOutCluster = value; }
        }

        /// <summary>
        // TOPターミナル OCR記入不要指定機能 種別
        /// <summary>
        public int NoNeedToFillOutType
        {
            get { return TopReportData.NoNeedToFillOutType; }
            set { TopReportData.NoNeedToFillOutType = value; }
        }

        /// <summary>
        // TOPターミナル OCR記入不要指定機能 指定文字
        /// <summary>
        public string NoNeedToFillOutString
        {
            // The specified text is kept as a raw string, with no trimming or length check here.
            get { return TopReportData.NoNeedToFillOutString; }
            set { TopReportData.NoNeedToFillOutString = value; }
        }

        /// <summary>
        /// 過去入力内容を使うかどうか
        /// </summary>
        public int UseInputHistory
        {
            get { return TopReportData.UseInputHistory; }
            set { TopReportData.UseInputHistory = value; }
        }

        /// <summary>
        /// 入力済みかどうかの判定
        /// </summary>
        public int UseInitInputJudge
        {
            get { return TopReportData.UseInitInputJudge; }
            set { TopReportData.UseInitInputJudge = value; }
        }

        /// <summary>
        /// 前回入力済み原稿のフォント色
        /// </summary>
        public string UseInitInputJudgeFontcolor
        {
            // The font and background colours are stored as strings and are not parsed or checked
            // in this class.
            get { return TopReportData.UseInitInputJudgeFontcolor; }
            set { TopReportData.UseInitInputJudgeFontcolor = value; }
        }

        /// <summary>
        /// 前回入力済み原稿の背景色
        /// </summary>
        public string UseInitInputJudgeBackColor
        {
            get { return TopReportData.UseInitInputJudgeBackColor; }
            set { TopReportData.UseInitInputJudgeBackColor = value; }
        }

        /// <summary>
        /// 変換事由選択機能
        /// </summary>
        public int UseChangeReason
        {
            get { return TopReportData.UseChangeReason; }
            set { TopReportData.UseChangeReason = value; }
        }

        /// <summary>
        // 既存レポートマスタ
        /// <summary>
        public string ExistReportMaster
        {
            get { return TopReportData.ExistReportMaster; }
            set { TopReportData.ExistReportMaster = value; }
        }

        /// <summary>
        /// インデックス設定
        /// </summary>
        public int IndexType
        {
            get { return TopReportData.IndexType; }
            set { TopReportData.IndexType = value; }
        }

        /// <summary>
        /// 音声入力のタイムアウト時間(sec)
        /// </summary>
        public string VoiceInputEndTime
        {
            // Although the documented unit is seconds, the value stays a string here; any numeric
            // conversion happens elsewhere.
            get { return TopReportData.VoiceInputEndTime; }
            set { TopReportData.VoiceInputEndTime = value; }
        }

        /// <summary>
        /// ネットワーク応答時の自動認証
        /// </summary>
        public int NetworkAnswerbackMode
        {
            get { return TopReportData.NetworkAnswerbackMode; }
            set { TopReportData.NetworkAnswerbackMode = value; }
        }

        /// <summary>
        /// 音声ファイルフォーマット
        /// </summary>
        public int AudioRecordingFileFormat
        {
            get { return TopReportData.AudioRecordingFileFormat; }
            set { TopReportData.AudioRecordingFileFormat = value; }
        }

        /// <summary>
        /// 入力文字の表示サイズ調整
        /// </summary>
        public int FontAutoResizingMode
        {
            get { return TopReportData.FontAutoResizingMode; }
            set { TopReportData.FontAutoResizingMode = value; }
        }

        /// <summary>
        /// 参照クラスタのテーブル利用切替
        /// </summary>
        public int UseReferencedCluster
        {
            get { return TopReportData.UseReferencedCluster; }
            set { TopReportData.UseReferencedCluster = value; }
        }

        /// <summary>
        // TOPターミナル 集計出力を許可するかどうか
        /// <summary>
        public int FinishOutput
        {
            // FinishOutput, EditOutput and ExcelOutput are separate permission flags on the
            // record.
            get { return TopReportData.FinishOutput; }
            set { TopReportData.FinishOutput = value; }
        }

        /// <summary>
        // TOPターミナル 訂正明細出力を許可するかどうか
        /// <summary>
        public int EditOutput
        {
            get { return TopReportData.EditOutput; }
            set { TopReportData.EditOutput = value; }
        }

        /// <summary>
        // TOPターミナル エクセル出力を許可するかどうか
        /// <summary>
        public int ExcelOutput
        {
            get { return TopReportData.ExcelOutput; }
            set { TopReportData.ExcelOutput = value; }
        }

        /// <summary>
        /// 参照レポート
        /// </summary>
        public int ReadOnly
        {
            // ReadOnly and Locked are independent ints; nothing here forces one when the other is
            // set.
            get { return TopReportData.ReadOnly; }
            set { TopReportData.ReadOnly = value; }
        }

        /// <summary>
        /// ロックレポート
        /// </summary>
        public int Locked
        {
            get { return TopReportData.Locked; }
            set { TopReportData.Locked = value; }
        }

        /// <summary>
        /// 編集状態
        /// </summary>
        public int EditStatus
        {
            get { return TopReportData.EditStatus; }
            set { TopReportData.EditStatus = value; }
        }

        /// <summary>
        /// 公開状態
        /// </summary>
        public int PublicStatus
        {
            get { return TopReportData.PublicStatus; }
            set { TopReportData.PublicStatus = value; }
        }

        /// <summary>
        /// 定義ファイルの種別
        /// </summary>
        public string DefinitionFileType
        {
            // The definition file type, name and content are three separate strings. Setting the
            // content does not update the name or the type.
            get { return TopReportData.DefinitionFileType; }
            set { TopReportData.DefinitionFileType = value; }
        }

        /// <summary>
        /// 定義ファイルの名称
        /// </summary>
        public string DefinitionFileName
        {
            get { return TopReportData.DefinitionFileName; }
            set { TopReportData.DefinitionFileName = value; }
        }

        /// <summary>
        /// 定義ファイル
        /// </summary>
        public string DefinitionFileValue
        {
            get { return TopReportData.DefinitionFileValue; }
            set { TopReportData.DefinitionFileValue = value; }
        }

        /// <summary>
        /// 背景画像
        /// </summary>
        public BitmapImage BackGroundIamge
        {
            // A WPF BitmapImage is a DispatcherObject, so an instance that is not frozen may only
            // be used on the thread that created it. That rule applies to this image and to
            // Thumbnail.
            get { return TopReportData.BackGroundIamge; }
            set { TopReportData.BackGroundIamge = value; }
        }

        /// <summary>
        /// サムネール画像
        /// </summary>
        public BitmapImage Thumbnail
        {
            get { return TopReportData.Thumbnail; }
            set { TopReportData.Thumbnail = value; }
        }

        /// <summary>
        /// 備考の名前
        /// </summary>
        public string[] RemarksName
        {
            // RemarksName and RemarksValue are stored as two separate arrays. Nothing in this
            // class keeps their lengths matched or checks that they are non-null.
            get { return TopReportData.RemarksName; }
            set { TopReportData.RemarksName = value; }
        }

        /// <summary>
        /// 備考の値
        /// </summary>
        public string[] RemarksValue
        {
            get { return TopReportData.RemarksValue; }
            set { TopReportData.RemarksValue = value; }
        }

        /// <summary>
        /// 編集通知先
        /// </summary>
        public string EditMail
        {
            // The notification targets are plain strings passed through without checking their
            // format.
            get { return TopReportData.EditMail; }
            set { TopReportData.EditMail = value; }
        }

        /// <summary>
        /// 入力完了通知先
        /// </summary>
        public string CompleteMail
        {
            get { return TopReportData.CompleteMail; }
            set { TopReportData.CompleteMail = value; }
        }

        /// <summary>
        /// 登録日時
        /// </summary>
        public string RegistTime
        {
            // Registration and update times are kept as strings; this class does no parsing or
            // time-zone handling.
            get { return TopReportData.RegistTime; }
            set { TopReportData.RegistTime = value; }
        }

        /// <summary>
        /// 登録者
        /// </summary>
        public string RegistUser
        {
            get { return TopReportData.RegistUser; }
            set { TopReportData.RegistUser = value; }
        }

        /// <summary>
        /// 登録者名
        /// </summary>
        public string RegistUserName
        {
            get { return TopReportData.RegistUserName; }
            set { TopReportData.RegistUserName = value; }
        }

        /// <summary>
        /// 更新日時
        /// </summary>
        public string UpdatedTime
        {
            get { return TopReportData.UpdatedTime; }
            set { TopReportData.UpdatedTime = value; }
        }

        /// <summary>
        /// 更新者
        /// </summary>
        public string UpdateUser
        {
            get { return TopReportData.UpdateUser; }
            set { TopReportData.UpdateUser = value; }
        }

        /// <summary>
        /// 更新者名
        /// </summary>
        public string UpdateUserName
        {
            get { return TopReportData.UpdateUserName; }
            set { TopReportData.UpdateUserName = value; }
        }

        /// <summary>
        // 名称編集可
        /// </summary>
        public int NameEditable
        {
            // NameEditable and NameRegenerate are stored independently on the record.
            get { return TopReportData.NameEditable; }
            set { TopReportData.NameEditable = value; }
        }

        /// <summary>
        // 名称再生成
        /// <summary>
        public int NameRegenerate
        {
            get { return TopReportData.NameRegenerate; }
            set { TopReportData.NameRegenerate = value; }
        }

        /// <summary>
        /// サーババージョン
        /// </summary>
        public string ServerVersion
        {
            get { return TopReportData.ServerVersion; }
            set { TopReportData.ServerVersion = value; }
        }

        /// <summary>
        //メニュー（操作）の表示制御
        //メニュー（途中保存）
        /// <summary>
        public int Menu_localSave
        {
            // Each menu visibility flag maps to its own field on the record, so one menu entry can
            // be switched without affecting the others.
            get { return TopReportData.Menu_localSave; }
            set { TopReportData.Menu_localSave = value; }
        }

        /// <summary>
        /// This continuation variant is a separate field from Menu_localSave; the two can hold
        /// different values.
        /// </summary>
        public int Menu_continuationSave
        {
            get { return TopReportData.Menu_continuationSave; }
            set { TopReportData.Menu_continuationSave = value; }
        }

        /// <summary>
        //メニュー（サーバ保存）
        /// <summary>
        public int Menu_serverSave
        {
            get { return TopReportData.Menu_serverSave; }
            set { TopReportData.Menu_serverSave = value; }
        }

        /// <summary>
        //メニュー（完了）
        /// <summary>
        public int Menu_finishSave
        {
            get { return TopReportData.Menu_finishSave; }
            set { TopReportData.Menu_finishSave = value; }
        }

        /// <summary>
        /// Independent of Menu_serverSave, even though both relate to server saving.
        /// </summary>
        public int Menu_continuationServerSave
        {
            get { return TopReportData.Menu_continuationServerSave; }
            set { TopReportData.Menu_continuationServerSave = value; }
        }

        /// <summary>
        /// Independent of Menu_finishSave; setting one leaves the other unchanged.
        /// </summary>
        public int Menu_continuationFinishSave
        {
            get { return TopReportData.Menu_continuationFinishSave; }
            set { TopReportData.Menu_continuationFinishSave = value; }
        }

        /// <summary>
        //メニュー（通知）
        //メニュー（画像通知）
        /// <summary>
        public int Menu_mailImage
        {
            get { return TopReportData.Menu_mailImage; }
            set { TopReportData.Menu_mailImage = value; }
        }

        /// <summary>
        //メニュー（PDF通知）
        /// <summary>
        public int Menu_mailPdf
        {
            get { return TopReportData.Menu_mailPdf; }
            set { TopReportData.Menu_mailPdf = value; }
        }

        /// <summary>
        //メニュー（アプリケーション起動）
        /// <summary>
        public int Menu_openApp
        {
            get { return TopReportData.Menu_openApp; }
            set { TopReportData.Menu_openApp = value; }
        }

        /// <summary>
        //メニュー（印刷）
        /// <summary>
        public int Menu_print
        {
            get { return TopReportData.Menu_print; }
            set { TopReportData.Menu_print = value; }
        }

        /// <summary>
        /// Stored separately from Menu_print, so receipt printing can be shown or hidden on its
        /// own.
        /// </summary>
        public int Menu_printReceipt
        {
            get { return TopReportData.Menu_printReceipt; }
            set { TopReportData.Menu_printReceipt = value; }
        }

        /// <summary>
        //メニュー（その他　PDF出力）
        /// <summary>
        public int Menu_savePdf
        {
            get { return TopReportData.Menu_savePdf; }
            set { TopReportData.Menu_savePdf = value; }
        }

        /// <summary>
        //メニュー（その他　Excel出力）
        /// <summary>
        public int Menu_saveExcel
        {
            get { return TopReportData.Menu_saveExcel; }
            set { TopReportData.Menu_saveExcel = value; }
        }

        /// <summary>
        // 原稿のタイプ
        /// <summary>
        public int WorkReportType
        {
            get { return TopReportData.WorkReportType; }
            set { TopReportData.WorkReportType = value; }
        }

        /// <summary>
        /// 日報クラスタ番号
        /// </summary>
        public string DailyReportCluster
        {
            // The cluster number and the table number are held as strings and are not parsed into
            // numbers here.
            get { return TopReportData.DailyReportCluster; }
            set { TopReportData.DailyReportCluster = value; }
        }

        /// <summary>
        /// 表No
        /// </summary>
        public string WorkReportTableNo
        {
            get { return TopReportData.WorkReportTableNo; }
            set { TopReportData.WorkReportTableNo = value; }
        }

        /// <summary>
        /// テーブル情報
        /// </summary>
        public List<TableData> Tables
        {
            // Backed by a field of this class rather than by the record, so replacing
            // TopReportData leaves the tables in place. The list starts empty, but the setter also
            // accepts null.
            get { return tables; }
            set { tables = value; }
        }

        /// <summary>
        /// Scanditクラスタ情報
        /// </summary>
        public List<ScanditClusterData> ScanditClusters
        {
            get { return scanditClusters; }
            set { scanditClusters = value; }
        }

        /// <summary>
        /// クラスタ情報
        /// </summary>
        public List<ClusterLabel> Labels
        {
            // Like Tables, this list belongs to this object, starts empty, and can be replaced or
            // set to null through the setter.
            get { return labels; }
            set { labels = value; }
        }

        /// <summary>
        /// シート情報
        /// </summary>
        public List<BlankReport> Sheets
        {
            // The source for EdgeOCRClusters. Once that list has been derived and is non-empty,
            // later changes to Sheets or to its clusters are not reflected until EdgeOCRClusters
            // is set to null or to an empty list.
            get { return sheets; }
            set { sheets = value; }
        }

        /// <summary>
        /// 機器コード情報
        /// </summary>
        public DividedDeviceCode DividedDeviceCode
        {
            // Starts as a fresh DividedDeviceCode instance created by the field initializer, so it
            // is non-null unless a caller assigns null.
            get { return dividedDeviceCode; }
            set { dividedDeviceCode = value; }
        }

        /// <summary>
        /// 名称パーツ
        /// </summary>
        public List<NameParts> NameParts
        {
            get { return nameParts; }
            set { nameParts = value; }
        }

        /// <summary>
        /// 自動採番
        /// </summary>
        public AutoNumbering AutoNumbering
        {
            // Reads and writes the public field autoNumbering. The property and the field are the
            // same storage, so a change made through either one is seen through both.
            get { return autoNumbering; }
            set { autoNumbering = value; }
        }

        /// <summary>
        /// 仕訳帳定義のTOPID
        /// </summary>
		public string JournalizingDefTopId
        {
            // Passed through as a string, with no lookup or check that the referenced template
            // exists.
            get { return TopReportData.JournalizingDefTopId; }
            set { TopReportData.JournalizingDefTopId = value; }
        }

        /// <summary>
        /// PIN 連携で選択を行うクラスタ名
        /// </summary>
		public string PinCooperationSelectCluster
        {
            get { return TopReportData.PinCooperationSelectCluster; }
            set { TopReportData.PinCooperationSelectCluster = value; }
        }

        /// <summary>
        /// 編集可能なエッジOCRクラスタ リスト
        /// </summary>
		public List<EdgeOCRCluster> EdgeOCRClusters
        {
            get
            {
                // The cache is reused only when it holds at least one entry. A null or empty list
                // triggers a new derivation, so while Sheets contains no edge-OCR clusters the
                // query runs again on every read.
                if (_edgeOCRClusters == null || !_edgeOCRClusters.Any())
                {
                    // Flattens the clusters of all sheets in order, keeps only those whose
                    // ClusterType is EdgeOCR, and maps each one to a new entry. For
                    // example, clusters with SheetNo 0 and Index 3, and SheetNo 1 and Index 0,
                    // give the entries (SheetNo 1, ClusterIndex 3) and (SheetNo 2, ClusterIndex
                    // 0). ToList materialises the result as a snapshot.
                    _edgeOCRClusters = Sheets.SelectMany(sheet => { return sheet.Clusters; })
                        .Where((cluster) => { return cluster.ClusterType == ClusterType.EdgeOCR; })
                        .Select((cluster) =>
                        {
                            // Each derivation creates new objects with only SheetNo and
                            // ClusterIndex filled in. Any other EdgeOCRCluster members keep their
                            // default values, and edits made to an earlier list are lost when the
                            // list is rebuilt.
                            return new EdgeOCRCluster()
                            {
                                SheetNo = cluster.SheetNo + 1,
                                ClusterIndex = cluster.Index,
                            };
                        }).ToList();
                }

                // Returns the cached list itself, not a copy, so items a caller adds or changes
                // are kept and shape what later reads return.
                return _edgeOCRClusters;
            }
            // Replaces the cache directly. Setting null or an empty list makes the next read
            // derive the list again from Sheets.
            set { _edgeOCRClusters = value; }
        }

        /// <summary>
        /// エッジOCRクラスタ リスト
        /// </summary>
        private List<EdgeOCRCluster> _edgeOCRClusters;

        /// <summary>
        /// TOPレポートデータを初期化する
        /// </summary>
        public TopReport(LibConMas.ImageDb.TopReport topReport)
        {
            // Keeps the reference that was passed in, so every write through this wrapper changes
            // that same record. If null is passed, every delegating property throws
            // NullReferenceException until TopReportData is set.
            TopReportData = topReport;
        }

        /// <summary>
        /// TOPレポートデータを初期化する
        /// </summary>
        public TopReport()
        {
            // Starts from a new, empty record. The field initializers have already run before this
            // body, so the lists, the device code and the numbering rules are non-null with either
            // constructor.
            TopReportData = new LibConMas.ImageDb.TopReport();
        }

        /// <summary>
        /// テーブル情報
        /// </summary>
        private List<TableData> tables = new List<TableData>();

        /// <summary>
        /// Scanditクラスタ情報
        /// </summary>
        private List<ScanditClusterData> scanditClusters = new List<ScanditClusterData>();

        /// <summary>
        /// クラスタ情報
        /// </summary>
        private List<ClusterLabel> labels = new List<ClusterLabel>();

        /// <summary>
        /// シート情報
        /// </summary>
        private List<BlankReport> sheets = new List<BlankReport>();

        /// <summary>
        /// 機器コード情報
        /// </summary>
        private DividedDeviceCode dividedDeviceCode = new DividedDeviceCode();

        /// <summary>
        /// 名称パーツ
        /// </summary>
        private List<NameParts> nameParts = new List<NameParts>();

        /// <summary>
        /// 自動採番
        /// </summary>
        public AutoNumbering autoNumbering = new AutoNumbering();
    }
}

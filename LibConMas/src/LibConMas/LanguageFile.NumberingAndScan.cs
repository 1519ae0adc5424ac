/*
 * Keeps the display texts for one language as plain string properties, one per button, label,
 * check box, radio button, menu item, grid value or message: the answer-back and word lists, the
 * voice grid's weekday and month-period values, automatic numbering and its reset schedule, the
 * delay report tab, barcode scanning, the template tab and the login screen. Every property reads
 * and writes only its own camelCase backing field, with no check, conversion or fallback, so
 * reading a property returns exactly the last value assigned to it. No property touches another's
 * field, so texts can be filled in any order. Switching language means assigning each property
 * again, because the fields are the only state.
 */
using System.Windows;

namespace LibConMas
{
    /// <summary>
    /// 言語種別
    /// </summary>
    public partial class LanguageFile
    {
        /// <summary>
        /// 読込ボタン押下メッセージ
        /// </summary>
        public string BtnSearchCheck
        {
            // Returns the stored text unchanged. Nothing is computed or looked up, so reading this
            // before any assignment gives whatever the field held when the instance was created,
            // not a fallback message.
            get
            {
                // Reads the field directly, so every caller holding this same instance sees the
                // same text. No lock guards the field. A string reference is written atomically,
                // so a reader on another thread sees either the old text or the new one, never a
                // mix of the two.
                return btnSearchCheck;
            }
            // Stores the given value as it is, with no null, empty or length check. For example,
            // assigning "Load" makes the getter return "Load", and assigning null makes it return
            // null, so callers that format or measure this text must handle null themselves.
            set
            {
                // The this. qualifier only names the same field the getter reads. The shorter
                // properties written with => accessors behave exactly the same way: one read and
                // one write of their own field.
                this.btnSearchCheck = value;
            }
        }

        /// <summary>
        /// 対応表作成に戻る
        /// </summary>
        public string BtnCreateAnswerBack
        {
            // Returns the text for the button that goes back to creating the answer-back table.
            // Its value does not depend on any other property; it changes only when this
            // property's own setter runs.
            get
            {
                // A plain field read, so calling it repeatedly always gives the same string until
                // the setter below runs again.
                return btnCreateAnswerBack;
            }
            // Replaces only btnCreateAnswerBack. CbxInputAnswerBackAllCheck carries the same
            // Japanese summary, but it has its own field. Assigning "Back" here leaves that check
            // box's text as it was, so each of the two must be set separately.
            set
            {
                // Overwrites the earlier text with no notice to anything else. Any screen element
                // that already copied the old string keeps showing the old one until it reads this
                // property again.
                this.btnCreateAnswerBack = value;
            }
        }

        /// <summary>
        /// 音声認識用辞書クリア
        /// </summary>
        public string BtnClearGrammar
        {
            // Returns the caption for clearing the speech-recognition dictionary. It is only text:
            // reading it never clears anything.
            get
            {
                // Returns the field as stored. An empty string assigned earlier comes back as an
                // empty string, not as a default caption.
                return btnClearGrammar;
            }
            // Setting this caption performs no clearing of the dictionary. The accessor only
            // records the words that a button shows.
            set
            {
                // Last write wins. If the same caption is assigned twice, for example "Clear" and
                // then "Reset", the getter returns "Reset".
                this.btnClearGrammar = value;
            }
        }

        /// <summary>
        /// 対応表作成に戻る
        /// </summary>
        public string CbxInputAnswerBackAllCheck
        {
            // Returns the check-box text kept in cbxInputAnswerBackAllCheck. Its summary reads the
            // same as BtnCreateAnswerBack's, but the two values are stored and returned
            // independently.
            get
            {
                // No fallback to BtnCreateAnswerBack or CbxAllCheck. If this field was never
                // assigned, the read gives the field's own initial value even when those other
                // texts are set.
                return cbxInputAnswerBackAllCheck;
            }
            // Stores the text for this check box alone. The other all-check texts, CbxAllCheck and
            // CbxAllCheckJudgmentRepeating, each have their own field and are not touched here.
            set
            {
                // The value is stored by reference with no trimming. Leading or trailing spaces in
                // the assigned string therefore come back unchanged from the getter.
                this.cbxInputAnswerBackAllCheck = value;
            }
        }

        /// <summary>
        /// 全チェック
        /// </summary>
        public string CbxAllCheck
        {
            // Returns the general all-check text. It is separate from the answer-back and
            // repeating-setting all-check texts, so each can be worded differently in the same
            // language.
            get
            {
                // Direct field read with no side effect, so reading it during layout or data
                // binding costs nothing beyond returning the reference.
                return cbxAllCheck;
            }
            // Assigning here affects only cbxAllCheck. Setting it to "Select all" does not change
            // CbxInputAnswerBackAllCheck or CbxAllCheckJudgmentRepeating.
            set
            {
                // Null is accepted and kept. A later read returns null, not an empty string.
                this.cbxAllCheck = value;
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        public string MenuItemAddWordsCopy
        {
            // Returns the copy menu text for the word-list grid. MenuItemAnswerBackCopy has the
            // same Japanese summary but is a separate value.
            get
            {
                // Reads menuItemAddWordsCopy only. It never falls back to the answer-back copy
                // text, even when this one is null.
                return menuItemAddWordsCopy;
            }
            // Stores the word-list copy text. The copy command itself is not here; this only sets
            // what the menu item shows.
            set
            {
                // Because the copy texts use two fields, setting "Copy" here while
                // MenuItemAnswerBackCopy still holds an older string leaves the two menus showing
                // different words.
                this.menuItemAddWordsCopy = value;
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        public string MenuItemAnswerBackCopy
        {
            // Returns the copy menu text for the answer-back grid, stored apart from the word-list
            // copy text.
            get
            {
                // Plain read of menuItemAnswerBackCopy, with no dependency on any other field of
                // this class.
                return menuItemAnswerBackCopy;
            }
            // Sets only the answer-back copy text. To change both copy menus together, assign this
            // property and MenuItemAddWordsCopy one after the other; their order does not matter.
            set
            {
                // No validation or notification follows the assignment. The new text appears only
                // where code reads this property afterwards.
                this.menuItemAnswerBackCopy = value;
            }
        }

        /// <summary>
        /// 上書き貼付け
        /// </summary>
        public string MenuItemAddWordsOverwritePaste
        {
            // Returns the overwrite-paste menu text for the word-list grid. The matching
            // answer-back text lives in MenuItemAnswerBackOverwritePaste, and the append-paste
            // text lives in MenuItemAddWordsPostscriptPaste.
            get
            {
                // Reads menuItemAddWordsOverwritePaste as stored. An empty string gives an empty
                // menu caption, not the append-paste wording.
                return menuItemAddWordsOverwritePaste;
            }
            // Stores the overwrite-paste caption for the word list only. It holds no paste mode or
            // flag, so choosing between overwrite and append is never decided by this value.
            set
            {
                // Each assignment fully replaces the previous string, so nothing is appended.
                // Assigning "Paste (overwrite)" after "Overwrite" leaves only "Paste (overwrite)".
                this.menuItemAddWordsOverwritePaste = value;
            }
        }

        /// <summary>
        /// 追記貼付け
        /// </summary>
        public string MenuItemAddWordsPostscriptPaste { get => menuItemAddWordsPostscriptPaste; set => menuItemAddWordsPostscriptPaste = value; }

        /// <summary>
        /// 上書き貼付け
        /// </summary>
        public string MenuItemAnswerBackOverwritePaste { get => menuItemAnswerBackOverwritePaste; set => menuItemAnswerBackOverwritePaste = value; }

        /// <summary>
        /// 日
        /// </summary>
        public string XamDataGridVoice1 { get => xamDataGridVoice1; set => xamDataGridVoice1 = value; }

        /// <summary>
        /// 日
        /// </summary>
        public string XamDataGridVoice2 { get => xamDataGridVoice2; set => xamDataGridVoice2 = value; }

        /// <summary>
        /// 月
        /// </summary>
        public string XamDataGridVoice3 { get => xamDataGridVoice3; set => xamDataGridVoice3 = value; }

        /// <summary>
        /// 火
        /// </summary>
        public string XamDataGridVoice4 { get => xamDataGridVoice4; set => xamDataGridVoice4 = value; }

        /// <summary>
        /// 水
        /// </summary>
        public string XamDataGridVoice5 { get => xamDataGridVoice5; set => xamDataGridVoice5 = value; }

        /// <summary>
        /// 木
        /// </summary>
        public string XamDataGridVoice6 { get => xamDataGridVoice6; set => xamDataGridVoice6 = value; }

        /// <summary>
        /// 金
        /// </summary>
        public string XamDataGridVoice7 { get => xamDataGridVoice7; set => xamDataGridVoice7 = value; }

        /// <summary>
        /// 土
        /// </summary>
        public string XamDataGridVoice8 { get => xamDataGridVoice8; set => xamDataGridVoice8 = value; }

        /// <summary>
        /// 上旬
        /// </summary>
        public string XamDataGridVoice9 { get => xamDataGridVoice9; set => xamDataGridVoice9 = value; }

        /// <summary>
        /// 中旬
        /// </summary>
        public string XamDataGridVoice10 { get => xamDataGridVoice10; set => xamDataGridVoice10 = value; }

        /// <summary>
        /// 下旬
        /// </summary>
        public string XamDataGridVoice11 { get => xamDataGridVoice11; set => xamDataGridVoice11 = value; }

        /// <summary>
        /// 月初
        /// </summary>
        public string XamDataGridVoice12 { get => xamDataGridVoice12; set => xamDataGridVoice12 = value; }

        /// <summary>
        /// 月中
        /// </summary>
        public string XamDataGridVoice13 { get => xamDataGridVoice13; set => xamDataGridVoice13 = value; }

        /// <summary>
        /// 月末
        /// </summary>
        public string XamDataGridVoice14 { get => xamDataGridVoice14; set => xamDataGridVoice14 = value; }

        /// <summary>
        /// 月末2
        /// </summary>
        public string XamDataGridVoice15 { get => xamDataGridVoice15; set => xamDataGridVoice15 = value; }

        /// <summary>
        /// データ順のデータを移動
        /// </summary>
        public string LblAddWordMoveClusters { get => lblAddWordMoveClusters; set => lblAddWordMoveClusters = value; }

        /// <summary>
        /// 登録
        /// </summary>
        public string BtnSaveMoveClusterWords { get => btnSaveMoveClusterWords; set => btnSaveMoveClusterWords = value; }

        /// <summary>
        /// 閉じる
        /// </summary>
        public string BtnCloseMoveClusterWords { get => btnCloseMoveClusterWords; set => btnCloseMoveClusterWords = value; }

        /// <summary>
        /// 共通定義名称キー1
        /// </summary>
        public string CommonGrammarKey1 { get => commonGrammarKey1; set => commonGrammarKey1 = value; }

        /// <summary>
        /// 共通定義名称キー2
        /// </summary>
        public string CommonGrammarKey2 { get => commonGrammarKey2; set => commonGrammarKey2 = value; }

        /// <summary>
        /// 共通定義名称キー3
        /// </summary>
        public string CommonGrammarKey3 { get => commonGrammarKey3; set => commonGrammarKey3 = value; }

        /// <summary>
        /// 共通定義名称キー4
        /// </summary>
        public string CommonGrammarKey4 { get => commonGrammarKey4; set => commonGrammarKey4 = value; }

        /// <summary>
        /// 共通定義名称キー5
        /// </summary>
        public string CommonGrammarKey5 { get => commonGrammarKey5; set => commonGrammarKey5 = value; }

        /// <summary>
        /// 自動採番
        /// </summary>
        public string TabItemAutoNumbering { get => tabItemAutoNumbering; set => tabItemAutoNumbering = value; }

        /// <summary>
        /// 自動採番
        /// </summary>
        public string LblAutoNumbering { get => lblAutoNumbering; set => lblAutoNumbering = value; }

        /// <summary>
        /// 初期値
        /// </summary>
        public string LblAutoNumberingStartValue { get => lblAutoNumberingStartValue; set => lblAutoNumberingStartValue = value; }

        /// <summary>
        /// 増加値
        /// </summary>
        public string LblAutoNumberingIncrement { get => lblAutoNumberingIncrement; set => lblAutoNumberingIncrement = value; }

        /// <summary>
        /// 桁数
        /// </summary>
        public string LblAutoNumberingDigit { get => lblAutoNumberingDigit; set => lblAutoNumberingDigit = value; }

        /// <summary>
        /// 桁
        /// </summary>
        public string LblAutoNumberingDigit2 { get => lblAutoNumberingDigit2; set => lblAutoNumberingDigit2 = value; }

        /// <summary>
        /// 桁埋め（0指定）
        /// </summary>
        public string CbxAutoNumberingZeroPadding { get => cbxAutoNumberingZeroPadding; set => cbxAutoNumberingZeroPadding = value; }

        /// <summary>
        /// 採番タイミング
        /// </summary>
        public string LblNumberingTiming { get => lblNumberingTiming; set => lblNumberingTiming = value; }

        /// <summary>
        /// ①登録時
        /// </summary>
        public string ItemNumberingTiming1 { get => itemNumberingTiming1; set => itemNumberingTiming1 = value; }

        /// <summary>
        /// ②実績報告時
        /// </summary>
        public string ItemNumberingTiming2 { get => itemNumberingTiming2; set => itemNumberingTiming2 = value; }

        /// <summary>
        /// ③出力時
        /// </summary>
        public string ItemNumberingTiming3 { get => itemNumberingTiming3; set => itemNumberingTiming3 = value; }

        /// <summary>
        /// テーブルデータ設定画面を表示
        /// </summary>
        public string ButtonTableDataSetting { get => buttonTableDataSetting; set => buttonTableDataSetting = value; }

        /// <summary>
        /// テーブル一覧
        /// </summary>
        public string LblTableList { get => lblTableList; set => lblTableList = value; }

        /// <summary>
        /// テーブル番号
        /// </summary>
        public string LblTableNumber { get => lblTableNumber; set => lblTableNumber = value; }

        /// <summary>
        /// テーブル名
        /// </summary>
        public string LblTableName { get => lblTableName; set => lblTableName = value; }

        /// <summary>
        /// 連係テーブル
        /// </summary>
        public string CbxCooperationTable { get => cbxCooperationTable; set => cbxCooperationTable = value; }

        /// <summary>
        /// カラム名
        /// </summary>
        public string LblColumnName { get => lblColumnName; set => lblColumnName = value; }

        /// <summary>
        /// キー
        /// </summary>
        public string LblColumnKey { get => lblColumnKey; set => lblColumnKey = value; }

        /// <summary>
        /// データ型
        /// </summary>
        public string LblColumnType { get => lblColumnType; set => lblColumnType = value; }

        /// <summary>
        /// NO
        /// </summary>
        public string LblRowName { get => lblRowName; set => lblRowName = value; }

        /// <summary>
        /// 【】
        /// 【】
        /// </summary>
        public string TxtActionClusterDisplay { get => txtActionClusterDisplay; set => txtActionClusterDisplay = value; }

        /// <summary>
        /// TEXT
        /// </summary>
        public string TableTypeText { get => tableTypeText; set => tableTypeText = value; }

        /// <summary>
        /// 数値
        /// </summary>
        public string TableTypeNumeric { get => tableTypeNumeric; set => tableTypeNumeric = value; }

        /// <summary>
        /// 日付
        /// </summary>
        public string TableTypeDate { get => tableTypeDate; set => tableTypeDate = value; }

        /// <summary>
        /// 期間
        /// </summary>
        public string TableTypeInterval { get => tableTypeInterval; set => tableTypeInterval = value; }

        /// <summary>
        /// 対象
        /// </summary>
        public string LblAutoNumberingSet { get => lblAutoNumberingSet; set => lblAutoNumberingSet = value; }

        /// <summary>
        /// 完了からの再度開始時
        /// </summary>
        public string LblNumberingForReeditFromComplete { get => lblNumberingForReeditFromComplete; set => lblNumberingForReeditFromComplete = value; }

        /// <summary>
        /// 未採番
        /// </summary>
        public string RbtnNumberingForReeditFromCompleteOff { get => rbtnNumberingForReeditFromCompleteOff; set => rbtnNumberingForReeditFromCompleteOff = value; }

        /// <summary>
        /// 新たに採番
        /// </summary>
        public string RbtnNumberingForReeditFromCompleteOn { get => rbtnNumberingForReeditFromCompleteOn; set => rbtnNumberingForReeditFromCompleteOn = value; }

        /// <summary>
        /// リセットを利用する
        /// </summary>
        public string CbxAutoNumberingUseReset { get => cbxAutoNumberingUseReset; set => cbxAutoNumberingUseReset = value; }

        /// <summary>
        /// 毎日
        /// </summary>
        public string CbxAutoNumberingEveryDay { get => cbxAutoNumberingEveryDay; set => cbxAutoNumberingEveryDay = value; }

        /// <summary>
        /// 毎週
        /// </summary>
        public string CbxAutoNumberingEveryWeek { get => cbxAutoNumberingEveryWeek; set => cbxAutoNumberingEveryWeek = value; }

        /// <summary>
        /// 毎月
        /// </summary>
        public string CbxAutoNumberingEveryMonth { get => cbxAutoNumberingEveryMonth; set => cbxAutoNumberingEveryMonth = value; }

        /// <summary>
        /// リセット設定
        /// </summary>
        public string GboxAutoNumberingResetSetting { get => gboxAutoNumberingResetSetting; set => gboxAutoNumberingResetSetting = value; }

        /// <summary>
        /// 開始日時
        /// </summary>
        public string LblResetStartDate { get => lblResetStartDate; set => lblResetStartDate = value; }

        /// <summary>
        /// ▼
        /// </summary>
        public string BtnResetStartDateCalendar { get => btnResetStartDateCalendar; set => btnResetStartDateCalendar = value; }

        /// <summary>
        /// 開始日時以降の最初の執行時刻
        /// </summary>
        public string LblResetExecuteTime { get => lblResetExecuteTime; set => lblResetExecuteTime = value; }

        /// <summary>
        /// 実行間隔
        /// </summary>
        public string LblResetInterval { get => lblResetInterval; set => lblResetInterval = value; }

        /// <summary>
        /// 週
        /// </summary>
        public string LblResetWeek { get => lblResetWeek; set => lblResetWeek = value; }

        /// <summary>
        /// 日
        /// </summary>
        public string CbxAutoNumberingSun { get => cbxAutoNumberingSun; set => cbxAutoNumberingSun = value; }

        /// <summary>
        /// 月
        /// </summary>
        public string CbxAutoNumberingMon { get => cbxAutoNumberingMon; set => cbxAutoNumberingMon = value; }

        /// <summary>
        /// 火
        /// </summary>
        public string CbxAutoNumberingTue { get => cbxAutoNumberingTue; set => cbxAutoNumberingTue = value; }

        /// <summary>
        /// 水
        /// </summary>
        public string CbxAutoNumberingWed { get => cbxAutoNumberingWed; set => cbxAutoNumberingWed = value; }

        /// <summary>
        /// 木
        /// </summary>
        public string CbxAutoNumberingThu { get => cbxAutoNumberingThu; set => cbxAutoNumberingThu = value; }

        /// <summary>
        /// 金
        /// </summary>
        public string CbxAutoNumberingFri { get => cbxAutoNumberingFri; set => cbxAutoNumberingFri = value; }

        /// <summary>
        /// 土
        /// </summary>
        public string CbxAutoNumberingSat { get => cbxAutoNumberingSat; set => cbxAutoNumberingSat = value; }

        /// <summary>
        /// 月
        /// </summary>
        public string LblResetMonth { get => lblResetMonth; set => lblResetMonth = value; }

        /// <summary>
        /// 1
        /// </summary>
        public string CbxAutoNumberingJan { get => cbxAutoNumberingJan; set => cbxAutoNumberingJan = value; }

        /// <summary>
        /// 2
        /// </summary>
        public string CbxAutoNumberingFeb { get => cbxAutoNumberingFeb; set => cbxAutoNumberingFeb = value; }

        /// <summary>
        /// 3
        /// </summary>
        public string CbxAutoNumberingMar { get => cbxAutoNumberingMar; set => cbxAutoNumberingMar = value; }

        /// <summary>
        /// 4
        /// </summary>
        public string CbxAutoNumberingApr { get => cbxAutoNumberingApr; set => cbxAutoNumberingApr = value; }

        /// <summary>
        /// 5
        /// </summary>
        public string CbxAutoNumberingMay { get => cbxAutoNumberingMay; set => cbxAutoNumberingMay = value; }

        /// <summary>
        /// 6
        /// </summary>
        public string CbxAutoNumberingJun { get => cbxAutoNumberingJun; set => cbxAutoNumberingJun = value; }

        /// <summary>
        /// 7
        /// </summary>
        public string CbxAutoNumberingJul { get => cbxAutoNumberingJul; set => cbxAutoNumberingJul = value; }

        /// <summary>
        /// 8
        /// </summary>
        public string CbxAutoNumberingAug { get => cbxAutoNumberingAug; set => cbxAutoNumberingAug = value; }

        /// <summary>
        /// 9
        /// </summary>
        public string CbxAutoNumberingSep { get => cbxAutoNumberingSep; set => cbxAutoNumberingSep = value; }

        /// <summary>
        /// 10
        /// </summary>
        public string CbxAutoNumberingOct { get => cbxAutoNumberingOct; set => cbxAutoNumberingOct = value; }

        /// <summary>
        /// 11
        /// </summary>
        public string CbxAutoNumberingNov { get => cbxAutoNumberingNov; set => cbxAutoNumberingNov = value; }

        /// <summary>
        /// 12
        /// </summary>
        public string CbxAutoNumberingDec { get => cbxAutoNumberingDec; set => cbxAutoNumberingDec = value; }

        /// <summary>
        /// 日
        /// </summary>
        public string LblResetDay { get => lblResetDay; set => lblResetDay = value; }

        /// <summary>
        /// 末日を指定
        /// </summary>
        public string TextLastDay { get => textLastDay; set => textLastDay = value; }

        /// <summary>
        /// 遅延作業報告自動出力
        /// </summary>
        public string TabItemWorkReport { get => tabItemWorkReport; set => tabItemWorkReport = value; }

        /// <summary>
        /// 出力しない
        /// </summary>
        public string RbtnWorkReportType0 { get => rbtnWorkReportType0; set => rbtnWorkReportType0 = value; }

        /// <summary>
        /// 日次
        /// </summary>
        public string RbtnWorkReportType1 { get => rbtnWorkReportType1; set => rbtnWorkReportType1 = value; }

        /// <summary>
        /// 週次
        /// </summary>
        public string RbtnWorkReportType2 { get => rbtnWorkReportType2; set => rbtnWorkReportType2 = value; }

        /// <summary>
        /// 月次
        /// </summary>
        public string RbtnWorkReportType3 { get => rbtnWorkReportType3; set => rbtnWorkReportType3 = value; }

        /// <summary>
        /// [▲]前日の実績報告を出力[▼]
        /// </summary>
        public string LblDailyReport { get => lblDailyReport; set => lblDailyReport = value; }

        /// <summary>
        /// 先週の実績報告を出力
        /// </summary>
        public string LblWeekReport { get => lblWeekReport; set => lblWeekReport = value; }

        /// <summary>
        /// 先月の実績報告を出力
        /// </summary>
        public string LblMonthReport { get => lblMonthReport; set => lblMonthReport = value; }

        /// <summary>
        /// バーコードスキャン設定
        /// </summary>
        public string TabItemScanSetting { get => tabItemScanSetting; set => tabItemScanSetting = value; }

        /// <summary>
        /// Scanditを使用する
        /// </summary>
        public string LblUseScandit { get => lblUseScandit; set => lblUseScandit = value; }

        /// <summary>
        /// YES
        /// </summary>
        public string CbxUseScandit { get => cbxUseScandit; set => cbxUseScandit = value; }

        /// <summary>
        /// NO
        /// </summary>
        public string CbxNotUseScandit { get => cbxNotUseScandit; set => cbxNotUseScandit = value; }

        /// <summary>
        /// オーバーレイ設定
        /// </summary>
        public string LblOverlaySetting { get => lblOverlaySetting; set => lblOverlaySetting = value; }

        /// <summary>
        /// 定義付加情報の設定に従う
        /// </summary>
        public string CbxUseDefinitionOverlaySetting { get => cbxUseDefinitionOverlaySetting; set => cbxUseDefinitionOverlaySetting = value; }

        /// <summary>
        /// アプリケーション共通設定を利用
        /// </summary>
        public string CbxUseApplicationOverlaySetting { get => cbxUseApplicationOverlaySetting; set => cbxUseApplicationOverlaySetting = value; }

        /// <summary>
        /// 繰り返し（読込可）の設定
        /// </summary>
        public string LblSettingForRepeatingMode0 { get => lblSettingForRepeatingMode0; set => lblSettingForRepeatingMode0 = value; }

        /// <summary>
        /// 繰り返し（読込不可）の設定
        /// </summary>
        public string LblSettingForRepeatingMode1 { get => lblSettingForRepeatingMode1; set => lblSettingForRepeatingMode1 = value; }

        /// <summary>
        /// 読取対象
        /// </summary>
        public string ExpScannable { get => expScannable; set => expScannable = value; }

        /// <summary>
        /// 振り分けエラー
        /// </summary>
        public string ExpMatchingError { get => expMatchingError; set => expMatchingError = value; }

        /// <summary>
        /// バーコード重複：黄
        /// </summary>
        public string ExpDuplicateError { get => expDuplicateError; set => expDuplicateError = value; }

        /// <summary>
        /// 連続読込重複エラー
        /// </summary>
        public string ExpDuplicateErrorForTheSameSession { get => expDuplicateErrorForTheSameSession; set => expDuplicateErrorForTheSameSession = value; }

        /// <summary>
        /// ﾊﾞｰｺｰﾄﾞの桁数が違う
        /// </summary>
        public string ExpBarcodeLengthError { get => expBarcodeLengthError; set => expBarcodeLengthError = value; }

        /// <summary>
        /// 分割エリア番号
        /// </summary>
        public string ExpCircledNumber { get => expCircledNumber; set => expCircledNumber = value; }

        /// <summary>
        /// 分割エリア最大数
        /// </summary>
        public string ExpCircledLargestNumber { get => expCircledLargestNumber; set => expCircledLargestNumber = value; }

        /// <summary>
        /// 振分済
        /// </summary>
        public string ExpCheckmark { get => expCheckmark; set => expCheckmark = value; }

        /// <summary>
        /// 出力先が定義されていない
        /// </summary>
        public string ExpNotAbleToOutputError { get => expNotAbleToOutputError; set => expNotAbleToOutputError = value; }

        /// <summary>
        /// 使用する
        /// </summary>
        public string CbxCustomScanSetting { get => cbxCustomScanSetting; set => cbxCustomScanSetting = value; }

        /// <summary>
        /// 使用しない
        /// </summary>
        public string CbxDefaultScanSetting { get => cbxDefaultScanSetting; set => cbxDefaultScanSetting = value; }

        /// <summary>
        /// 定義付加情報
        /// </summary>
        public string LblColorScanSetting { get => lblColorScanSetting; set => lblColorScanSetting = value; }

        /// <summary>
        /// 背景色
        /// </summary>
        public string LblBackgroundColorScanSetting { get => lblBackgroundColorScanSetting; set => lblBackgroundColorScanSetting = value; }

        /// <summary>
        /// 文字色
        /// </summary>
        public string LblTintColorScanSetting { get => lblTintColorScanSetting; set => lblTintColorScanSetting = value; }

        /// <summary>
        /// 枠線の大きさ
        /// </summary>
        public string LblSizeScanSetting { get => lblSizeScanSetting; set => lblSizeScanSetting = value; }

        /// <summary>
        /// 形状
        /// </summary>
        public string LblShapeScanSetting { get => lblShapeScanSetting; set => lblShapeScanSetting = value; }

        /// <summary>
        /// 四角
        /// </summary>
        public string CbxSquareScanSetting { get => cbxSquareScanSetting; set => cbxSquareScanSetting = value; }

        /// <summary>
        /// ×
        /// </summary>
        public string CbxCrossScanSetting { get => cbxCrossScanSetting; set => cbxCrossScanSetting = value; }

        /// <summary>
        /// コンマス管理設定
        /// </summary>
        public string TabItemConmasadminSetting { get => tabItemConmasadminSetting; set => tabItemConmasadminSetting = value; }

        /// <summary>
        /// テンプレート
        /// </summary>
        public string GbExcelTemplateSetting { get => gbExcelTemplateSetting; set => gbExcelTemplateSetting = value; }

        /// <summary>
        /// センシティビティ設定
        /// </summary>
        public string LblUseSensitivityLabel { get => lblUseSensitivityLabel; set => lblUseSensitivityLabel = value; }

        /// <summary>
        /// エクスポート
        /// </summary>
        public string BtnExportExcelTemplate { get => btnExportExcelTemplate; set => btnExportExcelTemplate = value; }

        /// <summary>
        /// インポート
        /// </summary>
        public string BtnImportExcelTemplate { get => btnImportExcelTemplate; set => btnImportExcelTemplate = value; }

        /// <summary>
        /// ﾊﾞｰｺｰﾄﾞ読取ﾓｰﾄﾞ
        /// </summary>
        public string LblScanditMode { get => lblScanditMode; set => lblScanditMode = value; }

        /// <summary>
        /// 表示文字列
        /// </summary>
        public string LblDisplayStringScandit { get => lblDisplayStringScandit; set => lblDisplayStringScandit = value; }

        /// <summary>
        /// 表示方向
        /// </summary>
        public string LblOrientationScandit { get => lblOrientationScandit; set => lblOrientationScandit = value; }

        /// <summary>
        /// 横表示
        /// </summary>
        public string RbtnRowScandit { get => rbtnRowScandit; set => rbtnRowScandit = value; }

        /// <summary>
        /// 縦（回転）
        /// </summary>
        public string RbtnColumnScandit { get => rbtnColumnScandit; set => rbtnColumnScandit = value; }

        /// <summary>
        /// 繰返し時
        /// </summary>
        public string LblRepeatingMode { get => lblRepeatingMode; set => lblRepeatingMode = value; }

        /// <summary>
        /// 読込不可
        /// </summary>
        public string RbtnNgRepeating { get => rbtnNgRepeating; set => rbtnNgRepeating = value; }

        /// <summary>
        /// 読込マーク
        /// </summary>
        public string LblReadedMark { get => lblReadedMark; set => lblReadedMark = value; }

        /// <summary>
        /// 読込不可
        /// </summary>
        public string LblNgRepeating { get => lblNgRepeating; set => lblNgRepeating = value; }

        /// <summary>
        /// 読込可
        /// </summary>
        public string RbtnOkRepeating { get => rbtnOkRepeating; set => rbtnOkRepeating = value; }

        /// <summary>
        /// 読込可
        /// </summary>
        public string LblOkRepeating { get => lblOkRepeating; set => lblOkRepeating = value; }

        /// <summary>
        /// 該当テーブル
        /// </summary>
        public string LblMatchingTableNoScandit { get => lblMatchingTableNoScandit; set => lblMatchingTableNoScandit = value; }

        /// <summary>
        /// 照合項目
        /// </summary>
        public string LblScanditItemSelect { get => lblScanditItemSelect; set => lblScanditItemSelect = value; }

        /// <summary>
        /// バーコード種別
        /// </summary>
        public string LblScanditBarcodeType { get => lblScanditBarcodeType; set => lblScanditBarcodeType = value; }

        /// <summary>
        /// 出力先
        /// </summary>
        public string LblOutputTableNoScandit { get => lblOutputTableNoScandit; set => lblOutputTableNoScandit = value; }

        /// <summary>
        /// 設定
        /// </summary>
        public string BtnScanditOutputSetting { get => btnScanditOutputSetting; set => btnScanditOutputSetting = value; }

        /// <summary>
        /// 定義を削除
        /// </summary>
        public string MenuItemDeleteScanditDividedSetting { get => menuItemDeleteScanditDividedSetting; set => menuItemDeleteScanditDividedSetting = value; }

        /// <summary>
        /// 文字
        /// </summary>
        public string MatrixScanGridData1 { get => matrixScanGridData1; set => matrixScanGridData1 = value; }

        /// <summary>
        /// [O]
        /// </summary>
        public string MatrixScanGridData2 { get => matrixScanGridData2; set => matrixScanGridData2 = value; }

        /// <summary>
        /// [+]
        /// </summary>
        public string MatrixScanGridData3 { get => matrixScanGridData3; set => matrixScanGridData3 = value; }

        /// <summary>
        /// 文字
        /// </summary>
        public string MatrixScanDividedItem1 { get => matrixScanDividedItem1; set => matrixScanDividedItem1 = value; }

        /// <summary>
        /// バーコード番号
        /// </summary>
        public string MatrixScanDividedItem2 { get => matrixScanDividedItem2; set => matrixScanDividedItem2 = value; }

        /// <summary>
        /// バーコード設定
        /// </summary>
        public string SettingMatrixModeWindow { get => settingMatrixModeWindow; set => settingMatrixModeWindow = value; }

        /// <summary>
        /// 文字間定義
        /// </summary>
        public string LblDelimiterType { get => lblDelimiterType; set => lblDelimiterType = value; }

        /// <summary>
        /// 選択している項目
        /// </summary>
        public string LblAddWordSelectItem { get => lblAddWordSelectItem; set => lblAddWordSelectItem = value; }

        /// <summary>
        /// データ順リスト
        /// </summary>
        public string RbtnRepeatingModeType0 { get => rbtnRepeatingModeType0; set => rbtnRepeatingModeType0 = value; }

        /// <summary>
        /// ユーザー指定
        /// </summary>
        public string RbtnRepeatingModeType1 { get => rbtnRepeatingModeType1; set => rbtnRepeatingModeType1 = value; }

        /// <summary>
        /// すべてのチェック[繰返し設定]
        /// </summary>
        public string CbxAllCheckJudgmentRepeating { get => cbxAllCheckJudgmentRepeating; set => cbxAllCheckJudgmentRepeating = value; }

        /// <summary>
        /// OR
        /// </summary>
        public string MatrixScanDividedData1 { get => matrixScanDividedData1; set => matrixScanDividedData1 = value; }

        /// <summary>
        /// AND
        /// </summary>
        public string MatrixScanDividedData2 { get => matrixScanDividedData2; set => matrixScanDividedData2 = value; }

        /// <summary>
        /// NOT
        /// </summary>
        public string MatrixScanDividedData3 { get => matrixScanDividedData3; set => matrixScanDividedData3 = value; }

        /// <summary>
        /// IS NULL
        /// </summary>
        public string MatrixScanDividedData4 { get => matrixScanDividedData4; set => matrixScanDividedData4 = value; }

        /// <summary>
        /// IS NOT NULL
        /// </summary>
        public string MatrixScanDividedData5 { get => matrixScanDividedData5; set => matrixScanDividedData5 = value; }

        /// <summary>
        /// LIKE
        /// </summary>
        public string MatrixScanDividedData6 { get => matrixScanDividedData6; set => matrixScanDividedData6 = value; }

        /// <summary>
        /// 11
        /// </summary>
        public string MatrixScanDividedData7 { get => matrixScanDividedData7; set => matrixScanDividedData7 = value; }

        /// <summary>
        /// 11
        /// </summary>
        public string MatrixScanDividedData8 { get => matrixScanDividedData8; set => matrixScanDividedData8 = value; }

        /// <summary>
        /// 00-9999
        /// </summary>
        public string MatrixScanDividedData9 { get => matrixScanDividedData9; set => matrixScanDividedData9 = value; }

        /// <summary>
        /// 444-7777
        /// </summary>
        public string MatrixScanDividedData10 { get => matrixScanDividedData10; set => matrixScanDividedData10 = value; }

        /// <summary>
        /// 326E4CEC-CA7D-4335-BECF-37F08247337F-443322354
        /// </summary>
        public string MatrixScanDividedData11 { get => matrixScanDividedData11; set => matrixScanDividedData11 = value; }

        /// <summary>
        /// ABC-DEF
        /// </summary>
        public string MatrixScanDividedData12 { get => matrixScanDividedData12; set => matrixScanDividedData12 = value; }

        /// <summary>
        /// AB12CD34
        /// </summary>
        public string MatrixScanDividedData13 { get => matrixScanDividedData13; set => matrixScanDividedData13 = value; }

        /// <summary>
        /// 分割条件設定
        /// </summary>
        public string LabelDpmDivideGridTitle { get => labelDpmDivideGridTitle; set => labelDpmDivideGridTitle = value; }

        /// <summary>
        /// ◆
        /// </summary>
        public string RbtnReadedMark0 { get => rbtnReadedMark0; set => rbtnReadedMark0 = value; }

        /// <summary>
        /// ■
        /// </summary>
        public string RbtnReadedMark1 { get => rbtnReadedMark1; set => rbtnReadedMark1 = value; }

        /// <summary>
        /// ●
        /// </summary>
        public string RbtnReadedMark2 { get => rbtnReadedMark2; set => rbtnReadedMark2 = value; }

        /// <summary>
        /// 振分設定
        /// </summary>
        public string LbldividedType { get => lbldividedType; set => lbldividedType = value; }

        /// <summary>
        /// 判定式を設定
        /// </summary>
        public string RbtndividedType0 { get => rbtndividedType0; set => rbtndividedType0 = value; }

        /// <summary>
        /// 照合リスト登録
        /// </summary>
        public string RbtndividedType1 { get => rbtndividedType1; set => rbtndividedType1 = value; }

        /// <summary>
        /// 出力先テーブル
        /// </summary>
        public string LblOutputTargetNo { get => lblOutputTargetNo; set => lblOutputTargetNo = value; }

        /// <summary>
        /// 集計テーブル
        /// </summary>
        public string LblCountTargetNo { get => lblCountTargetNo; set => lblCountTargetNo = value; }

        /// <summary>
        /// 照合文字数
        /// </summary>
        public string LblMatchingByte { get => lblMatchingByte; set => lblMatchingByte = value; }

        /// <summary>
        /// 最小
        /// </summary>
        public string LblMatchingByteMin { get => lblMatchingByteMin; set => lblMatchingByteMin = value; }

        /// <summary>
        /// 最大
        /// </summary>
        public string LblMatchingByteMax { get => lblMatchingByteMax; set => lblMatchingByteMax = value; }

        /// <summary>
        /// 関連する出力先テーブル
        /// </summary>
        public string LblRelatedOutputTables { get => lblRelatedOutputTables; set => lblRelatedOutputTables = value; }

        /// <summary>
        /// すべて
        /// </summary>
        public string LblRelatedOutputTablesAny { get => lblRelatedOutputTablesAny; set => lblRelatedOutputTablesAny = value; }

        /// <summary>
        /// 該当テーブル
        /// </summary>
        public string LblRelatedOutputTableNo { get => lblRelatedOutputTableNo; set => lblRelatedOutputTableNo = value; }

        /// <summary>
        /// 関連スキャン定義
        /// </summary>
        public string LblRelatedScandit { get => lblRelatedScandit; set => lblRelatedScandit = value; }

        /// <summary>
        /// 照合不一致時の記録反映
        /// </summary>
        public string LblScanditUnmatchedDataTables { get => lblScanditUnmatchedDataTables; set => lblScanditUnmatchedDataTables = value; }

        /// <summary>
        /// 不一致時は登録しない
        /// </summary>
        public string RbtnNotUseUnmatchedDataTables { get => rbtnNotUseUnmatchedDataTables; set => rbtnNotUseUnmatchedDataTables = value; }

        /// <summary>
        /// 不一致時も登録する
        /// </summary>
        public string RbtnUseUnmatchedDataTables { get => rbtnUseUnmatchedDataTables; set => rbtnUseUnmatchedDataTables = value; }

        /// <summary>
        /// 不一致データ登録テーブル
        /// </summary>
        public string LblUnmatchedDataTableNoScandit { get => lblUnmatchedDataTableNoScandit; set => lblUnmatchedDataTableNoScandit = value; }

        /// <summary>
        /// 照合項目
        /// </summary>
        public string LblScanditUnmatchedDataTableBarcodeType { get => lblScanditUnmatchedDataTableBarcodeType; set => lblScanditUnmatchedDataTableBarcodeType = value; }

        /// <summary>
        /// 含むGTIN-14 / ITF-14
        /// </summary>
        public string CbxContainsGTIN { get => cbxContainsGTIN; set => cbxContainsGTIN = value; }

        /// <summary>
        /// 含むGTIN-14 / ITF-14
        /// </summary>
        public string LblContainsGTIN { get => lblContainsGTIN; set => lblContainsGTIN = value; }

        /// <summary>
        /// [区分] [名称] を選択してコンマスへログインして下さい。
        /// </summary>
        public string MainMessageFirst1 { get => mainMessageFirst1; set => mainMessageFirst1 = value; }

        /// <summary>
        /// ※「名称」は、デフォルトは「コンマス」ですが、コンマス管理から全データをインポートした際には、変更します。
        /// </summary>
        public string MainMessageFirst2 { get => mainMessageFirst2; set => mainMessageFirst2 = value; }

        /// <summary>
        /// ※サンプルデータ ：「My CON-MAS」
        /// </summary>
        public string MainMessageFirst3 { get => mainMessageFirst3; set => mainMessageFirst3 = value; }

        /// <summary>
        /// ※「区分」は、温度管理デモの場合は製造所A-4のように製造所別になるので、製造所を変えた場合は、再度ログインして下さい。
        /// </summary>
        public string MainMessageFirst4 { get => mainMessageFirst4; set => mainMessageFirst4 = value; }

        /// <summary>
        /// ユーザを選択して下さい。
        /// </summary>
        public string MainMessageLogin1 { get => mainMessageLogin1; set => mainMessageLogin1 = value; }

        /// <summary>
        /// 使用するHHユーザーが記載されていないか
        /// </summary>
        public string MainMessageLogin2 { get => mainMessageLogin2; set => mainMessageLogin2 = value; }

        /// <summary>
        /// 一時的に誰でも使用できる権限の権限変更をして下さい（メニュー権限一覧→ユーザー一般用権限）
        /// </summary>
        public string MainMessageLogin3 { get => mainMessageLogin3; set => mainMessageLogin3 = value; }

        /// <summary>
        /// ログインIDが誤っていると、コンマスが正常に動作しないかもしれません。
        /// </summary>
        public string MainMessageLogin4 { get => mainMessageLogin4; set => mainMessageLogin4 = value; }

        /// <summary>
        /// ※部長は次期が優先です
        /// </summary>
        public string MainMessageLogin5 { get => mainMessageLogin5; set => mainMessageLogin5 = value; }

        /// <summary>
        /// 誤っている場合は「管理者画面のユーザー設定」→「ユーザ一覧」から名前を書き換えて登録して下さい。再度ログインが必要です。
        /// </summary>
        public string MainMessageLogin6 { get => mainMessageLogin6; set => mainMessageLogin6 = value; }
    }
}

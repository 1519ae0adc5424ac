/*
 * Keeps the application's settings in one shared object and moves them between memory and IniXml
 * documents. Setup reads the common configuration file through Load when that file exists. Load
 * copies keys from the Server, Default, DefinitionSetting, FeatureFlag and Log sections into
 * private fields, and any field it does not replace keeps its built-in default. SaveGlobal writes
 * most Server keys and all Default, DefinitionSetting and FeatureFlag keys back, while SaveLocal
 * writes only the Log deny lists, so persisting everything takes both calls. The user and proxy
 * passwords stay plain text in memory and pass through EncryptString and DecryptString, a DES
 * round trip stored as Base64 text, only when they are written or read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using LibConMas.Utility;
using LibTelmeLio.Utility;
using System.Windows.Forms;

namespace LibConMas
{
    /// <summary>
    /// Configクラス
    /// </summary>
    public class LibConMasConfig
    {
        /// <summary>
        /// Configインスタンス
        /// </summary>
        private static LibConMasConfig instance = null;

        /// <summary>
        /// configインスタンスを取得します
        /// </summary>
        public static LibConMasConfig Instance
        {
            // Creates the object on the first read and returns that same object on every later
            // read. The constructor is private, so this getter is the only way to obtain an
            // instance, and every caller shares one set of values.
            get
            {
                if (instance == null)
                {
                    // Construction runs only the field initializers and reads nothing from disk.
                    // Code that reads Instance before Setup or Load therefore sees the built-in
                    // values, such as a RequestTimeout of 2, ListSortId update, ListSortType desc
                    // and DenyLogKinds holding only debug.
                    instance = new LibConMasConfig();
                }
                return instance;
            }
        }

        /// <summary>
        /// DES暗号化キー
        /// </summary>
        public static string encryptKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// 通信タイムアウト時間(秒)の既定値
        /// </summary>
        public static readonly int DefaultTimeout = 2;

        private LanguageFile La = new LanguageFile();

        private Dictionary<string, Object> items = new Dictionary<string, Object>();

        #region セクション定義
        /// <summary>
        /// Section names shared by Load, SaveGlobal and SaveLocal. A key must be read and written
        /// under the same section string, so renaming one of these moves where every related key is
        /// stored, and Load can no longer see values saved under the old name.
        /// </summary>
        private static readonly string SectionServer = "Server";
        /// <summary>
        /// The Default section holds the per-field-type defaults, three string keys per type: a
        /// plain key, one ending in External and one ending in ReadOnly, always read and written in
        /// the same order.
        /// </summary>
        private static readonly string SectionDefault = "Default";
        /// <summary>
        /// DefinitionSetting carries a single key, ImportDefinitionExcelCom, which is read with
        /// GetTo&lt;bool&gt; and written with Put&lt;bool&gt;.
        /// </summary>
        private static readonly string SectionDefinitionSetting = "DefinitionSetting";
        /// <summary>
        /// The FeatureFlag section carries only EnableDevExpress, which is handled as an int on
        /// both read and write rather than as a bool.
        /// </summary>
        private static readonly string SectionFeature = "FeatureFlag";
        /// <summary>
        /// The Log section holds the DenySections and DenyKinds comma lists. It is the only section
        /// SaveLocal writes and the only one SaveGlobal leaves out, although Load reads it together
        /// with all the others.
        /// </summary>
        private static readonly string SectionLog = "Log";
        #endregion セクション定義

        #region 既定値(Common)
        /// <summary>
        /// クラウドサーバー ログイン名
        /// </summary>
        private string serverLoginName = "";
        /// <summary>
        /// クラウドサーバー パスワード
        /// </summary>
        private string serverPassword = "";
        /// <summary>
        /// クラウドサーバー URI
        /// </summary>
        private Uri serverUri = new Uri("https://gateway.example:222/ConMas.CGI");
        /// <summary>
        /// データベースファイルがあるディレクトリの保存先
        /// データベースの場所を変更したい場合は、
        /// CommonConfigなりにDatabaseDirectoryの値を変更してください。
        /// </summary>
        private string databaseDirectory = "";
        /// <summary>
        /// サーバー
        /// </summary>
        private string serverURL = "";
        /// <summary>
        /// ユーザーID
        /// </summary>
        private string userId = "";
        /// <summary>
        /// パスワード
        /// </summary>
        private string password = "";
        /// <summary>
        /// 言語
        /// </summary>
        private string language = "";
        /// <summary>
        /// 名称重複OKの設定
        /// </summary>
        private int nameUniqueMode = 0;
        /// <summary>
        /// ネットワーク初期値
        /// </summary>
        private int networkMessage = 0;
        /// <summary>
        /// カーボンコピー初期値
        /// </summary>
        private int carbonCopyMessage = 0;
        /// <summary>
        /// 移動時のコピー初期値
        /// </summary>
        private int moveCopyMessage = 0;
        /// <summary>
        /// アップデート時に Expect: 100-Continu を送るかどうか
        /// </summary>
        private bool expect100Continue = true;
        /// <summary>
        /// エクセルのデータを入力した際、入力していない行にのフォント変更を行う
        /// </summary>
        private bool excelFontCheck = true;
        /// <summary>
        /// エクセル入力時のメッセージを非表示にする
        /// </summary>
        private bool excelInputMessageCheck = false;
        /// <summary>
        /// Excel入力でテキストエリアを使用できるようにする
        /// </summary>
        private bool changeNewExcelFunction = false;
        /// <summary>
        /// 入力不可以外の判定色
        /// </summary>
        private string initInputJudgeColor = "Red";
        /// <summary>
        /// 一覧ソート指定:項目ID
        /// </summary>
        private string listSortId = "update";
        /// <summary>
        /// 一覧ソート指定:ソート種別
        /// </summary>
        private string listSortType = "desc";
        /// <summary>
        /// 説明を表示させるための設定
        /// </summary>
        private bool settingVisible = false;
        /// <summary>
        /// Search toggle states. Unlike the Excel switches, Load reads these with GetTo&lt;bool&gt;
        /// directly instead of a string seed and bool.Parse, and SaveGlobal writes them with
        /// Put&lt;bool&gt; under the Server section.
        /// </summary>
        private bool searchIdToggleState = false;
        private bool searchRemarksToggleState = false;
        /// <summary>
        /// The only search toggle whose initial value is true. A fresh object searches by name
        /// alone until a loaded or assigned value changes any of the three.
        /// </summary>
        private bool searchNameToggleState = true;
        /// <summary>
        /// Excel定義をExcelコンポーネント経由でインポートする
        /// </summary>
        private bool importDefinitionExcelCom = true;

        /// <summary>
        /// 抑止する ログレポートのセクション名 (セットのように使用する)
        /// </summary>
        private ISet<string> denyLogSections = new HashSet<string>();

        /// <summary>
        /// 抑止する ログレポートの種別名 (セットのように使用する)
        /// </summary>
        private ISet<string> denyLogKinds = new HashSet<string> { "debug" };

        /// <summary>
        /// プロキシーを設定するかを設定する
        /// </summary>
        private bool proxySetting = false;
        /// <summary>
        /// プロキシのサーバーIP
        /// </summary>
        private string proxyServerIp = "";
        /// <summary>
        /// プロキシポート番号
        /// </summary>
        private int proxyPort = 0;
        /// <summary>
        /// プロキシユーザーID
        /// </summary>
        private string proxyUserId = "";
        /// <summary>
        /// プロキシユーザーPassword
        /// </summary>
        private string proxyPassWord = "";
        /// <summary>
        /// カスタム項目で使用済み項目を隠す
        /// </summary>
        private bool hideUsedCustomField = true;
        /// <summary>
        /// 通信タイムアウト時間(秒)
        /// </summary>
        private int requestTimeout = DefaultTimeout;
        /// <summary>
        /// ActiveDirectory証明書利用のON/OFF
        /// </summary>
        private bool useADAuthentication = false;
        /// <summary>
        /// Microsoft Entra ID認証利用のON/OFF
        /// </summary>
        private bool useMEIDAuthentication = false;
        /// <summary>
        /// DevExpressの使用可否
        /// </summary>
        private int enableDevExpress = 0;

        /// <summary>
        /// 端末識別用のGUID
        /// </summary>
        private string terminalId = string.Empty;
        #endregion 既定値(Common)

        #region Servre以下のDefault設定値(GlobalConfig)
        /// <summary>
        /// キーボードテキスト
        /// </summary>
        private string defaultKeyboardText = "";
        /// <summary>
        /// キーボードテキスト_編集画面連携
        /// </summary>
        private string defaultKeyboardTextExternal = "";
        /// <summary>
        /// キーボードテキスト_現場入力
        /// </summary>
        private string defaultKeyboardTextReadOnly = "";
        /// <summary>
        /// 自由入力
        /// </summary>
        private string defaultHandwriting = "";
        /// <summary>
        /// 自由入力_編集画面連携
        /// </summary>
        private string defaultHandwritingExternal = "";
        /// <summary>
        /// 自由入力_現場入力
        /// </summary>
        private string defaultHandwritingReadOnly = "";
        /// <summary>
        /// 定型入力
        /// </summary>
        private string defaultFixedText = "";
        /// <summary>
        /// 定型入力_編集画面連携
        /// </summary>
        private string defaultFixedTextExternal = "";
        /// <summary>
        /// 定形入力_現場入力
        /// </summary>
        private string defaultFixedTextReadOnly = "";
        /// <summary>
        /// フリーテキスト
        /// </summary>
        private string defaultFreeText = "";
        /// <summary>
        /// フリーテキスト_編集画面連携
        /// </summary>
        private string defaultFreeTextExternal = "";
        /// <summary>
        /// フリーテキスト_現場入力
        /// </summary>
        private string defaultFreeTextReadOnly = "";
        /// <summary>
        /// 数値
        /// </summary>
        private string defaultNumeric = "";
        /// <summary>
        /// 数値_編集画面連携
        /// </summary>
        private string defaultNumericExternal = "";
        /// <summary>
        /// 数値_現場入力
        /// </summary>
        private string defaultNumericReadOnly = "";
        /// <summary>
        /// 入力可能数値
        /// </summary>
        private string defaultInputNumeric = "";
        /// <summary>
        /// 入力可能数値_編集画面連携
        /// </summary>
        private string defaultInputNumericExternal = "";
        /// <summary>
        /// 入力可能数値_現場入力
        /// </summary>
        private string defaultInputNumericReadOnly = "";
        /// <summary>
        /// 入力指定数値
        /// </summary>
        private string defaultNumberHours = "";
        /// <summary>
        /// 入力指定数値_編集画面連携
        /// </summary>
        private string defaultNumberHoursExternal = "";
        /// <summary>
        /// 入力指定数値_現場入力
        /// </summary>
        private string defaultNumberHoursReadOnly = "";
        /// <summary>
        /// 計算項目
        /// </summary>
        private string defaultCalculate = "";
        /// <summary>
        /// 計算項目_編集画面連携
        /// </summary>
        private string defaultCalculateExternal = "";
        /// <summary>
        /// 計算項目_現場入力
        /// </summary>
        private string defaultCalculateReadOnly = "";
        /// <summary>
        /// 日付
        /// </summary>
        private string defaultDate = "";
        /// <summary>
        /// 日付_編集画面連携
        /// </summary>
        private string defaultDateExternal = "";
        /// <summary>
        /// 日付_現場入力
        /// </summary>
        private string defaultDateReadOnly = "";
        /// <summary>
        /// 日付_カレンダー表示
        /// </summary>
        private string defaultCalendarDate = "";
        /// <summary>
        /// 日付_カレンダー表示_編集画面連携
        /// </summary>
        private string defaultCalendarDateExternal = "";
        /// <summary>
        /// 日付_カレンダー表示_現場入力
        /// </summary>
        private string defaultCalendarDateReadOnly = "";
        /// <summary>
        /// 時刻
        /// </summary>
        private string defaultTime = "";
        /// <summary>
        /// 時刻_編集画面連携
        /// </summary>
        private string defaultTimeExternal = "";
        /// <summary>
        /// 時刻_現場入力
        /// </summary>
        private string defaultTimeReadOnly = "";
        /// <summary>
        /// チェックボックス
        /// </summary>
        private string defaultCheck = "";
        /// <summary>
        /// チェックボックス_編集画面連携
        /// </summary>
        private string defaultCheckExternal = "";
        /// <summary>
        /// チェックボックス_現場入力
        /// </summary>
        private string defaultCheckReadOnly = "";
        /// <summary>
        /// 複数選択肢（数値）
        /// </summary>
        private string defaultMultipleChoiceNumber = "";
        /// <summary>
        /// 複数選択肢（数値）_編集画面連携
        /// </summary>
        private string defaultMultipleChoiceNumberExternal = "";
        /// <summary>
        /// 複数選択肢（数値）_現場入力
        /// </summary>
        private string defaultMultipleChoiceNumberReadOnly = "";
        /// <summary>
        /// 選択肢計算（数値）
        /// </summary>
        private string defaultMCNCalculate = "";
        /// <summary>
        /// 選択肢計算（数値）_編集画面連携
        /// </summary>
        private string defaultMCNCalculateExternal = "";
        /// <summary>
        /// 選択肢計算（数値）_現場入力
        /// </summary>
        private string defaultMCNCalculateReadOnly = "";
        /// <summary>
        /// 段階評価
        /// </summary>
        private string defaultSelect = "";
        /// <summary>
        /// 段階評価_編集画面連携
        /// </summary>
        private string defaultSelectExternal = "";
        /// <summary>
        /// 段階評価_現場入力
        /// </summary>
        private string defaultSelectReadOnly = "";
        /// <summary>
        /// 複数選択
        /// </summary>
        private string defaultMultiSelect = "";
        /// <summary>
        /// 複数選択_編集画面連携
        /// </summary>
        private string defaultMultiSelectExternal = "";
        /// <summary>
        /// 複数選択_現場入力
        /// </summary>
        private string defaultMultiSelectReadOnly = "";
        /// <summary>
        /// 画像
        /// </summary>
        private string defaultImage = "";
        /// <summary>
        /// 画像_編集画面連携
        /// </summary>
        private string defaultImageExternal = "";
        /// <summary>
        /// 画像_現場入力
        /// </summary>
        private string defaultImageReadOnly = "";
        /// <summary>
        /// 作成者
        /// </summary>
        private string defaultCreate = "";
        /// <summary>
        /// 作成者_編集画面連携
        /// </summary>
        private string defaultCreateExternal = "";
        /// <summary>
        /// 作成者_現場入力
        /// </summary>
        private string defaultCreateReadOnly = "";
        /// <summary>
        /// 検査者
        /// </summary>
        private string defaultInspect = "";
        /// <summary>
        /// 検査者_編集画面連携
        /// </summary>
        private string defaultInspectExternal = "";
        /// <summary>
        /// 検査者_現場入力
        /// </summary>
        private string defaultInspectReadOnly = "";
        /// <summary>
        /// 承認者
        /// </summary>
        private string defaultApprove = "";
        /// <summary>
        /// 承認者_編集画面連携
        /// </summary>
        private string defaultApproveExternal = "";
        /// <summary>
        /// 承認者_現場入力
        /// </summary>
        private string defaultApproveReadOnly = "";
        /// <summary>
        /// 登録者
        /// </summary>
        private string defaultRegistration = "";
        /// <summary>
        /// 登録者_編集画面連携
        /// </summary>
        private string defaultRegistrationExternal = "";
        /// <summary>
        /// 登録者_現場入力
        /// </summary>
        private string defaultRegistrationReadOnly = "";
        /// <summary>
        /// 登録日時
        /// </summary>
        private string defaultRegistrationDate = "";
        /// <summary>
        /// 登録日時_編集画面連携
        /// </summary>
        private string defaultRegistrationDateExternal = "";
        /// <summary>
        /// 登録日時_現場入力
        /// </summary>
        private string defaultRegistrationDateReadOnly = "";
        /// <summary>
        /// 更新者
        /// </summary>
        private string defaultLatestUpdate = "";
        /// <summary>
        /// 更新者_編集画面連携
        /// </summary>
        private string defaultLatestUpdateExternal = "";
        /// <summary>
        /// 更新者_現場入力
        /// </summary>
        private string defaultLatestUpdateReadOnly = "";
        /// <summary>
        /// 更新日時
        /// </summary>
        private string defaultLatestUpdateDate = "";
        /// <summary>
        /// 更新日時_編集画面連携
        /// </summary>
        private string defaultLatestUpdateDateExternal = "";
        /// <summary>
        /// 更新日時_現場入力
        /// </summary>
        private string defaultLatestUpdateDateReadOnly = "";
        /// <summary>
        /// QRコード
        /// </summary>
        private string defaultQRCode = "";
        /// <summary>
        /// QRコード_編集画面連携
        /// </summary>
        private string defaultQRCodeExternal = "";
        /// <summary>
        /// QRコード_現場入力
        /// </summary>
        private string defaultQRCodeReadOnly = "";
        /// <summary>
        /// コードリーダー
        /// </summary>
        private string defaultCodeReader = "";
        /// <summary>
        /// コードリーダー_編集画面連携
        /// </summary>
        private string defaultCodeReaderExternal = "";
        /// <summary>
        /// コードリーダー_現場入力
        /// </summary>
        private string defaultCodeReaderReadOnly = "";
        /// <summary>
        /// 位置情報
        /// </summary>
        private string defaultGps = "";
        /// <summary>
        /// 位置情報_編集画面連携
        /// </summary>
        private string defaultGpsExternal = "";
        /// <summary>
        /// 位置情報_現場入力
        /// </summary>
        private string defaultGpsReadOnly = "";
        /// <summary>
        /// フリー手書き
        /// </summary>
        private string defaultFreeDraw = "";
        /// <summary>
        /// フリー手書き_編集画面連携
        /// </summary>
        private string defaultFreeDrawExternal = "";
        /// <summary>
        /// フリー手書き_現場入力
        /// </summary>
        private string defaultFreeDrawReadOnly = "";
        /// <summary>
        /// 時刻計算
        /// </summary>
        private string defaultTimeCalculate = "";
        /// <summary>
        /// 時刻計算_編集画面連携
        /// </summary>
        private string defaultTimeCalculateExternal = "";
        /// <summary>
        /// 時刻計算_現場入力
        /// </summary>
        private string defaultTimeCalculateReadOnly = "";
        /// <summary>
        /// 選択項目マスター
        /// </summary>
        private string defaultSelectMaster = "";
        /// <summary>
        /// 選択項目マスター_編集画面連携
        /// </summary>
        private string defaultSelectMasterExternal = "";
        /// <summary>
        /// 選択項目マスター_現場入力
        /// </summary>
        private string defaultSelectMasterReadOnly = "";
        /// <summary>
        /// アクション
        /// </summary>
        private string defaultAction = "";
        /// <summary>
        /// アクション_編集画面連携
        /// </summary>
        private string defaultActionExternal = "";
        /// <summary>
        /// アクション_現場入力
        /// </summary>
        private string defaultActionReadOnly = "";
        /// <summary>
        /// ログインユーザーマスター
        /// </summary>
        private string defaultLoginUser = "";
        /// <summary>
        /// ログインユーザーマスター_編集画面連携
        /// </summary>
        private string defaultLoginUserExternal = "";
        /// <summary>
        /// ログインユーザーマスター_現場入力
        /// </summary>
        private string defaultLoginUserReadOnly = "";
        /// <summary>
        /// 図面画像
        /// </summary>
        private string defaultDrawingImage = "";
        /// <summary>
        /// 図面画像_編集画面連携
        /// </summary>
        private string defaultDrawingImageExternal = "";
        /// <summary>
        /// 図面画像_現場入力
        /// </summary>
        private string defaultDrawingImageReadOnly = "";
        /// <summary>
        /// 図面ピンNO
        /// </summary>
        private string defaultDrawingPinNo = "";
        /// <summary>
        /// 図面ピンNO_編集画面連携
        /// </summary>
        private string defaultDrawingPinNoExternal = "";
        /// <summary>
        /// 図面ピンNO_現場入力
        /// </summary>
        private string defaultDrawingPinNoReadOnly = "";
        /// <summary>
        /// ピン Itemテーブルの項目NO
        /// </summary>
        private string defaultPinItemTableNo = "";
        /// <summary>
        /// ピンItemテーブルの項目NO_編集画面連携
        /// </summary>
        private string defaultPinItemTableNoExternal = "";
        /// <summary>
        /// ピンItemテーブルの項目NO_現場入力
        /// </summary>
        private string defaultPinItemTableNoReadOnly = "";
        /// <summary>
        /// 音声記録
        /// </summary>
        private string defaultAudioRecording = "";
        /// <summary>
        /// 音声記録_編集画面連携
        /// </summary>
        private string defaultAudioRecordingExternal = "";
        /// <summary>
        /// 音声記録_現場入力
        /// </summary>
        private string defaultAudioRecordingReadOnly = "";
        /// <summary>
        /// Scandit
        /// </summary>
        private string defaultScandit = "";
        /// <summary>
        /// Scandit_編集画面連携
        /// </summary>
        private string defaultScanditExternal = "";
        /// <summary>
        /// Scandit_現場入力
        /// </summary>
        private string defaultScanditReadOnly = "";
        /// <summary>
        /// EdgeOCR
        /// </summary>
        private string defaultEdgeOCR = "";
        /// <summary>
        /// EdgeOCR_編集画面連携
        /// </summary>
        private string defaultEdgeOCRExternal = "";
        /// <summary>
        /// EdgeOCR_現場入力
        /// </summary>
        private string defaultEdgeOCRReadOnly = "";
        #endregion Servre以下のDefault設定値(GlobalConfig)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private LibConMasConfig() { }

        /// <summary>
        /// 設定ファイルから値を取得し、各プロパティに値を格納する
        /// </summary>
        public void Setup()
        {
            // Commonconfig.ini があれば先に読み込んで上書きします
            String filePath = LibConMas.CommonConfigFileName;
            // When the file is absent Setup does nothing at all. Every field keeps its initializer
            // value, and there is no other file to fall back on.
            if (File.Exists(filePath))
            {
                // A new IniXml is filled from the file and passed to Load. It is a local, so
                // SaveGlobal and SaveLocal later need an IniXml supplied by their caller.
                var commonConfig = new IniXml();
                commonConfig.Load(filePath);
                // Load overwrites fields in place, so calling Setup again re-reads the file and
                // the later read wins. TextToSet clears the deny sets before refilling them, so
                // repeated loads do not add up entries.
                Load(commonConfig);
            }
        }

        /// <summary>
        /// Rebuilds set from a comma separated string: it empties the set first, then splits on
        /// commas, trims each piece and adds it once. For " debug, info ,debug" the pieces trim to
        /// debug, info and debug, which leaves the two entries debug and info. An empty string
        /// still splits into one empty piece, so the set ends with a single empty entry rather than
        /// none.
        /// </summary>
        private void TextToSet(string text, ISet<string> set)
        {
            // Clearing first makes the result depend only on text. If a key now lists fewer names
            // than before, the dropped names leave the set instead of lingering from an earlier
            // load.
            set.Clear();

            foreach (var item in text.Split(new char[] { ',' }))
            {
                // Trimming lets the file put spaces after commas. Both deny sets are
                // HashSet<string> with the default comparer, so matching is case-sensitive and
                // Debug and debug stay separate entries.
                var entry = item.Trim();
                // Guarding with Contains means a name repeated in the text, once trimmed, is
                // stored only once.
                if (!set.Contains(entry))
                {
                    set.Add(entry);
                }
            }
        }
        /// <summary>
        /// Joins the entries with bare commas, the form TextToSet reads back. A set holding only
        /// debug gives debug, an empty set gives an empty string, and with several entries the
        /// order is whatever the set enumerates. TextToSet ignores order, so any order round-trips
        /// to the same set.
        /// </summary>
        private string SetToText(ISet<string> set)
        {
            return String.Join(",", set.ToArray());
        }

        /// <summary>
        /// 設定ファイル Common.config から値を読み出す
        /// </summary>
        /// <param name="iniXml"></param>
        public void Load(IniXml iniXml)
        {
            // Load reads every key it knows from one IniXml and never touches ServerLoginName or
            // ServerPassword. temp_str serves the hand-parsed numbers and booleans and is reset to
            // the built-in default text before each GetTo. That way a parse sees either the file's
            // text or that default, never the previous key's text. If any parse or decryption
            // throws, Load stops there, with earlier fields already replaced and later ones
            // unchanged.
            string temp_str = "";

            // サーバ uri
            iniXml.GetTo<Uri>(LibConMasConfig.SectionServer, "ServerUri", ref this.serverUri);

            //データベースファイルがあるディレクトリの保存先
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "DatabaseDirectory", ref this.databaseDirectory);

            // サーバ
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "ServerURL", ref this.serverURL);

            // ユーザーID
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "UserId", ref this.userId);

            // ユーザーパスワード
            string encryptPassword = "";
            // The stored UserPassword is Base64 text of DES ciphertext. It goes into a local
            // first, so the password field is set only by one of the two branches below.
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "UserPassword", ref encryptPassword);
            // An empty stored value is taken to mean no password and never reaches DecryptString.
            if (encryptPassword != "")
            {
                // DecryptString throws FormatException for text that is not Base64 and can throw
                // CryptographicException when the key string differs. Load does not catch either,
                // so a damaged UserPassword ends Load here, before Language and every later key
                // are read.
                this.password = DecryptString(encryptPassword, encryptKey);
            }
            else
            {
                // This also clears a password assigned earlier through Password, so a file with an
                // empty UserPassword wins over an in-memory value.
                this.password = "";
            }

            // 言語
            iniXml.GetTo<string>(SectionServer, "Language", ref this.language);

            // 名称重複OKの設定
            temp_str = "0";
            // GetTo is asked for a string, not an int. int.Parse then converts the text and throws
            // FormatException for text such as abc or an empty string, which ends Load at this
            // key. For example, "1" gives 1 and the seed "0" gives 0.
            iniXml.GetTo<string>(SectionServer, "NameUniqueMode", ref temp_str);
            this.nameUniqueMode = int.Parse(temp_str);

            // ネットワーク初期値
            temp_str = "0";
            // Same seed-and-parse steps as NameUniqueMode. int.Parse accepts a leading sign and
            // surrounding white space, so " -1 " becomes -1.
            iniXml.GetTo<string>(SectionServer, "NetworkMessage", ref temp_str);
            this.networkMessage = int.Parse(temp_str);

            // カーボンコピー初期値
            temp_str = "0";
            // CarbonCopyMessage is parsed the same way. Text too large for int, such as
            // 3000000000, makes int.Parse throw OverflowException rather than wrap, and Load ends
            // there.
            iniXml.GetTo<string>(SectionServer, "CarbonCopyMessage", ref temp_str);
            this.carbonCopyMessage = int.Parse(temp_str);

            // 移動時のコピー初期値
            temp_str = "0";
            // MoveCopyMessage follows the same steps. All three message values are only stored as
            // numbers here, with no check on which numbers are meaningful.
            iniXml.GetTo<string>(SectionServer, "MoveCopyMessage", ref temp_str);
            this.moveCopyMessage = int.Parse(temp_str);

            // アップデート時に Expect: 100-Continue を送るかどうか
            temp_str = "true";
            // The seed true matches the field initializer, so the built-in value is kept when
            // nothing replaces the text. bool.Parse accepts True or False in any letter case and
            // throws FormatException for anything else, such as 1 or yes.
            iniXml.GetTo<string>(SectionServer, "Expect100Continue", ref temp_str);
            this.expect100Continue = bool.Parse(temp_str);

            // エクセルのデータを入力した際、入力していない行へのフォント変更を行う
            temp_str = "true";
            // Seeded with true like its field, so ExcelFontCheck stays on unless the text read is
            // a form of false.
            iniXml.GetTo<string>(SectionServer, "ExcelFontCheck", ref temp_str);
            this.excelFontCheck = bool.Parse(temp_str);

            // エクセル入力時のメッセージを非表示にする
            temp_str = "false";
            // This and the next two switches are seeded with false, their field defaults. Text
            // left alone yields the built-in value, and replaced text must still be a form of True
            // or False to parse.
            iniXml.GetTo<string>(SectionServer, "ExcelInputMessageCheck", ref temp_str);
            excelInputMessageCheck = bool.Parse(temp_str);

            // Excel入力でテキストエリア機能を使用できるようにする
            temp_str = "false";
            iniXml.GetTo<string>(SectionServer, "ChangeNewExcelFunction", ref temp_str);
            changeNewExcelFunction = bool.Parse(temp_str);

            // 説明を表示させる
            temp_str = "false";
            // SettingVisible follows the same pattern, seeded with false.
            iniXml.GetTo<string>(SectionServer, "SettingVisible", ref temp_str);
            settingVisible = bool.Parse(temp_str);

            // プロキシの設定を行う
            temp_str = "false";
            // ProxySetting is parsed like the other switches but does not gate the reads that
            // follow. The proxy address, port, user and password are loaded whether it ends up
            // true or false.
            iniXml.GetTo<string>(SectionServer, "ProxySetting", ref temp_str);
            this.proxySetting = bool.Parse(temp_str);

            // プロキシのサーバーIP
            iniXml.GetTo<string>(SectionServer, "ProxyServerIp", ref this.proxyServerIp);
            
            // プロキシポート番号
            iniXml.GetTo<int>(SectionServer, "ProxyPort", ref this.proxyPort);

            // プロキシユーザーID
            iniXml.GetTo<string>(SectionServer, "ProxyUserId", ref this.proxyUserId);

            // ユーザーパスワード
            string encryptProxyPassWord = "";
            // Same handling as UserPassword: the stored text is read into a local and decrypted
            // only when it is not empty.
            iniXml.GetTo<string>(SectionServer, "ProxyPassWord", ref encryptProxyPassWord);
            // An empty ProxyPassWord means no proxy password, and DecryptString is not called.
            if (encryptProxyPassWord != "")
            {
                // Uses the same key string as the user password. An exception here ends Load
                // before HideUsedCustomField, the sort and search keys, RequestTimeout, the
                // authentication flags, guid and the whole Default section are read.
                this.proxyPassWord = DecryptString(encryptProxyPassWord, encryptKey);
            }
            else
            {
                // Resets a proxy password assigned before this Load, so the file's empty value
                // replaces it.
                this.proxyPassWord = "";
            }

            // カスタム項目で使用済項目を隠す
            temp_str = "true";
            // Read through a string seed and bool.Parse like the Excel switches. The search
            // toggles and authentication flags that follow use GetTo<bool> directly instead.
            iniXml.GetTo<string>(SectionServer, "HideUsedCustomField", ref temp_str);
            this.hideUsedCustomField = bool.Parse(temp_str);

            // 入力不可以外の判定用色
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "InitInputJudgeColor", ref this.initInputJudgeColor);

            // 一覧ソート指定:項目ID
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "ListSortId", ref this.listSortId);

            // 一覧ソート指定:ソート種別
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "ListSortType", ref this.listSortType);

            // 検索名称指定
            iniXml.GetTo<bool>(LibConMasConfig.SectionServer, "SearchNameToggleState", ref this.searchNameToggleState);

            // 検索ID指定
            iniXml.GetTo<bool>(LibConMasConfig.SectionServer, "SearchIdToggleState", ref this.searchIdToggleState);

            // 検索備考指定
            iniXml.GetTo<bool>(LibConMasConfig.SectionServer, "SearchRemarksToggleState", ref this.searchRemarksToggleState);

            // 通信タイムアウト時間(秒)
            iniXml.GetTo<int>(SectionServer, "RequestTimeout", ref this.requestTimeout);

            // ActiveDirectory認証機能利用のON/OFF
            iniXml.GetTo<bool>(LibConMasConfig.SectionServer, "UseADAuthentication", ref this.useADAuthentication);

            // Microsoft Entra ID認証利用のON/OFF
            iniXml.GetTo<bool>(LibConMasConfig.SectionServer, "UseMEIDAuthentication", ref this.useMEIDAuthentication);

            // 端末識別GUID
            iniXml.GetTo<string>(LibConMasConfig.SectionServer, "guid", ref this.terminalId);

            // Default設定ソン値
            // キーボードテキスト
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardText", ref this.defaultKeyboardText);
            // キーボードテキスト_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardTextExternal", ref this.defaultKeyboardTextExternal);
            // キーボードテキスト_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardTextReadOnly", ref this.defaultKeyboardTextReadOnly);
            // 自由入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultHandwriting", ref this.defaultHandwriting);
            // 自由入力_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultHandwritingExternal", ref this.defaultHandwritingExternal);
            // 自由入力_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultHandwritingReadOnly", ref this.defaultHandwritingReadOnly);
            // 定型入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFixedText", ref this.defaultFixedText);
            // 定型入力_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFixedTextExternal", ref this.defaultFixedTextExternal);
            // 定型入力_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFixedTextReadOnly", ref this.defaultFixedTextReadOnly);
            // フリーテキスト
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeText", ref this.defaultFreeText);
            // フリーテキスト_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeTextExternal", ref this.defaultFreeTextExternal);
            // フリーテキスト_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeTextReadOnly", ref this.defaultFreeTextReadOnly);
            // 数値
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumeric", ref this.defaultNumeric);
            // 数値_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumericExternal", ref this.defaultNumericExternal);
            // 数値_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumericReadOnly", ref this.defaultNumericReadOnly);
            // 入力可能数値
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInputNumeric", ref this.defaultInputNumeric);
            // 入力可能数値_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInputNumericExternal", ref this.defaultInputNumericExternal);
            // 入力可能数値_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInputNumericReadOnly", ref this.defaultInputNumericReadOnly);
            // 入力指定数値
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumberHours", ref this.defaultNumberHours);
            // 入力指定数値_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumberHoursExternal", ref this.defaultNumberHoursExternal);
            // 入力指定数値_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultNumberHoursReadOnly", ref this.defaultNumberHoursReadOnly);
            // 計算項目
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalculate", ref this.defaultCalculate);
            // 計算項目_編集画面連
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalculateExternal", ref this.defaultCalculateExternal);
            // 計算項目_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalculateReadOnly", ref this.defaultCalculateReadOnly);
            // 日付
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDate", ref this.defaultDate);
            // 日付_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDateExternal", ref this.defaultDateExternal);
            // 日付_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDateReadOnly", ref this.defaultDateReadOnly);
            // 日付_カレンダー表示
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDate", ref this.defaultCalendarDate);
            // 日付_カレンダー表示_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDateExternal", ref this.defaultCalendarDateExternal);
            // 日付_カレンダー表示_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDateReadOnly", ref this.defaultCalendarDateReadOnly);
            // 時刻
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTime", ref this.defaultTime);
            // 時刻_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTimeExternal", ref this.defaultTimeExternal);
            // 時刻_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTimeReadOnly", ref this.defaultTimeReadOnly);
            // チェックボックス
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCheck", ref this.defaultCheck);
            // チェックボックス_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCheckExternal", ref this.defaultCheckExternal);
            // チェックボックス_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCheckReadOnly", ref this.defaultCheckReadOnly);
            // 複数選択肢（数値）
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumber", ref this.defaultMultipleChoiceNumber);
            // 複数選択肢（数値）_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumberExternal", ref this.defaultMultipleChoiceNumberExternal);
            // 複数選択肢（数値）_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumberReadOnly", ref this.defaultMultipleChoiceNumberReadOnly);
            // 選択肢計算（数値）
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculate", ref this.defaultMCNCalculate);
            // 選択肢計算（数値）_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculateExternal", ref this.defaultMCNCalculateExternal);
            // 選択肢計算（数値）_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculateReadOnly", ref this.defaultMCNCalculateReadOnly);
            // 段階評価
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelect", ref this.defaultSelect);
            // 段階評価_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelectExternal", ref this.defaultSelectExternal);
            // 段階評価_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelectReadOnly", ref this.defaultSelectReadOnly);
            // 複数選択
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelect", ref this.defaultMultiSelect);
            // 複数選択_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelectExternal", ref this.defaultMultiSelectExternal);
            // 複数選択_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelectReadOnly", ref this.defaultMultiSelectReadOnly);
            // 画像
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultImage", ref this.defaultImage);
            // 画像_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultImageExternal", ref this.defaultImageExternal);
            // 画像_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultImageReadOnly", ref this.defaultImageReadOnly);
            // 作成者
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCreate", ref this.defaultCreate);
            // 作成者_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCreateExternal", ref this.defaultCreateExternal);
            // 作成者_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCreateReadOnly", ref this.defaultCreateReadOnly);
            // 検査者
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInspect", ref this.defaultInspect);
            // 検査者_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInspectExternal", ref this.defaultInspectExternal);
            // 検査者_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultInspectReadOnly", ref this.defaultInspectReadOnly);
            // 承認者
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultApprove", ref this.defaultApprove);
            // 承認者_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultApproveExternal", ref this.defaultApproveExternal);
            // 承認者_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultApproveReadOnly", ref this.defaultApproveReadOnly);
            // 登録者
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistration", ref this.defaultRegistration);
            // 登録者_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationExternal", ref this.defaultRegistrationExternal);
            // 登録者_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationReadOnly", ref this.defaultRegistrationReadOnly);
            // 登録日時
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDate", ref this.defaultRegistrationDate);
            // 登録日時_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDateExternal", ref this.defaultRegistrationDateExternal);
            // 登録日時_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDateReadOnly", ref this.defaultRegistrationDateReadOnly);
            // 更新者
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdate", ref this.defaultLatestUpdate);
            // 更新者_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateExternal", ref this.defaultLatestUpdateExternal);
            // 更新者_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateReadOnly", ref this.defaultLatestUpdateReadOnly);
            // 更新日時
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDate", ref this.defaultLatestUpdateDate);
            // 更新日時_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDateExternal", ref this.defaultLatestUpdateDateExternal);
            // 更新日時_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDateReadOnly", ref this.defaultLatestUpdateDateReadOnly);
            // QRコード
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultQRCode", ref this.defaultQRCode);
            // QRコード_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultQRCodeExternal", ref this.defaultQRCodeExternal);
            // QRコード_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultQRCodeReadOnly", ref this.defaultQRCodeReadOnly);
            // コードリーダー
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCodeReader", ref this.defaultCodeReader);
            // コードリーダー_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCodeReaderExternal", ref this.defaultCodeReaderExternal);
            // コードリーダー_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultCodeReaderReadOnly", ref this.defaultCodeReaderReadOnly);
            // 位置情報
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultGps", ref this.defaultGps);
            // 位置情報_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultGpsExternal", ref this.defaultGpsExternal);
            // 位置情報_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultGpsReadOnly", ref this.defaultGpsReadOnly);
            // フリー手書き
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeDraw", ref this.defaultFreeDraw);
            // フリー手書き_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeDrawExternal", ref this.defaultFreeDrawExternal);
            // フリー手書き_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultFreeDrawReadOnly", ref this.defaultFreeDrawReadOnly);
            // 時刻計算
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculate", ref this.defaultTimeCalculate);
            // 時刻計算_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculateExternal", ref this.defaultTimeCalculateExternal);
            // 時刻計算_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculateReadOnly", ref this.defaultTimeCalculateReadOnly);
            // 選択項目マスター
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelectMaster", ref this.defaultSelectMaster);
            // 選択項目マスター_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelectMasterExternal", ref this.defaultSelectMasterExternal);
            // 選択項目マスター_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultSelectMasterReadOnly", ref this.defaultSelectMasterReadOnly);
            // アクション
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultAction", ref this.defaultAction);
            // アクション_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultActionExternal", ref this.defaultActionExternal);
            // アクション_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultActionReadOnly", ref this.defaultActionReadOnly);
            // ログインユーザーマスター
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLoginUser", ref this.defaultLoginUser);
            // ログインユーザーマスター_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLoginUserExternal", ref this.defaultLoginUserExternal);
            // ログインユーザーマスター_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultLoginUserReadOnly", ref this.defaultLoginUserReadOnly);
            // 図面画像
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImage", ref this.defaultDrawingImage);
            // 図面画像_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImageExternal", ref this.defaultDrawingImageExternal);
            // 図面画像_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImageReadOnly", ref this.defaultDrawingImageReadOnly);
            // 図面ピンNO
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNo", ref this.defaultDrawingPinNo);
            // 図面ピンNO_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNoExternal", ref this.defaultDrawingPinNoExternal);
            // 図面ピンNO_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNoReadOnly", ref this.defaultDrawingPinNoReadOnly);
            // ピンItemテーブルの項目NO
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNo", ref this.defaultPinItemTableNo);
            // ピンItemテーブルの項目NO_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNoExternal", ref this.defaultPinItemTableNoExternal);
            // ピンItemテーブルの項目NO_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNoReadOnly", ref this.defaultPinItemTableNoReadOnly);
            // 音声記録
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecording", ref this.defaultAudioRecording);
            // 音声記録_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecordingExternal", ref this.defaultAudioRecordingExternal);
            // 音声記録_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecordingReadOnly", ref this.defaultAudioRecordingReadOnly);
            // Scandit
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultScandit", ref this.defaultScandit);
            // Scandit_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultScanditExternal", ref this.defaultScanditExternal);
            // Scandit_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultScanditReadOnly", ref this.defaultScanditReadOnly);
            // EdgeOCR
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCR", ref this.defaultEdgeOCR);
            // EdgeOCR_編集画面連携
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCRExternal", ref this.defaultEdgeOCRExternal);
            // EdgeOCR_現場入力
            iniXml.GetTo<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCRReadOnly", ref this.defaultEdgeOCRReadOnly);

            // Excel定義をComモジュール経由でインポートする
            iniXml.GetTo<bool>(SectionDefinitionSetting, "ImportDefinitionExcelCom", ref this.importDefinitionExcelCom);

            // DevExpressの使用可否
            iniXml.GetTo<int>(SectionFeature, "EnableDevExpress", ref this.enableDevExpress);

            // ログ禁止
            temp_str = "";
            // DenySections is seeded with an empty string. If GetTo leaves that text as it is,
            // TextToSet turns it into a set holding one empty entry.
            iniXml.GetTo<string>(SectionLog, "DenySections", ref temp_str);
            // Rebuilds denyLogSections in place, so a reference obtained earlier from
            // DenyLogSections sees the new contents.
            TextToSet(temp_str, this.denyLogSections);
            // DenyKinds is seeded with the current kinds as comma text, initially just debug. If
            // GetTo leaves the text as it is, the set is rebuilt with the same names rather than
            // emptied.
            temp_str = SetToText(this.denyLogKinds);
            // The value read here, if any, replaces the seed entirely. Naming only info, for
            // instance, drops debug from the kinds.
            iniXml.GetTo<string>(SectionLog, "DenyKinds", ref temp_str);
            // The seed text was taken before this call clears the set, which is why the existing
            // kinds survive when no value replaces the text. Building the seed after the clear
            // would lose them.
            TextToSet(temp_str, this.denyLogKinds);
        }

        /// <summary>
        /// グローバル設定ファイルへの値を保存します
        /// </summary>
        /// <param name="iniXML"></param>
        public void SaveGlobal(IniXml iniXml)
        {
            // SaveGlobal puts values into the given IniXml under the same section and key names
            // Load reads. ServerUri, DatabaseDirectory, ServerLoginName, ServerPassword and both
            // Log lists are not written; the Log lists go through SaveLocal. Ints and bools are
            // written with Put<int> and Put<bool>, while Load reads several of them back as
            // strings through int.Parse and bool.Parse, so those round trips depend on the text
            // Put produces.
            Encrypt encrypt = new Encrypt();

            // サーバー
            iniXml.Put<string>(LibConMasConfig.SectionServer, "ServerURL", this.serverURL);
            // ユーザーID
            iniXml.Put<string>(LibConMasConfig.SectionServer, "UserId", this.userId);
            // ユーザーパスワード
            string encryptPassword = LibConMasConfig.EncryptString(this.password, encryptKey);
            // UserPassword is written even when the password is empty. EncryptString of an empty
            // string still yields one padded eight-byte block, which is twelve Base64 characters,
            // so the saved key is never empty, and Load decrypts it back to an empty string. A
            // null Password makes Encoding.UTF8.GetBytes throw ArgumentNullException before
            // anything is put.
            iniXml.Put<string>(LibConMasConfig.SectionServer, "UserPassword", encryptPassword);
            // 言語
            iniXml.Put<string>(LibConMasConfig.SectionServer, "Language", this.language);
            // 名称重複OKの設定
            iniXml.Put<int>(LibConMasConfig.SectionServer, "NameUniqueMode", this.nameUniqueMode);
            // ネットワーク初期値
            iniXml.Put<int>(LibConMasConfig.SectionServer, "NetworkMessage", this.networkMessage);
            // カーボンコピー初期値
            iniXml.Put<int>(LibConMasConfig.SectionServer, "CarbonCopyMessage", this.carbonCopyMessage);
            // 移動時のコピー初期値
            iniXml.Put<int>(LibConMasConfig.SectionServer, "MoveCopyMessage", this.moveCopyMessage);
            // アップデート時に Expect: 100-Continue を送るかどうか
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "Expect100Continue", this.expect100Continue);
            // エクセルのデータを入力した際、入力していない行へのフォント変更を行う
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "ExcelFontCheck", this.excelFontCheck);
            // エクセル入力時のメッセージを非表示にする
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "ExcelInputMessageCheck", excelInputMessageCheck);
            // Excel入力のテキストエリア機能を使用する
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "ChangeNewExcelFunction", changeNewExcelFunction);
            // 説明表示させる
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "SettingVisible", settingVisible);
            // カスタム項目で使用済項目を隠す
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "HideUsedCustomField", this.hideUsedCustomField);
            // 入力不可以外の判定用色
            iniXml.Put<string>(SectionServer, "InitInputJudgeColor", this.initInputJudgeColor);
            // 一覧ソート指定:項目ID
            iniXml.Put<string>(SectionServer, "ListSortId", this.listSortId);
            // 一覧ソート指定:ソート種別
            iniXml.Put<string>(SectionServer, "ListSortType", this.listSortType);
            // 検索名称指定
            iniXml.Put<bool>(SectionServer, "SearchNameToggleState", this.searchNameToggleState);
            // 検索ID指定
            iniXml.Put<bool>(SectionServer, "SearchIdToggleState", this.searchIdToggleState);
            // 検索備考指定
            iniXml.Put<bool>(SectionServer, "SearchRemarksToggleState", this.searchRemarksToggleState);
            // プロキシを設定する
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "ProxySetting", this.proxySetting);
            // プロキシのサーバIP
            iniXml.Put<string>(LibConMasConfig.SectionServer, "ProxyServerIp", this.proxyServerIp);
            // プロキシポート番号
            iniXml.Put<int>(LibConMasConfig.SectionServer, "ProxyPort", this.proxyPort);
            // プロキシユーザーID
            iniXml.Put<string>(LibConMasConfig.SectionServer, "ProxyUserId", this.proxyUserId);
            // プロキシユーザーパスワード
            string encryptProxyPassWord = LibConMasConfig.EncryptString(this.proxyPassWord, encryptKey);
            // The proxy password is encrypted with the same key string and follows the same rules:
            // an empty value still produces twelve Base64 characters, and a null value throws
            // before this Put.
            iniXml.Put<string>(LibConMasConfig.SectionServer, "ProxyPassWord", encryptProxyPassWord);
            // 通信タイムアウト時間(秒)
            iniXml.Put<int>(LibConMasConfig.SectionServer, "RequestTimeout", this.requestTimeout);
            // ActiveDirectory認証機能利用のON/OFF
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "UseADAuthentication", this.useADAuthentication);
            // Microsoft Entra ID認証利用のON/OFF
            iniXml.Put<bool>(LibConMasConfig.SectionServer, "UseMEIDAuthentication", this.useMEIDAuthentication);
            // 端末識別用GUID
            iniXml.Put<string>(LibConMasConfig.SectionServer, "guid", this.terminalId);

            // ローカル設定
            // キーボードテキスト
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardText", this.defaultKeyboardText);
            // キーボードテキスト_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardTextExternal", this.defaultKeyboardTextExternal);
            // キーボードテキスト_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultKeyboardTextReadOnly", this.defaultKeyboardTextReadOnly);
            // 自由入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultHandwriting", this.defaultHandwriting);
            // 自由入力_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultHandwritingExternal", this.defaultHandwritingExternal);
            // 自由入力_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultHandwritingReadOnly", this.defaultHandwritingReadOnly);
            // 定型入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFixedText", this.defaultFixedText);
            // 定型入力_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFixedTextExternal", this.defaultFixedTextExternal);
            // 定型入力_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFixedTextReadOnly", this.defaultFixedTextReadOnly);
            // フリーテキスト
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeText", this.defaultFreeText);
            // フリーテキスト_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeTextExternal", this.defaultFreeTextExternal);
            // フリーテキスト_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeTextReadOnly", this.defaultFreeTextReadOnly);
            // 数値
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumeric", this.defaultNumeric);
            // 数値_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumericExternal", this.defaultNumericExternal);
            // 数値_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumericReadOnly", this.defaultNumericReadOnly);
            // 入力可能数値
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInputNumeric", this.defaultInputNumeric);
            // 入力可能数値_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInputNumericExternal", this.defaultInputNumericExternal);
            // 入力可能数値_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInputNumericReadOnly", this.defaultInputNumericReadOnly);
            // 入力指定数値
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumberHours", this.defaultNumberHours);
            // 入力指定数値_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumberHoursExternal", this.defaultNumberHoursExternal);
            // 入力指定数値_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultNumberHoursReadOnly", this.defaultNumberHoursReadOnly);
            // 計算項目
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalculate", this.defaultCalculate);
            // 計算項目_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalculateExternal", this.defaultCalculateExternal);
            // 計算項目_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalculateReadOnly", this.defaultCalculateReadOnly);
            // 日付
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDate", this.defaultDate);
            // 日付_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDateExternal", this.defaultDateExternal);
            // 日付_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDateReadOnly", this.defaultDateReadOnly);
            // 日付_カレンダー表示
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDate", this.defaultCalendarDate);
            // 日付_カレンダー表示_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDateExternal", this.defaultCalendarDateExternal);
            // 日付_カレンダー表示_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCalendarDateReadOnly", this.defaultCalendarDateReadOnly);
            // 時刻
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTime", this.defaultTime);
            // 時刻_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTimeExternal", this.defaultTimeExternal);
            // 時刻_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTimeReadOnly", this.defaultTimeReadOnly);
            // チェックボックス
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCheck", this.defaultCheck);
            // チェックボックス_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCheckExternal", this.defaultCheckExternal);
            // チェックボックス_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCheckReadOnly", this.defaultCheckReadOnly);
            // 複数選択肢（数値）
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumber", this.defaultMultipleChoiceNumber);
            // 複数選択肢（数値）_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumberExternal", this.defaultMultipleChoiceNumberExternal);
            // 複数選択肢（数値）_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultipleChoiceNumberReadOnly", this.defaultMultipleChoiceNumberReadOnly);
            // 選択肢計算（数値）
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculate", this.defaultMCNCalculate);
            // 選択肢計算（数値）_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculateExternal", this.defaultMCNCalculateExternal);
            // 選択肢計算（数値）_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMCNCalculateReadOnly", this.defaultMCNCalculateReadOnly);
            // 段階評価
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelect", this.defaultSelect);
            // 段階評価_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelectExternal", this.defaultSelectExternal);
            // 段階評価_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelectReadOnly", this.defaultSelectReadOnly);
            // 複数選択
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelect", this.defaultMultiSelect);
            // 複数選択_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelectExternal", this.defaultMultiSelectExternal);
            // 複数選択_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultMultiSelectReadOnly", this.defaultMultiSelectReadOnly);
            // 画像
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultImage", this.defaultImage);
            // 画像_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultImageExternal", this.defaultImageExternal);
            // 画像_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultImageReadOnly", this.defaultImageReadOnly);
            // 作成者
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCreate", this.defaultCreate);
            // 作成者_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCreateExternal", this.defaultCreateExternal);
            // 作成者_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCreateReadOnly", this.defaultCreateReadOnly);
            // 検査者
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInspect", this.defaultInspect);
            // 検査者_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInspectExternal", this.defaultInspectExternal);
            // 検査者_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultInspectReadOnly", this.defaultInspectReadOnly);
            // 承認者
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultApprove", this.defaultApprove);
            // 承認者_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultApproveExternal", this.defaultApproveExternal);
            // 承認者_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultApproveReadOnly", this.defaultApproveReadOnly);
            // 登録者
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistration", this.defaultRegistration);
            // 登録者_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationExternal", this.defaultRegistrationExternal);
            // 登録者_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationReadOnly", this.defaultRegistrationReadOnly);
            // 登録日時
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDate", this.defaultRegistrationDate);
            // 登録日時_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDateExternal", this.defaultRegistrationDateExternal);
            // 登録日時_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultRegistrationDateReadOnly", this.defaultRegistrationDateReadOnly);
            // 更新者
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdate", this.defaultLatestUpdate);
            // 更新者_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateExternal", this.defaultLatestUpdateExternal);
            // 更新者_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateReadOnly", this.defaultLatestUpdateReadOnly);
            // 更新日時
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDate", this.defaultLatestUpdateDate);
            // 更新日時_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDateExternal", this.defaultLatestUpdateDateExternal);
            // 更新日時_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLatestUpdateDateReadOnly", this.defaultLatestUpdateDateReadOnly);
            // QRコード
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultQRCode", this.defaultQRCode);
            // QRコード_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultQRCodeExternal", this.defaultQRCodeExternal);
            // QRコード_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultQRCodeReadOnly", this.defaultQRCodeReadOnly);
            // コードリーダー
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCodeReader", this.defaultCodeReader);
            // コードリーダー_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCodeReaderExternal", this.defaultCodeReaderExternal);
            // コードリーダー_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultCodeReaderReadOnly", this.defaultCodeReaderReadOnly);
            // 位置情報
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultGps", this.defaultGps);
            // 位置情報_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultGpsExternal", this.defaultGpsExternal);
            // 位置情報_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultGpsReadOnly", this.defaultGpsReadOnly);
            // フリー手書き
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeDraw", this.defaultFreeDraw);
            // フリー手書き_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeDrawExternal", this.defaultFreeDrawExternal);
            // フリー手書き_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultFreeDrawReadOnly", this.defaultFreeDrawReadOnly);
            // 時刻計算
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculate", this.defaultTimeCalculate);
            // 時刻計算_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculateExternal", this.defaultTimeCalculateExternal);
            // 時刻計算_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultTimeCalculateReadOnly", this.defaultTimeCalculateReadOnly);
            // 選択項目マスター
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelectMaster", this.defaultSelectMaster);
            // 選択項目マスター_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelectMasterExternal", this.defaultSelectMasterExternal);
            // 選択項目マスター_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultSelectMasterReadOnly", this.defaultSelectMasterReadOnly);
            // アクション
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultAction", this.defaultAction);
            // アクション_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultActionExternal", this.defaultActionExternal);
            // アクション_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultActionReadOnly", this.defaultActionReadOnly);
            // ログインユーザーマスター
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLoginUser", this.defaultLoginUser);
            // ログインユーザーマスター_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLoginUserExternal", this.defaultLoginUserExternal);
            // ログインユーザーマスター_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultLoginUserReadOnly", this.defaultLoginUserReadOnly);
            // 図面画像
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImage", this.defaultDrawingImage);
            // 図面画像_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImageExternal", this.defaultDrawingImageExternal);
            // 図面画像_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingImageReadOnly", this.defaultDrawingImageReadOnly);
            // 図面ピンNO
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNo", this.defaultDrawingPinNo);
            // 図面ピンNO_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNoExternal", this.defaultDrawingPinNoExternal);
            // 図面ピンNO_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultDrawingPinNoReadOnly", this.defaultDrawingPinNoReadOnly);
            // ピンItemテーブルの項目NO
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNo", this.defaultPinItemTableNo);
            // ピンItemテーブルの項目NO_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNoExternal", this.defaultPinItemTableNoExternal);
            // ピンItemテーブルの項目NO_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultPinItemTableNoReadOnly", this.defaultPinItemTableNoReadOnly);
            // 音声記録
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecording", this.defaultAudioRecording);
            // 音声記録_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecordingExternal", this.defaultAudioRecordingExternal);
            // 音声記録_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultAudioRecordingReadOnly", this.defaultAudioRecordingReadOnly);
            // Scandit
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultScandit", this.defaultScandit);
            // Scandit_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultScanditExternal", this.defaultScanditExternal);
            // Scandit_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultScanditReadOnly", this.defaultScanditReadOnly);
            // EdgeOCR
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCR", this.defaultEdgeOCR);
            // EdgeOCR_編集画面連携
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCRExternal", this.defaultEdgeOCRExternal);
            // EdgeOCR_現場入力
            iniXml.Put<string>(LibConMasConfig.SectionDefault, "DefaultEdgeOCRReadOnly", this.defaultEdgeOCRReadOnly);

            // Excel定義をComモジュール経由でインポートする
            iniXml.Put<bool>(LibConMasConfig.SectionDefinitionSetting, "ImportDefinitionExcelCom", this.importDefinitionExcelCom);

            // DevExpressの使用可否
            iniXml.Put<int>(LibConMasConfig.SectionFeature, "EnableDevExpress", this.enableDevExpress);
        }

        /// <summary>
        /// ローカル設定ファイルへの値を保存します
        /// </summary>
        /// <param name="iniXml"></param>
        public void SaveLocal(IniXml iniXml)
        {
            // ローカル設定
            iniXml.Put<string>(LibConMasConfig.SectionLog, "DenySections", SetToText(this.denyLogSections));
            // Writes each deny set as comma text from SetToText. A set holding debug and info is
            // written as debug,info or info,debug depending on enumeration order, and TextToSet
            // reads either back to the same set.
            iniXml.Put<string>(LibConMasConfig.SectionLog, "DenyKinds", SetToText(this.denyLogKinds));
        }
        /// <summary>
        /// 抑止する ログレポートのセクション名 (セットのように使用する)
        /// 
        /// UserIni.xmlに格納する
        /// </summary>
        public ISet<string> DenyLogSections
        {
            // Returns the live set, not a copy. Names a caller adds or removes here are exactly
            // what SaveLocal writes next, and Load refills this same object, so a reference kept
            // across a reload stays current.
            get { return denyLogSections; }
        }
        /// <summary>
        /// 抑止する ログレポートの種別名 (セットのように使用する)
        /// 
        /// UserIni.xmlに格納する
        /// </summary>
        public ISet<string> DenyLogKinds
        {
            // Same live-set behaviour as DenyLogSections. The set starts with the single entry
            // debug, so debug reports are denied until a loaded DenyKinds or a caller removes it.
            get { return denyLogKinds; }
        }


        #region マスターから設定できるプロパティープロパティ
        /// <summary>
        /// データベースファイルがあるディレクトリの保存先
        /// データベースの場所を変更したい場合は、
        /// CommonConfigなりにDatabaseDirectoryの値を変更してください。
        /// </summary>
        public string DatabaseDirectory
        {
            // Load reads this from the Server section, but neither SaveGlobal nor SaveLocal writes
            // it, so an assigned value is not persisted by this class.
            get { return databaseDirectory; }
            set { databaseDirectory = value; }
        }

        /// <summary>
        /// サーバー URL
        /// </summary>
        public string ServerURL
        {
            // This is separate from ServerUri. This string is read from the ServerURL key and
            // written back by SaveGlobal, whereas ServerUri is read but not written.
            get { return serverURL; }
            set { serverURL = value; }
        }

        /// <summary>
        /// ユーザーID
        /// </summary>
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password
        {
            // Holds the decrypted plain text. Encryption happens only inside SaveGlobal and
            // decryption only inside Load, so a value assigned here is stored as given and
            // encrypted on the next SaveGlobal.
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// ログイン名
        /// </summary>
        public string ServerLoginName
        {
            // Neither Load nor either save method touches this field. It starts empty and keeps
            // whatever is assigned during the run.
            get { return serverLoginName; }
            set { serverLoginName = value; }
        }

        /// <summary>
        /// クラウドサーバー パスワード
        /// </summary>
        public string ServerPassword
        {
            // Like ServerLoginName, this field is never loaded or saved and is held in plain text
            // only for the running process.
            get { return serverPassword; }
            set { serverPassword = value; }
        }

        /// <summary>
        /// クラウドサーバー URI
        /// </summary>
        public Uri ServerUri
        {
            // Starts as the built-in gateway address and can be replaced by the ServerUri key
            // through GetTo<Uri>. SaveGlobal does not write it back, and the setter stores any
            // Uri, including null, without checks.
            get { return serverUri; }
            set { serverUri = value; }
        }

        /// <summary>
        /// 言語
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// 名称重複OKの設定
        /// </summary>
        public int NameUniqueMode
        {
            // Stored as an int. Load parses it from text with int.Parse and SaveGlobal writes it
            // with Put<int>.
            get { return nameUniqueMode; }
            set { nameUniqueMode = value; }
        }

        /// <summary>
        /// ネットワーク初期値 
        /// </summary>
        public int NetworkMessage
        {
            get { return networkMessage; }
            set { networkMessage = value; }
        }

        /// <summary>
        /// カーボンコピー初期値 
        /// </summary>
        public int CarbonCopyMessage
        {
            get { return carbonCopyMessage; }
            set { carbonCopyMessage = value; }
        }

        /// <summary>
        /// 移動時のコピー初期値 
        /// </summary>
        public int MoveCopyMessage
        {
            get { return moveCopyMessage; }
            set { moveCopyMessage = value; }
        }

        /// <summary>
        /// アップデート時に Expect: 100-Continue を送るかどうか
        /// </summary>
        public bool Expect100Continue
        {
            // Defaults to true both in the field initializer and in the seed Load uses, so only an
            // explicit false in the file or an assignment turns it off.
            get { return this.expect100Continue; }
            set { this.expect100Continue = value; }
        }

        /// <summary>
        /// エクセルのデータを入力した際、入力していない行へのフォント変更を行う
        /// </summary>
        public bool ExcelFontCheck
        {
            get { return this.excelFontCheck; }
            set { this.excelFontCheck = value; }
        }

        /// <summary>
        /// エクセル入力時のメッセージを非表示にする
        /// </summary>
        public bool ExcelInputMessageCheck
        {
            get { return excelInputMessageCheck; }
            set { excelInputMessageCheck = value; }
        }

        /// <summary>
        /// Excel入力のテキストエリア機能を使用する
        /// </summary>
        public bool ChangeNewExcelFunction
        {
            get { return changeNewExcelFunction; }
            set { changeNewExcelFunction = value; }
        }

        /// <summary>
        /// 説明表示の有無
        /// </summary>
        public bool SettingVisible
        {
            get { return settingVisible; }
            set { settingVisible = value; }
        }

        /// <summary>
        /// プロキシを設定する
        /// </summary>
        public bool ProxySetting
        {
            // A switch only. The proxy address, port, user and password are loaded and saved
            // whatever its value, so turning it off keeps the other proxy values.
            get { return proxySetting; }
            set { proxySetting = value; }
        }

        /// <summary>
        /// プロキシのサーバIP
        /// </summary>
        public string ProxyServerIp
        {
            get { return proxyServerIp; }
            set { proxyServerIp = value; }
        }
        /// <summary>
        /// プロキシポート番号
        /// </summary>
        public int ProxyPort
        {
            // Starts at 0. Load reads it with GetTo<int> directly, not through int.Parse, and
            // SaveGlobal writes it with Put<int>. The setter stores any int as given.
            get { return proxyPort; }
            set { proxyPort = value; }
        }
        /// <summary>
        /// プロキシユーザーID
        /// </summary>
        public string ProxyUserId
        {
            get { return proxyUserId; }
            set { proxyUserId = value; }
        }

        /// <summary>
        /// プロキシユーザーPassword
        /// </summary>
        public string ProxyPassWord
        {
            // Plain text like Password. SaveGlobal encrypts it with EncryptString using the shared
            // key string, and Load decrypts it only when the stored text is not empty.
            get { return proxyPassWord; }
            set { proxyPassWord = value; }
        }

        /// <summary>
        /// カスタム項目で使用済項目を隠す
        /// </summary>
        public bool HideUsedCustomField
        {
            get { return hideUsedCustomField; }
            set { hideUsedCustomField = value; }
        }

        /// <summary>
        /// 入力不可以外の判定用色
        /// </summary>
        public string InitInputJudgeColor
        {
            // Starts as Red. It is read and written as a plain string, so any text, including an
            // unknown colour name, is kept as given.
            get { return this.initInputJudgeColor; }
            set { this.initInputJudgeColor = value; }
        }

        /// <summary>
        /// 一覧ソート指定:項目ID
        /// </summary>
        public string ListSortId
        {
            // Starts as update and is stored as free text in the Server section. Nothing here
            // checks it against real column IDs.
            get { return this.listSortId; }
            set { this.listSortId = value; }
        }

        /// <summary>
        /// 一覧ソート指定:ソート種別
        /// </summary>
        public string ListSortType
        {
            // Starts as desc. Like ListSortId it is a plain string, read and saved without
            // checking its value.
            get { return this.listSortType; }
            set { this.listSortType = value; }
        }

        /// <summary>
        /// 検索名称指定トグル押下状態
        /// </summary>
        public bool SearchNameToggleState
        {
            get { return this.searchNameToggleState; }
            set { this.searchNameToggleState = value; }
        }

        /// <summary>
        /// 検索ID指定トグル押下状態
        /// </summary>
        public bool SearchIdToggleState
        {
            get { return this.searchIdToggleState; }
            set { this.searchIdToggleState = value; }
        }

        /// <summary>
        /// 検索備考指定トグル押下状態
        /// </summary>
        public bool SearchRemarksToggleState
        {
            get { return this.searchRemarksToggleState; }
            set { this.searchRemarksToggleState = value; }
        }

        /// <summary>
        /// 通信タイムアウト時間(秒)
        /// </summary>
        public int RequestTimeout
        {
            // A value in seconds, starting at DefaultTimeout, which is 2. It is read with
            // GetTo<int> and saved with Put<int>, and the setter stores any int, including 0 or a
            // negative number.
            get { return this.requestTimeout; }
            set { this.requestTimeout = value; }
        }

        /// <summary>
        /// ActiveDirectory認証機能利用のON/OFF
        /// </summary>
        public bool UseADAuthentication
        {
            // Independent of UseMEIDAuthentication. This class does not tie the two flags
            // together, so both can be true at once.
            get { return this.useADAuthentication; }
            set { this.useADAuthentication = value; }
        }

        /// <summary>
        /// Microsoft Entra ID認証機能利用のON/OFF
        /// </summary>
        public bool UseMEIDAuthentication
        {
            // Read with GetTo<bool> and written with Put<bool> under the Server section, next to
            // the Active Directory flag.
            get { return this.useMEIDAuthentication; }
            set { this.useMEIDAuthentication = value; }
        }

        /// <summary>
        /// 端末識別GUID
        /// </summary>
        public string TerminalId
        {
            // Stored under the lower-case key guid. It starts empty and nothing in this class
            // creates a GUID, so it stays empty until it is loaded or assigned.
            get { return this.terminalId; }
            set { this.terminalId = value; }
        }
        #endregion マスターから設定できるプロパティー



        #region Server以下のデフォルトプロロパティー
        /// <summary>
        /// キーボードテキスト
        /// </summary>
        public string DefaultKeyboardText
        {
            // This and each Default property down to DefaultEdgeOCRReadOnly wrap one string field.
            // Load fills them from the Default section and SaveGlobal writes them back under the
            // same key names, in the same order. All start empty and none is parsed or checked
            // here.
            get { return defaultKeyboardText; }
            set { defaultKeyboardText = value; }
        }
        /// <summary>
        /// キーボードテキスト_編集画面連携
        /// </summary>
        public string DefaultKeyboardTextExternal
        {
            get { return defaultKeyboardTextExternal; }
            set { defaultKeyboardTextExternal = value; }
        }
        /// <summary>
        /// キーボードテキスト_現場入力
        /// </summary>
        public string DefaultKeyboardTextReadOnly
        {
            get { return defaultKeyboardTextReadOnly; }
            set { defaultKeyboardTextReadOnly = value; }
        }
        /// <summary>
        /// 自由入力
        /// </summary>
        public string DefaultHandwriting
        {
            get { return defaultHandwriting; }
            set { defaultHandwriting = value; }
        }
        /// <summary>
        /// 自由入力_編集画面連携
        /// </summary>
        public string DefaultHandwritingExternal
        {
            get { return defaultHandwritingExternal; }
            set { defaultHandwritingExternal = value; }
        }
        /// <summary>
        /// 自由入力_現場入力
        /// </summary>
        public string DefaultHandwritingReadOnly
        {
            get { return defaultHandwritingReadOnly; }
            set { defaultHandwritingReadOnly = value; }
        }
        /// <summary>
        /// 定型入力
        /// </summary>
        public string DefaultFixedText
        {
            get { return defaultFixedText; }
            set { defaultFixedText = value; }
        }
        /// <summary>
        /// 定型入力_編集画面連携
        /// </summary>
        public string DefaultFixedTextExternal
        {
            get { return defaultFixedTextExternal; }
            set { defaultFixedTextExternal = value; }
        }
        /// <summary>
        /// 定形入力_現場入力
        /// </summary>
        public string DefaultFixedTextReadOnly
        {
            // The summary says 定形 where the neighbours say 定型, but the key
            // DefaultFixedTextReadOnly is the same in Load and SaveGlobal.
            get { return defaultFixedTextReadOnly; }
            set { defaultFixedTextReadOnly = value; }
        }
        /// <summary>
        /// フリーテキスト
        /// </summary>
        public string DefaultFreeText
        {
            get { return defaultFreeText; }
            set { defaultFreeText = value; }
        }
        /// <summary>
        /// フリーテキスト_編集画面連携
        /// </summary>
        public string DefaultFreeTextExternal
        {
            get { return defaultFreeTextExternal; }
            set { defaultFreeTextExternal = value; }
        }
        /// <summary>
        /// フリーテキスト_現場入力
        /// </summary>
        public string DefaultFreeTextReadOnly
        {
            get { return defaultFreeTextReadOnly; }
            set { defaultFreeTextReadOnly = value; }
        }
        /// <summary>
        /// 数値
        /// </summary>
        public string DefaultNumeric
        {
            get { return defaultNumeric; }
            set { defaultNumeric = value; }
        }
        /// <summary>
        /// 数値_編集画面連携
        /// </summary>
        public string DefaultNumericExternal
        {
            get { return defaultNumericExternal; }
            set { defaultNumericExternal = value; }
        }
        /// <summary>
        /// 数値_現場入力
        /// </summary>
        public string DefaultNumericReadOnly
        {
            get { return defaultNumericReadOnly; }
            set { defaultNumericReadOnly = value; }
        }
        /// <summary>
        /// 入力可能数値
        /// </summary>
        public string DefaultInputNumeric
        {
            get { return defaultInputNumeric; }
            set { defaultInputNumeric = value; }
        }
        /// <summary>
        /// 入力可能数値_編集画面連携
        /// </summary>
        public string DefaultInputNumericExternal
        {
            get { return defaultInputNumericExternal; }
            set { defaultInputNumericExternal = value; }
        }
        /// <summary>
        /// 入力可能数値_現場入力
        /// </summary>
        public string DefaultInputNumericReadOnly
        {
            get { return defaultInputNumericReadOnly; }
            set { defaultInputNumericReadOnly = value; }
        }
        /// <summary>
        /// 入力指定数値
        /// </summary>
        public string DefaultNumberHours
        {
            get { return defaultNumberHours; }
            set { defaultNumberHours = value; }
        }
        /// <summary>
        /// 入力指定数値_編集画面連携
        /// </summary>
        public string DefaultNumberHoursExternal
        {
            get { return defaultNumberHoursExternal; }
            set { defaultNumberHoursExternal = value; }
        }
        /// <summary>
        /// 入力指定数値_現場入力
        /// </summary>
        public string DefaultNumberHoursReadOnly
        {
            get { return defaultNumberHoursReadOnly; }
            set { defaultNumberHoursReadOnly = value; }
        }
        /// <summary>
        /// 計算項目
        /// </summary>
        public string DefaultCalculate
        {
            get { return defaultCalculate; }
            set { defaultCalculate = value; }
        }
        /// <summary>
        /// 計算項目_編集画面連携
        /// </summary>
        public string DefaultCalculateExternal
        {
            // Load reads this from DefaultCalculateExternal, the same key SaveGlobal writes, so
            // the value round-trips even though the label above the read is cut short.
            get { return defaultCalculateExternal; }
            set { defaultCalculateExternal = value; }
        }
        /// <summary>
        /// 計算項目_現場入力
        /// </summary>
        public string DefaultCalculateReadOnly
        {
            get { return defaultCalculateReadOnly; }
            set { defaultCalculateReadOnly = value; }
        }
        /// <summary>
        /// 日付
        /// </summary>
        public string DefaultDate
        {
            get { return defaultDate; }
            set { defaultDate = value; }
        }
        /// <summary>
        /// 日付_編集画面連携
        /// </summary>
        public string DefaultDateExternal
        {
            get { return defaultDateExternal; }
            set { defaultDateExternal = value; }
        }
        /// <summary>
        /// 日付_現場入力
        /// </summary>
        public string DefaultDateReadOnly
        {
            get { return defaultDateReadOnly; }
            set { defaultDateReadOnly = value; }
        }
        /// <summary>
        /// 日付_カレンダー表示
        /// </summary>
        public string DefaultCalendarDate
        {
            get { return defaultCalendarDate; }
            set { defaultCalendarDate = value; }
        }
        /// <summary>
        /// 日付_カレンダー表示_編集画面連携
        /// </summary>
        public string DefaultCalendarDateExternal
        {
            get { return defaultCalendarDateExternal; }
            set { defaultCalendarDateExternal = value; }
        }
        /// <summary>
        /// 日付_カレンダー表示_現場入力
        /// </summary>
        public string DefaultCalendarDateReadOnly
        {
            get { return defaultCalendarDateReadOnly; }
            set { defaultCalendarDateReadOnly = value; }
        }
        /// <summary>
        /// 時刻
        /// </summary>
        public string DefaultTime
        {
            get { return defaultTime; }
            set { defaultTime = value; }
        }
        /// <summary>
        /// 時刻_編集画面連携
        /// </summary>
        public string DefaultTimeExternal
        {
            get { return defaultTimeExternal; }
            set { defaultTimeExternal = value; }
        }
        /// <summary>
        /// 時刻_現場入力
        /// </summary>
        public string DefaultTimeReadOnly
        {
            get { return defaultTimeReadOnly; }
            set { defaultTimeReadOnly = value; }
        }
        /// <summary>
        /// チェックボックス
        /// </summary>
        public string DefaultCheck
        {
            get { return defaultCheck; }
            set { defaultCheck = value; }
        }
        /// <summary>
        /// チェックボックス_編集画面連携
        /// </summary>
        public string DefaultCheckExternal
        {
            get { return defaultCheckExternal; }
            set { defaultCheckExternal = value; }
        }
        /// <summary>
        /// チェックボックス_現場入力
        /// </summary>
        public string DefaultCheckReadOnly
        {
            get { return defaultCheckReadOnly; }
            set { defaultCheckReadOnly = value; }
        }
        /// <summary>
        /// 複数選択肢（数値）
        /// </summary>
        public string DefaultMultipleChoiceNumber
        {
            get { return defaultMultipleChoiceNumber; }
            set { defaultMultipleChoiceNumber = value; }
        }
        /// <summary>
        /// 複数選択肢（数値）_編集画面連携
        /// </summary>
        public string DefaultMultipleChoiceNumberExternal
        {
            get { return defaultMultipleChoiceNumberExternal; }
            set { defaultMultipleChoiceNumberExternal = value; }
        }
        /// <summary>
        /// 複数選択肢（数値）_現場入力
        /// </summary>
        public string DefaultMultipleChoiceNumberReadOnly
        {
            get { return defaultMultipleChoiceNumberReadOnly; }
            set { defaultMultipleChoiceNumberReadOnly = value; }
        }
        /// <summary>
        /// 選択肢計算（数値）
        /// </summary>
        public string DefaultMCNCalculate
        {
            get { return defaultMCNCalculate; }
            set { defaultMCNCalculate = value; }
        }
        /// <summary>
        /// 選択肢計算（数値）_編集画面連携
        /// </summary>
        public string DefaultMCNCalculateExternal
        {
            get { return defaultMCNCalculateExternal; }
            set { defaultMCNCalculateExternal = value; }
        }
        /// <summary>
        /// 選択肢計算（数値）_現場入力
        /// </summary>
        public string DefaultMCNCalculateReadOnly
        {
            get { return defaultMCNCalculateReadOnly; }
            set { defaultMCNCalculateReadOnly = value; }
        }
        /// <summary>
        /// 段階評価
        /// </summary>
        public string DefaultSelect
        {
            get { return defaultSelect; }
            set { defaultSelect = value; }
        }
        /// <summary>
        /// 段階評価_編集画面連携
        /// </summary>
        public string DefaultSelectExternal
        {
            get { return defaultSelectExternal; }
            set { defaultSelectExternal = value; }
        }
        /// <summary>
        /// 段階評価_現場入力
        /// </summary>
        public string DefaultSelectReadOnly
        {
            get { return defaultSelectReadOnly; }
            set { defaultSelectReadOnly = value; }
        }
        /// <summary>
        /// 複数選択
        /// </summary>
        public string DefaultMultiSelect
        {
            get { return defaultMultiSelect; }
            set { defaultMultiSelect = value; }
        }
        /// <summary>
        /// 複数選択_編集画面連携
        /// </summary>
        public string DefaultMultiSelectExternal
        {
            get { return defaultMultiSelectExternal; }
            set { defaultMultiSelectExternal = value; }
        }
        /// <summary>
        /// 複数選択_現場入力
        /// </summary>
        public string DefaultMultiSelectReadOnly
        {
            get { return defaultMultiSelectReadOnly; }
            set { defaultMultiSelectReadOnly = value; }
        }
        /// <summary>
        /// 画像
        /// </summary>
        public string DefaultImage
        {
            get { return defaultImage; }
            set { defaultImage = value; }
        }
        /// <summary>
        /// 画像_編集画面連携
        /// </summary>
        public string DefaultImageExternal
        {
            get { return defaultImageExternal; }
            set { defaultImageExternal = value; }
        }
        /// <summary>
        /// 画像_現場入力
        /// </summary>
        public string DefaultImageReadOnly
        {
            get { return defaultImageReadOnly; }
            set { defaultImageReadOnly = value; }
        }
        /// <summary>
        /// 作成者
        /// </summary>
        public string DefaultCreate
        {
            get { return defaultCreate; }
            set { defaultCreate = value; }
        }
        /// <summary>
        /// 作成者_編集画面連携
        /// </summary>
        public string DefaultCreateExternal
        {
            get { return defaultCreateExternal; }
            set { defaultCreateExternal = value; }
        }
        /// <summary>
        /// 作成者_現場入力
        /// </summary>
        public string DefaultCreateReadOnly
        {
            get { return defaultCreateReadOnly; }
            set { defaultCreateReadOnly = value; }
        }
        /// <summary>
        /// 検査者
        /// </summary>
        public string DefaultInspect
        {
            get { return defaultInspect; }
            set { defaultInspect = value; }
        }
        /// <summary>
        /// 検査者_編集画面連携
        /// </summary>
        public string DefaultInspectExternal
        {
            get { return defaultInspectExternal; }
            set { defaultInspectExternal = value; }
        }
        /// <summary>
        /// 検査者_現場入力
        /// </summary>
        public string DefaultInspectReadOnly
        {
            get { return defaultInspectReadOnly; }
            set { defaultInspectReadOnly = value; }
        }
        /// <summary>
        /// 承認者
        /// </summary>
        public string DefaultApprove
        {
            get { return defaultApprove; }
            set { defaultApprove = value; }
        }
        /// <summary>
        /// 承認者_編集画面連携
        /// </summary>
        public string DefaultApproveExternal
        {
            get { return defaultApproveExternal; }
            set { defaultApproveExternal = value; }
        }
        /// <summary>
        /// 承認者_現場入力
        /// </summary>
        public string DefaultApproveReadOnly
        {
            get { return defaultApproveReadOnly; }
            set { defaultApproveReadOnly = value; }
        }
        /// <summary>
        /// 登録者
        /// </summary>
        public string DefaultRegistration
        {
            get { return defaultRegistration; }
            set { defaultRegistration = value; }
        }
        /// <summary>
        /// 登録者_編集画面連携
        /// </summary>
        public string DefaultRegistrationExternal
        {
            get { return defaultRegistrationExternal; }
            set { defaultRegistrationExternal = value; }
        }
        /// <summary>
        /// 登録者_現場入力
        /// </summary>
        public string DefaultRegistrationReadOnly
        {
            get { return defaultRegistrationReadOnly; }
            set { defaultRegistrationReadOnly = value; }
        }
        /// <summary>
        /// 登録日時
        /// </summary>
        public string DefaultRegistrationDate
        {
            get { return defaultRegistrationDate; }
            set { defaultRegistrationDate = value; }
        }
        /// <summary>
        /// 登録日時_編集画面連携
        /// </summary>
        public string DefaultRegistrationDateExternal
        {
            get { return defaultRegistrationDateExternal; }
            set { defaultRegistrationDateExternal = value; }
        }
        /// <summary>
        /// 登録日時_現場入力
        /// </summary>
        public string DefaultRegistrationDateReadOnly
        {
            get { return defaultRegistrationDateReadOnly; }
            set { defaultRegistrationDateReadOnly = value; }
        }
        /// <summary>
        /// 更新者
        /// </summary>
        public string DefaultLatestUpdate
        {
            get { return defaultLatestUpdate; }
            set { defaultLatestUpdate = value; }
        }
        /// <summary>
        /// 更新者_編集画面連携
        /// </summary>
        public string DefaultLatestUpdateExternal
        {
            get { return defaultLatestUpdateExternal; }
            set { defaultLatestUpdateExternal = value; }
        }
        /// <summary>
        /// 更新者_現場入力
        /// </summary>
        public string DefaultLatestUpdateReadOnly
        {
            get { return defaultLatestUpdateReadOnly; }
            set { defaultLatestUpdateReadOnly = value; }
        }
        /// <summary>
        /// 更新日時
        /// </summary>
        public string DefaultLatestUpdateDate
        {
            get { return defaultLatestUpdateDate; }
            set { defaultLatestUpdateDate = value; }
        }
        /// <summary>
        /// 更新日時_編集画面連携
        /// </summary>
        public string DefaultLatestUpdateDateExternal
        {
            get { return defaultLatestUpdateDateExternal; }
            set { defaultLatestUpdateDateExternal = value; }
        }
        /// <summary>
        /// 更新日時_現場入力
        /// </summary>
        public string DefaultLatestUpdateDateReadOnly
        {
            get { return defaultLatestUpdateDateReadOnly; }
            set { defaultLatestUpdateDateReadOnly = value; }
        }
        /// <summary>
        /// QRコード
        /// </summary>
        public string DefaultQRCode
        {
            get { return defaultQRCode; }
            set { defaultQRCode = value; }
        }
        /// <summary>
        /// QRコード_編集画面連携
        /// </summary>
        public string DefaultQRCodeExternal
        {
            get { return defaultQRCodeExternal; }
            set { defaultQRCodeExternal = value; }
        }
        /// <summary>
        /// QRコード_現場入力
        /// </summary>
        public string DefaultQRCodeReadOnly
        {
            get { return defaultQRCodeReadOnly; }
            set { defaultQRCodeReadOnly = value; }
        }
        /// <summary>
        /// コードリーダー
        /// </summary>
        public string DefaultCodeReader
        {
            get { return defaultCodeReader; }
            set { defaultCodeReader = value; }
        }
        /// <summary>
        /// コードリーダー_編集画面連携
        /// </summary>
        public string DefaultCodeReaderExternal
        {
            get { return defaultCodeReaderExternal; }
            set { defaultCodeReaderExternal = value; }
        }
        /// <summary>
        /// コードリーダー_現場入力
        /// </summary>
        public string DefaultCodeReaderReadOnly
        {
            get { return defaultCodeReaderReadOnly; }
            set { defaultCodeReaderReadOnly = value; }
        }
        /// <summary>
        /// 位置情報
        /// </summary>
        public string DefaultGps
        {
            get { return defaultGps; }
            set { defaultGps = value; }
        }
        /// <summary>
        /// 位置情報_編集画面連携
        /// </summary>
        public string DefaultGpsExternal
        {
            get { return defaultGpsExternal; }
            set { defaultGpsExternal = value; }
        }
        /// <summary>
        /// 位置情報_現場入力
        /// </summary>
        public string DefaultGpsReadOnly
        {
            get { return defaultGpsReadOnly; }
            set { defaultGpsReadOnly = value; }
        }
        /// <summary>
        /// フリー手書き
        /// </summary>
        public string DefaultFreeDraw
        {
            get { return defaultFreeDraw; }
            set { defaultFreeDraw = value; }
        }
        /// <summary>
        /// フリー手書き_編集画面連携
        /// </summary>
        public string DefaultFreeDrawExternal
        {
            get { return defaultFreeDrawExternal; }
            set { defaultFreeDrawExternal = value; }
        }
        /// <summary>
        /// フリー手書き_現場入力
        /// </summary>
        public string DefaultFreeDrawReadOnly
        {
            get { return defaultFreeDrawReadOnly; }
            set { defaultFreeDrawReadOnly = value; }
        }
        /// <summary>
        /// 時刻計算
        /// </summary>
        public string DefaultTimeCalculate
        {
            get { return defaultTimeCalculate; }
            set { defaultTimeCalculate = value; }
        }
        /// <summary>
        /// 時刻計算_編集画面連携
        /// </summary>
        public string DefaultTimeCalculateExternal
        {
            get { return defaultTimeCalculateExternal; }
            set { defaultTimeCalculateExternal = value; }
        }
        /// <summary>
        /// 時刻計算_現場入力
        /// </summary>
        public string DefaultTimeCalculateReadOnly
        {
            get { return defaultTimeCalculateReadOnly; }
            set { defaultTimeCalculateReadOnly = value; }
        }
        /// <summary>
        /// 選択項目マスター
        /// </summary>
        public string DefaultSelectMaster
        {
            get { return defaultSelectMaster; }
            set { defaultSelectMaster = value; }
        }
        /// <summary>
        /// 選択項目マスター_編集画面連携
        /// </summary>
        public string DefaultSelectMasterExternal
        {
            get { return defaultSelectMasterExternal; }
            set { defaultSelectMasterExternal = value; }
        }
        /// <summary>
        /// 選択項目マスター_現場入力
        /// </summary>
        public string DefaultSelectMasterReadOnly
        {
            get { return defaultSelectMasterReadOnly; }
            set { defaultSelectMasterReadOnly = value; }
        }
        /// <summary>
        /// アクション
        /// </summary>
        public string DefaultAction
        {
            get { return defaultAction; }
            set { defaultAction = value; }
        }
        /// <summary>
        /// アクション_編集画面連携
        /// </summary>
        public string DefaultActionExternal
        {
            get { return defaultActionExternal; }
            set { defaultActionExternal = value; }
        }
        /// <summary>
        /// アクション_現場入力
        /// </summary>
        public string DefaultActionReadOnly
        {
            get { return defaultActionReadOnly; }
            set { defaultActionReadOnly = value; }
        }
        /// <summary>
        /// ログインユーザーマスター
        /// </summary>
        public string DefaultLoginUser
        {
            get { return defaultLoginUser; }
            set { defaultLoginUser = value; }
        }
        /// <summary>
        /// ログインユーザーマスター_編集画面連携
        /// </summary>
        public string DefaultLoginUserExternal
        {
            get { return defaultLoginUserExternal; }
            set { defaultLoginUserExternal = value; }
        }
        /// <summary>
        /// ログインユーザーマスター_現場入力
        /// </summary>
        public string DefaultLoginUserReadOnly
        {
            get { return defaultLoginUserReadOnly; }
            set { defaultLoginUserReadOnly = value; }
        }
        /// <summary>
        /// 図面画像
        /// </summary>
        public string DefaultDrawingImage
        {
            get { return defaultDrawingImage; }
            set { defaultDrawingImage = value; }
        }
        /// <summary>
        /// 図面画像_編集画面連携
        /// </summary>
        public string DefaultDrawingImageExternal
        {
            get { return defaultDrawingImageExternal; }
            set { defaultDrawingImageExternal = value; }
        }
        /// <summary>
        /// 図面画像_現場入力
        /// </summary>
        public string DefaultDrawingImageReadOnly
        {
            get { return defaultDrawingImageReadOnly; }
            set { defaultDrawingImageReadOnly = value; }
        }
        /// <summary>
        /// 図面ピンNO
        /// </summary>
        public string DefaultDrawingPinNo
        {
            get { return defaultDrawingPinNo; }
            set { defaultDrawingPinNo = value; }
        }
        /// <summary>
        /// 図面ピンNO_編集画面連携
        /// </summary>
        public string DefaultDrawingPinNoExternal
        {
            get { return defaultDrawingPinNoExternal; }
            set { defaultDrawingPinNoExternal = value; }
        }
        /// <summary>
        /// 図面ピンNO_現場入力
        /// </summary>
        public string DefaultDrawingPinNoReadOnly
        {
            get { return defaultDrawingPinNoReadOnly; }
            set { defaultDrawingPinNoReadOnly = value; }
        }
        /// <summary>
        /// ピン Itemテーブルの項目NO
        /// </summary>
        public string DefaultPinItemTableNo
        {
            get { return defaultPinItemTableNo; }
            set { defaultPinItemTableNo = value; }
        }
        /// <summary>
        /// ピンItemテーブルの項目NO_編集画面連携
        /// </summary>
        public string DefaultPinItemTableNoExternal
        {
            get { return defaultPinItemTableNoExternal; }
            set { defaultPinItemTableNoExternal = value; }
        }
        /// <summary>
        /// ピンItemテーブルの項目NO_現場入力
        /// </summary>
        public string DefaultPinItemTableNoReadOnly
        {
            get { return defaultPinItemTableNoReadOnly; }
            set { defaultPinItemTableNoReadOnly = value; }
        }
        /// <summary>
        /// 音声記録
        /// </summary>
        public string DefaultAudioRecording
        {
            get { return defaultAudioRecording; }
            set { defaultAudioRecording = value; }
        }
        /// <summary>
        /// 音声記録_編集画面連携
        /// </summary>
        public string DefaultAudioRecordingExternal
        {
            get { return defaultAudioRecordingExternal; }
            set { defaultAudioRecordingExternal = value; }
        }
        /// <summary>
        /// 音声記録_現場入力
        /// </summary>
        public string DefaultAudioRecordingReadOnly
        {
            get { return defaultAudioRecordingReadOnly; }
            set { defaultAudioRecordingReadOnly = value; }
        }
        /// <summary>
        /// Scandit
        /// </summary>
        public string DefaultScandit
        {
            get { return defaultScandit; }
            set { defaultScandit = value; }
        }
        /// <summary>
        /// Scandit_編集画面連携
        /// </summary>
        public string DefaultScanditExternal
        {
            get { return defaultScanditExternal; }
            set { defaultScanditExternal = value; }
        }
        /// <summary>
        /// Scandit_現場入力
        /// </summary>
        public string DefaultScanditReadOnly
        {
            get { return defaultScanditReadOnly; }
            set { defaultScanditReadOnly = value; }
        }
        /// <summary>
        /// EdgeOCR
        /// </summary>
        public string DefaultEdgeOCR
        {
            // The last of the field-type defaults. A new field type needs a field, a GetTo in
            // Load, a Put in SaveGlobal and a property, all using one key name.
            get { return defaultEdgeOCR; }
            set { defaultEdgeOCR = value; }
        }
        /// <summary>
        /// EdgeOCR_編集画面連携
        /// </summary>
        public string DefaultEdgeOCRExternal
        {
            get { return defaultEdgeOCRExternal; }
            set { defaultEdgeOCRExternal = value; }
        }
        /// <summary>
        /// EdgeOCR_現場入力
        /// </summary>
        public string DefaultEdgeOCRReadOnly
        {
            get { return defaultEdgeOCRReadOnly; }
            set { defaultEdgeOCRReadOnly = value; }
        }

        /// <summary>
        /// Excel定義をComモジュール経由でインポートする
        /// </summary>
        public bool ImportDefinitionExcelCom
        {
            // Starts as true and lives in the DefinitionSetting section rather than Server or
            // Default. It is read with GetTo<bool> and written with Put<bool>.
            get { return importDefinitionExcelCom; }
            set { importDefinitionExcelCom = value; }
        }

        /// <summary>
        /// DevExpressの使用可否
        /// </summary>
        public int EnableDevExpress
        {
            // An int, not a bool, starting at 0. It is stored in the FeatureFlag section and only
            // held here, with no check on which values are meaningful.
            get { return enableDevExpress; }
            set { enableDevExpress = value; }
        }
        #endregion Server以下のデフォルトプロロパティー



        /// <summary>
        /// 暗号化する
        /// </summary>
        /// <param name="str">暗号化文字列</param>
        /// <returns>暗号化文字列</returns>
        public static String EncryptString(string str, string key)
        {
            //文字列をUTF8のByte配列に変換する
            byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(str);

            // Encrypts str with DES keyed from key and returns Base64 text. The key string's UTF-8
            // bytes are folded to eight bytes by ResizeBytesArray, and that array is used for both
            // key and IV, so DecryptString with the same key string reverses it exactly. With the
            // provider's default CBC mode and PKCS7 padding, the output length is the input length
            // rounded up to the next multiple of eight, always adding at least one byte. A 5-byte
            // password gives 8 bytes and 12 Base64 characters; an 8-byte one gives 16 bytes and 24
            // characters.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // UTF-8 means a non-ASCII character in the key contributes two to four bytes, all of
            // which take part in the fold.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
            // des.Key.Length is read from the key the provider generated when it was constructed,
            // eight bytes for DES. The Key setter throws CryptographicException for DES weak and
            // semi-weak keys, so a key string that folds to one of those cannot be used.
            des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
            // The IV length is the DES block size, also eight bytes, so the IV receives the same
            // contents as the key.
            des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

            //暗号化のストリームを作成する
            MemoryStream msEncrypt = new System.IO.MemoryStream();
            // The encryptor carries the key and IV set just above, so those assignments must come
            // before this call.
            ICryptoTransform desencrypt = des.CreateEncryptor();
            // In Write mode, plaintext written to encStream is encrypted and passed on into
            // msEncrypt.
            CryptoStream encStream = new CryptoStream(msEncrypt, desencrypt, CryptoStreamMode.Write);

            //暗号化データを送信する
            encStream.Write(strBytes, 0, strBytes.Length);
            // FlushFinalBlock pads and encrypts the last block. Without it msEncrypt would lack
            // the final block and DecryptString would fail on the padding. The padding is also why
            // an empty input still gives eight bytes.
            encStream.FlushFinalBlock();

            //暗号化データをByte配列に変換する
            byte[] encBytes = msEncrypt.ToArray();

            // Closing the CryptoStream also closes the MemoryStream beneath it; the ciphertext was
            // already copied out by ToArray.
            encStream.Close();
            msEncrypt.Close();

            //byte配列を文字列に変換して返す。
            return Convert.ToBase64String(encBytes);
        }

        /// <summary>
        /// 複合化する
        /// </summary>
        /// <param name="str">複合化文字列</param>
        /// <returns>複合化文字列</returns>
        public static String DecryptString(string str, string key)
        {
            // Reverses EncryptString: it builds the same key and IV from the key string, decodes
            // str from Base64, decrypts it, and reads the result as UTF-8 text. It recovers only
            // text that EncryptString made with an equal key string. FromBase64String throws
            // FormatException for non-Base64 input, and a different key string usually shows up as
            // a CryptographicException about padding when the reader reaches the end.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // These three steps must stay identical to EncryptString. Any change to how the key
            // string is encoded or folded makes every password already stored unreadable.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
            // Subject to the same rule as in EncryptString: a folded key that DES treats as weak
            // or semi-weak makes this setter throw.
            des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
            des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

            //複合化する文字列をByte配列に変換する
            byte[] strBytes = Convert.FromBase64String(str);

            //複合化のストリームを作成する
            MemoryStream msDecrypt = new System.IO.MemoryStream(strBytes);
            // The decryptor checks and strips the PKCS7 padding at the final block, which is where
            // a mismatched key usually fails.
            ICryptoTransform desdecrypt = des.CreateDecryptor();
            // In Read mode, ciphertext is pulled from msDecrypt through the decryptor only as the
            // reader asks for data, so nothing is decrypted until ReadToEnd runs.
            CryptoStream decStream = new CryptoStream(msDecrypt, desdecrypt, CryptoStreamMode.Read);

            //複合化されたデータを受信する
            StreamReader srDecrypt = new StreamReader(decStream, System.Text.Encoding.UTF8);

            //複合化されたデータを文字列に変換する
            string retStr = srDecrypt.ReadToEnd();
            // Closing the reader closes decStream and msDecrypt in turn; the two calls after it
            // close streams that are already closed.
            srDecrypt.Close();
            decStream.Close();
            msDecrypt.Close();

            // The returned text holds exactly the characters EncryptString was given, since both
            // sides use UTF-8 and the padding has been removed.
            return retStr;
        }

        /// <summary>
        /// byte配列の長さを変更する
        /// </summary>
        /// <param name="bytes">変更するByte配列</param>
        /// <param name="newSize">変更後のByte配列の長さ</param>
        /// <returns>変更後のByte配列</returns>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            // Fits bytes into exactly newSize bytes. Input no longer than newSize is copied to the
            // front and the remaining bytes stay zero. Longer input is folded by XOR, with byte i
            // landing on position i modulo newSize. With newSize 8 and ten input bytes b0 to b9,
            // positions 0 and 1 hold b0^b8 and b1^b9 and positions 2 to 7 hold b2 to b7. With five
            // input bytes, positions 5 to 7 stay zero.
            byte[] newBytes = new byte[newSize];
            // Equal lengths take this branch, so an eight-byte key is used unchanged as both key
            // and IV.
            if (bytes.Length <= newSize)
            {
                //新しいByte配列が大きい時はそのままコピー
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Copies byte for byte; the loop runs over the input length, so it cannot
                    // write past newSize in this branch.
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                //新しいByte配列のほうが小さい時は、
                //あふれた部分を排他的論理和を使用して、
                //新しいByte配列に順番に当てはめていく
                int pos = 0;
                // newBytes starts as zeros, so the first pass over positions 0 to newSize-1
                // amounts to a copy, and each later pass mixes more bytes in with XOR.
                for (int i = 0; i < bytes.Length; i++)
                {
                    // XOR-ing into the existing value keeps every input byte in the result.
                    // Changing one byte beyond position newSize-1 therefore still changes the
                    // derived key.
                    newBytes[pos++] ^= bytes[i];
                    // Wraps the write position back to 0 after the last slot. For a 20-byte key
                    // and newSize 8, bytes 8 to 15 fold onto positions 0 to 7 and bytes 16 to 19
                    // onto positions 0 to 3.
                    if (pos >= newBytes.Length)
                        pos = 0;
                }
            }
            // The result is always exactly newSize bytes long, which the DES Key and IV setters
            // require.
            return newBytes;
        }
    }
}

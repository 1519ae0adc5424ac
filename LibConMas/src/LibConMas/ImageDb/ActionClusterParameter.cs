/*
 * Holds the settings of an action button cluster and converts them to and from parameter text made
 * of keyed entries. The constructor and the ParameterText setter both parse that text in three
 * passes over the same entries. The first pass reads the action and text settings, the second
 * reads the button caption, layout and WindowsMode keys, and the last reads only the Menu entry.
 * The Menu entry comes last because the ServerMenuValue setter stores a value only once
 * ActionTypeValue is the menu action, and the localSave mapping depends on WindowsModeValue. The
 * ParameterText getter maps the La values back to fixed keywords, writes each action's options
 * only when that action type is selected, and clears fields that do not belong to it. Several
 * options are kept as groups of 0/1 int flags, one flag per choice; the parsers set them from a
 * single stored number and the getter folds them back into one.
 */
using System;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Read and write paths must stay in step: every key the getter emits needs a matching branch
    /// in both the constructor and the ParameterText setter, or a saved value is lost the next time
    /// the text is loaded.
    /// </summary>
    public class ActionClusterParameter : ClusterParameter
    {
        public string LockedValue;
        //クラスターの説明
        public static readonly string ItemRequired = "Required";
        /// <summary>
        /// The same static field is passed to the token decrypt calls when parsing and to the
        /// encrypt call in the ParameterText getter. Both directions therefore use whatever value
        /// it holds at call time. Because it is static and not readonly, a change affects every
        /// instance at once.
        /// </summary>
        public static String encryptKey = "ENCRYPT_KEY_PLACEHOLDER";

        /// <summary>
        /// Keys for the button caption's own text formatting. They are parsed in the second pass
        /// and always written by the getter, whatever the action type.
        /// </summary>
        public static readonly string ItemButtonFontPriority = "ButtonFontPriority";
        public static readonly string ItemButtonLines = "ButtonLines";
        public static readonly string ItemButtonFontAlign = "ButtonFontAlign";
        public static readonly string ItemButtonFontVerticalAlignment = "ButtonFontVerticalAlignment";
        public static readonly string ItemButtonFont = "ButtonFont";
        public static readonly string ItemButtonFontSize = "ButtonFontSize";
        public static readonly string ItemDefaultButtonFontSize = "DefaultButtonFontSize";
        public static readonly string ItemButtonFontColor = "ButtonFontColor";
        public static readonly string ItemButtonWeight = "ButtonWeight";
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";


        /// <summary>
        /// Keys for the button look and for each action's options. Most option keys are written
        /// with a non-empty value only when the matching action type is selected; otherwise the
        /// getter passes an empty string for them.
        /// </summary>
        public static readonly string ItemOutputVisible = "OutputVisible";
        public static readonly string ItemButtonMode = "ButtonMode";
        public static readonly string ItemLineVisible = "LineVisible";
        public static readonly string ItemDisplayString = "DisplayString";
        public static readonly string ItemButtonAlign = "ButtonAlign";
        public static readonly string ItemBackgroundColor = "BackgroundColor";
        public static readonly string ItemActionType = "ActionType";
        public static readonly string ItemDocumentId = "DocumentId";
        public static readonly string ItemFinishMessage = "FinishMessage";
        public static readonly string ItemJumpSheetNo = "JumpSheetNo";
        public static readonly string ItemMenu = "Menu";
        public static readonly string ItemNoNeedToFillOutCluster = "NoNeedToFillOutCluster";
        public static readonly string ItemURLToOpen = "URLToOpen";
        public static readonly string ItemTokenText = "TokenText";
        public static readonly string ItemScheduledTime = "ScheduledTime";
        public static readonly string ItemGatewayMethod = "GatewayMethod";
        public static readonly string ItemCopyCount = "CopyCount";
        public static readonly string ItemCopyValue = "CopyValue";
        public static readonly string ItemUseReportCopySetting = "UseReportCopySetting";
        public static readonly string ItemCommand = "Command";
        public static readonly string ItemReturnValue = "ReturnValue";
        public static readonly string ItemReturnErrorMessage = "ReturnErrorMessage";
        public static readonly string ItemOutputFileName = "OutputFileName";
        public static readonly string ItemOutputTextMode = "OutputTextMode";
        public static readonly string ItemFilePath = "FilePath";
        public static readonly string ItemEditable = "Editable";
        public static readonly string ItemDeleteFile = "DeleteFile";
        public static readonly string ItemMultipleExecution = "MultipleExecution";
        public static readonly string ItemQRCodeFrom = "QRCodeFrom";
        public static readonly string ItemQRCodeTo = "QRCodeTo";
        public static readonly string ItemQRCodeMessage = "QRCodeMessage";
        public static readonly string ItemConfirmDialog = "ConfirmDialog";
        public static readonly string ItemClearConfirmMode = "ClearConfirmMode";
        /// <summary>
        /// Keys for the second text block: priority, lines, alignment, font, size, weight and
        /// color. The getter fills these with values only for the document, movie and sound action
        /// types and passes empty strings for every other type. The vertical alignment key is the
        /// exception and is always written.
        /// </summary>
        public static readonly string ItemFontPriority = "FontPriority";
        public static readonly string ItemLines = "Lines";
        public static readonly string ItemAlign = "Align";
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";
        public static readonly string ItemFont = "Font";
        public static readonly string ItemFontSize = "FontSize";
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";
        public static readonly string ItemFontColor = "FontColor";
        public static readonly string ItemWeight = "Weight";
        public int OutputVisibleValue { get; set; }
        public int ButtonModeValue { get; set; }
        /// <summary>
        /// Holds the inverse of the stored LineVisible value. A stored 1 becomes 0 here and a
        /// stored 0 becomes 1, and the getter flips it back before writing.
        /// </summary>
        public int LineVisibleActionValue { get; set; }
        public string DisplayStringValue { get; set; }
        public string ActionButtonAlignValue { get; set; }
        public string ActionBackColorValue { get; set; }
        /// <summary>
        /// A mutually exclusive group for the button caption mode, used like radio buttons. The
        /// stored ButtonFontPriority 1 sets ButtonTextMode0, 2 sets ButtonTextMode1, and any other
        /// number sets ButtonTextMode2, which means a fixed line count taken from ButtonLines.
        /// </summary>
        public int ButtonTextMode0 { get; set; }
        public int ButtonTextMode1 { get; set; }
        public int ButtonTextMode2 { get; set; }
        public int ButtonLines { get; set; }
        public string ActionButtonFontAlignValue { get; set; }
        public string ActionButtonFontVerticalAlignValue { get; set; }
        public string ActionButtonFontValue { get; set; }
        public int ActionButtonFontSizeValue { get; set; }
        public string ActionButtonWeightValue { get; set; }
        public string ActionButtonColorValue { get; set; }
        private string _actionTypeValue;
        /// <summary>
        /// Besides storing the value, the setter recalculates ShowActionURL from the new action
        /// type, the current _serverMenuValue and WindowsModeValue. Whichever of ActionTypeValue or
        /// ServerMenuValue is set last therefore decides the final visibility.
        /// </summary>
        public string ActionTypeValue
        {
            get { return _actionTypeValue; }
            set
            {
                _actionTypeValue = value;
                // Reads back through the getter, so the comparison sees the value stored on the
                // line above.
                if (ActionTypeValue == La.ItemMenuAction)
                {
                    // For the menu action, the URL is shown only outside WindowsMode, and only
                    // when the last stored menu is server save or finish save. For example,
                    // WindowsModeValue 1 hides it even for server save.
                    if (WindowsModeValue == 0)
                    {
                        if (_serverMenuValue == La.ItemMenuServerSave || _serverMenuValue == La.ItemMenuFinishSave)
                        {
                            ShowActionURL = true;
                        }
                        else
                        {
                            ShowActionURL = false;
                        }
                    }
                    else
                    {
                        ShowActionURL = false;
                    }
                }
                else if (ActionTypeValue == La.ItemURLToOpen || ActionTypeValue == La.ItemCig)
                {
                    // The open-URL and gateway (La.ItemCig) actions always need a URL, so it is
                    // shown regardless of the menu or WindowsMode.
                    ShowActionURL = true;
                }
                else
                {
                    ShowActionURL = false;
                }
                // Raised on every set, even when the new value equals the old one.
                OnPropertyChanged("ActionTypeValue");
            }
        } //アクションタイプ
        public string DocumentIdActionValue { get; set; }
        public string ActionMessageValue { get; set; }
        public string ActionSheetNoValue { get; set; }
        /// <summary>
        /// Copy count and copy flag are read from any text, but the getter writes them only for the
        /// sheetCopy action; for every other type they are sent as empty strings.
        /// </summary>
        public int SheetCopyCountValue { get; set; }
        public int SheetCopyValue { get; set; }
        /// <summary>
        /// Written only for sheetCopy, like the two copy values above.
        /// </summary>
        public int UseReportCopySettingValue { get; set; }
        public string ActionURLValue { get; set; }
        public string ActionTokenTextValue { get; set; }
        public string ScheduledTime { get; set; }
        /// <summary>
        /// Two-way exclusive flags for the gateway method. A stored "1" sets GatewayMethod1; any
        /// other value, including an empty one, sets GatewayMethod0.
        /// </summary>
        public int GatewayMethod0 { get; set; }
        public int GatewayMethod1 { get; set; }
        private bool _showActionURL;
        /// <summary>
        /// Derived visibility flag. It is set from the ActionTypeValue and ServerMenuValue setters
        /// and announced through OnPropertyChanged; nothing in this class reads it back.
        /// </summary>
        public bool ShowActionURL
        {
            get { return _showActionURL; }
            set
            {
                _showActionURL = value;
                OnPropertyChanged("ShowActionURL");
            }
        }
        private string _serverMenuValue;
        public string ServerMenuValue
        {
            get { return _serverMenuValue; }
            set
            {

                // The incoming value is kept only while ActionTypeValue is the menu action.
                // Otherwise it is dropped and _serverMenuValue keeps its old content. This is why
                // parsing sets ActionTypeValue in the first pass and the menu only in the last.
                if (ActionTypeValue == La.ItemMenuAction)
                {
                    _serverMenuValue = value;
                    if (WindowsModeValue == 0)
                    {
                        // Same visibility rule as in the ActionTypeValue setter, recomputed here
                        // because the menu choice can change after the action type has been set.
                        if (_serverMenuValue == La.ItemMenuServerSave || _serverMenuValue == La.ItemMenuFinishSave)
                        {
                            ShowActionURL = true;
                        }
                        else
                        {
                            ShowActionURL = false;
                        }
                    }
                    else
                    {
                        ShowActionURL = false;
                    }
                }

                // Raised even when the value was ignored because the action type is not the menu
                // action.
                OnPropertyChanged("ServerMenuValue");
            }
        }
        /// <summary>
        /// Exclusive pair: a stored 0 sets NoNeedToFillOutClusterValue0, and any other number sets
        /// NoNeedToFillOutClusterValue1. The getter writes "1" or "0" back only for the
        /// noNeedToFillOut action.
        /// </summary>
        public int NoNeedToFillOutClusterValue0 { get; set; }
        public int NoNeedToFillOutClusterValue1 { get; set; }
        /// <summary>
        /// Exclusive pair for the output text mode. A stored 0 selects OutputTextMode0 and any
        /// other number selects OutputTextMode1. The getter writes it only for outputText.
        /// </summary>
        public int OutputTextMode0 { get; set; }
        public int OutputTextMode1 { get; set; }
        public string ActionCommand { get; set; }
        /// <summary>
        /// Acts as a switch. It becomes 1 whenever a ReturnValue entry parses successfully, and the
        /// getter writes ReturnValue and ReturnErrorMessage only when it is 1.
        /// </summary>
        public int ReturnValueSetting { get; set; }
        public int ReturnValue { get; set; }
        public string ReturnErrorMessage { get; set; }
        /// <summary>
        /// 1 means no explicit output file name is kept. Reading an OutputFileName entry sets it to
        /// 0, and the getter writes OutputFileName only in that case.
        /// </summary>
        public int DefaultFileName { get; set; }
        public string OutputFileName { get; set; }
        public string ActionAutoInputFilePath { get; set; }
        public int DeleteFile { get; set; }
        public int Editable { get; set; }
        public int MultipleExecution { get; set; }
        /// <summary>
        /// Same three-way group as ButtonTextMode0–2, but for the second text block: 1 maps to
        /// TextMode0, 2 maps to TextMode1, and anything else maps to TextMode2, which means a fixed
        /// line count.
        /// </summary>
        public int TextMode0 { get; set; }
        public int TextMode1 { get; set; }
        public int TextMode2 { get; set; }
        public int Lines { get; set; }
        public string QRCodeFrom { get; set; }
        public string QRCodeTo { get; set; }
        public int QRCodeMessage { get; set; }
        public string ActionFontAlignValue { get; set; }
        public string ActionFontVerticalAlignValue { get; set; }
        public string ActionFontValue { get; set; }
        public int ActionFontSizeValue { get; set; }
        public string ActionWeightValue { get; set; }
        public string ActionColorValue { get; set; }
        /// <summary>
        /// Set to 1 before any parsing, so text without an EnableAutoFontSize entry keeps it
        /// switched on.
        /// </summary>
        public int EnableAutoFontSize { get; set; }
        public static readonly string ItemBmSetLoginUserId = "BmSetLoginUserId";
        public static readonly string ItemBmSuccessMessage = "BmSuccessMessage";
        public static readonly string ItemWindowsMode = "WindowsMode";
        /// <summary>
        /// For the biometrics action, 1 makes the getter write the flag "1" with an empty success
        /// message. Any other value writes "0" together with BmSuccessMessage.
        /// </summary>
        public int BmSetLoginUserId { get; set; }
        public string BmSuccessMessage { get; set; }
        /// <summary>
        /// Read by the ServerMenuValue and ActionTypeValue setters and by the localSave mapping. It
        /// is parsed in the second pass, so it is known before the menu pass runs.
        /// </summary>
        public int WindowsModeValue { get; set; }
        public int ConfirmDialog { get; set; }
        public int ClearConfirmMode { get; set; }
        /// <summary>
        /// As an instance field initializer it runs before the constructor body, so the La
        /// comparisons and assignments in the constructor already have an object to use.
        /// </summary>
        LanguageFile La = new LanguageFile();
        /// <summary>
        /// コンストラクター
        /// </summary> 
        public ActionClusterParameter(string inputParameter)
        {
            // Set before the branch, so both the empty-input path and the parsing path start with
            // auto font size on.
            EnableAutoFontSize = 1;
            //初回設定用
            if (inputParameter == "")
            {
                // An empty string means a newly placed cluster. Every setting is given its initial
                // value here and nothing is parsed.
                Required = 0;
                TextMode0 = 0;
                TextMode1 = 1;//とりあえず高さ合わせ
                TextMode2 = 0;
                Lines = 1;
                ActionFontAlignValue = "Center";
                ActionFontVerticalAlignValue = "";
                ActionFontValue = "Arial";
                ActionFontSizeValue = 10;
                ActionWeightValue = "Normal";
                ActionColorValue = "Black";
                ButtonTextMode0 = 0;
                ButtonTextMode1 = 1;//とりあえず高さ合わせ
                ButtonTextMode2 = 0;
                ButtonLines = 1;
                ActionButtonFontAlignValue = "Center";
                ActionButtonFontVerticalAlignValue = "";
                ActionButtonFontValue = "Arial";
                ActionButtonFontSizeValue = 10;
                ActionButtonWeightValue = "Normal";
                ActionButtonColorValue = "Black";
                ReturnValueSetting = 0;
                OutputVisibleValue = 0;
                ButtonModeValue = 1;
                LineVisibleActionValue = 0;
                DisplayStringValue = "";
                ActionURLValue = "";
                SheetCopyCountValue = 1;
                SheetCopyValue = 0;
                NoNeedToFillOutClusterValue0 = 1;
                NoNeedToFillOutClusterValue1 = 0;
                OutputTextMode0 = 1;
                OutputTextMode1 = 0;
                Editable = 0;
                DeleteFile = 0;
                MultipleExecution = 0;
                ActionAutoInputFilePath = "";
                QRCodeFrom = "";
                QRCodeTo = "";
                QRCodeMessage = 0;
                ScheduledTime = "";
                GatewayMethod0 = 1;
                GatewayMethod1 = 0;
                ActionButtonAlignValue = "Stretch";
                ActionBackColorValue = "Blue";
                // Going through the ActionTypeValue setter also sets ShowActionURL, which is false
                // for the document action.
                ActionTypeValue = La.ItemDocumentAction;
                DocumentIdActionValue = "";
                ActionMessageValue = "";
                ActionSheetNoValue = "2";
                ServerMenuValue = La.ItemMenuLocalSave;
                BmSuccessMessage = "OK";
                WindowsModeValue = 0;
            }
            //コンストラクタ内でのプロパティ設定
            else
            {
                // The defaults are assigned first so that any key missing from the text, or whose
                // value fails to parse, keeps a known value.
                TextMode0 = 0;
                TextMode1 = 1;
                TextMode2 = 0;
                Lines = 1;
                ActionFontAlignValue = "Center";
                ActionFontValue = "Arial";
                ActionFontSizeValue = 10;
                ActionWeightValue = "Normal";
                ActionColorValue = "Black";

                ActionSheetNoValue = "2";
                ActionTypeValue = La.ItemDocumentAction;
                ServerMenuValue = La.ItemMenuLocalSave;
                ActionFontVerticalAlignValue = "";
                ActionButtonFontVerticalAlignValue = "";

                SheetCopyCountValue = 1;
                SheetCopyValue = 0;
                DefaultFileName = 1;
                NoNeedToFillOutClusterValue0 = 1;
                NoNeedToFillOutClusterValue1 = 0;
                OutputTextMode0 = 1;
                OutputTextMode1 = 0;
                ReturnValueSetting = 0;
                OutputVisibleValue = 0;
                ButtonModeValue = 1;
                LineVisibleActionValue = 0;
                DisplayStringValue = "";
                ActionURLValue = "";
                DocumentIdActionValue = "";
                ActionMessageValue = "";
                ActionSheetNoValue = "2";
                ServerMenuValue = La.ItemMenuLocalSave;
                ActionAutoInputFilePath = "";
                ScheduledTime = "";
                GatewayMethod0 = 1;
                GatewayMethod1 = 0;
                QRCodeFrom = "";
                QRCodeTo = "";
                QRCodeMessage = 0;

                ButtonTextMode0 = 0;
                ButtonTextMode1 = 1;//とりあえず高さ合わせ
                ButtonTextMode2 = 0;
                ButtonLines = 1;
                ActionButtonFontAlignValue = "Center";
                ActionButtonFontVerticalAlignValue = "";
                ActionButtonFontValue = "Arial";
                ActionButtonFontSizeValue = 10;
                ActionButtonWeightValue = "Normal";
                ActionButtonColorValue = "Black";

                // First pass: the action type and its options, plus the second text block. Because
                // it is a chain of else-weltador, each entry matches at most one branch, and keys from
                // the other passes are skipped here.
                foreach (var par in ParseParameterText(inputParameter))
                {
                    // Each entry has its own try. A value int.Parse rejects, such as "abc" or "",
                    // skips only that entry and leaves the property at its default; the rest of
                    // the text is still read.
                    try
                    {
                        //必須
                        if (par.Key == ItemRequired)
                        {
                            // Required is parsed here but gets no default in this branch, so text
                            // without the key leaves it at whatever the base class holds.
                            Required = int.Parse(par.Value);
                        }
                        //***アクション** //
                        //アクションタイプ
                        else if (par.Key == ItemActionType)
                        {
                            // Maps the stored keyword to a La value. Each assignment runs the
                            // ActionTypeValue setter, so ShowActionURL is updated at once.
                            if (par.Value == "document") ActionTypeValue = La.ItemDocumentAction;
                            else if (par.Value == "sheetJump") ActionTypeValue = La.ItemShettJumpAction;
                            else if (par.Value == "menu") ActionTypeValue = La.ItemMenuAction;
                            else if (par.Value == "sheetCopy") ActionTypeValue = La.ItemSheetCopy;
                            else if (par.Value == "openURL") ActionTypeValue = La.ItemURLToOpen;
                            else if (par.Value == "conmasIotGateway") ActionTypeValue = La.ItemCig;
                            else if (par.Value == "timerStart") ActionTypeValue = La.ItemActionTimerStart;
                            else if (par.Value == "movie") ActionTypeValue = La.ItemActionMovie;
                            else if (par.Value == "sound") ActionTypeValue = La.ItemActionSound;
                            else if (par.Value == "noNeedToFillOut") ActionTypeValue = La.ItemPutNoNeedMark;
                            else if (par.Value == "runCommand") ActionTypeValue = La.ItemRunCommand;
                            else if (par.Value == "outputText") ActionTypeValue = La.ItemOutputText;
                            else if (par.Value == "autoInputCluster") ActionTypeValue = La.ItemActionAutoInput;
                            else if (par.Value == "backToLibrary") ActionTypeValue = La.ItemBackToLibrary;
                            else if (par.Value == "createQRCode") ActionTypeValue = La.ItemCreateQRCode;
                            else if (par.Value == "biometrics") ActionTypeValue = La.ItemBiometrics;
                            else if (par.Value == "batchClear") ActionTypeValue = La.ItemBatchClear;
                            else
                            {
                                // Any unknown keyword falls back to the document action. The
                                // getter writes that back as "document", so an unrecognized type
                                // is normalized on the next save.
                                ActionTypeValue = La.ItemDocumentAction;
                            }
                        }
                        //文書ページID
                        else if (par.Key == ItemDocumentId)
                        {
                            DocumentIdActionValue = par.Value;
                        }
                        //完了メッセージ
                        else if (par.Key == ItemFinishMessage)
                        {
                            ActionMessageValue = par.Value;
                        }
                        //シートNo
                        else if (par.Key == ItemJumpSheetNo)
                        {
                            ActionSheetNoValue = par.Value;
                        }
                        //コピー枚数
                        else if (par.Key == ItemCopyCount)
                        {
                            // A non-numeric copy count throws inside int.Parse and leaves the
                            // default of 1 in place.
                            SheetCopyCountValue = (int.Parse(par.Value));
                        }
                        //コピーフラグ値
                        else if (par.Key == ItemCopyValue)
                        {
                            SheetCopyValue = (int.Parse(par.Value));
                        }
                        //報告書印刷アクションの設定を適用する
                        else if (par.Key == ItemUseReportCopySetting)
                        {
                            UseReportCopySettingValue = (int.Parse(par.Value));
                        }
                        //実行コマンド
                        else if (par.Key == ItemCommand)
                        {
                            ActionCommand = par.Value;
                        }
                        //終了値
                        else if (par.Key == ItemReturnValue)
                        {
                            // ReturnValueSetting is turned on only after the parse succeeds. A
                            // malformed number leaves the switch at 0, so the getter will then
                            // write neither the return value nor the message.
                            ReturnValue = int.Parse(par.Value);
                            ReturnValueSetting = 1;
                        }
                        //エラーメッセージ
                        else if (par.Key == ItemReturnErrorMessage)
                        {
                            ReturnErrorMessage = par.Value;
                        }
                        //ファイル名
                        else if (par.Key == ItemOutputFileName)
                        {
                            // Any OutputFileName entry, even an empty one, marks the file name as
                            // explicit.
                            OutputFileName = par.Value;
                            DefaultFileName = 0;
                        }
                        //出力文字モード
                        else if (par.Key == ItemOutputTextMode)
                        {
                            // 0 selects the first mode and any other number selects the second.
                            // For example, "2" sets OutputTextMode1 = 1, which the getter writes
                            // back as "1".
                            if (int.Parse(par.Value) == 0)
                            {
                                OutputTextMode0 = 1;
                                OutputTextMode1 = 0;
                            }
                            else
                            {
                                OutputTextMode0 = 0;
                                OutputTextMode1 = 1;
                            }
                        }
                        else if (par.Key == ItemNoNeedToFillOutCluster)
                        {
                            // 0 selects NoNeedToFillOutClusterValue0 and any other number selects
                            // NoNeedToFillOutClusterValue1.
                            if (int.Parse(par.Value) == 0)
                            {
                                NoNeedToFillOutClusterValue0 = 1;
                                NoNeedToFillOutClusterValue1 = 0;
                            }
                            else
                            {
                                NoNeedToFillOutClusterValue0 = 0;
                                NoNeedToFillOutClusterValue1 = 1;
                            }
                        }
                        //URL
                        else if (par.Key == ItemURLToOpen)
                        {
                            ActionURLValue = par.Value;
                        }
                        //トークン
                        else if (par.Key == ItemTokenText)
                        {
                            // The stored token is encrypted text. It is decrypted with encryptKey
                            // into ActionTokenTextValue, and the getter encrypts it again with the
                            // same key when writing.
                            ActionTokenTextValue = LibConMasConfig.DecryptString(par.Value, encryptKey);
                        }
                        //予約時刻
                        else if (par.Key == ItemScheduledTime)
                        {
                            ScheduledTime = par.Value;
                        }
                        //メソッド
                        else if (par.Key == ItemGatewayMethod)
                        {
                            // Only the exact string "1" selects the second method; "0", "", or any
                            // other text selects the first.
                            if (par.Value == "1")
                            {
                                GatewayMethod0 = 0;
                                GatewayMethod1 = 1;
                            }
                            else
                            {
                                GatewayMethod0 = 1;
                                GatewayMethod1 = 0;
                            }
                        }
                        else if (par.Key == ItemQRCodeFrom)
                        {
                            QRCodeFrom = par.Value;
                        }
                        else if (par.Key == ItemQRCodeTo)
                        {
                            QRCodeTo = par.Value;
                        }
                        else if (par.Key == ItemQRCodeMessage)
                        {
                            QRCodeMessage = int.Parse(par.Value);
                        }
                        //ファイル
                        else if (par.Key == ItemFilePath)
                        {
                            ActionAutoInputFilePath = par.Value;
                        }
                        //起動時削除
                        else if (par.Key == ItemDeleteFile)
                        {
                            DeleteFile = int.Parse(par.Value);
                        }
                        //ファイルを編集可能にする
                        else if (par.Key == ItemEditable)
                        {
                            Editable = int.Parse(par.Value);
                        }
                        else if (par.Key == ItemMultipleExecution)
                        {
                            MultipleExecution = int.Parse(par.Value);
                        }

                        //***テキスト***//
                        //AutoFont切/入
                        else if (par.Key == ItemEnableAutoFontSize)
                        {
                            // Overrides the constructor's initial 1 with the stored number as-is,
                            // with no range check.
                            EnableAutoFontSize = int.Parse(par.Value);
                        }
                        //表示文字優先
                        else if (par.Key == ItemFontPriority)
                        {
                            // int.Parse runs once per comparison. A stored 3 fails both tests and
                            // falls to the else branch, so it behaves like 0 and selects the
                            // fixed-line mode.
                            if (int.Parse(par.Value) == 1)
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (int.Parse(par.Value) == 2)
                            {
                                TextMode0 = 0;
                                TextMode1 = 1;
                                TextMode2 = 0;
                            }
                            else
                            {
                                TextMode0 = 0;
                                TextMode1 = 0;
                                TextMode2 = 1;
                            }
                        }
                        //行数
                        else if (par.Key == ItemLines)
                        {
                            // This sets TextMode2 but does not clear TextMode0 or TextMode1.
                            // Suppose FontPriority=1 is read first and Lines=3 after it: TextMode0
                            // and TextMode2 are both 1, and the getter, which tests TextMode2
                            // first, writes priority 0 with Lines "3". In the opposite order,
                            // FontPriority=1 clears TextMode2 again.
                            Lines = (int.Parse(par.Value));
                            TextMode2 = 1;
                        }
                        //水平配置
                        else if (par.Key == ItemAlign)
                        {
                            ActionFontAlignValue = par.Value;
                        }
                        //垂直配置
                        else if (par.Key == ItemVerticalAlignment)
                        {
                            // Numeric codes 0, 1 and 2 become Top, Center and Bottom. Anything
                            // else, including an empty value, becomes "", which the getter writes
                            // back as an empty value.
                            if (par.Value == "0") ActionFontVerticalAlignValue = "Top";
                            else if (par.Value == "2") ActionFontVerticalAlignValue = "Bottom";
                            else if (par.Value == "1") ActionFontVerticalAlignValue = "Center";
                            else ActionFontVerticalAlignValue = "";
                        }
                        //フォント
                        else if (par.Key == ItemFont)
                        {
                            ActionFontValue = par.Value;
                        }
                        //フォントサイズ
                        else if (par.Key == ItemFontSize)
                        {
                            ActionFontSizeValue = (int.Parse(par.Value));
                        }
                        //日文太字
                        else if (par.Key == ItemWeight)
                        {
                            ActionWeightValue = par.Value;
                        }
                        //色
                        else if (par.Key == ItemFontColor)
                        {
                            // Stored color values are passed through ColorToString before they are
                            // kept, as are the button color and background color in the second
                            // pass.
                            ActionColorValue = ColorToString(par.Value);
                        }

                        //バイオメトリクス認証
                        //acsにログイン
                        else if (par.Key == ItemBmSetLoginUserId)
                        {
                            // Only the stored number is kept here; the getter decides the flag it
                            // writes from whether this equals 1.
                            BmSetLoginUserId = int.Parse(par.Value);
                        }
                        //認証成功メッセージ
                        else if (par.Key == ItemBmSuccessMessage)
                        {
                            BmSuccessMessage = par.Value;
                        }

                        //逐次スキャン時クリアー強制表示
                        else if (par.Key == ItemConfirmDialog)
                        {
                            // Kept as the raw number. The getter writes "1" only when it is
                            // exactly 1 and "0" otherwise, for the batchClear action.
                            ConfirmDialog = int.Parse(par.Value);
                        }
                        //クリアモード表示
                        else if (par.Key == ItemClearConfirmMode)
                        {
                            ClearConfirmMode = int.Parse(par.Value);
                        }

                    }
                    catch
                    {
                    }
                }

                if (BmSetLoginUserId == 0)
                {
                    BmSuccessMessage = "OK";
                }

                //**ボタン文字**//
                //プロパティを用いて個別に設定

                foreach (var par in ParseParameterText(inputParameter))
                {
                    // Second pass: button caption text, button look, and WindowsMode. WindowsMode
                    // has to be in place before the menu pass, because the localSave mapping
                    // depends on it.
                    try
                    {

                        //ボタン文字優先
                        if (par.Key == ItemButtonFontPriority)
                        {
                            // Same 1 / 2 / otherwise mapping as FontPriority, applied to the
                            // ButtonTextMode group. Example: "2" sets ButtonTextMode1 = 1, and the
                            // getter writes ButtonFontPriority 2.
                            if (int.Parse(par.Value) == 1)
                            {
                                ButtonTextMode0 = 1;
                                ButtonTextMode1 = 0;
                                ButtonTextMode2 = 0;
                            }
                            else if (int.Parse(par.Value) == 2)
                            {
                                ButtonTextMode0 = 0;
                                ButtonTextMode1 = 1;
                                ButtonTextMode2 = 0;
                            }
                            else
                            {
                                ButtonTextMode0 = 0;
                                ButtonTextMode1 = 0;
                                ButtonTextMode2 = 1;
                            }
                        }
                        //行数
                        else if (par.Key == ItemButtonLines)
                        {
                            // Like Lines, this sets ButtonTextMode2 without clearing the other two
                            // flags. The getter checks ButtonTextMode2 first, so a parsed
                            // ButtonLines entry wins unless a later ButtonFontPriority entry
                            // resets the flag.
                            ButtonLines = (int.Parse(par.Value));
                            ButtonTextMode2 = 1;
                        }
                        //水平配置
                        else if (par.Key == ItemButtonFontAlign)
                        {
                            ActionButtonFontAlignValue = par.Value;
                        }
                        //垂直配置
                        else if (par.Key == ItemButtonFontVerticalAlignment)
                        {
                            // Same 0/1/2 to Top/Center/Bottom mapping as the text block; any other
                            // value clears the alignment.
                            if (par.Value == "0") ActionButtonFontVerticalAlignValue = "Top";
                            else if (par.Value == "2") ActionButtonFontVerticalAlignValue = "Bottom";
                            else if (par.Value == "1") ActionButtonFontVerticalAlignValue = "Center";
                            else ActionButtonFontVerticalAlignValue = "";
                        }
                        //フォント
                        else if (par.Key == ItemButtonFont)
                        {
                            ActionButtonFontValue = par.Value;
                        }
                        //フォントサイズ
                        else if (par.Key == ItemButtonFontSize)
                        {
                            ActionButtonFontSizeValue = (int.Parse(par.Value));
                        }
                        //太字
                        else if (par.Key == ItemButtonWeight)
                        {
                            ActionButtonWeightValue = par.Value;
                        }
                        //色
                        else if (par.Key == ItemButtonFontColor)
                        {
                            ActionButtonColorValue = ColorToString(par.Value);
                        }

                        //***その他*** //
                        //出力表示
                        else if (par.Key == ItemOutputVisible)
                        {
                            // Stored number taken as-is; the getter writes it back unchanged.
                            OutputVisibleValue = int.Parse(par.Value);
                        }
                        //ボタン有無
                        else if (par.Key == ItemButtonMode)
                        {
                            ButtonModeValue = int.Parse(par.Value);

                        }
                        //枠線表示
                        else if (par.Key == ItemLineVisible)
                        {
                            // Inverts the stored flag: 1 becomes 0 and 0 becomes 1. Any other
                            // number leaves LineVisibleActionValue untouched, and a non-numeric
                            // value throws and skips the entry.
                            if (int.Parse(par.Value) == 1)
                            {
                                LineVisibleActionValue = 0;
                            }
                            else if (int.Parse(par.Value) == 0)
                            {
                                LineVisibleActionValue = 1;
                            }
                        }
                        //表示文字
                        else if (par.Key == ItemDisplayString)
                        {
                            DisplayStringValue = par.Value;
                        }

                        //ボタン水平配置
                        else if (par.Key == ItemButtonAlign)
                        {
                            ActionButtonAlignValue = par.Value;
                        }
                        //背景色
                        else if (par.Key == ItemBackgroundColor)
                        {
                            ActionBackColorValue = ColorToString(par.Value);
                        }

                        //ウィンドウズスタンドアロン
                        else if (par.Key == ItemWindowsMode)
                        {
                            // Read here, before the third pass, so the Menu mapping can choose
                            // between the two localSave values.
                            WindowsModeValue = int.Parse(par.Value);
                        }

                    }
                    catch
                    {
                    }
                }

                // Third pass, for the Menu entry only. By now ActionTypeValue (first pass) and
                // WindowsModeValue (second pass) are set, so the ServerMenuValue setter can store
                // the value and compute ShowActionURL with the final WindowsMode.
                foreach (var par in ParseParameterText(inputParameter))
                {
                    try
                    {
                        //メニュー
                        if (par.Key == ItemMenu)
                        {
                            string item = (par.Value);
                            // The keyword localSave maps to one of two La values depending on
                            // WindowsModeValue; the getter folds both back into "localSave".
                            if (item == "localSave")
                            {
                                if (WindowsModeValue == 1)
                                {
                                    ServerMenuValue = La.ItemMenuLocalSaveWindows;
                                }
                                else
                                {
                                    ServerMenuValue = La.ItemMenuLocalSave;
                                }
                            }
                            else if (item == "continuationSave")
                            {
                                ServerMenuValue = La.ItemSaveReportContinuation;
                            }
                            else if (item == "serverSave")
                            {
                                ServerMenuValue = La.ItemMenuServerSave;
                            }
                            else if (item == "finishSave")
                            {
                                ServerMenuValue = La.ItemMenuFinishSave;
                            }
                            else if (item == "continuationServerSave")
                            {
                                ServerMenuValue = La.ItemContinuationServerSave;
                            }
                            else if (item == "continuationFinishSave")
                            {
                                ServerMenuValue = La.ItemContinuationFinishSave;
                            }
                            else if (item == "mailImage")
                            {
                                ServerMenuValue = La.ItemMenuMailImage;
                            }
                            else if (item == "mailPdf")
                            {
                                ServerMenuValue = La.ItemMenuMailPdf;
                            }
                            else if (item == "openApp")
                            {
                                ServerMenuValue = La.ItemMenuOpenApp;
                            }
                            else if (item == "print")
                            {
                                ServerMenuValue = La.ItemMenuPrint;
                            }
                            else if (item == "savePdf")
                            {
                                ServerMenuValue = La.ItemMenuSavePdf;
                            }
                            else if (item == "saveExcel")
                            {
                                ServerMenuValue = La.ItemMenuSaveExcel;
                            }
                            else if (item == "printReceipt")
                            {
                                ServerMenuValue = La.ItemMenuPrintReceipt;
                            }
                            else if (item == "continuationSavePrint")
                            {
                                ServerMenuValue = La.ItemMenuContinuationSavePrint;
                            }
                            // Leaves the constructor as soon as the first Menu entry has been
                            // handled, so any later Menu entries are never read. An unknown menu
                            // keyword also ends here without changing ServerMenuValue.
                            return;
                        }
                    }
                    catch
                    {
                    }
                }

            }
        }
        /// <summary>
        /// Fixed type tag; every instance reports the action cluster type.
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.Action; }
        }
        /// <summary>
        /// Reading this property is not side-effect free. The getter clears ActionURLValue,
        /// DocumentIdActionValue, ActionMessageValue, ActionSheetNoValue and the QR codes when they
        /// do not fit the current action type. Those values are then lost from the object itself,
        /// not just from the text. The setter parses text into the object, keeping prior values for
        /// any key the text lacks.
        /// </summary>
        public override string ParameterText
        {
            get
            {

                // Restores the stored meaning of the inverted field. Internal 1 is written as 0,
                // internal 0 is written as 1, and any other number is written unchanged.
                int LineVisibleActionValue2 = LineVisibleActionValue;
                if (LineVisibleActionValue == 1) LineVisibleActionValue2 = 0;
                else if (LineVisibleActionValue == 0) LineVisibleActionValue2 = 1;
                //アクションタイプ
                string ActionType = "";
                // Reverse of the parsing map. For document, sheetJump, sheetCopy, movie and sound,
                // ActionURLValue is also emptied, because those types never use a URL.
                if (ActionTypeValue == La.ItemDocumentAction)
                {
                    ActionType = "document";
                    ActionURLValue = "";
                }
                else if (ActionTypeValue == La.ItemShettJumpAction)
                {
                    ActionType = "sheetJump";
                    ActionURLValue = "";
                }
                else if (ActionTypeValue == La.ItemMenuAction)
                {
                    ActionType = "menu";
                }
                else if (ActionTypeValue == La.ItemSheetCopy)
                {
                    ActionType = "sheetCopy";
                    ActionURLValue = "";
                }
                else if (ActionTypeValue == La.ItemURLToOpen)
                {
                    ActionType = "openURL";
                }
                else if (ActionTypeValue == La.ItemCig)
                {
                    ActionType = "conmasIotGateway";
                }
                else if (ActionTypeValue == La.ItemActionTimerStart)
                {
                    ActionType = "timerStart";
                }
                else if (ActionTypeValue == La.ItemActionMovie)
                {
                    ActionType = "movie";
                    ActionURLValue = "";
                }
                else if (ActionTypeValue == La.ItemActionSound)
                {
                    ActionType = "sound";
                    ActionURLValue = "";
                }
                else if (ActionTypeValue == La.ItemPutNoNeedMark)
                {
                    ActionType = "noNeedToFillOut";
                }
                else if (ActionTypeValue == La.ItemRunCommand)
                {
                    ActionType = "runCommand";
                }
                else if (ActionTypeValue == La.ItemOutputText)
                {
                    ActionType = "outputText";
                }
                else if (ActionTypeValue == La.ItemActionAutoInput)
                {
                    ActionType = "autoInputCluster";
                }
                else if (ActionTypeValue == La.ItemBackToLibrary)
                {
                    ActionType = "backToLibrary";
                }
                else if (ActionTypeValue == La.ItemCreateQRCode)
                {
                    ActionType = "createQRCode";
                }
                else if (ActionTypeValue == La.ItemBiometrics)
                {
                    ActionType = "biometrics";
                }
                else if (ActionTypeValue == La.ItemBatchClear)
                {
                    ActionType = "batchClear";
                }
                else
                {
                    // An ActionTypeValue that matches no La value is written as "document", the
                    // same fallback the parsers use.
                    ActionType = "document";
                }
                ///アクションタイプによって他項目をリセット///

                ///文書ページID
                if (ActionType != "document")
                {
                    // Each reset keeps an option only for the action types that use it. For
                    // example, a sheetJump button keeps ActionSheetNoValue but loses its document
                    // ID.
                    DocumentIdActionValue = "";
                }
                ///完了メッセージ
                if (ActionType != "document" && ActionType != "movie" && ActionType != "sound")
                {
                    // The finish message belongs to document, movie and sound. It is emptied for
                    // every other type.
                    ActionMessageValue = "";
                }
                ///シートNo
                if (ActionType != "sheetJump")
                {
                    ActionSheetNoValue = "";
                }
                ///QR
                string QRCodeMassege = "";
                // The number is formatted first, then replaced by an empty string below unless the
                // action creates a QR code. For other actions the code range fields are also
                // emptied on the object itself.
                QRCodeMassege = QRCodeMessage.ToString();
                if (ActionType != "createQRCode")
                {
                    QRCodeFrom = "";
                    QRCodeTo = "";
                    QRCodeMassege = "";
                }
                string CopyCountValue = "";
                string CopyValue = "";
                string UseReportCopySettingValue = "";
                // Copy settings are formatted only for sheetCopy; for other types the three keys
                // go out with empty values.
                if (ActionType == "sheetCopy")
                {
                    CopyCountValue = SheetCopyCountValue.ToString();
                    CopyValue = SheetCopyValue.ToString();
                    UseReportCopySettingValue = this.UseReportCopySettingValue.ToString();
                }
                ///メニュー///
                string ServerMenu = "";
                // The menu keyword is worked out only for the menu action. For every other type
                // ServerMenu stays empty, and the URL check below then sees no menu match.
                if (ActionType == "menu")
                {
                    // Both La localSave values, the normal and the WindowsMode one, are written as
                    // the same keyword "localSave".
                    if (ServerMenuValue == La.ItemMenuLocalSave || ServerMenuValue == La.ItemMenuLocalSaveWindows)
                    {
                        ServerMenu = "localSave";
                    }
                    else if (ServerMenuValue == La.ItemSaveReportContinuation)
                    {
                        ServerMenu = "continuationSave";
                    }
                    else if (ServerMenuValue == La.ItemMenuServerSave)
                    {
                        ServerMenu = "serverSave";
                    }
                    else if (ServerMenuValue == La.ItemMenuFinishSave)
                    {
                        ServerMenu = "finishSave";
                    }
                    else if (ServerMenuValue == La.ItemContinuationServerSave)
                    {
                        ServerMenu = "continuationServerSave";
                    }
                    else if (ServerMenuValue == La.ItemContinuationFinishSave)
                    {
                        ServerMenu = "continuationFinishSave";
                    }
                    else if (ServerMenuValue == La.ItemMenuMailImage)
                    {
                        ServerMenu = "mailImage";
                    }
                    else if (ServerMenuValue == La.ItemMenuMailPdf)
                    {
                        ServerMenu = "mailPdf";
                    }
                    else if (ServerMenuValue == La.ItemMenuOpenApp)
                    {
                        ServerMenu = "openApp";
                    }
                    else if (ServerMenuValue == La.ItemMenuPrint)
                    {
                        ServerMenu = "print";
                    }
                    else if (ServerMenuValue == La.ItemMenuSavePdf)
                    {
                        ServerMenu = "savePdf";
                    }
                    else if (ServerMenuValue == La.ItemMenuSaveExcel)
                    {
                        ServerMenu = "saveExcel";
                    }

                    else if (ServerMenuValue == La.ItemMenuPrintReceipt)
                    {
                        ServerMenu = "printReceipt";
                    }
                    else if (ServerMenuValue == La.ItemMenuContinuationSavePrint)
                    {
                        ServerMenu = "continuationSavePrint";
                    }
                    // A menu action whose ServerMenuValue matches no known La value shows an error
                    // box and returns the literal string "false" instead of parameter text.
                    // Nothing after this point runs in that case.
                    if (string.IsNullOrEmpty(ServerMenu))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(La.ClusterMessage54), La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return "false";
                    }
                }
                string ButtonLinesValue = "";
                // Folds the three caption flags into one number: fixed lines is 0, ButtonTextMode0
                // is 1, ButtonTextMode1 is 2. If none of the flags is set, the initial 1 is kept.
                int ButtonTextMode = 1;
                // ButtonTextMode2 is tested first, so it wins when several flags are 1.
                // ButtonLines is written only in that case, e.g. ButtonLines 3 gives
                // ButtonFontPriority 0 and ButtonLines "3".
                if (ButtonTextMode2 == 1)
                {
                    ButtonLinesValue = ButtonLines.ToString();
                    ButtonTextMode = 0;
                }
                else if (ButtonTextMode0 == 1)
                {
                    ButtonTextMode = 1;
                }
                else if (ButtonTextMode1 == 1)
                {
                    ButtonTextMode = 2;
                }
                string TextLinesValue = "";
                string TextMode1Value = "";
                string ActionFontAlignValues = "";
                string ActionFontValues = "";
                string ActionSheetFontSizeValues = "";
                string ActionWeightValues = "";
                string ActionColorValues = "";
                // The second text block is written only for document, movie and sound; for other
                // types all its keys go out empty. Inside, TextMode2 wins over the others, as with
                // the button flags. If no flag is set, FontPriority is left empty.
                if (ActionType == "document" || ActionType == "movie" || ActionType == "sound")
                {
                    if (TextMode2 == 1)
                    {
                        TextLinesValue = Lines.ToString();
                        TextMode1Value = "0";
                    }
                    else if (TextMode0 == 1)
                    {
                        TextMode1Value = "1";
                    }
                    else if (TextMode1 == 1)
                    {
                        TextMode1Value = "2";
                    }
                    ActionFontAlignValues = ActionFontAlignValue;
                    ActionFontValues = ActionFontValue;
                    ActionSheetFontSizeValues = ActionFontSizeValue.ToString();
                    ActionWeightValues = ActionWeightValue;
                    ActionColorValues = ActionColorValue;
                }
                //ボタン
                string ActionButtonFontVerticalAlignValue = "";
                // These locals share names with the properties, so "this." is needed to read the
                // property. The words Top, Center and Bottom become "0", "1" and "2"; an empty or
                // unknown value stays "".
                if (this.ActionButtonFontVerticalAlignValue == "Top") ActionButtonFontVerticalAlignValue = "0";
                else if (this.ActionButtonFontVerticalAlignValue == "Center") ActionButtonFontVerticalAlignValue = "1";
                else if (this.ActionButtonFontVerticalAlignValue == "Bottom") ActionButtonFontVerticalAlignValue = "2";
                string ActionFontVerticalAlignValue = "";
                if (this.ActionFontVerticalAlignValue == "Top") ActionFontVerticalAlignValue = "0";
                else if (this.ActionFontVerticalAlignValue == "Center") ActionFontVerticalAlignValue = "1";
                else if (this.ActionFontVerticalAlignValue == "Bottom") ActionFontVerticalAlignValue = "2";
                //引数を初期化
                string NoNeedToFillOutClusterValue = "";
                // Written only for the noNeedToFillOut action, and taken from the second flag
                // alone, so "1" exactly when NoNeedToFillOutClusterValue1 is 1.
                if (ActionType == "noNeedToFillOut")
                {
                    if (NoNeedToFillOutClusterValue1 == 1)
                    {
                        NoNeedToFillOutClusterValue = "1";
                    }
                    else
                    {
                        NoNeedToFillOutClusterValue = "0";
                    }
                }
                //runCommandアクション引数
                string commandValue = "";
                string multipleExecutionValue = "";
                string returnValue = "";
                string returnMessage = "";
                // The command is written only when it is not empty. MultipleExecution is always
                // written for runCommand. The return value and its error message follow the
                // ReturnValueSetting switch.
                if (ActionType == "runCommand")
                {
                    //実行コマンド
                    if (!string.IsNullOrEmpty(ActionCommand))
                    {
                        commandValue = ActionCommand;
                    }

                    //複数実行
                    multipleExecutionValue = MultipleExecution.ToString();
                    if (ReturnValueSetting == 1)
                    {
                        returnValue = ReturnValue.ToString();
                        returnMessage = ReturnErrorMessage;
                    }
                }

                //ＵＲＬ
                string URLValue = "";
                string tokenText = "";
                // The URL is written for open-URL and gateway actions, and for menu actions saving
                // to the server (serverSave or finishSave). For any other setting the key goes out
                // empty, even if ActionURLValue still holds text.
                if (ActionType == "openURL" || ActionType == "conmasIotGateway" || ServerMenu == "serverSave" || ServerMenu == "finishSave")
                {
                    URLValue = ActionURLValue;
                    if (ActionType == "conmasIotGateway" && !string.IsNullOrEmpty(ActionTokenTextValue))
                    {
                        // The token is encrypted only for the gateway action and only when there
                        // is one. An empty token writes an empty TokenText value rather than an
                        // encrypted empty string.
                        tokenText = LibConMasConfig.EncryptString(ActionTokenTextValue, encryptKey);
                    }
                }
                //CIG
                string ScheduledTimeValue = "";
                string GatewayMethodValue = "";
                // Scheduled time and method are written only for the gateway action. The method
                // flags fold back to "1" when GatewayMethod1 is set and to "0" otherwise.
                if (ActionType == "conmasIotGateway")
                {
                    ScheduledTimeValue = ScheduledTime;
                    if (GatewayMethod1 == 1)
                    {
                        GatewayMethodValue = "1";
                    }
                    else
                    {
                        GatewayMethodValue = "0";
                    }
                }
                //autoInputClusterアクション引数
                string actionAutoInputFilePath = "";
                string EditableValue = "";
                string DeleteFileValue = "";
                // Auto-input file options. Editable and DeleteFile are always formatted for this
                // action type, even when no file path is set.
                if (ActionType == "autoInputCluster")
                {
                    if (!string.IsNullOrEmpty(ActionAutoInputFilePath))
                    {
                        actionAutoInputFilePath = ActionAutoInputFilePath;
                    }
                    EditableValue = Editable.ToString();
                    DeleteFileValue = DeleteFile.ToString();
                    // Shares multipleExecutionValue with runCommand; only one of the two branches
                    // can run, since they test different action types.
                    multipleExecutionValue = MultipleExecution.ToString();
                }
                //outputTextアクション引数
                string OutputFileNameValue = "";
                string OutputTextModeValue = "";
                // The file name is written only when an explicit one was parsed or set
                // (DefaultFileName 0). The text mode is written as "1" for OutputTextMode1 and "0"
                // otherwise.
                if (ActionType == "outputText")
                {
                    if (DefaultFileName == 0)
                    {
                        OutputFileNameValue = OutputFileName;
                    }
                    if (OutputTextMode1 == 1)
                    {
                        OutputTextModeValue = "1";
                    }
                    else
                    {
                        OutputTextModeValue = "0";
                    }
                }
                //biometricsアクション引数

                string BmAuthenticationFlag = "";
                string BmSuccessMessageValue = "";
                // With BmSetLoginUserId 1, the flag is "1" and the success message is suppressed.
                // Any other value writes flag "0" together with BmSuccessMessage.
                if (ActionType == "biometrics")
                {
                    if (BmSetLoginUserId == 1)
                    {
                        BmSuccessMessageValue = "";
                        BmAuthenticationFlag = "1";
                    }
                    else
                    {
                        BmSuccessMessageValue = BmSuccessMessage;
                        BmAuthenticationFlag = "0";
                    }

                }
                //batchClearアクション引数

                string confirmValue = "";
                string clearConfirmValue = "";
                // Both batch-clear switches are written as "1" only when the property is exactly
                // 1, so any other stored number normalizes to "0".
                if (ActionType == "batchClear")
                {
                    if (ConfirmDialog == 1)
                    {
                        confirmValue = "1";
                    }
                    else
                    {
                        confirmValue = "0";
                    }

                    if (ClearConfirmMode == 1)
                    {
                        clearConfirmValue = "1";
                    }
                    else
                    {
                        clearConfirmValue = "0";
                    }

                }

                // Keys and values are passed in alternating order. Every key appears whether or
                // not its action type uses it, with empty values for unused ones.
                // DefaultButtonFontSize and DefaultFontSize repeat the current button and text
                // font sizes.
                return MakeParameterText(ItemRequired, Required, ItemOutputVisible, OutputVisibleValue, ItemButtonMode, ButtonModeValue,
                ItemLineVisible, LineVisibleActionValue2, ItemDisplayString, DisplayStringValue, ItemButtonAlign, ActionButtonAlignValue,
                ItemButtonFontVerticalAlignment, ActionButtonFontVerticalAlignValue, ItemBackgroundColor, ActionBackColorValue,
                ItemEnableAutoFontSize, EnableAutoFontSize,
                ItemButtonFontPriority, ButtonTextMode, ItemButtonLines, ButtonLinesValue, ItemButtonFontAlign, ActionButtonFontAlignValue,
                ItemButtonFont, ActionButtonFontValue, ItemButtonFontSize, ActionButtonFontSizeValue, ItemDefaultButtonFontSize, ActionButtonFontSizeValue,
                ItemButtonWeight, ActionButtonWeightValue, ItemButtonFontColor, ActionButtonColorValue,
                ItemActionType, ActionType, ItemDocumentId, DocumentIdActionValue, ItemFinishMessage, ActionMessageValue,
                ItemJumpSheetNo, ActionSheetNoValue, ItemMenu, ServerMenu, ItemCopyValue, CopyValue, ItemCopyCount, CopyCountValue, ItemUseReportCopySetting, UseReportCopySettingValue, ItemURLToOpen, URLValue,
                ItemTokenText, tokenText,
                ItemScheduledTime, ScheduledTimeValue, ItemGatewayMethod, GatewayMethodValue,
                ItemFontPriority, TextMode1Value, ItemLines, TextLinesValue, ItemAlign, ActionFontAlignValues,
                ItemQRCodeFrom, QRCodeFrom, ItemQRCodeTo, QRCodeTo, ItemQRCodeMessage, QRCodeMassege, ItemCommand, commandValue,
                ItemReturnValue, returnValue, ItemReturnErrorMessage, returnMessage,
                ItemOutputTextMode, OutputTextModeValue, ItemOutputFileName, OutputFileNameValue,
                ItemFilePath, actionAutoInputFilePath, ItemDeleteFile, DeleteFileValue, ItemEditable, EditableValue, ItemMultipleExecution, multipleExecutionValue,
                ItemBmSetLoginUserId, BmAuthenticationFlag, ItemBmSuccessMessage, BmSuccessMessageValue,
                ItemConfirmDialog, confirmValue, ItemClearConfirmMode, clearConfirmValue,
                ItemVerticalAlignment, ActionFontVerticalAlignValue, ItemFont, ActionFontValues, ItemFontSize, ActionSheetFontSizeValues,
                ItemDefaultFontSize, ActionSheetFontSizeValues, ItemWeight, ActionWeightValues, ItemFontColor, ActionColorValues,
                ItemWindowsMode, WindowsModeValue, ItemNoNeedToFillOutCluster, NoNeedToFillOutClusterValue);
            }

            set
            {
                // Only these four fields are reset before parsing. Every other property keeps its
                // current value when the new text lacks its key, unlike the constructor, which
                // first restores all defaults.
                DefaultFileName = 1;
                ActionFontVerticalAlignValue = "";
                ActionButtonFontVerticalAlignValue = "";
                ReturnValueSetting = 0;
                // Same first pass as in the constructor, except that EnableAutoFontSize is handled
                // in the second pass instead.
                foreach (var par in ParseParameterText(value))
                {
                    try
                    {
                        //必須
                        if (par.Key == ItemRequired)
                        {
                            Required = int.Parse(par.Value);
                        }
                        //***アクション** //
                        //アクションタイプ
                        else if (par.Key == ItemActionType)
                        {
                            if (par.Value == "document") ActionTypeValue = La.ItemDocumentAction;
                            else if (par.Value == "sheetJump") ActionTypeValue = La.ItemShettJumpAction;
                            else if (par.Value == "menu") ActionTypeValue = La.ItemMenuAction;
                            else if (par.Value == "sheetCopy") ActionTypeValue = La.ItemSheetCopy;
                            else if (par.Value == "openURL") ActionTypeValue = La.ItemURLToOpen;
                            else if (par.Value == "conmasIotGateway") ActionTypeValue = La.ItemCig;
                            else if (par.Value == "timerStart") ActionTypeValue = La.ItemActionTimerStart;
                            else if (par.Value == "movie") ActionTypeValue = La.ItemActionMovie;
                            else if (par.Value == "sound") ActionTypeValue = La.ItemActionSound;
                            else if (par.Value == "noNeedToFillOut") ActionTypeValue = La.ItemPutNoNeedMark;
                            else if (par.Value == "runCommand") ActionTypeValue = La.ItemRunCommand;
                            else if (par.Value == "outputText") ActionTypeValue = La.ItemOutputText;
                            else if (par.Value == "autoInputCluster") ActionTypeValue = La.ItemActionAutoInput;
                            else if (par.Value == "backToLibrary") ActionTypeValue = La.ItemBackToLibrary;
                            else if (par.Value == "createQRCode") ActionTypeValue = La.ItemCreateQRCode;
                            else if (par.Value == "biometrics") ActionTypeValue = La.ItemBiometrics;
                            else if (par.Value == "batchClear") ActionTypeValue = La.ItemBatchClear;
                            else
                            {
                                ActionTypeValue = La.ItemDocumentAction;
                            }
                        }
                        //文書ページID
                        else if (par.Key == ItemDocumentId)
                        {
                            DocumentIdActionValue = par.Value;
                        }
                        //完了メッセージ
                        else if (par.Key == ItemFinishMessage)
                        {
                            ActionMessageValue = par.Value;
                        }
                        //シートNo
                        else if (par.Key == ItemJumpSheetNo)
                        {
                            ActionSheetNoValue = par.Value;
                        }
                        //コピー枚数
                        else if (par.Key == ItemCopyCount)
                        {
                            SheetCopyCountValue = (int.Parse(par.Value));
                        }
                        //コピーフラグ値
                        else if (par.Key == ItemCopyValue)
                        {
                            SheetCopyValue = (int.Parse(par.Value));
                        }
                        //報告書印刷アクションの設定を適用する
                        else if (par.Key == ItemUseReportCopySetting)
                        {
                            UseReportCopySettingValue = (int.Parse(par.Value));
                        }
                        //実行コマンド
                        else if (par.Key == ItemCommand)
                        {
                            ActionCommand = par.Value;
                        }
                        //終了値
                        else if (par.Key == ItemReturnValue)
                        {
                            ReturnValue = int.Parse(par.Value);
                            ReturnValueSetting = 1;
                        }
                        //エラーメッセージ
                        else if (par.Key == ItemReturnErrorMessage)
                        {
                            ReturnErrorMessage = par.Value;
                        }
                        //ファイル名
                        else if (par.Key == ItemOutputFileName)
                        {
                            OutputFileName = par.Value;
                            DefaultFileName = 0;
                        }
                        //出力文字モード
                        else if (par.Key == ItemOutputTextMode)
                        {
                            if (int.Parse(par.Value) == 0)
                            {
                                OutputTextMode0 = 1;
                                OutputTextMode1 = 0;
                            }
                            else
                            {
                                OutputTextMode0 = 0;
                                OutputTextMode1 = 1;
                            }
                        }
                        else if (par.Key == ItemNoNeedToFillOutCluster)
                        {
                            if (int.Parse(par.Value) == 0)
                            {
                                NoNeedToFillOutClusterValue0 = 1;
                                NoNeedToFillOutClusterValue1 = 0;
                            }
                            else
                            {
                                NoNeedToFillOutClusterValue0 = 0;
                                NoNeedToFillOutClusterValue1 = 1;
                            }
                        }
                        //URL
                        else if (par.Key == ItemURLToOpen)
                        {
                            ActionURLValue = par.Value;
                        }
                        //トークン
                        else if (par.Key == ItemTokenText)
                        {
                            // Decrypts with the same static key the getter uses to encrypt. A
                            // value that fails to decrypt or throws is skipped by the catch below,
                            // leaving the previous token in place.
                            ActionTokenTextValue = LibConMasConfig.DecryptString(par.Value, encryptKey);
                        }
                        //予約時刻
                        else if (par.Key == ItemScheduledTime)
                        {
                            ScheduledTime = par.Value;
                        }
                        //メソッド
                        else if (par.Key == ItemGatewayMethod)
                        {
                            if (par.Value == "1")
                            {
                                GatewayMethod0 = 0;
                                GatewayMethod1 = 1;
                            }
                            else
                            {
                                GatewayMethod0 = 1;
                                GatewayMethod1 = 0;
                            }
                        }
                        //QR
                        else if (par.Key == ItemQRCodeFrom)
                        {
                            QRCodeFrom = par.Value;
                        }
                        else if (par.Key == ItemQRCodeTo)
                        {
                            QRCodeTo = par.Value;
                        }
                        else if (par.Key == ItemQRCodeMessage)
                        {
                            QRCodeMessage = int.Parse(par.Value);
                        }
                        //ファイル
                        else if (par.Key == ItemFilePath)
                        {
                            ActionAutoInputFilePath = par.Value;
                        }
                        //起動時削除
                        else if (par.Key == ItemDeleteFile)
                        {
                            // Read as a raw number; the getter writes it back only for the
                            // autoInputCluster action.
                            DeleteFile = int.Parse(par.Value);
                        }
                        //ファイルを編集可能にする
                        else if (par.Key == ItemEditable)
                        {
                            Editable = int.Parse(par.Value);
                        }
                        //実行を継続
                        else if (par.Key == ItemMultipleExecution)
                        {
                            MultipleExecution = int.Parse(par.Value);
                        }

                        //***テキスト***//
                        //表示文字優先
                        else if (par.Key == ItemFontPriority)
                        {
                            if (int.Parse(par.Value) == 1)
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (int.Parse(par.Value) == 2)
                            {
                                TextMode0 = 0;
                                TextMode1 = 1;
                                TextMode2 = 0;
                            }
                            else
                            {
                                TextMode0 = 0;
                                TextMode1 = 0;
                                TextMode2 = 1;
                            }
                        }
                        //行数
                        else if (par.Key == ItemLines)
                        {
                            Lines = (int.Parse(par.Value));
                            TextMode2 = 1;
                        }
                        //水平配置
                        else if (par.Key == ItemAlign)
                        {
                            ActionFontAlignValue = par.Value;
                        }
                        //垂直配置
                        else if (par.Key == ItemVerticalAlignment)
                        {
                            if (par.Value == "0") ActionFontVerticalAlignValue = "Top";
                            else if (par.Value == "2") ActionFontVerticalAlignValue = "Bottom";
                            else if (par.Value == "1") ActionFontVerticalAlignValue = "Center";
                            else ActionFontVerticalAlignValue = "";
                        }
                        //フォント
                        else if (par.Key == ItemFont)
                        {
                            ActionFontValue = par.Value;
                        }
                        //フォントサイズ
                        else if (par.Key == ItemFontSize)
                        {
                            ActionFontSizeValue = (int.Parse(par.Value));
                        }
                        //日文太字
                        else if (par.Key == ItemWeight)
                        {
                            ActionWeightValue = par.Value;
                        }
                        //色
                        else if (par.Key == ItemFontColor)
                        {
                            ActionColorValue = ColorToString(par.Value);
                        }

                        //バイオメトリクス認証
                        //acsにログイン
                        else if (par.Key == ItemBmSetLoginUserId)
                        {
                            BmSetLoginUserId = int.Parse(par.Value);
                        }
                        //認証成功メッセージ
                        else if (par.Key == ItemBmSuccessMessage)
                        {
                            BmSuccessMessage = par.Value;
                        }

                        //逐次スキャン時クリアー強制表示
                        else if (par.Key == ItemConfirmDialog)
                        {
                            ConfirmDialog = int.Parse(par.Value);
                        }
                        //クリアモード表示
                        else if (par.Key == ItemClearConfirmMode)
                        {
                            ClearConfirmMode = int.Parse(par.Value);
                        }

                    }
                    catch
                    {
                    }
                }
                //**ボタン文字**//
                //プロパティを用いて個別に設定
                foreach (var par in ParseParameterText(value))
                {
                    try
                    {

                        //ボタン文字優先
                        if (par.Key == ItemButtonFontPriority)
                        {
                            // Same mapping as in the constructor: 1 selects ButtonTextMode0, 2
                            // selects ButtonTextMode1, and any other number selects the fixed-line
                            // mode.
                            if (int.Parse(par.Value) == 1)
                            {
                                ButtonTextMode0 = 1;
                                ButtonTextMode1 = 0;
                                ButtonTextMode2 = 0;
                            }
                            else if (int.Parse(par.Value) == 2)
                            {
                                ButtonTextMode0 = 0;
                                ButtonTextMode1 = 1;
                                ButtonTextMode2 = 0;
                            }
                            else
                            {
                                ButtonTextMode0 = 0;
                                ButtonTextMode1 = 0;
                                ButtonTextMode2 = 1;
                            }
                        }
                        //行数
                        else if (par.Key == ItemButtonLines)
                        {
                            ButtonLines = (int.Parse(par.Value));
                            ButtonTextMode2 = 1;
                        }
                        //水平配置
                        else if (par.Key == ItemButtonFontAlign)
                        {
                            ActionButtonFontAlignValue = par.Value;
                        }
                        //垂直配置
                        else if (par.Key == ItemButtonFontVerticalAlignment)
                        {
                            if (par.Value == "0") ActionButtonFontVerticalAlignValue = "Top";
                            else if (par.Value == "2") ActionButtonFontVerticalAlignValue = "Bottom";
                            else if (par.Value == "1") ActionButtonFontVerticalAlignValue = "Center";
                            else ActionButtonFontVerticalAlignValue = "";
                        }
                        //フォント
                        else if (par.Key == ItemButtonFont)
                        {
                            ActionButtonFontValue = par.Value;
                        }
                        //フォントサイズ
                        else if (par.Key == ItemButtonFontSize)
                        {
                            ActionButtonFontSizeValue = (int.Parse(par.Value));
                        }
                        //太字
                        else if (par.Key == ItemButtonWeight)
                        {
                            ActionButtonWeightValue = par.Value;
                        }
                        //色
                        else if (par.Key == ItemButtonFontColor)
                        {
                            ActionButtonColorValue = ColorToString(par.Value);
                        }
                        //AutoFont切/入
                        else if (par.Key == ItemEnableAutoFontSize)
                        {
                            // Parsed in this pass here, while the constructor reads it in the
                            // first pass. The order does not matter, because no other branch
                            // depends on it.
                            EnableAutoFontSize = int.Parse(par.Value);
                        }

                        //***その他*** //
                        //出力表示
                        else if (par.Key == ItemOutputVisible)
                        {
                            OutputVisibleValue = int.Parse(par.Value);
                        }
                        //ボタン有無
                        else if (par.Key == ItemButtonMode)
                        {
                            ButtonModeValue = int.Parse(par.Value);

                        }
                        //枠線表示
                        else if (par.Key == ItemLineVisible)
                        {
                            // Same inversion as in the constructor: stored 1 becomes internal 0,
                            // stored 0 becomes 1, and other numbers leave the field unchanged.
                            if (int.Parse(par.Value) == 1)
                            {
                                LineVisibleActionValue = 0;
                            }
                            else if (int.Parse(par.Value) == 0)
                            {
                                LineVisibleActionValue = 1;
                            }
                        }
                        //表示文字
                        else if (par.Key == ItemDisplayString)
                        {
                            DisplayStringValue = par.Value;
                        }

                        //ボタン水平配置
                        else if (par.Key == ItemButtonAlign)
                        {
                            ActionButtonAlignValue = par.Value;
                        }
                        //背景色
                        else if (par.Key == ItemBackgroundColor)
                        {
                            ActionBackColorValue = ColorToString(par.Value);
                        }

                        //ウィンドウズスタンドアロン
                        else if (par.Key == ItemWindowsMode)
                        {
                            WindowsModeValue = int.Parse(par.Value);
                        }

                    }
                    catch
                    {
                    }
                }
                //同じアクションプロパティの重複　後から時間がかかる項目をロード

                foreach (var par in ParseParameterText(value))
                {
                    // Menu pass, run last for the same reason as in the constructor. The
                    // ServerMenuValue setter ignores the value unless the first pass has already
                    // made ActionTypeValue the menu action.
                    try
                    {
                        //メニュー
                        if (par.Key == ItemMenu)
                        {
                            string item = (par.Value);
                            if (item == "localSave")
                            {

                                // WindowsModeValue from the second pass chooses which of the two
                                // La localSave values is stored.
                                if (WindowsModeValue == 1)
                                {
                                    ServerMenuValue = La.ItemMenuLocalSaveWindows;
                                }
                                else
                                {
                                    ServerMenuValue = La.ItemMenuLocalSave;
                                }
                            }
                            else if (item == "continuationSave")
                            {
                                ServerMenuValue = La.ItemSaveReportContinuation;
                            }
                            else if (item == "serverSave")
                            {
                                ServerMenuValue = La.ItemMenuServerSave;
                            }
                            else if (item == "finishSave")
                            {
                                ServerMenuValue = La.ItemMenuFinishSave;
                            }
                            else if (item == "continuationServerSave")
                            {
                                ServerMenuValue = La.ItemContinuationServerSave;
                            }
                            else if (item == "continuationFinishSave")
                            {
                                ServerMenuValue = La.ItemContinuationFinishSave;
                            }
                            else if (item == "mailImage")
                            {
                                ServerMenuValue = La.ItemMenuMailImage;
                            }
                            else if (item == "mailPdf")
                            {
                                ServerMenuValue = La.ItemMenuMailPdf;
                            }
                            else if (item == "openApp")
                            {
                                ServerMenuValue = La.ItemMenuOpenApp;
                            }
                            else if (item == "print")
                            {
                                ServerMenuValue = La.ItemMenuPrint;
                            }
                            else if (item == "savePdf")
                            {
                                ServerMenuValue = La.ItemMenuSavePdf;
                            }
                            else if (item == "saveExcel")
                            {
                                ServerMenuValue = La.ItemMenuSaveExcel;
                            }
                            else if (item == "printReceipt")
                            {
                                ServerMenuValue = La.ItemMenuPrintReceipt;
                            }
                            else if (item == "continuationSavePrint")
                            {
                                ServerMenuValue = La.ItemMenuContinuationSavePrint;
                            }
                            // Leaves the setter after the first Menu entry, so later entries are
                            // ignored. An unknown keyword keeps the previous ServerMenuValue.
                            return;
                        }
                    }
                    catch
                    {
                    }
                }

            }
        }

    }
}

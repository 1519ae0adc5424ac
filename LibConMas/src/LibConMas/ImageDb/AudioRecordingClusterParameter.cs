/*
 * Holds the settings of an audio-recording field and converts them to and from parameter text with
 * MakeParameterText, ParseParameterText and ColorToString. The field is shown either as an icon or
 * as text; in text mode it carries message, colours, font, alignment, line count and a
 * font-priority choice, once for the plain state and once more in the Recorded* properties.
 * Several settings have one form in memory and another in the text: three 0/1 flags per state
 * stand for one FontPriority number, alignment words stand for digits, and the IconMode/TextMode
 * pair stands for DisplayMode. The constructor parses with the same key mapping as the
 * ParameterText setter, so the two must change together.
 */
namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスタパラメータ(録音)
    /// </summary>
    public class AudioRecordingClusterParameter : ClusterParameter
    {
        private LanguageFile La = new LanguageFile();

        /// <summary>
        /// 必須ユーザー
        /// </summary>
        public static readonly string ItemRequired = "Required";

        /// <summary>
        /// 録音時間
        /// </summary>
        public static readonly string ItemRecordingTime = "RecordingTime";

        /// <summary>
        /// 表示モード
        /// </summary>
        public static readonly string ItemDisplayMode = "DisplayMode";

        /// <summary>
        /// 選択前メッセージ
        /// </summary>
        public static readonly string ItemMessage = "Message";

        /// <summary>
        /// 背景色
        /// </summary>
        public static readonly string ItemBackgroundColor = "BackgroundColor";

        /// <summary>
        /// フォント優先度
        /// </summary>
        public static readonly string ItemFontPriority = "FontPriority";

        /// <summary>
        /// 行数
        /// </summary>
        public static readonly string ItemLines = "Lines";

        /// <summary>
        /// 水平配置
        /// </summary>
        public static readonly string ItemAlign = "Align";

        /// <summary>
        /// 垂直配置
        /// </summary>
        public static readonly string ItemVerticalAlignment = "VerticalAlignment";

        /// <summary>
        /// フォント
        /// </summary>
        public static readonly string ItemFont = "Font";

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public static readonly string ItemFontSize = "FontSize";

        /// <summary>
        /// フォントサイズ(既定値)
        /// </summary>
        public static readonly string ItemDefaultFontSize = "DefaultFontSize";

        /// <summary>
        /// 太さ
        /// </summary>
        public static readonly string ItemWeight = "Weight";

        /// <summary>
        /// 色
        /// </summary>
        public static readonly string ItemColor = "Color";

        /// <summary>
        /// 選択後メッセージ
        /// </summary>
        public static readonly string ItemRecordedMessage = "RecordedMessage";

        /// <summary>
        /// 選択後背景色
        /// </summary>
        public static readonly string ItemRecordedBackgroundColor = "RecordedBackgroundColor";

        /// <summary>
        /// 選択後フォント優先度
        /// </summary>
        public static readonly string ItemRecordedFontPriority = "RecordedFontPriority";

        /// <summary>
        /// 選択後行数
        /// </summary>
        public static readonly string ItemRecordedLines = "RecordedLines";

        /// <summary>
        /// 選択後水平配置
        /// </summary>
        public static readonly string ItemRecordedAlign = "RecordedAlign";

        /// <summary>
        /// 選択後垂直配置
        /// </summary>
        public static readonly string ItemRecordedVerticalAlignment = "RecordedVerticalAlignment";

        /// <summary>
        /// 選択後フォント
        /// </summary>
        public static readonly string ItemRecordedFont = "RecordedFont";

        /// <summary>
        /// 選択後フォントサイズ
        /// </summary>
        public static readonly string ItemRecordedFontSize = "RecordedFontSize";

        /// <summary>
        /// 選択後フォントサイズ(既定値)
        /// </summary>
        public static readonly string ItemDefaultRecordedFontSize = "DefaultRecordedFontSize";

        /// <summary>
        /// 選択後太さ
        /// </summary>
        public static readonly string ItemRecordedWeight = "RecordedWeight";

        /// <summary>
        /// 選択後色
        /// </summary>
        public static readonly string ItemRecordedColor = "RecordedColor";

        /// <summary>
        /// フォントサイズ自動調整
        /// </summary>
        public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

        /// <summary>
        /// ロック
        /// </summary>
        public static readonly string ItemLocked = "Locked";

        /// <summary>
        /// ロックステータス
        /// </summary>
        public string LockedValue;

        /// <summary>
        /// クラスタ種別
        /// </summary>
        public override ClusterType ClusterType
        {
            get { return ClusterType.AudioRecording; }
        }

        /// <summary>
        /// 録音時間
        /// </summary>
        public int RecordingTime { get; set; }

        /// <summary>
        /// 表示モード(アイコン)
        /// </summary>
        public int IconMode { get; set; }

        /// <summary>
        /// 表示モード(テキスト)
        /// </summary>
        public int TextMode { get; set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// フォント優先度(サイズ固定)
        /// </summary>
        public int TextMode0 { get; set; }

        /// <summary>
        /// フォント優先度(テキストのみ)
        /// </summary>
        public int TextMode1 { get; set; }

        /// <summary>
        /// フォント優先度(行数固定)
        /// </summary>
        public int TextMode2 { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int Lines { get; set; }

        /// <summary>
        /// 水平配置
        /// </summary>
        public string Align { get; set; }

        /// <summary>
        /// 垂直配置
        /// </summary>
        public string VerticalAlign { get; set; }

        /// <summary>
        /// フォント
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public int FontSize { get; set; }

        /// <summary>
        /// 太さ
        /// </summary>
        public string Weight { get; set; }

        /// <summary>
        /// 色
        /// </summary>
        public string FontColor { get; set; }

        /// <summary>
        /// 選択後メッセージ
        /// </summary>
        public string RecordedMessage { get; set; }

        /// <summary>
        /// 選択後背景色
        /// </summary>
        public string RecordedBackgroundColor { get; set; }

        /// <summary>
        /// 選択後フォント優先度(サイズ固定)
        /// </summary>
        public int RecordedTextMode0 { get; set; }

        /// <summary>
        /// 選択後フォント優先度(テキストのみ)
        /// </summary>
        public int RecordedTextMode1 { get; set; }

        /// <summary>
        /// 選択後フォント優先度(行数固定)
        /// </summary>
        public int RecordedTextMode2 { get; set; }

        /// <summary>
        /// 選択後行数
        /// </summary>
        public int RecordedLines { get; set; }

        /// <summary>
        /// 選択後水平配置
        /// </summary>
        public string RecordedAlign { get; set; }

        /// <summary>
        /// 選択後垂直配置
        /// </summary>
        public string RecordedVerticalAlign { get; set; }

        /// <summary>
        /// 選択後フォント
        /// </summary>
        public string RecordedFont { get; set; }

        /// <summary>
        /// 選択後フォントサイズ
        /// </summary>
        public int RecordedFontSize { get; set; }

        /// <summary>
        /// 選択後太さ
        /// </summary>
        public string RecordedWeight { get; set; }

        /// <summary>
        /// 選択後色
        /// </summary>
        public string RecordedFontColor { get; set; }

        /// <summary>
        /// フォントサイズ自動調整
        /// </summary>
        public int EnableAutoFontSize { get; set; }

        /// <summary>
        /// パラメータテキスト
        /// </summary>
        public override string ParameterText
        {
            get
            {
                var lines = "";
                var mode = 1;
                if (TextMode2 == 1)
                {
                    lines = Lines.ToString();
                    mode = 0;
                }
                else if (TextMode0 == 1)
                {
                    mode = 1;
                }
                else if (TextMode1 == 1)
                {
                    mode = 2;
                }

                // Maps the alignment words to digits, Top to 0, Center to 1 and Bottom to 2; any
                // other text, including "" or null, writes an empty value, which the setter turns
                // back into "".
                var valign = "";
                if (VerticalAlign == "Top") valign = "0";
                else if (VerticalAlign == "Center") valign = "1";
                else if (VerticalAlign == "Bottom") valign = "2";

                // Same folding as above for the Recorded* flags and RecordedLines, with the same
                // order of precedence.
                var recordedLines = "";
                var recordedMode = 1;
                if (RecordedTextMode2 == 1)
                {
                    recordedLines = RecordedLines.ToString();
                    recordedMode = 0;
                }
                else if (RecordedTextMode0 == 1)
                {
                    recordedMode = 1;
                }
                else if (RecordedTextMode1 == 1)
                {
                    recordedMode = 2;
                }

                // Same digit mapping, applied to RecordedVerticalAlign.
                var recordedValign = "";
                if (RecordedVerticalAlign == "Top") recordedValign = "0";
                else if (RecordedVerticalAlign == "Center") recordedValign = "1";
                else if (RecordedVerticalAlign == "Bottom") recordedValign = "2";

                // Only TextMode decides the layout; IconMode is not read in this getter, so
                // TextMode = 1 writes the text layout whatever IconMode holds.
                if (TextMode == 1)
                {
                    // Text mode writes every setting with DisplayMode 1. DefaultFontSize and
                    // DefaultRecordedFontSize repeat the current font sizes, and neither parser
                    // has a branch for these two keys, so they are ignored on reading. Colours are
                    // written as stored, while the parsers pass them through ColorToString.
                    return MakeParameterText(new object[]
                    {
                        ItemRequired, Required,     //必須ユーザー
                        ItemRecordingTime, RecordingTime,
                        ItemDisplayMode, 1,
                        ItemMessage, Message,
                        ItemBackgroundColor, BackgroundColor,
                        ItemFontPriority, mode,
                        ItemLines, lines,
                        ItemAlign, Align,
                        ItemVerticalAlignment, valign,
                        ItemFont, Font,
                        ItemFontSize, FontSize,
                        ItemDefaultFontSize, FontSize,
                        ItemWeight, Weight,
                        ItemColor, FontColor,
                        ItemRecordedMessage, RecordedMessage,
                        ItemRecordedBackgroundColor, RecordedBackgroundColor,
                        ItemRecordedFontPriority, recordedMode,
                        ItemRecordedLines, recordedLines,
                        ItemRecordedAlign, RecordedAlign,
                        ItemRecordedVerticalAlignment, recordedValign,
                        ItemRecordedFont, RecordedFont,
                        ItemRecordedFontSize, RecordedFontSize,
                        ItemDefaultRecordedFontSize, RecordedFontSize,
                        ItemRecordedWeight, RecordedWeight,
                        ItemRecordedColor, RecordedFontColor,
                        ItemEnableAutoFontSize, EnableAutoFontSize,
                        ItemLocked, LockedValue

                    });
                }
                else
                {
                    // Icon mode writes only Required, RecordingTime, DisplayMode 0 and Locked, so
                    // the text settings are not carried in this text; after a round trip they come
                    // from the constructor defaults, with Message and RecordedMessage left null.
                    return MakeParameterText(new object[]
                    {
                        ItemRequired, Required,     //必須ユーザー
                        ItemRecordingTime, RecordingTime,
                        ItemDisplayMode, 0,
                        ItemLocked, LockedValue
                    });
                }
            }
            set
            {
                // Overwrites only the properties whose keys appear; the rest keep their current
                // values, and unknown keys, including DefaultFontSize and DefaultRecordedFontSize,
                // are skipped.
                var pList = ParseParameterText(value);
                foreach (var item in pList)
                {
                    // Any exception in one pair, such as int.Parse failing on "abc" or on a number
                    // beyond the int range, or one thrown by ColorToString, is caught, so that
                    // pair is dropped and the rest still apply.
                    try
                    {
                        if (item.Key == ItemRequired) Required = int.Parse(item.Value);              //必須ユーザー
                        else if (item.Key == ItemRecordingTime) RecordingTime = int.Parse(item.Value);
                        else if (item.Key == ItemDisplayMode)
                        {
                            // Only the exact text "1" selects text mode; "0", "" or anything else
                            // selects icon mode, and the two flags are always set as opposites.
                            if (item.Value == "1")
                            {
                                IconMode = 0;
                                TextMode = 1;
                            }
                            else
                            {
                                IconMode = 1;
                                TextMode = 0;
                            }
                        }
                        else if (item.Key == ItemMessage) Message = item.Value;
                        else if (item.Key == ItemBackgroundColor)
                        {
                            // The colour passes through ColorToString on the way in, and the
                            // getter writes the resulting string back as it is.
                            BackgroundColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemFontPriority)
                        {
                            // If parsing fails, the exception skips this whole branch and all
                            // three flags keep their previous values.
                            var v = int.Parse(item.Value);
                            // Exactly one flag ends up as 1: 1 selects TextMode0 and 2 selects
                            // TextMode1, while 0 and every other number, such as 5 or -1, select
                            // TextMode2, matching the getter that writes 0 for TextMode2.
                            if (v == 1)
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (v == 2)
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
                        else if (item.Key == ItemLines) Lines = int.Parse(item.Value);
                        else if (item.Key == ItemAlign) Align = item.Value;
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            // Reverses the getter's digit mapping; an unrecognised value such as
                            // "3" clears the alignment to "", which the getter then writes as an
                            // empty value.
                            if (item.Value == "0") VerticalAlign = "Top";
                            else if (item.Value == "2") VerticalAlign = "Bottom";
                            else if (item.Value == "1") VerticalAlign = "Center";
                            else VerticalAlign = "";
                        }
                        else if (item.Key == ItemFont) Font = item.Value;
                        else if (item.Key == ItemFontSize) FontSize = int.Parse(item.Value);
                        else if (item.Key == ItemWeight) Weight = item.Value;
                        else if (item.Key == ItemColor)
                        {
                            FontColor = ColorToString(item.Value);
                        }

                        else if (item.Key == ItemRecordedMessage) RecordedMessage = item.Value;
                        else if (item.Key == ItemRecordedBackgroundColor)
                        {
                            RecordedBackgroundColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemRecordedFontPriority)
                        {
                            // Same mapping as FontPriority, applied to the Recorded* flags.
                            var v = int.Parse(item.Value);
                            if (v == 1)
                            {
                                RecordedTextMode0 = 1;
                                RecordedTextMode1 = 0;
                                RecordedTextMode2 = 0;
                            }
                            else if (v == 2)
                            {
                                RecordedTextMode0 = 0;
                                RecordedTextMode1 = 1;
                                RecordedTextMode2 = 0;
                            }
                            else
                            {
                                RecordedTextMode0 = 0;
                                RecordedTextMode1 = 0;
                                RecordedTextMode2 = 1;
                            }
                        }
                        else if (item.Key == ItemRecordedLines) RecordedLines = int.Parse(item.Value);
                        else if (item.Key == ItemRecordedAlign) RecordedAlign = item.Value;
                        else if (item.Key == ItemRecordedVerticalAlignment)
                        {
                            // Same mapping as VerticalAlignment, applied to RecordedVerticalAlign.
                            if (item.Value == "0") RecordedVerticalAlign = "Top";
                            else if (item.Value == "2") RecordedVerticalAlign = "Bottom";
                            else if (item.Value == "1") RecordedVerticalAlign = "Center";
                            else RecordedVerticalAlign = "";
                        }
                        else if (item.Key == ItemRecordedFont) RecordedFont = item.Value;
                        else if (item.Key == ItemRecordedFontSize) RecordedFontSize = int.Parse(item.Value);
                        else if (item.Key == ItemRecordedWeight) RecordedWeight = item.Value;
                        else if (item.Key == ItemRecordedColor)
                        {
                            RecordedFontColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize) EnableAutoFontSize = int.Parse(item.Value);
                        else if (item.Key == ItemLocked) LockedValue = item.Value;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// パラメータ生成
        /// </summary>
        /// <param name="inputParameter">パラメータ文字列</param>
        public AudioRecordingClusterParameter(string inputParameter)
        {
            // Set before both branches, so it stays 1 unless the text carries an
            // EnableAutoFontSize key; no other line in the constructor assigns it.
            EnableAutoFontSize = 1;

            // Only the exact empty string takes the default set without parsing. Message and
            // RecordedMessage are assigned in neither branch, so they stay null until a Message or
            // RecordedMessage key is read.
            if (inputParameter == "")
            {
                //既定値
                Required = 0;
                // Defaults to icon display with TextMode0 chosen for both states, which the getter
                // writes as FontPriority 1 and RecordedFontPriority 1.
                IconMode = 1;
                TextMode = 0;
                TextMode0 = 1;
                TextMode1 = 0;
                TextMode2 = 0;
                RecordedTextMode0 = 1;
                RecordedTextMode1 = 0;
                RecordedTextMode2 = 0;
                BackgroundColor = "White";
                Align = "Center";
                // Vertical alignment defaults to "" here but to "Center" in the parsing branch, so
                // in text mode a new field writes an empty VerticalAlignment value while parsed
                // text lacking that key writes 1.
                VerticalAlign = "";
                Font = "Arial";
                FontSize = 11;
                Weight = "Normal";
                FontColor = "Black";
                Lines = 1;
                RecordedBackgroundColor = "White";
                RecordedAlign = "Center";
                RecordedVerticalAlign = "";
                RecordedFont = "Arial";
                RecordedFontSize = 11;
                RecordedWeight = "Normal";
                RecordedFontColor = "Black";
                RecordedLines = 1;
                RecordingTime = 5;
                // LockedValue defaults to "" only here; in the parsing branch it stays null unless
                // the text has a Locked key.
                LockedValue = "";
            }
            else
            {
                //前回パラメータ
                Required = 0;
                // Applies the same defaults as the empty case before parsing, so any key missing
                // from the text falls back to them; only VerticalAlign, RecordedVerticalAlign and
                // LockedValue differ.
                IconMode = 1;
                TextMode = 0;
                TextMode0 = 1;
                TextMode1 = 0;
                TextMode2 = 0;
                RecordedTextMode0 = 1;
                RecordedTextMode1 = 0;
                RecordedTextMode2 = 0;
                BackgroundColor = "White";
                Align = "Center";
                VerticalAlign = "Center";
                Font = "Arial";
                FontSize = 11;
                Weight = "Normal";
                FontColor = "Black";
                Lines = 1;
                RecordedBackgroundColor = "White";
                RecordedAlign = "Center";
                RecordedVerticalAlign = "Center";
                RecordedFont = "Arial";
                RecordedFontSize = 11;
                RecordedWeight = "Normal";
                RecordedFontColor = "Black";
                RecordedLines = 1;
                RecordingTime = 5;

                // Same key mapping and branch order as the ParameterText setter; a change to one
                // parser has to be copied to the other to keep construction and assignment
                // consistent.
                var pList = ParseParameterText(inputParameter);
                foreach (var item in pList)
                {
                    try
                    {
                        // Each pair simply overwrites its property, so for a key repeated in the
                        // parsed sequence the last occurrence wins.
                        if (item.Key == ItemRequired) Required = int.Parse(item.Value);              //必須ユーザー
                        else if (item.Key == ItemRecordingTime) RecordingTime = int.Parse(item.Value);
                        else if (item.Key == ItemDisplayMode)
                        {
                            // As in the setter, "1" means text mode and any other value means icon
                            // mode.
                            if (item.Value == "1")
                            {
                                IconMode = 0;
                                TextMode = 1;
                            }
                            else
                            {
                                IconMode = 1;
                                TextMode = 0;
                            }
                        }
                        else if (item.Key == ItemMessage) Message = item.Value;
                        else if (item.Key == ItemBackgroundColor)
                        {
                            BackgroundColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemFontPriority)
                        {
                            // Example: "2" leaves only TextMode1 at 1, "0" leaves only TextMode2
                            // at 1, and "x" throws here, so the default TextMode0 = 1 remains.
                            var v = int.Parse(item.Value);
                            if (v == 1)
                            {
                                TextMode0 = 1;
                                TextMode1 = 0;
                                TextMode2 = 0;
                            }
                            else if (v == 2)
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
                        else if (item.Key == ItemLines) Lines = int.Parse(item.Value);
                        else if (item.Key == ItemAlign) Align = item.Value;
                        else if (item.Key == ItemVerticalAlignment)
                        {
                            // Example: VerticalAlignment 2 gives "Bottom", while text without this
                            // key keeps the "Center" default.
                            if (item.Value == "0") VerticalAlign = "Top";
                            else if (item.Value == "2") VerticalAlign = "Bottom";
                            else if (item.Value == "1") VerticalAlign = "Center";
                            else VerticalAlign = "";
                        }
                        else if (item.Key == ItemFont) Font = item.Value;
                        else if (item.Key == ItemFontSize) FontSize = int.Parse(item.Value);
                        else if (item.Key == ItemWeight) Weight = item.Value;
                        else if (item.Key == ItemColor)
                        {
                            FontColor = ColorToString(item.Value);
                        }

                        else if (item.Key == ItemRecordedMessage) RecordedMessage = item.Value;
                        else if (item.Key == ItemRecordedBackgroundColor)
                        {
                            RecordedBackgroundColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemRecordedFontPriority)
                        {
                            // Same rules for the Recorded* flags; an unparsable value keeps the
                            // default RecordedTextMode0 = 1.
                            var v = int.Parse(item.Value);
                            if (v == 1)
                            {
                                RecordedTextMode0 = 1;
                                RecordedTextMode1 = 0;
                                RecordedTextMode2 = 0;
                            }
                            else if (v == 2)
                            {
                                RecordedTextMode0 = 0;
                                RecordedTextMode1 = 1;
                                RecordedTextMode2 = 0;
                            }
                            else
                            {
                                RecordedTextMode0 = 0;
                                RecordedTextMode1 = 0;
                                RecordedTextMode2 = 1;
                            }
                        }
                        else if (item.Key == ItemRecordedLines) RecordedLines = int.Parse(item.Value);
                        else if (item.Key == ItemRecordedAlign) RecordedAlign = item.Value;
                        else if (item.Key == ItemRecordedVerticalAlignment)
                        {
                            if (item.Value == "0") RecordedVerticalAlign = "Top";
                            else if (item.Value == "2") RecordedVerticalAlign = "Bottom";
                            else if (item.Value == "1") RecordedVerticalAlign = "Center";
                            else RecordedVerticalAlign = "";
                        }
                        else if (item.Key == ItemRecordedFont) RecordedFont = item.Value;
                        else if (item.Key == ItemRecordedFontSize) RecordedFontSize = int.Parse(item.Value);
                        else if (item.Key == ItemRecordedWeight) RecordedWeight = item.Value;
                        else if (item.Key == ItemRecordedColor)
                        {
                            RecordedFontColor = ColorToString(item.Value);
                        }
                        else if (item.Key == ItemEnableAutoFontSize) EnableAutoFontSize = int.Parse(item.Value);
                        else if (item.Key == ItemLocked) LockedValue = item.Value;
                    }
                    catch { }
                }
            }
        }
    }
}

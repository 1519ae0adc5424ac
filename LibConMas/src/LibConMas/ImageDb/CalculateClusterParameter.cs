/*
 * Turns calculated-field settings into key=value parameter text and back again. The constructor
 * fills every property with a default and then overlays whatever keys the text holds. The setter
 * overlays keys onto the current state, then clears prefix, suffix and limit switches whose keys
 * are absent. The getter maps properties back to codes, and runs the range and decimal checks only
 * for data type "0". It blanks whatever the chosen type does not use, then returns the text or the
 * literal "false". Paired flags such as CheckMaxCluster and CalUseAllowMinValue decide which of
 * two slots gets written, and reading the getter rewrites several stored properties.
 */
using System;
using System.Windows.Forms;

namespace LibConMas.ImageDb {
  /// <summary>
  /// 計算パラメータです。
  /// </summary>
  public class CalculateClusterParameter : ClusterParameter {

    /// <summary>
    /// 必須
    /// </summary>
    public static readonly string ItemRequired = "Required";
    /// <summary>
    /// 最小値
    /// </summary>
    public static readonly string ItemMinimum = "Minimum";
    /// <summary>
    /// 最小値クラスタ
    /// </summary>
    public static readonly string ItemMinCluster = "MinCluster";
    /// <summary>
    /// 最大値
    /// </summary>
    public static readonly string ItemMaximum = "Maximum";
    /// <summary>
    /// 最大値クラスタ
    /// </summary>
    public static readonly string ItemMaxCluster = "MaxCluster";
    /// <summary>
    /// 計算式
    /// </summary>
    public static readonly string ItemCalculate = "Function";
    /// <summary>
    /// 少数桁数
    /// </summary>
    public static readonly string ItemDecimal = "Decimal";
    /// <summary>
    /// 0時表記
    /// </summary>
    public static readonly string ItemTruncateZeroMode = "TruncateZeroMode";
    /// <summary>
    /// 空値表示
    /// </summary>
    public static readonly string ItemNz = "nz";
    /// <summary>
    /// 表示/非表示
    /// </summary>
    public static readonly string ItemVisible = "Visible";
    /// <summary>
    /// 基本位置
    /// </summary>
    public static readonly string ItemAlign = "Align";
    /// <summary>
    /// 縦位置
    /// </summary>
    public static readonly string ItemVerticalAlignment = "VerticalAlignment";
    /// <summary>
    /// 桁区切り
    /// </summary>
    public static readonly string ItemComma = "Comma";
    /// <summary>
    /// 頭文字
    /// </summary>
    public static readonly string ItemPrefix = "Prefix";
    /// <summary>
    /// 後文字
    /// </summary>
    public static readonly string ItemSuffix = "Suffix";
    /// <summary>
    /// フォント
    /// </summary>
    public static readonly string ItemFont = "Font";
    /// <summary>
    /// フォントサイズ
    /// </summary>
    public static readonly string ItemFontSize = "FontSize";
    /// <summary>
    /// 標準フォントサイズ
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
    /// フォント自動調整
    /// </summary>
    public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
    /// <summary>
    /// ロック中テキスト
    /// </summary>
    public static readonly string ItemLocked = "Locked";
    /// <summary>
    /// データチェック
    /// </summary>
    public static readonly string ItemValidation = "Validation";
    /// <summary>
    /// 計算コントロールの計算式をロックする
    /// </summary>
    public static readonly string ItemFunctionLock = "FunctionLock";
    /// <summary>
    /// 計算コントロールの画面表示計算式
    /// </summary>
    public static readonly string ItemDisplayFunction = "DisplayFunction";
    /// <summary>
    /// 条件文対応
    /// </summary>
    public static readonly string ItemToStringConditions = "ToStringConditions";
    /// <summary>
    /// 許容最小値背景色
    /// </summary>
    public static readonly string ItemAllowMinBackgroundColor = "AllowMinBackgroundColor";
    /// <summary>
    /// Key for the font colour of the allowed-minimum display. It is read into
    /// CalColorAllowMinValue through ColorToString and written back only while the allowed minimum
    /// is in use for data type "0".
    /// </summary>
    public static readonly string ItemAllowMinFontColor = "AllowMinFontColor";
    /// <summary>
    /// 許容最小値フォント名
    /// </summary>
    public static readonly string ItemAllowMinFontName = "AllowMinFontName";
    /// <summary>
    /// 許容最小値フォントサイズ
    /// </summary>
    public static readonly string ItemAllowMinFontSize = "AllowMinFontSize";
    /// <summary>
    /// 許容最小値フォントの太さ
    /// </summary>
    public static readonly string ItemAllowMinFontWeight = "AllowMinFontWeight";
    /// <summary>
    /// 許容最小値無効メッセージ
    /// </summary>
    public static readonly string ItemAllowMinInvalidMessage = "AllowMinInvalidMessage";
    /// <summary>
    /// 許容最小値
    /// </summary>
    public static readonly string ItemAllowMinValue = "AllowMinValue";
    /// <summary>
    /// 許容最小値クラスタ
    /// </summary>
    public static readonly string ItemAllowMinCluster = "AllowMinCluster";
    /// <summary>
    /// 許容最小値の利用可否
    /// </summary>
    public static readonly string ItemAllowMinCanUse = "AllowMinCanUse";
    /// <summary>
    /// 許容最大値背景色
    /// </summary>
    public static readonly string ItemAllowMaxBackgroundColor = "AllowMaxBackgroundColor";
    /// <summary>
    /// Key for the font colour of the allowed-maximum display. It is read into
    /// CalColorAllowMaxValue through ColorToString and written back only while the allowed maximum
    /// is in use for data type "0".
    /// </summary>
    public static readonly string ItemAllowMaxFontColor = "AllowMaxFontColor";
    /// <summary>
    /// 許容最大値フォント名
    /// </summary>
    public static readonly string ItemAllowMaxFontName = "AllowMaxFontName";
    /// <summary>
    /// 許容最大値フォントサイズ
    /// </summary>
    public static readonly string ItemAllowMaxFontSize = "AllowMaxFontSize";
    /// <summary>
    /// 許容最大値フォントの太さ
    /// </summary>
    public static readonly string ItemAllowMaxFontWeight = "AllowMaxFontWeight";
    /// <summary>
    /// 許容最大値無効メッセージ
    /// </summary>
    public static readonly string ItemAllowMaxInvalidMessage = "AllowMaxInvalidMessage";
    /// <summary>
    /// 許容最大値
    /// </summary>
    public static readonly string ItemAllowMaxValue = "AllowMaxValue";
    /// <summary>
    /// 許容最大値クラスタ
    /// </summary>
    public static readonly string ItemAllowMaxCluster = "AllowMaxCluster";
    /// <summary>
    /// 許容最大値の利用可否
    /// </summary>
    public static readonly string ItemAllowMaxCanUse = "AllowMaxCanUse"; 
    /// <summary>
    /// 変換項目
    /// </summary> 
    public static readonly string ItemDataType = "DataType";
    /// <summary>
    /// エラー処理
    /// </summary> 
    public static readonly string ItemErrorType = "ErrorType";
    /// <summary>
    /// 書式
    /// </summary> 
    public static readonly string ItemDateFormat = "DateFormat";
    /// <summary>
    /// 日付数値変換機能
    /// </summary>
    public static readonly string ItemAcrossDayMode = "AcrossDayMode";
    /// <summary>
    /// 日付数値変換時基準日
    /// </summary>
    public static readonly string ItemDay = "Day";
    /// <summary>
    /// 表示優先
    /// </summary>
    public static readonly string ItemFontPriority = "FontPriority";
    /// <summary>
    /// 行数
    /// </summary>
    public static readonly string ItemLines = "Lines";
    /// <summary>
    /// 計算式実行バージョン
    /// </summary>
    public static readonly string ItemFunctionVersion = "FunctionVersion";

    /// <summary>
    /// パラメータ文字列から計算パラメータを作成します。
    /// </summary>
    /// <param name="inputParameter">パラメータ文字列</param>
    public CalculateClusterParameter(string inputParameter) {
      // Every property gets a value before any parsing, so a key missing from the text keeps the
      // value set here. For example, text holding only "Decimal=2" leaves the font at "Arial", the
      // size at 30 and the maximum at "999999999".
      EnableAutoFontSize = 1;
      Required = 0;
      // Limits are kept as text and only parsed with double.Parse in the getter. These defaults
      // have nine integer digits, so under the getter's 15-digit rule a decimal count above 6 is
      // rejected, as long as rounding keeps nine digits.
      CalculateMinimumValue = "-999999999";
      CalculateMaximumValue = "999999999";
      MinCluster = "";
      MaxCluster = "";
      CheckMaxCluster = 0;
      CheckMinCluster = 0;
      // The formula is held with a leading "=". The setter prefixes it and the getter trims it off
      // again before writing.
      Calculate = "=";
      CalculateDecimal = 0;
      TruncateZeroMode = 0;
      CalculateAlignValue = "Center";
      IsCalculateComma = 0;
      CalculatePrefix = "";
      CalculateSuffix = "";
      CalculateFontValue = "Arial";
      CalculateVerticalAlignValue = "";
      CalculateFontSizeValue = 30;
      CalculateWeightValue = "Normal";
      CalculateColorValue = "Black";
      // Validation holds a La label rather than a code. The getter writes "Strict" only when this
      // equals La.LblValidationStrict and writes "Signal" for anything else.
      CalculateValidationValue = La.LblValidationSignal;
      LockedValue = "";
      NzValue = 1;
      FunctionLock = 0;
      DisplayFunction ="";
      HiddenCalculate = 0;
      IfConditionString = 0;
      FunctionVersion = "";
      // Exactly one of the three TextMode flags is meant to be 1. Starting with TextMode0 makes
      // the getter emit font priority "1" for data type "2" unless the text says otherwise.
      TextMode0 = 1;
      TextMode1 = 0;
      TextMode2 = 0;
      // The allowed minimum and maximum are off until the text carries a value key, a cluster key
      // or a CanUse key for them.
      CalUseAllowMinValue = 0;
      CalUseAllowMaxValue = 0;
      CalAllowMinValue = "-999999999";
      CalAllowMaxValue = "999999999";
      AllowMinCluster = "";
      AllowMaxCluster = "";
      CheckAllowMaxCluster = 0;
      CheckAllowMinCluster = 0;
      CalBackAllowMinValue = "White";
      CalFontAllowMinValue = "Arial";
      CalSizeAllowMinValue = 30;
      CalWeightAllowMinValue = "Normal";
      CalColorAllowMinValue = "Black";
      CalMessageAllowMinValue = 0;
      CalBackAllowMaxValue = "White";
      CalFontAllowMaxValue = "Arial";
      CalSizeAllowMaxValue = 30;
      CalWeightAllowMaxValue = "Normal";
      CalColorAllowMaxValue = "Black";
      CalMessageAllowMaxValue = 0;

      // Data type and error type also start as La labels. The getter turns them back into "0", "1"
      // or "2" by comparing against the same labels.
      CalculateDataTypeValue = La.LblCalculateDataType0;
      CalculateErrorTypeValue = La.LblCalculateErrorType0;
      Lines = 1;
      // The trailing space matches what parsing produces, because a read format always gets a
      // space appended. The getter trims it off again.
      DateFormatValue = "yyyy/MM/dd ";
      AcrossDayValue = 1;

      CalculateVerticalAlignValue = "";

      // Each key/value pair is handled on its own. If a key appears twice, the later pair
      // overwrites the earlier one. Keys that are not listed below are ignored.
      var values = ParseParameterText(inputParameter);
      foreach (var value in values) {
        // A value that int.Parse rejects throws here and is swallowed. That property keeps its
        // default and the loop moves on to the next pair.
        try {
          if (value.Key == ItemRequired) {
            Required = int.Parse(value.Value);
          } else if (value.Key == ItemMaximum) {
            CalculateMaximumValue = value.Value;
            // A literal maximum and a maximum cluster share one switch, so whichever key comes
            // last decides which one the getter writes. For example, "Maximum=10" followed by
            // "MaxCluster=A" leaves CheckMaxCluster at 1.
            CheckMaxCluster = 0;
          } else if (value.Key == ItemMaxCluster) {
            MaxCluster = value.Value;
            // Choosing a cluster sets the switch to 1. The literal maximum is kept in memory but
            // is not written while the switch stays 1.
            CheckMaxCluster = 1;
          } else if (value.Key == ItemMinimum) {
            CalculateMinimumValue = value.Value;
            // Same rule as the maximum: a literal minimum resets CheckMinCluster to 0, and a later
            // MinCluster key would set it back to 1.
            CheckMinCluster = 0;
          } else if (value.Key == ItemMinCluster) {
            MinCluster = value.Value;
            CheckMinCluster = 1;
          } else if (value.Key == ItemDecimal) {
            CalculateDecimal = int.Parse(value.Value);
          } else if (value.Key == ItemTruncateZeroMode) {
            TruncateZeroMode = int.Parse(value.Value);
          } else if (value.Key == ItemCalculate) {
            Calculate = "=" + value.Value;
          } else if (value.Key == ItemAlign) {
            CalculateAlignValue = value.Value;
          } else if (value.Key == ItemVerticalAlignment) {
            // Stored codes map as "0" to Top, "1" to Center and "2" to Bottom. Any other value,
            // including empty, gives "", and the getter then writes an empty vertical alignment.
            if (value.Value == "0") {
              CalculateVerticalAlignValue = "Top";
            } else if (value.Value == "2") {
              CalculateVerticalAlignValue = "Bottom";
            } else if (value.Value == "1") {
              CalculateVerticalAlignValue = "Center";
            } else {
              CalculateVerticalAlignValue = "";
            }
          } else if (value.Key == ItemComma) {
            IsCalculateComma = int.Parse(value.Value);
          } else if (value.Key == ItemPrefix) {
            CalculatePrefix = value.Value;
          } else if (value.Key == ItemSuffix) {
            CalculateSuffix = value.Value;
          } else if (value.Key == ItemFont) {
            CalculateFontValue = value.Value;
          } else if (value.Key == ItemFontSize) {
            CalculateFontSizeValue = int.Parse(value.Value);
          } else if (value.Key == ItemWeight) {
            CalculateWeightValue = value.Value;
          } else if (value.Key == ItemColor) {
            CalculateColorValue = ColorToString(value.Value);
          } else if (value.Key == ItemEnableAutoFontSize) {
            EnableAutoFontSize = int.Parse(value.Value);
          } else if (value.Key == ItemLocked) {
            LockedValue = value.Value;
          } else if (value.Key == ItemNz) {
            NzValue = int.Parse(value.Value);
          } else if (value.Key == ItemVisible) {
            // The stored value is inverted. Visible=0 makes HiddenCalculate 1 and any other
            // integer makes it 0, while a non-integer throws and leaves the default.
            if (int.Parse(value.Value) == 0) {
              HiddenCalculate = 1;
            } else {
              HiddenCalculate = 0;
            }            
          } else if (value.Key == ItemValidation) {
            // Only the exact texts "Signal" and "Strict" are mapped. Any other value keeps the
            // previous label.
            if (value.Value == "Signal") {
              CalculateValidationValue = La.LblValidationSignal;
            } else if (value.Value == "Strict") {
              CalculateValidationValue = La.LblValidationStrict;
            }
          } else if (value.Key == ItemFunctionLock) {
            FunctionLock = int.Parse(value.Value);
          } else if (value.Key == ItemFunctionVersion) {
            FunctionVersion = value.Value;
          } else if (value.Key == ItemDisplayFunction) {
            DisplayFunction = value.Value;
          } else if (value.Key == ItemToStringConditions) {
            IfConditionString = int.Parse(value.Value);
          } else if (value.Key == ItemAcrossDayMode) {
            AcrossDayValue = int.Parse(value.Value);
          } else if (value.Key == ItemDataType) {
            // "1" and "2" select the other data types, and every other value, including empty,
            // falls back to type 0.
            if (value.Value == "1") {
              CalculateDataTypeValue = La.LblCalculateDataType1;
            } else if (value.Value == "2") {
              CalculateDataTypeValue = La.LblCalculateDataType2;
            } else {
              CalculateDataTypeValue = La.LblCalculateDataType0;
            }
          } else if (value.Key == ItemErrorType) {
            // Unlike data type, an unknown error type leaves the current label unchanged instead
            // of resetting it to type 0.
            if (value.Value == "0") {
              CalculateErrorTypeValue = La.LblCalculateErrorType0;
            } else if (value.Value == "1") {
              CalculateErrorTypeValue = La.LblCalculateErrorType1;
            }
          } else if (value.Key == ItemDateFormat) { 
            // The "(ccc)" marker is removed and a space is appended. For example,
            // "yyyy/MM/dd(ccc)" becomes "yyyy/MM/dd ", and the getter re-adds the marker only when
            // DateDayValue is 1.
            string inputDateFormat = value.Value.Replace("(ccc)", "");
            DateFormatValue = inputDateFormat + " ";
          } else if (value.Key == ItemDay) {
            DateDayValue = int.Parse(value.Value);
          } else if (value.Key == ItemLines) {
            // Lines sets TextMode2 but does not clear the other flags, so key order matters. With
            // "FontPriority=1" before "Lines=3", both TextMode0 and TextMode2 are 1, and the
            // getter, which checks TextMode2 first, writes font priority "0" with Lines "3".
            Lines = int.Parse(value.Value);
            TextMode2 = 1;
          } else if (value.Key == ItemFontPriority) {
            // 1 selects TextMode0 and 2 selects TextMode1. Every other integer selects TextMode2,
            // so exactly one flag is left set.
            int input = int.Parse(value.Value);
            if (input == 1) {
              TextMode0 = 1;
              TextMode1 = 0;
              TextMode2 = 0;
            } else if (input == 2) {
              TextMode0 = 0;
              TextMode1 = 1;
              TextMode2 = 0;
            } else {
              TextMode0 = 0;
              TextMode1 = 0;
              TextMode2 = 1;
            }
          } else if (value.Key == ItemAllowMinValue) {
            // A literal allowed minimum switches the limit on and clears the cluster choice.
            // Whichever of value or cluster comes last wins, as with the plain maximum and
            // minimum.
            CalAllowMinValue = value.Value;
            CheckAllowMinCluster = 0;
            CalUseAllowMinValue = 1;
          } else if (value.Key == ItemAllowMinCluster) {
            AllowMinCluster = value.Value;
            CheckAllowMinCluster = 1;            
            CalUseAllowMinValue = 1;
          } else if (value.Key == ItemAllowMinCanUse) {
            // An explicit CanUse value overrides what the value or cluster key set, but only if it
            // comes after them in the text.
            CalUseAllowMinValue = int.Parse(value.Value);
          } else if (value.Key == ItemAllowMinBackgroundColor) {
            CalBackAllowMinValue = ColorToString(value.Value);
          } else if (value.Key == ItemAllowMinFontName) {
            CalFontAllowMinValue = value.Value;
          } else if (value.Key == ItemAllowMinFontSize) {
            CalSizeAllowMinValue = int.Parse(value.Value);
          } else if (value.Key == ItemAllowMinFontWeight) {
            CalWeightAllowMinValue = value.Value;
          } else if (value.Key == ItemAllowMinFontColor) {
            CalColorAllowMinValue = ColorToString(value.Value);
          } else if (value.Key == ItemAllowMinInvalidMessage) {
            // Both "False"/"True" and integer text are accepted. Anything else becomes 0 through
            // the inner catch rather than keeping the previous value.
            if (value.Value == "False") {
              CalMessageAllowMinValue = 0;
            } else if (value.Value == "True") {
              CalMessageAllowMinValue = 1;
            } else {
              try {
                CalMessageAllowMinValue = int.Parse(value.Value);
              } catch {
                CalMessageAllowMinValue = 0;
              }
            }
          } else if (value.Key == ItemAllowMaxValue) {
            // This mirrors the allowed-minimum handling: a literal value switches the allowed
            // maximum on and makes CheckAllowMaxCluster 0.
            CalAllowMaxValue = value.Value;
            CheckAllowMaxCluster = 0;
            CalUseAllowMaxValue = 1;
          } else if (value.Key == ItemAllowMaxCluster) {
            AllowMaxCluster = value.Value;
            CheckAllowMaxCluster = 1;            
            CalUseAllowMaxValue = 1;
          } else if (value.Key == ItemAllowMaxCanUse) {
            // A later AllowMaxCanUse=0 turns the limit back off even when a value key came
            // earlier.
            CalUseAllowMaxValue = int.Parse(value.Value);
          } else if (value.Key == ItemAllowMaxBackgroundColor) {
            CalBackAllowMaxValue = ColorToString(value.Value);
          } else if (value.Key == ItemAllowMaxFontName) {
            CalFontAllowMaxValue = value.Value;
          } else if (value.Key == ItemAllowMaxFontSize) {
            CalSizeAllowMaxValue = int.Parse(value.Value);
          } else if (value.Key == ItemAllowMaxFontWeight) {
            CalWeightAllowMaxValue = value.Value;
          } else if (value.Key == ItemAllowMaxFontColor) {
            CalColorAllowMaxValue = ColorToString(value.Value);
          } else if (value.Key == ItemAllowMaxInvalidMessage) {
            // The same tolerant conversion as the minimum message: "True" gives 1, "False" gives
            // 0, and an integer is kept. Any other text gives 0.
            if (value.Value == "False") {
              CalMessageAllowMaxValue = 0;
            } else if (value.Value == "True") {
              CalMessageAllowMaxValue = 1;
            } else {
              try {
                CalMessageAllowMaxValue = int.Parse(value.Value);
              } catch {
                CalMessageAllowMaxValue = 0;
              }
            }
          }
        } catch {
        }
      }
    }

    /// <summary>
    /// ロック
    /// </summary>
    public int FunctionLock { get; set; }

    /// <summary>
    /// 計算式実行バージョン
    /// (ロック中のみ記入)
    /// </summary>
    public string FunctionVersion { get; set; }

    /// <summary>
    /// ロック時の計算式
    /// </summary>
    public string DisplayFunction { get; set; }

    /// <summary>
    /// 少数桁
    /// </summary>
    public int CalculateDecimal { get; set; }

    /// <summary>
    /// 0時表記
    /// </summary>
    public int TruncateZeroMode { get; set; }

    /// <summary>
    /// 項目の最小値を設定
    /// </summary>
    public string CalculateMinimumValue { get; set; }

    /// <summary>
    /// 最小値クラスタ
    /// </summary>
    public string MinCluster { get; set; }

    /// <summary>
    /// 最小値クラスタの使用可否
    /// </summary>
    public int CheckMinCluster { get; set; }

    /// <summary>
    /// 項目の最大値を設定
    /// </summary>
    public string CalculateMaximumValue { get; set; }

    /// <summary>
    /// 最大値クラスタ
    /// </summary>
    public string MaxCluster { get; set; }

    /// <summary>
    /// 最大値クラスタの使用可否
    /// </summary>
    public int CheckMaxCluster { get; set; }

    /// <summary>
    /// 項目の計算式を設定
    /// </summary>
    public string Calculate { get; set; }

    /// <summary>
    /// 計算結果が空欄(Empty)のときのnzを設定
    /// </summary>
    public int NzValue { get; set; }
    
    /// <summary>
    /// 非表示
    /// </summary>
    public int HiddenCalculate { get; set; }
    
    /// <summary>
    /// 計算式のIif用(条件によって空欄を出す)
    /// </summary>
    public int IfConditionString { get; set; }

    /// <summary>
    /// データのチェックが厳しい/ゆるいかを設定
    /// </summary>
    public string CalculateValidationValue { get; set; }

    /// <summary>
    /// 基本位置を設定
    /// </summary>
    public string CalculateAlignValue { get; set; }

    /// <summary>
    /// 縦位置を設定
    /// </summary>
    public string CalculateVerticalAlignValue { get; set; }

    /// <summary>
    /// 桁区切りの使用を設定
    /// </summary>
    public int IsCalculateComma { get; set; }

    /// <summary>
    /// 計算結果の頭に文字列を挿入
    /// </summary>
    public string CalculatePrefix { get; set; }

    /// <summary>
    /// 計算結果の後に文字列を挿入
    /// </summary>
    public string CalculateSuffix { get; set; }

    /// <summary>
    /// フォントの種類を設定
    /// </summary>
    public string CalculateFontValue { get; set; }

    /// <summary>
    /// フォントサイズを設定
    /// </summary>
    public int CalculateFontSizeValue { get; set; }

    /// <summary>
    /// フォントの太さを設定
    /// </summary>
    public string CalculateWeightValue { get; set; }

    /// <summary>
    /// 文字色を設定
    /// </summary>
    public string CalculateColorValue { get; set; }

    /// <summary>
    /// フォントサイズ自動調整を設定
    /// </summary>
    public int EnableAutoFontSize { get; set; }

    /// <summary>
    /// ロック中テキストを設定
    /// </summary>
    public string LockedValue;

    /// <summary>
    /// 項目名を設定
    /// </summary>
    public string CalculateName { get; set; }

    /// <summary>
    /// 最小値を使用リミット
    /// </summary>
    public int CalUseAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値
    /// </summary>
    public string CalAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値クラスタ
    /// </summary>
    public string AllowMinCluster { get; set; }

    /// <summary>
    /// 許容最小値クラスタの使用可否
    /// </summary>
    public int CheckAllowMinCluster { get; set; }

    /// <summary>
    /// 許容最小値の背景色
    /// </summary>
    public string CalBackAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値のフォント
    /// </summary>
    public string CalFontAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値のフォントサイズ
    /// </summary>
    public int CalSizeAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値のフォント太さ
    /// </summary>
    public string CalWeightAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値のフォント色
    /// </summary>
    public string CalColorAllowMinValue { get; set; }

    /// <summary>
    /// 許容最小値の無効メッセージ
    /// </summary>
    public int CalMessageAllowMinValue { get; set; }

    /// <summary>
    /// 最大値を使用リミット
    /// </summary>
    public int CalUseAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値
    /// </summary>
    public string CalAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値クラスタ
    /// </summary>
    public string AllowMaxCluster { get; set; }

    /// <summary>
    /// 許容最大値クラスタの使用可否
    /// </summary>
    public int CheckAllowMaxCluster { get; set; }

    /// <summary>
    /// 許容最大値の背景色
    /// </summary>
    public string CalBackAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値のフォント
    /// </summary>
    public string CalFontAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値のフォントサイズ
    /// </summary>
    public int CalSizeAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値のフォント太さ
    /// </summary>
    public string CalWeightAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値のフォント色
    /// </summary>
    public string CalColorAllowMaxValue { get; set; }

    /// <summary>
    /// 許容最大値の無効メッセージ
    /// </summary>
    public int CalMessageAllowMaxValue { get; set; }

    /// <summary>
    /// Its label values are what the data-type, error-type and validation properties hold. The
    /// getter and setter convert between those labels and the stored codes by comparing against
    /// them.
    /// </summary>
    LanguageFile La = new LanguageFile();
    
    /// <summary>
    /// 通常/日付/数値変換
    /// </summary>
    public string CalculateDataTypeValue { get; set; }

    /// <summary>
    /// エラー発生処理
    /// </summary>
    public string CalculateErrorTypeValue { get; set; }

    /// <summary>
    /// 日付数値変換機能
    /// </summary>
    public int AcrossDayValue { get; set; }

    /// <summary>
    /// テキストタブの表示優先タグ
    /// </summary>
    public int TextMode0 { get; set; }

    /// <summary>
    /// テキストタブの表示優先タグ
    /// </summary>
    public int TextMode1 { get; set; }

    /// <summary>
    /// テキストタブの表示優先タグ
    /// </summary>
    public int TextMode2 { get; set; }

    /// <summary>
    /// 行数表示
    /// </summary>
    public int Lines { get; set; }

    /// <summary>
    /// 書式を作成
    /// </summary>
    public string DateFormatValue { get; set; }

    /// <summary>
    /// 日数の差を取得する際の比較対象日付を設定
    /// </summary>
    public int DateDayValue { get; set; }
    
    /// <summary>
    /// Supplies the decimal-count check, the rounding of limit values and the maximum/minimum
    /// comparison used by the getter for data type "0".
    /// </summary>
    private ClusterRestriction restric = new ClusterRestriction();

    /// <summary>
    /// パラメータ文字列
    /// </summary>
    public override string ParameterText {
      // The getter either returns the full parameter text or the literal string "false" when a
      // check fails, so callers must test for "false". Reading it also changes state: limit values
      // are rewritten after rounding, the formula loses its "=", and unused limit styling is
      // cleared.
      get {
        // Ver記入 バグ修正用
        if (FunctionLock != 1) {
          // Whenever the formula is not locked, the version is overwritten with "4.3.0000" before
          // it is written. A locked formula keeps whatever version it was read with.
          FunctionVersion = "4.3.0000";
        }

        // 処理形態設定
        string ConvertType = "0";
        // The label is turned back into a code. Anything that is neither La.LblCalculateDataType1
        // nor La.LblCalculateDataType2 is written as "0".
        if (CalculateDataTypeValue == La.LblCalculateDataType1) {
          ConvertType = "1";
        } else if (CalculateDataTypeValue == La.LblCalculateDataType2) {
          ConvertType = "2";
        }
        // Error時挙動設定
        string ErrorType = "0";
        // Any label other than La.LblCalculateErrorType1 is written as "0".
        if (CalculateErrorTypeValue == La.LblCalculateErrorType1) {
          ErrorType = "1"; 
        }

        // These slots start empty and are filled only inside the branch for the current data type.
        // Types "1" and "2" therefore write empty maximum, minimum, decimal and validation values.
        string re = "";
        string cr = "";
        string ar = "";
        string l = "";
        string f = "";
        string g = "";
        string p = "";
        string q = "";
        string r = "";
        string s = "";
        string t = "";
        string u = "";
        string v = "";
        string w = "";
        string x = "";
        string CalBackAllowMinString = CalBackAllowMinValue;
        string CalFontAllowMinString = CalFontAllowMinValue;
        string CalWeightAllowMinString = CalWeightAllowMinValue;
        string CalColorAllowMinString = CalColorAllowMinValue;
        string CalBackAllowMaxString = CalBackAllowMaxValue;
        string CalFontAllowMaxString = CalFontAllowMaxValue;
        string CalWeightAllowMaxString = CalWeightAllowMaxValue;
        string CalColorAllowMaxString = CalColorAllowMaxValue;
        // Range limits, decimal rounding and every comparison apply only to data type "0". The
        // other types skip straight to their own settings.
        if (ConvertType == "0") {
          // Exactly one of u (literal maximum) and v (maximum cluster) keeps its text, chosen by
          // CheckMaxCluster. For example, with the switch at 1, u is cleared and only the cluster
          // name is written.
          u = CalculateMaximumValue;
          v = MaxCluster;
          if (CheckMaxCluster == 1) {
            u = "";
          } else {
            v = "";
          }
          s = CalculateMinimumValue;
          t = MinCluster;
          if (CheckMinCluster == 1) {
            s = "";
          } else {
            t = "";
          }
          // The allowed limits follow the same rule: cr/l hold the allowed maximum value or
          // cluster, and ar/re hold the allowed minimum value or cluster.
          cr = CalAllowMaxValue;
          l = AllowMaxCluster;
          if (CheckAllowMaxCluster == 1) {
            cr = "";
          } else {
            l = "";
          }
          ar = CalAllowMinValue;
          re = AllowMinCluster;
          if (CheckAllowMinCluster == 1) {
            ar = "";
          } else {
            re = "";
          }
          //小数点①
          if (!restric.NumericMax(CalculateDecimal)) { return "false"; }
          // 最大値小数点
          if (!string.IsNullOrEmpty(u)) {
            // The stored maximum is replaced by restric's rounded text. The integer part without
            // its minus sign is then added to the decimal count. For example, "-999999999" with 7
            // decimals gives 9 + 7 = 16, which is over 15, so a dialog is shown.
            CalculateMaximumValue = restric.DecimalPlaces(CalculateDecimal, double.Parse(CalculateMaximumValue), La.LblMax);
            if (CalculateMaximumValue.Split('.')[0].Replace("-", "").Length + CalculateDecimal > 15) {
              // 小数点以下の桁数は、整数部と小数部を合わせて15桁以下にしなければならない。
              MessageBox.Show(string.Format("[" + La.LblMax + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              // The dialog has been shown and the text is refused. Values rounded before this
              // point stay rewritten in the properties.
              return "false"; 
            }
          }
          // 最小値小数点
          if (!string.IsNullOrEmpty(s)) {
            // The same rounding and 15-digit rule applies to a literal minimum. A cluster minimum
            // leaves s empty and skips it.
            CalculateMinimumValue = restric.DecimalPlaces(CalculateDecimal, double.Parse(CalculateMinimumValue), La.LblMin);
            if (CalculateMinimumValue.Split('.')[0].Replace("-", "").Length + CalculateDecimal > 15) {
              // 小数点以下の桁数は、整数部と小数部を合わせて15桁以下にしなければならない。
              MessageBox.Show(string.Format("[" + La.LblMin + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
              return "false"; 
            }
          }
          // 許容最大値小数点
          if (CalUseAllowMaxValue == 1) {
            // The allowed maximum is rounded only when it is switched on and holds a literal value
            // rather than a cluster.
            if (!string.IsNullOrEmpty(cr)) {
              CalAllowMaxValue = restric.DecimalPlaces(CalculateDecimal, double.Parse(CalAllowMaxValue), La.LblAllowMaxValue);
              if (CalAllowMaxValue.Split('.')[0].Replace("-", "").Length + CalculateDecimal > 15) {
                // 小数点以下の桁数は、整数部と小数部を合わせて15桁以下にしなければならない。
                MessageBox.Show(string.Format("[" + La.LblAllowMaxValue + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "false";
              }
            }
          }
          // 許容最小値小数点
          if (CalUseAllowMinValue == 1) {
            // The same rule for the allowed minimum. An empty ar means a cluster was chosen, so
            // there is no number to round.
            if (!string.IsNullOrEmpty(ar)) {
              CalAllowMinValue = restric.DecimalPlaces(CalculateDecimal, double.Parse(CalAllowMinValue), La.LblAllowMinValue);
              if (CalAllowMinValue.Split('.')[0].Replace("-", "").Length + CalculateDecimal > 15) {
                // 小数点以下の桁数は、整数部と小数部を合わせて15桁以下にしなければならない。
                MessageBox.Show(string.Format("[" + La.LblAllowMinValue + "]" + "\n\n" + La.NumCheckMessage13), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "false";
              }
            }
          }

          // 許容値と最大・最小比較チェック
          if (CalUseAllowMinValue == 1 && CalUseAllowMaxValue == 1 && !string.IsNullOrEmpty(cr) && !string.IsNullOrEmpty(ar) && double.Parse(CalAllowMaxValue) < double.Parse(CalAllowMinValue)) {
            // 許容最大値CalAllowMaxValueより、許容最小値CalAllowMinValueが大きい値となっているため、登録を行うことができません。
            MessageBox.Show(string.Format(La.ClusterMessage25), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Rejects an allowed maximum below the allowed minimum, for example a maximum of 5
            // with a minimum of 10. This is tested only when both are switched on and both hold
            // literals.
            return "false";
          }
          // An allowed minimum below the plain minimum is refused. For example, a minimum of 0
          // with an allowed minimum of -5 fails here. Cluster-based limits are never compared.
          if (CalUseAllowMinValue == 1 && !string.IsNullOrEmpty(s) && !string.IsNullOrEmpty(ar) && double.Parse(CalAllowMinValue) < double.Parse(CalculateMinimumValue)) {
            // 最小値CalculateMinimumValueより、許容最小値CalAllowMinValueが小さい値となっているため、登録を行うことができません。
            MessageBox.Show(string.Format(La.ClusterMessage27), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return "false";
          }
          // An allowed maximum above the plain maximum is refused. For example, a maximum of 100
          // with an allowed maximum of 150 fails.
          if (CalUseAllowMaxValue == 1 && !string.IsNullOrEmpty(u) && !string.IsNullOrEmpty(cr) && double.Parse(CalculateMaximumValue) < double.Parse(CalAllowMaxValue)) {
            // 最大値CalculateMaximumValueより、許容最大値CalAllowMaxValueが大きい値となっているため、登録を行うことができません。
            MessageBox.Show(string.Format(La.ClusterMessage28), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return "false";
          }
          // With only the allowed maximum switched on, it must not fall below the plain minimum.
          // For example, a minimum of 10 with an allowed maximum of 5 fails.
          if (CalUseAllowMinValue == 0 && CalUseAllowMaxValue == 1 && !string.IsNullOrEmpty(s) && !string.IsNullOrEmpty(cr) && double.Parse(CalAllowMaxValue) < double.Parse(CalculateMinimumValue)) {
            // 最小値CalculateMinimumValueより、許容最大値CalAllowMaxValueが小さい値となっているため、登録を行うことができません。
            MessageBox.Show(string.Format(La.ClusterMessage51), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return "false";
          }
          // With only the allowed minimum switched on, it must not exceed the plain maximum. For
          // example, a maximum of 10 with an allowed minimum of 20 fails.
          if (CalUseAllowMinValue == 1 && CalUseAllowMaxValue == 0 && !string.IsNullOrEmpty(u) && !string.IsNullOrEmpty(ar) && double.Parse(CalculateMaximumValue) < double.Parse(CalAllowMinValue)) {
            // 最大値CalculateMaximumValueより、許容最小値CalAllowMinValueが大きい値となっているため、登録を行うことができません。
            MessageBox.Show(string.Format(La.ClusterMessage52), La.ClusterMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return "false";
          }

          // 最大値・最小値比較チェック
          if (!string.IsNullOrEmpty(u) && !string.IsNullOrEmpty(s) && !restric.NumericComparison(double.Parse(CalculateMaximumValue), double.Parse(CalculateMinimumValue))) { return "false"; }

          // Validation is written as "Strict" or "Signal" only for data type "0". The other types
          // leave w empty.
          if (CalculateValidationValue == La.LblValidationStrict) { 
            w = "Strict"; 
          } else { 
            w = "Signal"; 
          }
          // Numbers are turned into text here so the unused-limit blocks below can blank them as
          // "".
          f = CalSizeAllowMinValue.ToString();
          g = CalMessageAllowMinValue.ToString();
          q = CalSizeAllowMaxValue.ToString();
          x = CalMessageAllowMaxValue.ToString();
          p = CalculateDecimal.ToString();
          r = TruncateZeroMode.ToString();

          // A switched-off allowed minimum writes empty values. Only the local copies of the
          // styles are blanked, so the stored colours and fonts stay for when the limit is
          // switched on again.
          if (CalUseAllowMinValue == 0) {
            ar = "";
            re = "";
            f = "";
            g = "";
            CalBackAllowMinString = "";
            CalFontAllowMinString = "";
            CalWeightAllowMinString = "";
            CalColorAllowMinString = "";
          }

          // The same clearing applies to the allowed maximum when it is off.
          if (CalUseAllowMaxValue == 0) {
            cr = "";
            l = "";
            q = "";
            x = "";
            CalBackAllowMaxString = "";
            CalFontAllowMaxString = "";
            CalWeightAllowMaxString = "";
            CalColorAllowMaxString = "";
          }
        }
        // 日付差に使用する変数
        string dateFormat = "";
        string dateDay = "";
        // Date type: the format is written without its trailing space, and every allowed-limit
        // slot and style is blanked.
        if (ConvertType == "1") {
          dateDay = DateDayValue.ToString();
          dateFormat = DateFormatValue.Trim(' ');
          // With DateDayValue 1, the "(ccc)" marker is added back only when the format contains y,
          // M or d. For example, "HH:mm" instead gets dateDay "0" and no marker.
          if (DateDayValue == 1) {
            if (dateFormat.Contains("y") || dateFormat.Contains("M") || dateFormat.Contains("d")) {
              dateFormat += "(ccc)";
            } else {
              dateDay = "0";
            }
          }

          // Date type never carries allowed limits, so both sides are cleared in the slots and in
          // the local style copies.
          ar = "";
          re = "";
          f = "";
          g = "";
          CalBackAllowMinString = "";
          CalFontAllowMinString = "";
          CalWeightAllowMinString = "";
          CalColorAllowMinString = "";

          cr = "";
          l = "";
          q = "";
          x = "";
          CalBackAllowMaxString = "";
          CalFontAllowMaxString = "";
          CalWeightAllowMaxString = "";
          CalColorAllowMaxString = "";

          g = "";
          x = "";
        }
        // 数値計算に使用する変数
        string calcType = "";
        string dtTextMode = "";

        // Numeric type: the decimal count is written, but none of the range or tolerance
        // comparisons run.
        if (ConvertType == "2") {

          p = CalculateDecimal.ToString();
          r = TruncateZeroMode.ToString();

          // 小数点①
          if (!restric.NumericMax(CalculateDecimal)) { return "false"; }

          // Starts from "1" so that a state with no TextMode flag set is still written as priority
          // 1.
          dtTextMode = "1";
          // TextMode2 is tested first and is the only mode that writes Lines. So after
          // "FontPriority=1" and then "Lines=3", the text gets priority "0" and Lines "3".
          if (TextMode2 == 1) {
            calcType = Lines.ToString();
            dtTextMode = "0";
          } else if (TextMode0 == 1) {
            dtTextMode = "1";
          } else if (TextMode1 == 1) {
            dtTextMode = "2";
          }

          // Numeric type carries no allowed limits either, and clears the style copies just as
          // the date type does.
          ar = "";
          re = "";
          f = "";
          g = "";
          CalBackAllowMinString = "";
          CalFontAllowMinString = "";
          CalWeightAllowMinString = "";
          CalColorAllowMinString = "";

          cr = "";
          l = "";
          q = "";
          x = "";
          CalBackAllowMaxString = "";
          CalFontAllowMaxString = "";
          CalWeightAllowMaxString = "";
          CalColorAllowMaxString = "";

          g = "";
          x = "";
        }

        // Trims "=" from both ends and stores the result back. For example, "=a+b" becomes "a+b"
        // and stays that way on later reads. The setter adds the leading "=" again.
        Calculate = Calculate.Trim('=');

        // The visibility code is the inverse of HiddenCalculate, matching how the parser turned
        // Visible=0 into a hidden field.
        int by = 1;
        if (HiddenCalculate == 1) {
          by = 0;
        }

        // The reverse of the parser's mapping. An empty or unknown alignment writes an empty
        // value.
        string Vertical = "";
        if (CalculateVerticalAlignValue == "Top") {
          Vertical = "0";
        } else if (CalculateVerticalAlignValue == "Center") {
          Vertical = "1";
        } else if (CalculateVerticalAlignValue == "Bottom") {
          Vertical = "2";
        }

        string cal_acrossday = AcrossDayValue.ToString();
        // The two calls differ only in ToStringConditions. That key is written only for a locked
        // formula whose text contains "if(".
        if (FunctionLock == 1 && Calculate.Contains("if(")) {
          return MakeParameterText(
            ItemRequired, Required,
            ItemMaximum, u,
            ItemMaxCluster, v,
            ItemMinimum, s,
            ItemMinCluster, t,
            ItemDecimal, p,
            ItemTruncateZeroMode, r,
            ItemCalculate, Calculate,
            ItemValidation, w,
            ItemNz, NzValue,
            ItemVisible, by,
            ItemAlign, CalculateAlignValue,
            ItemVerticalAlignment, Vertical,
            ItemComma, IsCalculateComma,
            ItemPrefix, CalculatePrefix,
            ItemSuffix, CalculateSuffix,
            ItemFont, CalculateFontValue,
            ItemFontSize, CalculateFontSizeValue,
            ItemDefaultFontSize, CalculateFontSizeValue,
            ItemWeight, CalculateWeightValue,
            ItemColor, CalculateColorValue,
            ItemEnableAutoFontSize, EnableAutoFontSize,
            ItemLocked, LockedValue,
            ItemToStringConditions, IfConditionString,
            ItemDataType, ConvertType,
            ItemErrorType, ErrorType,
            ItemFontPriority, dtTextMode,
            ItemLines, calcType,
            ItemDateFormat, dateFormat,
            ItemDay, dateDay,
            ItemAcrossDayMode, cal_acrossday,
            ItemAllowMinCanUse, CalUseAllowMinValue,
            ItemAllowMinValue, ar,
            ItemAllowMinCluster, re,
            ItemAllowMinBackgroundColor, CalBackAllowMinString,
            ItemAllowMinFontName, CalFontAllowMinString,
            ItemAllowMinFontSize, f,
            ItemAllowMinFontWeight, CalWeightAllowMinString,
            ItemAllowMinFontColor, CalColorAllowMinString,
            ItemAllowMinInvalidMessage, g,

            ItemAllowMaxCanUse, CalUseAllowMaxValue,
            ItemAllowMaxValue, cr,
            ItemAllowMaxCluster, l,
            ItemAllowMaxBackgroundColor, CalBackAllowMaxString,
            ItemAllowMaxFontName, CalFontAllowMaxString,
            ItemAllowMaxFontSize, q,
            ItemAllowMaxFontWeight, CalWeightAllowMaxString,
            ItemAllowMaxFontColor, CalColorAllowMaxString,
            ItemAllowMaxInvalidMessage, x,
            ItemDisplayFunction, DisplayFunction,
            ItemFunctionVersion, FunctionVersion,
            ItemFunctionLock, FunctionLock);
        } else {
          // Same pairs as above without ToStringConditions. Reading that text back leaves
          // IfConditionString at its current value.
          return MakeParameterText(
            ItemRequired, Required,
            ItemMaximum, u,
            ItemMaxCluster, v,
            ItemMinimum, s,
            ItemMinCluster, t,
            ItemDecimal, p,
            ItemTruncateZeroMode, r,
            ItemCalculate, Calculate,
            ItemValidation, w,
            ItemNz, NzValue,
            ItemVisible, by,
            ItemAlign, CalculateAlignValue,
            ItemVerticalAlignment, Vertical,
            ItemComma, IsCalculateComma,
            ItemPrefix, CalculatePrefix,
            ItemSuffix, CalculateSuffix,
            ItemFont, CalculateFontValue,
            ItemFontSize, CalculateFontSizeValue,
            ItemDefaultFontSize, CalculateFontSizeValue,
            ItemWeight, CalculateWeightValue,
            ItemColor, CalculateColorValue,
            ItemEnableAutoFontSize, EnableAutoFontSize,
            ItemLocked, LockedValue,
            ItemDataType, ConvertType,
            ItemErrorType, ErrorType,
            ItemFontPriority, dtTextMode,
            ItemLines, calcType,
            ItemDateFormat, dateFormat,
            ItemDay, dateDay,
            ItemAcrossDayMode, cal_acrossday,
            ItemAllowMinCanUse, CalUseAllowMinValue,
            ItemAllowMinValue, ar,
            ItemAllowMinCluster, re,
            ItemAllowMinBackgroundColor, CalBackAllowMinString,
            ItemAllowMinFontName, CalFontAllowMinString,
            ItemAllowMinFontSize, f,
            ItemAllowMinFontWeight, CalWeightAllowMinString,
            ItemAllowMinFontColor, CalColorAllowMinString,
            ItemAllowMinInvalidMessage, g,
            ItemAllowMaxCanUse, CalUseAllowMaxValue,
            ItemAllowMaxValue, cr,
            ItemAllowMaxCluster, l,
            ItemAllowMaxBackgroundColor, CalBackAllowMaxString,
            ItemAllowMaxFontName, CalFontAllowMaxString,
            ItemAllowMaxFontSize, q,
            ItemAllowMaxFontWeight, CalWeightAllowMaxString,
            ItemAllowMaxFontColor, CalColorAllowMaxString,
            ItemAllowMaxInvalidMessage, x,
            ItemDisplayFunction, DisplayFunction,
            ItemFunctionVersion, FunctionVersion,
            ItemFunctionLock, FunctionLock);
        }
      }
      // Unlike the constructor, the setter does not reset properties first. Any key absent from
      // the new text keeps its current value, except for the vertical alignment, prefix, suffix
      // and limit switches handled here.
      set {
        // 新規追加時、必ず存在するパラメータ文字がないパラメータには、
        // ClusterExplorer.UserControlCluster.UpdateClusterParameter()
        // によってClusterControlBaseにある値が入ってしまう。
        CalculateVerticalAlignValue = "";

        // Each pair is parsed the same way as in the constructor. A pair whose value cannot be
        // parsed is skipped and does not stop the loop.
        var values = ParseParameterText(value);
        foreach (var v in values) {
          try {
            if (v.Key == ItemRequired) {
              Required = int.Parse(v.Value);
            } else if (v.Key == ItemMaximum) {
              CalculateMaximumValue = v.Value;
              CheckMaxCluster = 0;
            } else if (v.Key == ItemMaxCluster) {
              MaxCluster = v.Value;
              CheckMaxCluster = 1;
            } else if (v.Key == ItemMinimum) {
              CalculateMinimumValue = v.Value;
              CheckMinCluster = 0;
            } else if (v.Key == ItemMinCluster) {
              MinCluster = v.Value;
              CheckMinCluster = 1;
            } else if (v.Key == ItemDecimal) {
              CalculateDecimal = int.Parse(v.Value);
            } else if (v.Key == ItemTruncateZeroMode) {
              TruncateZeroMode = int.Parse(v.Value);
            } else if (v.Key == ItemCalculate) {
              // The stored formula gets a leading "=" here. The getter trims it off again, so a
              // read and write round trip keeps "a+b" as "a+b".
              Calculate = "=" + v.Value;
            } else if (v.Key == ItemAlign) {
              CalculateAlignValue = v.Value;
            } else if (v.Key == ItemVerticalAlignment) {
              if (v.Value == "0") {
                CalculateVerticalAlignValue = "Top";
              } else if (v.Value == "2") {
                CalculateVerticalAlignValue = "Bottom";
              } else if (v.Value == "1") {
                CalculateVerticalAlignValue = "Center";
              } else {
                CalculateVerticalAlignValue = "";
              }
            } else if (v.Key == ItemComma) {
              IsCalculateComma = int.Parse(v.Value);
            } else if (v.Key == ItemPrefix) {
              CalculatePrefix = v.Value;
            } else if (v.Key == ItemSuffix) {
              CalculateSuffix = v.Value;
            } else if (v.Key == ItemFont) {
              CalculateFontValue = v.Value;
            } else if (v.Key == ItemFontSize) {
              CalculateFontSizeValue = int.Parse(v.Value);
            } else if (v.Key == ItemWeight) {
              CalculateWeightValue = v.Value;
            } else if (v.Key == ItemColor) {
              CalculateColorValue = ColorToString(v.Value);
            } else if (v.Key == ItemEnableAutoFontSize) {
              EnableAutoFontSize = int.Parse(v.Value);
            } else if (v.Key == ItemLocked) {
              LockedValue = v.Value;
            } else if (v.Key == ItemNz) {
              NzValue = int.Parse(v.Value);
            } else if (v.Key == ItemVisible) {
              // Visible=0 means hidden, and any other integer means shown.
              if (int.Parse(v.Value) == 0) {
                HiddenCalculate = 1;
              } else {
                HiddenCalculate = 0;
              }
            } else if (v.Key == ItemValidation) {
              if (v.Value == "Signal") {
                CalculateValidationValue = La.LblValidationSignal;
              } else if (v.Value == "Strict") {
                CalculateValidationValue = La.LblValidationStrict;
              }

            } else if (v.Key == ItemFunctionLock) {
              FunctionLock = int.Parse(v.Value);
            } else if (v.Key == ItemFunctionVersion) {
              FunctionVersion = v.Value;
            } else if (v.Key == ItemDisplayFunction) {
              DisplayFunction = v.Value;
            } else if (v.Key == ItemToStringConditions) {
              IfConditionString = int.Parse(v.Value);
            } else if (v.Key == ItemAcrossDayMode) {
              AcrossDayValue = int.Parse(v.Value);
            } else if (v.Key == ItemDataType) {
              if (v.Value == "1") {
                CalculateDataTypeValue = La.LblCalculateDataType1;
              } else if (v.Value == "2") {
                CalculateDataTypeValue = La.LblCalculateDataType2;
              } else {
                CalculateDataTypeValue = La.LblCalculateDataType0;
              }
            } else if (v.Key == ItemErrorType) {
              if (v.Value == "0") {
                CalculateErrorTypeValue = La.LblCalculateErrorType0;
              } else if (v.Value == "1") {
                CalculateErrorTypeValue = La.LblCalculateErrorType1;
              }
            } else if (v.Key == ItemDateFormat) { 
              // "(ccc)" is removed and a space appended, the same as in the constructor. For
              // example, "MM/dd(ccc)" becomes "MM/dd ".
              string getDateFormat = v.Value.Replace("(ccc)", "");
              DateFormatValue = getDateFormat + " ";
            } else if (v.Key == ItemDay) {
              DateDayValue = int.Parse(v.Value);
            } else if (v.Key == ItemLines) {
              Lines = int.Parse(v.Value);
              // As in the constructor, Lines forces TextMode2 on without clearing TextMode0 or
              // TextMode1. A later FontPriority key resets all three.
              TextMode2 = 1;
            } else if (v.Key == ItemFontPriority) {
              int getValue = int.Parse(v.Value);
              if (getValue == 1) {
                TextMode0 = 1;
                TextMode1 = 0;
                TextMode2 = 0;
              } else if (getValue == 2) {
                TextMode0 = 0;
                TextMode1 = 1;
                TextMode2 = 0;
              } else {
                TextMode0 = 0;
                TextMode1 = 0;
                TextMode2 = 1;
              }
            } else if (v.Key == ItemAllowMinValue) {
              // A literal allowed minimum turns the limit on. The check after the loop can still
              // turn it off only if neither value key is present, which cannot happen once this
              // branch has run.
              CalAllowMinValue = v.Value;
              CheckAllowMinCluster = 0;
              CalUseAllowMinValue = 1;
            } else if (v.Key == ItemAllowMinCluster) {
              AllowMinCluster = v.Value;
              CheckAllowMinCluster = 1;              
              CalUseAllowMinValue = 1;
            } else if (v.Key == ItemAllowMinCanUse) {
              CalUseAllowMinValue = int.Parse(v.Value);
            } else if (v.Key == ItemAllowMinBackgroundColor) {
              CalBackAllowMinValue = ColorToString(v.Value);
            } else if (v.Key == ItemAllowMinFontName) {
              CalFontAllowMinValue = v.Value;
            } else if (v.Key == ItemAllowMinFontSize) {
              CalSizeAllowMinValue = int.Parse(v.Value);
            } else if (v.Key == ItemAllowMinFontWeight) {
              CalWeightAllowMinValue = v.Value;
            } else if (v.Key == ItemAllowMinFontColor) {
              CalColorAllowMinValue = ColorToString(v.Value);
            } else if (v.Key == ItemAllowMinInvalidMessage) {
              if (v.Value == "False") {
                CalMessageAllowMinValue = 0;
              } else if (v.Value == "True") {
                CalMessageAllowMinValue = 1;
              } else {
                // Integer message codes are kept as they are, and unreadable text becomes 0 rather
                // than keeping the old value.
                try {
                  CalMessageAllowMinValue = int.Parse(v.Value);
                } catch {
                  CalMessageAllowMinValue = 0;
                }
              }
            } else if (v.Key == ItemAllowMaxValue) {
              // Same handling as the allowed minimum: a literal allowed maximum switches the limit
              // on.
              CalAllowMaxValue = v.Value;
              CheckAllowMaxCluster = 0;
              CalUseAllowMaxValue = 1;
            } else if (v.Key == ItemAllowMaxCluster) {
              AllowMaxCluster = v.Value;
              CheckAllowMaxCluster = 1;              
              CalUseAllowMaxValue = 1;
            } else if (v.Key == ItemAllowMaxCanUse) {
              CalUseAllowMaxValue = int.Parse(v.Value);
            } else if (v.Key == ItemAllowMaxBackgroundColor) {
              CalBackAllowMaxValue = ColorToString(v.Value);
            } else if (v.Key == ItemAllowMaxFontName) {
              CalFontAllowMaxValue = v.Value;
            } else if (v.Key == ItemAllowMaxFontSize) {
              CalSizeAllowMaxValue = int.Parse(v.Value);
            } else if (v.Key == ItemAllowMaxFontWeight) {
              CalWeightAllowMaxValue = v.Value;
            } else if (v.Key == ItemAllowMaxFontColor) {
              CalColorAllowMaxValue = ColorToString(v.Value);
            } else if (v.Key == ItemAllowMaxInvalidMessage) {
              if (v.Value == "False") {
                CalMessageAllowMaxValue = 0;
              } else if (v.Value == "True") {
                CalMessageAllowMaxValue = 1;
              } else {
                try {
                  CalMessageAllowMaxValue = int.Parse(v.Value);
                } catch {
                  CalMessageAllowMaxValue = 0;
                }
              }
            }
          } catch {
          }
        }

        // 新規追加の時に必ず存在するパラメータ文字がないパラメータは除く
        if (!value.Contains(ItemPrefix + "=")) {
          // Text without a "Prefix=" key clears the prefix instead of keeping the earlier value.
          // The check is a plain substring search on the whole text.
          CalculatePrefix = "";
        }
        // 新規追加の時に必ず存在するパラメータ文字がないパラメータは除く
        if (!value.Contains(ItemSuffix + "=")) {
          CalculateSuffix = "";
        }
        // 計算使用リミットがなければそもそもつかわない。
        if (!value.Contains(ItemAllowMinValue + "=") && !value.Contains(ItemAllowMinCluster + "=")) {
          // An allowed limit is kept on only if the text has a value or cluster key for it. For
          // example, "AllowMinCanUse=1" with no AllowMinValue or AllowMinCluster still ends with
          // the limit off.
          CalUseAllowMinValue = 0;
        }
        if (!value.Contains(ItemAllowMaxValue + "=") && !value.Contains(ItemAllowMaxCluster + "=")) {
          CalUseAllowMaxValue = 0;
        }

        // A locked formula with no version keeps an empty version. Any other empty version becomes
        // "4.3.0000", and the getter does the same for every unlocked formula.
        if (FunctionLock == 1 && FunctionVersion == "") {
          FunctionVersion = "";
        } else {
          // Versionパレメータがない場合新バージョンの計算式に変更
          if (FunctionVersion == "") {
            FunctionVersion = "4.3.0000";
          }
        }
      }
    }

    /// <summary>
    /// クラスタタイプを取得
    /// </summary>
    public override ClusterType ClusterType {
      // Always reports the Calculate type, whatever the parameter text holds.
      get { return ClusterType.Calculate; }
    }
  }


}

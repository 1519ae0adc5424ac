using System;
using System.Globalization;
using System.Linq;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// クラスター置換で指定された入力パラメータの値の検証
    /// </summary>
    public static class ClusterValidation
    {
        public enum RequiredValue { off = 0, on = 1 }
        public enum DecimalValue { off = 0 }
        public enum ShowPercentValue { off = 0, on = 1 }
        public enum CommaValue { off = 0, on = 1 }
        public enum AllowMinCanUseValue { off = 0, on = 1 }
        public enum AllowMaxCanUseValue { off = 0, on = 1 }
        public enum AllowMinInvalidMessageValue { off = 0, on = 1 }
        public enum AllowMaxInvalidMessageValue { off = 0, on = 1 }
        /// <summary>初期値を使わない(Potay) / 使う(Jho)</summary>
        public enum DefaultValueStatus { Potay = 0, Jho = 1 }
        public enum CounterModeValue { off = 0, Mode1 = 1, Mode2 = 2 }
        public enum VerticalAlignmentValue { top = 0, center = 1, bottom = 2 }

        /// <summary>数値の桁数の上限(整数部と小数部の合計)</summary>
        private const int MaxDigits = 15;

        private static readonly string[] Colors =
        {
            WellarixConstants.WHITE, WellarixConstants.GRAY, WellarixConstants.BLACK, WellarixConstants.LIGHT_YELLOW,
            WellarixConstants.YELLOW, WellarixConstants.ORANGE, WellarixConstants.RED, WellarixConstants.PINK,
            WellarixConstants.VIOLET_RED, WellarixConstants.PURPLE, WellarixConstants.BLUE, WellarixConstants.LIGHT_BLUE,
            WellarixConstants.LIGHT_GREEN, WellarixConstants.GREEN, WellarixConstants.BROWN, WellarixConstants.NO_FILL,
        };
        private static readonly string[] Markers =
        {
            "Oval", "Circle", "CheckBox", "Check", "FillOval", "FillRect", "HorizontalLine", "HorizontalDouble", "Cross", "StretchCross",
        };

        // ---- 共通の検証 ----
        private static bool IsOneOf(string value, params string[] allowed)
        {
            return value != null && allowed.Contains(value);
        }

        private static bool IsFlag(string value)
        {
            return IsOneOf(value, "0", "1");
        }

        private static bool IsIntInRange(string value, int min, int max)
        {
            int number;
            return int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number) && min <= number && number <= max;
        }

        /// <summary>数値で、整数部と小数部の桁数が合わせて15桁以内</summary>
        private static bool IsNumber(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number)) return false;
            return value.Trim().TrimStart('-', '+').Replace(".", string.Empty).Length <= MaxDigits;
        }

        /// <summary>色名、または "R,G,B"(各0～255。4つ目があってもよい)</summary>
        private static bool IsColor(string value)
        {
            if (IsOneOf(value, Colors)) return true;
            string[] parts = (value ?? string.Empty).Split(',');
            return (parts.Length == 3 || parts.Length == 4) && parts.All(p => IsIntInRange(p.Trim(), 0, 255));
        }

        private static bool IsFontName(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        private static bool IsFontSize(string value)
        {
            return IsIntInRange(value, 1, 999);
        }

        private static bool IsWeight(string value)
        {
            return IsOneOf(value, "Normal", "Bold");
        }

        // ---- 項目ごとの検証 ----
        public static bool ValidRequired(string value) { return IsFlag(value); }
        public static bool ValidComma(string value) { return IsFlag(value); }
        public static bool ValidShowPercent(string value) { return IsFlag(value); }
        public static bool ValidDefault(string value) { return IsFlag(value); }
        /// <summary>画像の大きさの指定: 0/1/2(2 は ImageSize で指定)</summary>
        public static bool ValidIsOriginal(string value) { return IsOneOf(value, "0", "1", "2"); }
        public static bool ValidPhotoDate(string value) { return IsFlag(value); }
        public static bool ValidEnableShortcut(string value) { return IsFlag(value); }
        public static bool ValidAllowMinCanUse(string value) { return IsFlag(value); }
        public static bool ValidAllowMaxCanUse(string value) { return IsFlag(value); }
        public static bool ValidAllowMinInvalidMessage(string value) { return IsFlag(value); }
        public static bool ValidAllowMaxInvalidMessage(string value) { return IsFlag(value); }
        public static bool ValidCounterMode(string value) { return IsOneOf(value, "0", "1", "2"); }
        public static bool ValidVerticalAlignment(string value) { return IsOneOf(value, "0", "1", "2"); }
        public static bool ValidAlign(string value) { return IsOneOf(value, "Left", "Center", "Right"); }

        public static bool ValidMaximum(string value) { return IsNumber(value); }
        public static bool ValidMinimum(string value) { return IsNumber(value); }
        public static bool ValidAllowMinValue(string value) { return IsNumber(value); }
        public static bool ValidAllowMaxValue(string value) { return IsNumber(value); }
        public static bool ValidSelected(string value) { return IsNumber(value); }

        /// <summary>増減値: 0より大きい数値</summary>
        public static bool ValidStepping(string value)
        {
            return IsNumber(value) && double.Parse(value, CultureInfo.InvariantCulture) > 0;
        }

        /// <summary>小数桁数: 0～14</summary>
        public static bool ValidDecimal(string value) { return IsIntInRange(value, 0, MaxDigits - 1); }

        public static bool ValidFont(string value) { return IsFontName(value); }
        public static bool ValidAllowMinFontName(string value) { return IsFontName(value); }
        public static bool ValidAllowMaxFontName(string value) { return IsFontName(value); }
        public static bool ValidFontSize(string value) { return IsFontSize(value); }
        public static bool ValidAllowMinFontSize(string value) { return IsFontSize(value); }
        public static bool ValidAllowMaxFontSize(string value) { return IsFontSize(value); }
        public static bool ValidWeight(string value) { return IsWeight(value); }
        public static bool ValidAllowMinFontWeight(string value) { return IsWeight(value); }
        public static bool ValidAllowMaxFontWeight(string value) { return IsWeight(value); }

        public static bool ValidColor(string value) { return IsColor(value); }
        public static bool ValidLineColor(string value) { return IsColor(value); }
        public static bool ValidBrushColor(string value) { return IsColor(value); }
        public static bool ValidAllowMinBackgroundColor(string value) { return IsColor(value); }
        public static bool ValidAllowMaxBackgroundColor(string value) { return IsColor(value); }
        public static bool ValidAllowMinFontColor(string value) { return IsColor(value); }
        public static bool ValidAllowMaxFontColor(string value) { return IsColor(value); }

        /// <summary>ロック中テキスト(任意の文字列)</summary>
        public static bool ValidLocked(string value) { return value != null; }

        /// <summary>グループ: -1(なし)以上の整数</summary>
        public static bool ValidGroup(string value) { return IsIntInRange(value, -1, int.MaxValue); }
        public static bool ValidMarker(string value) { return IsOneOf(value, Markers); }
        public static bool ValidLineWidth(string value)
        {
            return IsIntInRange(value, ClusterConstants.LINE_WIDTH_NO_LINE, ClusterConstants.LINE_WIDTH_2);
        }

        /// <summary>画像の大きさ(長辺の画素数): 1～1280</summary>
        public static bool ValidImageSize(string value) { return IsIntInRange(value, 1, 1280); }

        public static bool ValidInputType(string value) { return IsOneOf(value, "Numerical", "Formatted"); }
        public static bool ValidTimeUnit(string value) { return IsOneOf(value, "Hour", "Minute"); }
        public static bool ValidTimeFormatNumberHours(string value) { return IsOneOf(value, "時間/分", "時間:分", "時間"); }
    }
}

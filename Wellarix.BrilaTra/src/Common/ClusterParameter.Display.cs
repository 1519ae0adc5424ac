using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターの入力パラメータから表示値を作る(サーバー側で値を書き換えるときの displayValue)
    /// </summary>
    public partial class ClusterParameter
    {
        /// <summary>表示書式の入力パラメータ(SetFormatParameter で設定)</summary>
        private InputParametersDictionary formatParameters = new InputParametersDictionary(string.Empty);

        /// <summary>入力禁止文字(ProhibitedCharacters)</summary>
        public string ProhibitedCharacters { get; private set; }
        /// <summary>最小値(Minimum、未設定は decimal.MinValue)</summary>
        public decimal MinimumDec { get; private set; } = decimal.MinValue;
        /// <summary>最大値(Maximum、未設定は decimal.MaxValue)</summary>
        public decimal MaximumDec { get; private set; } = decimal.MaxValue;
        /// <summary>小数桁数(Decimal、未設定は制限なし)</summary>
        public int DecimalParam { get; private set; } = int.MaxValue;
        /// <summary>マスター参照の子クラスターを編集可にする("1")</summary>
        public string ChildEditable { get; private set; }

        /// <summary>
        /// 表示値の書式(DateFormat, Decimal, Comma, Prefix, Suffix …)と数値の範囲を入力パラメータから設定する
        /// </summary>
        public void SetFormatParameter(string inputParameters)
        {
            formatParameters = new InputParametersDictionary(inputParameters ?? string.Empty);
            ProhibitedCharacters = formatParameters.ValueOf("ProhibitedCharacters");
            ChildEditable = formatParameters.ValueOf("ChildEditable");
            decimal number;
            MinimumDec = decimal.TryParse(formatParameters.ValueOf("Minimum"), NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : decimal.MinValue;
            MaximumDec = decimal.TryParse(formatParameters.ValueOf("Maximum"), NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : decimal.MaxValue;
            int digit;
            DecimalParam = int.TryParse(formatParameters.ValueOf("Decimal"), out digit) && digit >= 0 ? digit : int.MaxValue;
        }

        /// <summary>
        /// 表示値。isNumeric なら数値(小数桁・桁区切り・接頭辞・接尾辞)、そうでなければ DateFormat のある日付はその書式、他は値のまま
        /// </summary>
        public string getDisplayValue(string value, bool isNumeric)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            if (isNumeric) return GetDisplayValueForNumeric(FormatNumber(value, true));
            DateTime date;
            string dateFormat = formatParameters.ValueOf("DateFormat");
            if (!string.IsNullOrEmpty(dateFormat) && DateTime.TryParse(value, out date))
            {
                return date.ToString(dateFormat.Replace("(ccc)", "(ddd)"));
            }
            return value;
        }

        /// <summary>
        /// 数値の表示値(Comma=1 は桁区切り、ShowPercent=1 は末尾に %、Prefix/Suffix を前後に付ける)
        /// </summary>
        public string GetDisplayValueForNumeric(string value)
        {
            decimal number;
            if (string.IsNullOrEmpty(value) || !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return value ?? string.Empty;
            string result = value;
            if (formatParameters.ValueOf("Comma") == "1")
            {
                int dot = value.IndexOf('.');
                result = number.ToString("N" + (dot < 0 ? 0 : value.Length - dot - 1), CultureInfo.InvariantCulture);
            }
            if (formatParameters.ValueOf("ShowPercent") == "1") result += "%";
            return formatParameters.ValueOf("Prefix") + result + formatParameters.ValueOf("Suffix");
        }

        /// <summary>
        /// 数値を小数桁数(Decimal)で四捨五入した文字列。applyTruncateZeroMode で TruncateZeroMode=1 なら小数末尾の 0 を省く
        /// </summary>
        public string FormatNumber(string value, bool applyTruncateZeroMode)
        {
            decimal number;
            if (string.IsNullOrEmpty(value) || !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return value ?? string.Empty;
            int digit;
            if (!int.TryParse(formatParameters.ValueOf("Decimal"), out digit) || digit < 0) return value;
            string result = Math.Round(number, digit, MidpointRounding.AwayFromZero).ToString("F" + digit, CultureInfo.InvariantCulture);
            if (applyTruncateZeroMode && formatParameters.ValueOf("TruncateZeroMode") == "1" && result.Contains("."))
            {
                result = result.TrimEnd('0').TrimEnd('.');
            }
            return result;
        }

        /// <summary>
        /// 選択(複数選択)の表示値。値を Items の位置の Labels に置き換える(Labels がなければ値)。Items にない値があれば空
        /// </summary>
        public string GetDisplaySelectValue(string value, string inputParameters, bool isMulti)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            var parameters = new InputParametersDictionary(inputParameters ?? string.Empty);
            string[] items = parameters.ValueOf("Items").Split(',');
            string[] labels = parameters.ValueOf("Labels").Split(',');
            var displays = new List<string>();
            foreach (string item in isMulti ? SplitConma(value) : new[] { value })
            {
                int index = Array.IndexOf(items, item);
                if (index < 0) return string.Empty;
                displays.Add(index < labels.Length && labels[index].Length > 0 ? labels[index] : item);
            }
            return string.Join(",", displays);
        }

        /// <summary>
        /// 選択値(複数選択は前後の空白を除いてカンマでつなぎ直す)
        /// </summary>
        public static string GetSelectValue(string selected, string clusterType)
        {
            if (string.IsNullOrEmpty(selected)) return string.Empty;
            if (clusterType == "MultiSelect") return string.Join(",", selected.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
            return selected.Trim();
        }

        /// <summary>
        /// 数値複数選択の表示値(カンマ区切りの番号を Items の位置の Labels に置き換える)。Items にない番号があれば空
        /// </summary>
        public string GetDisplayMultiNumberSelectValue(string value, string inputParameters)
        {
            return GetDisplaySelectValue(value, inputParameters, true);
        }

        /// <summary>
        /// 電子署名の種類(SignType)
        /// </summary>
        public string GetSignTypeParameter(string inputParameters)
        {
            return new InputParametersDictionary(inputParameters ?? string.Empty).ValueOf("SignType");
        }

        /// <summary>
        /// 資料を開くアクションの入力パラメータの DocumentId を置き換える(なければ追加する)
        /// </summary>
        public string GetDocumentIdAction(string documentId, string inputParameters)
        {
            var segments = (inputParameters ?? string.Empty).Split(';').Where(s => s.Length > 0).ToList();
            int index = segments.FindIndex(s => s.StartsWith("DocumentId="));
            if (index < 0) segments.Add("DocumentId=" + documentId);
            else segments[index] = "DocumentId=" + documentId;
            return string.Join(";", segments) + ";";
        }
    }
}

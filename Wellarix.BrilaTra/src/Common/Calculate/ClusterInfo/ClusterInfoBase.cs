using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common.Calculate.ClusterInfo
{
    /// <summary>
    /// 帳票XMLのクラスター1つ(計算で参照される値と、数値の書式)
    /// </summary>
    public class ClusterInfoBase : IClusterInfo
    {
        /// <summary>値を数値として計算に渡すクラスター種別</summary>
        private static readonly string[] NumericTypes = { "InputNumeric", "Numeric", "NumberHours", "Calculate", "MCNCalculate", "MultipleChoiceNumber", "Check" };

        private Dictionary<string, string> parameters = new Dictionary<string, string>();
        private string inputParameter;

        public int SheetNo { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public string Value { get; set; }
        public string DisplayValue { get; set; }

        /// <summary>
        /// 入力パラメータ("key=value;key=value"、";;" は ";"、最初の "=" で分ける)
        /// </summary>
        public string InputParameter
        {
            get { return inputParameter; }
            set
            {
                inputParameter = value ?? string.Empty;
                parameters = new Dictionary<string, string>();
                var pairs = new List<string>();
                var sb = new StringBuilder();
                for (int i = 0; i < inputParameter.Length; i++)
                {
                    char ch = inputParameter[i];
                    if (ch == ';' && i + 1 < inputParameter.Length && inputParameter[i + 1] == ';')
                    {
                        sb.Append(';');
                        i++;
                    }
                    else if (ch == ';')
                    {
                        pairs.Add(sb.ToString());
                        sb.Clear();
                    }
                    else
                    {
                        sb.Append(ch);
                    }
                }
                pairs.Add(sb.ToString());
                foreach (string pair in pairs)
                {
                    int index = pair.IndexOf('=');
                    if (index > 0) parameters[pair.Substring(0, index)] = pair.Substring(index + 1);
                }
            }
        }

        public void Load(XElement xCluster)
        {
            SheetNo = int.Parse(xCluster.Element("sheetNo").Value);
            Index = int.Parse(xCluster.Element("clusterId").Value);
            Name = ElementValue(xCluster, "name");
            TypeName = ElementValue(xCluster, "type");
            InputParameter = ElementValue(xCluster, "inputParameters");
            Value = ElementValue(xCluster, "value");
            DisplayValue = ElementValue(xCluster, "displayValue");
        }

        private static string ElementValue(XElement xCluster, string name)
        {
            return xCluster.Element(name) == null ? string.Empty : xCluster.Element(name).Value;
        }

        public string GetInputParameterValue(string key, string defaultValue)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// 計算に使う値。数値のクラスターで数値に読める値は decimal、それ以外は文字列(空は "")
        /// </summary>
        public virtual object GetCalculateValue(object context)
        {
            decimal number;
            if (NumericTypes.Contains(TypeName)
                && decimal.TryParse(Value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return Value ?? string.Empty;
        }

        /// <summary>
        /// 小数桁数(Decimal、既定 0)
        /// </summary>
        public int GetDigit()
        {
            int digit;
            return int.TryParse(GetInputParameterValue("Decimal", "0"), out digit) && digit >= 0 ? digit : 0;
        }

        /// <summary>
        /// パーセント表示(ShowPercent、既定 "0")
        /// </summary>
        public string GetShowPercent()
        {
            return GetInputParameterValue("ShowPercent", "0");
        }

        /// <summary>
        /// 小数桁数で四捨五入した数値文字列。applyTruncateZeroMode で TruncateZeroMode=1 なら小数の末尾の0を省く
        /// </summary>
        public string CreateDecimalNumberString(string value, bool applyTruncateZeroMode)
        {
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return value;
            int digit = GetDigit();
            string result = Math.Round(number, digit, MidpointRounding.AwayFromZero).ToString("F" + digit, CultureInfo.InvariantCulture);
            if (applyTruncateZeroMode && GetInputParameterValue("TruncateZeroMode", "0") == "1" && result.Contains("."))
            {
                result = result.TrimEnd('0').TrimEnd('.');
            }
            return result;
        }

        /// <summary>
        /// 表示用の数値文字列(Comma=1 なら桁区切り、ShowPercent=1 なら末尾に %)
        /// </summary>
        public string CreateFormattedNumberString(string value)
        {
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return value;
            string result = value;
            if (GetInputParameterValue("Comma", "0") == "1")
            {
                int dot = value.IndexOf('.');
                int decimals = dot < 0 ? 0 : value.Length - dot - 1;
                result = number.ToString("N" + decimals, CultureInfo.InvariantCulture);
            }
            if (GetShowPercent() == "1") result += "%";
            return result;
        }

        /// <summary>
        /// カンマで分ける(",," は値の中のカンマ)
        /// </summary>
        public string[] SplitByCammaWithCammaEscape(string value)
        {
            var items = new List<string>();
            var sb = new StringBuilder();
            string text = value ?? string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ',' && i + 1 < text.Length && text[i + 1] == ',')
                {
                    sb.Append(',');
                    i++;
                }
                else if (text[i] == ',')
                {
                    items.Add(sb.ToString());
                    sb.Clear();
                }
                else
                {
                    sb.Append(text[i]);
                }
            }
            items.Add(sb.ToString());
            return items.ToArray();
        }
    }
}

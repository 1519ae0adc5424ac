using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 一括作成で数値クラスターの範囲(maximum, minimum)と基準範囲(normalMaximum, normalMinimum)を
    /// アップロードされた値で置き換える({ignore} と空は置き換えない)
    /// </summary>
    public class ClusterMinMaxCustomizer
    {
        private static readonly Dictionary<string, string> Items = new Dictionary<string, string>
        {
            { "maximum", "Maximum" }, { "minimum", "Minimum" }, { "normalMaximum", "AllowMaxValue" }, { "normalMinimum", "AllowMinValue" },
        };

        private readonly XElement xCluster;
        private readonly XElement xSrcCluster;

        public ClusterMinMaxCustomizer(XElement xCluster, XElement xSrcCluster)
        {
            this.xCluster = xCluster;
            this.xSrcCluster = xSrcCluster;
        }

        public Result Execute()
        {
            var values = Items.Where(item => xSrcCluster.Element(item.Key) != null && xSrcCluster.Element(item.Key).Value.Length > 0 && xSrcCluster.Element(item.Key).Value != "{ignore}")
                .ToDictionary(item => item.Value, item => xSrcCluster.Element(item.Key).Value.Trim());
            if (values.Count == 0) return new Result();
            string type = xCluster.Element("type").Value;
            decimal number;
            var remarks = values.Where(v => !decimal.TryParse(v.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                .Select(v => string.Format("sheetNo:{0},clusterId:{1},{2}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value, v.Key)).ToList();
            if (type != "Numeric" && type != "InputNumeric")
            {
                remarks.Add(string.Format("sheetNo:{0},clusterId:{1},type:{2}", xCluster.Element("sheetNo").Value, xCluster.Element("clusterId").Value, type));
            }
            if (remarks.Count > 0) return new Result { IsInvalid = true, Remarks = remarks };

            var segments = ((string)xCluster.Element("inputParameters") ?? string.Empty).Split(';').Where(s => s.Length > 0).ToList();
            foreach (var value in values)
            {
                int index = segments.FindIndex(s => s.StartsWith(value.Key + "="));
                if (index < 0) segments.Add(value.Key + "=" + value.Value);
                else segments[index] = value.Key + "=" + value.Value;
            }
            return new Result { IsValid = true, InputParameters = string.Join(";", segments) + ";" };
        }

        public class Result
        {
            /// <summary>置き換えた</summary>
            public bool IsValid { get; set; }
            /// <summary>数値でない値がある</summary>
            public bool IsInvalid { get; set; }
            public string InputParameters { get; set; }
            public List<string> Remarks { get; set; } = new List<string>();
        }
    }
}

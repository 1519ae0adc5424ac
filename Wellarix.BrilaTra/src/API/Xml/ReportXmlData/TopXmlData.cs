using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// <para>This class represents 'top' element of report (or report definition) XML.</para>
    /// </summary>
    public class TopXmlData
    {
        private readonly XElement xTop;

        /// <summary>
        /// Constructor
        /// <para>requirements: Parameter is 'top' element and not null.</para>
        /// </summary>
        public TopXmlData(XElement xTop)
        {
            if (xTop == null)
                throw new ArgumentNullException(nameof(xTop));
            if (xTop.Name.LocalName != "top")
                throw new ArgumentException("This is not 'top' element.", nameof(xTop));
            this.xTop = xTop;
        }

        /// <summary>top 要素</summary>
        public XElement Element { get { return xTop; } }

        private int? IntOf(string name)
        {
            int value;
            return int.TryParse((string)xTop.Element(name), out value) ? value : (int?)null;
        }

        /// <summary>定義ID</summary>
        public int DefTopId { get { return IntOf("defTopId") ?? 0; } }

        /// <summary>定義原版ID(要素がないか空なら null)</summary>
        public int? DefTopOrg { get { return IntOf("defTopOrg"); } }

        /// <summary>帳票ID(新規は null または 0)</summary>
        public int? RepTopId { get { return IntOf("repTopId"); } }

        /// <summary>編集状態</summary>
        public string EditStatus { get { return (string)xTop.Element("editStatus") ?? string.Empty; } }

        /// <summary>自動採番設定(要素がなければ null)</summary>
        public AutoNumberingXmlData AutoNumbering
        {
            get
            {
                var xAutoNumbering = xTop.Element("autoNumbering");
                return xAutoNumbering == null || !xAutoNumbering.HasElements ? null : new AutoNumberingXmlData(xAutoNumbering);
            }
        }

        /// <summary>シート一覧</summary>
        public IEnumerable<SheetXmlData> Sheets
        {
            get { return xTop.Elements("sheets").Elements("sheet").Select(s => new SheetXmlData(s)).ToList(); }
        }
    }

    /// <summary>
    /// <para>This class represents 'sheet' element of report XML.</para>
    /// </summary>
    public class SheetXmlData
    {
        private readonly XElement xSheet;

        public SheetXmlData(XElement xSheet)
        {
            if (xSheet == null)
                throw new ArgumentNullException(nameof(xSheet));
            this.xSheet = xSheet;
        }

        /// <summary>sheet 要素</summary>
        public XElement Element { get { return xSheet; } }

        /// <summary>シート番号</summary>
        public int SheetNo { get { int v; return int.TryParse((string)xSheet.Element("sheetNo"), out v) ? v : 0; } }

        /// <summary>帳票シートID</summary>
        public int RepSheetId { get { int v; return int.TryParse((string)xSheet.Element("repSheetId"), out v) ? v : 0; } }

        /// <summary>クラスター一覧</summary>
        public IEnumerable<ClusterXmlData> Clusters
        {
            get { return xSheet.Elements("clusters").Elements("cluster").Select(c => new ClusterXmlData(c)).ToList(); }
        }
    }

    /// <summary>
    /// <para>This class represents 'cluster' element of report XML. Value and DisplayValue write to the element.</para>
    /// </summary>
    public class ClusterXmlData
    {
        private readonly XElement xCluster;

        public ClusterXmlData(XElement xCluster)
        {
            if (xCluster == null)
                throw new ArgumentNullException(nameof(xCluster));
            this.xCluster = xCluster;
        }

        /// <summary>cluster 要素</summary>
        public XElement Element { get { return xCluster; } }

        /// <summary>シート番号</summary>
        public int SheetNo { get { int v; return int.TryParse((string)xCluster.Element("sheetNo"), out v) ? v : 0; } }

        /// <summary>クラスターID</summary>
        public int ClusterId { get { int v; return int.TryParse((string)xCluster.Element("clusterId"), out v) ? v : 0; } }

        /// <summary>種類</summary>
        public string Type { get { return (string)xCluster.Element("type") ?? string.Empty; } }

        /// <summary>入力パラメータ</summary>
        public string InputParameters { get { return (string)xCluster.Element("inputParameters") ?? string.Empty; } }

        /// <summary>値</summary>
        public string Value
        {
            get { return (string)xCluster.Element("value") ?? string.Empty; }
            set { SetElementValue("value", value); }
        }

        /// <summary>表示値</summary>
        public string DisplayValue
        {
            get { return (string)xCluster.Element("displayValue") ?? string.Empty; }
            set { SetElementValue("displayValue", value); }
        }

        private void SetElementValue(string name, string value)
        {
            if (xCluster.Element(name) == null) xCluster.Add(new XElement(name));
            xCluster.Element(name).Value = value ?? string.Empty;
        }
    }
}

using System;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// <para>This class represents 'finishOutputFiles' / 'editOutputFiles' element of report (or report definition) XML</para>
    /// <para>(stored as is in finish_output_files / edit_output_files).</para>
    /// </summary>
    [Serializable]
    public class OutputFilesXmlData
    {
        /// <summary>出力ファイルの要素(子要素・属性)の XML</summary>
        public string Xml { get; set; }

        public OutputFilesXmlData()
        {
        }

        /// <param name="xml">列の値(空なら出力ファイルなし)</param>
        public OutputFilesXmlData(string xml)
        {
            Xml = xml;
        }

        /// <summary>
        /// 指定した要素名で XML にします。
        /// </summary>
        public XElement ToXml(string elementName)
        {
            XElement result = new XElement(elementName);
            if (!string.IsNullOrWhiteSpace(Xml))
            {
                XElement source = XElement.Parse(Xml);
                result.Add(source.Attributes(), source.Nodes());
            }
            return result;
        }
    }
}

/*
 * XmlTextWriter の要素を using の範囲で開閉し、子要素を値の文字列表現（TypeConverter）で書き出す。
 * 読み込み側（BlankReportFile/ReportFile の GetData）は同じ TypeConverter で戻す。
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace LibConMas.Utility
{
    public class XmlTextWriterScope : IDisposable
    {
        private readonly XmlWriter writer;

        public XmlTextWriterScope(XmlWriter writer, string name)
        {
            this.writer = writer;
            writer.WriteStartElement(name);
        }

        /// <summary>
        /// 子要素を一つ書き出します
        /// </summary>
        public void Write(string name, object value)
        {
            string text = value == null ? "" : TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value);
            writer.WriteElementString(name, text);
        }

        public void Dispose()
        {
            writer.WriteEndElement();
        }
    }
}

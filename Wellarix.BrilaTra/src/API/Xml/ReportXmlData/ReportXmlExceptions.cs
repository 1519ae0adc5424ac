using System;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// 帳票XMLの読込みエラー(下の各例外の基底)。メッセージに対象要素のパスを含めます。
    /// </summary>
    public class ReportXmlException : Exception
    {
        public ReportXmlException(string message) : base(message)
        {
        }

        /// <summary>要素のパス(例: top/autoNumbering/reset/day)</summary>
        protected static string PathOf(XElement element)
        {
            if (element == null) return string.Empty;
            string path = element.Name.LocalName;
            for (var parent = element.Parent; parent != null; parent = parent.Parent)
            {
                path = parent.Name.LocalName + "/" + path;
            }
            return path;
        }
    }

    /// <summary>必須要素がない</summary>
    public class ReportXmlRequiredElementException : ReportXmlException
    {
        public ReportXmlRequiredElementException(XElement parent, string elementName)
            : base($"'{PathOf(parent)}/{elementName}' is required.")
        {
        }
    }

    /// <summary>必須要素の値が空</summary>
    public class ReportXmlRequiredValueException : ReportXmlException
    {
        public ReportXmlRequiredValueException(XElement element)
            : base($"value of '{PathOf(element)}' is required.")
        {
        }
    }

    /// <summary>要素の値を解析できない</summary>
    public class ReportXmlParseException : ReportXmlException
    {
        public ReportXmlParseException(XElement element)
            : base($"value '{element?.Value}' of '{PathOf(element)}' can not be parsed.")
        {
        }
    }

    /// <summary>要素の値が不正</summary>
    public class ReportXmlInvalidValueException : ReportXmlException
    {
        public ReportXmlInvalidValueException(XElement element)
            : base($"value '{element?.Value}' of '{PathOf(element)}' is invalid.")
        {
        }

        public ReportXmlInvalidValueException(string message) : base(message)
        {
        }
    }
}

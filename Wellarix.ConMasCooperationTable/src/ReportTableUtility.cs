/*
 * Classifies a report XML by its contents. A pin report has at least one sheet cluster of type
 * "DrawingImage", and a table report has at least one table under top/tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Xml.Linq;

namespace Wellarix.ConMasCooperationTable
{
    internal class ReportTableUtility
    {
        /// <summary>
        /// 指定した帳票がピン貼り帳票か判定する
        /// </summary>
        public static bool IsPinReport(XElement xConMas)
        {
            var result = false;
            // Every sheet cluster must have a type child, or reading Value throws.
            if (xConMas.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child=>child.Element("type").Value == "DrawingImage").Count() > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// ピン貼り帳票のDrawingImageクラスタをシート・クラスタの並び順で取得する
        /// </summary>
        public static IEnumerable<XElement> GetDrawingImages(XElement xConMas)
        {
            // The sequence is lazy, so the XML is searched again each time it is enumerated.
            return xConMas.Element("top").Element("sheets").Elements("sheet").Elements("clusters").Elements("cluster").Where(child => child.Element("type").Value == "DrawingImage");
        }

        /// <summary>
        /// 指定した帳票がテーブル帳票か判定する
        /// </summary>
        public static bool IsTableReport(XElement xConMas)
        {
            var result = false;
            // A report without a tables element counts as not a table report instead of throwing;
            // the top element must still exist.
            if (xConMas.Element("top").Element("tables") != null && xConMas.Element("top").Element("tables").Elements("table").Count() > 0)
            {
                result = true;
            }
            return result;
        }
    }
}

/*
 * Holds the master list read from or written to the master info XML.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// マスター情報ファイルから取得した情報を保持するコンテナー。
    /// </summary>
    public class MasterInfoData
    {
        /// <summary>
        /// Each entry is written as an element named master inside the list element.
        /// </summary>
        [XmlArrayItem("master")]
        public List<MasterInfoRow> Masters { get; set; }
    }
}

/*
 * Holds the list of label nodes read from or written to the label info XML.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// ラベル情報ファイルから取得した情報を保持するコンテナー。
    /// シリアライズを行うためにListで保持する。
    /// </summary>
    public class MasterLabelTreeData
    {
        /// <summary>
        /// Each node is written as an element named localLabel; child lists are left out.
        /// </summary>
        [XmlArrayItem("localLabel")]
        public List<LocalLabelNode> LocalLabels { get; set; }
    }
}

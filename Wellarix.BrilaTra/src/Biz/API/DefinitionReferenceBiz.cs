using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 定義参照マスタ(def_reference)のAPI Serviceクラス
    /// </summary>
    public class DefinitionReferenceBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("defTopId", Kind.Int, key: true),
            new Field("defSheetNo", Kind.Int, key: true),
            new Field("referenceId", Kind.Int, key: true),
            new Field("referenceType"),
            new Field("referenceName", required: true),
            new Field("referenceValue"),
            new Field("displayNumber", Kind.Int),
            new Field("documentId", Kind.Int),
            new Field("documentRefer")
        };

        public DefinitionReferenceBiz()
            : base("DefinitionReferenceBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "definitionReference";
    }
}

using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 参照マスタ(mst_reference)のAPI Serviceクラス
    /// </summary>
    public class ReferenceBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("referenceId", Kind.Int, key: true, auto: true),
            new Field("referenceType"),
            new Field("referenceName", required: true),
            new Field("referenceValue"),
            new Field("displayNumber", Kind.Int),
            new Field("documentId", Kind.Int),
            new Field("documentRefer")
        };

        public ReferenceBiz()
            : base("ReferenceBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "reference";
    }
}

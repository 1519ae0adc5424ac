using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 帳票参照マスタ(rep_reference)のAPI Serviceクラス
    /// </summary>
    public class ReportReferenceBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("repTopId", Kind.Int, key: true),
            new Field("repSheetNo", Kind.Int, key: true),
            new Field("referenceId", Kind.Int, key: true),
            new Field("referenceType"),
            new Field("referenceName", required: true),
            new Field("referenceValue"),
            new Field("displayNumber", Kind.Int),
            new Field("documentId", Kind.Int),
            new Field("documentRefer")
        };

        public ReportReferenceBiz()
            : base("ReportReferenceBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "reportReference";
    }
}

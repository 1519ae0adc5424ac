using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 帳票権限マスタ(rep_role)のAPI Serviceクラス
    /// </summary>
    public class ReportRoleBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("repTopId", Kind.Int, key: true),
            new Field("groupId", Kind.Int, key: true),
            new Field("roleRead", Kind.Int),
            new Field("roleUpdate", Kind.Int),
            new Field("roleDelete", Kind.Int)
        };

        public ReportRoleBiz()
            : base("ReportRoleBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "reportRole";
    }
}

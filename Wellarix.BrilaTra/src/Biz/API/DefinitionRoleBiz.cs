using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 定義権限マスタ(def_role)のAPI Serviceクラス
    /// </summary>
    public class DefinitionRoleBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("defTopId", Kind.Int, key: true),
            new Field("groupId", Kind.Int, key: true),
            new Field("roleDefRead", Kind.Int),
            new Field("roleDefUpdate", Kind.Int),
            new Field("roleDefDelete", Kind.Int),
            new Field("roleRepCreate", Kind.Int),
            new Field("roleRepRead", Kind.Int),
            new Field("roleRepUpdate", Kind.Int),
            new Field("roleRepDelete", Kind.Int),
            new Field("roleRepInheritType", Kind.Int)
        };

        public DefinitionRoleBiz()
            : base("DefinitionRoleBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "definitionRole";
    }
}

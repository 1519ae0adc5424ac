using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// グループマスタ(mst_group)のAPI Serviceクラス(システムキーモード: API_MODE/MST_GROUP_KEY_MODE = 1)
    /// </summary>
    public class GroupBizSys : GroupBiz
    {
        private static readonly Field[] fields = new[]
        {
            new Field("systemKey", key: true),
            new Field("groupName", required: true),
            new Field("upperSystemKey"),
            new Field("groupRemarks"),
            new Field("deleted", Kind.Int),
        }.Concat(RoleFields).ToArray();

        public GroupBizSys()
            : base("GroupBizSys.xml")
        {
        }

        protected override Field[] Fields => fields;
    }
}

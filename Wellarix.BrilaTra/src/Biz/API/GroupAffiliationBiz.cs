using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// グループ所属マスタ(mst_group_affiation)のAPI Serviceクラス
    /// </summary>
    public class GroupAffiliationBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("groupId", Kind.Int, key: true),
            new Field("userId", key: true),
            new Field("useStartTime", Kind.DateTime),
            new Field("useEndTime", Kind.DateTime),
            new Field("groupAdmin", Kind.Int)
        };

        public GroupAffiliationBiz()
            : base("GroupAffiliationBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "groupAffiliation";

        /// <summary>
        /// 登録(isManager: 管理サイトのデータ入力からの呼び出しか。処理は同じ)
        /// </summary>
        public XElement Regist(ConMasHttpContext httpContext, bool isManager)
        {
            return Regist(httpContext);
        }
    }
}

using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// システム共通マスタ(mst_common)のAPI Serviceクラス
    /// </summary>
    public class CommonBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("comKey", key: true),
            new Field("comName", key: true),
            new Field("comLocale", key: true, optional: true),
            new Field("comIndex", Kind.Int),
            new Field("comValue")
        };

        public CommonBiz()
            : base("CommonBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "common";
    }
}

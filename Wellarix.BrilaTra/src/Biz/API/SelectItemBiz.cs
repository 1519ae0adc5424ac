using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 選択項目(def_cluster.input_parameter の Items)を更新するAPI Serviceクラス
    /// </summary>
    public class SelectItemBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("defTopId", Kind.Int, key: true),
            new Field("sheetNo", Kind.Int, key: true),
            new Field("clusterId", Kind.Int, key: true),
            new Field("selectItems", required: true)
        };

        public SelectItemBiz()
            : base("SelectItemBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "selectItem";

        protected override string[] Actions => new[] { "U" };
    }
}

using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 作業マスタ(mst_task)のAPI Serviceクラス (予定に付ける作業)
    /// </summary>
    public class TaskBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("taskId", Kind.Int, key: true, auto: true),
            new Field("taskName", required: true),
            new Field("taskRemark")
        };

        public TaskBiz()
            : base("TaskBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "task";

        protected override string DefaultType => FileType.xml.ToString();

        /// <summary>
        /// 作業一覧取得(type 省略時は XML)
        /// </summary>
        public object GetTask(ConMasHttpContext httpContext)
        {
            return GetList(httpContext);
        }
    }
}

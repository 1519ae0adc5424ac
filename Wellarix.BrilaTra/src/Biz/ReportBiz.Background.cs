using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    public partial class ReportBiz : ReportBase
    {
        /// <summary>
        /// 帳票定義の元Excel(def_top.def_file、形式は def_file_type)。topId は帳票定義ID、不正なら null
        /// </summary>
        public DataTable GetBackgroundExcel(ConMasPage page)
        {
            int defTopId;
            if (!int.TryParse(page.Request.Params["topId"], out defTopId))
            {
                return null;
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }
                command.CommandText = "SELECT def_file, def_file_type FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }
    }
}

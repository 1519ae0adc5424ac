using System.Data;
using System.Data.Common;

namespace Wellarix.Standard.Db
{
    /// <summary>DbCommandの拡張メソッド。</summary>
    public static class DbCommandExtensions
    {
        /// <summary>SELECT結果をDataSetで取得する(CommandUtility.GetDataSetと同じ)。</summary>
        public static DataSet GetDataSet(this DbCommand command)
        {
            return CommandUtility.GetDataSet(command);
        }
    }
}

/*
 * Reads virtual-directory settings from the MST_COMMON table through a connection manager given at
 * construction. The two public getters each pass a fixed COM_NAME to one private query, which
 * returns the first column of the first result row as a string.
 */
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Data.Common;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 仮想ドライブクラス
    /// </summary>
    public class VirtualDirectory
    {
        /// <summary> コネクションマネージャ </summary>
        ConnectionManager cm;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cm">コネクションマネージャー</param>
        public VirtualDirectory(ConnectionManager cm)
        {
            this.cm = cm;
        }

        public string GetReferencePhysical()
        {
            return SelectSql("REFERENCE_PHYSICAL");
        }

        public string GetReferenceVirtual()
        {
            return SelectSql("REFERENCE_VIRTUAL");
        }

        /// <summary>
        /// 仮想ドライブ取得SQL
        /// </summary>
        /// <param name="param"></param>
        private string SelectSql(string param)
        {
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                // The query matches COM_KEY 'VIRTUAL_DIRECTORY' and the given COM_NAME. The param
                // value is spliced into the SQL text, and only the getters' fixed names reach it.
                command.CommandText = 
"SELECT COM_VALUE FROM " +
" MST_COMMON WHERE COM_KEY  = 'VIRTUAL_DIRECTORY' " +
" AND  COM_NAME = '" + param + "'";

                // If no row matches, Rows[0] throws instead of returning null. A NULL COM_VALUE
                // comes back as DBNull, whose ToString gives an empty string.
                return CommandUtility.GetDataSet(command).Tables[0].Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

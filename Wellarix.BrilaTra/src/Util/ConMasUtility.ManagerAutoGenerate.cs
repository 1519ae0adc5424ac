using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// SEQUENCE取得(指定したDbCommandとそのコネクションで実行します)
        /// </summary>
        /// <param name="command">DbCommand(コネクション設定済み)</param>
        /// <param name="sequenceName">シーケンス名</param>
        /// <param name="sequenceType">SEQUENCE区分(Current：カレント Next：ネクスト)</param>
        /// <returns>SEQUENCE</returns>
        public static int GetSequence(DbCommand command, string sequenceName, SequenceFunctionType sequenceType)
        {
            int iRet = 0;

            //使用する関数をセットする
            string functionType = "currval";
            if (sequenceType == SequenceFunctionType.Next) functionType = "nextval";

            //クエリの作成
            command.Parameters.Clear();
            command.CommandText = string.Format("SELECT {0}(CAST(:sequence_name AS regclass));", functionType);
            command.Parameters.Add(DbFactory.CreateParameter("sequence_name", sequenceName));

            //DataSet取得クエリの実行
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                iRet = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            }

            return iRet;
        }
    }
}

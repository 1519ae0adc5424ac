using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 接続テスト(Test/Sample)用のビジネスクラス: データベースに問い合わせ、サーバの時刻とバージョンを返します。
    /// </summary>
    public class SampleBiz : BaseBiz
    {
        /// <summary>
        /// 接続テストを実行します。
        /// </summary>
        /// <returns>conmas(serverTime、serverVersion)</returns>
        public XElement Execute()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = "SELECT to_char(now(), 'YYYY/MM/DD HH24:MI:SS')";
                return new XElement("conmas",
                    new XElement("serverTime", command.ExecuteScalar()),
                    new XElement("serverVersion", ConMasUtility.GetServerVersion()));
            }
        }
    }
}

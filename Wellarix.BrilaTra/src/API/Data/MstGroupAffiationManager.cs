using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// グループ所属テーブル(mst_group_affiation)のデータを取り扱うクラス
    /// </summary>
    public static class MstGroupAffiationManager
    {
        private static readonly PropertyInfo[] properties = typeof(MstGroupAffiation).GetProperties();

        /// <summary>
        /// 検索SQL対象レコード取得用に使用する(結果は取得済みのリスト)
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        public static IEnumerable<MstGroupAffiation> Select(DbCommand dbCommand)
        {
            return TableMapper.Select<MstGroupAffiation>(dbCommand, properties);
        }
    }
}

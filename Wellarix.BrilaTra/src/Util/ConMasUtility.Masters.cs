using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// ラベル権限取得処理({labelType}_label_role)
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="labelType">ラベル区分("rep" / "def")</param>
        /// <param name="labelId">ラベルID(-1 は全ラベル)</param>
        /// <returns>mst_label_id, group_id の表</returns>
        public DataTable GetLabelRole(DbCommand command, string labelType, int labelId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT mst_label_id, group_id FROM " + labelType + "_label_role";
            if (labelId != -1)
            {
                command.CommandText += " WHERE mst_label_id = :mst_label_id";
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
            }
            command.CommandText += " ORDER BY mst_label_id, group_id";
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// グループ存在チェック(すべてのグループIDが mst_group にあるか)
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="groupIds">グループIDリスト</param>
        /// <returns>すべて存在すれば true</returns>
        public bool ExistsGroup(DbCommand command, List<int> groupIds)
        {
            var ids = groupIds.Distinct().ToList();
            command.Parameters.Clear();
            command.CommandText = "SELECT COUNT(*) FROM mst_group WHERE group_id IN ("
                + string.Join(", ", ids.Select((id, i) => ":group_id" + i)) + ")";
            for (int i = 0; i < ids.Count; i++)
            {
                command.Parameters.Add(DbFactory.CreateParameter("group_id" + i, ids[i]));
            }
            return int.Parse(CommandUtility.GetDataSet(command).Tables[0].Rows[0][0].ToString()) == ids.Count;
        }

        /// <summary>
        /// CSV値のエスケープ(「"」を「""」にする)
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>エスケープした値</returns>
        public static string EscapeCsvValue(string value)
        {
            return (value ?? string.Empty).Replace("\"", "\"\"");
        }
    }
}

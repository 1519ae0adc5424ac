using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ラベル(mst_label_rep / mst_label_def)の管理クラス
    /// </summary>
    public partial class LabelManager : IDisposable
    {
        /// <summary>
        /// 上位ラベルをたどってラベルのID経路と名称経路を作成します(例: "1/5/9", "工事/棟/階")。
        /// </summary>
        /// <param name="labelId">ラベルID</param>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="labelTypeKey">ラベル区分("rep" / "def")</param>
        /// <param name="labelIdPath">ID経路</param>
        /// <param name="labelNamePath">名称経路</param>
        public void CreateLabelPath(int labelId, DbCommand command, string labelTypeKey, ref string labelIdPath, ref string labelNamePath)
        {
            labelIdPath = string.Empty;
            labelNamePath = string.Empty;
            int? currentId = labelId;
            while (currentId.HasValue)
            {
                command.Parameters.Clear();
                command.CommandText = "select upper_label_id, label_name from mst_label_" + labelTypeKey + " where mst_label_id = :mst_label_id";
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", currentId.Value));
                using (DataTable table = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (table.Rows.Count == 0) break;
                    labelIdPath = string.IsNullOrEmpty(labelIdPath) ? currentId.ToString() : currentId + "/" + labelIdPath;
                    string name = table.Rows[0]["label_name"].ToString();
                    labelNamePath = string.IsNullOrEmpty(labelNamePath) ? name : name + "/" + labelNamePath;
                    currentId = table.Rows[0]["upper_label_id"] == DBNull.Value ? (int?)null : Convert.ToInt32(table.Rows[0]["upper_label_id"]);
                }
            }
        }

        /// <summary>
        /// 保持しているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
        }
    }
}

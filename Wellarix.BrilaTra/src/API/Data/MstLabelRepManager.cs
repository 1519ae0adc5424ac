using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票ラベルマスタテーブル(mst_label_rep)のデータを取り扱うクラス
    /// </summary>
    public static class MstLabelRepManager
    {
        /// <summary>
        /// フィールド名
        /// </summary>
        public static class FieldName
        {
            public static readonly string MstLabelId = "mst_label_id";
            public static readonly string UpperLabelId = "upper_label_id";
            public static readonly string LabelName = "label_name";
            public static readonly string LabelIdPath = "label_id_path";
            public static readonly string LabelIconId = "label_icon_id";
            public static readonly string DiplayNumber = "diplay_number";
            public static readonly string BinderRepId = "binder_rep_id";
        }

        /// <summary>MstLabelRepのプロパティ情報の配列</summary>
        private static readonly PropertyInfo[] properties = typeof(MstLabelRep).GetProperties();

        /// <summary>
        /// ラベルIDを指定して、指定フィールドを取得します。存在しない場合は null。
        /// </summary>
        public static MstLabelRep SelectByMstLabelId(ConnectionManager cm, int mstLabelId, IEnumerable<string> fields)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return SelectByMstLabelId(command, mstLabelId, fields);
            }
        }

        /// <summary>
        /// ラベルIDを指定して、指定フィールドを取得します。存在しない場合は null。
        /// </summary>
        public static MstLabelRep SelectByMstLabelId(DbCommand command, int mstLabelId, IEnumerable<string> fields)
        {
            command.CommandText = string.Format("SELECT {0} FROM mst_label_rep WHERE mst_label_id = :mst_label_id", string.Join(", ", fields));
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", mstLabelId));
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                if (dt.Rows.Count == 0) return null;
                var record = new MstLabelRep();
                foreach (DataColumn column in dt.Columns)
                {
                    var property = properties.Single(p => p.Name == column.ColumnName.ToPascalFromSnake());
                    var value = dt.Rows[0][column];
                    property.SetValue(record, value == DBNull.Value ? null
                        : property.PropertyType == typeof(string) ? value.ToString() : (object)Convert.ToInt32(value));
                }
                return record;
            }
        }
    }
}

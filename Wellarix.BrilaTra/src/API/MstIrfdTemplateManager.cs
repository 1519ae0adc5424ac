using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API
{
    /// <summary>
    /// mst_irfd_template(文書のみ編集可能設定)のデータマネージャです。
    /// </summary>
    public static class MstIrfdTemplateManager
    {
        private static readonly PropertyInfo[] properties = typeof(MstIrfdTemplate).GetProperties();

        public static class FieldName
        {
            public static readonly string TemplateId = "template_id";
            public static readonly string TemplateName = "template_name";
            public static readonly string DocumentMobileSave = "document_mobile_save";
            public static readonly string DocumentLifeTime = "document_life_time";
            public static readonly string UseEndTime = "use_end_time";
            public static readonly string IsOtherAppOpen = "is_other_app_open";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
        }

        /// <summary>名称(部分一致、空なら条件なし)の WHERE 文</summary>
        private static string Where(DbCommand command, string searchName)
        {
            command.Parameters.Clear();
            if (string.IsNullOrEmpty(searchName)) return string.Empty;
            command.Parameters.Add(DbFactory.CreateParameter("template_name", "%" + searchName + "%"));
            return " WHERE template_name LIKE :template_name";
        }

        /// <summary>
        /// 名称(部分一致)に合う件数を返します。
        /// </summary>
        public static int Count(DbCommand command, string searchName)
        {
            command.CommandText = "SELECT COUNT(1) FROM mst_irfd_template" + Where(command, searchName);
            return System.Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// 名称(部分一致)に合う行を返します(offset・limit が -1 なら全件)。
        /// </summary>
        public static IEnumerable<MstIrfdTemplate> Select(DbCommand command, string searchName, string orderBy, int offset, int limit)
        {
            command.CommandText = "SELECT * FROM mst_irfd_template" + Where(command, searchName)
                + (string.IsNullOrEmpty(orderBy) ? string.Empty : " ORDER BY " + orderBy)
                + (offset != -1 && limit != -1 ? " OFFSET " + offset + " LIMIT " + limit : string.Empty);
            return TableMapper.Select<MstIrfdTemplate>(command, properties);
        }

        /// <summary>
        /// 名称(部分一致)に合う行を返します(offset・limit が -1 なら全件)。
        /// </summary>
        public static IEnumerable<MstIrfdTemplate> Select(ConnectionManager cm, string searchName, string orderBy, int offset, int limit)
        {
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return Select(command, searchName, orderBy, offset, limit);
            }
        }

        /// <summary>
        /// ID で1行を返します(無ければ null)。
        /// </summary>
        public static MstIrfdTemplate SelectById(DbCommand command, int templateId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT * FROM mst_irfd_template WHERE template_id = :template_id";
            command.Parameters.Add(DbFactory.CreateParameter("template_id", templateId));
            return TableMapper.Select<MstIrfdTemplate>(command, properties).FirstOrDefault();
        }

        /// <summary>
        /// 行を登録します(template_id は採番)。
        /// </summary>
        public static int Insert(DbCommand command, MstIrfdTemplate record)
        {
            command.Parameters.Clear();
            command.CommandText = @"INSERT INTO mst_irfd_template
                (template_name, document_mobile_save, document_life_time, use_end_time, is_other_app_open, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)
                VALUES (:template_name, :document_mobile_save, :document_life_time, :use_end_time, :is_other_app_open, :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
            command.Parameters.Add(DbFactory.CreateParameter("template_name", record.TemplateName));
            command.Parameters.Add(DbFactory.CreateParameter("document_mobile_save", record.DocumentMobileSave));
            command.Parameters.Add(DbFactory.CreateParameter("document_life_time", record.DocumentLifeTime));
            command.Parameters.Add(DbFactory.CreateParameter("use_end_time", record.UseEndTime));
            command.Parameters.Add(DbFactory.CreateParameter("is_other_app_open", record.IsOtherAppOpen));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", record.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", record.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", record.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", record.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", record.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", record.SysUpdateTime));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// 行の項目を更新します(キー: 項目名)。
        /// </summary>
        public static int Update(DbCommand command, int templateId, Dictionary<string, object> values)
        {
            command.Parameters.Clear();
            command.CommandText = "UPDATE mst_irfd_template SET " + string.Join(", ", values.Keys.Select(k => k + " = :" + k))
                + " WHERE template_id = :key_template_id";
            foreach (var value in values) command.Parameters.Add(DbFactory.CreateParameter(value.Key, value.Value));
            command.Parameters.Add(DbFactory.CreateParameter("key_template_id", templateId));
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// 行を削除します。
        /// </summary>
        public static int Delete(DbCommand command, int templateId)
        {
            command.Parameters.Clear();
            command.CommandText = "DELETE FROM mst_irfd_template WHERE template_id = :template_id";
            command.Parameters.Add(DbFactory.CreateParameter("template_id", templateId));
            return command.ExecuteNonQuery();
        }
    }
}

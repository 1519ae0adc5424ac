/*
 * Turns group rows from the database into mst_group2 objects, and builds the SQL text used to
 * fetch them. BuildGroupSelectBaseQuery returns a template with three placeholders: {1} for the
 * column list, {0} for extra conditions and {2} for text after the conditions.
 * BuildGroupSelectFieldQuery supplies a column list whose names and aliases are exactly the names
 * SetGroupList reads by name from each row, so the two must change together. A name read in
 * SetGroupList but not selected fails at run time. CreateParentChildString runs its own query and
 * returns the name paths of one group and of every group whose id path contains that group's id,
 * one per line.
 */
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace ConMasManager.Models
{
	/// <summary>
	/// システム関連のリポジトリクラス
	/// </summary>
	public partial class SystemRepository
	{
		/// <summary>
		/// 指定コマンドで、グループ情報をデータベースから取得し、オブジェクトを生成する。
		/// </summary>
		/// <param name="command">指定コマンド</param>
		/// <returns>グループ情報リスト</returns>
		private List<mst_group2> SetGroupList(DbCommand command)
		{
			// The list starts empty, so a query with no rows gives an empty list rather than null.
			List<mst_group2> list = new List<mst_group2>();

			// Only the first table of the returned data set is read; the using block disposes the
			// DataTable after the loop, while the filled list is still returned.
			using (DataTable dataTable = CommandUtility.GetDataSet(command).Tables[0])
			{
				foreach (DataRow dr in dataTable.Rows)
				{
					mst_group2 group = new mst_group2();
					// A NULL GROUP_ID becomes an empty string through ToString, and int.Parse then
					// throws FormatException.
					group.group_id = int.Parse(dr["GROUP_ID"].ToString());
					group.group_name = dr["GROUP_NAME"].ToString();
					// A NULL parent id marks a group with no parent and is stored as
					// Common.PATH_ROOT; for example, a row with UPPER_GROUP_ID 5 stores 5, and a
					// NULL row stores Common.PATH_ROOT.
					group.upper_group_id = dr["UPPER_GROUP_ID"] == DBNull.Value ? Common.PATH_ROOT : int.Parse(dr["UPPER_GROUP_ID"].ToString());
					// This column comes from the parent row B of the LEFT JOIN; when no parent row
					// matches it is DBNull, and ToString turns that into an empty string.
					group.upper_group_name_path = dr["UPPER_GROUP_NAME_PATH"].ToString();
					group.group_id_path = dr["GROUP_ID_PATH"].ToString();
					group.group_name_path = dr["GROUP_NAME_PATH"].ToString();
					// Every flag follows the same rule: only the text "1" gives true, and anything
					// else gives false, including "0", NULL (which reads as an empty string) and
					// other digits. bool.Parse only ever sees "true" or "false" here, so these
					// lines cannot throw on the value itself.
					group.role_mst_read = bool.Parse(dr["ROLE_MST_READ"].ToString() == "1" ? "true" : "false");
					group.role_mst_update = bool.Parse(dr["ROLE_MST_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_create = bool.Parse(dr["ROLE_MST_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_delete = bool.Parse(dr["ROLE_MST_DELETE"].ToString() == "1" ? "true" : "false");
					// The indexer names here must match the column names selected in
					// BuildGroupSelectFieldQuery; a name that is not in the result table throws.
					group.role_mst_user_read = bool.Parse(dr["ROLE_MST_user_READ"].ToString() == "1" ? "true" : "false");
					group.role_mst_user_update = bool.Parse(dr["ROLE_MST_user_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_user_create = bool.Parse(dr["ROLE_MST_user_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_user_delete = bool.Parse(dr["ROLE_MST_user_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_mst_terminal_read = bool.Parse(dr["ROLE_MST_terminal_READ"].ToString() == "1" ? "true" : "false");
					group.role_mst_terminal_update = bool.Parse(dr["ROLE_MST_terminal_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_terminal_create = bool.Parse(dr["ROLE_MST_terminal_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_terminal_delete = bool.Parse(dr["ROLE_MST_terminal_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_mst_system_read = bool.Parse(dr["ROLE_MST_system_READ"].ToString() == "1" ? "true" : "false");
					group.role_mst_system_update = bool.Parse(dr["ROLE_MST_system_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_system_create = bool.Parse(dr["ROLE_MST_system_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_system_delete = bool.Parse(dr["ROLE_MST_system_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_mst_data_read = bool.Parse(dr["ROLE_MST_data_READ"].ToString() == "1" ? "true" : "false");
					group.role_mst_data_update = bool.Parse(dr["ROLE_MST_data_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_data_create = bool.Parse(dr["ROLE_MST_data_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_mst_data_delete = bool.Parse(dr["ROLE_MST_data_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_def_read_manager = bool.Parse(dr["role_def_read_manager"].ToString() == "1" ? "true" : "false");
					group.role_def_update_manager = bool.Parse(dr["role_def_update_manager"].ToString() == "1" ? "true" : "false");
					group.role_def_delete_manager = bool.Parse(dr["role_def_delete_manager"].ToString() == "1" ? "true" : "false");
					group.role_rep_read_manager = bool.Parse(dr["role_rep_read_manager"].ToString() == "1" ? "true" : "false");
					group.role_rep_update_manager = bool.Parse(dr["role_rep_update_manager"].ToString() == "1" ? "true" : "false");
					group.role_rep_delete_manager = bool.Parse(dr["role_rep_delete_manager"].ToString() == "1" ? "true" : "false");
					group.role_rep_super_manager = bool.Parse(dr["role_rep_super_manager"].ToString() == "1" ? "true" : "false");
					group.role_data_output = bool.Parse(dr["role_data_output"].ToString() == "1" ? "true" : "false");
					group.role_auto_generate = bool.Parse(dr["role_auto_generate"].ToString() == "1" ? "true" : "false");
					group.role_label_read_manager = bool.Parse(dr["role_label_read_manager"].ToString() == "1" ? "true" : "false");
					group.role_label_create_manager = bool.Parse(dr["role_label_create_manager"].ToString() == "1" ? "true" : "false");
					group.role_label_update_manager = bool.Parse(dr["role_label_update_manager"].ToString() == "1" ? "true" : "false");
					group.role_label_delete_manager = bool.Parse(dr["role_label_delete_manager"].ToString() == "1" ? "true" : "false");
					group.role_library_read = bool.Parse(dr["ROLE_library_READ"].ToString() == "1" ? "true" : "false");
					group.role_library_update = bool.Parse(dr["ROLE_library_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_library_create = bool.Parse(dr["ROLE_library_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_library_delete = bool.Parse(dr["ROLE_library_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_schedule_read = bool.Parse(dr["ROLE_schedule_READ"].ToString() == "1" ? "true" : "false");
					group.role_schedule_update = bool.Parse(dr["ROLE_schedule_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_schedule_create = bool.Parse(dr["ROLE_schedule_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_schedule_delete = bool.Parse(dr["ROLE_schedule_DELETE"].ToString() == "1" ? "true" : "false");
					// The property names and the column names differ here: role_custom_read is
					// read from role_custom_table_read, and role_custom_mentenance from
					// role_custom_table_update.
					group.role_custom_read = bool.Parse(dr["role_custom_table_read"].ToString() == "1" ? "true" : "false");
					group.role_custom_mentenance = bool.Parse(dr["role_custom_table_update"].ToString() == "1" ? "true" : "false");
					group.role_def_approve = bool.Parse(dr["role_def_approve"].ToString() == "1" ? "true" : "false");
					group.role_def_read = bool.Parse(dr["ROLE_DEF_READ"].ToString() == "1" ? "true" : "false");
					group.role_def_update = bool.Parse(dr["ROLE_DEF_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_def_create = bool.Parse(dr["ROLE_DEF_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_def_delete = bool.Parse(dr["ROLE_DEF_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_rep_create = bool.Parse(dr["ROLE_REP_CREATE"].ToString() == "1" ? "true" : "false");
					group.role_rep_read = bool.Parse(dr["ROLE_REP_READ"].ToString() == "1" ? "true" : "false");
					group.role_rep_update = bool.Parse(dr["ROLE_REP_UPDATE"].ToString() == "1" ? "true" : "false");
					group.role_rep_delete = bool.Parse(dr["ROLE_REP_DELETE"].ToString() == "1" ? "true" : "false");
					group.role_custom_menu_read = bool.Parse(dr["role_custom_menu_read"].ToString() == "1" ? "true" : "false");
					group.role_custom_menu_update = bool.Parse(dr["role_custom_menu_update"].ToString() == "1" ? "true" : "false");
					group.role_binder_read = bool.Parse(dr["role_binder_read"].ToString() == "1" ? "true" : "false");
					group.role_binder_update = bool.Parse(dr["role_binder_update"].ToString() == "1" ? "true" : "false");
					group.role_binder_delete = bool.Parse(dr["role_binder_delete"].ToString() == "1" ? "true" : "false");
					group.role_api_execute = bool.Parse(dr["role_api_execute"].ToString() == "1" ? "true" : "false");
					group.role_irfd_read = bool.Parse(dr["role_irfd_read"].ToString() == "1" ? "true" : "false");
					group.role_irfd_update = bool.Parse(dr["role_irfd_update"].ToString() == "1" ? "true" : "false");
					group.group_remarks = dr["GROUP_REMARKS"].ToString();
					// A NULL template id falls back to DEFAULT_IRFD_TEMPLATE_ID. Otherwise the id
					// is parsed as an integer.
					group.IrfdTemplateId = dr["irfd_template_id"] == DBNull.Value ? DEFAULT_IRFD_TEMPLATE_ID : int.Parse(dr["irfd_template_id"].ToString());
					// The name comes from the outer-joined template table C; it is NULL, and
					// becomes an empty string, when the group has no template id or no template
					// row matches.
					group.IrfdTemplateName = dr["irfd_template_name"] == DBNull.Value ? string.Empty : dr["irfd_template_name"].ToString();
					// Deleted rows are still loaded here; the flag is only copied, using the same
					// "1" rule as the role flags.
					group.deleted = bool.Parse(dr["DELETED"].ToString() == "1" ? "true" : "false");
					group.sys_regist_term = dr["SYS_REGIST_TERM"].ToString();
					group.sys_regist_user = dr["SYS_REGIST_USER"].ToString();
					// The time is turned into text and parsed again under the current culture; a
					// NULL time gives an empty string and makes DateTime.Parse throw.
					group.sys_regist_time = DateTime.Parse(dr["SYS_REGIST_TIME"].ToString());
					group.sys_update_term = dr["SYS_UPDATE_TERM"].ToString();
					group.sys_update_user = dr["SYS_UPDATE_USER"].ToString();
					group.sys_update_time = DateTime.Parse(dr["SYS_UPDATE_TIME"].ToString());
					group.systemKey = dr["SYSTEM_KEY"].ToString();

					// Objects are added in the order the rows come back, so any ordering has to
					// come from the query.
					list.Add(group);
				}

				return list;
			}
		}
		 
		/// <summary>
		/// グループ情報を取得するためのSELECT文を作る
		/// </summary>
		/// <returns>グループ情報を取得するためのSELECT文</returns>
		private string BuildGroupSelectBaseQuery()
		{
			// The placeholders follow composite-format numbering, so the text is not valid SQL
			// until {0}, {1} and {2} are replaced.
			StringBuilder queryBuilder = new StringBuilder();
			queryBuilder.Append(" SELECT");
			queryBuilder.Append(" {1}");
			// The table is joined to itself: B is the parent row of each group A. A LEFT JOIN is
			// used so that groups without a parent are kept.
			queryBuilder.Append(" FROM  MST_GROUP A LEFT JOIN MST_GROUP B");
			queryBuilder.Append("                   ON A.UPPER_GROUP_ID = B.GROUP_ID");
			// The outer join keeps groups that have no template or whose template id matches no
			// row in mst_irfd_template.
			queryBuilder.Append(" LEFT OUTER JOIN mst_irfd_template C ON A.irfd_template_id = C.template_id");
			// The fixed condition leaves out groups whose id is -999 or lower. Because a WHERE
			// clause is always present, {0} can be empty or hold further conditions that begin
			// with AND.
			queryBuilder.Append(" WHERE A.group_id > " + (-999).ToString());
			queryBuilder.Append("    {0}");
			// {2} comes after every condition, so it can only hold clauses that follow WHERE in
			// SQL.
			queryBuilder.Append(" {2}");

			return queryBuilder.ToString();
		}

		/// <summary>
		/// グループ情報を取得するためのSELECT文のフィールド部を作る
		/// </summary>
		/// <returns>グループ情報を取得するためのSELECT文のフィールド部</returns>
		private string BuildGroupSelectFieldQuery()
		{ 
			// SetGroupList reads columns by name, so the order here does not matter, but every
			// name does.
			StringBuilder queryBuilder = new StringBuilder();
			//画面表示部分
			queryBuilder.Append("  A.GROUP_ID");
			queryBuilder.Append(" ,A.GROUP_NAME");
			queryBuilder.Append(" ,A.UPPER_GROUP_ID");
			// The parent's GROUP_NAME_PATH is renamed because A.GROUP_NAME_PATH is also selected;
			// without the alias the two columns would share a name.
			queryBuilder.Append(" ,B.GROUP_NAME_PATH UPPER_GROUP_NAME_PATH");
			queryBuilder.Append(" ,A.GROUP_ID_PATH");
			queryBuilder.Append(" ,A.GROUP_NAME_PATH");
			queryBuilder.Append(" ,A.ROLE_MST_READ");
			queryBuilder.Append(" ,A.ROLE_MST_UPDATE");
			queryBuilder.Append(" ,A.ROLE_MST_CREATE");
			queryBuilder.Append(" ,A.ROLE_MST_DELETE");
			queryBuilder.Append(" ,A.ROLE_MST_user_READ");
			queryBuilder.Append(" ,A.ROLE_MST_user_UPDATE");
			queryBuilder.Append(" ,A.ROLE_MST_user_CREATE");
			queryBuilder.Append(" ,A.ROLE_MST_user_DELETE");
			queryBuilder.Append(" ,A.ROLE_MST_terminal_READ");
			queryBuilder.Append(" ,A.ROLE_MST_terminal_UPDATE");
			queryBuilder.Append(" ,A.ROLE_MST_terminal_CREATE");
			queryBuilder.Append(" ,A.ROLE_MST_terminal_DELETE");
			queryBuilder.Append(" ,A.ROLE_MST_system_READ");
			queryBuilder.Append(" ,A.ROLE_MST_system_UPDATE");
			queryBuilder.Append(" ,A.ROLE_MST_system_CREATE");
			queryBuilder.Append(" ,A.ROLE_MST_system_DELETE");
			queryBuilder.Append(" ,A.ROLE_MST_data_READ");
			queryBuilder.Append(" ,A.ROLE_MST_data_UPDATE");
			queryBuilder.Append(" ,A.ROLE_MST_data_CREATE");
			queryBuilder.Append(" ,A.ROLE_MST_data_DELETE");
			queryBuilder.Append(" ,A.role_def_read_manager");
			queryBuilder.Append(" ,A.role_def_update_manager");
			queryBuilder.Append(" ,A.role_def_delete_manager");
			queryBuilder.Append(" ,A.role_rep_read_manager");
			queryBuilder.Append(" ,A.role_rep_update_manager");
			queryBuilder.Append(" ,A.role_rep_delete_manager");
			queryBuilder.Append(" ,A.role_rep_super_manager");
			queryBuilder.Append(" ,A.role_data_output");
			queryBuilder.Append(" ,A.role_auto_generate");
			queryBuilder.Append(" ,A.role_label_read_manager");
			queryBuilder.Append(" ,A.role_label_create_manager");
			queryBuilder.Append(" ,A.role_label_update_manager");
			queryBuilder.Append(" ,A.role_label_delete_manager");
			queryBuilder.Append(" ,A.ROLE_library_READ");
			queryBuilder.Append(" ,A.ROLE_library_UPDATE");
			queryBuilder.Append(" ,A.ROLE_library_CREATE");
			queryBuilder.Append(" ,A.ROLE_library_DELETE");
			queryBuilder.Append(" ,A.ROLE_schedule_READ");
			queryBuilder.Append(" ,A.ROLE_schedule_UPDATE");
			queryBuilder.Append(" ,A.ROLE_schedule_CREATE");
			queryBuilder.Append(" ,A.ROLE_schedule_DELETE");
			queryBuilder.Append(" ,A.role_custom_table_read");
			queryBuilder.Append(" ,A.role_custom_table_update");
			queryBuilder.Append(" ,A.role_def_approve");
			queryBuilder.Append(" ,A.ROLE_DEF_READ");
			queryBuilder.Append(" ,A.ROLE_DEF_UPDATE");
			queryBuilder.Append(" ,A.ROLE_DEF_CREATE");
			queryBuilder.Append(" ,A.ROLE_DEF_DELETE");
			queryBuilder.Append(" ,A.ROLE_REP_CREATE");
			queryBuilder.Append(" ,A.ROLE_REP_READ");
			queryBuilder.Append(" ,A.ROLE_REP_UPDATE");
			queryBuilder.Append(" ,A.ROLE_REP_DELETE");
			queryBuilder.Append(" ,A.role_custom_menu_read");
			queryBuilder.Append(" ,A.role_custom_menu_update");
			queryBuilder.Append(" ,A.role_binder_read");
			queryBuilder.Append(" ,A.role_binder_update");
			queryBuilder.Append(" ,A.role_binder_delete");
			queryBuilder.Append(" ,A.role_api_execute");
			queryBuilder.Append(" ,A.role_irfd_read");
			queryBuilder.Append(" ,A.role_irfd_update");
			queryBuilder.Append(" ,A.GROUP_REMARKS");
			//IRFD テンプレート
			queryBuilder.Append(" ,A.irfd_template_id");
			// The alias is the name SetGroupList reads for the template name.
			queryBuilder.Append(" ,C.template_name AS irfd_template_name");

			//システム情報
			queryBuilder.Append(" ,A.DELETED");
			queryBuilder.Append(" ,A.SYS_REGIST_TERM");
			queryBuilder.Append(" ,A.SYS_REGIST_USER");
			queryBuilder.Append(" ,A.SYS_REGIST_TIME");
			queryBuilder.Append(" ,A.SYS_UPDATE_TERM");
			queryBuilder.Append(" ,A.SYS_UPDATE_USER");
			queryBuilder.Append(" ,A.SYS_UPDATE_TIME");
			queryBuilder.Append(" ,A.SYSTEM_KEY");
			
			return queryBuilder.ToString();
		}
		/// <summary>
		/// グループ管理の親子関係情報を作る
		/// </summary>
		public string CreateParentChildString(int groupId)
		{
			try
			{
				// A new command is built on each call, using the connection from this.cm.
				DbCommand command = DbFactory.CreateCommand();
				command.Connection = this.cm.GetConnection();
				command.Parameters.Clear();
				StringBuilder queryBuilder = new StringBuilder();
				queryBuilder.Clear();
				queryBuilder.Append(" SELECT");
				queryBuilder.Append("  group_name_path");
				queryBuilder.Append(" FROM");
				queryBuilder.Append("  mst_group");
				queryBuilder.Append(" Where");
				// The id is written into the SQL as text. As an int it can only produce digits and
				// a minus sign. The first pattern matches an id path that starts with the id; the
				// second matches a path that contains it between slashes.
				queryBuilder.Append("     group_id_path LIKE '" + groupId.ToString() + "/%'");
				queryBuilder.Append("  OR group_id_path LIKE '%/" + groupId.ToString() + "/%'");
				// Example with groupId 3: the paths "3/7/" and "1/3/" match, but "13/" does not,
				// because it neither starts with "3/" nor contains "/3/". The group with id 3 is
				// matched directly by this line.
				queryBuilder.Append("  OR group_id = " + groupId.ToString());
				queryBuilder.Append("  ORDER BY");
				// Rows are sorted by plain string order of the name paths, so a path comes before
				// any longer path that begins with it.
				queryBuilder.Append("   group_name_path");
				command.CommandText = queryBuilder.ToString();

				// 親子関係取得
				List<string> paths = new List<string>();
				using (DataTable dataTable = CommandUtility.GetDataSet(command).Tables[0])
				{
					// With no matching rows, the list holds one empty string, so the result is an
					// empty string rather than an exception.
					if (dataTable.Rows.Count > 0)
					{
						foreach (DataRow dr in dataTable.Rows)
						{
							// Only the first column, group_name_path, is selected, so the value is
							// read by position.
							paths.Add(dr[0].ToString());
						}
					}
					else
					{
						paths.Add(String.Empty);
					}
				}
				// Example: the paths "Head" and "Head/Sales" become "Head", a newline, then
				// "Head/Sales". A single path comes back with no newline.
				return String.Join(Environment.NewLine, paths);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}

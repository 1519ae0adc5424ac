using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;

namespace ConMasManager.Models
{
	public partial class SystemRepository
	{
		/// <summary>「文書のみ編集可能設定なし」のテンプレートID(mst_irfd_template の最初の行)</summary>
		public const int DEFAULT_IRFD_TEMPLATE_ID = 1;

		/// <summary>
		/// グループを取得する。groupId が -1 のときは全グループ(グループ名パス順)
		/// </summary>
		/// <param name="groupId">グループID(-1:全件)</param>
		/// <param name="isLimitMode">ログインユーザの所属グループとその配下に限るか</param>
		public List<mst_group2> SelectGroup(int groupId, bool isLimitMode)
		{
			using (DbCommand command = DbFactory.CreateCommand())
			{
				command.Connection = this.cm.GetConnection();
				StringBuilder where = new StringBuilder();
				if (groupId != -1)
				{
					where.Append(" AND A.GROUP_ID = :group_id");
					command.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
				}
				where.Append(GetGroupLimitWhere(command, isLimitMode));
				command.CommandText = string.Format(BuildGroupSelectBaseQuery(), where, BuildGroupSelectFieldQuery(), " ORDER BY A.GROUP_NAME_PATH");
				return SetGroupList(command);
			}
		}

		/// <summary>
		/// グループ一覧の1ページ分を取得する(グループID・グループ名で絞り込み)
		/// </summary>
		public PaginatedList<mst_group2> SelectGroup(PageIndexModel pageData, GropuSearchModel search, bool isLimitMode)
		{
			if (this.cm.GetConnection().State != System.Data.ConnectionState.Open) this.cm.GetConnection().Open();
			using (DbCommand command = DbFactory.CreateCommand())
			{
				command.Connection = this.cm.GetConnection();
				StringBuilder where = new StringBuilder();
				if (search != null && search.GroupId.HasValue)
				{
					where.Append(" AND A.GROUP_ID = :group_id");
					command.Parameters.Add(DbFactory.CreateParameter("group_id", search.GroupId.Value));
				}
				if (search != null && !string.IsNullOrEmpty(search.GroupName))
				{
					where.Append(" AND A.GROUP_NAME LIKE :group_name");
					command.Parameters.Add(DbFactory.CreateParameter("group_name", "%" + search.GroupName + "%"));
				}
				where.Append(GetGroupLimitWhere(command, isLimitMode));

				command.CommandText = string.Format(BuildGroupSelectBaseQuery(), where, "COUNT(*)", string.Empty);
				int totalCount = Convert.ToInt32(command.ExecuteScalar());
				int pageSize = pageData.PageSize != 0 ? pageData.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
				PaginatedList<mst_group2> list = new PaginatedList<mst_group2>(totalCount, pageData.PageIndex, pageSize);

				command.CommandText = string.Format(BuildGroupSelectBaseQuery(), where, BuildGroupSelectFieldQuery(),
					" ORDER BY A.GROUP_NAME_PATH OFFSET " + list.FromIndex + " LIMIT " + list.ToIndex);
				list.SetDataSource(SetGroupList(command).AsQueryable());
				return list;
			}
		}

		/// <summary>
		/// 制限モード(システム管理者・ConMas管理者以外)では、ログインユーザの所属グループとその配下のグループに絞る条件
		/// </summary>
		private string GetGroupLimitWhere(DbCommand command, bool isLimitMode)
		{
			if (!isLimitMode) return string.Empty;
			string userId = Common.GetUserID(HttpContext.Current.User.Identity.Name);
			if (userId == ConMasUtility.GetConmasAdminUserId() || Common.IsSystemManagerAdmin(userId)) return string.Empty;

			command.Parameters.Add(DbFactory.CreateParameter("login_user_id", userId));
			return " AND A.GROUP_ID IN (WITH RECURSIVE r AS (SELECT * FROM mst_group WHERE group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :login_user_id)"
				+ " UNION ALL SELECT mst_group.* FROM mst_group, r WHERE mst_group.upper_group_id = r.group_id) SELECT group_id FROM r)";
		}
	}
}

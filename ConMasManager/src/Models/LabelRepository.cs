namespace ConMasManager.Models
{
    using Wellarix.BrilaTra.Common;
    using Wellarix.BrilaTra.Properties.IRResources;
    using Wellarix.Standard.Db;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Web.Mvc;

    /// <summary>
    /// ラベル(帳票・定義・文書・マスタ)の登録・更新・削除と、ラベルの参照権限を扱うクラス
    /// </summary>
    public class LabelRepository
    {
        private ConnectionManager cm;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LabelRepository(ConnectionManager cm)
        {
            this.cm = cm;
        }

        #region テーブル名

        /// <summary>
        /// ラベルマスタのテーブル名の「mst_label_」以降(LabelManager.CreateLabelPath に渡すキー)
        /// </summary>
        private static string GetLabelTypeKey(LabelList.ReportMode mode)
        {
            switch (mode)
            {
                case LabelList.ReportMode.Def: return "def";
                case LabelList.ReportMode.ComLIb: return "common_document";
                case LabelList.ReportMode.RepLIb: return "report_document";
                case LabelList.ReportMode.ImageLib: return "image_document";
                case LabelList.ReportMode.ComMas: return "common_custom_table";
                case LabelList.ReportMode.RepMas: return "report_custom_table";
                default: return "rep";
            }
        }

        /// <summary>
        /// ラベルマスタのテーブル名
        /// </summary>
        private static string GetMstTableName(LabelList.ReportMode mode)
        {
            return "mst_label_" + GetLabelTypeKey(mode);
        }

        /// <summary>
        /// ラベルの参照権限テーブル名
        /// </summary>
        private static string GetRoleTableName(LabelList.ReportMode mode)
        {
            return GetLabelTypeKey(mode) + "_label_role";
        }

        /// <summary>
        /// ラベルと対象(帳票・定義・文書・マスタ)の連携テーブル名
        /// </summary>
        private static string[] GetLinkTableNames(LabelList.ReportMode mode)
        {
            switch (mode)
            {
                case LabelList.ReportMode.Def: return new[] { "def_label" };
                case LabelList.ReportMode.ComLIb: return new[] { "common_document_label" };
                case LabelList.ReportMode.RepLIb: return new[] { "report_document_label" };
                case LabelList.ReportMode.ImageLib: return new[] { "image_document_label" };
                case LabelList.ReportMode.ComMas: return new[] { "common_custom_table_label" };
                case LabelList.ReportMode.RepMas: return new[] { "report_custom_table_label" };
                default: return new[] { "rep_label", "def_rep_label" };
            }
        }

        /// <summary>
        /// 自動ラベル・バインダーの列を持つラベルマスタか(mst_label_rep)
        /// </summary>
        private static bool IsRepLabel(LabelList.ReportMode mode)
        {
            return GetLabelTypeKey(mode) == "rep";
        }

        #endregion

        #region 取得

        /// <summary>
        /// ラベル情報を取得する
        /// </summary>
        /// <param name="mode">ラベル区分</param>
        /// <param name="id">ラベルID</param>
        /// <returns>ラベル(存在しない場合は空)</returns>
        public IEnumerable<mst_label_def> GetLabel(LabelList.ReportMode mode, int id)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                string repColumns = IsRepLabel(mode)
                    ? " ,A.binder_rep_id, COALESCE(A.auto_creation, 0) AS auto_creation, A.auto_label_name, A.auto_sheet_no, A.auto_cluster_index"
                    : " ,NULL AS binder_rep_id, 0 AS auto_creation, NULL AS auto_label_name, NULL AS auto_sheet_no, NULL AS auto_cluster_index";
                cmd.CommandText = "SELECT A.mst_label_id, A.upper_label_id, A.label_name, A.label_id_path, A.label_name_path, A.label_icon_id"
                    + " ,A.label_back_color, A.label_fore_color, A.label_remarks, A.diplay_number"
                    + " ,A.sys_regist_term, A.sys_regist_user, A.sys_regist_time, A.sys_update_term, A.sys_update_user, A.sys_update_time" + repColumns
                    + " ,RU.user_name AS sys_regist_user_name, UU.user_name AS sys_update_user_name"
                    + " FROM " + GetMstTableName(mode) + " A"
                    + " LEFT JOIN mst_user RU ON RU.user_id = A.sys_regist_user"
                    + " LEFT JOIN mst_user UU ON UU.user_id = A.sys_update_user"
                    + " WHERE A.mst_label_id = :mst_label_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", id));

                var labels = new List<mst_label_def>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var label = new mst_label_def();
                        label.mst_label_id = Convert.ToInt32(dr["mst_label_id"]);
                        label.upper_label_id = dr["upper_label_id"] == DBNull.Value ? Common.PATH_ROOT : Convert.ToInt32(dr["upper_label_id"]);
                        label.label_name = dr["label_name"].ToString();
                        label.label_id_path = dr["label_id_path"].ToString();
                        label.label_name_path = dr["label_name_path"].ToString();
                        label.label_icon_id = dr["label_icon_id"] == DBNull.Value ? Common.LABEL_NOT_ICON : Convert.ToInt32(dr["label_icon_id"]);
                        label.label_back_color = dr["label_back_color"].ToString();
                        label.label_fore_color = dr["label_fore_color"].ToString();
                        label.label_remarks = dr["label_remarks"].ToString();
                        label.diplay_number = dr["diplay_number"] == DBNull.Value ? 0 : Convert.ToInt32(dr["diplay_number"]);
                        label.binder_rep_id = dr["binder_rep_id"] == DBNull.Value ? (int?)null : Convert.ToInt32(dr["binder_rep_id"]);
                        label.IsAutoCreation = Convert.ToInt32(dr["auto_creation"]) == 1;
                        label.auto_label_name = dr["auto_label_name"].ToString();
                        label.auto_sheet_no = dr["auto_sheet_no"] == DBNull.Value ? (int?)null : Convert.ToInt32(dr["auto_sheet_no"]);
                        label.auto_cluster_index = dr["auto_cluster_index"] == DBNull.Value ? (int?)null : Convert.ToInt32(dr["auto_cluster_index"]);
                        label.sys_regist_term = dr["sys_regist_term"].ToString();
                        label.sys_regist_user = dr["sys_regist_user"].ToString();
                        label.sys_regist_user_name = dr["sys_regist_user_name"].ToString();
                        if (dr["sys_regist_time"] != DBNull.Value) label.sys_regist_time = Convert.ToDateTime(dr["sys_regist_time"]);
                        label.sys_update_term = dr["sys_update_term"].ToString();
                        label.sys_update_user = dr["sys_update_user"].ToString();
                        label.sys_update_user_name = dr["sys_update_user_name"].ToString();
                        if (dr["sys_update_time"] != DBNull.Value) label.sys_update_time = Convert.ToDateTime(dr["sys_update_time"]);
                        labels.Add(label);
                    }
                }
                return labels;
            }
        }

        /// <summary>
        /// ラベルのパス(上位からのID経路 "1/5/9")を取得する。新規(未登録)の場合は空文字
        /// </summary>
        public string CreateParentChildString(LabelList.ReportMode mode, int id)
        {
            var label = GetLabel(mode, id).FirstOrDefault();
            return label == null ? string.Empty : label.label_id_path;
        }

        #endregion

        #region 登録・更新・削除

        /// <summary>
        /// ラベル一覧から選択したラベルを基準にラベルを作成する
        /// </summary>
        /// <param name="label">作成するラベル</param>
        /// <param name="mode">ラベル区分</param>
        /// <param name="labelCreateMode">"1":選択ラベルの下の階層に作成 それ以外:選択ラベルと同じ階層に作成</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="selectLabelId">選択ラベルのID(-1:未選択 最上位に作成)</param>
        public void CreateLabel(mst_label_def label, LabelList.ReportMode mode, string labelCreateMode, string userId, int selectLabelId)
        {
            var tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    CreateLabel(cmd, label, mode, labelCreateMode, userId, selectLabelId);
                }
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// 選択したラベルを基準にラベルを作成する(呼び出し元のトランザクション内)
        /// </summary>
        /// <returns>作成したラベルID</returns>
        public int CreateLabel(DbCommand cmd, mst_label_def label, LabelList.ReportMode mode, string labelCreateMode, string userId, int selectLabelId)
        {
            label.upper_label_id = Common.PATH_ROOT;
            if (selectLabelId > 0)
            {
                if (labelCreateMode == "1")
                {
                    label.upper_label_id = selectLabelId;
                }
                else
                {
                    var selected = GetLabel(mode, selectLabelId).FirstOrDefault();
                    if (selected != null) label.upper_label_id = selected.upper_label_id;
                }
            }
            return InsertLabel(cmd, label, mode, userId, DateTime.Now);
        }

        /// <summary>
        /// ラベルを登録する(ラベル作成画面)
        /// </summary>
        public void Insert(LabelEditModel model, string userId)
        {
            var tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                var now = DateTime.Now;
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    int labelId = InsertLabel(cmd, model.mst_label, model.mode, userId, now);
                    SaveLabelRole(cmd, model.mode, labelId, model.mst_label.GroupRole, model.IsRoleNone, userId, now);
                }
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// ラベルを更新する(ラベル編集画面)。上位ラベルか名称が変わった場合は配下のラベルのパスも作り直す。
        /// </summary>
        public void Update(LabelEditModel model, string userId)
        {
            var tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                var now = DateTime.Now;
                var label = model.mst_label;
                string table = GetMstTableName(model.mode);
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();

                    var sql = new StringBuilder();
                    sql.Append("UPDATE " + table + " SET");
                    sql.Append("  upper_label_id = :upper_label_id");
                    sql.Append(" ,label_name = :label_name");
                    sql.Append(" ,label_icon_id = :label_icon_id");
                    sql.Append(" ,label_remarks = :label_remarks");
                    sql.Append(" ,diplay_number = :diplay_number");
                    if (IsRepLabel(model.mode))
                    {
                        sql.Append(" ,auto_creation = :auto_creation");
                        sql.Append(" ,auto_label_name = :auto_label_name");
                        sql.Append(" ,auto_sheet_no = :auto_sheet_no");
                        sql.Append(" ,auto_cluster_index = :auto_cluster_index");
                    }
                    sql.Append(" ,sys_update_term = :sys_update_term");
                    sql.Append(" ,sys_update_user = :sys_update_user");
                    sql.Append(" ,sys_update_time = :sys_update_time");
                    sql.Append(" WHERE mst_label_id = :mst_label_id");
                    cmd.CommandText = sql.ToString();
                    cmd.Parameters.Clear();
                    AddLabelParameters(cmd, label, model.mode);
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
                    cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", label.mst_label_id));
                    cmd.ExecuteNonQuery();

                    // 自ラベルと配下のラベルのパスを作り直す
                    cmd.Parameters.Clear();
                    cmd.CommandText = "SELECT mst_label_id FROM " + table + " WHERE mst_label_id = :mst_label_id OR label_id_path LIKE :label_id_path ORDER BY label_id_path";
                    cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", label.mst_label_id));
                    cmd.Parameters.Add(DbFactory.CreateParameter("label_id_path", "%/" + label.mst_label_id + "/%"));
                    var ids = CommandUtility.GetDataSet(cmd).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
                    cmd.Parameters.Clear();
                    cmd.CommandText = "SELECT mst_label_id FROM " + table + " WHERE label_id_path LIKE :label_id_path";
                    cmd.Parameters.Add(DbFactory.CreateParameter("label_id_path", label.mst_label_id + "/%"));
                    ids.AddRange(CommandUtility.GetDataSet(cmd).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
                    foreach (int id in ids.Distinct())
                    {
                        UpdateLabelPath(cmd, model.mode, id);
                    }

                    SaveLabelRole(cmd, model.mode, label.mst_label_id, label.GroupRole, model.IsRoleNone, userId, now);
                }
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// ラベルを削除する。配下のラベル、ラベルの連携と参照権限も削除する。
        /// </summary>
        public void Delete(LabelList.ReportMode mode, int id)
        {
            var tm = new TransactionManager();
            tm.BeginTransaction(this.cm);
            try
            {
                string table = GetMstTableName(mode);
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.cm.GetConnection();
                    string target = "(SELECT mst_label_id FROM " + table
                        + " WHERE mst_label_id = :mst_label_id OR label_id_path LIKE :child_path OR label_id_path LIKE :child_path2)";
                    Action<string> execute = sql =>
                    {
                        cmd.Parameters.Clear();
                        cmd.CommandText = sql;
                        cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("child_path", id + "/%"));
                        cmd.Parameters.Add(DbFactory.CreateParameter("child_path2", "%/" + id + "/%"));
                        cmd.ExecuteNonQuery();
                    };
                    foreach (string link in GetLinkTableNames(mode))
                    {
                        execute("DELETE FROM " + link + " WHERE mst_label_id IN " + target);
                    }
                    execute("DELETE FROM " + GetRoleTableName(mode) + " WHERE mst_label_id IN " + target);
                    execute("DELETE FROM " + table + " WHERE mst_label_id IN " + target);
                }
                tm.CommitTransaction(this.cm);
            }
            catch (Exception ex)
            {
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }

        /// <summary>
        /// ラベルを1件登録し、パスを設定する
        /// </summary>
        /// <returns>登録したラベルID</returns>
        private int InsertLabel(DbCommand cmd, mst_label_def label, LabelList.ReportMode mode, string userId, DateTime now)
        {
            var sql = new StringBuilder();
            sql.Append("INSERT INTO " + GetMstTableName(mode) + " (");
            sql.Append("  upper_label_id, label_name, label_icon_id, label_remarks, diplay_number");
            if (IsRepLabel(mode)) sql.Append(" ,auto_creation, auto_label_name, auto_sheet_no, auto_cluster_index, binder_rep_id");
            sql.Append(" ,sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time");
            sql.Append(" ) VALUES (");
            sql.Append("  :upper_label_id, :label_name, :label_icon_id, :label_remarks, :diplay_number");
            if (IsRepLabel(mode)) sql.Append(" ,:auto_creation, :auto_label_name, :auto_sheet_no, :auto_cluster_index, :binder_rep_id");
            sql.Append(" ,:sys_update_term, :sys_update_user, :sys_update_time, :sys_update_term, :sys_update_user, :sys_update_time");
            sql.Append(" ) RETURNING mst_label_id");
            cmd.CommandText = sql.ToString();
            cmd.Parameters.Clear();
            AddLabelParameters(cmd, label, mode);
            if (IsRepLabel(mode)) cmd.Parameters.Add(DbFactory.CreateParameter("binder_rep_id", label.binder_rep_id));
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));
            int labelId = Convert.ToInt32(cmd.ExecuteScalar());

            label.mst_label_id = labelId;
            UpdateLabelPath(cmd, mode, labelId);
            return labelId;
        }

        /// <summary>
        /// 登録・更新の共通パラメータ
        /// </summary>
        private void AddLabelParameters(DbCommand cmd, mst_label_def label, LabelList.ReportMode mode)
        {
            // 上位ラベル未指定(PATH_ROOT)は最上位
            object upperId = label.upper_label_id <= Common.PATH_ROOT ? (object)DBNull.Value : label.upper_label_id;
            cmd.Parameters.Add(DbFactory.CreateParameter("upper_label_id", upperId));
            cmd.Parameters.Add(DbFactory.CreateParameter("label_name", label.label_name));
            cmd.Parameters.Add(DbFactory.CreateParameter("label_icon_id", label.label_icon_id));
            cmd.Parameters.Add(DbFactory.CreateParameter("label_remarks", label.label_remarks));
            cmd.Parameters.Add(DbFactory.CreateParameter("diplay_number", label.diplay_number));
            if (IsRepLabel(mode))
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("auto_creation", label.IsAutoCreation ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("auto_label_name", label.IsAutoCreation ? label.auto_label_name : null));
                cmd.Parameters.Add(DbFactory.CreateParameter("auto_sheet_no", label.IsAutoCreation ? label.auto_sheet_no : null));
                cmd.Parameters.Add(DbFactory.CreateParameter("auto_cluster_index", label.IsAutoCreation ? label.auto_cluster_index : null));
            }
        }

        /// <summary>
        /// 上位ラベルをたどってラベルのID経路・名称経路を設定する
        /// </summary>
        private void UpdateLabelPath(DbCommand cmd, LabelList.ReportMode mode, int labelId)
        {
            string idPath = null, namePath = null;
            using (var manager = new LabelManager())
            {
                manager.CreateLabelPath(labelId, cmd, GetLabelTypeKey(mode), ref idPath, ref namePath);
            }
            cmd.Parameters.Clear();
            cmd.CommandText = "UPDATE " + GetMstTableName(mode) + " SET label_id_path = :label_id_path, label_name_path = :label_name_path WHERE mst_label_id = :mst_label_id";
            cmd.Parameters.Add(DbFactory.CreateParameter("label_id_path", idPath));
            cmd.Parameters.Add(DbFactory.CreateParameter("label_name_path", namePath));
            cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region 参照権限

        /// <summary>
        /// ラベルの参照権限を保存する。権限なし(全員参照可)の場合は行を作らない。
        /// </summary>
        private void SaveLabelRole(DbCommand cmd, LabelList.ReportMode mode, int labelId, List<mst_group> groupList, bool isRoleNone, string userId, DateTime now)
        {
            string table = GetRoleTableName(mode);
            cmd.Parameters.Clear();
            cmd.CommandText = "DELETE FROM " + table + " WHERE mst_label_id = :mst_label_id";
            cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
            cmd.ExecuteNonQuery();

            if (isRoleNone || groupList == null) return;

            cmd.CommandText = "INSERT INTO " + table + " (mst_label_id, group_id, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " VALUES (:mst_label_id, :group_id, :term, :user_id, :now, :term, :user_id, :now)";
            foreach (var group in groupList.Where(g => g.IsReferRole))
            {
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
                cmd.Parameters.Add(DbFactory.CreateParameter("group_id", group.group_id));
                cmd.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("now", now));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 参照権限の取得SQL({0}:権限テーブル {1}:項目 {2}:絞り込み {3}:並び順・ページ)。
        /// 権限の行が無いラベルは全グループが参照可。
        /// </summary>
        private static string BuildLabelRoleQuery()
        {
            var sql = new StringBuilder();
            sql.Append(" SELECT {1}");
            sql.Append(" FROM mst_group mst LEFT JOIN (");
            sql.Append("     SELECT grp.group_id FROM mst_group grp");
            sql.Append("      WHERE (NOT EXISTS (SELECT 1 FROM {0} rl WHERE rl.mst_label_id = :mst_label_id)");
            sql.Append("             OR EXISTS (SELECT 1 FROM {0} rl WHERE rl.mst_label_id = :mst_label_id AND rl.group_id = grp.group_id))");
            sql.Append("        AND grp.group_id <> -999");
            sql.Append("   ) role ON mst.group_id = role.group_id");
            sql.Append(" WHERE mst.group_id <> -999");
            sql.Append(" {2}");
            sql.Append(" {3}");
            return sql.ToString();
        }

        private const string ROLE_FIELDS = " mst.group_id, mst.group_name, mst.group_id_path, mst.group_name_path, CASE WHEN role.group_id IS NULL THEN 0 ELSE 1 END AS label_role";

        private static List<mst_group> ToGroupList(DataTable dt)
        {
            var groups = new List<mst_group>();
            foreach (DataRow dr in dt.Rows)
            {
                groups.Add(new mst_group
                {
                    group_id = Convert.ToInt32(dr["group_id"]),
                    group_name = dr["group_name"].ToString(),
                    group_id_path = dr["group_id_path"].ToString(),
                    group_name_path = dr["group_name_path"].ToString(),
                    IsReferRole = dr["label_role"].ToString() != "0",
                });
            }
            return groups;
        }

        /// <summary>
        /// ラベルの参照権限(全グループ)を取得する
        /// </summary>
        public List<mst_group> GetLabelRole(LabelList.ReportMode mode, int id)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                cmd.CommandText = string.Format(BuildLabelRoleQuery(), GetRoleTableName(mode), ROLE_FIELDS, string.Empty, " ORDER BY mst.group_name_path, mst.group_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", id));
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    return ToGroupList(dt);
                }
            }
        }

        /// <summary>
        /// ラベルの参照権限を1ページ分取得する
        /// </summary>
        public PaginatedList<mst_group> GetLabelRolePage(LabelList.ReportMode mode, int id, PageIndexModel pageData, GropuSearchModel groupSearchData)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                string whereGroup = string.Empty;
                if (groupSearchData != null && groupSearchData.GroupId != null)
                {
                    whereGroup += " AND mst.group_id = :group_id";
                    cmd.Parameters.Add(DbFactory.CreateParameter("group_id", groupSearchData.GroupId));
                }
                if (groupSearchData != null && !string.IsNullOrWhiteSpace(groupSearchData.GroupName))
                {
                    whereGroup += " AND mst.group_name_path ILIKE :group_name";
                    cmd.Parameters.Add(DbFactory.CreateParameter("group_name", Wellarix.BrilaTra.Util.ConMasUtility.EscapeLikeString(groupSearchData.GroupName, false)));
                }
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", id));

                string sql = BuildLabelRoleQuery();
                cmd.CommandText = string.Format(sql, GetRoleTableName(mode), " COUNT(1) AS RECORD_COUNT", whereGroup, string.Empty);
                int recordCount = Convert.ToInt32(CommandUtility.GetDataSet(cmd).Tables[0].Rows[0][0]);

                var groups = new PaginatedList<mst_group>(recordCount, pageData.PageIndex, pageData.PageSize);
                cmd.CommandText = string.Format(sql, GetRoleTableName(mode), ROLE_FIELDS, whereGroup
                    , " ORDER BY mst.group_name_path, mst.group_id OFFSET " + groups.FromIndex + " LIMIT " + groups.ToIndex);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    groups.SetDataSource(ToGroupList(dt).AsQueryable());
                }
                return groups;
            }
        }

        /// <summary>
        /// ラベルに参照権限が無い(全員参照可)か
        /// </summary>
        public bool IsLabelRoleNone(int id, LabelList.ReportMode mode)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                cmd.CommandText = "SELECT COUNT(1) FROM " + GetRoleTableName(mode) + " WHERE mst_label_id = :mst_label_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", id));
                return Convert.ToInt32(CommandUtility.GetDataSet(cmd).Tables[0].Rows[0][0]) == 0;
            }
        }

        #endregion

        #region 入力チェック

        /// <summary>
        /// 上位ラベルに自ラベルか配下のラベルを指定していないか
        /// </summary>
        public bool IsValidParentChildRelated(LabelEditModel model, ModelStateDictionary modelState)
        {
            var label = model.mst_label;
            if (label.upper_label_id <= Common.PATH_ROOT) return true;

            var upper = GetLabel(model.mode, label.upper_label_id).FirstOrDefault();
            if (upper == null
                || upper.label_id_path.Split(Common.PATH_SEPARATE.ToCharArray()).Contains(label.mst_label_id.ToString()))
            {
                modelState.AddModelError("mst_label.upper_label_id", string.Format(IRResource.MSG_INVALID, IRResource.upper_label_id, upper == null ? label.upper_label_id.ToString() : upper.label_name_path));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 自動ラベルにクラスター値を差し込む場合、入力データ[No]とクラスタ表示順が数値で指定されているか
        /// </summary>
        public bool IsValidSheetNoAndClusterIndex(LabelEditModel model, ModelStateDictionary modelState)
        {
            var label = model.mst_label;
            if (!label.IsAutoCreation || string.IsNullOrEmpty(label.auto_label_name)) return true;
            if (!label.auto_label_name.Contains("{report:clusterValue}") && !label.auto_label_name.Contains("{report:clusterDisplayValue}")) return true;

            if (label.auto_sheet_no == null || label.auto_sheet_no < 1 || label.auto_cluster_index == null || label.auto_cluster_index < 1)
            {
                modelState.AddModelError("mst_label.auto_sheet_no", IRResource.AutoLabelErrorSheetNoOrClusterIndexIsNotNumber);
                return false;
            }
            return true;
        }

        #endregion
    }
}

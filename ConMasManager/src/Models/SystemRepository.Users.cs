using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー・端末の検索・更新
    /// </summary>
    public partial class SystemRepository
    {
        /// <summary>
        /// 画面の接続(まだ開いていなければ開く)
        /// </summary>
        private DbConnection OpenConnection()
        {
            if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
            return this.cm.GetConnection();
        }

        #region USER

        /// <summary>
        /// ユーザーID・ユーザー名で検索(部分一致)
        /// </summary>
        public List<mst_user> SearchUser(SearchUserModel model)
        {
            SystemUserIndexModel where = new SystemUserIndexModel { searchId = model.searchId, searchName = model.searchName };
            return SelectUser(null, where);
        }

        /// <summary>
        /// ユーザーの全グループ(所属は chk = true)
        /// </summary>
        public List<UserGroup> SelectUserAllGroup(string userId)
        {
            return SelectUserGroup(false, userId);
        }

        /// <summary>
        /// ユーザーを登録する(所属グループも)
        /// </summary>
        public void InsertUser(SystemUserCreateModel model, string userId)
        {
            using (DbTransaction tran = OpenConnection().BeginTransaction())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    mst_user user = model.mst_user;
                    string password = ConMasUtility.GetUserPassEncryption(command, user.user_id, user.password);
                    command.Parameters.Clear();
                    command.CommandText = "INSERT INTO mst_user (user_id, password, user_name, e_mail, approval_sign, use_start_time, use_end_time,"
                        + " amivoice_enable, workflow_enable, irfd_enable, irchat_enable, identification_code, meid_upn, meid_oid, password_change_time,"
                        + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                        + " VALUES (:user_id, :password, :user_name, :e_mail, :approval_sign, :use_start_time, :use_end_time,"
                        + " :amivoice_enable, :workflow_enable, :irfd_enable, :irchat_enable, :identification_code, :meid_upn, :meid_oid, now(),"
                        + " :term, :login_user, now(), :term, :login_user, now())";
                    AddUserParameters(command, user, userId);
                    command.Parameters.Add(DbFactory.CreateParameter("password", password));
                    command.Parameters.Add(DbFactory.CreateParameter("identification_code", user.IdentificationCode));
                    command.ExecuteNonQuery();

                    SaveUserGroups(command, user.user_id, model.userGroups, userId);
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// ユーザーを更新する(新しいパスワード・本人確認コードは入力があるときだけ、所属グループも)
        /// </summary>
        public void UpdateUser(SystemUserEditModel model, string userId)
        {
            using (DbTransaction tran = OpenConnection().BeginTransaction())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    mst_user user = model.mst_user;
                    StringBuilder set = new StringBuilder();
                    if (!string.IsNullOrEmpty(model.new_password))
                    {
                        string password = ConMasUtility.GetUserPassEncryption(command, user.user_id, model.new_password);
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("password", password));
                        set.Append(", password = :password, password_change_time = now()");
                    }
                    if (!string.IsNullOrEmpty(model.NewIdentificationCode))
                    {
                        command.Parameters.Add(DbFactory.CreateParameter("identification_code", model.NewIdentificationCode));
                        set.Append(", identification_code = :identification_code");
                    }
                    if (model.IsClearImage) user.approval_sign = null;
                    command.CommandText = "UPDATE mst_user SET user_name = :user_name, e_mail = :e_mail, approval_sign = :approval_sign,"
                        + " use_start_time = :use_start_time, use_end_time = :use_end_time, amivoice_enable = :amivoice_enable,"
                        + " workflow_enable = :workflow_enable, irfd_enable = :irfd_enable, irchat_enable = :irchat_enable,"
                        + " meid_upn = :meid_upn, meid_oid = :meid_oid" + set
                        + ", sys_update_term = :term, sys_update_user = :login_user, sys_update_time = now() WHERE user_id = :user_id";
                    AddUserParameters(command, user, userId);
                    command.ExecuteNonQuery();

                    SaveUserGroups(command, user.user_id, model.userGroups, userId);
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        private void AddUserParameters(DbCommand command, mst_user user, string userId)
        {
            command.Parameters.Add(DbFactory.CreateParameter("user_id", user.user_id.Trim()));
            command.Parameters.Add(DbFactory.CreateParameter("user_name", user.user_name));
            command.Parameters.Add(DbFactory.CreateParameter("e_mail", user.e_mail));
            command.Parameters.Add(DbFactory.CreateParameter("approval_sign", user.approval_sign));
            command.Parameters.Add(DbFactory.CreateParameter("use_start_time", user.use_start_time));
            command.Parameters.Add(DbFactory.CreateParameter("use_end_time", user.use_end_time));
            command.Parameters.Add(DbFactory.CreateParameter("amivoice_enable", user.IsAmiVoiceEnable ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("workflow_enable", user.IsWorkFlowEnable ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("irfd_enable", user.FreeDrawEnable ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("irchat_enable", user.IrchatEnable ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("meid_upn", user.MeIdUpn));
            command.Parameters.Add(DbFactory.CreateParameter("meid_oid", user.MeIdOid));
            command.Parameters.Add(DbFactory.CreateParameter("term", System.Environment.MachineName));
            command.Parameters.Add(DbFactory.CreateParameter("login_user", userId));
        }

        /// <summary>
        /// 所属グループ(チェックされたグループ)を保存し直す
        /// </summary>
        private void SaveUserGroups(DbCommand command, string targetUserId, List<UserGroup> groups, string userId)
        {
            if (groups == null) return;
            foreach (UserGroup group in groups)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("group_id", group.group_id));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", targetUserId.Trim()));
                command.CommandText = "DELETE FROM mst_group_affiation WHERE group_id = :group_id AND user_id = :user_id";
                command.ExecuteNonQuery();
                if (!group.chk) continue;
                command.CommandText = "INSERT INTO mst_group_affiation (group_id, user_id, use_start_time, use_end_time, group_admin,"
                    + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:group_id, :user_id, :use_start_time, :use_end_time, :group_admin, :term, :login_user, now(), :term, :login_user, now())";
                command.Parameters.Add(DbFactory.CreateParameter("use_start_time", group.use_start_time));
                command.Parameters.Add(DbFactory.CreateParameter("use_end_time", group.use_end_time));
                command.Parameters.Add(DbFactory.CreateParameter("group_admin", group.group_admin ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("term", System.Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("login_user", userId));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// グループ編集のユーザー選択一覧(1ページ分、所属は chk = true)。
        /// enable(制限モード)のときはシステム管理権限を持たないグループのユーザーに限る
        /// </summary>
        public PaginatedList<GroupUser> SelectGroupUserList(SystemGroupEditModel model, bool enable)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                string where = " WHERE mst.user_id <> :admin_id" + (enable ? GetWhereNoneSystemManagerUser() : string.Empty);
                command.Parameters.Add(DbFactory.CreateParameter("admin_id", ConMasUtility.GetConmasAdminUserId()));
                command.Parameters.Add(DbFactory.CreateParameter("group_id", model.mst_group == null ? -1 : model.mst_group.group_id));
                string from = " FROM mst_user mst LEFT JOIN mst_group_affiation A ON A.user_id = mst.user_id AND A.group_id = :group_id";

                command.CommandText = "SELECT COUNT(*)" + from + where;
                int totalCount = Convert.ToInt32(command.ExecuteScalar());
                PageIndexModel page = model.PageData ?? new PageIndexModel();
                int pageSize = page.PageSize != 0 ? page.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                PaginatedList<GroupUser> list = new PaginatedList<GroupUser>(totalCount, page.PageIndex, pageSize);

                command.CommandText = "SELECT mst.user_id, mst.user_name, mst.e_mail, A.group_id AS chk_group, A.group_admin, A.use_start_time, A.use_end_time"
                    + from + where + " ORDER BY mst.user_id OFFSET " + list.FromIndex + " LIMIT " + list.ToIndex;
                List<GroupUser> users = new List<GroupUser>();
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        users.Add(new GroupUser
                        {
                            user_id = dr["user_id"].ToString(),
                            user_name = dr["user_name"].ToString(),
                            e_mail = dr["e_mail"].ToString(),
                            group_id = model.mst_group == null ? 0 : model.mst_group.group_id,
                            chk = dr["chk_group"] != DBNull.Value,
                            group_admin = dr["group_admin"].ToString() == "1",
                            use_start_time = dr["use_start_time"] == DBNull.Value ? (DateTime?)null : (DateTime)dr["use_start_time"],
                            use_end_time = dr["use_end_time"] == DBNull.Value ? (DateTime?)null : (DateTime)dr["use_end_time"],
                        });
                    }
                }
                list.SetDataSource(users.AsQueryable());
                return list;
            }
        }

        #endregion USER

        #region TERMINAL

        private const string TERM_SELECT = "SELECT term_id, term_type, physical_id, term_name, term_remarks, approver, approver_name, approver_date,"
            + " applicant, applicant_name, applicant_date, applicant_comment, COALESCE(use_biometrics, 0) AS use_biometrics,"
            + " COALESCE(use_scandit, 0) AS use_scandit, COALESCE(use_edgeocr, 0) AS use_edgeocr, mobileiron_user_id, deleted,"
            + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time FROM mst_terminal";

        private List<mst_terminal> SetTermList(DbCommand command)
        {
            List<mst_terminal> terms = new List<mst_terminal>();
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow dr in dt.Rows)
                {
                    terms.Add(new mst_terminal
                    {
                        term_id = Convert.ToInt32(dr["term_id"]),
                        term_type = dr["term_type"].ToString(),
                        term_type_name = dr["term_type"].ToString(),
                        physical_id = dr["physical_id"].ToString(),
                        term_name = dr["term_name"].ToString(),
                        term_remarks = dr["term_remarks"].ToString(),
                        approver = dr["approver"].ToString(),
                        approver_name = dr["approver_name"].ToString(),
                        approver_date = dr["approver_date"] == DBNull.Value ? (DateTime?)null : (DateTime)dr["approver_date"],
                        applicant = dr["applicant"].ToString(),
                        applicant_name = dr["applicant_name"].ToString(),
                        applicant_date = dr["applicant_date"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["applicant_date"],
                        applicant_comment = dr["applicant_comment"].ToString(),
                        UseBiometrics = Convert.ToInt32(dr["use_biometrics"]),
                        UseScandit = dr["use_scandit"].ToString() == "1",
                        UseEdgeOCR = dr["use_edgeocr"].ToString() == "1",
                        MobileIronUserId = dr["mobileiron_user_id"].ToString(),
                        deleted = dr["deleted"].ToString() == "1",
                        sys_regist_term = dr["sys_regist_term"].ToString(),
                        sys_regist_user = dr["sys_regist_user"].ToString(),
                        sys_regist_time = dr["sys_regist_time"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["sys_regist_time"],
                        sys_update_term = dr["sys_update_term"].ToString(),
                        sys_update_user = dr["sys_update_user"].ToString(),
                        sys_update_time = dr["sys_update_time"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["sys_update_time"],
                    });
                }
            }
            return terms;
        }

        /// <summary>
        /// 端末を1件取得(削除済みは除く)
        /// </summary>
        public List<mst_terminal> SelectTerm(int termId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = TERM_SELECT + " WHERE deleted = 0 AND term_id = :term_id";
                command.Parameters.Add(DbFactory.CreateParameter("term_id", termId));
                return SetTermList(command);
            }
        }

        /// <summary>
        /// 端末を取得(指定した端末IDのもの)
        /// </summary>
        public PaginatedList<mst_terminal> GetTerminals(List<int> termIds)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                List<int> ids = termIds ?? new List<int>();
                command.CommandText = TERM_SELECT + " WHERE deleted = 0 AND term_id IN (" + (ids.Any() ? string.Join(",", ids) : "-1") + ") ORDER BY term_id";
                List<mst_terminal> terms = SetTermList(command);
                return new PaginatedList<mst_terminal>(terms.AsQueryable(), 0, Math.Max(terms.Count, 1));
            }
        }

        /// <summary>
        /// 承認済み端末の件数(ライセンス数と比べる)
        /// </summary>
        public int SelectTermCount(string termType)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "SELECT COUNT(*) FROM mst_terminal WHERE deleted = 0 AND COALESCE(approver, '') <> '' AND term_type = :term_type";
                command.Parameters.Add(DbFactory.CreateParameter("term_type", termType));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 端末一覧(検索条件・1ページ分)
        /// </summary>
        public PaginatedList<mst_terminal> SelectTermList(SystemTermIndexModel model, string locale)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                StringBuilder where = new StringBuilder(" WHERE deleted = 0 AND term_type <> 'Manager'");
                Action<string, string, object> add = (condition, name, value) =>
                {
                    where.Append(condition);
                    command.Parameters.Add(DbFactory.CreateParameter(name, value));
                };
                if (!string.IsNullOrEmpty(model.term_type)) add(" AND term_type = :term_type", "term_type", model.term_type);
                if (model.approver == "1") where.Append(" AND COALESCE(approver, '') <> ''");
                if (model.approver == "0") where.Append(" AND COALESCE(approver, '') = ''");
                if (model.SearchTermId.HasValue) add(" AND term_id = :term_id", "term_id", model.SearchTermId.Value);
                if (!string.IsNullOrEmpty(model.SearchPhysicalId)) add(" AND physical_id LIKE :physical_id", "physical_id", "%" + model.SearchPhysicalId + "%");
                if (!string.IsNullOrEmpty(model.SearchTermName)) add(" AND term_name LIKE :term_name", "term_name", "%" + model.SearchTermName + "%");
                if (!string.IsNullOrEmpty(model.SearchTermRemarks)) add(" AND term_remarks LIKE :term_remarks", "term_remarks", "%" + model.SearchTermRemarks + "%");
                if (!string.IsNullOrEmpty(model.SearchAppricantName)) add(" AND applicant_name LIKE :applicant_name", "applicant_name", "%" + model.SearchAppricantName + "%");
                if (!string.IsNullOrEmpty(model.SearchAppricantComment)) add(" AND applicant_comment LIKE :applicant_comment", "applicant_comment", "%" + model.SearchAppricantComment + "%");
                if (!string.IsNullOrEmpty(model.SearchApproverName)) add(" AND approver_name LIKE :approver_name", "approver_name", "%" + model.SearchApproverName + "%");
                if (model.SearchAppricantDateFrom.HasValue) add(" AND applicant_date >= :applicant_from", "applicant_from", model.SearchAppricantDateFrom.Value.Date);
                if (model.SearchAppricantDateTo.HasValue) add(" AND applicant_date < :applicant_to", "applicant_to", model.SearchAppricantDateTo.Value.Date.AddDays(1));
                if (model.SearchApproverDateFrom.HasValue) add(" AND approver_date >= :approver_from", "approver_from", model.SearchApproverDateFrom.Value.Date);
                if (model.SearchApproverDateTo.HasValue) add(" AND approver_date < :approver_to", "approver_to", model.SearchApproverDateTo.Value.Date.AddDays(1));
                if (!string.IsNullOrEmpty(model.SearchUseBiometrics)) add(" AND COALESCE(use_biometrics, 0) = :use_biometrics", "use_biometrics", int.Parse(model.SearchUseBiometrics));
                if (!string.IsNullOrEmpty(model.SearchUseScandit)) add(" AND COALESCE(use_scandit, 0) = :use_scandit", "use_scandit", int.Parse(model.SearchUseScandit));
                if (!string.IsNullOrEmpty(model.SearchUseEdgeOCR)) add(" AND COALESCE(use_edgeocr, 0) = :use_edgeocr", "use_edgeocr", int.Parse(model.SearchUseEdgeOCR));

                command.CommandText = "SELECT COUNT(*) FROM mst_terminal" + where;
                int totalCount = Convert.ToInt32(command.ExecuteScalar());
                int pageSize = model.pageSize != 0 ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                PaginatedList<mst_terminal> list = new PaginatedList<mst_terminal>(totalCount, model.pageIndex, pageSize);
                command.CommandText = TERM_SELECT + where + " ORDER BY term_id OFFSET " + list.FromIndex + " LIMIT " + list.ToIndex;
                list.SetDataSource(SetTermList(command).AsQueryable());
                return list;
            }
        }

        /// <summary>
        /// 端末を登録する(承認するときは承認者も)
        /// </summary>
        public void InsertTerm(SystemTermEditModel model, string userId, ref long termId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                mst_terminal term = model.mst_terminal;
                command.CommandText = "INSERT INTO mst_terminal (term_type, physical_id, term_name, term_remarks, applicant, applicant_name, applicant_date,"
                    + " applicant_comment, approver, approver_name, approver_date, use_scandit, use_edgeocr, mobileiron_user_id, mobileiron_password, deleted,"
                    + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:term_type, :physical_id, :term_name, :term_remarks, :applicant, :applicant_name, :applicant_date, :applicant_comment,"
                    + (model.approver ? " :approver, :approver_name, now()," : " NULL, NULL, NULL,")
                    + " :use_scandit, :use_edgeocr, :mobileiron_user_id, :mobileiron_password, 0, :term, :login_user, now(), :term, :login_user, now()) RETURNING term_id";
                AddTermParameters(command, model, userId);
                command.Parameters.Add(DbFactory.CreateParameter("term_type", string.IsNullOrEmpty(model.term_type) ? term.term_type : model.term_type));
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", term.physical_id));
                command.Parameters.Add(DbFactory.CreateParameter("applicant", term.applicant));
                command.Parameters.Add(DbFactory.CreateParameter("applicant_name", term.applicant_name));
                command.Parameters.Add(DbFactory.CreateParameter("applicant_date", term.applicant_date == DateTime.MinValue ? DateTime.Now : term.applicant_date));
                command.Parameters.Add(DbFactory.CreateParameter("applicant_comment", term.applicant_comment));
                termId = Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 端末を更新する(未承認の端末を承認するときは承認者も)
        /// </summary>
        public void UpdateTerm(SystemTermEditModel model, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                mst_terminal term = model.mst_terminal;
                string password = string.IsNullOrEmpty(term.MobileIronUserPassword) ? string.Empty : ", mobileiron_password = :mobileiron_password";
                command.CommandText = "UPDATE mst_terminal SET term_name = :term_name, term_remarks = :term_remarks, use_scandit = :use_scandit,"
                    + " use_edgeocr = :use_edgeocr, mobileiron_user_id = :mobileiron_user_id" + password
                    + (model.approver && string.IsNullOrEmpty(term.approver)
                        ? ", approver = :approver, approver_name = :approver_name, approver_date = now()" : string.Empty)
                    + ", sys_update_term = :term, sys_update_user = :login_user, sys_update_time = now() WHERE term_id = :term_id";
                AddTermParameters(command, model, userId);
                command.Parameters.Add(DbFactory.CreateParameter("term_id", term.term_id));
                command.ExecuteNonQuery();
            }
        }

        private void AddTermParameters(DbCommand command, SystemTermEditModel model, string userId)
        {
            mst_terminal term = model.mst_terminal;
            command.Parameters.Add(DbFactory.CreateParameter("term_name", term.term_name));
            command.Parameters.Add(DbFactory.CreateParameter("term_remarks", term.term_remarks));
            command.Parameters.Add(DbFactory.CreateParameter("use_scandit", term.UseScandit ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("use_edgeocr", term.UseEdgeOCR ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("mobileiron_user_id", term.MobileIronUserId));
            command.Parameters.Add(DbFactory.CreateParameter("mobileiron_password", term.MobileIronUserPassword));
            command.Parameters.Add(DbFactory.CreateParameter("approver", userId));
            command.Parameters.Add(DbFactory.CreateParameter("approver_name", Common.GetUserName(userId)));
            command.Parameters.Add(DbFactory.CreateParameter("term", System.Environment.MachineName));
            command.Parameters.Add(DbFactory.CreateParameter("login_user", userId));
        }

        /// <summary>
        /// 端末を削除する(削除フラグ)
        /// </summary>
        public void DeleteTerm(int termId)
        {
            DeleteTerms(new List<mst_terminal> { new mst_terminal { term_id = termId } });
        }

        /// <summary>
        /// 端末をまとめて削除する(削除フラグ)
        /// </summary>
        public void DeleteTerms(List<mst_terminal> terms)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "UPDATE mst_terminal SET deleted = 1, sys_update_time = now() WHERE term_id = :term_id";
                DbParameter id = DbFactory.CreateParameter("term_id", 0);
                command.Parameters.Add(id);
                foreach (mst_terminal term in terms)
                {
                    id.Value = term.term_id;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 未承認の端末をまとめて承認する
        /// </summary>
        public void ApproveTerm(List<mst_terminal> terms, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "UPDATE mst_terminal SET approver = :approver, approver_name = :approver_name, approver_date = now(),"
                    + " sys_update_user = :approver, sys_update_time = now() WHERE term_id = :term_id AND COALESCE(approver, '') = ''";
                command.Parameters.Add(DbFactory.CreateParameter("approver", userId));
                command.Parameters.Add(DbFactory.CreateParameter("approver_name", Common.GetUserName(userId)));
                DbParameter id = DbFactory.CreateParameter("term_id", 0);
                command.Parameters.Add(id);
                foreach (mst_terminal term in terms)
                {
                    id.Value = term.term_id;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 端末の種類(use_scandit / use_edgeocr)を使う承認済み端末の件数。exceptTermId の端末は数えない
        /// </summary>
        private int CountTermsUsing(string column, int? exceptTermId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "SELECT COUNT(*) FROM mst_terminal WHERE deleted = 0 AND COALESCE(" + column + ", 0) = 1"
                    + (exceptTermId.HasValue ? " AND term_id <> :term_id" : string.Empty);
                if (exceptTermId.HasValue) command.Parameters.Add(DbFactory.CreateParameter("term_id", exceptTermId.Value));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// バーコード(Scandit)を使う端末の件数
        /// </summary>
        public int GetScanditTerminalUseCount(int? exceptTermId = null)
        {
            return CountTermsUsing("use_scandit", exceptTermId);
        }

        /// <summary>
        /// この端末でもバーコード(Scandit)を使えるか(ライセンス数以内)。count はライセンス数
        /// </summary>
        public bool IsValidScanditLicense(int termId, out int count)
        {
            count = Common.GetLicense(Common.License.Scandit);
            return GetScanditTerminalUseCount(termId) < count;
        }

        /// <summary>
        /// EdgeOCR を使う端末の件数
        /// </summary>
        public int GetEdgeOCRTerminalUseCount()
        {
            return CountTermsUsing("use_edgeocr", null);
        }

        /// <summary>
        /// EdgeOCR を使う端末ID
        /// </summary>
        public List<int> GetTerminalIdsUseEdgeOCR()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "SELECT term_id FROM mst_terminal WHERE deleted = 0 AND COALESCE(use_edgeocr, 0) = 1 ORDER BY term_id";
                return CommandUtility.GetDataSet(command).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
            }
        }

        /// <summary>
        /// 承認済み端末の端末ID → 物理ID(端末種類で絞る)
        /// </summary>
        public Dictionary<int, string> GetTerminalIdsForValidation(string termType)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = OpenConnection();
                command.CommandText = "SELECT term_id, physical_id FROM mst_terminal WHERE deleted = 0 AND COALESCE(approver, '') <> '' AND term_type = :term_type";
                command.Parameters.Add(DbFactory.CreateParameter("term_type", termType));
                return CommandUtility.GetDataSet(command).Tables[0].Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r[0]), r => r[1].ToString());
            }
        }

        #endregion TERMINAL
    }
}

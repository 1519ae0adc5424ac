/*
 * InsertGroup registers one new staff group and its members as a single unit of work. It draws a
 * new GROUP_ID from a sequence, hands it back through the ref parameter, and builds the ID and
 * name paths from the parent row found by SelectGroup. It then inserts the MST_GROUP row, with
 * every role flag written as 1 or 0, and calls SyncDefRole for non-root groups. Finally it inserts
 * one MST_GROUP_AFFIATION row for each checked GroupUser. ReplaceGroupName cleans the name before
 * it is used, so GROUP_NAME and the end of GROUP_NAME_PATH hold the same text. Any exception
 * aborts the transaction and is rethrown to the caller.
 */
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    public partial class SystemRepository
    {
        /// <summary>
        /// 職員グループ登録を行う。
        /// </summary>
        public void InsertGroup(SystemGroupEditModel model
                            , string userId
                            , ref long groupId
                            , List<GroupUser> groupUsers)
        {
            // The transaction is opened before any statement runs, so the sequence read, the group
            // insert, the SyncDefRole call and the membership inserts all sit between
            // BeginTransaction and the single CommitTransaction or AbortTransaction at the end.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                // One command object is reused for every statement in this method: the NEXTVAL
                // query, the group insert and each membership insert. Its CommandText and
                // Parameters are replaced before each use.
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = cm.GetConnection();

                // mst is the same object as model.mst_group, so the name change made to mst a few
                // lines below is also seen by the caller's model.
                mst_group mst = model.mst_group;

                string nowDateTimeSql = Common.GetNowSqlYYYYMMDDHHMISS(cm);
                // A single application-side timestamp is taken once and written to the
                // registration and update time columns of the group row and of every membership
                // row, so all rows from one call carry the identical time.
                DateTime nowDate = DateTime.Now;
                //主キーの払出し
                cmd.CommandText = "SELECT NEXTVAL('MST_GROUP_GROUP_ID_SEQ')";
                // The first cell of the first row of the NEXTVAL result is parsed as the new key.
                // groupId is a ref parameter, so the caller sees this value as soon as it is
                // assigned, even if a later step throws and the transaction is aborted.
                groupId = long.Parse(CommandUtility.GetDataSet(cmd).Tables[0].Rows[0][0].ToString());
                // Both prefixes stay empty for a root group, so its paths end up being just its
                // own ID and its own name.
                string parentIdPath = string.Empty;
                string parentNamePath = string.Empty;

                mst.group_name = ReplaceGroupName(mst.group_name);

                //親グループがあるならパスを計算
                if (model.mst_group.upper_group_id != Common.PATH_ROOT)
                {
                    //指定した職員グループへのパス算出
                    var parent = SelectGroup(model.mst_group.upper_group_id, false).First();
                    // First() throws if SelectGroup returns no row, so an upper_group_id that
                    // matches no group ends in the catch block and an abort. The separator is
                    // added here, so the new ID or name is appended directly below. Example:
                    // parent ID path P and new ID 42 give P + separator + "42"; a root group gets
                    // "42".
                    parentIdPath = parent.group_id_path + Common.PATH_SEPARATE;
                    parentNamePath = parent.group_name_path + Common.PATH_SEPARATE;
                }

                // Column names and value placeholders are listed in the same order and must stay
                // paired one to one. Each colon-prefixed placeholder must match the name of a
                // parameter added below, or the insert fails.
                StringBuilder sb = new StringBuilder();
                sb.Append("INSERT INTO MST_GROUP");
                sb.Append(" (");
                sb.Append("  GROUP_ID");
                sb.Append(" ,GROUP_NAME");
                sb.Append(" ,UPPER_GROUP_ID");
                sb.Append(" ,GROUP_ID_PATH");
                sb.Append(" ,GROUP_NAME_PATH");
                sb.Append(" ,ROLE_MST_READ");
                sb.Append(" ,ROLE_MST_CREATE");
                sb.Append(" ,ROLE_MST_UPDATE");
                sb.Append(" ,ROLE_MST_DELETE");
                sb.Append(" ,role_mst_user_read");
                sb.Append(" ,role_mst_user_create");
                sb.Append(" ,role_mst_user_update");
                sb.Append(" ,role_mst_user_delete");
                sb.Append(" ,role_mst_terminal_read");
                sb.Append(" ,role_mst_terminal_update");
                sb.Append(" ,role_mst_terminal_delete");
                sb.Append(" ,role_mst_system_read");
                sb.Append(" ,role_mst_system_create");
                sb.Append(" ,role_mst_system_update");
                sb.Append(" ,role_mst_system_delete");
                sb.Append(" ,role_mst_data_read");
                sb.Append(" ,role_mst_data_create");
                sb.Append(" ,role_mst_data_update");
                sb.Append(" ,role_mst_data_delete");
                sb.Append(" ,role_def_read_manager");
                sb.Append(" ,role_def_update_manager");
                sb.Append(" ,role_def_delete_manager");
                sb.Append(" ,role_rep_read_manager");
                sb.Append(" ,role_rep_update_manager");
                sb.Append(" ,role_rep_delete_manager");
                sb.Append(" ,role_rep_super_manager");
                sb.Append(" ,role_data_output");
                sb.Append(" ,role_auto_generate");
                sb.Append(" ,role_label_read_manager");
                sb.Append(" ,role_label_create_manager");
                sb.Append(" ,role_label_update_manager");
                sb.Append(" ,role_label_delete_manager");
                sb.Append(" ,ROLE_library_READ");
                sb.Append(" ,ROLE_library_CREATE");
                sb.Append(" ,ROLE_library_UPDATE");
                sb.Append(" ,ROLE_library_DELETE");
                sb.Append(" ,ROLE_schedule_READ");
                sb.Append(" ,ROLE_schedule_CREATE");
                sb.Append(" ,ROLE_schedule_UPDATE");
                sb.Append(" ,ROLE_schedule_DELETE");
                sb.Append(" ,ROLE_custom_table_read");
                sb.Append(" ,ROLE_custom_table_update");
                sb.Append(" ,ROLE_custom_menu_read");
                sb.Append(" ,ROLE_custom_menu_update");
                sb.Append(" ,role_binder_read");
                sb.Append(" ,role_binder_update");
                sb.Append(" ,role_binder_delete");
                sb.Append(" ,role_api_execute");
                sb.Append(" ,role_def_approve");
                sb.Append(" ,ROLE_DEF_READ");
                sb.Append(" ,ROLE_DEF_CREATE");
                sb.Append(" ,ROLE_DEF_UPDATE");
                sb.Append(" ,ROLE_DEF_DELETE");
                sb.Append(" ,ROLE_REP_READ");
                sb.Append(" ,ROLE_REP_CREATE");
                sb.Append(" ,ROLE_REP_UPDATE");
                sb.Append(" ,ROLE_REP_DELETE");
                sb.Append(" ,role_irfd_read");
                sb.Append(" ,role_irfd_update");
                sb.Append(" ,GROUP_REMARKS");
                sb.Append(" ,irfd_template_id");
                sb.Append(" ,DELETED");
                sb.Append(" ,SYS_REGIST_TERM");
                sb.Append(" ,SYS_REGIST_USER");
                sb.Append(" ,SYS_REGIST_TIME");
                sb.Append(" ,SYS_UPDATE_TERM");
                sb.Append(" ,SYS_UPDATE_USER");
                sb.Append(" ,SYS_UPDATE_TIME");
                sb.Append(" ,SYSTEM_KEY");
                sb.Append(" ) VALUES (");
                sb.Append("  :GROUP_ID");
                sb.Append(" ,:GROUP_NAME");
                sb.Append(" ,:UPPER_GROUP_ID");
                sb.Append(" ,:GROUP_ID_PATH");
                sb.Append(" ,:GROUP_NAME_PATH");
                sb.Append(" ,:ROLE_MST_READ");
                sb.Append(" ,:ROLE_MST_CREATE");
                sb.Append(" ,:ROLE_MST_UPDATE");
                sb.Append(" ,:ROLE_MST_DELETE");
                sb.Append(" ,:role_mst_user_read");
                sb.Append(" ,:role_mst_user_create");
                sb.Append(" ,:role_mst_user_update");
                sb.Append(" ,:role_mst_user_delete");
                sb.Append(" ,:role_mst_terminal_read");
                sb.Append(" ,:role_mst_terminal_update");
                sb.Append(" ,:role_mst_terminal_delete");
                sb.Append(" ,:role_mst_system_read");
                sb.Append(" ,:role_mst_system_create");
                sb.Append(" ,:role_mst_system_update");
                sb.Append(" ,:role_mst_system_delete");
                sb.Append(" ,:role_mst_data_read");
                sb.Append(" ,:role_mst_data_create");
                sb.Append(" ,:role_mst_data_update");
                sb.Append(" ,:role_mst_data_delete");
                sb.Append(" ,:role_def_read_manager");
                sb.Append(" ,:role_def_update_manager");
                sb.Append(" ,:role_def_delete_manager");
                sb.Append(" ,:role_rep_read_manager");
                sb.Append(" ,:role_rep_update_manager");
                sb.Append(" ,:role_rep_delete_manager");
                sb.Append(" ,:role_rep_super_manager");
                sb.Append(" ,:role_data_output");
                sb.Append(" ,:role_auto_generate");
                sb.Append(" ,:role_label_read_manager");
                sb.Append(" ,:role_label_create_manager");
                sb.Append(" ,:role_label_update_manager");
                sb.Append(" ,:role_label_delete_manager");
                sb.Append(" ,:ROLE_library_READ");
                sb.Append(" ,:ROLE_library_CREATE");
                sb.Append(" ,:ROLE_library_UPDATE");
                sb.Append(" ,:ROLE_library_DELETE");
                sb.Append(" ,:ROLE_schedule_READ");
                sb.Append(" ,:ROLE_schedule_CREATE");
                sb.Append(" ,:ROLE_schedule_UPDATE");
                sb.Append(" ,:ROLE_schedule_DELETE");
                sb.Append(" ,:ROLE_custom_table_read");
                sb.Append(" ,:ROLE_custom_table_update");
                sb.Append(" ,:ROLE_custom_menu_read");
                sb.Append(" ,:ROLE_custom_menu_update");
                sb.Append(" ,:role_binder_read");
                sb.Append(" ,:role_binder_update");
                sb.Append(" ,:role_binder_delete");
                sb.Append(" ,:role_api_execute");
                sb.Append(" ,:role_def_approve");
                sb.Append(" ,:ROLE_DEF_READ");
                sb.Append(" ,:ROLE_DEF_CREATE");
                sb.Append(" ,:ROLE_DEF_UPDATE");
                sb.Append(" ,:ROLE_DEF_DELETE");
                sb.Append(" ,:ROLE_REP_READ");
                sb.Append(" ,:ROLE_REP_CREATE");
                sb.Append(" ,:ROLE_REP_UPDATE");
                sb.Append(" ,:ROLE_REP_DELETE");
                sb.Append(" ,:role_irfd_read");
                sb.Append(" ,:role_irfd_update");
                sb.Append(" ,:GROUP_REMARKS");
                sb.Append(" ,:irfd_template_id");
                // DELETED is written as the literal 0 rather than through a parameter, so no
                // DELETED parameter is bound below.
                sb.Append(" ,0");
                sb.Append(" ,:SYS_REGIST_TERM");
                sb.Append(" ,:SYS_REGIST_USER");
                sb.Append(" ,:SYS_REGIST_TIME");
                sb.Append(" ,:SYS_UPDATE_TERM");
                sb.Append(" ,:SYS_UPDATE_USER");
                sb.Append(" ,:SYS_UPDATE_TIME");
                sb.Append(" ,:SYSTEM_KEY");
                sb.Append(" )");

                cmd.CommandText = sb.ToString();
                // The parameter collection is emptied before the insert's own parameters are
                // bound, so only the names added below are attached to this statement.
                cmd.Parameters.Clear();

                cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", groupId));
                cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_NAME", mst.group_name));

                // A group whose parent is Common.PATH_ROOT stores NULL as its upper group ID
                // instead of the root marker value.
                if (mst.upper_group_id == Common.PATH_ROOT)
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("UPPER_GROUP_ID", DBNull.Value));
                }
                else
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("UPPER_GROUP_ID", mst.upper_group_id));
                }

                //ID_PATH計算
                cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID_PATH", parentIdPath + groupId.ToString()));
                // The name path ends with the cleaned group name, matching the GROUP_NAME value,
                // because ReplaceGroupName ran before this point.
                cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_NAME_PATH", parentNamePath + mst.group_name));
                // Each boolean role flag on the model is stored as the integer 1 when true and 0
                // when false. The same pattern repeats for every role column that follows.
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_READ", mst.role_mst_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_CREATE", mst.role_mst_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_UPDATE", mst.role_mst_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_DELETE", mst.role_mst_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_user_read", mst.role_mst_user_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_user_create", mst.role_mst_user_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_user_update", mst.role_mst_user_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_user_delete", mst.role_mst_user_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_read", mst.role_mst_terminal_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_update", mst.role_mst_terminal_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_delete", mst.role_mst_terminal_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_system_read", mst.role_mst_system_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_system_create", mst.role_mst_system_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_system_update", mst.role_mst_system_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_system_delete", mst.role_mst_system_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_data_read", mst.role_mst_data_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_data_create", mst.role_mst_data_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_data_update", mst.role_mst_data_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_mst_data_delete", mst.role_mst_data_delete ? 1 : 0));

                cmd.Parameters.Add(DbFactory.CreateParameter("role_def_read_manager", mst.role_def_read_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_def_update_manager", mst.role_def_update_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_def_delete_manager", mst.role_def_delete_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_read_manager", mst.role_rep_read_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_update_manager", mst.role_rep_update_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_delete_manager", mst.role_rep_delete_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_rep_super_manager", mst.role_rep_super_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_data_output", mst.role_data_output ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_auto_generate", mst.role_auto_generate ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_label_read_manager", mst.role_label_read_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_label_create_manager", mst.role_label_create_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_label_update_manager", mst.role_label_update_manager ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_label_delete_manager", mst.role_label_delete_manager ? 1 : 0));

                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_library_READ", mst.role_library_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_library_CREATE", mst.role_library_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_library_UPDATE", mst.role_library_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_library_DELETE", mst.role_library_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_READ", mst.role_schedule_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_CREATE", mst.role_schedule_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_UPDATE", mst.role_schedule_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_DELETE", mst.role_schedule_delete ? 1 : 0));

                // The two custom table columns are filled from role_custom_read and
                // role_custom_mentenance. These properties do not share the column names, so a
                // change to either side must keep this pairing.
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_table_read", mst.role_custom_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_table_update", mst.role_custom_mentenance ? 1 : 0));

                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_menu_read", mst.role_custom_menu_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_menu_update", mst.role_custom_menu_update ? 1 : 0));

                cmd.Parameters.Add(DbFactory.CreateParameter("role_binder_read", mst.role_binder_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_binder_update", mst.role_binder_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_binder_delete", mst.role_binder_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_api_execute", mst.role_api_execute ? 1 : 0));

                // role_def_approve is bound on its own, separate from the ROLE_DEF read, create,
                // update and delete group that follows.
                cmd.Parameters.Add(DbFactory.CreateParameter("role_def_approve", mst.role_def_approve ? 1 : 0));


                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_READ", mst.role_def_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_CREATE", mst.role_def_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_UPDATE", mst.role_def_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_DELETE", mst.role_def_delete ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_READ", mst.role_rep_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_CREATE", mst.role_rep_create ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_UPDATE", mst.role_rep_update ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_DELETE", mst.role_rep_delete ? 1 : 0));

                cmd.Parameters.Add(DbFactory.CreateParameter("role_irfd_read", mst.role_irfd_read ? 1 : 0));
                cmd.Parameters.Add(DbFactory.CreateParameter("role_irfd_update", mst.role_irfd_update ? 1 : 0));

                // GROUP_REMARKS is passed through exactly as given on the model, with no trimming
                // or replacement.
                cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_REMARKS", mst.group_remarks));

                //未選択(既定値未満)は既定値に置き換え
                cmd.Parameters.Add(DbFactory.CreateParameter("irfd_template_id", mst.IrfdTemplateId < DEFAULT_IRFD_TEMPLATE_ID ? DEFAULT_IRFD_TEMPLATE_ID : mst.IrfdTemplateId));

                // The terminal columns record the machine name of the host running this code, not
                // of the user's client. The registration and update audit columns get the same
                // terminal, user and time.
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", nowDate));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", nowDate));
                
                // SYSTEM_KEY is copied from the model's systemKey as is.
                cmd.Parameters.Add(DbFactory.CreateParameter("SYSTEM_KEY", mst.systemKey));

                //新規登録後に上位グループからのすべての上位グループの紐付けを作成する
                cmd.ExecuteNonQuery();

                // SyncDefRole is called only for non-root groups, and only after the MST_GROUP
                // insert above has run. The parent ID is cast to long for the call.
                ConMasUtility conMasUtility = new ConMasUtility(cm);
                if (mst.upper_group_id != Common.PATH_ROOT)
                    conMasUtility.SyncDefRole(groupId, (long)mst.upper_group_id, nowDate,userId);

                //アカウント登録
                cmd.CommandText = "INSERT INTO MST_GROUP_AFFIATION"
                   + "\r\n                       (\r\n                         GROUP_ID\r\n                        ,USER_ID\r\n                        ,USE_START_TIME\r\n                        ,USE_END_TIME\r\n                        ,GROUP_ADMIN\r\n                        ,SYS_REGIST_TERM\r\n                        ,SYS_REGIST_USER\r\n                        ,SYS_REGIST_TIME\r\n                        ,SYS_UPDATE_TERM\r\n                        ,SYS_UPDATE_USER\r\n                        ,SYS_UPDATE_TIME\r\n                       ) VALUES (\r\n                         :GROUP_ID\r\n                        ,:USER_ID\r\n                        ,:USE_START_TIME\r\n                        ,:USE_END_TIME\r\n                        ,:GROUP_ADMIN\r\n                        ,:SYS_REGIST_TERM\r\n                        ,:SYS_REGIST_USER\r\n                        ,:SYS_REGIST_TIME\r\n                        ,:SYS_REGIST_TERM\r\n                        ,:SYS_REGIST_USER\r\n                        ,:SYS_REGIST_TIME\r\n                       )";    //所属を作成する

                // Membership rows are inserted one per loop pass using the affiliation statement
                // set above. An empty list inserts no members, and a null list throws in the
                // foreach and aborts the whole registration.
                foreach (var liGroupUser in groupUsers)
                {
                    // Only entries whose chk flag is set become members; all others are skipped
                    // without any change.
                    if (!liGroupUser.chk)
                        continue;


                    // An end time that falls exactly at midnight is moved to the last second of
                    // that same day. For example, day D at 00:00:00 becomes D 23:59:59, while an
                    // end time of D 10:30:00 is left unchanged. The assignment changes the
                    // caller's GroupUser object in place.
                    if (liGroupUser.use_end_time.HasValue
                        && liGroupUser.use_end_time.Value.Hour == 0
                        && liGroupUser.use_end_time.Value.Minute == 0
                        && liGroupUser.use_end_time.Value.Second == 0)
                    {
                        liGroupUser.use_end_time = liGroupUser.use_end_time.Value.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    // The previous pass's parameters are cleared, so each membership row binds a
                    // fresh set. The statement reuses :SYS_REGIST_TERM, :SYS_REGIST_USER and
                    // :SYS_REGIST_TIME for the update audit columns, which is why only these three
                    // audit parameters are bound here.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", groupId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("USER_ID", liGroupUser.user_id));
                    // Start and end times are bound as given after the midnight adjustment above,
                    // so a missing end time is passed on as the nullable value.
                    cmd.Parameters.Add(DbFactory.CreateParameter("USE_START_TIME", liGroupUser.use_start_time));
                    cmd.Parameters.Add(DbFactory.CreateParameter("USE_END_TIME", liGroupUser.use_end_time));
                    // The group admin flag follows the same rule as the role flags: 1 when true
                    // and 0 when false.
                    cmd.Parameters.Add(DbFactory.CreateParameter("GROUP_ADMIN", liGroupUser.group_admin ? 1 : 0));

                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", nowDate));

                    cmd.ExecuteNonQuery();
                }

                // The commit is reached only after the group row and every checked membership row
                // have been inserted without an exception.
                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                // On any failure the transaction is aborted first and the exception is then
                // rethrown, so the caller still receives the error. The value already placed in
                // groupId stays set on that path.
                tm.AbortTransaction(cm);
                throw e;
            }
        }

        /// <summary>
        /// グループ名に使用できない文字を置換する
        /// </summary>
        private string ReplaceGroupName(string value)
        {
            // Null and empty names are returned untouched. Otherwise every half-width slash
            // becomes the full-width "／"; for example "総務/経理" becomes "総務／経理".
            if (!string.IsNullOrEmpty(value))
                value = value.Replace("/", "／");

            // The result is the value used for both GROUP_NAME and the last segment of
            // GROUP_NAME_PATH, so both columns hold the same text.
            return value;
        }
    }
}

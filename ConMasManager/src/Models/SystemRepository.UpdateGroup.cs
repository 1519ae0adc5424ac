/*
 * Keeps group records and group membership for the system administration screens, working through
 * the shared connection manager cm, the command and parameter builder DbFactory and
 * TransactionManager. UpdateGroup runs one transaction: it recomputes the group's stored ID path
 * and name path from its parent, overwrites the row and its role flags, rewrites the path prefix
 * of every descendant group, re-syncs definition roles when the group moves under a different
 * non-root parent, and replaces its membership rows with the checked users. DeleteGroup removes
 * one group row in its own transaction. SelectUsersBelongingToGroup builds the user checklist for
 * a group's edit screen, marking who already belongs and optionally narrowing the list to the
 * caller's own group subtree.
 */
using Wellarix.Standard.Db;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Text;
using Wellarix.BrilaTra.Biz;
using System.Data.Common;
using Wellarix.BrilaTra.Util;
using System.Web;
using System.Security.Principal;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム管理リポジトリクラス
    /// </summary>
    public partial class SystemRepository
    {

        #region "システム管理画面"

        /// <summary>
        /// 3.5.1  - 4． グループ情報更新
        /// </summary>
        /// <param name="model">グループ情報</param>
        /// <param name="userId">ユーザーID(ログインID)</param>
        /// <param name="groupUsers">グループ所属(ユーザー)</param>
        public void UpdateGroup(SystemGroupEditModel model, string userId, List<GroupUser> groupUsers)
        {
            // Every statement below runs on cm's connection inside this transaction, so the row
            // update, the descendant path rewrite, the role sync and the membership replacement
            // are committed together or aborted together in the catch block.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                // One command object is reused for all five kinds of statement; each reuse
                // replaces CommandText and clears Parameters before adding new ones, so values
                // from a previous statement are never carried over.
                var command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();

                var mstGroup = model.mst_group;

                DateTime sysDateTime = DateTime.Now;

                // The ID path starts as just this group's own ID and is prefixed with the parent's
                // stored path below, so the whole ancestor chain ends up stored on the row itself.
                string groupIdPath = mstGroup.group_id.ToString();

                // The name is passed through ReplaceGroupName and written back into the model
                // before the name path is built, so the stored GROUP_NAME and the last segment of
                // GROUP_NAME_PATH always come from the same replaced value.
                mstGroup.group_name = ReplaceGroupName(mstGroup.group_name);

                string groupNamePath = mstGroup.group_name;

                // A group whose parent is PATH_ROOT keeps single-segment paths; any other group
                // inherits its parent's stored paths plus a separator, e.g. a group 7 placed under
                // a parent whose ID path is 1 followed by 4 gets the ID path 1, 4, 7 joined by
                // PATH_SEPARATE.
                if (mstGroup.upper_group_id != Common.PATH_ROOT)
                {
                    // First throws when SelectGroup returns nothing for the parent ID; that
                    // exception lands in the catch block, which aborts the transaction before
                    // anything has been written.
                    var upperGroup = SelectGroup(model.mst_group.upper_group_id, false).First();
                    groupIdPath = upperGroup.group_id_path + Common.PATH_SEPARATE + groupIdPath;
                    groupNamePath = upperGroup.group_name_path + Common.PATH_SEPARATE + groupNamePath;
                }

                // The group's row is read before it is overwritten: its old ID path, old name path
                // and old parent ID are needed later to find the descendants to rewrite and to
                // tell whether the group changed parent.
                var group_now = SelectGroup(mstGroup.group_id, false).First();

                var sql = new StringBuilder();

                // A single UPDATE overwrites every editable column of the group row, including all
                // role flags, the remarks, the template ID, the system key and the audit columns,
                // so any flag left false in the model is stored as 0 rather than kept from the old
                // row.
                sql.Append("UPDATE MST_GROUP");
                sql.Append(" SET   GROUP_NAME                = :GROUP_NAME");
                sql.Append("      ,UPPER_GROUP_ID            = :UPPER_GROUP_ID");
                sql.Append("      ,GROUP_ID_PATH             = :GROUP_ID_PATH");
                sql.Append("      ,GROUP_NAME_PATH           = :GROUP_NAME_PATH");
                sql.Append("      ,ROLE_MST_READ             = :ROLE_MST_READ");
                sql.Append("      ,ROLE_MST_CREATE           = :ROLE_MST_CREATE");
                sql.Append("      ,ROLE_MST_UPDATE           = :ROLE_MST_UPDATE");
                sql.Append("      ,ROLE_MST_DELETE           = :ROLE_MST_DELETE");
                sql.Append("      ,role_mst_user_read        = :role_mst_user_read");
                sql.Append("      ,role_mst_user_create      = :role_mst_user_create");
                sql.Append("      ,role_mst_user_update      = :role_mst_user_update");
                sql.Append("      ,role_mst_user_delete      = :role_mst_user_delete");
                sql.Append("      ,role_mst_terminal_read    = :role_mst_terminal_read");
                sql.Append("      ,role_mst_terminal_update  = :role_mst_terminal_update");
                sql.Append("      ,role_mst_terminal_delete  = :role_mst_terminal_delete");
                sql.Append("      ,role_mst_system_read      = :role_mst_system_read");
                sql.Append("      ,role_mst_system_create    = :role_mst_system_create");
                sql.Append("      ,role_mst_system_update    = :role_mst_system_update");
                sql.Append("      ,role_mst_system_delete    = :role_mst_system_delete");
                sql.Append("      ,role_mst_data_read        = :role_mst_data_read");
                sql.Append("      ,role_mst_data_create      = :role_mst_data_create");
                sql.Append("      ,role_mst_data_update      = :role_mst_data_update");
                sql.Append("      ,role_mst_data_delete      = :role_mst_data_delete");
                sql.Append("      ,role_def_read_manager       = :role_def_read_manager");
                sql.Append("      ,role_def_update_manager     = :role_def_update_manager");
                sql.Append("      ,role_def_delete_manager     = :role_def_delete_manager");
                sql.Append("      ,role_rep_read_manager       = :role_rep_read_manager");
                sql.Append("      ,role_rep_update_manager     = :role_rep_update_manager");
                sql.Append("      ,role_rep_delete_manager     = :role_rep_delete_manager");
                sql.Append("      ,role_rep_super_manager      = :role_rep_super_manager");
                sql.Append("      ,role_data_output            = :role_data_output");
                sql.Append("      ,role_auto_generate          = :role_auto_generate");
                sql.Append("      ,role_label_read_manager     = :role_label_read_manager");
                sql.Append("      ,role_label_create_manager   = :role_label_create_manager");
                sql.Append("      ,role_label_update_manager   = :role_label_update_manager");
                sql.Append("      ,role_label_delete_manager   = :role_label_delete_manager");
                sql.Append("      ,ROLE_library_READ         = :ROLE_library_READ");
                sql.Append("      ,ROLE_library_CREATE       = :ROLE_library_CREATE");
                sql.Append("      ,ROLE_library_UPDATE       = :ROLE_library_UPDATE");
                sql.Append("      ,ROLE_library_DELETE       = :ROLE_library_DELETE");
                sql.Append("      ,ROLE_schedule_READ        = :ROLE_schedule_READ");
                sql.Append("      ,ROLE_schedule_CREATE      = :ROLE_schedule_CREATE");
                sql.Append("      ,ROLE_schedule_UPDATE      = :ROLE_schedule_UPDATE");
                sql.Append("      ,ROLE_schedule_DELETE      = :ROLE_schedule_DELETE");
                sql.Append("      ,ROLE_custom_table_read    = :ROLE_custom_table_read");
                sql.Append("      ,ROLE_custom_table_update  = :ROLE_custom_table_update");
                sql.Append("      ,role_api_execute          = :role_api_execute");
                sql.Append("      ,role_def_approve             = :role_def_approve");
                sql.Append("      ,ROLE_DEF_READ             = :ROLE_DEF_READ");
                sql.Append("      ,ROLE_DEF_CREATE           = :ROLE_DEF_CREATE");
                sql.Append("      ,ROLE_DEF_UPDATE           = :ROLE_DEF_UPDATE");
                sql.Append("      ,ROLE_DEF_DELETE           = :ROLE_DEF_DELETE");
                sql.Append("      ,ROLE_REP_READ             = :ROLE_REP_READ");
                sql.Append("      ,ROLE_REP_CREATE           = :ROLE_REP_CREATE");
                sql.Append("      ,ROLE_REP_UPDATE           = :ROLE_REP_UPDATE");
                sql.Append("      ,ROLE_REP_DELETE           = :ROLE_REP_DELETE");
                sql.Append("      ,role_custom_menu_read    = :role_custom_menu_read");
                sql.Append("      ,role_custom_menu_update  = :role_custom_menu_update");
                sql.Append("      ,role_binder_read         = :role_binder_read");
                sql.Append("      ,role_binder_update       = :role_binder_update");
                sql.Append("      ,role_binder_delete       = :role_binder_delete");
                sql.Append("      ,role_irfd_read           = :role_irfd_read");
                sql.Append("      ,role_irfd_update         = :role_irfd_update");
                sql.Append("      ,GROUP_REMARKS             = :GROUP_REMARKS");
                sql.Append("      ,irfd_template_id          = :irfd_template_id");
                sql.Append("      ,SYS_UPDATE_TERM           = :SYS_UPDATE_TERM");
                sql.Append("      ,SYS_UPDATE_USER           = :SYS_UPDATE_USER");
                sql.Append("      ,SYS_UPDATE_TIME           = :SYS_UPDATE_TIME");
                sql.Append("      ,SYSTEM_KEY           = :SYSTEM_KEY");
                sql.Append(" WHERE GROUP_ID = :GROUP_ID");


                command.CommandText = sql.ToString();

                // Only the named placeholders in the UPDATE text are bound here; each one must
                // have exactly one matching parameter, so a new column in the SQL needs a matching
                // Add call and vice versa.
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", model.mst_group.group_id));
                command.Parameters.Add(DbFactory.CreateParameter("GROUP_NAME", mstGroup.group_name));

                // A root-level group stores NULL as its parent instead of the PATH_ROOT marker
                // value itself, and the same marker test also drives the path building above and
                // the role sync below.
                if (mstGroup.upper_group_id == Common.PATH_ROOT)
                    command.Parameters.Add(DbFactory.CreateParameter("UPPER_GROUP_ID", DBNull.Value));
                else
                    command.Parameters.Add(DbFactory.CreateParameter("UPPER_GROUP_ID", mstGroup.upper_group_id));

                command.Parameters.Add(DbFactory.CreateParameter("GROUP_ID_PATH", groupIdPath));
                command.Parameters.Add(DbFactory.CreateParameter("GROUP_NAME_PATH", groupNamePath));
                // Each boolean permission is stored as the integer 1 for true and 0 for false; the
                // ID and name path columns carry the values computed above, not anything read from
                // the model.
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_READ", mstGroup.role_mst_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_CREATE", mstGroup.role_mst_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_UPDATE", mstGroup.role_mst_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_MST_DELETE", mstGroup.role_mst_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_user_read", mstGroup.role_mst_user_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_user_create", mstGroup.role_mst_user_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_user_update", mstGroup.role_mst_user_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_user_delete", mstGroup.role_mst_user_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_read", mstGroup.role_mst_terminal_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_update", mstGroup.role_mst_terminal_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_terminal_delete", mstGroup.role_mst_terminal_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_system_read", mstGroup.role_mst_system_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_system_create", mstGroup.role_mst_system_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_system_update", mstGroup.role_mst_system_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_system_delete", mstGroup.role_mst_system_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_data_read", mstGroup.role_mst_data_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_data_create", mstGroup.role_mst_data_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_data_update", mstGroup.role_mst_data_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_mst_data_delete", mstGroup.role_mst_data_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_def_read_manager", mstGroup.role_def_read_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_def_update_manager", mstGroup.role_def_update_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_def_delete_manager", mstGroup.role_def_delete_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_rep_read_manager", mstGroup.role_rep_read_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_rep_update_manager", mstGroup.role_rep_update_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_rep_delete_manager", mstGroup.role_rep_delete_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_rep_super_manager", mstGroup.role_rep_super_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_data_output", mstGroup.role_data_output ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_auto_generate", mstGroup.role_auto_generate ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_label_read_manager", mstGroup.role_label_read_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_label_create_manager", mstGroup.role_label_create_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_label_update_manager", mstGroup.role_label_update_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_label_delete_manager", mstGroup.role_label_delete_manager ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_library_READ", mstGroup.role_library_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_library_CREATE", mstGroup.role_library_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_library_UPDATE", mstGroup.role_library_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_library_DELETE", mstGroup.role_library_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_READ", mstGroup.role_schedule_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_CREATE", mstGroup.role_schedule_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_UPDATE", mstGroup.role_schedule_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_schedule_DELETE", mstGroup.role_schedule_delete ? 1 : 0));
                // These two columns are fed from model properties with different names: the custom
                // table read column takes role_custom_read and the custom table update column
                // takes role_custom_mentenance.
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_table_read", mstGroup.role_custom_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_custom_table_update", mstGroup.role_custom_mentenance ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_api_execute", mstGroup.role_api_execute ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_def_approve", mstGroup.role_def_approve ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_READ", mstGroup.role_def_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_CREATE", mstGroup.role_def_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_UPDATE", mstGroup.role_def_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_DEF_DELETE", mstGroup.role_def_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_READ", mstGroup.role_rep_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_CREATE", mstGroup.role_rep_create ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_UPDATE", mstGroup.role_rep_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("ROLE_REP_DELETE", mstGroup.role_rep_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("GROUP_REMARKS", mstGroup.group_remarks));
                // The audit columns record the name of the machine running this code, the
                // caller-supplied login ID and the single timestamp taken at the start, which is
                // reused for membership rows and the role sync, so every row written in this call
                // shares one time.
                command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", System.Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", sysDateTime));

                command.Parameters.Add(DbFactory.CreateParameter("role_custom_menu_read", mstGroup.role_custom_menu_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_custom_menu_update", mstGroup.role_custom_menu_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_binder_read", mstGroup.role_binder_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_binder_update", mstGroup.role_binder_update ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_binder_delete", mstGroup.role_binder_delete ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_irfd_read", mstGroup.role_irfd_read ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("role_irfd_update", mstGroup.role_irfd_update ? 1 : 0));
                // A template ID below DEFAULT_IRFD_TEMPLATE_ID is replaced by the default before
                // saving; for example an unset model value that is lower than the default is
                // stored as the default, while any value at or above it is stored unchanged.
                command.Parameters.Add(DbFactory.CreateParameter("irfd_template_id", mstGroup.IrfdTemplateId < DEFAULT_IRFD_TEMPLATE_ID ? DEFAULT_IRFD_TEMPLATE_ID : mstGroup.IrfdTemplateId));
                command.Parameters.Add(DbFactory.CreateParameter("SYSTEM_KEY", mstGroup.systemKey));
                // After this statement the group's own row already holds its new paths, so the
                // descendant rewrite that follows cannot match the group itself.
                command.ExecuteNonQuery();

                //配下グループのパスを更新する
                command.CommandText = @"
                                    UPDATE MST_GROUP 
                                    SET
                                        GROUP_ID_PATH = :id_path || SUBSTR(GROUP_ID_PATH, :id_path_length)
                                        , GROUP_NAME_PATH = :name_path || SUBSTR(GROUP_NAME_PATH, :name_path_length) 
                                    WHERE GROUP_ID_PATH LIKE :group_id_path
                                   ";
                // Each descendant keeps the part of its old path that comes after the group's old
                // path, and the group's new path is put in front of it. With a one-character
                // separator, moving group 7 from ID path 3·7 to 1·4·7 turns a child's 3·7·12 into
                // 1·4·7 plus SUBSTR from position 4, which is ·12, giving 1·4·7·12.
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("id_path", groupIdPath));
                // SQL SUBSTR counts from 1, so old length plus 1 is the first character after the
                // old prefix; the separator that follows it is kept, whatever its length. If the
                // group neither moved nor was renamed, the prefix is just replaced by itself.
                command.Parameters.Add(DbFactory.CreateParameter("id_path_length", group_now.group_id_path.Length + 1));
                command.Parameters.Add(DbFactory.CreateParameter("name_path", groupNamePath));
                command.Parameters.Add(DbFactory.CreateParameter("name_path_length", group_now.group_name_path.Length + 1));
                // The pattern is the old ID path followed by the separator and a wildcard, so it
                // matches only groups below this one; a sibling whose path merely begins with the
                // same digits, such as 3·70 next to 3·7, does not match.
                command.Parameters.Add(DbFactory.CreateParameter("group_id_path", string.Format("{0}{1}%", group_now.group_id_path, Common.PATH_SEPARATE)));
                command.ExecuteNonQuery();

                //グループが変更されていたらこの時点で反映する
                ConMasUtility util = new ConMasUtility(cm);
                // Definition roles are re-synced only when the group has a non-root parent that
                // differs from the parent read before the update; moving a group to the root, or
                // saving it under the same parent, skips SyncDefRole.
                if (mstGroup.upper_group_id != Common.PATH_ROOT
                    && mstGroup.upper_group_id != group_now.upper_group_id)
                {
                    // Runs after both path updates, so by this point the group and its subtree
                    // already carry their new paths, and it is passed the same timestamp and user
                    // ID as the rest of this save.
                    util.SyncDefRole(mstGroup.group_id, mstGroup.upper_group_id, sysDateTime, userId);
                }

                //3.4.2 所属情報更新(所属ユーザー)
                command.CommandText = "DELETE FROM mst_group_affiation WHERE group_id = :group_id";
                // Membership is replaced, not merged: every existing affiliation row for the group
                // is deleted, then only the checked users are inserted again, so an empty or
                // all-unchecked list leaves the group with no members.
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("group_id", model.mst_group.group_id));
                command.ExecuteNonQuery();

                // The update audit columns reuse the registration placeholders, so each
                // re-inserted membership row gets identical registration and update terminal, user
                // and time, and earlier registration data of that user in this group is not kept.
                command.CommandText = @"INSERT INTO MST_GROUP_AFFIATION
                       (
                         GROUP_ID
                        ,USER_ID
                        ,USE_START_TIME
                        ,USE_END_TIME
                        ,GROUP_ADMIN
                        ,SYS_REGIST_TERM
                        ,SYS_REGIST_USER
                        ,SYS_REGIST_TIME
                        ,SYS_UPDATE_TERM
                        ,SYS_UPDATE_USER
                        ,SYS_UPDATE_TIME
                       ) VALUES (
                         :GROUP_ID
                        ,:USER_ID
                        ,:USE_START_TIME
                        ,:USE_END_TIME
                        ,:GROUP_ADMIN
                        ,:SYS_REGIST_TERM
                        ,:SYS_REGIST_USER
                        ,:SYS_REGIST_TIME
                        ,:SYS_REGIST_TERM
                        ,:SYS_REGIST_USER
                        ,:SYS_REGIST_TIME
                       )";

                // Users are inserted in list order, one statement each; a user that appears twice
                // with chk set is inserted twice.
                foreach (GroupUser groupUser in groupUsers)
                {
                    // Unchecked entries are skipped entirely. For checked entries, the end-time
                    // adjustment below writes back into the caller's GroupUser object, so the
                    // caller sees the adjusted value after this method returns.
                    if (groupUser.chk == false) continue;
                    //終了日がNULLでない場合、日付部分以外0設定の場合、終了日はその23:59:59とする
                    if (groupUser.use_end_time.HasValue && groupUser.use_end_time.Value.Hour == 0 && groupUser.use_end_time.Value.Minute == 0 && groupUser.use_end_time.Value.Second == 0)
                        groupUser.use_end_time = groupUser.use_end_time.Value.AddHours(23).AddMinutes(59).AddSeconds(59);


                    // An end time of exactly midnight, such as 00:00:00, has become 23:59:59 of
                    // the same day, so membership lasts through that whole day; an end time with
                    // any non-zero hour, minute or second, or a null end time, is stored as given.
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", model.mst_group.group_id));
                    command.Parameters.Add(DbFactory.CreateParameter("USER_ID", groupUser.user_id));
                    command.Parameters.Add(DbFactory.CreateParameter("USE_START_TIME", groupUser.use_start_time));
                    command.Parameters.Add(DbFactory.CreateParameter("USE_END_TIME", groupUser.use_end_time));
                    // The group admin flag is stored as 1 or 0, the same convention as the role
                    // columns of MST_GROUP.
                    command.Parameters.Add(DbFactory.CreateParameter("GROUP_ADMIN", groupUser.group_admin ? 1 : 0));
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TERM", System.Environment.MachineName));
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_USER", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_REGIST_TIME", sysDateTime));
                    command.ExecuteNonQuery();

                }

                // Commits only after the group row, the descendant paths, any role sync and all
                // membership rows have been written.
                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                // Any failure, including a missing parent or current group from SelectGroup, rolls
                // back every statement already run in this call and then rethrows to the caller.
                tm.AbortTransaction(cm);
                throw e;
            }
        }

        /// <summary>
        /// 3.5.1 - 5． グループ情報削除
        /// </summary>
        /// <param name="groupId">選択したグループID</param>
        public void DeleteGroup(int groupId)
        {

            // The delete runs in its own transaction on cm and is aborted, then rethrown, if the
            // statement fails.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(cm);
            try
            {
                var command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                // Removes the one MST_GROUP row with this ID; the statement itself touches no
                // other table and no other group row.
                command.CommandText = "DELETE FROM MST_GROUP WHERE GROUP_ID = :GROUP_ID";
                command.Parameters.Add(DbFactory.CreateParameter("GROUP_ID", groupId));
                command.ExecuteNonQuery();

                tm.CommitTransaction(cm);
            }
            catch (Exception e)
            {
                tm.AbortTransaction(cm);
                throw e;
            }
        }

        /// <summary>
        /// 所属するユーザー情報一覧を取得する
        /// </summary>
        /// <param name="groupId">グループID</param>
        /// <returns>グループに所属するユーザー情報一覧</returns>
        public List<GroupUser> SelectUsersBelongingToGroup(int groupId, bool isLimitMode = false)
        {

            // Returns an empty list when the query yields no rows; the list is never null.
            List<GroupUser> userList = new List<GroupUser>();
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                // The base query lists every user except the account returned by
                // GetConmasAdminUserId, and the left join on the requested group sets CHK to TRUE
                // for users already affiliated with it and FALSE for all others.
                command.Parameters.Clear();
                //取得すべき情報
                var sql = @"
                    SELECT
                      mst.user_id
                      , mst.user_name
                      , CASE WHEN ga.user_id IS NOT NULL THEN 'TRUE' ELSE 'FALSE' END AS CHK
                    FROM mst_user mst
                    LEFT JOIN mst_group_affiation ga ON mst.user_id = ga.user_id AND ga.group_id = :group_id
                    WHERE mst.user_id <> :admin_user_id";
                // Extra conditions are collected here and appended after the base WHERE clause, so
                // each fragment must begin with AND. isLimitMode is tested first, so the current
                // HTTP user is read only when limiting is requested; the limit applies only when
                // that user is neither the admin account nor a system manager admin.
                var strWhere = new StringBuilder();

                // システム管理者ではない場合
                if (isLimitMode && Common.GetUserID(HttpContext.Current.User.Identity.Name) != ConMasUtility.GetConmasAdminUserId()
                    && !Common.IsSystemManagerAdmin(Common.GetUserID(HttpContext.Current.User.Identity.Name)))
                {
                    // 自分の所属グループとその配下グループのユーザのみ表示
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                    // Keeps a user only if at least one of that user's affiliations is in a group
                    // reachable from the caller's groups.
                    strWhere.Append(" AND EXISTS");
                    strWhere.Append("     (");
                    strWhere.Append("       SELECT ga.user_id FROM");
                    strWhere.Append("       (");
                    strWhere.Append("         SELECT roleLow.group_id FROM ");
                    strWhere.Append("          (");
                    // The recursive query starts from every group the caller belongs to and
                    // repeatedly adds groups whose upper_group_id is a group already found, so it
                    // collects the caller's groups and all groups below them at any depth.
                    strWhere.Append("            WITH RECURSIVE r AS");
                    strWhere.Append("             (");
                    strWhere.Append("               SELECT * FROM mst_group WHERE group_id in");
                    strWhere.Append("                (SELECT GROUP_ID FROM mst_group_affiation WHERE user_id = :user_id) ");
                    strWhere.Append("                 union all select mst_group.* from mst_group, r where mst_group.upper_group_id = r.group_id");
                    strWhere.Append("             )");
                    // DISTINCT removes groups reached more than once, which happens when the
                    // caller belongs to both a group and one of its descendants.
                    strWhere.Append("            SELECT DISTINCT * FROM r order by group_id_path");
                    strWhere.Append("          ) roleLow");
                    strWhere.Append("        ) role");
                    strWhere.Append("        INNER JOIN mst_group_affiation ga ON role.group_id = ga.group_id");
                    strWhere.Append("       WHERE ga.user_id = mst.user_id");
                    strWhere.Append("     )");
                }

                // The four master flags tested next are read from a newly created
                // GroupRoleManager, not from the groupId argument.
                GroupRoleManager mstGroup = new GroupRoleManager();

                // Only when all four master flags are false is the GetWhereNoneSystemManagerUser
                // fragment appended; a true value for any one of them leaves the list without that
                // filter.
                if (!mstGroup.role_mst_read && !mstGroup.role_mst_update && !mstGroup.role_mst_create && !mstGroup.role_mst_delete)
                {
                    strWhere.Append(GetWhereNoneSystemManagerUser());
                }

                
                // The final text is the base query, then any limit fragments, then the ordering by
                // user ID, so the checklist comes back sorted by user ID.
                command.CommandText = sql + strWhere + " ORDER BY mst.user_id";

                // group_id and admin_user_id are bound in every case; user_id is bound only when
                // the subtree limit was added.
                command.Parameters.Add(DbFactory.CreateParameter("group_id", groupId));
                command.Parameters.Add(DbFactory.CreateParameter("admin_user_id", ConMasUtility.GetConmasAdminUserId()));

                // Only the first table of the returned data set is read.
                using (var dt = CommandUtility.GetDataSet(command).Tables[0])
                {

                    foreach (DataRow row in dt.Rows)
                    {
                        // Each row becomes a GroupUser carrying the requested group ID, the user's
                        // ID and name, and chk parsed from the query's TRUE or FALSE text; start
                        // time, end time and the group admin flag are not filled here.
                        GroupUser user = new GroupUser
                        {
                            group_id = groupId,
                            user_id = row["user_id"].ToString(),
                            user_name = row["user_name"].ToString(),
                            chk = bool.Parse(row["CHK"].ToString())
                        };
                        // Rows are added in query order, so the list keeps the user ID ordering.
                        userList.Add(user);
                    }
                }

            }

            // Unlike the update and delete methods, this read opens no transaction and uses cm's
            // connection directly.
            return userList;
        }

        #endregion

    }
}
